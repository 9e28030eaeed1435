/*
 * Holds the animator's JumpDown and Grab bools true while this object touches a collider whose
 * GameObject is named exactly JumpTrigger or GrabTrigger, and sets them false when it leaves.
 */
using UnityEngine;

public class AnimTriggers : MonoBehaviour {

	private Animator animator;

	// Use this for initialization
	void Start () {
	animator = GetComponent<Animator>();
	}
	
	void OnTriggerEnter(Collider col){
		if(col.gameObject.name=="JumpTrigger")
		{
			animator.SetBool("JumpDown",true);
		}
		if(col.gameObject.name=="GrabTrigger")
		{
			animator.SetBool("Grab",true);
		}
	}
	
		void OnTriggerExit(Collider col){
		if(col.gameObject.name=="JumpTrigger")
		{
			animator.SetBool("JumpDown",false);
		}
		if(col.gameObject.name=="GrabTrigger")
		{
			animator.SetBool("Grab",false);
		}
	}
}
