/*
 * Defines numbered enemy states from 0 to 6, plus one static current state shared by every
 * instance that starts at SLEEP.
 */
using UnityEngine;

public class EnemyStates : MonoBehaviour {
	
	public const int SLEEP = 0;
	public const int WAKE_UP = 1;
	public const int IDLE = 2;
	public const int RUN = 3;
	public const int CRAWL = 4;
	public const int TRAP = 5;
	public const int RETURN = 6;
	
	public static int current_enemy_state;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public static void Test() {
		
	}
}
