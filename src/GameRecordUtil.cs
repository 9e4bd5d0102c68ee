/*
 * Keeps saved settings and progress in PlayerPrefs: both volumes default to 1, and role levels
 * live under RoleLevel plus the id, so an unsaved role is level 0.
 */
using System;
using UnityEngine;

public static class GameRecordUtil
{
	public static event Action<float> MusicEvent;

	public static int GetInt(string key)
	{
		return DataUtil.GetInt(key);
	}

	public static void SetInt(string key, int value)
	{
		DataUtil.SetInt(key, value);
	}

	public static float MusicVolumn
	{
		get { return PlayerPrefs.GetFloat("MusicVolumn", 1); }
		set
		{
			PlayerPrefs.SetFloat("MusicVolumn", value);
			// Setting the music volume notifies the MusicEvent listeners; with none subscribed,
			// the event is null.
			if (MusicEvent != null)
			{
				MusicEvent(value);
			}
		}
	}

	public static float EffectVolumn
	{
		get { return PlayerPrefs.GetFloat("EffectVolumn", 1); }
		set { PlayerPrefs.SetFloat("EffectVolumn", value); }
	}

	public static int GetRoleLevel(int roleId)
	{
		return GetInt("RoleLevel" + roleId);
	}

	public static void SetRoleLevel(int roleId, int level)
	{
		SetInt("RoleLevel" + roleId, level);
	}
}
