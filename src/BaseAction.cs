/*
 * Base for triggered actions: Awake lists Execute, Enable and Disable as the commands
 * ExecuteCommand may run, and Enable and Disable switch the whole GameObject.
 */
using UnityEngine;

public class BaseAction : CallaNixObject {
	private void Awake() {
		commandsArray = new string[] {"Execute", "Enable", "Disable"};
	}
	
	public virtual void Execute() {
		Debug.Log("<BaseAction : Execute ()>");
	}
	
	public virtual void Enable() {
		gameObject.SetActive(true);
	}
	
	public virtual void Disable() {		
		gameObject.SetActive(false);
	}
	
	/* GIZMOS */
	
	private void OnDrawGizmos() {
		Gizmos.color = Color.red;
		Gizmos.DrawCube(transform.position, new Vector3(0.3f, 0.3f, 0.3f));
		// Needs a SphereCollider; with any other collider type the cast gives null.
		Gizmos.DrawWireSphere(transform.position, (transform.collider as SphereCollider).radius);
	}
}
