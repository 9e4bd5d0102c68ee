/*
 * Passes a message straight to Debug.Log.
 */
using UnityEngine;

public static class WDebug
{
	public static void WLog(string msg)
	{
		Debug.Log(msg);
	}
}
