/*
 * Drives one level's fades and its exit to the menu. Awake loads saved data when
 * Registry.sceneIndex is -1 and records FABRIKAS_INDEX, and Start finds the controls object and
 * fades the overlay away. LoadMenu sets flag to "menu" and fades to black. When that fade ends,
 * HandleFadeEnd shows frontBg and the loading label, and 0.1 s later clears the fade alpha and
 * calls base.LoadMenu.
 */
using UnityEngine;

public class FabrikasScene : BaseScene {

	
	public GameObject frontBg;
	string flag;
	
	void Awake(){
		
		if (Registry.sceneIndex == -1){
						SaveManager.LoadData();
				}
		
		Registry.sceneIndex = Registry.FABRIKAS_INDEX;	
	}
	
	// Use this for initialization
	void Start () {
		controls = GameObject.FindWithTag("Controls");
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
	
	/// <summary>
	/// The handlers must be removed here because the events are static, so a disabled or destroyed
	/// scene object would otherwise still be called on later fades.
	/// </summary>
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
}
