using UnityEngine;

/// <summary>
/// Script of the aliens collection scene; only its end-game flag is used from here.
/// </summary>
public class AliensCollection : MonoBehaviour
{
	// true when the collection is opened at the end of a game
	protected static bool m_isEndGameHappen = false;

	public static void setEndGameHappen()
	{
		m_isEndGameHappen = true;
	}
}
