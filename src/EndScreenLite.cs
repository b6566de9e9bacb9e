/*
 * Runs the end-of-game screen. Awake picks one of two layouts: a win layout that swaps in the win
 * materials and fills the doors, time and bug-kill lines from static counters set elsewhere, or a
 * plain layout that hides those lines. Start hooks the buttons to methods of this script by name
 * and shows the share button only when a recording is done. Update then pulses the background's
 * alpha every frame.
 */
using UnityEngine;

public class EndScreenLite : MonoBehaviour {

	public UIButton buyButton;
	public UIButton continueButton;
	public SpriteText text;
	
	public SimpleSprite background0;
	public SimpleSprite background;
	/// <summary>
	/// Read and cleared in Awake, so it must be set before this scene loads; each time it is set,
	/// the win layout shows once.
	/// </summary>
	public static bool winScreen = false;
	
	public static int doorsOpened = 0;
	/// <summary>
	/// Seconds; cast to int before formatting and before sending as recording metadata.
	/// </summary>
	public static float timeInMaze = 0;
	
	public SpriteText doorsText;
	public SpriteText timeText;
	public SpriteText bugsKilled;
	public UIButton shareRecButton;
	
	public Material matWin0;
	public Material matWin1;
	
	void Awake()
	{
		if(SoundManager.Instance == null)
		{
		}
		
		
		if(winScreen)
		{
			background0.GetComponent<Renderer>().material = matWin0;
			background.GetComponent<Renderer>().material = matWin1;
			
			
			text.gameObject.active = false;
			doorsText.Text = NativeCode.GetLocalizedStringFromTable("doors tried","Interface") + ": "+doorsOpened;
			timeText.Text = NativeCode.GetLocalizedStringFromTable("time","Interface") + ": " +SWHelper.GetFormatedTimeStringForSeconds((int)timeInMaze,true,true,true,true);
			// Reset here so the next load of this screen shows the plain layout unless the flag is
			// set again.
			winScreen = false;
			
			if(MazeBuilder.bugMode)
			{
				bugsKilled.Text = NativeCode.GetLocalizedStringFromTable("Bugs killed","Interface") + ": "+MazeBuilder.bugsKilled;
			}
			else
			{
				bugsKilled.gameObject.active = false;
			}
		}
		else
		{
			doorsText.gameObject.active = false;
			timeText.gameObject.active = false;
			bugsKilled.gameObject.active = false;
		}
	}
	
	// Use this for initialization
	void Start () {
		if(!winScreen)
		{
			text.Text = NativeCode.GetLocalizedStringFromTable("full_end_info","Interface");
		}
		else
		{
			
		}
		if(EveryplayListener.instance.recordingDone)
		{
			shareRecButton.gameObject.active = true;
			
			// The button calls a method on this script by its name as a string, so renaming
			// ShareRecord or Continue means updating these strings too.
			shareRecButton.scriptWithMethodToInvoke = this;
			shareRecButton.methodToInvoke = "ShareRecord";
			shareRecButton.Text = NativeCode.GetLocalizedStringFromTable("share your record","Interface");
		}
		else
		{
			shareRecButton.gameObject.SetActiveRecursively(false);
		}
		
		continueButton.scriptWithMethodToInvoke = this;
		continueButton.methodToInvoke = "Continue";
		continueButton.Text = NativeCode.GetLocalizedStringFromTable("Continue","Interface");
	}
	
	public void ShareRecord()
	{
		Everyplay.SetMetadata("mazetime",(int)timeInMaze);
		if(MazeBuilder.bugMode)
		{
			// Kill count is attached only in bug mode, matching the stats line shown in Awake.
			Everyplay.SetMetadata("spawn_kills", MazeBuilder.bugsKilled);
		}
		
		Everyplay.PlayLastRecording();
		 
	}
	
	void Update()
	{
		// Alpha comes from a time-based oscillation, so the background fades in and out; only
		// alpha is replaced and RGB is kept.
		float a = SWHelper.GetOscilationFromTime(0.7f);
		Color c = background.color;
		c.a = a;
		background.SetColor(c);
	}
	
	public void Buy()
	{
		Debug.Log("buy");
		Application.OpenURL(SWProjectSettings.storeURL);
		
	}
	
	public void Continue()
	{
		// The loading scene's script loads whatever scene this holds, so it has to be set before
		// the loading scene loads.
		GameManager.nextLevelToLoad = "StartScene";
		Application.LoadLevel("LoadingScene");
	}
}
