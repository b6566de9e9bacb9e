/*
 * Drives the menu scenes through a scripted host: each test starts play with Play.Begin or
 * Driver.Start, advances simulated time with Driver.Wait or Driver.Step, taps controls by name and
 * then checks scene loads, PlayerPrefs values, on-screen texts and the calls logged by SWWrapper,
 * Unibiller and Everyplay. Scenes hooks EngineHost.Print to collect scene loads, and AssertStick
 * checks a joystick's touch area and visibility. Static flags such as MazeBuilder.bugMode,
 * EndScreenLite.winScreen and GameManager.nextLevelToLoad are set before a scene starts because
 * the scene reads them as it opens, and some are put back once read.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The menus: start screen, loading, end screen, stats, options, control settings, info and the
/// rating prompt.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// Replaces the host's print hook with a collector and returns the list it fills. Only lines
	/// starting with "[scene]" are kept, with the first eight characters cut, so "[scene] Maze"
	/// becomes "Maze". Loads made before the call are not recorded, which is why the start test's
	/// list holds no StartScene.
	/// </summary>
	static List<string> Scenes()
	{
		List<string> printed = new List<string>();
		EngineHost.Print = delegate(string line) { if(line.StartsWith("[scene]")) printed.Add(line.Substring(8)); };
		return printed;
	}

	/// <summary>
	/// The four rectangle values are compared as one array, so a failure shows all of them
	/// together; y is expected to be 0. In the layout tests a visible stick is 260 high and an
	/// invisible touch area 640 high, both 440 wide, with the left one at x 0 and the right one at
	/// 520.
	/// </summary>
	static void AssertStick(SWJoystick stick, float x, float width, float height, bool invisible)
	{
		Assert.Equal(new float[] { x, 0f, width, height }, new float[] { stick.touchRect.x, stick.touchRect.y, stick.touchRect.width, stick.touchRect.height });
		Assert.Equal(invisible, stick.Invisible);
	}

	// Start screen
	[Fact]
	public void StartScreen_FadeInThenPlayLoadsTheMaze()
	{
		Play.Begin();
		List<string> scenes = Scenes();
		// During the fade-in, taps are refused and Tap returns a text ending in "(disabled)".
		Assert.EndsWith("(disabled)", Driver.Tap("playButton"));
		Driver.Wait(3.1f);
		Driver.Tap("playButton");
		// Play hides the menu at once, with optionsButton gone, while the scene stays StartScene
		// until the loads that follow within 6.2 s.
		Assert.Null(Driver.Find<UIButton>("optionsButton"));
		Assert.Equal("StartScene", EngineHost.CurrentScene);
		Driver.Wait(6.2f);
		Assert.Equal(new[] { "LoadingScene", "Maze" }, scenes);
		// Unlike playBugModeButton, the plain play button leaves bug mode off.
		Assert.False(MazeBuilder.bugMode);
		Assert.NotNull(MazeBuilder.instance);
		Play.NoErrors();
	}

	[Fact]
	public void StartScreen_AdsByPlayHistory_BugModeAndEscape()
	{
		// A new player gets ads: the banner, but no interstitial.
		SWWrapper.Calls.Clear();
		Play.Begin();
		Driver.Wait(2.5f);
		Assert.False(GameManager.AdsRemoved);
		Assert.Equal(new[] { "ShowBanner" }, SWWrapper.Calls);

		// Played before with ads kept: the interstitial 2 s after the first start, at once later.
		PlayerPrefs.SetInt("TimeInMaze", 60);
		// With isFirstStart true the next start waits about 2 s before the interstitial. The start
		// after that shows it within one step, so the flag is no longer set by then.
		StartScreenScript.isFirstStart = true;
		SWWrapper.Calls.Clear();
		Driver.Start("StartScene");
		Driver.Wait(1.9f);
		Assert.Equal(new[] { "ShowBanner" }, SWWrapper.Calls);
		// Only the banner at 1.9 s and the interstitial 0.2 s later put the delay between 1.9 and
		// 2.1 s.
		Driver.Wait(0.2f);
		Assert.Equal(new[] { "ShowBanner", "ShowInterstitial" }, SWWrapper.Calls);
		SWWrapper.Calls.Clear();
		Driver.Start("StartScene");
		Driver.Step();
		Assert.Equal(new[] { "ShowBanner", "ShowInterstitial" }, SWWrapper.Calls);

		// Played before with no saved choice: ads count as removed, no banner.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("TimeInMaze", 60);
		SWWrapper.Calls.Clear();
		Driver.Start("StartScene");
		Driver.Wait(3.1f);
		Assert.True(GameManager.AdsRemoved);
		Assert.Empty(SWWrapper.Calls);

		// The bug-mode flag is set on the tap itself, before any scene load.
		Driver.Tap("playBugModeButton");
		Assert.True(MazeBuilder.bugMode);
		Driver.KeyEscape();
		Assert.True(EngineHost.QuitRequested);
	}

	// Loading
	[Fact]
	public void Loading_LoadsTheNextLevel()
	{
		// LoadingScene takes its target from nextLevelToLoad: one step after it starts, the host
		// is in EndSceneLite. The value is put back to Maze once it has been read.
		GameManager.nextLevelToLoad = "EndSceneLite";
		Play.Begin("LoadingScene");
		Driver.Step();
		GameManager.nextLevelToLoad = "Maze";
		Assert.Equal("EndSceneLite", EngineHost.CurrentScene);
		Play.NoErrors();
	}

	// End screen
	[Fact]
	public void EndScreen_LiteTextBuyPulseAndContinue()
	{
		// With winScreen false the lite variant shows the info text and has no time text or share
		// button.
		EndScreenLite.winScreen = false;
		SWProjectSettings.storeURL_AndroidGooglePlay = "store://google";
		Play.Begin("EndSceneLite");
		List<string> scenes = Scenes();
		Driver.Step();
		Assert.Equal("full_end_info", Driver.Find<SpriteText>("text").Text);
		Assert.Null(Driver.Find<SpriteText>("timeText"));
		Assert.Null(Driver.Find<UIButton>("shareRecButton"));
		SimpleSprite background = Driver.Find<SimpleSprite>("EndScreenLite/background");
		// The alpha is sampled before the tap, so the pulse only has to change it, not reach a set
		// value.
		float alpha = background.color.a;
		Driver.Tap("buyButton");
		Assert.Equal(new[] { "store://google" }, EngineHost.OpenedUrls);
		Assert.NotEqual(alpha, background.color.a);
		Driver.Tap("continueButton");
		Driver.Wait(0.2f);
		// Continue goes through LoadingScene to StartScene within 0.2 s.
		Assert.Equal(new[] { "LoadingScene", "StartScene" }, scenes);
		Play.NoErrors();
	}

	[Fact]
	public void EndScreen_WinStatsOnlyOnceTheFlagIsSet()
	{
		EndScreenLite.winScreen = true;
		EndScreenLite.doorsOpened = 4;
		// 3725.9 s shows as 01h 02m 05s: 3725 s is 1 h, 2 min and 5 s, with the fraction dropped.
		EndScreenLite.timeInMaze = 3725.9f;
		MazeBuilder.bugMode = true;
		MazeBuilder.bugsKilled = 6;
		Play.Begin("EndSceneLite");
		Driver.Step();
		// bugMode is cleared right after the scene's first step, yet the kill count still shows,
		// so the scene decides on it at start.
		MazeBuilder.bugMode = false;
		Assert.Null(Driver.Find<SpriteText>("text"));
		Assert.Equal("doors tried: 4", Driver.Find<SpriteText>("doorsText").Text);
		Assert.Equal("time: 0d 01h 02m 05s", Driver.Find<SpriteText>("timeText").Text);
		Assert.Equal("Bugs killed: 6", Driver.Find<SpriteText>("bugsKilled").Text);
		// The scene clears winScreen after reading it, so the flag has to be set again before the
		// next start.
		Assert.False(EndScreenLite.winScreen);

		// Without bug mode the kills stay hidden.
		EndScreenLite.winScreen = true;
		Driver.Start("EndSceneLite");
		Driver.Step();
		Assert.NotNull(Driver.Find<SpriteText>("timeText"));
		Assert.Null(Driver.Find<SpriteText>("bugsKilled"));
	}

	[Fact]
	public void TimeFormat_LargestShownPartTakesTheRest()
	{
		// 93784 s is 1 d 2 h 3 min 4 s. Time in a part that is switched off goes to the next
		// smaller shown part: without days, hours read 26; without days and hours, minutes read
		// 1563; with only days and seconds, seconds read 7384 (2·3600 + 3·60 + 4). Dropped seconds
		// are cut, not rounded, and all parts but days are padded to two digits.
		Assert.Equal("1d 02h 03m 04s", SWHelper.GetFormatedTimeStringForSeconds(93784, true, true, true, true));
		Assert.Equal("26h 03m 04s", SWHelper.GetFormatedTimeStringForSeconds(93784, false, true, true, true));
		Assert.Equal("1563m 04s", SWHelper.GetFormatedTimeStringForSeconds(93784, false, false, true, true));
		Assert.Equal("1d 7384s", SWHelper.GetFormatedTimeStringForSeconds(93784, true, false, false, true));
		Assert.Equal("1d 02h 03m", SWHelper.GetFormatedTimeStringForSeconds(93784, true, true, true, false));
		Assert.Equal("0d 00h 00m 00s", SWHelper.GetFormatedTimeStringForSeconds(0, true, true, true, true));
	}

	// Stats screen
	[Fact]
	public void StatsScreen_ShowsSavedCountersAndServices()
	{
		Play.Begin();
		PlayerPrefs.SetInt("TimeInMaze", 3725);
		PlayerPrefs.SetInt("DoorsOpened", 5);
		PlayerPrefs.SetInt("WinCount", 2);
		PlayerPrefs.SetInt("LoseCount", 3);
		PlayerPrefs.SetInt("kb", 7);
		// The counters are written after Play.Begin and read when StartScene starts again. The
		// "kb" value is shown as Bugs killed.
		Driver.Start("StartScene");
		Driver.Wait(3.1f);
		Driver.Tap("statsButton");
		Assert.Equal("time: 0d 01h 02m 05s", Driver.Find<SpriteText>("statsScreen/time").Text);
		Assert.Equal("doors tried: 5", Driver.Find<SpriteText>("statsScreen/doors").Text);
		Assert.Equal("wins: 2", Driver.Find<SpriteText>("statsScreen/wins").Text);
		Assert.Equal("loses: 3", Driver.Find<SpriteText>("statsScreen/lose").Text);
		Assert.Equal("Bugs killed: 7", Driver.Find<SpriteText>("statsScreen/suckers").Text);
		// Each log is cleared first, so only the three taps that follow count.
		SWWrapper.Calls.Clear();
		Everyplay.Calls.Clear();
		Driver.Tap("statsScreen/leaderboardsGPS");
		Driver.Tap("statsScreen/achievementsGPS");
		Driver.Tap("statsScreen/everyplayButton");
		Assert.Equal(new[] { "ShowLeaderboards", "ShowAchievements" }, SWWrapper.Calls);
		Assert.Equal(new[] { "Show" }, Everyplay.Calls);
		Driver.Tap("statsScreen/backButton");
		Assert.Null(Driver.Find<SpriteText>("statsScreen/time"));
		Play.NoErrors();
	}

	// Options screen
	[Fact]
	public void OptionsScreen_SlidersServicesAndBack()
	{
		Play.Begin();
		Driver.Wait(3.1f);
		Driver.Tap("optionsButton");
		// The sliders span 40 to 130, a range of 90, so the default speed of 90 reads (90 − 40) /
		// 90 = 50/90.
		Assert.Equal(50f / 90f, Driver.Find<UISlider>("sliderX").Value, 3);
		// Slider value 1 gives 130 and 0 gives 40. The X speed reaches GameManager and the Y speed
		// is saved in PlayerPrefs.
		Driver.Slide("sliderX", 1f);
		Driver.Slide("sliderY", 0f);
		Assert.Equal(130f, GameManager.CurrentRotationSpeedX, 3);
		Assert.Equal(40f, PlayerPrefs.GetFloat("rotationSpeedY"), 3);
		SWWrapper.Calls.Clear();
		Unibiller.Calls.Clear();
		Driver.Tap("optionsScreen/leaderboardsGPS");
		Driver.Tap("optionsScreen/achievementsGPS");
		Driver.Tap("optionsScreen/restoreButton");
		Assert.Equal(new[] { "ShowLeaderboards", "ShowAchievements" }, SWWrapper.Calls);
		Assert.Equal(new[] { "restoreTransactions" }, Unibiller.Calls);
		Driver.Tap("optionsScreen/backButton");
		Assert.Null(Driver.Find<UISlider>("sliderX"));
		Play.NoErrors();
	}

	[Fact]
	public void Options_SliderMapsSavedSpeedsBothWays()
	{
		Play.Begin();
		PlayerPrefs.SetFloat("rotationSpeedX", 85f);
		PlayerPrefs.SetFloat("rotationSpeedY", 130f);
		Driver.Wait(3.1f);
		Driver.Tap("optionsButton");
		UISlider sliderX = Driver.Find<UISlider>("sliderX");
		// A saved 85 reads (85 − 40) / 90 = 0.5, and 130 reads 1.
		Assert.Equal(0.5f, sliderX.Value, 3);
		Assert.Equal(1f, Driver.Find<UISlider>("sliderY").Value, 3);
		Driver.Slide("sliderX", 0.25f);
		// A value of 0.25 maps back to 40 + 0.25 · 90 = 62.5, and moving X leaves Y at 130.
		Assert.Equal(62.5f, GameManager.CurrentRotationSpeedX, 3);
		Assert.Equal(130f, GameManager.CurrentRotationSpeedY, 3);

		// With no saved X speed both speeds go back to 90, a saved Y too.
		Driver.Tap("optionsScreen/backButton");
		// The X key is gone but a Y speed of 130 is saved: reopening still gives X 50/90 and a Y
		// speed of 90. The same sliderX object is read again after the screen reopens.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetFloat("rotationSpeedY", 130f);
		Driver.Tap("optionsButton");
		Assert.Equal(50f / 90f, sliderX.Value, 3);
		Assert.Equal(90f, GameManager.CurrentRotationSpeedY, 3);
	}

	// Control settings
	[Fact]
	public void ControlSettings_ChosenLayoutIsSavedAndAppliedInTheMaze()
	{
		Play.Begin();
		Driver.Wait(3.1f);
		Driver.Tap("optionsButton");
		Driver.Tap("area_joy");
		// The layout is saved as the enum's int under ControllSetting.
		Assert.Equal((int)ControllSettings.ControllSettingOptions.AREA_JOY, PlayerPrefs.GetInt("ControllSetting"));
		UIStateToggleBtn chosen = Driver.Find<UIStateToggleBtn>("area_joy");
		// The chosen button turns Disabled and can't be tapped again, while joy_joy, the layout in
		// place before the tap, returns to On.
		Assert.Equal("Disabled", chosen.StateName);
		Assert.False(chosen.controlIsEnabled);
		Assert.Equal("On", Driver.Find<UIStateToggleBtn>("joy_joy").StateName);
		Driver.Tap("optionsScreen/backButton");
		Driver.Tap("playButton");
		Driver.Wait(6.2f);
		CharacterScript character = MazeBuilder.instance.characterScript;
		// In the maze the saved AREA_JOY gives an invisible full-height area on the left and a
		// visible stick on the right.
		AssertStick(character.joystick, 0f, 440f, 640f, true);
		AssertStick(character.joyStick2, 520f, 440f, 260f, false);
		Play.NoErrors();
	}

	[Fact]
	public void PauseOptions_EachLayoutsRects_AndSpeedsReachTheCharacter()
	{
		MazeBuilder maze = Play.ToMaze();
		SWJoystick left = maze.characterScript.joystick;
		SWJoystick right = maze.characterScript.joyStick2;
		// Both sticks start visible and 260 high. In each layout name the left half is "joy" for a
		// visible stick or "area" for an invisible 640-high area, and the right half works the
		// same way. A choice made in the pause options changes the existing joysticks at once.
		AssertStick(left, 0f, 440f, 260f, false);
		AssertStick(right, 520f, 440f, 260f, false);
		Driver.Wait(3.6f);
		Driver.Tap("pauseButton");
		Driver.Tap("pauseScreen/optionsButton");
		Driver.Tap("joy_area");
		AssertStick(left, 0f, 440f, 260f, false);
		AssertStick(right, 520f, 440f, 640f, true);
		Driver.Tap("area_area");
		AssertStick(left, 0f, 440f, 640f, true);
		AssertStick(right, 520f, 440f, 640f, true);
		Driver.Tap("area_joy");
		AssertStick(left, 0f, 440f, 640f, true);
		AssertStick(right, 520f, 440f, 260f, false);
		Driver.Tap("joy_joy");
		AssertStick(left, 0f, 440f, 260f, false);
		AssertStick(right, 520f, 440f, 260f, false);
		Assert.Equal(ControllSettings.ControllSettingOptions.JOY_JOY, ControllSettings.Setting);

		Driver.Slide("sliderX", 1f);
		Driver.Slide("sliderY", 0f);
		// Slider moves made from the pause screen reach the running controller's rotationSpeed
		// with the same 40 to 130 mapping.
		Assert.Equal(130f, maze.characterScript.firstPersonController.rotationSpeed.x, 3);
		Assert.Equal(40f, maze.characterScript.firstPersonController.rotationSpeed.y, 3);
		Play.NoErrors();
	}

	// Info screen
	[Fact]
	public void InfoScreen_OpensAndGoesBack()
	{
		Play.Begin();
		Driver.Wait(3.1f);
		Driver.Tap("infoButton");
		UIButton back = Driver.Find<UIButton>("infoScreen/backButton");
		Assert.Equal("Back", back.Text);
		Driver.Tap("infoScreen/backButton");
		Assert.Null(Driver.Find<UIButton>("infoScreen/backButton"));
		// The back button no longer turns up by path, but the held reference still reaches the
		// InfoScreenScript, which reports isOpen false.
		Assert.False(back.transform.parent.GetComponent<InfoScreenScript>().isOpen);
		Play.NoErrors();
	}

	// Rating prompt
	[Fact]
	public void RatingPrompt_AfterTwoPlaysRateOpensTheStore()
	{
		SWProjectSettings.storeURL_AndroidGooglePlay = "store://google";
		Play.Begin();
		// A play count of 2 meets the first threshold, so the popup shows on the next StartScene.
		// Rate opens the store, sets the "rated" key and closes the popup.
		PlayerPrefs.SetInt("gamePlayCountUntilRate", 2);
		Driver.Start("StartScene");
		Driver.Step();
		Driver.Tap("rateB");
		Assert.Equal(new[] { "store://google" }, EngineHost.OpenedUrls);
		Assert.True(PlayerPrefs.HasKey("rated"));
		Assert.Null(Driver.Find<UIButton>("rateB"));
		Play.NoErrors();
	}

	[Fact]
	public void RatePopup_ThresholdsLaterAndNever()
	{
		Play.Begin();
		// A count of 1 is below the threshold.
		PlayerPrefs.SetInt("gamePlayCountUntilRate", 1);
		Driver.Start("StartScene");
		Driver.Step();
		Assert.Null(Driver.Find<UIButton>("rateB"));

		// "Later" starts the count again and raises the threshold to 4.
		PlayerPrefs.SetInt("gamePlayCountUntilRate", 2);
		Driver.Start("StartScene");
		Driver.Step();
		// Tap returns "tap" plus the control's path, so this also checks that the button was found
		// and enabled.
		Assert.Equal("tap RatePopup/rateLaterB", Driver.Tap("rateLaterB"));
		// Later sets the count to 0. Counts of 3 and then 4 follow: 3 brings no popup, and 4
		// brings it back for the Never tap.
		Assert.Equal(0, PlayerPrefs.GetInt("gamePlayCountUntilRate"));
		Assert.Null(Driver.Find<UIButton>("rateB"));
		PlayerPrefs.SetInt("gamePlayCountUntilRate", 3);
		Driver.Start("StartScene");
		Driver.Step();
		Assert.Null(Driver.Find<UIButton>("rateB"));
		PlayerPrefs.SetInt("gamePlayCountUntilRate", 4);
		Driver.Start("StartScene");
		Driver.Step();

		// "Never" ends it for good.
		Assert.Equal("tap RatePopup/rateNeverB", Driver.Tap("rateNeverB"));
		// Never opens no URL, and even a count of 10 brings no popup afterwards.
		Assert.Empty(EngineHost.OpenedUrls);
		PlayerPrefs.SetInt("gamePlayCountUntilRate", 10);
		Driver.Start("StartScene");
		Driver.Step();
		Assert.Null(Driver.Find<UIButton>("rateB"));
	}
}
