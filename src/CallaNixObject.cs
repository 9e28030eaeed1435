/*
 * Runs a named method through Invoke only if the name is in commandsArray, which subclasses fill,
 * and otherwise logs a warning. A trigger object that is passed in replaces dependTarget.
 */
using UnityEngine;

public class CallaNixObject : MonoBehaviour {
	
	protected string []		commandsArray;	// Commands array
	[HideInInspector]
	public GameObject		dependTarget;	// Trigger
	
	public virtual void ExecuteCommand(string command, GameObject dependT = null) {
		// Redefine depend target
		if (dependT != null) {
			dependTarget = dependT;
		}
		
		// If command exists
		if (CommandExists(command)) {
			Invoke(command, 0);
		} else {
			Debug.LogWarning("There's no '" + command + "' command in " + gameObject.name);
		}
	}
	
	protected bool CommandExists(string command) {
		// Exact, case-sensitive match; commandsArray must already be set.
		foreach(string co in commandsArray) {
			if (co == command) {
				return true;
			}
		}
		return false;
	}
}
