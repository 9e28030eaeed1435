/*
 * Plays this scene's sound cues when Execute runs: effects and the shout start at once, the
 * chicken after 2 s, the music after 3 s and the breath after 6 s. Start records each clip's
 * configured volume, and Update raises the music from 0 back to that level and lowers the running
 * sound to 0, then stops it.
 */
using UnityEngine;

public class Action_HrotorgSound_01 : BaseAction
{
	private bool enableBgFade = false;
	private bool enableRunFade = false;
	private bool soundRunIsPlaying = false;
	private float initBgMusicVolume = 0f;
	private float initRunVolume = 0f;
	
	private void Start() {
		if (soundBgMusic && soundBgMusic.audio) {
			initBgMusicVolume = soundBgMusic.audio.volume;
		}
		
		if (soundRun && soundRun.audio) {
			initRunVolume = soundRun.audio.volume;
		}
		
	}
	
	private void Update() {
		
		if (enableBgFade && soundBgMusic.audio) {
			// Adds 30% of the recorded volume per second, so the fade-in takes about 3.3 s; with a
			// recorded volume of 0 it clamps and ends on the first frame.
			soundBgMusic.audio.volume += Time.deltaTime * 0.3f * initBgMusicVolume;
			if (soundBgMusic.audio.volume >= initBgMusicVolume) {
				soundBgMusic.audio.volume = initBgMusicVolume;
				enableBgFade = false;
			}
		}
		
		if (enableRunFade && soundRunIsPlaying && soundRun.audio) {
			// Removes 50% of the starting volume per second, so the running sound goes silent
			// after about 2 s.
			soundRun.audio.volume -= Time.deltaTime * 0.5f * initRunVolume;
			if (soundRun.audio.volume <= 0) {
				soundRun.audio.Stop();
				soundRunIsPlaying = false;
			}
		}
		
	}
	
	private void EnableBgFade() {
		soundBgMusic.audio.volume = 0f;
		soundBgMusic.audio.Play();
		enableBgFade = true;
	}
	
	private void PlayBreath() {
		soundBreath.audio.Play();
	}
	
	private void StopRoar() {
		if (soundRoar && soundRoar.audio) {
			soundRoar.audio.Stop();
		}
	}
	
	private void PlayChicken() {
		soundChicken.audio.Play();
	}	
	
	public override void Execute() {
		if (soundBgFx && soundBgFx.audio) {
			soundBgFx.audio.Play();
		}
		
		if (soundBgMusic && soundBgMusic.audio) {
			Invoke ("EnableBgFade", 3f);
		}
		
		if (soundRun && soundRun.audio) {
			enableRunFade = true;
			soundRunIsPlaying = true;
		}
		
		if (soundBreath && soundBreath.audio) {
			Invoke("PlayBreath", 6f);
		}
		
		if (soundNooo && soundNooo.audio) {
			soundNooo.audio.Play();
		}
		
		if (soundChicken && soundChicken.audio) {
			Invoke("PlayChicken", 2f);
		}
        
    }
	
    public GameObject 	soundBgFx;
	public GameObject 	soundBgMusic;
	public GameObject 	soundRun;
	public GameObject 	soundBreath;
	public GameObject 	soundRoar;
	public GameObject 	soundNooo;
	public GameObject 	soundChicken;
}
