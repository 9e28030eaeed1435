/*
 * Sets up a level scene: save data is loaded only while Registry.sceneIndex is still -1, then Init
 * runs and the screen fades from black to clear. HandleFadeEnd acts only after LoadMenu has set
 * flag to "menu" and faded to black. At that point it shows the front background and loading
 * label, then after 0.1 s zeroes the static alpha and calls BaseScene.LoadMenu.
 */
using UnityEngine;

public class SapnasScene : BaseScene
{
    public GameObject frontBg;
    public GameObject intro;
    public GameObject cam;

    private string flag = string.Empty;


    void Awake()
    {
        // check if start scene
        if(Registry.sceneIndex == -1)
        {
            SaveManager.LoadData();
        }

        Registry.sceneIndex = Registry.SAPNAS_INDEX;
    }

    void Start()
    {
        Init();
        FadeOut();
    }

    void Update()
    {}

    void OnEnable()
    {
        ScreenFade.OnFadeBegin += HandleFadeBegin;
        ScreenFade.OnFadeUpdate += HandleFadeUpdate;
        ScreenFade.OnFadeEnd += HandleFadeEnd;
    }

    void OnDisable()
    {
        ScreenFade.OnFadeBegin -= HandleFadeBegin;
        ScreenFade.OnFadeUpdate -= HandleFadeUpdate;
        ScreenFade.OnFadeEnd -= HandleFadeEnd;
    }

    void HandleFadeBegin()
    {
        if(frontBg)
        {
            NGUITools.SetActive(frontBg, false);
        }
    }
    
    void HandleFadeUpdate(float percentage)
    {}

    void HandleFadeEnd()
    {
        if(flag == "menu")
        {
            if(frontBg)
            {
                // enable front bg
                NGUITools.SetActive(frontBg, true);
            }

            if(controls)
            {
                // show loading label
                controls.GetComponent<UIControls>().ShowLoadingLabel(true);
            }

            Invoke("ResetScreenAlphaAndLoadMenu", 0.1f);
        }
    }

    public void FadeIn()
    {
        // This fade starts from alpha 0 rather than from CurrentAlpha, so the fade to black always
        // begins at full clarity.
        ScreenFade.Fade(Color.black, 0.0f, 1.0f, 1f, 0f, false);
    }

    public void FadeOut()
    {
        ScreenFade.Fade(Color.black, 1.0f, 0f, 2f, 0.5f, false);
    }

    private void ResetScreenAlphaAndLoadMenu()
    {
        ScreenFade.CurrentAlpha = 0f;
        base.LoadMenu();
    }

    public override void LoadMenu()
    {
        flag = "menu";
        FadeIn();
    }
}
