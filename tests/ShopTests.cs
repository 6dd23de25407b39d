/*
 * checks the shop: catalogue prices, names, textures and per-game buy limits, saved limits read
 * back, gold buys and the lucky pack from the store pop, and store prices written into the cash
 * entries. The internal helpers are shared with the purchase tests. startWith saves a player set
 * up by the caller and starts again from that save. openStore slides to the modes and opens the
 * store, buy taps an entry twice, and amount reads an inventory count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// the limits a new game starts with, in the order getGameShopLimitStr writes them.
	/// </summary>
	const string NEW_GAME_LIMITS = "ITEM_1:5,ITEM_2:5,ITEM_3:10,ITEM_4:10,ITEM_5:10,ITEM_6:10,ITEM_LUCKYPACK:10";
	/// <summary>
	/// the six power items a lucky pack draws from, listed in id order so that a sorted list of
	/// pack items compares equal to it.
	/// </summary>
	static readonly ItemID[] POWER_ITEMS = { ItemID.FRUIT, ItemID.FORK, ItemID.SHUFFLE, ItemID.K_BUG, ItemID.G_PLANT, ItemID.CONVERTER };

	// a start to the main menu of a player who finished the basic tutorial (so the store opens) and whatever setup adds
	internal static void startWith(Action<PlayerSystem> setup, RuntimePlatform platform = RuntimePlatform.Android)
	{
		// the first fresh start builds and saves the player. The second starts again from the same
		// data folder, so each test meets that player as loaded from its save, on the platform
		// given.
		GameHost.Fresh();
		PlayerSystem.getInstance().getSetting().isBasicTutorialDone = true;
		setup(PlayerSystem.getInstance());
		PlayerSaveSystem.getInstance().Save();
		GameHost.Fresh(EngineHost.DataFolder);
		EngineHost.Platform = platform;
		GameHost.RunStartToMainMenu();
	}

	internal static void openStore()
	{
		GameHost.Tap("PlayButton");
		EngineHost.RunFor(1.5f);
		GameHost.Tap("StoreButton");
	}

	internal static void buy(string entry)
	{
		GameHost.Tap(entry);
		GameHost.Tap(entry);
	}

	internal static int amount(ItemID id)
	{
		return PlayerSystem.getInstance().getInventory().getItemAmount(id);
	}

	[Fact]
	public void CatalogueGivesPricesTexturesNamesLimitsLuckyPacksAndTheInventoryCheck()
	{
		GameHost.StartToMainMenu();
		ShopSystem shop = ShopSystem.getInstance();
		// gold packs are priced in dollars and items in gold with group separators. The GOLD_1
		// texture changes once the gold booster is on.
		Assert.Equal("$0.99", shop.getShopItemPriceById(ShopId.GOLD_1));
		Assert.Equal(3000.ToString("N0"), shop.getShopItemPriceById(ShopId.ITEM_1));
		Assert.Equal(StringTable.getString(40), shop.getShopItemNameById(ShopId.ITEM_1));
		Assert.Equal("iap_gold_01", shop.getShopItemTextureById(ShopId.GOLD_1));
		PlayerSystem.getInstance().getSetting().setServiceOn(ShopId.ITEM_GOLDBOOST);
		Assert.Equal("iap_goldboost_01", shop.getShopItemTextureById(ShopId.GOLD_1));
		Assert.Equal("iap_item_fruit", shop.getShopItemTextureById(ShopId.ITEM_1));

		// newGameSetShop sets the new game limits. Six buys of ITEM_1 against a limit of 5 leave
		// it at 0 and reached, not below zero.
		shop.newGameSetShop();
		for(int i = 0; i < 6; i++)
			shop.onBuyShopItemSuccess(ShopId.ITEM_1);
		int limit;
		Assert.True(shop.checkIsShopItemLimitReach(ShopId.ITEM_1, out limit));
		Assert.Equal(0, limit);
		Assert.False(shop.checkIsShopItemLimitReach(ShopId.ITEM_2, out limit));
		Assert.Equal(5, limit);
		Assert.Equal(NEW_GAME_LIMITS.Replace("ITEM_1:5", "ITEM_1:0"), shop.getGameShopLimitStr());

		// asking for as many packs as there are gives each power item once.
		Assert.Equal(POWER_ITEMS, shop.getRandomLuckyPacks(shop.getLuckyPacksLength()).Select(p => p.m_itemId).OrderBy(id => id));

		// adding 25 fruit makes an ITEM_1 buy reach the inventory limit but not a lucky pack,
		// which reaches it after 2 more. The magnet service is not limited this way.
		Assert.False(shop.checkInventoryReachLimitAfterBuy(ShopId.ITEM_1));
		PlayerSystem.getInstance().getInventory().addItemAmount(ItemID.FRUIT, 25);
		Assert.True(shop.checkInventoryReachLimitAfterBuy(ShopId.ITEM_1));
		Assert.False(shop.checkInventoryReachLimitAfterBuy(ShopId.ITEM_LUCKYPACK));
		PlayerSystem.getInstance().getInventory().addItemAmount(ItemID.FRUIT, 2);
		Assert.True(shop.checkInventoryReachLimitAfterBuy(ShopId.ITEM_LUCKYPACK));
		Assert.False(shop.checkInventoryReachLimitAfterBuy(ShopId.ITEM_MAGNET));
	}

	/// <summary>
	/// each row gives a saved limit text and whether it is valid. A non-number, an unknown id or an
	/// entry without a count makes the whole text invalid, and the limits fall back to the new game
	/// values.
	/// </summary>
	[Theory]
	[InlineData("ITEM_1:0,ITEM_2:5,ITEM_3:9,ITEM_4:10,ITEM_5:10,ITEM_6:10,ITEM_LUCKYPACK:1", true)]
	[InlineData("ITEM_1:0,ITEM_2:x", false)]
	[InlineData("ITEM_1:0,BONUS_9:1", false)]
	[InlineData("ITEM_1", false)]
	public void SavedGameShopLimitsAreReadBackAndACorruptTextResetsThem(string saved, bool valid)
	{
		GameHost.Fresh();
		// the save is written straight into the game data prefs before the player singleton is
		// created, so the player reads it on creation.
		PlayerSystem.writeFields(PlayerGameData.PREFS_KEY, new Dictionary<string, string> { { "hasSaveGame", "1" }, { "shopLimit", saved } });
		PlayerSystem.getInstance();

		int limit;
		// the valid row saves ITEM_1 at 0, so the limit shows as reached only when the text was
		// read back.
		Assert.Equal(valid, ShopSystem.getInstance().checkIsShopItemLimitReach(ShopId.ITEM_1, out limit));
		Assert.Equal(valid ? saved : NEW_GAME_LIMITS, ShopSystem.getInstance().getGameShopLimitStr());
	}

	[Fact]
	public void GoldBuyFromTheStorePaysAddsTheItemsCountsTheLimitAndSaves()
	{
		// in a new game ITEM_3 costs 800 of the starting 1000 gold, leaving 200 and six shuffles.
		// Its limit goes from 10 to 9, and both changes are saved.
		startWith(p => p.getGameData().newGame());
		openStore();
		buy("Store_ITEM_3");

		Assert.Equal(200, amount(ItemID.GOLD));
		Assert.Equal(6, amount(ItemID.SHUFFLE));
		Assert.Equal("9", GameObject.Find("Store_ITEM_3_Limit").GetComponent<TextMesh>().text);
		Assert.Contains("SHUFFLE=6", PlayerPrefs.GetString(PlayerInventory.PREFS_KEY));
		Assert.Contains("ITEM_3:9", PlayerPrefs.GetString(PlayerGameData.PREFS_KEY));
	}

	[Fact]
	public void StoreShowsALuckyPackRefusesTooLittleGoldAndGivesAFreeItemAfterTheVideo()
	{
		// with 400 extra gold, the lucky pack takes all the gold and raises three power items to 4
		// each. Those three show in the pop-in-pop.
		startWith(p => p.getInventory().addItemAmount(ItemID.GOLD, 400));
		openStore();
		buy("Store_ITEM_LUCKYPACK");

		Assert.Equal(0, amount(ItemID.GOLD));
		Assert.Equal(3, POWER_ITEMS.Count(id => amount(id) == 4));
		LuckyPopInPop popInPop = GameSystem.getInstance().m_popInPop;
		Assert.True(popInPop.gameObject.activeSelf);
		Assert.Equal(3, popInPop.m_contents.Count(c => c.gameObject.activeSelf));

		// with no gold left, ITEM_3 is refused with the string 64 info and the shuffles stay the
		// same. The store is still open after OK.
		int shuffles = amount(ItemID.SHUFFLE);
		buy("Store_ITEM_3");
		Assert.Equal(shuffles, amount(ItemID.SHUFFLE));
		PopUpConfirmation info = (PopUpConfirmation)PopUpManager.Instance.getPopUpByType(GlobalDefination.PopType.POP_INFORMATION);
		Assert.Equal(StringTable.getString(64).ToUpper(), info.m_messageText.text);
		GameHost.Tap("InfoOk");
		Assert.True(GameObject.Find("POP_MENU_STORE").activeInHierarchy);

		// the free ticket is only granted after the video. The count is still 5 right after the
		// buy, becomes 6 within 3 seconds, and the pop-in-pop shows "+ 1".
		GameHost.Tap("StoreTabSpark");
		buy("Store_ITEM_FPTICKET_FREE");
		Assert.Equal(5, amount(ItemID.FP_EXENTRY));
		EngineHost.RunFor(3f);
		Assert.Equal(6, amount(ItemID.FP_EXENTRY));
		Assert.Equal("+ 1", popInPop.m_contentWithText.m_textMesh.text);
	}

	[Fact]
	public void ShopStartWritesTheStorePricesIntoTheCashEntriesAndAnOpenShop()
	{
		// on a fresh first scene the price text starts empty. Within a second it is filled from
		// the store, along with the entry's currency code and amount and the prices of the other
		// entries.
		GameHost.Fresh();
		EngineHost.LoadFirstScene();
		PopUpShop pop = (PopUpShop)PopUpManager.Instance.openPop(GlobalDefination.PopType.POP_SHOP, GlobalDefination.PopInsertType.INSTANCE);
		pop.setShopTabType(GlobalDefination.ShopTabType.GOLD);
		TextMesh price = GameObject.Find("Shop_GOLD_2_Price").GetComponent<TextMesh>();
		Assert.Equal("", price.text);

		EngineHost.RunFor(1f);
		Assert.Equal("$3.99", price.text);
		ShopEntry entry = ShopSystem.getInstance().getShopEntryById(ShopId.GOLD_2);
		Assert.Equal("USD", entry.m_currencyCode);
		Assert.Equal(3.99, entry.m_currencyAmount, 6);
		Assert.Equal("$1.99", ShopSystem.getInstance().getShopItemPriceById(ShopId.ITEM_MAGNET));
	}
}
