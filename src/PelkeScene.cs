/*
 * Drives one level scene through ScreenFade's static events: it loads save data when it is the
 * first scene, runs Init and fades in from black. FadeIn darkens the screen, and when that fade
 * ends HandleFadeEnd fades back to clear and calls Reset. Reset returns the key, resets bebras,
 * may move the player and runs DizzyOff on the player's CallaNixObject. LoadMenu sets flag to
 * "menu", so the next fade end shows frontBg and the loading label and loads the menu 0.1 s later.
 */
using UnityEngine;

public class PelkeScene : BaseScene
{
    public GameObject bebras;
    public GameObject keyPart;
    private Vector3 initKeyPosition;
    private Transform initKeyParent;

    public GameObject frontBg;

    /// <summary>
    /// Makes HandleFadeEnd call Reset once per FadeIn. It starts set, so the end of the opening
    /// fade is skipped, and so is the end of the fade back to clear started below.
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

        Registry.sceneIndex = Registry.PELKE_INDEX;
    }

    void Start()
    {
        if(keyPart)
        {
            // initKeyPosition is a world position, so ResetKey can apply it after restoring the
            // parent and the key lands where it began.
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
            
			Invoke("ResetScreenAlphaAndLoadMenu", 0.1f);
		}
        else if(!fade_in_complete)
        {
            fade_in_complete = true;
            // Starting from CurrentAlpha rather than 1 lets the return to clear pick up from
            // wherever the dark fade left the screen.
            ScreenFade.Fade(Color.black, ScreenFade.CurrentAlpha, 0.0f, 2.0f, 0, false);
           Reset();
        }
	}

	public void Reset()
	{
        Debug.Log(">>>>>>>>>> PelkeScene.Reset() > " + Time.time);
		ResetKey();
		
		if(bebras)
        {
            bebras.GetComponent<Bebras>().Reset();
        }
        
        // The player moves only when caught and left of x 181.3874. At x 170 it is placed at the
        // fixed point, and at x 190 it stays where it is.
        if(Registry.player.transform.position.x < 181.3874f && this.playerWasCaught)
        {
            Registry.player.transform.position = new Vector3(181.3874f, 16.707792f, -51.019644f);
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
		// HideKey only deactivates the key, and only when the player's Inventory reports holding
		// it; ResetKey later makes it active again.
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

            if(this.playerWasCaught)
            {
                // For a caught player the key comes back 3 units lower, so a start of (x, 10, z)
                // becomes (x, 7, z).
                keyPart.transform.position = this.initKeyPosition + new Vector3(0f, -3.0f, 0f);
            }
            else
            {
                keyPart.transform.position = this.initKeyPosition;
            }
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
