/*
 * Turns the wall's GameObject on and off through Enable, Disable and Switch. In the editor it
 * draws the wall's bounds with crossing lines.
 */
using UnityEngine;

public class Wall : CallaNixObject {

	// ------------- My variables ----------------
	private bool on;
	// -------------------------------------------

	void Awake () {
        commandsArray = new string[] { "Enable", "Disable", "Switch" };
	}
	
	void Start () {
	
	}
	
	void Update () {
	}
	
	// ---------------------------------
	public void Enable() {
		gameObject.SetActive(true);
		// on is false after Enable and true after Disable, so Switch disables when on is false;
		// from the default false, the first Switch disables the wall.
		on = false;
	}
	
	public void Disable() {
		gameObject.SetActive(false);
		on = true;
	}
	
	public void Switch() {
		if(on)
			Enable();
		else
			Disable();
	}
	// ---------------------------------
	
	void OnDrawGizmos() {
		// Colour follows the component's enabled flag, not whether the GameObject is active.
		Gizmos.color = this.enabled ? Color.green : Color.yellow;
		Gizmos.DrawCube(transform.position, new Vector3(0.3f, 0.3f, 0.3f));
		Gizmos.DrawWireCube(transform.position, transform.collider.bounds.size);
		
		// These three lines are corner-to-opposite-corner diagonals of the bounds box, centred on
		// the transform position.
		Gizmos.DrawLine(transform.position - new Vector3(transform.collider.bounds.extents.x, transform.collider.bounds.extents.y, transform.collider.bounds.extents.z), transform.position + new Vector3(transform.collider.bounds.extents.x, transform.collider.bounds.extents.y, transform.collider.bounds.extents.z));
		Gizmos.DrawLine(transform.position - new Vector3(transform.collider.bounds.extents.x, -transform.collider.bounds.extents.y, -transform.collider.bounds.extents.z), transform.position + new Vector3(transform.collider.bounds.extents.x, -transform.collider.bounds.extents.y, -transform.collider.bounds.extents.z));
		Gizmos.DrawLine(transform.position - new Vector3(transform.collider.bounds.extents.x, transform.collider.bounds.extents.y, -transform.collider.bounds.extents.z), transform.position + new Vector3(transform.collider.bounds.extents.x, transform.collider.bounds.extents.y, -transform.collider.bounds.extents.z));
	}
}
