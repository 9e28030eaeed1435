using UnityEngine;

/// <summary>
/// Chaser shared by Miskas (Meska), Pelke (Bebras) and Namas (Benas). WakeUp starts the run toward
/// the player; on reaching them it makes them dizzy and has the level's scene fade in and reset.
/// </summary>
public class Meska : MonoBehaviour {
	
	public float speed = 4f;
	public float catchDistance = 1f;
	
	int state = EnemyStates.SLEEP;
	Vector3 startPosition;
	
	void Awake () {
		startPosition = transform.position;
	}
	
	// Runs in the horizontal plane, keeping its own height.
	void Update () {
		if (state != EnemyStates.RUN) return;
		Vector3 target = Registry.player.transform.position;
		target.y = transform.position.y;
		transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
		if (Vector3.Distance(transform.position, target) <= catchDistance) Caught();
	}
	
	public void WakeUp () {
		if (state == EnemyStates.SLEEP) state = EnemyStates.RUN;
	}
	
	public void Reset () {
		state = EnemyStates.SLEEP;
		transform.position = startPosition;
	}
	
	void Caught () {
		state = EnemyStates.IDLE;
		Registry.player.GetComponent<CallaNixObject>().ExecuteCommand("DizzyOn");
		MiskasScene m = Registry.scene.GetComponent<MiskasScene>();
		PelkeScene p = Registry.scene.GetComponent<PelkeScene>();
		NamasScene n = Registry.scene.GetComponent<NamasScene>();
		if (m) { m.playerWasCaught = true; m.FadeIn(); }
		if (p) { p.playerWasCaught = true; p.FadeIn(); }
		if (n) { n.playerWasCaught = true; n.FadeIn(); }
	}
}
