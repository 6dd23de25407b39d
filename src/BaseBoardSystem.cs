using UnityEngine;

/// <summary>
/// Script of the game board; only its magnet targeting flag is used from here.
/// </summary>
public class BaseBoardSystem : MonoBehaviour
{
	// true while the player is choosing where a magnet goes
	public static bool isTargettingMagnet = false;
}
