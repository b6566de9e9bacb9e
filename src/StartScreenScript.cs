/*
 * Runs the title screen: a three-second fade in from black, the menu buttons, ads and the move
 * into the maze. Awake decides the ads-removed state, wires each button by method name and
 * disables the buttons; Update enables them once the fade-in ends. Play starts a chain of timed
 * phases in Update. First, three seconds lerp the background colour to targetColor. Then three
 * seconds fade to black, after which the loading scene is loaded with Maze as the next level.
 * OnGUI draws both fades with a stretched 1x1 texture tinted through GUI.color.
 */
using UnityEngine;
using System.Collections;

public class StartScreenScript : MonoBehaviour {
	
	private bool fadeIn = true;
	private float elapsedStartTime = 0f;
	private float elapsedFadeInTime = 0f;
	private float elapsedFadeOutTime = 0f;
	private bool startGame;
	private bool fadeOut;
	
	public Color targetColor = Color.red;
	public UIButton playButton;
	public UIButton optionsButton;
	public UIButton infoButton;
	public UIButton statsButton;
	public UIButton playBugModeButton;
	public GameObject everyPlayIcon;
	public MeshRenderer backroundRenderer;
	private Color startColor;
	
	private Texture2D tex;
	
	public Transform optionsScreen,infoScreen,statsScreen;
	
	
	public UIButton removeAdsButton;
    public static StartScreenScript instance;
    
    /// <summary>
    /// Static, so it keeps its value across scene loads within one run and lets Start treat only
    /// the first visit differently.
    /// </summary>
    public static bool isFirstStart = true;
	
	void Awake(){
        instance = this;
		GameManager.SetQualityLevelByDevice();
		SWDebug.Log("QualityLevel:" + QualitySettings.GetQualityLevel());
		// If no ads-removed value has been saved, a player who has played before is treated as
		// having ads removed, and a new player is not.
		if(!GameManager.HasAdsRemovedSave()){
			if(GameManager.HasPlayedTheGameBefore()){
				GameManager.AdsRemoved = true;
			}else{
				GameManager.AdsRemoved = false;
			}
		}
		removeAdsButton.scriptWithMethodToInvoke=this;
		removeAdsButton.methodToInvoke="RemoveAdsPurchase";
		removeAdsButton.gameObject.SetActive(false);
		// The remove-ads button is shown only when ads are still on, the store is loaded and the
		// product is known, because DisplayRemoveAds reads the product's price.
		if(!GameManager.AdsRemoved && UniBillWrapper.storeLoaded && GameManager.removeAdsProduct != null && !GameManager.AdsRemoved){
			instance.DisplayRemoveAds();
		}

		startColor = backroundRenderer.material.color;
		
		// The buttons stay disabled until Update completes the fade-in.
		infoButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		optionsButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		playButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
        playBugModeButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		statsButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);

		tex = new Texture2D(1,1);
		// The texture is white so that GUI.color alone sets the colour and alpha of the fade.
		tex.SetPixel(0,0,Color.white);
		tex.Apply();
		
		playButton.scriptWithMethodToInvoke=this;
		infoButton.scriptWithMethodToInvoke=this;
		optionsButton.scriptWithMethodToInvoke=this;
		statsButton.scriptWithMethodToInvoke=this;
        playBugModeButton.scriptWithMethodToInvoke = this;
		
		playButton.methodToInvoke="Play";
		optionsButton.methodToInvoke="Options";
		infoButton.methodToInvoke="Info";
		statsButton.methodToInvoke="Stats";
        playBugModeButton.methodToInvoke = "PlayBugMode";
		
		playButton.Text=NativeCode.GetLocalizedStringFromTable("play","Interface");
        playBugModeButton.Text = NativeCode.GetLocalizedStringFromTable("play bugmode", "Interface");
	}
	
	void Start(){
        SoundManager.ambientSource.loop = true;
        SoundManager.PlayAmbientSound(SoundManager.Instance.menuMusic, 0.1f);
		RatePopup.OpenRatingsWindow();
		// Returning players who still have ads get an interstitial. On the first start-screen
		// visit of a run it waits two seconds in delayedInterstitial; later visits show it
		// immediately.
		if(!GameManager.AdsRemoved){
			SWWrapper.ShowBanner();
			if(GameManager.HasPlayedTheGameBefore()){
                if (!StartScreenScript.isFirstStart)
                {
                    SWWrapper.ShowInterstitial();
                }
                else
                {
                    StartCoroutine(delayedInterstitial());
                }
			}
		}

        StartScreenScript.isFirstStart = false;
	}

    private IEnumerator delayedInterstitial()
    {
        yield return new WaitForSeconds(2f);
        SWWrapper.ShowInterstitial();
        yield return null;
    }

	public void DisplayRemoveAds(){
		SWDebug.Log("Unity - Display Remove Ads button");
		removeAdsButton.gameObject.SetActive(true);
		removeAdsButton.Text=NativeCode.GetLocalizedStringFromTable("Remove Ads","Interface") + " " + GameManager.removeAdsProduct.price;
	}
	
	public void HideRemoveAdsButton(){
		removeAdsButton.gameObject.SetActive(false);
	}

	public void RemoveAdsPurchase(){
		if(GameManager.removeAdsProduct!= null){
			UniBillWrapper.current.InitPurchase(GameManager.removeAdsProduct.id);
		}
	}

    void PlayBugMode()
    {
        // Play clears bugMode, so it must run before bugMode is set to true here.
        Play();
        MazeBuilder.bugMode = true;
        MazeBuilder.bugsKilled = 0;
    }

	/// <summary>
	/// Hides and disables every button, switches to non-looping transition music and sets
	/// startGame, which Update turns into the colour phase and then the fade-out.
	/// </summary>
	void Play(){
        MazeBuilder.bugMode = false;
		startGame=true;
		infoButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		optionsButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		playButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		statsButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		removeAdsButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
        playBugModeButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		
		infoButton.gameObject.SetActive(false);
		optionsButton.gameObject.SetActive(false);
		playButton.gameObject.SetActive(false);
		statsButton.gameObject.SetActive(false);
		removeAdsButton.gameObject.SetActive(false);
        playBugModeButton.gameObject.SetActive(false);
        SoundManager.StopAmbientSound();
        SoundManager.ambientSource.loop = false;
        SoundManager.PlayAmbientSound(SoundManager.Instance.transitionMusic, 0.3f);
	}
	
	void Stats(){
		statsScreen.localPosition=new Vector3(0f,0f,statsScreen.localPosition.z);
	}
	
	/// <summary>
	/// Info and Options re-run their panel's Start to refresh it before moving the panel on-screen.
	/// </summary>
	void Info(){
		infoScreen.GetComponent<InfoScreenScript>().Start();
		infoScreen.localPosition=new Vector3(0f,0f,infoScreen.localPosition.z);
	}
	
	void Options(){
		optionsScreen.GetComponent<OptionsScreenScript>().Start();
		optionsScreen.localPosition=new Vector3(0f,0f,optionsScreen.localPosition.z);
	}
	
	
	
	
	// Update is called once per frame
	void Update (){
		// Escape quits the application, and the rest of this frame is skipped.
		if (Input.GetKeyDown(KeyCode.Escape)){
			Application.Quit();
			return;
		}

		if(fadeIn){
			// Time is added after the check, so the buttons are enabled on the first frame after
			// the 3 seconds have been passed.
			if(elapsedFadeInTime>=3f){
				fadeIn=false;

				infoButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				optionsButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				playButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				statsButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
                playBugModeButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			}
			elapsedFadeInTime+=Time.deltaTime;
		}

		if(startGame){
			if(elapsedStartTime>=3f){
				startGame=false;
				fadeOut=true;
			}
			// 0.333... is 1/3, so the lerp factor goes from 0 to 1 over the 3 seconds; at 1.5 s
			// the colour is halfway to targetColor.
			backroundRenderer.material.color=SWHelper.LerpColor(startColor,targetColor,0.333333333333f*elapsedStartTime);
			elapsedStartTime+=Time.deltaTime;
		}
		
		if(fadeOut){
			// Three seconds into the fade-out, about six seconds after Play, the banner is hidden
			// and the loading scene is loaded with Maze as its target.
			if(elapsedFadeOutTime>=3f){
				SWWrapper.HideBanner();
				GameManager.nextLevelToLoad="Maze";
				Application.LoadLevel("LoadingScene");
			}
			elapsedFadeOutTime+=Time.deltaTime;
		}
		
	}

	void OnGUI(){
		if(fadeIn){
			// Fade-in alpha falls from 1 to 0 over 3 seconds and is 0.5 at 1.5 s; the fade-out
			// below rises from 0 to 1 over the same time.
			GUI.color=new Color(0f,0f,0f,(1f-0.333333333333f*elapsedFadeInTime));
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),tex);
		}
		
		if(fadeOut){
			GUI.color=new Color(0f,0f,0f,0.333333333333f*elapsedFadeOutTime);
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),tex);
		}
	}
}
