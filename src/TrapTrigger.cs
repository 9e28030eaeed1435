/*
 * Draws an orange marker cube and the collider's bounds in the editor, so the trigger area shows
 * in the scene view.
 */
using UnityEngine;

public class TrapTrigger : MonoBehaviour {

	void Start () {
	
	}
	
	void OnDrawGizmos() {
		Gizmos.color = new Color(0.957f, 0.643f, 0.377f);
		Gizmos.DrawCube(transform.position, new Vector3(0.3f, 0.3f, 0.3f));
		Gizmos.DrawWireCube(transform.position, transform.collider.bounds.size);
	}
}
