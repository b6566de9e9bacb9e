using UnityEngine;

/// <summary>
/// Small helpers for text, timing and colours.
/// </summary>
public static class SWHelper
{
	/// <summary>
	/// Formats a number of seconds as the flagged parts in the order d, h, m, s, separated by
	/// spaces. The first shown part takes the rest of the time and is not padded; every later part
	/// has two digits. A flagged part is shown even when it is 0. Examples with all flags:
	/// 93784 gives "1d 02h 03m 04s", 3725 gives "0d 01h 02m 05s"; 93784 without days gives
	/// "26h 03m 04s".
	/// </summary>
	public static string GetFormatedTimeStringForSeconds(int seconds, bool showDays, bool showHours, bool showMinutes, bool showSeconds)
	{
		bool[] shown = { showDays, showHours, showMinutes, showSeconds };
		int[] unitSeconds = { 86400, 3600, 60, 1 };
		string[] units = { "d", "h", "m", "s" };

		string result = "";
		int rest = seconds;
		for(int i = 0; i < 4; i++)
		{
			if(!shown[i])
			{
				continue;
			}
			int value = rest / unitSeconds[i];
			rest -= value * unitSeconds[i];
			if(result.Length == 0)
			{
				result = value + units[i];
			}
			else
			{
				result += " " + value.ToString("00") + units[i];
			}
		}
		return result;
	}

	/// <summary>
	/// Goes from 0 to 1 and back, frequency times a second of game time.
	/// </summary>
	public static float GetOscilationFromTime(float frequency)
	{
		return (Mathf.Sin(Time.time * 2 * Mathf.PI * frequency) + 1) / 2;
	}

	/// <summary>
	/// Blends from a to b; t is clamped to 0..1.
	/// </summary>
	public static Color LerpColor(Color a, Color b, float t)
	{
		return Color.Lerp(a, b, Mathf.Clamp01(t));
	}
}
