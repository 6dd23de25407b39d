/// <summary>
/// State of the fast pace mode: the games played this session and the run being played.
/// </summary>
public class FastPaceBackEnd
{
	protected static FastPaceBackEnd m_instance;

	protected static int m_sessionGameCount = 0;

	protected int m_score;
	protected float m_playTime;

	public static FastPaceBackEnd Instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new FastPaceBackEnd();
			}
			return m_instance;
		}
	}

	public static void resetSessionGameCount()
	{
		m_sessionGameCount = 0;
	}

	//ready a fresh run before the fast pace scene starts
	public void initialization()
	{
		m_score = 0;
		m_playTime = 0f;
	}
}
