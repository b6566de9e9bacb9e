using UnityEngine;
using Xunit;

// The game keeps its state in statics, as it does on a device: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a test as the program starts: a clean engine, no saved preferences, a fixed seed, and the
/// scenes that example/ builds.
/// </summary>
static class Play
{
	public static void Begin(string scene = "StartScene", int seed = 7)
	{
		EngineHost.Print = delegate { };
		EngineHost.Reset();
		PlayerPrefs.DeleteAll();
		GameCenterManager.Calls.Clear();
		SWWrapper.Calls.Clear();
		SWFlurryHelper.Calls.Clear();
		Unibiller.Calls.Clear();
		Everyplay.Calls.Clear();
		if(Everyplay.SharedInstance.IsRecording())
			Everyplay.StopRecording();
		Random.InitState(seed);
		Driver.Start(scene);
	}

	/// <summary>
	/// From the start screen through LoadingScene into the maze, as a player gets there.
	/// </summary>
	public static MazeBuilder ToMaze(bool bugMode = false, int seed = 7)
	{
		Begin("StartScene", seed);
		Driver.Wait(3.1f);
		Driver.Tap(bugMode ? "playBugModeButton" : "playButton");
		Driver.Wait(6.2f);
		Assert.Equal("Maze", EngineHost.CurrentScene);
		return MazeBuilder.instance;
	}

	public static void NoErrors()
	{
		Assert.Empty(EngineHost.Errors);
	}
}
