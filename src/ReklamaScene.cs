/*
 * Runs a purchase offer screen. It starts black, records the starting volumes of its two
 * background sounds, scales the loading label to the screen height and fades in. Each frame the
 * Close button or Q starts fading both sounds and the screen out. Buy, Return and BuyFull ask
 * GoogleIAB to purchase Registry.appProduct when billing is supported. When the fade out ends, the
 * front background and loading label are shown, and 0.1 s later the static alpha is reset to 0 and
 * "menu" loads.
 */
using UnityEngine;

public class ReklamaScene : MonoBehaviour
{
    public GameObject frontBg;
    public GameObject loadingLabel;
    public GameObject soundBgFx;
    public GameObject soundBgMusic;
    public GameObject blackFader;

    private bool enableBgFade = false;
    /// <summary>
    /// Volumes read in Start and used as the drop per second, so each sound falls from its start
    /// level to 0 in about one second whatever that level is.
    /// </summary>
    private float initBgFxVolume = 0.0f;
    private float initBgMusicVolume = 0.0f;

    private string action = string.Empty;
    private bool fadeInStarted = false;
    private bool fadeOutStarted = false;
    private bool buyPressed = false;

    void Awake()
    {
        ScreenFade.CurrentAlpha = 1.0f;
    }
    
    void Start()
    {
        if(soundBgFx)
        {
            if(soundBgFx.audio)
            {
                initBgFxVolume = soundBgFx.audio.volume;
            }
        }
        
        if(soundBgMusic)
        {
            if(soundBgMusic.audio)
            {
                initBgMusicVolume = soundBgMusic.audio.volume;
            }
        }
    
        if(blackFader)
        {
            // enable black screen
            NGUITools.SetActive(blackFader, true);
        }

        // Heights above 1500 halve the label and skip the 0.75 step, heights from 701 to 1500 get
        // 0.75, and lower heights keep the scale. A height of 1600 gives 0.5, and 1080 gives 0.75.
        bool scaled = true;
        if(Screen.currentResolution.height > 1500)
        {
            if(loadingLabel)
            {
                loadingLabel.transform.localScale = new Vector3(loadingLabel.transform.localScale.x * 0.5f, loadingLabel.transform.localScale.y * 0.5f, 1.0f);
            }
            
            scaled = false;
        }

        if(Screen.currentResolution.height > 700)
        {
            if(scaled && loadingLabel)
            {
                loadingLabel.transform.localScale = new Vector3(loadingLabel.transform.localScale.x * 0.75f, loadingLabel.transform.localScale.y * 0.75f, 1.0f);
            }
        }
        ShowLoadingLabel(false);
        
        buyPressed = false;
        FadeIn();
    }

    void Update()
    {
        VCButtonBase back_button = VCButtonBase.GetInstance("Close");
        // fadeOutStarted is never reset in this class, so after the first Close none of the
        // buttons here act again.
        if(back_button && !fadeOutStarted)
        {
            if(back_button.PressBeganThisFrame || Input.GetKeyDown(KeyCode.Q))
            {
                this.enableBgFade = true;
                FadeOut();
            }
        }
        
        VCButtonBase buy_button = VCButtonBase.GetInstance("Buy");
        if(buy_button && !fadeOutStarted && !buyPressed)
        {
            // Buy reacts when the press ends, whereas Close reacts when it begins.
            if(buy_button.PressEndedThisFrame || Input.GetKeyDown(KeyCode.Return))
            {
                Buy();
            }
        }

        VCButtonBase buyFull_button = VCButtonBase.GetInstance("BuyFull");
        if(buyFull_button && !fadeOutStarted && !buyPressed && buyFull_button.PressEndedThisFrame)
        {
            Buy();
        }
        
        if(this.enableBgFade)
        {
            if(soundBgFx.audio)
            {
                // The drop per frame is deltaTime times the start volume. With 0.8 at 60 frames a
                // second, each frame removes about 0.0133, and once the volume reaches 0 the
                // source is stopped.
                soundBgFx.audio.volume -= Time.deltaTime * 1f * initBgFxVolume;
                if(soundBgFx.audio.volume <= 0f)
                {
                    soundBgFx.audio.Stop();
                }
            }

            if(soundBgMusic.audio)
            {
                soundBgMusic.audio.volume -= Time.deltaTime * 1f * initBgMusicVolume;
                if(soundBgMusic.audio.volume <= 0f)
                {
                    soundBgMusic.audio.Stop();
                }
            }
        }
    }

    private void FadeIn()
    {
        fadeInStarted = true;
        float fadeTime = 0.5f;
        if(Registry.firstTimeInMenu)
        {
            fadeTime = 0.5f;
            Registry.firstTimeInMenu = false;
        }
        ScreenFade.Fade(Color.black, 1.0f, 0f, 0.75f, fadeTime, false);
    }
    
    private void FadeOut()
    {
        fadeOutStarted = true;
        float fadeTime = 0.0f;
        ScreenFade.Fade(Color.black, ScreenFade.CurrentAlpha, 1.0f, 0.75f, fadeTime, false);
    }

    public void ShowLoadingLabel(bool show)
    {
        if(this.loadingLabel)
        {
            NGUITools.SetActive(this.loadingLabel, show);
        }
    }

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
        Debug.Log("Fade Begin from: " + gameObject.name);
        if(frontBg)
        {
            NGUITools.SetActive(frontBg, false);
        }
    }
    
    void HandleFadeUpdate(float percentage)
    {}

    void HandleFadeEnd()
    {
        Debug.Log("Fade End from: " + gameObject.name);
        // Only the fade started by FadeOut leads to the level load; the end of the opening fade is
        // ignored.
        if(this.fadeOutStarted)
        {
            if(frontBg)
            {
                // enable front bg
                NGUITools.SetActive(frontBg, true);
            }
            
            ShowLoadingLabel(true);
            Invoke("ResetScreenAlphaAndLoadScene", 0.1f);
        }
    }

    /// <summary>
    /// Invoke calls this method by its name string, so a rename must also change the string in
    /// HandleFadeEnd.
    /// </summary>
    private void ResetScreenAlphaAndLoadScene()
    {
        ScreenFade.CurrentAlpha = 0f;
        Application.LoadLevel("menu");
    }

    private void Buy()
    {
        // Without billing support a press of either buy button does nothing.
        if(Registry.isBillingSupported)
        {
            GoogleIAB.purchaseProduct(Registry.appProduct, "Pirkimas is Reklamos");
        }
    }


}
