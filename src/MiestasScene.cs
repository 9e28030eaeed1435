/*
 * Runs a level scene's start-up and exits. Awake loads saved data when Registry.sceneIndex is -1,
 * stores MIESTAS_INDEX and marks that level unlocked. Start calls Init, fades the overlay away
 * after startDelay seconds, clears Registry.introIsPlaying and sets audioChecked after 0.5 s. Each
 * exit goes through a fade to black. When that fade ends, flag decides whether the menu is loaded
 * via base.LoadMenu or "miestas04" is loaded, 0.1 s later.
 */
using UnityEngine;

public class MiestasScene : BaseScene {
	
	public GameObject frontBg;
	public GameObject intro;
	public GameObject cam;
	public GameObject enemies;
	public float startDelay;
	
	/// <summary>
	/// This field is public, so code outside this class can set it; the value "miestas" selects the
	/// reload branch in HandleFadeEnd.
	/// </summary>
	[HideInInspector] public string flag;
	
	bool audioChecked;
	
	void Awake(){
		
		if (Registry.sceneIndex == -1){
						SaveManager.LoadData();
				}
		Registry.sceneIndex = Registry.MIESTAS_INDEX;	
		Registry.levelLocked[Registry.sceneIndex] = 1;
	}
	
	// Use this for initialization
	void Start () {
		Init();
		
		Invoke("FadeOut", startDelay);
		
		Registry.introIsPlaying = false;
		
		Invoke("CheckAudio", 0.5f);
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void CheckAudio(){
		audioChecked = true;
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
		Debug.Log ("Fade Begin.");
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
		
		// These are separate ifs, but flag holds only one value, so at most one branch runs each
		// time a fade ends.
		if (flag == "miestas") {
			if (frontBg) NGUITools.SetActive(frontBg, true);
            if (controls) controls.GetComponent<UIControls>().ShowLoadingLabel(true);
			Invoke("ResetScreenAlphaAndLoadMiestas", 0.1f);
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
	
	void ResetScreenAlphaAndLoadMiestas(){
		
		ScreenFade.CurrentAlpha = 0f;
		
		Application.LoadLevel("miestas04");
		
	}
	
	public override void LoadMenu(){
		
		flag = "menu";
		
		FadeIn();
	}
}
