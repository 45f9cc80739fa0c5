using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Small helpers. Arrays and lists are saved in PlayerPrefs as one comma-separated string per key
/// (bools as 1/0).
/// </summary>
public static class Tools
{
	public static bool GetBool(string key, bool defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}

	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	/// <summary>
	/// Null when nothing was saved under the key.
	/// </summary>
	public static int[] GetIntArr(string key)
	{
		if (!PlayerPrefs.HasKey(key))
			return null;
		return ParseInts(PlayerPrefs.GetString(key, "")).ToArray();
	}

	public static void SetArr(string key, int[] arr)
	{
		PlayerPrefs.SetString(key, arr == null ? "" : string.Join(",", arr));
	}

	/// <summary>
	/// Null when nothing was saved under the key.
	/// </summary>
	public static bool[] GetBoolArr(string key)
	{
		if (!PlayerPrefs.HasKey(key))
			return null;
		List<int> list = ParseInts(PlayerPrefs.GetString(key, ""));
		bool[] arr = new bool[list.Count];
		for (int i = 0; i < arr.Length; i++)
			arr[i] = list[i] != 0;
		return arr;
	}

	public static void SetBoolArr(string key, bool[] arr)
	{
		string[] strs = new string[arr == null ? 0 : arr.Length];
		for (int i = 0; i < strs.Length; i++)
			strs[i] = arr[i] ? "1" : "0";
		PlayerPrefs.SetString(key, string.Join(",", strs));
	}

	/// <summary>
	/// An empty list when nothing was saved under the key.
	/// </summary>
	public static List<int> GetIntList(string key)
	{
		if (!PlayerPrefs.HasKey(key))
			return new List<int>();
		return ParseInts(PlayerPrefs.GetString(key, ""));
	}

	public static void SetList(string key, List<int> list)
	{
		PlayerPrefs.SetString(key, list == null ? "" : string.Join(",", list));
	}

	private static List<int> ParseInts(string str)
	{
		List<int> list = new List<int>();
		if (string.IsNullOrEmpty(str))
			return list;
		foreach (string s in str.Split(','))
		{
			int v;
			int.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out v);
			list.Add(v);
		}
		return list;
	}

	public static void DestroyGO(GameObject go)
	{
		DestroyGO(go, 0f);
	}

	public static void DestroyGO(GameObject go, float delay)
	{
		if (go == null)
			return;
		if (delay > 0f)
			UnityEngine.Object.Destroy(go, delay);
		else
			UnityEngine.Object.Destroy(go);
	}

	/// <summary>
	/// A null array or null items are skipped.
	/// </summary>
	public static void DestroyGOs(GameObject[] gos, float delay)
	{
		if (gos == null)
			return;
		for (int i = 0; i < gos.Length; i++)
			DestroyGO(gos[i], delay);
	}

	public static void ExecuteAction(this Action action)
	{
		if (action != null)
			action();
	}

	/// <summary>
	/// Unix time in seconds.
	/// </summary>
	public static long GetNowSecond()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	/// <summary>
	/// Channels in 0-255.
	/// </summary>
	public static Color NewColor(int r, int g, int b, int a)
	{
		return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
	}

	public static GameObject InstantiateRes(string path)
	{
		return ResCenter.InstantiateRes(path);
	}
}
