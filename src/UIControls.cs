/*
 * Runs the in-level HUD. Start scales and places on-screen buttons and panels in tiers by screen
 * height, sets their first visibility and loads the level's countdown for Registry.sceneIndex.
 * Each Update reapplies visibility from hide, then polls named VCButtonBase buttons for pause,
 * buy, skip, settings, menu, continue, audio, controls and quality presses. It then refreshes the
 * score label, a rolling FPS average and the countdown label. Most state is shared through static
 * Registry fields, which the scene objects, BotCtrl and the billing listener also read or write.
 * ShowOptions and ShowSettings keep each flag in step with its panel.
 */
using UnityEngine;

public class UIControls: MonoBehaviour
{
    public string separator0 = "Options";
    public string separator1 = "Settings";
	/// <summary>
	/// When true, the gameplay controls, pause button, clock and score are hidden, and the skip
	/// button may show if an intro is playing. Update reapplies this through Hide every frame, so a
	/// change made from anywhere takes effect by the next frame.
	/// </summary>
	public bool hide = false;
	public GameObject leftB = null;
	public GameObject rightB = null;
    public GameObject useB = null;
    public GameObject fireB = null;
	public GameObject jumpB = null;
    public GameObject pauseB = null;
    public GameObject clockPanel = null;
    public GameObject timeLabel = null;
    public GameObject scorePanel = null;
    public GameObject scoreLabel = null;
    /// <summary>
    /// Mirrors the options panel's active state. Change it through ShowOptions so the flag and the
    /// panel stay in step.
    /// </summary>
    public bool showOptions = false;
    public GameObject optionsPanel = null;
    public GameObject buyB = null;
    public GameObject ribbon = null;
    public bool showSettings = false;
    public GameObject settingsPanel = null;
    public GameObject audioOff = null;
    public GameObject controlsOff = null;
    public GameObject qualityOn = null;
    public GameObject loadingLabel = null;
    public GameObject skipB = null;
    public GameObject blackFader = null;

    //========================================
    private const uint HOURS           = 2;
    /// <summary>
    /// Detail levels for formatTime: HOURS gives "h:mm:ss", MINUTES gives "mm:ss", and SECONDS
    /// gives only the leftover seconds without padding.
    /// </summary>
    private const uint MINUTES         = 1;
    private const uint SECONDS         = 0;
    
    /// <summary>
    /// Compared against Registry.sceneIndex. Scenes with an index up to MISKAS_INDEX (2) are the
    /// only ones where the buy button and ribbon can appear.
    /// </summary>
    private const int MIESTAS_INDEX    = 0;
    private const int SACHTA_INDEX     = 1;
    private const int MISKAS_INDEX     = 2;
    private const int FABRIKAS_INDEX   = 4;
    private const int FABRIKAS_2_INDEX = 5;
    private const int PELKE_INDEX      = 6;
    private const int OLA_INDEX        = 7;
    private const int NAMAS_INDEX      = 8;
    private const int SAPNAS_INDEX     = 9;
    private const int HROTORG_INDEX    = 10;
    private const int INTRO_INDEX      = 20;
    
    /// <summary>
    /// Start matches Registry.currentQuality against these local values, while the quality buttons
    /// store Registry.LOW_QUALITY and its siblings. Both sets must hold the same numbers for the
    /// marker to land on the right slot.
    /// </summary>
    private const int LOW_QUALITY = 0;
    private const int MEDIUM_QUALITY = 1;
    private const int HIGH_QUALITY = 2;
    
    /// <summary>
    /// The countdown in seconds, replaced by initialTime in Start. Update clamps it at 0, and once
    /// it reaches exactly 0, Registry.timeBonus is cleared.
    /// </summary>
    private float timeLeft = 1.0f;
    /// <summary>
    /// This default of 30 seconds stays in place for any scene index that GetInitialTime has no
    /// case for.
    /// </summary>
    private float initialTime = 30f;
    
    /// <summary>
    /// Update overwrites this every frame with !Registry.introIsPlaying, so values set by
    /// GetInitialTime or the skip handler last no longer than the current frame.
    /// </summary>
    [HideInInspector]
    public bool countTime = true;
    [HideInInspector]
    public float updateInterval = 0.5f;

    /// <summary>
    /// timeElapsed is measured from startTime, which is taken in Start, and it only advances while
    /// the countdown is running and above zero.
    /// </summary>
    private float startTime;
    private float timeElapsed;
    /// <summary>
    /// accum sums per-frame rates and frames counts them over the current window; fpsTimeLeft is
    /// the time left in that window.
    /// </summary>
    private float accum;
    private int frames;
    private float fpsTimeLeft;
    private float fps;
    private string fps_string;
    private float zR;
    private float zRot;
    /// <summary>
    /// The quality level saved when settings open. Back compares against it so QualitySettings is
    /// only changed if the player picked a different level.
    /// </summary>
    private int lastQualitySettings;
    //========================================

	private float percent;

    /// <summary>
    /// Resets the level's score and finished flag before any Start runs, and keeps the device
    /// screen from dimming during play.
    /// </summary>
    void Awake ()
    {
        iPhoneSettings.screenCanDarken = false;
        Registry.score = 0;
		Registry.levelFinished = false;
    }
	
	void Start ()
	{
        // The black fader is turned on before any layout work.
        if (blackFader) NGUITools.SetActive(blackFader, true);
		// Only non-editor, non-desktop platforms count as mobile, so only devices get the resized
		// layouts below.
		bool is_mobile = true;
        if (
		    Application.platform == RuntimePlatform.WindowsEditor ||
		    Application.platform == RuntimePlatform.WindowsPlayer ||
		    Application.platform == RuntimePlatform.OSXEditor     ||
		    Application.platform == RuntimePlatform.OSXPlayer
		   )
		{
			is_mobile = false;
		}
		// There are two size tiers. For example, a 1536-pixel-high mobile screen gets this
		// full-size block only, a 768-high screen gets only the block below, and a screen 700 or
		// lower keeps the prefab layout unchanged.
		if (Screen.currentResolution.height > 1500  && is_mobile)
		{
			if (leftB)
			{
				leftB.transform.localScale = new Vector3(1f, 1f, 1f);
				leftB.transform.localPosition = new Vector3( 165f, 150f, 0);
			}
			if (rightB)
			{
				rightB.transform.localScale = new Vector3(1f, 1f, 1f);
				rightB.transform.localPosition = new Vector3( 440f, 150f, 0);
			}
			if (jumpB)
			{
				jumpB.transform.localScale = new Vector3(1f, 1f, 1f);
				jumpB.transform.localPosition = new Vector3( -150f, 172f, 0);
			}
            if (fireB)
            {
                fireB.transform.localScale = new Vector3(1f, 1f, 1f);
                fireB.transform.localPosition = new Vector3(-400f, 150f, 0);
            }
            // useB shares fireB's position because Hide only ever shows one of the two, chosen by
            // useButtonIsActive.
            if (useB)
            {
                useB.transform.localScale = new Vector3(1f, 1f, 1f);
                useB.transform.localPosition = new Vector3(-400f, 150f, 0);
            }
			if (pauseB)
			{
				pauseB.transform.localScale = new Vector3(1f, 1f, 1f);
				pauseB.transform.localPosition = new Vector3(112.5f, -112.5f, 0);
			}
			if (skipB)
			{
				skipB.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
				skipB.transform.localPosition = new Vector3(-150, 150, 0);
			}
			if (clockPanel)
			{
				clockPanel.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
				clockPanel.transform.localPosition = new Vector3(-207.3f, -112.5f, 0);
			}
			if (scorePanel)
			{
				scorePanel.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
				scorePanel.transform.localPosition = new Vector3(-561.5f, -112.5f, 0);
			}
			if (optionsPanel)
			{
				optionsPanel.transform.localScale = new Vector3(2f, 2f, 1f);
			}
			if (settingsPanel)
			{
				settingsPanel.transform.localScale = new Vector3(2f, 2f, 1f);
			}
			if (loadingLabel)
			{
				loadingLabel.transform.localScale = new Vector3(120f, 120f, 1f);
			}
			// Clearing is_mobile stops the 700-pixel tier below from overwriting this layout.
			is_mobile = false;
		}
		
		// This tier uses three quarters of the top tier's scales; for example, the clock goes from
		// 0.7 to 0.525 and the loading label from 120 to 90. Positions shrink roughly in
		// proportion.
		if (Screen.currentResolution.height > 700  && is_mobile)
		{
			if (leftB)
			{
				leftB.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
				leftB.transform.localPosition = new Vector3( 130f, 112.5f, 0);
			}
			if (rightB)
			{
				rightB.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
				rightB.transform.localPosition = new Vector3( 340f, 112.5f, 0);
			}
			if (jumpB)
			{
				jumpB.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
				jumpB.transform.localPosition = new Vector3( -112.5f, 129f, 0);
			}
            if (fireB)
            {
                fireB.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                fireB.transform.localPosition = new Vector3( -295f, 112.5f, 0);
            }
            if (useB)
            {
                useB.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                useB.transform.localPosition = new Vector3(-295f, 112.5f, 0);
            }
			if (pauseB)
			{
				pauseB.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
				pauseB.transform.localPosition = new Vector3(85f, -85f, 0);
			}
			if (skipB)
			{
				skipB.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
				skipB.transform.localPosition = new Vector3(-112.5f, 112.5f, 0);
			}
			if (clockPanel)
			{
				clockPanel.transform.localScale = new Vector3(0.525f, 0.525f, 1f);
				clockPanel.transform.localPosition = new Vector3(-155.5f, -84.5f, 0);
			}
			if (scorePanel)
			{
				scorePanel.transform.localScale = new Vector3(0.375f, 0.375f, 1f);
				scorePanel.transform.localPosition = new Vector3(-420f, -84f, 0);
			}
			if (optionsPanel)
			{
				optionsPanel.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
			}
			if (settingsPanel)
			{
				settingsPanel.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
			}
			if (loadingLabel)
			{
				loadingLabel.transform.localScale = new Vector3(90f, 90f, 1f);
			}
		}
		
        // Hide runs before ActivateUseButton, so the first pass uses the inspector value of
        // useButtonIsActive. The next Update reapplies visibility with the current value.
        ShowLoadingLabel(false);
		Hide(hide);
        ActivateUseButton(useButtonIsActive);
        if (audioOff) audioOff.SetActive(!Registry.audioOn);
        if (controlsOff) controlsOff.SetActive(!Registry.showControls);
        ShowOptions(showOptions);
        ShowSettings(showSettings);
		// Starts the first FPS window and sets the time baseline for timeElapsed.
		fpsTimeLeft = updateInterval;
		startTime = Time.time;
		// The time bonus starts available for each level and is lost in Update once the countdown
		// hits zero.
		Registry.timeBonus = true;
		// The buy button and ribbon are hidden when Registry.nupirkta is "taip" or the scene index
		// is past MISKAS_INDEX. The pause handler shows them again only when nupirkta is "ne" and
		// the index is at most MISKAS_INDEX.
		if (Registry.nupirkta == "taip" || Registry.sceneIndex > MISKAS_INDEX)
		{
            if (buyB) NGUITools.SetActive(buyB, false);
		}
		if (Registry.nupirkta == "taip" || Registry.sceneIndex > MISKAS_INDEX)
		{
            if (ribbon) NGUITools.SetActive(ribbon, false);
		}

		// GetInitialTime must run before the copy below, or the countdown would start from the
		// default 30.
		GetInitialTime();
		timeLeft = initialTime;

        if (qualityOn)
        {
            Vector3 pos = qualityOn.transform.localPosition;
            // The marker x positions are -262, -62 and 138, each 200 apart. A value matching none
            // of these cases leaves the marker where the prefab placed it.
            switch (Registry.currentQuality)
            {
                case LOW_QUALITY:
                    qualityOn.transform.localPosition = new Vector3(-262, pos.y, pos.z);
                    break;
                case MEDIUM_QUALITY:
                    qualityOn.transform.localPosition = new Vector3(-62, pos.y, pos.z);
                    break;
                case HIGH_QUALITY:
                    qualityOn.transform.localPosition = new Vector3(138, pos.y, pos.z);
                    break;
            }
        }
	}
	void Update ()
	{
		// Visibility is reapplied first, so that hide, Registry.showControls,
		// Registry.introIsPlaying and useButtonIsActive changes made elsewhere take effect.
		// Changes made later in this frame show on the next frame.
		Hide(hide);

        // reactions
        VCButtonBase togglePause = VCButtonBase.GetInstance("Pause");
        // Pausing hides the controls and opens the options panel, and offers the purchase only in
        // the early scenes before it is bought.
        if (togglePause && togglePause.PressBeganThisFrame)
        {
			hide = true;
            ShowOptions(true);
            if (Registry.nupirkta == "ne"  &&  Registry.sceneIndex <= MISKAS_INDEX) {
                if (buyB) NGUITools.SetActive(buyB, true);
            }
            if (Registry.nupirkta == "ne" && Registry.sceneIndex <= MISKAS_INDEX)
			{
                if (ribbon) NGUITools.SetActive(ribbon, true);
			}
        }
		
		VCButtonBase buyButton = VCButtonBase.GetInstance("Buy");
		if(buyButton && buyButton.PressBeganThisFrame)
		{
			// Clearing the flag consumes the press, so any later check of this button in the same
			// frame sees no press.
			buyButton.PressBeganThisFrame = false;
			// Registry.isBillingSupported is set by the billing listener's supported and
			// not-supported callbacks. A successful purchase there stores the receipt, sets
			// nupirkta to "taip" and reloads the menu.
			if (Registry.isBillingSupported){
				GoogleIAB.purchaseProduct(Registry.appProduct, "Pirkimas is Settings");
			}
		}

        VCButtonBase skipButton = VCButtonBase.GetInstance("Skip");
        if (skipButton)
        {
                // The Return and Enter keys also skip, but only while a "Skip" button instance
                // exists.
                if ( skipButton.PressBeganThisFrame || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) )
                {
				// Each scene ends its intro in its own way. The intro scene loads the menu,
				// MIESTAS sets its flag and fades in, SACHTA and SAPNAS destroy the intro object
				// and enable the gameplay camera, and HROTORG removes the skip button and asks its
				// camera to load the menu.
				switch (Registry.sceneIndex)
                {
                    case INTRO_INDEX:
                        if (Registry.scene.GetComponent<IntroScene>()) Registry.scene.GetComponent<IntroScene>().LoadMenu();
                        break;
                    case MIESTAS_INDEX:
                        if (Registry.scene.GetComponent<MiestasScene>()) {
                            Registry.scene.GetComponent<MiestasScene>().flag = "miestas";
                            Registry.scene.GetComponent<MiestasScene>().FadeIn();
                        }
						break;
                    case SACHTA_INDEX:
                        if (Registry.scene.GetComponent<SachtaScene>().intro) Destroy(Registry.scene.GetComponent<SachtaScene>().intro);
                        if (Registry.scene.GetComponent<SachtaScene>().cam) Registry.scene.GetComponent<SachtaScene>().cam.GetComponent<Camera>().enabled = true;
                        break;
                    case SAPNAS_INDEX:
                        if (Registry.scene.GetComponent<SapnasScene>().intro) Destroy(Registry.scene.GetComponent<SapnasScene>().intro);
                        if (Registry.scene.GetComponent<SapnasScene>().cam) Registry.scene.GetComponent<SapnasScene>().cam.GetComponent<Camera>().enabled = true;
						break;
					case HROTORG_INDEX:
						if (skipB)
						{
							NGUITools.SetActive(skipB, false);
							// Nulling skipB means Hide no longer touches it for the rest of this
							// component's life.
							skipB = null;
						}
						if (Registry.scene.GetComponent<HrotorgScene>().cam) Registry.scene.GetComponent<HrotorgScene>().cam.GetComponent<ChangeCamera>().loadMenu = true;
                        break;
                }
				// For HROTORG, the HUD stays hidden because the menu is about to load.
				if( Registry.sceneIndex != HROTORG_INDEX)
				{
					// countTime is recomputed below from Registry.introIsPlaying, which is cleared
					// next, so the countdown resumes either way.
					hide = false;
					countTime = true;
				}
                Registry.introIsPlaying = false;
                Registry.player.GetComponent<BotCtrl>().show(true);
            }
        }

        VCButtonBase openSettings = VCButtonBase.GetInstance("Settings");
        if (openSettings && openSettings.PressBeganThisFrame)
        {
            // Opening settings swaps the options panel for the settings panel and saves the
            // current quality for the comparison made on Back.
            openSettings.PressBeganThisFrame = false;
            ShowOptions(false);
            ShowSettings(true);
            lastQualitySettings = Registry.currentQuality;
        }

        // The options panel is forced closed during an intro or after the level ends, even if
        // pause was pressed this frame.
        if (Registry.introIsPlaying || Registry.levelFinished)
        {
            if (showOptions == true) ShowOptions(false);
        }

        VCButtonBase menuButton = VCButtonBase.GetInstance("Menu");
        // The Menu button and the M key take the same path: the scene's own LoadMenu when
        // Registry.scene carries a BaseScene, otherwise a direct load of "menu".
        if (menuButton && menuButton.PressBeganThisFrame)
        {
            menuButton.PressBeganThisFrame = false;
            ShowOptions(false);
            if ( RegistryHasScene() )
            {
                Registry.scene.GetComponent<BaseScene>().LoadMenu();
            }
            else
            {
                Application.LoadLevel("menu");
            }
        }

        if (Input.GetKeyDown(KeyCode.M))
        {
            ShowOptions(false);
            if (RegistryHasScene())
            {
                Registry.scene.GetComponent<BaseScene>().LoadMenu();
            }
            else
            {
                Application.LoadLevel("menu");
            }
        }

        VCButtonBase continueButton = VCButtonBase.GetInstance("Continue");
        // Continue unhides the HUD and closes options. The buy button and ribbon are left in their
        // current state.
        if (continueButton && continueButton.PressBeganThisFrame)
        {
            continueButton.PressBeganThisFrame = false;
            hide = false;
            ShowOptions(false);
        }

        // Settings buttons are only polled while the settings panel is shown.
        if (showSettings)
        {
            VCButtonBase audioButton = VCButtonBase.GetInstance("Audio");
            // Toggling audio pauses the AudioListener and sets its volume to 0 or 1. The press is
            // ignored if audioOff is not assigned.
            if (audioButton && audioButton.PressBeganThisFrame && audioOff)
            {
                Registry.audioOn = !Registry.audioOn;
                audioOff.SetActive(!Registry.audioOn);
                AudioListener.pause = !Registry.audioOn;
                AudioListener.volume = Registry.audioOn == true ? 1 : 0;
            }
            VCButtonBase controlsButton = VCButtonBase.GetInstance("Controls");
            if (controlsButton && controlsButton.PressBeganThisFrame && controlsOff)
            {
                Registry.showControls = !Registry.showControls;
                controlsOff.SetActive(!Registry.showControls);
            }
            VCButtonBase backButton = VCButtonBase.GetInstance("Back");
            // Back returns to options and saves data. It applies the chosen quality, including
            // expensive changes, only if it differs from the level saved when settings opened.
            if (backButton && backButton.PressBeganThisFrame)
            {
                backButton.PressBeganThisFrame = false;
                ShowSettings(false);
                ShowOptions(true);
                SaveManager.SaveData();
                if (lastQualitySettings != Registry.currentQuality) QualitySettings.SetQualityLevel(Registry.currentQuality, true);
            }
            // The quality buttons only move the marker and store the choice; the level is applied
            // on Back.
            VCButtonBase lowQualityButton = VCButtonBase.GetInstance("LowQ");
            if (lowQualityButton && lowQualityButton.PressBeganThisFrame && qualityOn)
            {
                Vector3 pos = qualityOn.transform.localPosition;
                qualityOn.transform.localPosition = new Vector3(-262, pos.y, pos.z);
                Registry.currentQuality = Registry.LOW_QUALITY;
            }
            VCButtonBase mediumQualityButton = VCButtonBase.GetInstance("MediumQ");
            if (mediumQualityButton && mediumQualityButton.PressBeganThisFrame && qualityOn)
            {
                Vector3 pos = qualityOn.transform.localPosition;
                qualityOn.transform.localPosition = new Vector3(-62, pos.y, pos.z);
                Registry.currentQuality = Registry.MEDIUM_QUALITY;
            }
            VCButtonBase highQualityButton = VCButtonBase.GetInstance("HighQ");
            if (highQualityButton && highQualityButton.PressBeganThisFrame && qualityOn)
            {
                Vector3 pos = qualityOn.transform.localPosition;
                qualityOn.transform.localPosition = new Vector3(138, pos.y, pos.z);
                Registry.currentQuality = Registry.HIGH_QUALITY;
            }

        }

		// The cast makes this a float division, for example 12 / 40 = 0.3. A totalScore of 0 gives
		// Infinity, or NaN when the score is also 0.
		percent = (float)Registry.score / Registry.totalScore;
        if (scoreLabel)
        {
			string colorOpen = string.Empty;
			string colorClose = string.Empty;
			// Below the achievement share, the score is wrapped in NGUI color tags, for example
			// "[FFFFFF]12[-]/40"; otherwise it reads "12/40".
			if(percent < Registry.achievementScorePercentage)
			{
				colorOpen = "[FFFFFF]";
				colorClose = "[-]";
			}
			scoreLabel.GetComponent<UILabel>().text = colorOpen + Registry.score.ToString() + colorClose + '/' + Registry.totalScore.ToString();
		}

		//====================================	
		// FPS Count
		//====================================	
		fpsTimeLeft -= Time.deltaTime;
		// Each frame adds its rate scaled by timeScale. For example, 30 frames of 1/60 s at
		// timeScale 1 each add 60, so the window average is 60. A paused timeScale of 0 adds 0.
		accum += Time.timeScale / Time.deltaTime;
		frames++;
		
		// At the end of the window, the average is turned into text and the sum, count and timer
		// restart.
		if (fpsTimeLeft <= 0.0) // Interval ended - update GUI text and start new interval
		{
			fps = accum / frames;
			fps_string = System.String.Format("FPS: {0:F0}", fps);
	
			fpsTimeLeft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
		//====================================	
		
		//====================================
		// manage time
		countTime = !Registry.introIsPlaying;
		// The countdown runs whenever no intro is playing, whatever countTime was set to earlier.
		if (countTime)
		{
			if (timeLeft > 0)
			{
				timeElapsed = Time.time - startTime;
				timeLeft = timeLeft - Time.deltaTime;
				// The clamp makes the equality test below work. For example, 0.01 minus a frame of
				// 0.02 gives -0.01, which becomes exactly 0.
				if (timeLeft < 0)
				{
					timeLeft = 0;
				}
			}
			else{
				timeLeft = 0;
			}
		}
		//=======================================
		if (timeLeft == 0)
		{
			// Only Start sets the bonus back to true, so once lost it stays lost for the level.
			Registry.timeBonus = false;
		}
		if (timeLabel)
		{
			// For example, 75.6 seconds shows as "01:15".
			timeLabel.GetComponent<UILabel>().text = formatTime(timeLeft, MINUTES);
		}
	}

	/// <summary>
	/// Movement and jump buttons need the HUD unhidden and Registry.showControls set. Use and fire
	/// are mutually exclusive through useButtonIsActive. Skip shows only while hidden during an
	/// intro. Pause, clock and score follow the hide argument alone.
	/// </summary>
	private void Hide(bool hide_obj)
	{
        if (leftB) NGUITools.SetActive(leftB, (hide_obj == false) && Registry.showControls);
        if (rightB) NGUITools.SetActive(rightB, (hide_obj == false) && Registry.showControls);
        if (useB) NGUITools.SetActive(useB, (hide_obj == false) && useButtonIsActive && Registry.showControls);
        if (fireB) NGUITools.SetActive(fireB, (hide_obj == false) && (useButtonIsActive == false) && Registry.showControls);
        if (jumpB) NGUITools.SetActive(jumpB, (hide_obj == false) && Registry.showControls);
        if (skipB) NGUITools.SetActive(skipB, (hide_obj == true) && Registry.introIsPlaying);
        if (pauseB) NGUITools.SetActive(pauseB, (hide_obj == false));
        if (clockPanel) NGUITools.SetActive(clockPanel, (hide_obj == false));
        if (scorePanel) NGUITools.SetActive(scorePanel, (hide_obj == false));
	}

    /// <summary>
    /// Read by Hide every frame, so a call to ActivateUseButton swaps the fire and use buttons on
    /// the next Update.
    /// </summary>
    public bool useButtonIsActive = false;
    public void ActivateUseButton(bool active)
    {
        useButtonIsActive = active;
    }

    /// <summary>
    /// Keeps showOptions and the panel's active state in step; the panel is skipped when it is not
    /// assigned.
    /// </summary>
    public void ShowOptions(bool show)
    {
        showOptions = show;
        if (optionsPanel) NGUITools.SetActive(optionsPanel, show);
    }

    public void ShowSettings(bool show)
    {
        showSettings = show;
        if (settingsPanel) NGUITools.SetActive(settingsPanel, show);
    }

    public void ShowLoadingLabel(bool show)
    {
        if (loadingLabel) NGUITools.SetActive(loadingLabel, show);
    }

    /// <summary>
    /// Returns true only when Registry.scene exists and carries a BaseScene, logging that scene's
    /// name in that case.
    /// </summary>
    private bool RegistryHasScene()
    {
        if (Registry.scene)
        {
            if (Registry.scene.GetComponent<BaseScene>())
            {
                Debug.Log("<" + Registry.scene.name + ">");
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }
    
    /// <summary>
    /// Maps the scene index to its time limit from Registry. An index with no case, such as
    /// INTRO_INDEX or 3, keeps the default 30. The countTime values set here are replaced by the
    /// next Update.
    /// </summary>
    private void GetInitialTime()
	{
		switch (Registry.sceneIndex)
		{
            case MIESTAS_INDEX:
				initialTime = Registry.MIESTAS_TIME;
				countTime = false;
				break;
            case SACHTA_INDEX:
				initialTime = Registry.SACHTA_TIME;
				break;
            case MISKAS_INDEX:
                initialTime = Registry.MISKAS_TIME;
                break;
            case FABRIKAS_INDEX:
				initialTime = Registry.FABRIKAS_TIME;
                break;
            case FABRIKAS_2_INDEX:
				initialTime = Registry.FABRIKAS_2_TIME;
                break;
            case PELKE_INDEX:
				initialTime = Registry.PELKE_TIME;
                break;
            case OLA_INDEX:
				initialTime = Registry.OLA_TIME;
                break;
            case NAMAS_INDEX:
				initialTime = Registry.NAMAS_TIME;
                break;
            case SAPNAS_INDEX:
				initialTime = Registry.SAPNAS_TIME;
				countTime = false;
				break;
			case HROTORG_INDEX:
				initialTime = Registry.HROTORG_TIME;
				break;
		}
	}
	
	/// <summary>
	/// Activates or deactivates go first, then each child depth-first.
	/// </summary>
	private void SetActiveRecursively(GameObject go, bool active)
	{
		go.SetActive(active);
		
		foreach(Transform child in go.transform)
			SetActiveRecursively(child.gameObject, active);
	}
	
	/// <summary>
	/// Example at detail 2: 3725.9 floors to 3725, which is 1 hour, 2 minutes and 5 seconds, giving
	/// "1:02:05". At MINUTES, hours are computed but dropped, so the same input gives "02:05". At
	/// SECONDS, only "5" is returned.
	/// </summary>
	private string formatTime(float time, uint detailLevel = 2)
	{
		uint seconds = (uint)Mathf.Floor(time);
		// seconds / 3600 is already integer division, so the Floor does not change the result.
		uint hours = (uint)Mathf.Floor(seconds / 3600);
		uint minutes = (seconds - (hours * 3600 )) / 60;
		uint secs = seconds - (hours * 3600) - (minutes * 60);
		string strHours = (detailLevel == HOURS)
			? hours + ":"
				: string.Empty;
		string strMinutes = (detailLevel >= MINUTES)
			? (  (detailLevel == HOURS && minutes < 10) || (detailLevel == MINUTES && minutes < 10) ? "0" : string.Empty) + minutes + ":"
				: string.Empty;
		string strSeconds = ((secs < 10 && detailLevel >= MINUTES) ? "0" : string.Empty) + secs;
		return strHours + strMinutes + strSeconds;
	}
}
