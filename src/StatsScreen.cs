/*
 * Stats panel that fills its labels from saved counters in SWPlayerPrefs and offers back,
 * Everyplay, achievement and leaderboard buttons. Start builds each label from a localised
 * caption, a colon and the stored value, using 0 for counters never saved. It also wires each
 * button to a method on this script by name.
 */
using UnityEngine;

public class StatsScreen : MonoBehaviour {

	public SpriteText headline,doors, time, wins;
	public SpriteText lose;
    public SpriteText suckers;

	public UIButton backButton, everyplayButton;
	public UIButton achievements,leaderboards;
	public UIButton achievementsGPS, leaderboardsGPS;
	
	// Use this for initialization
	void Start () {
		headline.Text = NativeCode.GetLocalizedStringFromTable("Stats","Interface");
		doors.Text=NativeCode.GetLocalizedStringFromTable("doors tried","Interface")+": "+SWPlayerPrefs.GetInt("DoorsOpened",0);
        // TimeInMaze is stored in seconds and is formatted into a time string here.
        time.Text = NativeCode.GetLocalizedStringFromTable("time", "Interface") + ": " + SWHelper.GetFormatedTimeStringForSeconds(SWPlayerPrefs.GetInt("TimeInMaze", 0),true,true,true,true);
		wins.Text=NativeCode.GetLocalizedStringFromTable("wins","Interface")+": "+SWPlayerPrefs.GetInt("WinCount",0);
		lose.Text=NativeCode.GetLocalizedStringFromTable("loses","Interface")+": "+SWPlayerPrefs.GetInt("LoseCount",0);
		suckers.text= NativeCode.GetLocalizedStringFromTable("Bugs killed", "Interface") + ": " + SWPlayerPrefs.GetInt("kb", 0);
		
		backButton.scriptWithMethodToInvoke=this;
		backButton.methodToInvoke="Back";
		backButton.Text=NativeCode.GetLocalizedStringFromTable("Back","Interface");
		
		everyplayButton.scriptWithMethodToInvoke=this;
		everyplayButton.methodToInvoke="OpenEveryplay";		
		
		achievements.scriptWithMethodToInvoke=this;
		leaderboards.scriptWithMethodToInvoke=this;
		achievementsGPS.scriptWithMethodToInvoke=this;
		leaderboardsGPS.scriptWithMethodToInvoke=this;
		achievements.methodToInvoke = "Achievements";
		leaderboards.methodToInvoke = "Leaderboards";
		achievementsGPS.methodToInvoke = "Achievements";
		leaderboardsGPS.methodToInvoke = "Leaderboards";
		
		// Only the GPS variants of the achievement and leaderboard buttons are shown; both pairs
		// call the same methods.
		achievements.gameObject.SetActive(false);
		leaderboards.gameObject.SetActive(false);
		achievementsGPS.gameObject.SetActive(true);
		leaderboardsGPS.gameObject.SetActive(true);
	}
	
	public void Back(){
		// Hides the panel by moving it off-screen, as the other menu panels do.
		this.transform.localPosition=new Vector3(1000f,1000f,this.transform.localPosition.z);
	}
	
	public void OpenEveryplay(){
        Everyplay.Show();
    }
	
	public void Achievements(){
        SWWrapper.ShowAchievements();
	}
	
	public void Leaderboards(){
        SWWrapper.ShowLeaderboards();
	}
	
}
