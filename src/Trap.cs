using UnityEngine;

/// <summary>
/// Sends a "Hit" command to colliding objects whose tag matches, but only while the trap is
/// activated.
/// </summary>
public class Trap : CallaNixObject {
	
	// ------------- My variables ----------------
	public bool activated = true;
	public string targetTag = "Player";
	// -------------------------------------------
	
	void Awake () {
		commandsArray = new string[] {"Activate", "Deactivate", "Switch"};
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	//This function is called when an object collides with the trap
	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.tag == targetTag && activated) {
			// The object that is hit must carry an CallaNixObject. Otherwise a warning is logged
			// and nothing happens.
			if(collision.gameObject.GetComponent<CallaNixObject>())
				collision.gameObject.GetComponent<CallaNixObject>().ExecuteCommand("Hit", gameObject);
			else
				Debug.LogWarning("'" + gameObject.name + "' has no Components, derived from CallaNixObject class.");
		}
	}
	// ---------------------------------
	public void Activate() {
		activated = true;
	}
	
	public void Deactivate() {
		activated = false;
	}
	
	public void Switch() {
		activated = !activated;
	}
	// ---------------------------------
}
