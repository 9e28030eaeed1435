/*
 * Stops the background effects, music and breath, restarts the running sound at the volume it had
 * in Start, undoing any lowering since then, and plays the roar 3 s later.
 */
using UnityEngine;

public class Action_PelkeSound_00 : BaseAction
{
	private float initRunVolume = 0f;
	
	private void Start() {
		if (soundRun && soundRun.audio) {
			initRunVolume = soundRun.audio.volume;
		}
	}	
	
	private void PlayRoar() {
		if (soundRoar && soundRoar.audio) {
			soundRoar.audio.Play();
		}
	}
	
	public override void Execute() {
		if (soundBgFx && soundBgFx.audio) {
			soundBgFx.audio.Stop();
		}
		
		if (soundBgMusic && soundBgMusic.audio) {
			soundBgMusic.audio.Stop();
		}
		
		if (soundRun && soundRun.audio) {
			soundRun.audio.volume = initRunVolume;
			soundRun.audio.Play();
		}
		
		if (soundBreath && soundBreath.audio) {
			soundBreath.audio.Stop();
		}
		
		// Scheduled without a check; PlayRoar does nothing if no roar is assigned.
		Invoke ("PlayRoar", 3f);
    }
	
    public GameObject 	soundBgFx;
	public GameObject 	soundBgMusic;
	public GameObject 	soundRun;
	public GameObject 	soundBreath;
	public GameObject 	soundRoar;
}
