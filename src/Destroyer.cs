/*
 * Activates, deactivates or destroys a list of target objects. This happens through the disable
 * and kill properties, through the public methods, or, when controlFromAnimation is set, by
 * polling those flags every frame.
 */
using UnityEngine;

public class Destroyer : CallaNixObject {

	[SerializeField]
	private bool _disable;
	[SerializeField]
	private bool _kill;
	public bool controlFromAnimation = false;

	private bool goDisabled = false;
	private bool goKilled = false;

	public bool disable {
		set {
			// Enable or Disable runs only when the value really changes, whereas kill reruns Kill
			// on every true write.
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
		if (disable) {
			Disable();
		}else{
			Enable();
		}
		if (kill)
			Kill();
	}
	
	void Update () {
		// goDisabled and goKilled record what was last applied, so flags changed without the
		// setters are acted on once rather than every frame.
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
			// Empty slots are skipped by the Unity object check.
			if (g)	Destroy(g);
		}
		goKilled = true;
	}
}
