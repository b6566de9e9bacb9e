// Stand-in for the game services (achievements and leaderboards): it records every call in Calls
// and logs it; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public static class GameCenterManager
{
	public static readonly List<string> Calls = new List<string>();

	public static void UnlockAchievement(string name)
	{
		Record("UnlockAchievement " + name);
	}

	// Submits the saved total of bugs killed ("kb").
	public static void UpdateSpawnsKilledTotalLeaderboard()
	{
		Record("SpawnsKilledTotal " + PlayerPrefs.GetInt("kb", 0));
	}

	public static void SubmitScoreSpawnsKilledGameLeaderboard(int score)
	{
		Record("SpawnsKilledGame " + score);
	}

	static void Record(string call)
	{
		Calls.Add(call);
		Debug.Log("GameCenterManager: " + call);
	}
}
