/*
 * Provides sample-scene switching and on-screen help. LogicGlobal checks the number keys 1 to 4
 * every frame and loads scenes 0 to 3. The lamp and simple-rope scripts each draw their own
 * instructions in OnGUI, after first calling the shared GlobalGUI header.
 */
using UnityEngine;

public class LogicGlobal : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    static public void GlobalGUI()
    {
        GUILayout.Label("Press 1-4 to select different sample scenes");
        GUILayout.Space(20.0f);
    }
    // Update is called once per frame
    void Update()
    {
        // Each key loads the scene one lower in build order, so key 3 loads index 2. The checks
        // are independent, so several keys pressed in one frame each request a load.
        if (Input.GetKeyDown(KeyCode.Alpha1))
            Application.LoadLevel(0);

        if (Input.GetKeyDown(KeyCode.Alpha2))
            Application.LoadLevel(1);

        if (Input.GetKeyDown(KeyCode.Alpha3))
            Application.LoadLevel(2);

        if (Input.GetKeyDown(KeyCode.Alpha4))
            Application.LoadLevel(3);
    }

}

public class LogicLamp : MonoBehaviour
{
    void OnGUI()
    {
        LogicGlobal.GlobalGUI();

        GUILayout.Label("Lamp rope physics test (procedural rope linked to a dynamic object)");
        GUILayout.Label("Move the mouse while holding down the left button to move the camera");
        GUILayout.Label("Use the spacebar to shoot balls and aim for the lamp to test the physics");
    }
}

public class LogicSimpleRopes : MonoBehaviour
{
    void OnGUI()
    {
        LogicGlobal.GlobalGUI();

        GUILayout.Label("Simple persistent rope test (procedural rope and linkedobjects rope)");
        GUILayout.Label("Move the mouse while holding down the left button to move the camera");
        GUILayout.Label("Use the spacebar to shoot balls and aim for the ropes to test the physics");
    }
}
