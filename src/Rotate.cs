using UnityEngine;

/// <summary>
/// Spins its transform while play. timeSec holds the seconds per full turn around x, y and z:
/// 0 or infinite means no turn on that axis, the sign gives the direction.
/// </summary>
public class Rotate : CallaNixObject {

	public bool play = true;
	public Vector3 timeSec;

	private Quaternion initRotation;

	void Awake () {
		commandsArray = new string[] {"Play", "Stop"};
		initRotation = transform.rotation;
	}

	void Update () {
		if (play)
			transform.rotation = transform.rotation * Quaternion.Euler(Step(timeSec.x), Step(timeSec.y), Step(timeSec.z));
	}

	float Step(float t) {
		// 360 / infinity is already 0; only 0 needs the check.
		return (t == 0) ? 0 : 360f / t * Time.deltaTime;
	}

	public void Play() {
		play = true;
	}

	public void Stop() {
		play = false;
	}

	public void ResetRotation() {
		transform.rotation = initRotation;
	}
}
