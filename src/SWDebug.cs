using UnityEngine;

/// <summary>
/// Debug output that can be switched off: logs only while SWProjectSettings.showDebugLog is set.
/// </summary>
public static class SWDebug
{
	public static void Log(object message)
	{
		if(SWProjectSettings.showDebugLog)
		{
			Debug.Log(message);
		}
	}
}
