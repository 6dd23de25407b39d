/*
 * drives the main menu through the game and engine hosts and checks what its buttons do. It covers
 * the play slide and its way back, the help, option and Play Games pops, and the scene each mode
 * button leads to for a given save and game count. It also covers the reset, the reminder written
 * on pause and the bonus gold given when the menu opens from that reminder. Every test starts its
 * own main menu, and the helpers read the x position of a named scene object or look a pop up by
 * type in the pop manager.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Pop = GlobalDefination.PopType;
using Scene = GlobalDefination.Scene;

public class MainMenuTests
{
	static PlayerSystem Player { get { return PlayerSystem.getInstance(); } }

	/// <summary>
	/// GameObject.Find returns null when no active object has that name, so calling this on a
	/// missing or hidden object throws instead of returning a value.
	/// </summary>
	static float x(string name) { return GameObject.Find(name).transform.position.x; }

	/// <summary>
	/// a closed pop is no longer held by the manager, so this gives null for it rather than an
	/// inactive object, as the help close check relies on.
	/// </summary>
	static PopUpBase pop(Pop type) { return PopUpManager.Instance.getPopUpByType(type); }

	[Fact]
	public void PlaySlidesToTheModesBackSlidesBackAndTheBackKeyThenQuits()
	{
		GameHost.StartToMainMenu();
		// set after the start so that the store button, which opens only for a player past the
		// basic tutorial, opens its pop later in this test.
		Player.getSetting().isBasicTutorialDone = true;
		float middle = x("Middle"), front = x("Front");

		// 1.5 seconds of engine time lets the slide finish before positions are read. The middle
		// layer moves 80 units left and the front layer 160, twice as far, so a front that starts
		// at 0 ends at -160.
		GameHost.Tap("PlayButton");
		EngineHost.RunFor(1.5f);
		Assert.Null(GameObject.Find("MainMenuButtons"));
		Assert.Equal(middle - 80f, x("Middle"), 0.01f);
		Assert.Equal(front - 160f, x("Front"), 0.01f);
		GameHost.Tap("StoreButton");
		Assert.True(pop(Pop.POP_MENU_STORE).gameObject.activeSelf);
		GameHost.Tap("StoreClose");

		// the back button reverses the slide, bringing the front layer back to its start and the
		// menu buttons back into the scene, and it asks for no quit.
		GameHost.Tap("BackButton");
		EngineHost.RunFor(1.5f);
		Assert.NotNull(GameObject.Find("MainMenuButtons"));
		Assert.Equal(front, x("Front"), 0.01f);
		Assert.False(EngineHost.QuitRequested);

		// the device back key at the main menu, with the slide closed, asks for a quit, and one
		// step is enough to see it.
		EngineHost.PressBack();
		EngineHost.Step();
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void TheFirstPageOpensHelpWithTurningPagesOptionAndGPlay()
	{
		GameHost.StartToMainMenu();
		GameHost.Tap("HelpButton");
		PopUpHelp help = (PopUpHelp)pop(Pop.POP_HELP);
		// the help pop opens on the first of three pages, and each page tap advances the counter
		// and swaps which page object is active.
		Assert.Equal("1/3", help.m_pageText.text);
		GameHost.Tap("HelpPageButton");
		Assert.Equal("2/3", help.m_pageText.text);
		Assert.True(help.m_pages[1].activeSelf && !help.m_pages[0].activeSelf);
		GameHost.Tap("HelpClose");
		Assert.Null(pop(Pop.POP_HELP));

		GameHost.Tap("OptionButton");
		Assert.True(pop(Pop.POP_OPTION).gameObject.activeSelf);
		GameHost.Tap("OptionClose");
		GameHost.Tap("GPlayButton");
		Assert.True(pop(Pop.POP_GPLAY_SETTING).gameObject.activeSelf);
	}

	/// <summary>
	/// each row gives the button, whether a save exists, the played game count, the fast pace game
	/// count and the scene expected after the tap. Hive mode resumes a save straight into the game,
	/// starts a game for the first two games, and goes to the begin screen after that. Fast pace
	/// stays on the menu with an info pop until one game is played, then goes to its mode scene, or
	/// to its selection once one fast pace game is counted.
	/// </summary>
	[Theory]
	[InlineData("HiveModeButton", true, 5, 0, Scene.IN_GAME)]
	[InlineData("HiveModeButton", false, 0, 0, Scene.IN_GAME)]
	[InlineData("HiveModeButton", false, 1, 0, Scene.IN_GAME)]
	[InlineData("HiveModeButton", false, 2, 0, Scene.BEGIN_GAME)]
	[InlineData("FastPaceButton", false, 0, 0, Scene.MAIN_MENU)]
	[InlineData("FastPaceButton", false, 1, 0, Scene.FASTPACE_MODE)]
	[InlineData("FastPaceButton", false, 1, 1, Scene.FASTPACE_SELECTION)]
	public void AModeButtonGoesWhereTheSaveAndTheGameCountsSay(string button, bool savedGame, int games, int fpGames, Scene expected)
	{
		GameHost.StartToMainMenu();
		// newGame creates the save that the first row resumes.
		if(savedGame)
			Player.getGameData().newGame();
		// the counts are written straight into the achievements instead of being played. The fast
		// pace button is refreshed afterwards so that it reflects them.
		Player.getMetaData().setIntoAchievement(GlobalDefination.AchievementType.GAMECOUNT, "", games);
		Player.getMetaData().setIntoAchievement(GlobalDefination.AchievementType.FP_GAMECOUNT, "", fpGames);
		MainMenu.m_instance.refreshFastPaceButton();

		GameHost.Tap("PlayButton");
		EngineHost.RunFor(1.5f);
		GameHost.Tap(button);
		EngineHost.RunUntil(() => !GameSystem.isChangingScene, 5f);

		// compared with the build index, so the Scene values are taken as build indices.
		Assert.Equal((int)expected, Application.loadedLevel);
		if(expected == Scene.MAIN_MENU)
			Assert.Equal(StringTable.getString(58).ToUpper(), ((PopUpConfirmation)pop(Pop.POP_INFORMATION)).m_messageText.text);
		// in the first two hive games without a save, a new game is started and saved. ITEM_3's
		// shop limit is 0 for the very first game and 10 otherwise, so games = 1 gives 10.
		if(button == "HiveModeButton" && !savedGame && games <= 1)
		{
			int limit;
			ShopSystem.getInstance().checkIsShopItemLimitReach(ShopId.ITEM_3, out limit);
			Assert.Equal(games == 0 ? 0 : 10, limit);
			Assert.True(Player.getGameData().HasSaveGame);
		}
	}

	[Fact]
	public void ResetWipesTheProgressAndSavesIt()
	{
		GameHost.StartToMainMenu();
		// gold, the game count, the tutorial flag and a save are set and saved so that the reset
		// has progress to wipe in memory and in prefs. With three games, the fast pace button
		// starts enabled.
		Player.getInventory().addItemAmount(ItemID.GOLD, 5000);
		Player.getMetaData().setIntoAchievement(GlobalDefination.AchievementType.GAMECOUNT, "", 3);
		Player.getSetting().isBasicTutorialDone = true;
		Player.getGameData().newGame();
		PlayerSaveSystem.getInstance().Save();
		MainMenu.m_instance.refreshFastPaceButton();
		Assert.False(MainMenu.m_instance.m_fastPaceButton.isDisable);

		GameHost.Tap("ResetButton");

		// reloading from prefs shows that the reset was saved and not only applied in memory. Gold
		// goes back to the 1000 a new player starts with.
		Player.loadDataFromPrefs();
		Assert.Equal(1000, Player.getInventory().getItemAmount(ItemID.GOLD));
		Assert.Equal(0, Player.getMetaData().getAchievementCounter(GlobalDefination.AchievementType.GAMECOUNT, ""));
		Assert.False(Player.getSetting().isBasicTutorialDone);
		Assert.False(Player.getGameData().HasSaveGame);
		Assert.True(MainMenu.m_instance.m_fastPaceButton.isDisable);
	}

	[Fact]
	public void PausingSetsTheReminderTwoDaysOnAt19AndResumingClearsIt()
	{
		GameHost.StartToMainMenu();
		// pausing writes one reminder line. Its first three fields are the tag, the fire time in
		// Unix milliseconds and 1.
		EngineHost.Pause(true);

		// the reminder falls two days (172800 seconds) from now at 19:00 local time, one day later
		// when that day is already at or past 19:00. For example, from Monday 20:30 the two-day
		// mark is Wednesday 20:30, so the reminder is Thursday 19:00, while from Monday 10:00 it
		// is Wednesday 19:00.
		DateTime day = DateTime.Now.AddSeconds(172800);
		if(day.Hour >= 19)
			day = day.AddDays(1);
		// the new DateTime has unspecified kind, so DateTimeOffset gives it the local offset and
		// the milliseconds match a local 19:00.
		long at = new DateTimeOffset(new DateTime(day.Year, day.Month, day.Day, 19, 0, 0)).ToUnixTimeMilliseconds();
		Assert.Equal("ah_Not|" + at + "|1", string.Join("|", File.ReadAllLines(AndroidDevice.NotificationFile).Single().Split('|').Take(3)));

		// resuming deletes the reminder file instead of leaving it empty.
		EngineHost.Pause(false);
		Assert.False(File.Exists(AndroidDevice.NotificationFile));
	}

	[Fact]
	public void OpenedFromTheReminderTheMenuGivesBonusGoldWithAPopAndSavesIt()
	{
		// a fresh temporary data folder lets the notification be set before the menu first starts
		// from that folder.
		string folder = Directory.CreateTempSubdirectory("game-test-").FullName;
		GameHost.Fresh(folder);
		// a reminder with the menu's tag, due a minute ago, makes this launch count as one opened
		// from the reminder, as the bonus below shows.
		PluginAgent.Instance.setNotification("", "", DateTime.Now.AddMinutes(-1), "ah_Not", 1);
		GameHost.StartToMainMenu(folder);

		// the bonus is the gold above the starting 1000 and must fall between 800 and 1499. For
		// example, 2100 gold means a bonus of 1100, formatted into the info text and saved as
		// GOLD=2100.
		int bonus = Player.getInventory().getItemAmount(ItemID.GOLD) - 1000;
		Assert.InRange(bonus, 800, 1499);
		Assert.Equal(string.Format(StringTable.getString(56), bonus).ToUpper(), ((PopUpConfirmation)pop(Pop.POP_INFORMATION)).m_messageText.text);
		Assert.Contains("GOLD=" + (1000 + bonus), PlayerPrefs.GetString(PlayerInventory.PREFS_KEY));

		// the lucky pop-in-pop shows the same bonus with group separators and stays up after the
		// info pop's OK.
		LuckyPopInPop popInPop = GameSystem.getInstance().m_popInPop;
		Assert.Equal(bonus.ToString("N0"), popInPop.m_contentWithText.m_textMesh.text);
		GameHost.Tap("InfoOk");
		Assert.True(popInPop.gameObject.activeSelf);
	}
}
