/// <summary>
/// Plain singleton over the video ad service; a zone names the place the ad is shown for.
/// </summary>
public class VideoAdAgent
{
	protected static VideoAdAgent m_instance;

	public static VideoAdAgent Instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new VideoAdAgent();
			}
			return m_instance;
		}
	}

	public bool CheckVideoAdsAvailable(string _zone)
	{
		return VideoAdService.isReady(_zone);
	}

	//_onDone gets true when the video was watched to the end
	public void ShowVideoAds(string _zone, System.Action<bool> _onDone)
	{
		VideoAdService.show(_zone, _onDone);
	}
}
