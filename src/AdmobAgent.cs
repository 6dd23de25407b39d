/*
 * Wraps one banner ad and one interstitial ad behind a singleton that is created on first use, and
 * does nothing unless it runs on Android or iOS. The interstitial loads ahead of time.
 * startInterstitialPeriod shows it at once if it is ready; otherwise it raises a flag so the load
 * handler shows it when loading finishes. Closing an interstitial destroys it and starts loading a
 * fresh one.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdmobAgent{
	protected static AdmobAgent m_instance;
	
	/// <summary>
	/// Set once in the constructor; every banner and interstitial method returns early while it is
	/// false.
	/// </summary>
	protected bool m_runnable;
	
	/// <summary>
	/// True while a show has been asked for but no loaded ad was ready; onInterstitialsLoaded shows
	/// the ad and clears it, and endInterstitialPeriod withdraws the request.
	/// </summary>
	protected bool m_isInterstitialsPeriod;
	
	protected BannerView m_bannerView;
	
	protected InterstitialAd m_interstitialView;
	protected string m_interstitialsId;
	
	public static AdmobAgent Instance {
		get {
			if (m_instance == null) {
				createInstanceIfNeed();
			}
			return m_instance;
		}
	}
	
	public AdmobAgent(){
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			m_runnable = true;
		}
		else {
			m_runnable = false;
		}
	}
	
	public static void createInstanceIfNeed(){
		if (m_instance == null) {
			m_instance = new AdmobAgent();
		}
	}
	
	public void initBanner(string _adUnitId, AdSize _size, AdPosition _position){
		
		// A call while a banner exists is ignored, so deleteBanner must run first to change the
		// unit id, size or position.
		if(!m_runnable || m_bannerView != null){
			return;
		}
		m_bannerView = new BannerView(_adUnitId, _size, _position);

		m_bannerView.LoadAd(new AdRequest.Builder().Build());
	}
	
	public void hideBanner(){
		if(!m_runnable || m_bannerView == null){
			return;
		}
		m_bannerView.Hide();
	}

	public void showBanner(){
		if(!m_runnable || m_bannerView == null){
			return;
		}
		m_bannerView.Show();
	}
	
	public void deleteBanner(){
		if(!m_runnable || m_bannerView == null){
			return;
		}
		m_bannerView.Destroy();
		m_bannerView = null;
	}
	
	public void initInterstitial(string _interstitialId){
		if(!m_runnable){
			return;
		}
		m_isInterstitialsPeriod = false;
		
		m_interstitialsId = _interstitialId;
		
		CreateInterstitialsRequest();
	}
	
	public void startInterstitialPeriod(){
		
		if(!m_runnable){
			return;
		}
		
		m_isInterstitialsPeriod = true;
		
		if(m_interstitialView != null && m_interstitialView.IsLoaded()){
			
			m_interstitialView.Show();
			m_isInterstitialsPeriod = false;
		}
		else{
			CreateInterstitialsRequest();
		}
	}
	
	public void endInterstitialPeriod(){
		
		if(!m_runnable){
			return;
		}
		m_isInterstitialsPeriod = false;
	}
	
	/// <summary>
	/// Builds the ad and attaches its handlers only when none exists, so the handlers are never
	/// attached twice to one ad; later calls just load it again.
	/// </summary>
	private void CreateInterstitialsRequest(){
		if(m_interstitialView == null){
			
			m_interstitialView = new InterstitialAd(m_interstitialsId);
		
			m_interstitialView.AdClosed += onInterstitialsClosed;
			m_interstitialView.AdLoaded += onInterstitialsLoaded;
		}
		
		m_interstitialView.LoadAd(new AdRequest.Builder().Build());
	}


	private void onInterstitialsClosed(object sender, EventArgs args){
		Debug.Log("onInterstitialsClosed");
		if(m_interstitialView != null)
		{
			// Destroyed and cleared so that CreateInterstitialsRequest builds a new ad with its
			// own handlers.
			m_interstitialView.Destroy();
			m_interstitialView = null;
		}
		CreateInterstitialsRequest();
	}
	
	private void onInterstitialsLoaded(object sender, EventArgs args){
		UnityEngine.Debug.Log("onInterstitialsLoaded");
		if(m_isInterstitialsPeriod){
			m_interstitialView.Show();
			m_isInterstitialsPeriod = false;
		}
	}
}
