// Stand-in for the Google Mobile Ads (AdMob) plugin, namespace GoogleMobileAds.Api: an ad service, a plain stand-in.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public enum AdPosition { Top }

	// A banner shows itself once its ad has loaded (network needed), until hidden or destroyed.
	public class BannerView
	{
		// What the player sees, for tests: whether a banner ad is on screen.
		public static bool IsShowing { get; private set; }

		private readonly string m_adUnitId;
		private bool m_loaded;
		private bool m_hidden;
		private bool m_destroyed;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			m_adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				return;
			}
			EngineHost.Later(0.5f, () => {
				m_loaded = true;
				refresh();
			});
		}

		public void Show() { m_hidden = false; refresh(); }

		public void Hide() { m_hidden = true; refresh(); }

		public void Destroy() { m_destroyed = true; refresh(); }

		private void refresh()
		{
			bool showing = m_loaded && !m_hidden && !m_destroyed;
			if (showing != IsShowing) {
				Console.WriteLine("[admob] banner " + m_adUnitId + (showing ? " shown" : " gone"));
			}
			IsShowing = showing;
		}
	}

	public class InterstitialAd
	{
		// What the player sees, for tests: how many interstitials have been shown.
		public static int InterstitialsShown { get; private set; }

		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<EventArgs> AdClosed;

		private readonly string m_adUnitId;
		private bool m_loaded;
		private bool m_destroyed;

		public InterstitialAd(string adUnitId)
		{
			m_adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				return;
			}
			EngineHost.Later(0.5f, () => {
				if (m_destroyed || m_loaded) {
					return;
				}
				m_loaded = true;
				if (AdLoaded != null) {
					AdLoaded(this, EventArgs.Empty);
				}
			});
		}

		public bool IsLoaded() { return m_loaded && !m_destroyed; }

		// The ad covers the screen and the player closes it a few seconds later.
		public void Show()
		{
			if (!IsLoaded()) {
				return;
			}
			m_loaded = false;
			InterstitialsShown++;
			Console.WriteLine("[admob] interstitial " + m_adUnitId + " shown");
			EngineHost.Later(3f, () => {
				if (AdClosed != null) {
					AdClosed(this, EventArgs.Empty);
				}
			});
		}

		public void Destroy() { m_destroyed = true; }
	}
}
