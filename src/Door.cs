/*
 * Moves and rotates a door between its starting pose and an offset pose read from a CommandData
 * component. The motion uses eased LeanTween tweens, and Open, Close and Switch are driven by the
 * on flag.
 */
using UnityEngine;
using System.Collections;

public class Door : CallaNixObject {
	
	private Vector3 initialPos;
	private Vector3 initialRot;
	private CommandData commData;
	private bool on = false;
	private float tweenTime = 0f;
	private int tween_id;
	

	System.Collections.Hashtable optional;
	
	
	void Awake () {
		commandsArray = new string[] {"Open", "Close", "Switch"};
		optional = new System.Collections.Hashtable();
		optional.Add( "ease", LeanTweenType.easeOutQuad );
	}

	void Start () {
		initialPos = transform.position;
		initialRot = transform.eulerAngles;
		commData = gameObject.GetComponent<CommandData>();
		// Without CommandData, Open and Close only flip on, and nothing moves.
		if (commData){
			tweenTime = commData.tweenTime;
		}else{
			Debug.LogWarning("CommandData component not found on '" + gameObject.name + "'");
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Open(){
		if (commData){
			// Stops any running tween on the door so the new one does not fight it midway.
			LeanTween.cancel(gameObject);
			if (commData.position != Vector3.zero){
				// The target is measured from the start pose, so repeated Opens never stack: a
				// start of (0,0,0) with an offset of (0,3,0) always ends at (0,3,0).
				Vector3 openPos = initialPos + commData.position;
				LeanTween.move( gameObject, openPos, tweenTime, optional);
			}
			
			if (commData.rotation != Vector3.zero){
				Vector3 openRot = initialRot + commData.rotation;
				LeanTween.rotate( gameObject, openRot, tweenTime, optional);
			}
			
			// The sound plays only when the state changes, so a second Open in a row is silent.
			if (audio && !on)
				audio.Play();
		}
		on = true;
	}

	public void Close(){
		if (commData){
			LeanTween.cancel(gameObject);
			if (commData.position != Vector3.zero){
				LeanTween.move( gameObject, initialPos, tweenTime, optional);
			}
			
			if (commData.rotation != Vector3.zero){
				LeanTween.rotate( gameObject, initialRot, tweenTime, optional);
			}
			if (audio && on)
				audio.Play();
		}
		on = false;
	}

	public void Switch(){
		if (on) Close();
		else Open();
	}

}
