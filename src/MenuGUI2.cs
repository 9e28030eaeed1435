/*
 * Shows a Reset button only when Registry.bandymai equals the text "Vector3.one". Clicking it logs
 * the time and calls SaveManager.ResetData.
 */
using UnityEngine;

public class MenuGUI2 : MonoBehaviour
{
	private bool appPreparedToQuit = false;
	public string Scene1;

	// Use this for initialization
	void Start ()
	{	
	}

	void Update ()
	{
		if (Input.GetKey ("escape")) {
			appPreparedToQuit = true;
		}
	}

	void OnGUI ()
	{

		if (Registry.bandymai == "Vector3.one") 
			if(GUI.Button (new Rect (20, 20, 120, 60), "Reset")) {
				Debug.LogWarning("Reset > " + Time.time);
				SaveManager.ResetData();
			}
	}
}
