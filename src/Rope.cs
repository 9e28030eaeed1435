using UnityEngine;

/// <summary>
/// A rope (or, tagged "edge", a ledge) the Player grabs on entering its trigger. While held, BotCtrl
/// drives the swing through userInput and movingDirection and lets go with ReleaseHangObj.
/// </summary>
public class Rope : MonoBehaviour {

	public GameObject player;
	public float timeToGrab = 0;
	public bool inPosition = false;
	public bool userInput = false;
	public bool activated = false;
	public int movingDirection = 0;
	public float currentAngle = 0;
	public float maxAngle = 30;
	public float minAngle = -30;
	public float swingSpeed = 40;		// degrees per second
	public Vector3 hangPoint = new Vector3(0, -2, 0);	// local spot the player is brought to
	public float grabSpeed = 4;		// units per second toward hangPoint

	private Quaternion initRotation;
	private Vector3 swingAxis;

	void Awake () {
		initRotation = transform.rotation;
	}

	void Update () {
		if (timeToGrab > 0)
			timeToGrab -= Time.deltaTime;

		if (player) {
			player.transform.localPosition = Vector3.MoveTowards(player.transform.localPosition, hangPoint, grabSpeed * Time.deltaTime);
			inPosition = (player.transform.localPosition == hangPoint);
		}

		// Toward the pushed side's limit while held with input, otherwise back to rest. A ledge
		// stays still.
		float target = 0;
		if (inPosition && userInput && gameObject.tag != "edge")
			target = (movingDirection > 0) ? maxAngle : ((movingDirection < 0) ? minAngle : 0);
		currentAngle = Mathf.MoveTowards(currentAngle, target, swingSpeed * Time.deltaTime);
		// currentAngle is positive toward the player's h > 0; swingAxis turns it in the world plane
		// the player moves in.
		transform.rotation = Quaternion.Euler(swingAxis * currentAngle) * initRotation;
	}

	void OnTriggerEnter (Collider other) {
		BotCtrl bot = other.gameObject.GetComponent<BotCtrl>();
		// A player already hanging lets go with Jump before another rope takes them.
		if (other.gameObject.tag == "Player" && timeToGrab <= 0 && !activated && !bot.isHanging) {
			player = other.gameObject;
			activated = true;
			player.transform.parent = transform;
			player.rigidbody.useGravity = false;
			player.rigidbody.velocity = Vector3.zero;
			bot.isHanging = true;
			bot.hangObj = transform;
			// The ledge lies on the side the player faces; pushing that way climbs.
			if (gameObject.tag == "edge")
				bot.SetEdgeFacing(bot.fw);
			int dir = bot.positiveDirection ? 1 : -1;
			swingAxis = (bot.moveAxis == "X") ? Vector3.forward * dir : Vector3.right * -dir;
		}
	}
}
