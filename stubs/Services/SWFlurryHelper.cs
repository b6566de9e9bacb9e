// Stand-in for the analytics service: it records every event in Calls and logs it; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public static class SWFlurryHelper
{
	public static readonly List<string> Calls = new List<string>();

	public static void LogEvent(string name, Dictionary<string, string> parameters)
	{
		List<string> pairs = new List<string>();
		foreach(KeyValuePair<string, string> p in parameters)
			pairs.Add(p.Key + "=" + p.Value);
		string call = name + " " + string.Join(",", pairs);
		Calls.Add(call);
		Debug.Log("SWFlurryHelper: " + call);
	}
}
