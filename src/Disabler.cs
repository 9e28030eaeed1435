/*
 * Switches the listed target objects on or off, or destroys them. It is driven by the disable and
 * kill properties, by Enable, Disable and Kill, or, with controlFromAnimation set, by checking
 * those flags each frame.
 */
using UnityEngine;

public class Disabler : CallaNixObject {

	[SerializeField]
	private bool _disable;
	[SerializeField]
	private bool _kill;
	public bool controlFromAnimation = false;
	
	private bool goDisabled = false;
	private bool goKilled = false;
	
	public bool disable {
		set {
			// Only a change in value calls Enable or Disable; setting kill to true always calls
			// Kill again.
			if (_disable != value) {
				if (value)
					Disable();
				else
					Enable();
			}
			_disable = value;
		}
		get {
			return _disable;
		}
	}
	public bool kill {
		set {
			_kill = value;
			if (_kill)
				Kill();
		}
		get {
			return _kill;
		}
	}
	
	public GameObject[] targets = new GameObject[3];
	
	void Awake () {
		commandsArray = new string[] {"Enable", "Disable", "Kill"};
	}
	
	void Start () {
		// Applies the serialized disable state to the targets at startup, since the field was set
		// without its setter.
		if (disable) {
			Disable();
		}else{
			Enable();
		}
		if (kill)
			Kill();
	}
	
	void Update () {
		// Each flag is compared with goDisabled or goKilled, so a flag changed outside the setters
		// takes effect once, not every frame.
		if (controlFromAnimation) {
			if (disable && !goDisabled)
				Disable();
			
			if (!disable && goDisabled)
				Enable();
			
			if (kill && !goKilled)
				Kill();			
		}
	}
	
	public void Enable(){
		foreach (GameObject g in targets){
			if (g) g.SetActive(true);
		}
		goDisabled = false;
	}
	
	public void Disable(){
		foreach (GameObject g in targets){
			if (g) g.SetActive(false);
		}
		goDisabled = true;
	}
	
	public void Kill(){
		foreach (GameObject g in targets){
			if (g)	Destroy(g);
		}
		goKilled = true;
	}
}
