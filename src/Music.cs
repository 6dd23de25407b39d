// Each name is also the clip's file name under Resources/Music.
public enum Music
{
	HIVE_MODE,
	FASTPACE_SELECTION
}
