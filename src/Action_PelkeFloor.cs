/*
 * Breaks the floor when executed. It wakes the key part through BebrasWakeUp, sets the boards
 * animator's destruct flag and, if wakeUpTrigger is set, makes picking up the key part execute it.
 * It then hides the wall 0.15 s later and deactivates this action.
 */
using UnityEngine;

public class Action_PelkeFloor : BaseAction {
	
	public GameObject 	keyPart;
	public GameObject	boards;
	protected Animator	boardsAnimator;
	public GameObject	wall;
	public GameObject	wakeUpTrigger;

	private void Start() {
		if (boards) {
			boardsAnimator = boards.GetComponent<Animator>();
		}
	}
	
	public override void Execute() {
		
		if (keyPart) {
			keyPart.GetComponent<BebrasWakeUp>().active = true;
			keyPart.GetComponent<BebrasWakeUp>().WakeUp();
		}
		
		if (boardsAnimator) {
			boardsAnimator.SetBool("destruct", true);
		}
		
		if (wakeUpTrigger) {
			keyPart.GetComponent<InventoryItem>().pickUpTarget = wakeUpTrigger;
			keyPart.GetComponent<InventoryItem>().pickUpCommand = InventoryItem.commEnum.Execute;
		}
		
		Invoke("DisableWall", 0.15f);
		Disable();
    }
	
	private void DisableWall() {
		if (wall) {
			wall.SetActive(false);
		}
	}
}
