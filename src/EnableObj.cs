/*
 * Activates every assigned target object delayTime seconds after Start; empty slots are skipped.
 */
using UnityEngine;

public class EnableObj : CallaNixObject {

	public float delayTime = 0;
	public GameObject[] targets = new GameObject[3];
	
	void Awake () {
		commandsArray = new string[] {"Enable"};
	}
	
	void Start () {
		Invoke("Enable", delayTime);
	}

	
	public void Enable(){
		foreach (GameObject g in targets){
			if (g) g.SetActive(true);
		}
	}
}
