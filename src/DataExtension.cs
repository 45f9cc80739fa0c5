using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Number, string and array helpers, called as extensions (RoundToInt also statically).
/// </summary>
public static class DataExtension
{
	public static float Clamp(this float value, float min, float max)
	{
		if (value < min)
			return min;
		if (value > max)
			return max;
		return value;
	}

	public static float Clamp01(this float value)
	{
		return value.Clamp(0f, 1f);
	}

	public static float Abs(this float value)
	{
		return value < 0f ? -value : value;
	}

	/// <summary>
	/// Inclusive, and the bounds may come in either order.
	/// </summary>
	public static bool IsBetween(this float value, float a, float b)
	{
		return a <= b ? value >= a && value <= b : value >= b && value <= a;
	}

	public static bool IsBetween(this int value, int a, int b)
	{
		return a <= b ? value >= a && value <= b : value >= b && value <= a;
	}

	/// <summary>
	/// Rounds half to even, as Mathf.RoundToInt does.
	/// </summary>
	public static int RoundToInt(this float value)
	{
		return (int)Math.Round(value);
	}

	/// <summary>
	/// At least two digits: 7 gives "07", 146 gives "146".
	/// </summary>
	public static string ToD2(this int value)
	{
		return value.ToString("D2", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Reads the leading integer ("07(Clone)" gives 7); 0 when there is none.
	/// </summary>
	public static int ParseInt(this string str)
	{
		if (string.IsNullOrEmpty(str))
			return 0;
		str = str.Trim();
		int end = 0;
		if (end < str.Length && (str[end] == '-' || str[end] == '+'))
			end++;
		while (end < str.Length && char.IsDigit(str[end]))
			end++;
		int value;
		int.TryParse(str.Substring(0, end), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
		return value;
	}

	public static int Sum(this int[] arr)
	{
		int sum = 0;
		if (arr != null)
		{
			for (int i = 0; i < arr.Length; i++)
				sum += arr[i];
		}
		return sum;
	}

	public static float Sum(this float[] arr)
	{
		float sum = 0f;
		if (arr != null)
		{
			for (int i = 0; i < arr.Length; i++)
				sum += arr[i];
		}
		return sum;
	}
}
