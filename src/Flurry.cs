using UnityEngine;

/// <summary>
/// Analytics events, handed to the phone through Platform.FlurryLogEventMap (category, key, value).
/// </summary>
public static class Flurry
{
	private const string ONCE_PREFIX = "FlurryOnce_";

	public static void LogEvent(string category, string key, string value)
	{
		Platform.FlurryLogEventMap(category, key, value);
	}

	public static void LogEvent(string category, string key, int value)
	{
		LogEvent(category, key, value.ToString());
	}

	/// <summary>
	/// Logs only the first time this category, key and value are seen; remembered in PlayerPrefs.
	/// </summary>
	public static void LogOnceEvent(string category, string key, int value)
	{
		string prefsKey = ONCE_PREFIX + category + "_" + key + "_" + value;
		if (PlayerPrefs.GetInt(prefsKey, 0) == 1)
			return;
		PlayerPrefs.SetInt(prefsKey, 1);
		LogEvent(category, key, value);
	}
}
