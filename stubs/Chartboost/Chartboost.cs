// Stand-in for the Chartboost SDK (namespace ChartboostSDK): an ad service, a plain stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public enum CBImpressionError { Internal, NetworkFailure, NoAdFound }

	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");
		public static readonly CBLocation MainMenu = new CBLocation("Main Menu");

		private readonly string m_name;

		private CBLocation(string name) { m_name = name; }

		public override string ToString() { return m_name; }
	}

	public static class Chartboost
	{
		private const float AD_SECONDS = 3f;

		private static readonly HashSet<CBLocation> s_cachedInterstitials = new HashSet<CBLocation>();

		public static event Action<CBLocation> didDismissInterstitial;
		public static event Action<CBLocation> didDisplayMoreApps;
		public static event Action<CBLocation> didDismissMoreApps;
		public static event Action<CBLocation> didCloseMoreApps;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadMoreApps;

		private static bool online()
		{
			return Application.internetReachability != NetworkReachability.NotReachable;
		}

		// The ad is fetched from the service, so it is there a moment later, and only with a network.
		public static void cacheInterstitial(CBLocation location)
		{
			if (online()) {
				EngineHost.Later(0.5f, () => s_cachedInterstitials.Add(location));
			}
		}

		public static bool hasInterstitial(CBLocation location)
		{
			return s_cachedInterstitials.Contains(location);
		}

		// A cached interstitial is used up by showing it; it dismisses itself a few seconds later.
		public static void showInterstitial(CBLocation location)
		{
			if (!s_cachedInterstitials.Remove(location)) {
				return;
			}
			Console.WriteLine("[chartboost] interstitial shown at " + location);
			EngineHost.Later(AD_SECONDS, () => {
				if (didDismissInterstitial != null) {
					didDismissInterstitial(location);
				}
			});
		}

		// The more-apps page is fetched when it is shown, so there is nothing to keep here.
		public static void cacheMoreApps(CBLocation location)
		{
		}

		public static void showMoreApps(CBLocation location)
		{
			if (!online()) {
				EngineHost.Later(0f, () => {
					if (didFailToLoadMoreApps != null) {
						didFailToLoadMoreApps(location, CBImpressionError.NetworkFailure);
					}
				});
				return;
			}
			EngineHost.Later(0f, () => {
				Console.WriteLine("[chartboost] more apps shown at " + location);
				if (didDisplayMoreApps != null) {
					didDisplayMoreApps(location);
				}
			});
			EngineHost.Later(AD_SECONDS, () => {
				if (didDismissMoreApps != null) {
					didDismissMoreApps(location);
				}
			});
		}
	}
}
