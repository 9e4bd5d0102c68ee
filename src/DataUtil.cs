/*
 * Wraps PlayerPrefs with fixed defaults for absent keys: false, an empty string or 0. A bool is
 * saved as 1 or 0, and any other stored int reads as false.
 */
using UnityEngine;

public static class DataUtil
{
	public static bool GetBool(string key)
	{
		return PlayerPrefs.GetInt(key, 0) == 1;
	}

	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public static string GetString(string key)
	{
		return PlayerPrefs.GetString(key, string.Empty);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public static int GetInt(string key)
	{
		return PlayerPrefs.GetInt(key, 0);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}
}
