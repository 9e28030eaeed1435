/*
 * Three one-shot actions that drop a hidden replacement box into place and raise a hidden wall.
 * Start records the box's resting position and hides the box and the wall. Execute moves the box
 * away from that spot, shows it, tweens it back with LeanTween, shows the wall and deactivates the
 * action.
 */
using UnityEngine;

public class Action_OlaPit_0 : BaseAction {
	
	public GameObject 	box;
	public GameObject 	boxToSwap;
	public GameObject	wall;
	private Vector3		initBoxToSwapPos;
	
	private void Start() {
		if (boxToSwap) {
			// Read before the box is hidden; this is the point the tween in Execute returns it to.
			initBoxToSwapPos = boxToSwap.transform.position;
			boxToSwap.SetActive(false);
		}
		
		if (wall) {
			wall.SetActive(false);
		}			 
	}
	
	public override void Execute() {
		if (boxToSwap) {
			// Keeps x and z but takes the height of box. For example, box at y 2 with a rest
			// height of 0 makes the new box slide down 2 units in 0.25 s.
			boxToSwap.transform.position = new Vector3(boxToSwap.transform.position.x, box.transform.position.y , boxToSwap.transform.position.z );
		}
		
		if (box) {
			box.SetActive(false);
		}
			
		if (boxToSwap) {
			boxToSwap.SetActive(true);
			LeanTween.move(boxToSwap, initBoxToSwapPos, 0.25f);
		}
		
		if (wall) {
			wall.SetActive(true);
		}		
		
		Disable();
    }
}

public class Action_OlaPit_11 : BaseAction {
	
	public GameObject 	boxToSwap;
	public GameObject	wall;
	private Vector3		initBoxToSwapPos;
	
	private void Start() {
		if (boxToSwap) {
			initBoxToSwapPos = boxToSwap.transform.position;
			boxToSwap.SetActive(false);
		}
		
		if (wall) {
			wall.SetActive(false);
		}			 
	}
	
	public override void Execute() {
		if (boxToSwap) {
			// Starts 3 units above the current position: a rest height of 1 means a drop from y 4
			// back to 1 over 0.4 s.
			boxToSwap.transform.position = new Vector3(boxToSwap.transform.position.x, boxToSwap.transform.position.y + 3f, boxToSwap.transform.position.z );
			boxToSwap.SetActive(true);
			// Without the collider and rigidbody, the tween alone moves the box.
			Destroy(boxToSwap.collider);
			Destroy(boxToSwap.rigidbody);
			
			LeanTween.move(boxToSwap, initBoxToSwapPos, 0.4f);
		}
		
		if (wall) {
			wall.SetActive(true);
		}		
		
		Disable();

    }
}


public class Action_OlaPit_12 : BaseAction {
	
	public GameObject 	boxToSwap;
	public GameObject	wall;
	public GameObject	wallToDisable;
	private Vector3		initBoxToSwapPos;
	
	private void Start() {
		
		if (boxToSwap) {
			initBoxToSwapPos = boxToSwap.transform.position;
			boxToSwap.SetActive(false);
		}
		
		if (wall) {
			wall.SetActive(false);
		}
		
	}
	
	public override void Execute() {
		
		if (boxToSwap) {
			boxToSwap.transform.position = new Vector3(boxToSwap.transform.position.x, boxToSwap.transform.position.y + 1.5f, boxToSwap.transform.position.z );
			boxToSwap.SetActive(true);
			Destroy(boxToSwap.collider);
			Destroy(boxToSwap.rigidbody);
			
			LeanTween.move(boxToSwap, initBoxToSwapPos, 0.25f);
		}
		
		if (wall) {
			wall.SetActive(true);
		}		
		
		if (wallToDisable) {
			wallToDisable.SetActive(false);
		}

		Disable();
		
    }
}
