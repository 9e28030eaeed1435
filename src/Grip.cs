/*
 * Drives an Animator's "On" bool from a flag that the Open, Close and Switch commands set. Update
 * copies the flag every frame, so the animation follows the latest command.
 */
using UnityEngine;

public class Grip : CallaNixObject {
	
	// ------------- My variables ----------------
	protected Animator animator;
	private bool on = false;
	// -------------------------------------------
	
	void Awake () {
		commandsArray = new string[] {"Open", "Close", "Switch"};
	}
	
	void Start () {
		animator = GetComponent<Animator>();
	}
	
	void Update () {
		animator.SetBool("On", on);
	}
	// ---------------------------------
	public void Open() {
		on = true;
	}
	
	public void Close() {
		on = false;
	}
	
	public void Switch() {
		on = !on;
	}
	// ---------------------------------
}
