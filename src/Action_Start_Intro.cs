/*
 * Sets Registry.introIsPlaying and then deactivates this action's GameObject.
 */
using UnityEngine;

public class Action_Start_Intro : BaseAction
{
	private void Start() {
		
	}
	
	public override void Execute() {
		Registry.introIsPlaying = true;
		Disable();
    }
}
