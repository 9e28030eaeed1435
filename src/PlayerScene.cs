/*
 * Runs the character select screen. Awake loads save data on the first menu visit, initialises
 * GoogleIAB when Registry.nupirkta is "ne", and marks the screen as fully black. Start scales the
 * loading label, turns the camera's Swap carousel to the stored player and fades in. On Choose or
 * Return, Update stores Swap.curObjNum in Registry.active_player_id and fades to black. The end of
 * that fade shows the front background and loading label, then loads "menu" 0.1 s later.
 */
using UnityEngine;

public class PlayerScene : MonoBehaviour
{
	public GameObject[] players = new GameObject[3];
    public GameObject[] stars = new GameObject[3];

    public GameObject frontBg;
    public GameObject loadingLabel;
    public GameObject blackFader;

    private string action = string.Empty;
    private bool fadeInStarted = false;
    private bool fadeOutStarted = false;
    public string[] scenes = new string[11];
    private int lastSelectedThumbnail = 0;


    void Awake()
    {
        if(Registry.firstTimeInMenu)
        {
            SaveManager.LoadData();
        }

        // nupirkta
        if(Registry.nupirkta == "ne")
        {
            GoogleIAB.init(Registry.appKey);
        }
        
        // CurrentAlpha is static on ScreenFade, so whatever value the previous level left is
        // overwritten here before this screen's fades start.
        ScreenFade.CurrentAlpha = 1.0f;
    }
    
    void Start()
    {
    	if(blackFader)
        {
            // enable black screen
            NGUITools.SetActive(blackFader, true);
        }

        // Heights above 1500 halve the label and clear scaled, so the 0.75 step below is skipped,
        // while heights from 701 to 1500 get 0.75. A height of 1600 gives 0.5, 1080 gives 0.75,
        // and 600 keeps 1. Only x and y change, and z is set to 1.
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
        
        SetPlayer();
        FadeIn();
    }

    void Update()
    {
        VCButtonBase next_button = VCButtonBase.GetInstance("Next");
        if(next_button)
        {
            if(next_button.PressBeganThisFrame || Input.GetKeyDown(KeyCode.RightArrow))
            {
                Camera.main.GetComponent<Swap>().MoveForward();
            }
        }
        
        VCButtonBase prev_button = VCButtonBase.GetInstance("Prev");
        if(prev_button)
        {
            if(prev_button.PressBeganThisFrame || Input.GetKeyDown(KeyCode.LeftArrow))
            {
                Camera.main.GetComponent<Swap>().MoveBackward();
            }
        }
        
        VCButtonBase choose_button = VCButtonBase.GetInstance("Choose");
        // fadeOutStarted is never cleared in this class, so after the first choice further presses
        // are ignored.
        if(choose_button && !fadeOutStarted)
        {
            if(choose_button.PressEndedThisFrame || Input.GetKeyDown(KeyCode.Return))
            {
                Registry.active_player_id = Camera.main.GetComponent<Swap>().curObjNum;
                FadeOut();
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
        if(loadingLabel)
        {
            NGUITools.SetActive(loadingLabel, show);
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
        // The opening fade also ends here, and this flag makes only the fade out lead to the level
        // load.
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

    private void ResetScreenAlphaAndLoadScene()
    {
        // The static alpha is zeroed before loading, so the next level starts from 0 unless it
        // sets its own value.
        ScreenFade.CurrentAlpha = 0f;
        Application.LoadLevel("menu");
    }

    public void SetPlayer()
    {
        // Calls MoveForward once for each step from 1 up to the stored id: id 0 makes no call, and
        // id 2 makes two.
        for(int i = 1; i <= Registry.active_player_id; i++)
        {
            Camera.main.GetComponent<Swap>().MoveForward();
        }
    }
}
