/*
 * Runs the level-select menu. Awake loads or saves progress, unlocks levels, picks the full or
 * demo gallery and shows the active player. Start sizes the loading label, selects the current
 * level's thumbnail and fades the overlay away. Update reads the Play, Choose and arrow-key input,
 * and when the selection changes it refreshes the stars and the lock 0.3 s later. Play and Choose
 * each start a fade to black; when it ends, the menu loads either the chosen entry of scenes or
 * "menu02".
 */
using UnityEngine;

public class MenuScene : MonoBehaviour {
	
	const string CHOOSE_ACTION = "choose";
	
	public GameObject frontBg;
	
	public GameObject loadingLabel;
	public GameObject lockIcon;
	public GameObject gallery;
	public GameObject gallery_demo;
	public GameObject gallery_full;
	public GameObject[] players = new GameObject[3];
	
	public GameObject blackFader;
	
	bool fadeInStarted;
	bool fadeOutStarted;
	string action = string.Empty;
	
	public GameObject[] stars = new GameObject[3];
	
	/// <summary>
	/// Holds the selection as a scene index, not a gallery index. When Registry.nupirkta is "taip",
	/// thumbnails above 2 map to the scene index plus one, so thumbnail 3 is scene 4. This value
	/// indexes levelLocked and levelStars.
	/// </summary>
	int lastSelectedThumbnail;
	
	Vector3 playButtonVisiblePos;
	Vector3 playButtonInvisiblePos;
	
	bool lockVisible;
	
	/// <summary>
	/// ResetScreenAlphaAndLoadScene reads scenes[Registry.sceneIndex], so that index must stay
	/// below this array's length.
	/// </summary>
	public string[] scenes = new string[11];

	void Awake(){
		
		// A value of -1 means progress has not been read yet, so it is loaded and the menu starts
		// on MIESTAS_INDEX. Any other value saves the current progress instead.
		if (Registry.sceneIndex == -1){
						SaveManager.LoadData();
						Registry.sceneIndex = Registry.MIESTAS_INDEX;
		} else {
			SaveManager.SaveData();
		}
		
		// In levelLocked, 1 means playable and 0 means locked. FABRIKAS_INDEX is unlocked only
		// when nupirkta is "taip" and MISKAS_INDEX has at least one star.
		Registry.levelLocked[Registry.MIESTAS_INDEX] = 1;
		Registry.levelLocked[Registry.REKLAMA_INDEX] = 1;
		if (Registry.nupirkta == "taip" && Registry.levelStars[Registry.MISKAS_INDEX] > 0) {
			Registry.levelLocked[Registry.FABRIKAS_INDEX] = 1;
		}
		
		SetupGallery();
		
		ScreenFade.CurrentAlpha = 1f;
		
		SetPlayer(Registry.active_player_id);
	}
	
	// Use this for initialization
	void Start () {
				
		if (blackFader) NGUITools.SetActive(blackFader, true);
		
		
		// The label's scale depends on screen height: above 1500 it is halved, above 700 it is
		// scaled by 0.75, and otherwise it is unchanged. For example, 1080 gives 0.75, and 1600
		// gives only 0.5 because resolutionScaled skips the second step.
		bool resolutionScaled = false;
		
		if (Screen.currentResolution.height > 1500) {
			if (loadingLabel) loadingLabel.transform.localScale = new Vector3(loadingLabel.transform.localScale.x * 0.5f, loadingLabel.transform.localScale.y * 0.5f, 1.0f);
			resolutionScaled = true;
		}
		
		if (Screen.currentResolution.height > 700 && !resolutionScaled) {
			if (loadingLabel) loadingLabel.transform.localScale = new Vector3(loadingLabel.transform.localScale.x * 0.75f, loadingLabel.transform.localScale.y * 0.75f, 1.0f);
		}
		
		ShowLoadingLabel(false);
		
		if (gallery) {
			// In the full gallery, after a later level, the thumbnail is one below sceneIndex
			// while lastSelectedThumbnail keeps the scene index. Keeping them matched stops
			// CheckGalleryChanges from firing on the first frame.
			if (Registry.nupirkta == "taip" && Registry.sceneIndex > Registry.MISKAS_INDEX){
				gallery.GetComponent<UniflowGallery>().selectedThumbnail = Registry.sceneIndex-1;
				lastSelectedThumbnail = gallery.GetComponent<UniflowGallery>().selectedThumbnail + 1;
			} else {
				gallery.GetComponent<UniflowGallery>().selectedThumbnail = Registry.sceneIndex;
				lastSelectedThumbnail = gallery.GetComponent<UniflowGallery>().selectedThumbnail;
			}
		}
		
		VCButtonBase buttonPlay = VCButtonBase.GetInstance("Play");
		
		if (buttonPlay) {
			playButtonVisiblePos = buttonPlay.GetComponent<VCButtonWithBehaviours>().upStateObject.transform.localPosition;
			playButtonInvisiblePos = buttonPlay.GetComponent<VCButtonWithBehaviours>().upStateObject.transform.localPosition + new Vector3(0, 2000, 0);
		}
		
		ResetStars();
		ShowStars();
		ResetLock();
		
		FadeIn();
	}
	
	// Update is called once per frame
	void Update () {
		
		VCButtonBase playButton = VCButtonBase.GetInstance("Play");
		// fadeOutStarted blocks further input once a fade to black has begun. Return counts only
		// when no lock is shown or Registry.bandymai equals "Vector3.one".
		if (playButton && !fadeOutStarted){
				if (playButton.PressEndedThisFrame || (Input.GetKeyDown(KeyCode.Return) && (!lockVisible || Registry.bandymai == "Vector3.one"))) {
				
					if (gallery && levelIsUnlocked()){
						int sceneID = gallery.GetComponent<UniflowGallery>().selectedThumbnail;
						
						// This maps the gallery index to a scene index: thumbnail 4 in the full
						// gallery becomes scene 5.
						if (Registry.nupirkta == "taip" && sceneID > 2) sceneID++;
						
						Registry.sceneIndex = sceneID;
						 
					    FadeOut();
					}
				}
		}
		
		VCButtonBase chooseButton = VCButtonBase.GetInstance("Choose");
		if (chooseButton && !fadeOutStarted){
			if (chooseButton.PressEndedThisFrame || Input.GetKeyDown(KeyCode.C)) {
				action = CHOOSE_ACTION;
			    FadeOut();
			}
		}
		
		
		if (Input.GetKeyDown(KeyCode.LeftArrow) && gallery){
			if (gallery.GetComponent<UniflowGallery>().selectedThumbnail > 0){
					gallery.GetComponent<UniflowGallery>().selectedThumbnail -=1;
			}
		}
		
		if (Input.GetKeyDown(KeyCode.RightArrow) && gallery){
			if (gallery.GetComponent<UniflowGallery>().selectedThumbnail < gallery.GetComponent<UniflowGallery>().photoList.Count-1){
			
					gallery.GetComponent<UniflowGallery>().selectedThumbnail +=1;
					
			}
		}
		
		CheckGalleryChanges();
	}
	
	void FadeIn(){
				fadeInStarted = true;
				float delay = 0.5f;
				if (Registry.firstTimeInMenu){
					delay = 0.5f;
					Registry.firstTimeInMenu = false;
				}
		
				ScreenFade.Fade(Color.black, 1, 0, 0.75f, delay, false);
	}
	
	void FadeOut(){
				fadeOutStarted = true;
				float delay = 0f;
				// The fade starts from the current alpha so that a fade cut short does not jump.
				// fadeOutStarted is set first so that HandleFadeEnd knows this fade leads to a
				// load.
				ScreenFade.Fade(Color.black, ScreenFade.CurrentAlpha, 1, 0.75f, delay, false);
	}
	
	public void ShowLoadingLabel(bool show){
		if (loadingLabel) NGUITools.SetActive(loadingLabel, show);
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
		Debug.Log ("Fade Begin from: " + name);
		if (frontBg) NGUITools.SetActive(frontBg, false);
	}
	
	void HandleFadeUpdate (float percentage)
	{
	}
	
	void HandleFadeEnd ()
	{
		Debug.Log ("Fade End from: " + name);
		
		// The end of the opening FadeIn also arrives here, but only a fade begun by FadeOut loads
		// a scene.
		if (fadeOutStarted) {
			if (frontBg) NGUITools.SetActive(frontBg, true);
			
			ShowLoadingLabel(true);
            
			if (action == CHOOSE_ACTION){				
					Invoke("ResetScreenAlphaAndLoadChoosePlayer", 0.1f);
			} else {
					
					Invoke("ResetScreenAlphaAndLoadScene", 0.1f);
			}
			
		}
	}
	
	void ResetScreenAlphaAndLoadChoosePlayer(){
		
		ScreenFade.CurrentAlpha = 0f;
		
		Application.LoadLevel("menu02");
		
	}
	
	void ResetScreenAlphaAndLoadScene(){
		
		ScreenFade.CurrentAlpha = 0f;
		
		Application.LoadLevel(scenes[Registry.sceneIndex]);
	}
	
	void SetupGallery(){
		if (Registry.nupirkta == "taip"){
			gallery_demo.SetActive(false);
			gallery = gallery_full;
		} else {
			gallery_full.SetActive(false);
			gallery = gallery_demo;
		}
	}
	
	void CheckGalleryChanges(){
		int currSelectedThumbnail = gallery.GetComponent<UniflowGallery>().selectedThumbnail;
		
					if (Registry.nupirkta == "taip" && currSelectedThumbnail > 2) currSelectedThumbnail++;
				
		if (lastSelectedThumbnail != currSelectedThumbnail){
			ResetStars();
			lastSelectedThumbnail = currSelectedThumbnail;
			Invoke("ShowStars", 0.3f);
			Invoke("ShowLock", 0.3f);
		}
	}
	
	void ResetLock(){
		if (lockIcon) NGUITools.SetActive(lockIcon, false);
	}
	
	void ShowLock(){
		if (lockIcon){
				lockVisible = false;
				// Indexes of 11 or more show no lock.
				if (lastSelectedThumbnail < 11){
					NGUITools.SetActive(lockIcon, Registry.levelLocked[lastSelectedThumbnail] == 0);
					lockVisible = (Registry.levelLocked[lastSelectedThumbnail] == 0);
				} else {
					NGUITools.SetActive(lockIcon, false);
				}
		}
		
		// When the lock is shown, the Play button's up and pressed images move 2000 units up and
		// its collider is turned off. A bandymai value of "Vector3.one" turns the collider back
		// on.
		VCButtonBase playButton = VCButtonBase.GetInstance("Play");
		if (playButton) {
			playButton.GetComponent<VCButtonWithBehaviours>().upStateObject.transform.localPosition = lockVisible ? playButtonInvisiblePos : playButtonVisiblePos;
			playButton.GetComponent<VCButtonWithBehaviours>().pressedStateObject.transform.localPosition = lockVisible ? playButtonInvisiblePos : playButtonVisiblePos;
			playButton.GetComponent<VCButtonWithBehaviours>().collider.enabled = !lockVisible;
			
			if (Registry.bandymai == "Vector3.one") playButton.GetComponent<VCButtonWithBehaviours>().collider.enabled = true;
		}
	}
	
	bool levelIsUnlocked(){
		
		if (Registry.bandymai == "Vector3.one") return true;
		
		// Indexes of 11 or more count as unlocked, as does the bandymai check above.
		if (lastSelectedThumbnail < 11){
					return Registry.levelLocked[lastSelectedThumbnail] == 1;
		} 
		
		return true;
		
	}
	
	void ResetStars(){
		for (int i=0; i<stars.Length; i++){
				if (stars[i]) stars[i].SetActive(false);
		}
	}
	
	void ShowRandomStars(){
		
		int index = Random.Range(0, 3);
		
		for (int i=0; i<stars.Length; i++){
						
						if (i == index) {
							if (stars[i]) stars[i].SetActive(true);
						} else {
							if (stars[i]) stars[i].SetActive(false);
						}
		}
	}
	
	void ShowStars(){
		if (lastSelectedThumbnail < 11){
					// A count of n lights only stars[n - 1], so 2 lights stars[1]. A count of 0
					// gives -1, which matches no star, so all stars stay hidden.
					int index = Registry.levelStars[lastSelectedThumbnail] - 1;
		
					for (int i=0; i<stars.Length; i++){
									
									if (i == index) {
										if (stars[i]) stars[i].SetActive(true);
									} else {
										if (stars[i]) stars[i].SetActive(false);
									}
					}
		}
	}
	
	public void SetPlayer(int id){
		
		// An out-of-range id falls back to player 0, so at most one non-null entry ends up active.
		if (id < 0 || id >= players.Length) id = 0;
		
		for (int i=0; i<players.Length; i++){
			if (i != id) {
				if (players[i]) players[i].SetActive(false);
			} else {
				if (players[i]) players[i].SetActive(true);
			}
		}
	}
}
