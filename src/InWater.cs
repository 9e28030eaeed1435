using UnityEngine;

public class InWater : CallaNixObject
{
	[SerializeField]
	private bool _enabled = true;
	public GameObject dependentObj;
	public bool isInTrigger;
	public string dependentTag = "Player";
	
	/// <summary>
	/// Setting this gives or takes the water's effect on the object already inside, because Unity
	/// raises no new enter or exit when only the flag changes.
	/// </summary>
	public bool enabled {
		get {
			return _enabled;
		}
		set {
			_enabled = value;
			if (isInTrigger == true && dependentTag == "Player")dependentObj.GetComponent<BotCtrl>().isInWater = _enabled;
		}
	}
	
	private void Awake ()
	{
		// Names match the public methods below that commands may invoke.
		commandsArray = new string [] {"Enable", "Disable", "Switch"};
	}


	// Use this for initialization
	private void Start ()
	{
	}

	// Update is called once per frame
	private void Update ()
	{
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == dependentTag) {
			isInTrigger = true;
			dependentObj = other.gameObject;
			if (enabled == true && dependentTag == "Player")other.transform.GetComponent<BotCtrl>().isInWater = true;
		}
	}

	void OnTriggerExit (Collider other)
	{
		if (other.gameObject.tag == dependentTag) {
			isInTrigger = false;
			if (enabled == true && dependentTag == "Player")other.transform.GetComponent<BotCtrl>().isInWater = false;
			// Cleared last; the setter uses dependentObj only while isInTrigger is true.
			dependentObj = null;
		}
	}
	
	public void Enable()
	{
		enabled = true;
	}
	
	public void Disable()
	{
		enabled = false;
	}
	
	public void Switch()
	{
		enabled = !enabled;
	}

	void OnDrawGizmos ()
	{
		Gizmos.color = (enabled == true) ? Color.cyan : Color.yellow;
		Gizmos.DrawCube (transform.position, new Vector3 (0.3f, 0.3f, 0.3f));
		Gizmos.DrawWireCube (transform.position, transform.collider.bounds.size);
	
	}
}
