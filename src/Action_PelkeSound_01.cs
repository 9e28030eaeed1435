/*
 * On Execute, starts the background effects, fades the music in from silence after 3 s, plays the
 * breath after 6 s, stops the roar after 3 s and fades the running sound out. Start stores the
 * configured music and run volumes. Update moves each clip toward its goal by 30% of that value
 * per second, so each fade lasts about 3.3 s, and the run clip is stopped at 0.
 */
using UnityEngine;

public class Action_PelkeSound_01 : BaseAction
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
			soundBgMusic.audio.volume += Time.deltaTime * 0.3f * initBgMusicVolume;
			if (soundBgMusic.audio.volume >= initBgMusicVolume) {
				soundBgMusic.audio.volume = initBgMusicVolume;
				enableBgFade = false;
			}
		}
		
		// soundRunIsPlaying turns false when the clip stops, so the fade-out runs once for each
		// Execute.
		if (enableRunFade && soundRunIsPlaying && soundRun.audio) {
			soundRun.audio.volume -= Time.deltaTime * 0.3f * initRunVolume;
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
		
		Invoke("StopRoar", 3f);
        
    }
	
    public GameObject 	soundBgFx;
	public GameObject 	soundBgMusic;
	public GameObject 	soundRun;
	public GameObject 	soundBreath;
	public GameObject 	soundRoar;
}
