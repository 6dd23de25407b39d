using ChartboostSDK;

/// <summary>
/// Plain singleton over Chartboost: caches and shows interstitials and the more apps page at one
/// location.
/// </summary>
public class CBAgent
{
	protected static CBAgent m_instance;

	protected CBLocation m_location = CBLocation.Default;

	public static CBAgent Instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new CBAgent();
			}
			return m_instance;
		}
	}

	//cache the chosen ads, at the main menu location when _atMainMenu, else the default one
	public void cacheInitials(bool _interstitial, bool _moreApps, bool _atMainMenu)
	{
		m_location = _atMainMenu ? CBLocation.MainMenu : CBLocation.Default;

		if(_interstitial)
			Chartboost.cacheInterstitial(m_location);
		if(_moreApps)
			Chartboost.cacheMoreApps(m_location);
	}

	//show a cached interstitial, returns false when none was cached; the next one is cached either way
	public bool playInterstitials()
	{
		bool _shown = false;
		if(Chartboost.hasInterstitial(m_location))
		{
			Chartboost.showInterstitial(m_location);
			_shown = true;
		}
		Chartboost.cacheInterstitial(m_location);
		return _shown;
	}

	public void playMoreApps(bool _cacheFirst)
	{
		if(_cacheFirst)
			Chartboost.cacheMoreApps(m_location);
		Chartboost.showMoreApps(m_location);
	}
}
