/*
 * When executed, calls WakeUp on the Meska component taken from target in Start, and does nothing
 * if either is missing.
 */
using UnityEngine;

public class Action_Miskas_Bear_WakeUp_10 : BaseAction {
	
	public GameObject 	target;
	private Meska		meskaData;
	
	private void Start() {
		if (target) {
			meskaData = target.GetComponent<Meska>();
		}
	}

	public override void Execute() {
		if (meskaData) {
			meskaData.WakeUp();
		}
    }
}
