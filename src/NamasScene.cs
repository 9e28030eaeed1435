/*
 * Drives one level scene through ScreenFade's static events: it loads save data when it is the
 * first scene, runs Init and fades in from black. FadeIn darkens the screen, and when that fade
 * ends HandleFadeEnd fades back to clear and calls Reset. Reset restores the key, resets benas,
 * may move the player and runs DizzyOff on the player's CallaNixObject. LoadMenu instead sets flag
 * to "menu", so the next fade end shows frontBg and the loading label and calls BaseScene.LoadMenu
 * 0.1 s later.
 */
using UnityEngine;

public class NamasScene : BaseScene
{
    public GameObject benas;
    public GameObject keyPart;
	/// <summary>
	/// World position and parent of keyPart, captured in Start before Init so that ResetKey can put
	/// the key back.
	/// </summary>
	private Vector3 initKeyPosition;
	private Transform initKeyParent;

    public GameObject frontBg;

    /// <summary>
    /// Makes HandleFadeEnd call Reset once per FadeIn. It starts set, so the opening fade's end is
    /// a no-op; the fade back to clear started there also raises OnFadeEnd, and is one too.
    /// </summary>
    private bool fade_in_complete = true;

    private string flag = string.Empty;
    [HideInInspector]
    public bool playerWasCaught = false;


    void Awake()
    {
        // check if start scene
        if(Registry.sceneIndex == -1)
        {
            SaveManager.LoadData();
        }

        // SaveManager.LoadData runs only while sceneIndex is still -1, and writing this scene's
        // index right after makes it run at most once unless something sets -1 again.
        Registry.sceneIndex = Registry.NAMAS_INDEX;
    }

    void Start()
    {
        if(keyPart)
        {
            this.initKeyPosition = keyPart.transform.position;
            this.initKeyParent = keyPart.transform.parent;
        }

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
        Debug.Log("Fade End.");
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

			// Invoke finds the method by its name string, so renaming ResetScreenAlphaAndLoadMenu
			// without changing this string stops the menu load.
			Invoke("ResetScreenAlphaAndLoadMenu", 0.1f);
		}
        else if(!fade_in_complete)
        {
            fade_in_complete = true;
            ScreenFade.Fade(Color.black, ScreenFade.CurrentAlpha, 0.0f, 2.0f, 0, false);
           Reset();
        }
	}

	public void Reset()
	{
        Debug.Log(">>>>>>>>>> NamasScene.Reset() > " + Time.time);
		ResetKey();

        if(benas)
        {
            benas.GetComponent<Benas>().Reset();
        }

        // The player is moved only when caught and left of x 163.24021. At x 150 it is placed at
        // the fixed point, and at x 170 it stays where it is.
        if(Registry.player.transform.position.x < 163.24021f && playerWasCaught)
        {
            Registry.player.transform.position = new Vector3(163.24021f, 21.657511f, -52.045753f);
        }
        Registry.player.GetComponent<CallaNixObject>().ExecuteCommand("DizzyOff", null);
    }

	public void FadeIn()
	{
        fade_in_complete = false;
		ScreenFade.Fade(Color.black, ScreenFade.CurrentAlpha, 1.0f, 2.0f, 3f, false);
	}

	public void FadeInFinish()
	{
		ScreenFade.Fade(Color.black, 0.0f, 1.0f, 1f, 0f, false);
	}

	public void HideKey()
	{
		if(keyPart && Registry.player.GetComponent<Inventory>().ItemExists(keyPart))
		{
			keyPart.SetActive(false);
		}
	}

    public void ResetKey()
    {
        if(keyPart)
        {
            Registry.player.GetComponent<Inventory>().RemoveItem(keyPart);
            keyPart.transform.parent = this.initKeyParent;
            keyPart.transform.position = this.initKeyPosition;
            keyPart.SetActive(true);
        }
    }

	private void ResetScreenAlphaAndLoadMenu()
	{
		ScreenFade.CurrentAlpha = 0f;
		base.LoadMenu();
	}
	
	public override void LoadMenu()
	{
		flag = "menu";
		FadeInFinish();
	}

	public void FadeOut()
	{
		ScreenFade.Fade(Color.black, 1.0f, 0f, 2f, 0.5f, false);
	}
}
