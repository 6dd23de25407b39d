using UnityEngine;

/// <summary>
/// Shared definitions: the scene list, pop-up kinds, button actions and the other enums the
/// scripts pass between each other.
/// </summary>
public class GlobalDefination
{
	public delegate void onVoidFunction();

	// In build order; index 0 is the splash, so the enum value is the build index.
	public enum Scene
	{
		SPLASH = 0,
		MAIN_MENU,
		BEGIN_GAME,
		IN_GAME,
		FASTPACE_SELECTION,
		FASTPACE_MODE,
		ALIENS_COLLECTION
	}

	// Each name is also the name of the pop template under PopUpManager.
	public enum PopType
	{
		POP_CONFIRMATION,
		POP_INFORMATION,
		POP_FAIRY,
		POP_GPLAY_SETTING,
		POP_HELP,
		POP_MAX_ALIEN_REWARD,
		POP_MENU_STORE,
		POP_OPTION,
		POP_SHOP
	}

	public enum PopInsertType
	{
		QUEUE,
		INSTANCE,
		RIGHT_AFTER_THIS,
		IMMEDIATE = INSTANCE
	}

	// The names of the methods a button sends to its messagee.
	public enum ControllerAction
	{
		NONE = 0,
		none = NONE,
		// main menu
		onMainMenuClickPlay,
		onMainMenuClickFastPace,
		changeToBeginGame,
		onMainMenuClickBack,
		onMainMenuGPlayClick,
		openOptionPop,
		onMainMenuClickHelp,
		onMainMenuStoreClick,
		onMainMenuClickAliensCollection,
		onClickedFairyButton,
		toggleDebugConsole,
		// pop-ups
		onClosePopClick,
		onConfirmYes,
		onConfirmNo,
		onFairyClaim,
		onShopEntryClick,
		onShopTabItem,
		onShopTabGold,
		onShopTabSpark,
		onShopRestoreClick,
		onGPlaySignInClick,
		onGPlaySignOutClick,
		onGPlayLeaderboardClick,
		onGPlayAchievementsClick
	}

	public enum AchievementType
	{
		GAMECOUNT,
		FP_GAMECOUNT,
		COLLECT_GOLD,
		ALIEN_SPECIES,
		EVOLVE
	}

	public enum ItemUseType
	{
		ItemNoUse,
		TOUCH_TO_USE
	}

	public enum FloatingType
	{
		ENERGY,
		GOLD,
		FP_TICKET
	}

	// Each name is also the file name of its font under Resources/Language/Font.
	public enum FontType
	{
		REGULAR,
		BOLD,
		TITLE,
		NUMBER,
		BUTTON,
		DIALOG
	}

	public enum FontDefination
	{
		DEFAULT,
		TITLE,
		BUTTON,
		NUMBER,
		DIALOG,
		TOTAL
	}

	public enum ShopTabType
	{
		ITEM,
		GOLD,
		FP_TICKET
	}

	public static readonly int[] FAIRY_GOLD_REWARDS = { 100, 200, 300, 500 };
	public static readonly int[] FAIRY_FPTICKET_REWARDS = { 1, 2, 3 };

	public static readonly Color DIM_COLOR = new Color(0.5f, 0.5f, 0.5f, 1f);
}
