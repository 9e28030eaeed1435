/*
 * Loads the level named by scene, either in Start when _activate is serialized as true, or at once
 * when code sets activate to true; setting it to false only stores the value.
 */
using UnityEngine;

public class SceneLoader : MonoBehaviour
{
    [SerializeField]
    private bool _activate = false;
    public bool activate
    {
        get
        {
            return _activate;
        }
        set
        {
            this._activate = value;
            if(this._activate)
            {
                Application.LoadLevel(scene);
            }
        }
    }
    public string scene = "menu";
    
    
    void Start()
    {
        if(activate)
        {
            Application.LoadLevel(scene);
        }
    }
}
