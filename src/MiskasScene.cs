/*
 * Runs a level and returns it to its starting state behind a fade to black. Start records the
 * key's position and parent, calls Init and fades the overlay away. FadeIn darkens the screen
 * after a 3 s delay and clears fade_in_complete. When that fade ends, HandleFadeEnd fades back and
 * calls Reset, which returns the key, resets meska, may move the player back and sends "DizzyOff".
 * LoadMenu uses the shorter FadeInFinish, which leaves fade_in_complete untouched, so the menu
 * branch runs instead.
 */
using UnityEngine;

public class MiskasScene : BaseScene {
	
	public GameObject meska;
	public GameObject keyPart;
	Vector3 initKeyPosition;
	Transform initKeyParent;
	
	public GameObject frontBg;
	
	string flag;
	bool fade_in_complete = true;
	
	[HideInInspector] public bool playerWasCaught;
	
	void Awake(){
		
		if (Registry.sceneIndex == -1){
						SaveManager.LoadData();
				}
		Registry.sceneIndex = Registry.MISKAS_INDEX;	
	}
	
	// Use this for initialization
	void Start () {
		
		// These values are stored once so that ResetKey can put the key back under its first
		// parent at its first position.
		if (keyPart){
			initKeyPosition = keyPart.transform.position;
			initKeyParent = keyPart.transform.parent;
		}
			
		Init();
		
		FadeOut();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable () {
		ScreenFade.OnFadeBegin += HandleFadeBegin;
		ScreenFade.OnFadeUpdate += HandleFadeUpdate;
		ScreenFade.OnFadeEnd += HandleFadeEnd;
	}
	
	void OnDisable () {
		ScreenFade.OnFadeBegin -= HandleFadeBegin;
		ScreenFade.OnFadeUpdate -= HandleFadeUpdate;
		ScreenFade.OnFadeEnd -= HandleFadeEnd;
	}
	
	void HandleFadeBegin()
	{
		if (frontBg) NGUITools.SetActive(frontBg, false);
	}
	
	void HandleFadeUpdate (float percentage)
	{
	}
	
	void HandleFadeEnd ()
	{
		Debug.Log ("Fade End.");
		
		if (flag == "menu") {
			if (frontBg) NGUITools.SetActive(frontBg, true);
            if (controls) controls.GetComponent<UIControls>().ShowLoadingLabel(true);
			Invoke("ResetScreenAlphaAndLoadMenu", 0.1f);
		} else {
			// fade_in_complete starts true, so the opening fade from Start runs no Reset. The
			// fade-back started below ends here too, and the flag stops Reset running twice.
			if (!fade_in_complete){
				fade_in_complete = true;
				
				ScreenFade.Fade(Color.black, ScreenFade.CurrentAlpha, 0, 2f, 0f, false);
				
				Reset();
			}
			
		}
	}
	
	public void Reset(){
		
		Debug.Log(">>>>>>>>>> MiskasScene.Reset() > " + Time.time);
		
		ResetKey();
		
		if (meska) meska.GetComponent<Meska>().Reset();
		
		// The player is moved back to the fixed point only when past x 340.6866 and
		// playerWasCaught is set; Reset does not clear that flag.
		if (Registry.player.transform.position.x > 340.6866f && playerWasCaught){
			Registry.player.transform.position = new Vector3(340.6866f, 16.70801f, -51.31569f);
		}
		Registry.player.GetComponent<CallaNixObject>().ExecuteCommand("DizzyOff");
	}
	
	public void FadeIn()
    {
			fade_in_complete = false;
			ScreenFade.Fade(Color.black, ScreenFade.CurrentAlpha, 1, 2f, 3f, false);
    }
	
	public void FadeInFinish()
    {
			ScreenFade.Fade(Color.black, 0, 1, 1, 0, false);
    }
	
	public void HideKey(){
		// This hides the key only once the player's inventory holds it.
		if (keyPart && Registry.player.GetComponent<Inventory>().ItemExists(keyPart)) keyPart.SetActive(false);
	}
	
	public void ResetKey(){
		if (keyPart){
				// The key leaves the inventory and is given its first parent again before being
				// placed at its stored position and reactivated.
				Registry.player.GetComponent<Inventory>().RemoveItem(keyPart);
				keyPart.transform.parent = initKeyParent;
				keyPart.transform.position = initKeyPosition;
				keyPart.SetActive(true);
		}
	}
	
	void ResetScreenAlphaAndLoadMenu(){
		
		ScreenFade.CurrentAlpha = 0f;
		
		base.LoadMenu();
		
	}
	
	public override void LoadMenu(){
		
		flag = "menu";
		
		FadeInFinish();
	}
	
	public void FadeOut()
    {

			ScreenFade.Fade(Color.black, 1, 0, 2, 0.5f, false);
    }
}
