using UnityEngine;

/// <summary>
/// Marks a position in the editor with a blue sphere; it has no runtime behaviour.
/// </summary>
public class DependObj : MonoBehaviour {
	
	void OnDrawGizmos() {
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere (transform.position, 0.25f);
	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
