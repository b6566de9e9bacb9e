/*
 * Options panel for the two rotation speeds, plus buttons for leaderboards, achievements, more
 * games and purchase restore. Start wires each button and slider to a method on this script by
 * name, localises the texts and sets each slider from the current speed. It is public so the start
 * screen can call it again every time it shows the panel. The slider callbacks map the 0 to 1
 * slider value back onto each speed's min to max range in GameManager.
 */
using UnityEngine;

public class OptionsScreenScript : MonoBehaviour {

	public UIButton backButton;
	public UISlider sliderX,sliderY;
	public UIButton leaderboards;
	public UIButton achievements;
	public UIButton moreGames;
	public UIButton restoreButton;
	public SpriteText headline;
	public UIButton achievementsGPS;
	public UIButton leaderboardsGPS;
	bool started = false;


	// Use this for initialization
	public void Start () {

        // If no X speed has been saved, both speeds are reset to the standard values before the
        // sliders read them.
        if (!SWPlayerPrefs.HasKey("rotationSpeedX"))
        {
            GameManager.CurrentRotationSpeedX = GameManager.standartRotationSpeedX;
            GameManager.CurrentRotationSpeedY = GameManager.standartRotationSpeedY;
        }
        sliderX.scriptWithMethodToInvoke = this;
        sliderY.scriptWithMethodToInvoke = this;
		backButton.scriptWithMethodToInvoke=this;
		moreGames.scriptWithMethodToInvoke = this;
		restoreButton.scriptWithMethodToInvoke = this;
		leaderboards.scriptWithMethodToInvoke =this ;
		achievements.scriptWithMethodToInvoke = this;
		leaderboardsGPS.scriptWithMethodToInvoke =this;
		achievementsGPS.scriptWithMethodToInvoke = this;
		leaderboards.methodToInvoke = "OpenLeaderboard";
		achievements.methodToInvoke = "OpenAchievements";
		leaderboardsGPS.methodToInvoke = "OpenLeaderboard";
		achievementsGPS.methodToInvoke = "OpenAchievements";
		// Only the GPS variants of the achievements and leaderboard buttons are shown.
		achievements.gameObject.SetActive(false);
		leaderboards.gameObject.SetActive(false);
		achievementsGPS.gameObject.SetActive(true);
		leaderboardsGPS.gameObject.SetActive(true);
		moreGames.methodToInvoke = "OpenMoreGames";
		restoreButton.methodToInvoke = "Restore";
        sliderX.methodToInvoke = "SliderMovedX";
        sliderY.methodToInvoke = "SliderMovedY";
		backButton.methodToInvoke = "Back";
		backButton.Text = NativeCode.GetLocalizedStringFromTable("Back","Interface");
        // Normalises the speed into 0 to 1: with min 1, max 5 and current 3, the slider sits at
        // 0.5.
        sliderX.Value = (1.0f / (GameManager.maxRotationSpeedX - GameManager.minRotationSpeedX))*(GameManager.CurrentRotationSpeedX - GameManager.minRotationSpeedX);
        sliderY.Value = (1.0f / (GameManager.maxRotationSpeedY - GameManager.minRotationSpeedY)) * (GameManager.CurrentRotationSpeedY - GameManager.minRotationSpeedY);
        // This is set only after both slider positions are written, so slider callbacks arriving
        // earlier do not overwrite the speeds.
        started = true;

		headline.Text = NativeCode.GetLocalizedStringFromTable("Options","Interface");
        sliderX.Text = NativeCode.GetLocalizedStringFromTable("rotation speed x","Interface");
        sliderY.Text = NativeCode.GetLocalizedStringFromTable("rotation speed y", "Interface");
		restoreButton.Text = NativeCode.GetLocalizedStringFromTable("Restore","Interface");
	}
	
	void Back()
	{
		// Hides the panel by moving it off-screen rather than deactivating it.
		this.transform.localPosition = new Vector3(1000f,1000f,this.transform.localPosition.z);
	}

	void SliderMovedX()
	{
        if (started)
        {
            // Inverse of the mapping in Start: slider 0.5 with min 1 and max 5 gives speed 3.
            GameManager.CurrentRotationSpeedX = ((GameManager.maxRotationSpeedX - GameManager.minRotationSpeedX) * sliderX.Value) + GameManager.minRotationSpeedX;
        }
	}

    void SliderMovedY()
    {
        if (started)
        {
            GameManager.CurrentRotationSpeedY = ((GameManager.maxRotationSpeedY - GameManager.minRotationSpeedY) * sliderY.Value) + GameManager.minRotationSpeedY;
        }
    }

	void OpenLeaderboard()
	{
		SWWrapper.ShowLeaderboards();
	}

	void OpenAchievements()
	{
		SWWrapper.ShowAchievements();
	}

	void OpenMoreGames()
	{
		Debug.Log("Open:" + SWProjectSettings.moreGamesURL);
		Application.OpenURL( SWProjectSettings.moreGamesURL);
	}
	
	void Restore()
	{
		UniBillWrapper.current.RestorePurchases();
	}
	
}
