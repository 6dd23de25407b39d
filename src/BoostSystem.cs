using System.Collections.Generic;

/// <summary>
/// The boosts of the hive game; keeps the new top aliens made during the game.
/// </summary>
public class BoostSystem : MonoSingleton<BoostSystem>
{
	protected List<SupremeScript.SUPREME_TYPE> m_newAliens = new List<SupremeScript.SUPREME_TYPE>();

	public void addNewAlien(SupremeScript.SUPREME_TYPE _type)
	{
		m_newAliens.Add(_type);
	}
}
