/// <summary>
/// A power choice that holds a single value, NONE.
/// </summary>
public enum PowerSelection
{
	NONE
}
