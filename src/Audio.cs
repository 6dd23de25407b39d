// Each name is also the clip's file name under Resources/Audio.
public enum Audio
{
	BUTTON,
	ITEMS_PURCHASED,
	ENERGY_RUNNING_OUT,
	WORMHOLE_READY
}
