/*
 * A trigger volume that, while its own enabled flag is set, marks the BotCtrl of an object tagged
 * "Player" as in a tunnel on entry. On exit it clears that mark and zeroes the object's vertical
 * velocity. Enable and Disable switch the flag and the GameObject's active state together. Disable
 * also releases the referenced player itself if that player is still marked as inside.
 */
using UnityEngine;

public class TunnelTrigger : CallaNixObject
{
	/// <summary>
	/// Also sets the GameObject's initial active state in Start, and gates both trigger callbacks
	/// together with the "Player" tag check.
	/// </summary>
	public bool enabled = false;
	public GameObject player;

	public TunnelTrigger ()
	{}

	void OnDrawGizmos ()
	{
		Gizmos.color = Color.yellow;
		// Draws a box the size of the collider's bounds, plus a red vertical line through the
		// centre spanning the BoxCollider's height. The cast means the collider must be a
		// BoxCollider.
		Gizmos.DrawWireCube(transform.position, transform.collider.bounds.size);
		Gizmos.color = Color.red;
		Gizmos.DrawLine(new Vector3(transform.position.x, transform.position.y - ((BoxCollider)transform.collider).size.y / 2f , transform.position.z),
				new Vector3(transform.position.x, transform.position.y + ((BoxCollider)transform.collider).size.y / 2f , transform.position.z));
	}
	
	void Awake ()
	{
		// The two command names match the public Enable and Disable methods below.
		commandsArray = new string[] {"Enable", "Disable"};
	}
	
	void Start ()
	{
		gameObject.SetActive(enabled);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == "Player" && enabled) {
			other.transform.GetComponent<BotCtrl>().isInTunnel = true;
		}
	}

	void OnTriggerExit (Collider other)
	{
		if (other.gameObject.tag == "Player" && enabled) {
			BotCtrl ctrl = other.transform.GetComponent<BotCtrl>();
			ctrl.isInTunnel = false;
			// Only the y component is reset; horizontal motion carries on after leaving the
			// tunnel.
			other.rigidbody.velocity = new Vector3 (other.rigidbody.velocity.x, 0f, other.rigidbody.velocity.z);
		}
	}
	
	public void Enable ()
	{
		this.enabled = true;
		gameObject.SetActive(true);
	}

	public void Disable ()
	{
		this.enabled = false;
		gameObject.SetActive(false);
		// This repeats the exit handler's reset for the inspector-assigned player, because the
		// player may still be inside while the trigger is being switched off.
		if (player && player.GetComponent<BotCtrl>().isInTunnel) {
			player.GetComponent<BotCtrl>().isInTunnel = false;
			player.rigidbody.velocity = new Vector3(player.rigidbody.velocity.x, 0f, player.rigidbody.velocity.z);
		}
	}

}
