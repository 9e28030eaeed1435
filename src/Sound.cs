using UnityEngine;

/// <summary>
/// Plays or stops the AudioSource on command. The on flag guards against restarting a clip that is
/// already playing.
/// </summary>
public class Sound : CallaNixObject {

	// ------------- My variables ----------------
	public bool on = false;
	// -------------------------------------------
	
	void Awake () {
		commandsArray = new string[] {"Play", "Stop", "Switch"};
	}
	
	void Start () {
		if(on) {
			if(audio)
				audio.Play();
		}
	}
	
	void Update () {
	}
	
	// These functions will Play,Stop and Switch sound on and off
    public void Play() {
		// on is updated even when there is no AudioSource, so Switch still toggles.
		if(audio && !on)
			audio.Play();
		on = true;
	}
	
	public void Stop() {
		if(audio && on)
			audio.Stop();
		on = false;
	}
	
	public void Switch() {
		if(on)
			Stop();
		else
			Play();
	}
}
