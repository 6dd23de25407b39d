// Lines of the string table read by name.
public enum String_table
{
	FAST_PACE_UNLOCK_MESSAGE = 58
}
