using UnityEngine;

/// <summary>
/// Moves the object on a circle around a centre in the X-Y or Z-Y plane, one turn per timeSec
/// seconds (the sign gives the direction), while play.
/// </summary>
public class CircularMovement : CallaNixObject {

	public enum axisEnum { X, Z };
	public axisEnum activeAxis;
	public bool play = true;
	public float radius = 0.5f;
	public float timeSec = 2f;
	public float degree = 0;

	private Vector3 initPosition;

	void Awake () {
		commandsArray = new string[] {"Play", "Stop"};
		// Taken here, not in Start, so a centre given by UpdateInitPosition before Start is kept.
		initPosition = transform.position;
	}

	void Update () {
		if (play && timeSec != 0) {
			degree = (degree + 360f / timeSec * Time.deltaTime) % 360f;
			float rad = degree * Mathf.Deg2Rad;
			float h = Mathf.Cos(rad) * radius;
			float y = Mathf.Sin(rad) * radius;
			transform.position = initPosition + ((activeAxis == axisEnum.X) ? new Vector3(h, y, 0) : new Vector3(0, y, h));
		}
	}

	public void UpdateInitPosition(Vector3 centre) {
		initPosition = centre;
	}

	public void Play() {
		play = true;
	}

	public void Stop() {
		play = false;
	}
}
