/*
 * Sets up the boss level and handles its fades and its exit to the menu. Awake loads saved data
 * when Registry.sceneIndex is -1, stores this level's index and clears Registry.introIsPlaying;
 * ShowIntro sets that flag again when it activates the intro object. Start moves the boss aside,
 * calls Init and fades the overlay away. LoadMenu fades to black, and when that fade ends the
 * handler shows the loading label and loads the menu 0.1 s later.
 */
using UnityEngine;

public class HrotorgScene : BaseScene {
	
	
	public GameObject hrothorg;
	Vector3 initBossPosition;
	
	public GameObject frontBg;
	public GameObject intro;
	public GameObject cam;
	
	string flag;
	
	void Awake(){
		if (Registry.sceneIndex == -1){
						SaveManager.LoadData();
				}
		
		Registry.sceneIndex = Registry.HROTORG_INDEX;		
		
		Registry.introIsPlaying = false;
		
	}
	
	// Use this for initialization
	void Start () {
		if (hrothorg){
			initBossPosition = hrothorg.transform.position;
			// The boss is sent the "Disable" command and moved 5 units along x.
			// HrothorgCtrl.deltaX is raised by the same 5 so that value follows the shift.
			hrothorg.GetComponent<CallaNixObject>().ExecuteCommand("Disable");
			hrothorg.transform.position = hrothorg.transform.position + new Vector3(5, 0, 0);
			hrothorg.GetComponent<HrothorgCtrl>().deltaX += 5;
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
		if (flag == "menu") {
			if (frontBg) NGUITools.SetActive(frontBg, true);
            if (controls) controls.GetComponent<UIControls>().ShowLoadingLabel(true);
			Invoke("ResetScreenAlphaAndLoadMenu", 0.1f);
		}
	}
	
	public void FadeIn()
    {
			ScreenFade.Fade(Color.black, 0, 1, 1, 0, false);
    }

    public void FadeOut()
    {

			ScreenFade.Fade(Color.black, 1, 0, 2, 0.5f, false);
    }
	
	void ResetScreenAlphaAndLoadMenu(){
		
		ScreenFade.CurrentAlpha = 0f;
		
		base.LoadMenu();
		
	}
	
	public override void LoadMenu(){
		
		flag = "menu";
		
		FadeIn();
	}
	
	public void ShowIntro(){
		if (intro) intro.SetActive(true);
		Registry.introIsPlaying = true;
	}
}
