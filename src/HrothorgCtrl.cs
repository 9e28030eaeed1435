using UnityEngine;

/// <summary>
/// The Hrotorg boss: hidden or shown by command. Its x stays at deltaX, as BotCtrl keeps a player
/// moving on the Z axis at its deltaX.
/// </summary>
public class HrothorgCtrl : CallaNixObject {

	[HideInInspector]
	public float deltaX;

	void Awake () {
		commandsArray = new string[] {"Enable", "Disable"};
		deltaX = transform.position.x;
	}

	// After animation, so nothing moves it off its track.
	void LateUpdate () {
		transform.position = new Vector3(deltaX, transform.position.y, transform.position.z);
	}

	public void Enable() {
		gameObject.SetActive(true);
	}

	public void Disable() {
		gameObject.SetActive(false);
	}
}
