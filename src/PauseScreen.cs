/*
 * Pause menu panel that is shown and hidden by moving it between the origin and an off-screen
 * position. Start parks it off-screen and wires its four buttons by method name. Continue closes
 * it and hands control back to MazeBuilder. Surrender ends the run and returns to the start scene
 * through the loading scene.
 */
using UnityEngine;

public class PauseScreen : MonoBehaviour {

	public UIButton continueButton;
	public UIButton optionsButton;
	public UIButton surrenderButton;
	public UIButton infoButton;
	public Transform optionsScreen;
	public Transform infoScreen;
	
	private void Start () {
		transform.position=new Vector3(1000f,1000f,transform.position.z);
		
		continueButton.scriptWithMethodToInvoke=this;
		optionsButton.scriptWithMethodToInvoke=this;
		surrenderButton.scriptWithMethodToInvoke=this;
		infoButton.scriptWithMethodToInvoke = this;
		
		continueButton.methodToInvoke="Continue";
		optionsButton.methodToInvoke="Options";
		surrenderButton.methodToInvoke="Surrender";
		infoButton.methodToInvoke = "Info";
		
		continueButton.Text=NativeCode.GetLocalizedStringFromTable("Continue","Interface");
		surrenderButton.Text=NativeCode.GetLocalizedStringFromTable("Give Up","Interface");
	}
	
	public void Continue()
	{
		SWWrapper.HideBanner();
		
		this.transform.localPosition=new Vector3(1000f,1000f,this.transform.localPosition.z);
		MazeBuilder.instance.Pause();
        // Recording is resumed only if it was running when the game was paused, and the flag is
        // cleared afterwards.
        if (EveryplayListener.isPaused() && MazeBuilder.instance.recordingBeforePause)
        {
            EveryplayListener.ResumeRecording();
            MazeBuilder.instance.recordingBeforePause = false;
        }
	}
	
	public void Surrender()
	{
		SWWrapper.HideBanner();
		GameManager.FlurryLogRotationSpeedSetup();
        // Recording is stopped whether it is active or paused, before the stats and leaderboard
        // scores are submitted.
        if (EveryplayListener.isPaused() || EveryplayListener.isRecording())
        {
            EveryplayListener.StopRecording();
        }
		MazeBuilder.instance.AddTimeInMazeToStats();
		
		GameCenterManager.UpdateSpawnsKilledTotalLeaderboard();
		GameCenterManager.SubmitScoreSpawnsKilledGameLeaderboard(MazeBuilder.bugsKilled);
		
		MazeBuilder.instance.CleanUplevel();
		// The loading scene is loaded next, with the target scene passed through
		// GameManager.nextLevelToLoad.
		GameManager.nextLevelToLoad="StartScene";
		Application.LoadLevel("LoadingScene");
	}
	
	public void Options()
	{
		optionsScreen.localPosition=new Vector3(0f,0f,optionsScreen.localPosition.z);
	}
	
	public void Info ()
	{
		// Re-runs the info screen's Start to refresh it before showing it.
		infoScreen.GetComponent<InfoScreenScript>().Start();
		infoScreen.localPosition=new Vector3(0f,0f,optionsScreen.localPosition.z);
	}
	
}
