/// <summary>
/// The fast pace power-ups and their icon textures.
/// </summary>
public class FastPacePowerUps
{
	public enum PowerUpID
	{
		N_A,
		TIME_FREEZE,
		DOUBLE_SCORE,
		BOMB,
		EXTRA_TIME
	}

	//icon texture of a power-up, empty for none
	public static string getFastPacePowerTextureFromId(PowerUpID _id)
	{
		if(_id == PowerUpID.N_A)
			return string.Empty;
		return "fp_powerup_" + _id.ToString().ToLower();
	}
}
