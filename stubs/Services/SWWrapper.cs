// Stand-in for the ads and game-service screens: it records every call in Calls and logs it;
// nothing is shown.
using System.Collections.Generic;
using UnityEngine;

public static class SWWrapper
{
	public static readonly List<string> Calls = new List<string>();

	public static void ShowBanner()
	{
		Record("ShowBanner");
	}

	public static void HideBanner()
	{
		Record("HideBanner");
	}

	public static void ShowInterstitial()
	{
		Record("ShowInterstitial");
	}

	public static void ShowAchievements()
	{
		Record("ShowAchievements");
	}

	public static void ShowLeaderboards()
	{
		Record("ShowLeaderboards");
	}

	static void Record(string call)
	{
		Calls.Add(call);
		Debug.Log("SWWrapper: " + call);
	}
}
