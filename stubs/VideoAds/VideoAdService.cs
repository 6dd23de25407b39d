// Stand-in for the video ad service behind VideoAdAgent: an ad service, a plain stand-in.
using System;
using UnityEngine;

public static class VideoAdService
{
	private const float AD_SECONDS = 3f;

	public static bool isReady(string zone)
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	// The ad plays for a few seconds and is watched to the end; with none ready it fails at once.
	public static void show(string zone, Action<bool> onFinished)
	{
		if (!isReady(zone)) {
			EngineHost.Later(0f, () => onFinished(false));
			return;
		}
		Console.WriteLine("[video ad] playing in zone " + zone);
		EngineHost.Later(AD_SECONDS, () => onFinished(true));
	}
}
