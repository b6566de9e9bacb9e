// Stand-in for the device's string tables: there are none here, so a lookup gives the key back,
// as the device does when it has no table. Each lookup is recorded in Calls.
using System.Collections.Generic;

public static class NativeCode
{
	public static readonly List<string> Calls = new List<string>();

	public static string GetLocalizedStringFromTable(string key, string table)
	{
		Calls.Add(table + ":" + key);
		return key;
	}
}
