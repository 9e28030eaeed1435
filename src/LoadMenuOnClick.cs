using UnityEngine;

public class LoadMenuOnClick : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The Return key acts like a click on this object.
		if (Input.GetKeyDown(KeyCode.Return)) {
			OnMouseDown();
		}
	}
	
	//This function is called when the Event is triggered
	void OnMouseDown()
	{
		// The scene name must be in the build settings for the load to succeed.
		Application.LoadLevel("menu");
	}   
}
