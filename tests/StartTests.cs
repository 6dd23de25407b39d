/*
 * Runs the game's start path to the main menu and checks what it leaves behind: the loaded scene,
 * the sign-in and cloud-query flags, the shop price, an ad, the analytics hit and the music. The
 * helper firstStartSaving starts in a new temp folder, adds 4321 gold, saves and returns the
 * folder. The other two tests start again in that folder to check where the gold comes back from:
 * once with the prefs keys deleted, once without sign-in.
 */
using System.IO;
using ChartboostSDK;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartSignsInLoadsTheCloudSlotAndReachesTheMainMenu()
	{
		GameHost.StartToMainMenu();

		Assert.Equal((int)GlobalDefination.Scene.MAIN_MENU, Application.loadedLevel);
		Assert.Equal(GlobalDefination.Scene.MAIN_MENU, GameSystem.CurrentScene);
		Assert.True(PlayerSaveSystem.getInstance().m_isLoggin);
		Assert.True(PlayerSaveSystem.getInstance().m_dataQuery);
		Assert.False(PopUpManager.Instance.m_mask.activeSelf);
		Assert.NotNull(MainMenu.m_instance);
		Assert.Equal("$0.99", ShopSystem.getInstance().getShopItemPriceById(ShopId.GOLD_1));
		Assert.True(Chartboost.hasInterstitial(CBLocation.Default));
		Assert.Contains(GAAgent.Instance.m_analytics.m_hits, h => h.m_kind == "screen" && h.m_fields[0] == "MainMenu");
		Assert.Equal("HIVE_MODE", AudioManager.Instance.CurrentMusic);
	}

	[Fact]
	public void TheNextStartReadsTheCloudSlotEvenWithoutThePrefs()
	{
		int gold;
		string folder = firstStartSaving(out gold);
		// Deleting every player prefs key and the save count leaves the cloud slot as the only
		// place the saved gold can come from.
		foreach(string key in PlayerSystem.PREFS_KEYS)
			PlayerPrefs.DeleteKey(key);
		PlayerPrefs.DeleteKey("HiveSaveCount");
		PlayerPrefs.Save();

		GameHost.StartToMainMenu(folder);

		Assert.True(PlayerSaveSystem.getInstance().m_dataQuery);
		Assert.Equal(gold, PlayerSystem.getInstance().getInventory().getItemAmount(ItemID.GOLD));
	}

	[Theory]
	[InlineData(RuntimePlatform.Android, NetworkReachability.NotReachable)]
	[InlineData(RuntimePlatform.WindowsPlayer, NetworkReachability.ReachableViaLocalAreaNetwork)]
	public void WithoutSignInTheStartLoadsThePrefsAndTheNextSignedInStartKeepsWhatItSaved(RuntimePlatform platform, NetworkReachability network)
	{
		int gold;
		string folder = firstStartSaving(out gold);

		// Platform and network are set after Fresh and before the run so this start sees them:
		// Android with no network, or a Windows player. Either way the assertion below shows the
		// start ends signed out.
		GameHost.Fresh(folder);
		EngineHost.Platform = platform;
		EngineHost.Network = network;
		GameHost.RunStartToMainMenu();

		Assert.False(PlayerSaveSystem.getInstance().m_isLoggin);
		Assert.Equal(gold, PlayerSystem.getInstance().getInventory().getItemAmount(ItemID.GOLD));
		PlayerSystem.getInstance().getInventory().addItemAmount(ItemID.GOLD, 100);
		PlayerSaveSystem.getInstance().Save();

		GameHost.StartToMainMenu(folder);
		Assert.True(PlayerSaveSystem.getInstance().m_dataQuery);
		Assert.Equal(gold + 100, PlayerSystem.getInstance().getInventory().getItemAmount(ItemID.GOLD));
	}

	static string firstStartSaving(out int gold)
	{
		string folder = Directory.CreateTempSubdirectory("game-test-").FullName;
		GameHost.StartToMainMenu(folder);
		PlayerSystem.getInstance().getInventory().addItemAmount(ItemID.GOLD, 4321);
		gold = PlayerSystem.getInstance().getInventory().getItemAmount(ItemID.GOLD);
		PlayerSaveSystem.getInstance().Save();
		// One second of engine time passes after the save before the folder is handed to the
		// callers.
		EngineHost.RunFor(1f);
		return folder;
	}
}
