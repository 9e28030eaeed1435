/*
 * Runs the intro scene: Start calls Init and fades the black overlay away after startDelay
 * seconds. LoadMenu sets flag to "menu" and fades to black. When that fade ends, the handler shows
 * frontBg and the loading label, and 0.1 s later loads "menu02" directly instead of going through
 * base.LoadMenu. Save data is neither loaded nor saved here.
 */
using UnityEngine;

public class IntroScene : BaseScene {
	
	public GameObject frontBg;
	public GameObject intro;
	public GameObject cam;
	public GameObject enemies;
	public float startDelay;
	
	[HideInInspector] public string flag;
	
	bool audioChecked;
	
	void Awake(){
		Registry.sceneIndex = Registry.INTRO_INDEX;
	}
	
	// Use this for initialization
	void Start () {
		Init();
		
		Invoke("FadeOut", startDelay);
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
		
		// Setting -1 makes MenuScene.Awake load saved data and start at MIESTAS_INDEX instead of
		// saving.
		Registry.sceneIndex = -1;
		
		ScreenFade.CurrentAlpha = 0f;
		
		Application.LoadLevel("menu02");
		
	}
	
	public override void LoadMenu(){
				
		flag = "menu";
		
		FadeIn();
	}
}
