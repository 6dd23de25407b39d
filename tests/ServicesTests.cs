/*
 * covers the services reached from the menu. These are the more games page, Play Games sign in,
 * scores, achievements and cloud saves through GameAgent, the sign in attempt cap kept in
 * PlayerPrefs, and the banner and interstitial ads. Tests switch the network reachability and
 * platform on EngineHost to reach the offline and non-Android paths. They read the input manager's
 * private input flag by reflection to see when input is locked during a full screen page or ad.
 */
using System.IO;
using System.Reflection;
using ChartboostSDK;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class ServicesTests
{
	/// <summary>
	/// the PlayerPrefs key counting sign in attempts, which the tests both read and preset.
	/// </summary>
	const string ATTEMPTS = "GplaySignInAttemptCount";

	/// <summary>
	/// reads the private m_inputEnable field by name, so renaming that field breaks every check of
	/// input here.
	/// </summary>
	static bool inputOn()
	{
		return (bool)typeof(InputManager).GetField("m_inputEnable", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameSystem.getInstance().m_inputManager);
	}

	/// <summary>
	/// the recorded dialog text, with the message given by string id and the label from string 49.
	/// </summary>
	static string dialog(string title, int message)
	{
		return title + " | " + StringTable.getString(message) + " | " + StringTable.getString(49);
	}

	[Fact]
	public void MoreGamesNeedsANetworkThenShowsThePageUnderTheMaskWithInputOffUntilItCloses()
	{
		GameHost.StartToMainMenu();
		int pages = 0;
		Chartboost.didDisplayMoreApps += location => pages++;
		// offline, the tap gives only the no-network dialog, and it neither masks the screen nor
		// locks input.
		EngineHost.Network = NetworkReachability.NotReachable;
		GameHost.Tap("MoreGamesButton");
		EngineHost.RunFor(1.5f);
		Assert.Equal(new[] { dialog(StringTable.getString(47), 53) }, AndroidDevice.Dialogs);
		Assert.False(PopUpManager.Instance.m_mask.activeSelf);
		Assert.True(inputOn());

		// online, the tap masks the screen at once, sets the loading message to string 89 in upper
		// case and locks input. After a second the page has been displayed once, and input stays
		// off until it comes back within 8 seconds, when the mask is off too. Ten more seconds
		// bring no further dialog.
		EngineHost.Network = NetworkReachability.ReachableViaLocalAreaNetwork;
		GameHost.Tap("MoreGamesButton");
		Assert.True(PopUpManager.Instance.m_mask.activeSelf);
		// m_shownMessage is private and is read by reflection, while the visible text only has to
		// start with it.
		Assert.Equal(StringTable.getString(89).ToUpper(), typeof(MaskLoadingText).GetField("m_shownMessage", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(PopUpManager.Instance.m_loadingText));
		Assert.False(inputOn());
		EngineHost.RunFor(1f);
		Assert.True(PopUpManager.Instance.m_loadingText.gameObject.activeInHierarchy);
		Assert.StartsWith(StringTable.getString(89).ToUpper(), PopUpManager.Instance.m_loadingText.m_text.text);
		Assert.Equal(1, pages);
		Assert.False(inputOn());
		Assert.True(EngineHost.RunUntil(inputOn, 8f));
		Assert.False(PopUpManager.Instance.m_mask.activeSelf);
		EngineHost.RunFor(10f);
		Assert.Single(AndroidDevice.Dialogs);
	}

	[Fact]
	public void PlayGamesSignsInSubmitsSavesLoadsShowsUiAfterSigningInAndLogsOut()
	{
		GameHost.Fresh();
		GameAgent agent = GameAgent.Instance;
		// the fourth argument is the sign in attempt cap, as the cap test shows with 2.
		agent.setupClient(true, false, true, 3, true, true);
		bool login = false;
		agent.m_loginCallback += success => login = success;
		// a successful connect sets the attempt count to 0 and reports the local player's name.
		agent.connect();
		EngineHost.RunFor(0.5f);
		Assert.True(login);
		Assert.Equal(0, PlayerPrefs.GetInt(ATTEMPTS));
		Assert.Equal("Local Player", agent.getAccountName());
		Assert.True(agent.isSameAccount());

		// answers collects every score, achievement and cloud callback in the order they arrive,
		// and is compared whole, so an extra, missing or reordered callback fails the test.
		string answers = "";
		agent.m_scoreCallback += (ok, id, score) => answers += "score " + ok + " " + id + " " + score + ";";
		agent.m_achievementCallback += (ok, id) => answers += "achievement " + ok + " " + id + ";";
		agent.m_onCloudReturn += (ok, key, data) => answers += "cloud " + ok + " " + key + " " + data + ";";
		agent.submitScore("board", 1234);
		agent.submitAchievement("first");
		agent.submitIncrementAchievement("steps", 0.9f);
		agent.submitIncrementAchievement("steps", 2.5f);
		agent.saveCloudData(1, "gold=5");
		EngineHost.RunFor(1f);
		agent.loadCloudData(1);
		EngineHost.RunFor(1f);
		agent.loadLegacyCloudData(1);
		EngineHost.RunFor(1f);
		agent.saveCloudData(2, "gold=6");
		EngineHost.RunFor(1f);
		agent.loadLegacyCloudData(1);
		agent.loadLegacyCloudData(2);
		EngineHost.RunFor(1f);
		Assert.Equal("score True board 1234;achievement True first;achievement True steps;cloud True 1 gold=5;cloud True 1 gold=5;cloud True 1 gold=5;cloud True 2 gold=6;", answers);

		// logging out keeps the count at 0 and clears the account name.
		agent.logout();
		Assert.Equal(0, PlayerPrefs.GetInt(ATTEMPTS));
		Assert.Equal("", agent.getAccountName());
		// console output is captured and put back in finally, so a failure does not leave it
		// redirected. Each UI request made while logged out still ends with the UI shown and the
		// local user authenticated.
		TextWriter stdout = System.Console.Out;
		StringWriter shown = new StringWriter();
		System.Console.SetOut(shown);
		try
		{
			agent.showLeaderBoardUI("board");
			EngineHost.RunFor(0.5f);
			agent.logout();
			agent.showAchievementUI();
			EngineHost.RunFor(0.5f);
		}
		finally
		{
			System.Console.SetOut(stdout);
		}
		Assert.Contains("showing leaderboard board", shown.ToString());
		Assert.Contains("showing achievements", shown.ToString());
		Assert.True(Social.localUser.authenticated);
	}

	[Fact]
	public void SignInAttemptsStopAtTheCapUntilAForcedConnectAndAreNeverMadeOffAndroid()
	{
		GameHost.Fresh();
		GameAgent agent = GameAgent.Instance;
		// registers a callback that records the login result, connects, runs half a second and
		// returns the attempt count and the result, or "none" when no callback came.
		string connect(bool force)
		{
			string answer = "none";
			agent.m_loginCallback += success => answer = success.ToString();
			agent.connect(force);
			EngineHost.RunFor(0.5f);
			return PlayerPrefs.GetInt(ATTEMPTS) + " " + answer;
		}
		// with a cap of 2 and no network, two attempts fail and are counted, and a third is not
		// made. A forced connect resets the count to 0 and fails. Once online, a normal connect
		// succeeds with the count still at 0.
		agent.setupClient(true, false, true, 2, false, false);
		EngineHost.Network = NetworkReachability.NotReachable;
		Assert.Equal("1 False", connect(false));
		Assert.Equal("2 False", connect(false));
		Assert.Equal("2 none", connect(false));
		Assert.Equal("0 False", connect(true));
		EngineHost.Network = NetworkReachability.ReachableViaLocalAreaNetwork;
		Assert.Equal("0 True", connect(false));

		// on Windows even a forced connect makes no attempt, the key is not written, and a cloud
		// load leaves the account name empty.
		GameHost.Fresh();
		EngineHost.Platform = RuntimePlatform.WindowsPlayer;
		agent = GameAgent.Instance;
		agent.setupClient(true, false, true, 2, false, false);
		Assert.Equal("0 none", connect(true));
		Assert.False(PlayerPrefs.HasKey(ATTEMPTS));
		agent.loadCloudData(0);
		Assert.Equal("", agent.getAccountName());
	}

	[Fact]
	public void ThePlayGamesPopSignsInAfterTheAttemptsAreUsedUpSoTheNextSaveReachesTheCloudSlot()
	{
		// the count is preset to 3 before start, and the menu starts with m_isLoggin false.
		string folder = Directory.CreateTempSubdirectory("game-test-").FullName;
		GameHost.Fresh(folder);
		PlayerPrefs.SetInt(ATTEMPTS, 3);
		PlayerPrefs.Save();
		GameHost.StartToMainMenu(folder);
		Assert.False(PlayerSaveSystem.getInstance().m_isLoggin);

		// signing in from the Play Games pop works past the used-up attempts. A save made
		// afterwards reaches cloud slot 0, holding the inventory prefs entry as key=value.
		GameHost.Tap("GPlayButton");
		GameHost.Tap("GPlaySignIn");
		EngineHost.RunFor(1f);
		Assert.True(PlayerSaveSystem.getInstance().m_isLoggin);
		PlayerSystem.getInstance().getInventory().addItemAmount(ItemID.GOLD, 77);
		PlayerSaveSystem.getInstance().Save();
		EngineHost.RunFor(1f);
		string cloud = null;
		GameAgent.Instance.m_onCloudReturn += (ok, key, data) => cloud = data;
		GameAgent.Instance.loadCloudData(0);
		EngineHost.RunFor(1f);
		Assert.Contains(PlayerInventory.PREFS_KEY + "=" + PlayerPrefs.GetString(PlayerInventory.PREFS_KEY), cloud);

		// signing out clears m_isLoggin and the sign in button is found again.
		GameHost.Tap("GPlaySignOut");
		Assert.False(PlayerSaveSystem.getInstance().m_isLoggin);
		Assert.NotNull(GameObject.Find("GPlaySignIn"));
	}

	[Fact]
	public void AdsShowTheBannerAfterTheFirstGamesAChartboostInterstitialBeforeAdMobAndStopForAServiceBuyer()
	{
		GameHost.StartToMainMenu();
		// no banner at start. After two games are added, initAdvertisement shows it within a
		// second.
		Assert.False(BannerView.IsShowing);
		PlayerSystem.getInstance().getMetaData().addIntoAchievement(GlobalDefination.AchievementType.GAMECOUNT, "", 2);
		GameSystem.initAdvertisement();
		EngineHost.RunFor(1f);
		Assert.True(BannerView.IsShowing);

		// the first interstitial period locks input but shows no AdMob interstitial. The second
		// shows one, and input comes back within five seconds.
		GameSystem.startAdvertisementInterstitialPeriod(false);
		Assert.False(inputOn());
		Assert.Equal(0, InterstitialAd.InterstitialsShown);
		GameSystem.startAdvertisementInterstitialPeriod(false);
		Assert.Equal(1, InterstitialAd.InterstitialsShown);
		Assert.True(EngineHost.RunUntil(inputOn, 5f));

		// buying a service, here the gold booster, stops the banner.
		PlayerSystem.getInstance().onBuyServicesDone(ShopId.ITEM_GOLDBOOST);
		Assert.False(BannerView.IsShowing);
	}

	/// <summary>
	/// each row gives the game count, the fast pace game count, whether the period is for fast
	/// pace, and a service the player has. None of the rows brings an interstitial. The banner
	/// shows only with more than one game and no service, which here is the second row.
	/// </summary>
	[Theory]
	[InlineData(1, 5, false, "")]
	[InlineData(5, 1, true, "")]
	[InlineData(5, 5, false, "adsFree")]
	[InlineData(5, 5, false, "ITEM_GOLDBOOST")]
	[InlineData(5, 5, false, "ITEM_ENERGYAMP")]
	[InlineData(5, 5, false, "ITEM_MAGNET")]
	public void NoInterstitialAndNoBannerInTheFirstGamesOrForAPlayerWithAService(int games, int fastPaceGames, bool fastPace, string service)
	{
		GameHost.StartToMainMenu();
		PlayerSystem.getInstance().getMetaData().addIntoAchievement(GlobalDefination.AchievementType.GAMECOUNT, "", games);
		PlayerSystem.getInstance().getMetaData().addIntoAchievement(GlobalDefination.AchievementType.FP_GAMECOUNT, "", fastPaceGames);
		// "adsFree" sets its own flag, and any other name is parsed to a ShopId and turned on as a
		// service.
		if(service == "adsFree")
			PlayerSystem.getInstance().getSetting().isAdsFreeVersion = true;
		else if(service != "")
			PlayerSystem.getInstance().getSetting().setServiceOn(System.Enum.Parse<ShopId>(service));
		GameSystem.initAdvertisement();
		GameSystem.startAdvertisementInterstitialPeriod(fastPace);
		EngineHost.RunFor(1f);
		Assert.True(inputOn());
		Assert.Equal(0, InterstitialAd.InterstitialsShown);
		Assert.Equal(games > 1 && service == "", BannerView.IsShowing);
	}
}
