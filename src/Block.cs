/*
 * Makes a block's collider solid while it is enabled and a pass-through trigger while it is
 * disabled. Enable, Disable and Switch toggle that state, and an editor gizmo shows the state and
 * the collider's size.
 */
using UnityEngine;

public class Block : CallaNixObject {
	
	[SerializeField]
	private bool _enabled = true;
	
	public bool enabled {
	  get {
	     return _enabled;
	  }
	  set {
			_enabled = value;
			// Every write reapplies the trigger flag, even when the value is unchanged.
			collider.isTrigger = !_enabled;
		}
	}
	
	void Awake () { 	
 		commandsArray = new string[] {"Enable", "Disable", "Switch"};
	}
	
	void Start () {
		// The serialized field is set without going through the setter, so the collider is synced
		// here.
		collider.isTrigger = !enabled;
	}
	
	void Update () {
	}

	public void Enable() {
		enabled = true;
	}

	public void Disable() {
		enabled = false;
	}

	public void Switch() {
		enabled = !enabled;
	}
	
		
	void OnDrawGizmos () {
		Gizmos.color = enabled ? Color.green : Color.yellow;
		Gizmos.DrawCube (transform.position, new Vector3 (0.3f, 0.3f, 0.3f));
		Gizmos.DrawWireCube(transform.position, transform.collider.bounds.size);
		Gizmos.DrawLine (transform.position - new Vector3(transform.collider.bounds.extents.x, 0, 0),  transform.position + new Vector3(transform.collider.bounds.extents.x, 0, 0));
		Gizmos.DrawLine (transform.position - new Vector3(0, 0, transform.collider.bounds.extents.z),  transform.position + new Vector3(0, 0, transform.collider.bounds.extents.z));
	}
}
