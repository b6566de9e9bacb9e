/*
 * Tests for the game's services: the sound manager, the record button and sharing, the remove-ads
 * purchase, banner logging, store and more-games URLs, and build XML. Each test drives the game
 * through Play and Driver, which tap named buttons and advance time. Results are read from game
 * statics and from the Calls lists each service keeps. Play.Begin clears prefs and those lists,
 * but the project settings persist, so tests that change androidVersion set it back to GooglePlay.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BuildPlus;
using UnityEngine;
using Xunit;

/// <summary>
/// The services around the game: sound, recording, remove ads, app notifications, project
/// settings and build data.
/// </summary>
public class ServiceTests
{
	// Sound
	[Fact]
	public void Sound_OneManagerAcrossScenesPlaysTheMenuMusic()
	{
		// Starting in EndSceneLite means continue loads StartScene, so the checks below show the
		// manager object survives a scene change.
		Play.Begin("EndSceneLite");
		Driver.Step();
		SoundManager manager = SoundManager.Instance;
		Driver.Tap("continueButton");
		Driver.Wait(0.2f);
		Assert.Equal("StartScene", EngineHost.CurrentScene);
		// StartScene must not create a second SoundManager; the same instance keeps playing.
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(SoundManager)));
		Assert.Same(manager, SoundManager.Instance);
		Assert.Equal("menuMusic", SoundManager.ambientSource.clip.name);
		Assert.True(SoundManager.ambientSource.isPlaying);
		Assert.Equal(0.1f, SoundManager.ambientSource.volume, 3);
		// Brings the elapsed time past the 3.1 seconds Play.ToMaze waits before it taps play.
		Driver.Wait(3f);
		Driver.Tap("playButton");
		Assert.Equal("transitionMusic", SoundManager.ambientSource.clip.name);
		Assert.False(SoundManager.ambientSource.loop);
		Play.NoErrors();
	}

	[Fact]
	public void Sound_DelayedOneInstanceSpecialSoundsAndSwitches()
	{
		Play.Begin();
		Driver.Step();
		AudioClip a = Make.Clip("a", 1.5f);
		AudioClip b = Make.Clip("b", 0.5f);
		// The timer is set to the played clip's length, and later checks read it against this
		// zero.
		SoundManager.justPlayedClipTimer = 0f;
		SoundManager.PlayDelaySound(a, 1f, 1f, true);
		// A null clip is never queued, so only the clip from the line above is waiting.
		SoundManager.PlayDelaySound(null, 0.5f);
		Assert.Single(SoundManager.Instance.delaySounds);
		// At 0.9 seconds the 1 second delay has not run out, so nothing has played.
		Driver.Wait(0.9f);
		Assert.Equal(0f, SoundManager.justPlayedClipTimer);
		// At 1.1 seconds clip a (1.5 s) has played; about 0.1 s later the timer is near 1.4, above
		// 1.3.
		Driver.Wait(0.2f);
		Assert.Empty(SoundManager.Instance.delaySounds);
		Assert.True(SoundManager.justPlayedClipTimer > 1.3f);
		// A second one-instance sound is blocked for the first one's length, then plays.
		SoundManager.PlaySound(b, 1f, true);
		// Had b played, the timer would now be 0.5; it is still a's, so b was blocked.
		Assert.True(SoundManager.justPlayedClipTimer > 1.3f);
		// After 1.5 more seconds a's length has run out, so b plays and sets the timer to its 0.5.
		Driver.Wait(1.5f);
		SoundManager.PlaySound(b, 1f, true);
		Assert.Equal(0.5f, SoundManager.justPlayedClipTimer);

		AudioSource special = SoundManager.PlaySpecialSound(a, 0.5f);
		Assert.True(special.isPlaying);
		Assert.Equal(0.5f, special.volume);
		// A clip already playing as a special sound returns null, while a different clip (b) still
		// plays.
		Assert.Null(SoundManager.PlaySpecialSound(a));
		Assert.NotNull(SoundManager.PlaySpecialSound(b));
		SoundManager.StopSpecialSound(a);
		Assert.False(special.isPlaying);
		Assert.NotNull(SoundManager.PlaySpecialSound(a));

		// With sound off, ambient playback gets volume 0 whatever volume is asked for.
		SoundManager.SetSound(false);
		SoundManager.PlayAmbientSound(a, 0.5f);
		Assert.Equal(0f, SoundManager.ambientSource.volume);
		SoundManager.SetSound(true);
		SoundManager.PlayAmbientSound(a, 0.5f);
		Assert.Equal(0.5f, SoundManager.ambientSource.volume);
		SoundManager.SetMusic(true);
		Assert.Equal(0.4f, SoundManager.musicSource.volume, 3);
		SoundManager.SetMusic(false);
		Assert.Equal(0f, SoundManager.musicVolume);
	}

	// Recording
	[Fact]
	public void Recording_RecButtonStartsPausesResumesAndTheEndScreenShares()
	{
		MazeBuilder maze = Play.ToMaze();
		// The record button works only when the listener is ready; the next test shows
		// StartRecording does nothing otherwise.
		EveryplayListener listener = EveryplayListener.instance;
		Assert.True(listener.readyForRecording);
		UIStateToggleBtn rec = Driver.Find<UIStateToggleBtn>("recButton");
		Assert.Equal("Off", rec.StateName);
		Driver.Tap("recButton");
		Assert.True(Everyplay.SharedInstance.IsRecording());
		Assert.True(maze.characterScript.scanlinesEffect.enabled);
		Assert.Equal("On", rec.StateName);
		Assert.True(EveryPlayAddition.instance.camerIsAnimated);
		// The camera animation that starts with recording has ended by 0.7 seconds.
		Driver.Wait(0.7f);
		Assert.False(EveryPlayAddition.instance.camerIsAnimated);

		// The shutter closes, then the recording pauses.
		Driver.Tap("recButton");
		// While the shutter closes the button is disabled and the recording still runs.
		Assert.Equal("Transition", rec.StateName);
		Assert.False(rec.controlIsEnabled);
		Assert.False(Everyplay.SharedInstance.IsPaused());
		Driver.Wait(0.7f);
		Assert.True(Everyplay.SharedInstance.IsPaused());
		Assert.Equal("Off", rec.StateName);
		Assert.True(rec.controlIsEnabled);
		Assert.False(maze.characterScript.scanlinesEffect.enabled);
		Driver.Tap("recButton");
		Assert.False(Everyplay.SharedInstance.IsPaused());
		Assert.True(listener.recording);

		// Stopping before game over leaves a finished recording for the end screen to share.
		EveryplayListener.StopRecording();
		Assert.True(listener.recordingDone);
		Assert.False(Everyplay.SharedInstance.IsRecording());
		maze.GameOver(false);
		// Game over takes the game to EndSceneLite within 5.3 seconds.
		Driver.Wait(5.3f);
		Assert.Equal("EndSceneLite", EngineHost.CurrentScene);
		// Cleared so the check below sees only what the share button calls.
		Everyplay.Calls.Clear();
		Driver.Tap("shareRecButton");
		Assert.Contains("PlayLastRecording", Everyplay.Calls);
		Play.NoErrors();
	}

	// A recording started under a forced pause ends paused with the scanlines off, once the
	// service reports the start a frame later.
	[Fact]
	public void Recording_ForcedPauseAfterBackground_AndControlsWaitForReady()
	{
		MazeBuilder m = MazeTests.Build();
		Driver.Step();
		EveryplayListener listener = EveryplayListener.instance;
		// Cleared so the first background check starts from false.
		GameManager.forcePause = false;
		EveryplayListener.StartRecording();
		Driver.Step();
		// Going to the background while the recording runs does not request a pause; after
		// PauseRecording it does.
		GameManager.ApplicationDidEnterBackground();
		Assert.False(GameManager.forcePause);
		EveryplayListener.PauseRecording();
		GameManager.ApplicationDidEnterBackground();
		Assert.True(GameManager.forcePause);
		EveryplayListener.StopRecording();

		// The next recording, from the record button, starts paused and clears the request.
		Driver.Tap("recButton");
		Driver.Step();
		Assert.True(Everyplay.SharedInstance.IsPaused());
		Assert.True(listener.recordingPaused);
		Assert.False(m.characterScript.scanlinesEffect.enabled);
		Assert.False(GameManager.forcePause);
		EveryplayListener.StopRecording();

		// With the listener not ready, StartRecording returns without starting anything.
		listener.readyForRecording = false;
		EveryplayListener.StartRecording();
		Assert.False(Everyplay.SharedInstance.IsRecording());
	}

	// Remove ads
	[Fact]
	public void RemoveAds_TapAnswersUnpaidThenACompletedPurchaseRemovesAds()
	{
		Unibiller.Calls.Clear();
		SWWrapper.Calls.Clear();
		Play.Begin();
		Driver.Step();
		Assert.Equal("Remove Ads $0.99", Driver.Find<UIButton>("removeAdsButton").Text);
		Driver.Tap("removeAdsButton");
		// The tap initialises billing and starts the purchase of gof.removeads; the tap alone does
		// not remove ads.
		Assert.Equal(new[] { "Initialise", "initiatePurchase gof.removeads" }, Unibiller.Calls);
		Assert.False(GameManager.AdsRemoved);
		Assert.NotNull(Driver.Find<UIButton>("removeAdsButton"));
		// Only a completed purchase removes ads; it removes the button and the last banner call
		// hides the banner.
		Unibiller.CompletePurchaseForTest("gof.removeads");
		Assert.True(GameManager.AdsRemoved);
		Assert.Null(Driver.Find<UIButton>("removeAdsButton"));
		Assert.Equal("HideBanner", SWWrapper.Calls[SWWrapper.Calls.Count - 1]);
		Play.NoErrors();
	}

	[Fact]
	public void RemoveAds_RestoreRestoresNothing_NoOfferOnceRemoved()
	{
		Play.Begin();
		// Waits the same 3.1 seconds as Play.ToMaze before the options button is tapped.
		Driver.Wait(3.1f);
		Driver.Tap("optionsButton");
		Driver.Tap("optionsScreen/restoreButton");
		Assert.False(GameManager.AdsRemoved);
		Assert.NotNull(Driver.Find<UIButton>("removeAdsButton"));

		GameManager.AdsRemoved = true;
		SWWrapper.Calls.Clear();
		// Driver.Start reloads the scene without Play.Begin, so AdsRemoved stays set and no banner
		// call is made.
		Driver.Start("StartScene");
		Driver.Step();
		Assert.Null(Driver.Find<UIButton>("removeAdsButton"));
		Assert.Empty(SWWrapper.Calls);
	}

	// App notifications
	[Fact]
	public void AppNotifications_BannersFollowTheMazePause()
	{
		// Console output is captured because banner decisions are only logged, in lines that start
		// with "Unity".
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		try
		{
			Play.Begin();
			GameManager.BannerAdReceived();
			GameManager.BannerBottomAdReceived();
			Play.ToMaze();
			GameManager.BannerAdReceived();
			GameManager.BannerBottomAdReceived();
			Driver.Wait(3.6f);
			Driver.Tap("pauseButton");
			GameManager.BannerAdReceived();
			GameManager.BannerBottomAdReceived();
			GameManager.ApplicationDidBecameActive();
		}
		finally
		{
			Console.SetOut(console);
		}
		List<string> lines = new List<string>();
		foreach(string line in log.ToString().Split('\n'))
			if(line.StartsWith("Unity"))
				lines.Add(line.TrimEnd('\r'));
		// Two lines per pair of banner calls: StartScene counts as paused (top shown, bottom
		// hidden), the running maze the reverse, and the paused maze again as paused.
		Assert.Equal(new[] {
			"Unity - Display Banner", "Unity - Don't display Banner Bottom - Game is paused",
			"Unity - Don't display Banner in Game - Game is not paused", "Unity - Display Banner Bottom",
			"Unity - Display Banner", "Unity - Don't display Banner Bottom - Game is paused",
			"Unity ApplicationDidBecameActive" }, lines);
		// SetQualityLevelByDevice sets level 0 here, whatever level was set before.
		QualitySettings.SetQualityLevel(3);
		GameManager.SetQualityLevelByDevice();
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Play.NoErrors();
	}

	// Project settings
	[Fact]
	public void ProjectSettings_BlankStoreGivesTheMoreGamesUrlByStore()
	{
		Play.Begin();
		Assert.NotNull(SWProjectSettings.Instance);
		// GooglePlay is the store setting a fresh start begins with.
		Assert.Equal(AndroidVersion.GooglePlay, SWProjectSettings.androidVersion);
		SWProjectSettings.moreGamesURL_Google = "more://google";
		SWProjectSettings.moreGamesURL_Amazon = "more://amazon";
		Driver.Wait(3.1f);
		Driver.Tap("optionsButton");
		Driver.Tap("moreGames");
		SWProjectSettings.androidVersion = AndroidVersion.Amazon;
		Driver.Tap("moreGames");
		// Set back because project settings persist into later tests.
		SWProjectSettings.androidVersion = AndroidVersion.GooglePlay;
		// OpenedUrls records each opened URL in order, one per tap.
		Assert.Equal(new[] { "more://google", "more://amazon" }, EngineHost.OpenedUrls);
		Play.NoErrors();
	}

	[Fact]
	public void ProjectSettings_StoreUrlAndMoreGamesUrlRules()
	{
		// No Play.Begin here: the URL properties are worked out from these fields and
		// androidVersion.
		SWProjectSettings.storeURL_AndroidGooglePlay = "store://google";
		SWProjectSettings.storeURL_AndroidAmazon = "store://amazon";
		SWProjectSettings.moreGamesURL_Google = "more://google";
		SWProjectSettings.moreGamesURL_Amazon = "more://amazon";
		Assert.Equal("store://google", SWProjectSettings.storeURL);
		SWProjectSettings.androidVersion = AndroidVersion.Amazon;
		Assert.Equal("store://amazon", SWProjectSettings.storeURL);
		// Only GooglePlay picks the Google store, only Amazon the Amazon more-games page.
		SWProjectSettings.androidVersion = (AndroidVersion)2;
		Assert.Equal("store://amazon", SWProjectSettings.storeURL);
		Assert.Equal("more://google", SWProjectSettings.moreGamesURL);
		// With a value that is not Amazon, the setter writes the Google field and leaves Amazon's
		// as it was.
		SWProjectSettings.moreGamesURL = "more://new";
		SWProjectSettings.androidVersion = AndroidVersion.GooglePlay;
		Assert.Equal("more://new", SWProjectSettings.moreGamesURL_Google);
		Assert.Equal("more://amazon", SWProjectSettings.moreGamesURL_Amazon);
	}

	// Build data
	[Fact]
	public void BuildData_XmlRoundTripWithoutReleaseNotes()
	{
		Build build = new Build();
		build.xmlVersion = 2;
		build.releaseNotes = "secret notes";
		build.versions.Add(new BuildPlus.Version { version = "1.2" });
		build.versions.Add(new BuildPlus.Version { version = "1.1" });
		// ToXml leaves releaseNotes out, so neither the element name nor its text appears.
		string xml = build.ToXml();
		Assert.DoesNotContain("releaseNotes", xml);
		Assert.DoesNotContain("secret notes", xml);
		Build back = Build.FromXml(xml);
		Assert.Equal(2, back.xmlVersion);
		Assert.Equal(new[] { "1.2", "1.1" }, back.versions.ConvertAll(v => v.version));
		// CurrentVersion is the first entry in the list, "1.2" as added first; with no versions it
		// is null.
		Assert.Equal("1.2", back.CurrentVersion.version);
		Assert.Null(back.releaseNotes);
		Assert.Null(new Build().CurrentVersion);
	}
}
