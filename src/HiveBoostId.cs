/// <summary>
/// Boost choices for the begin game slots; NONE marks an empty slot.
/// </summary>
public enum HiveBoostId
{
	NONE,
	Boost_01,
	Boost_02,
	Boost_03,
	Boost_04,
	Boost_05
}
