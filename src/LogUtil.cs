/*
 * Passes messages straight to Unity's Debug log as info or warning.
 */
using UnityEngine;

public class LogUtil
{
	public static void Log(string _msg)
	{
		Debug.Log(_msg);
	}

	public static void LogWarning(string _msg)
	{
		Debug.LogWarning(_msg);
	}
}
