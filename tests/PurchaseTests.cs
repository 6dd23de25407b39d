/*
 * runs store purchases end to end against a local receipt check server. withServer points
 * IAP_SERVER_URL at that server for the body of a test and restores it afterwards. A purchase is
 * marked paid or owned on the Google billing side and the entry is tapped to buy. The tests then
 * check the gold or service granted, the prefs saved, the dialogs recorded by the device, and the
 * analytics and AppsFlyer events. A SKU that is paid but not accepted by the server comes back as
 * a verification error, and an owned one the server does not accept is not restored.
 */
using System;
using System.Linq;
using GoogleMobileAds.Api;
using Prime31;
using UnityEngine;
using Xunit;

public class PurchaseTests
{
	/// <summary>
	/// the old variable value is kept before the server starts and put back in finally, together
	/// with stopping the server. Without this, a failing assertion inside body would leave later
	/// tests pointing at a stopped server.
	/// </summary>
	static void withServer(Action<ReceiptCheckServer> body)
	{
		string url = Environment.GetEnvironmentVariable("IAP_SERVER_URL");
		ReceiptCheckServer server = new ReceiptCheckServer();
		try
		{
			server.Start();
			Environment.SetEnvironmentVariable("IAP_SERVER_URL", server.Url);
			body(server);
		}
		finally
		{
			Environment.SetEnvironmentVariable("IAP_SERVER_URL", url);
			server.Stop();
		}
	}

	/// <summary>
	/// the billing SKU of a shop entry, which the server and the billing side are both keyed by.
	/// </summary>
	static string sku(ShopId id)
	{
		return ShopSystem.getInstance().getShopEntryById(id).Indentifier;
	}

	/// <summary>
	/// the text a device dialog is recorded as: title, message and the label from string 49, joined
	/// by " | ".
	/// </summary>
	static string dialog(string title, string message)
	{
		return title + " | " + message + " | " + StringTable.getString(49);
	}

	// the dialog shown after count others, once the player has answered it
	static string nextDialog(int count)
	{
		// waits up to 10 seconds for the dialog at index count, counted from zero, then 0.6
		// seconds more before reading it. The assert fails the test if the dialog never comes.
		Assert.True(EngineHost.RunUntil(() => AndroidDevice.Dialogs.Count > count, 10f));
		EngineHost.RunFor(0.6f);
		return AndroidDevice.Dialogs[count];
	}

	/// <summary>
	/// true once gold is exactly that amount within 10 seconds, false on a timeout.
	/// </summary>
	static bool runUntilGold(int gold)
	{
		return EngineHost.RunUntil(() => ShopTests.amount(ItemID.GOLD) == gold, 10f);
	}

	[Fact]
	public void PaidGoldIsCheckedConsumedAndAddedWithTheGoldBoosterBonus()
	{
		withServer(server => {
			// with the gold booster on, GOLD_1 adds 7500 to the starting 1000. Without it, the
			// analytics test sees 6000, that is 5000 added.
			ShopTests.startWith(p => p.getSetting().setServiceOn(ShopId.ITEM_GOLDBOOST));
			server.Accept(sku(ShopId.GOLD_1));
			GoogleIAB.markPaid(sku(ShopId.GOLD_1));
			ShopTests.openStore();
			GameHost.Tap("StoreTabGold");
			ShopTests.buy("Store_GOLD_1");

			Assert.True(runUntilGold(1000 + 7500));
			// the grant is already saved to prefs by the time the gold is seen.
			Assert.Contains("GOLD=8500", PlayerPrefs.GetString(PlayerInventory.PREFS_KEY));
			// a later restore shows string 318 with no title, and the consumed gold is not granted
			// a second time.
			GameHost.Tap("StoreRestore");
			Assert.Equal(dialog("", StringTable.getString(318)), nextDialog(0));
			Assert.Equal(8500, ShopTests.amount(ItemID.GOLD));
		});
	}

	[Fact]
	public void PaidServiceTurnsItsSettingOnAndStopsTheBanner()
	{
		withServer(server => {
			// two played games make the banner show at start.
			ShopTests.startWith(p => p.getMetaData().addIntoAchievement(GlobalDefination.AchievementType.GAMECOUNT, "", 2));
			Assert.True(BannerView.IsShowing);
			GameHost.Tap("InfoOk"); // the fast pace unlock note a played game brings
			server.Accept(sku(ShopId.ITEM_MAGNET));
			GoogleIAB.markPaid(sku(ShopId.ITEM_MAGNET));
			ShopTests.openStore();
			ShopTests.buy("Store_ITEM_MAGNET");

			// a bought service turns its setting on, is saved as magnet=1, stops the banner and
			// shows the entry's bought object.
			Assert.True(EngineHost.RunUntil(() => PlayerSystem.getInstance().getSetting().isMagnetOn, 10f));
			Assert.False(BannerView.IsShowing);
			Assert.Contains("magnet=1", PlayerPrefs.GetString(PlayerSetting.PREFS_KEY));
			Assert.True(GameObject.Find("Store_ITEM_MAGNET_Bought").activeInHierarchy);
		});
	}

	[Fact]
	public void StoreErrorsBecomeDialogsAndTheMaskGoesBackBehindThePops()
	{
		withServer(server => {
			ShopTests.startWith(p => { });
			ShopTests.openStore();
			GameHost.Tap("StoreTabGold");
			// the mask position is taken before any error so that it can be checked to be back
			// there, and fully transparent, once the first error dialog is up.
			GameObject mask = PopUpManager.Instance.m_mask;
			Vector3 behind = mask.transform.position;
			// GOLD_2 is paid but never accepted by the server, and GOLD_1 is not paid at all.
			GoogleIAB.markPaid(sku(ShopId.GOLD_2));

			ShopTests.buy("Store_GOLD_1");
			// an unpaid buy reports "not paid" under the string 47 title.
			Assert.Equal(dialog(StringTable.getString(47), "not paid"), nextDialog(0));
			Assert.Equal(behind, mask.transform.position);
			Assert.Equal(0f, mask.GetComponent<Renderer>().material.color.a);
			ShopTests.buy("Store_GOLD_2");
			// the paid but unaccepted GOLD_2 fails verification.
			Assert.Equal(dialog(StringTable.getString(47), IAPSetting.VERIFICATION_ERROR_MSG), nextDialog(1));
			// with no network, a buy and a restore each show string 53 without adding any gold, so
			// gold stays at the starting 1000.
			EngineHost.Network = NetworkReachability.NotReachable;
			ShopTests.buy("Store_GOLD_3");
			Assert.Equal(dialog(StringTable.getString(47), StringTable.getString(53)), nextDialog(2));
			GameHost.Tap("StoreRestore");
			Assert.Equal(dialog(StringTable.getString(47), StringTable.getString(53)), nextDialog(3));
			Assert.Equal(1000, ShopTests.amount(ItemID.GOLD));
		});

		// after the server is gone, on a fresh start with just the first scene loaded, a purchase
		// started through ShopSystem shows string 48.
		GameHost.Fresh();
		EngineHost.LoadFirstScene();
		ShopSystem.getInstance().triggerInAppPurchase(ShopId.GOLD_1, null);
		Assert.Equal(dialog(StringTable.getString(47), StringTable.getString(48)), nextDialog(0));
	}

	[Fact]
	public void RestoreGrantsTheOwnedPurchasesTheServerAccepts()
	{
		withServer(server => {
			ShopTests.startWith(p => { });
			server.Accept(sku(ShopId.ITEM_MAGNET));
			GoogleIAB.markOwned(sku(ShopId.ITEM_MAGNET));
			GoogleIAB.markOwned(sku(ShopId.ITEM_GOLDBOOST));
			ShopTests.openStore();
			// the restore is tapped once, then requested again through IAPAgent with a callback
			// that keeps the SKUs it returns.
			EngineHost.Tap(GameObject.Find("StoreRestore"));
			string[] again = null;
			IAPAgent.Instance.restorePurchases((code, error, ids) => again = ids.ToArray());

			// only the accepted magnet is granted and returned. The owned gold booster is not
			// accepted, so it stays off, and a restore sends no transaction hit.
			Assert.Equal(dialog("", StringTable.getString(52)), nextDialog(0));
			Assert.Equal(new[] { sku(ShopId.ITEM_MAGNET) }, again);
			Assert.True(PlayerSystem.getInstance().getSetting().isMagnetOn);
			Assert.False(PlayerSystem.getInstance().getSetting().isGoldBoosterOn());
			Assert.DoesNotContain(GAAgent.Instance.m_analytics.m_hits, h => h.m_kind == "transaction");
		});
	}

	[Theory]
	[InlineData(RuntimePlatform.Android)]
	[InlineData(RuntimePlatform.WindowsPlayer)]
	public void ScreensEventsAndSalesReachAnalyticsAndAttributionOnAndroidOnly(RuntimePlatform platform)
	{
		// the platform is set at start. On Windows, no analytics hit and no AppsFlyer event are
		// recorded. On Android, the menu screen hit, one transaction with a GPA. order id and its
		// item line, and one af_purchase of 0.99 USD are recorded.
		withServer(server => {
			ShopTests.startWith(p => { }, platform);
			server.Accept(sku(ShopId.GOLD_1));
			GoogleIAB.markPaid(sku(ShopId.GOLD_1));
			ShopTests.openStore();
			GameHost.Tap("StoreTabGold");
			ShopTests.buy("Store_GOLD_1");
			Assert.True(runUntilGold(6000));

			string[] hits = GAAgent.Instance.m_analytics.m_hits.Select(h => h.ToString()).ToArray();
			if(platform != RuntimePlatform.Android)
			{
				Assert.Empty(hits);
				Assert.Empty(AppsFlyer.TrackedEvents);
				return;
			}
			Assert.Contains("screen: MainMenu", hits);
			// the order id is the second space-separated word of the transaction hit, so
			// "transaction: GPA.x | ..." gives "GPA.x".
			string order = hits.Single(h => h.StartsWith("transaction: ")).Split(' ')[1];
			Assert.StartsWith("GPA.", order);
			Assert.Contains("transaction: " + order + " | GooglePlay | 0.99 | 0 | 0 | USD", hits);
			Assert.Contains("item: " + order + " | GOLD_1 | " + sku(ShopId.GOLD_1) + " | PRODUCT | 0.99 | 1 | USD", hits);
			Assert.Equal("af_purchase", AppsFlyer.TrackedEvents.Single().Key);
			// the revenue is compared with 0.99 formatted in the current culture.
			Assert.Equal(0.99.ToString(), AppsFlyer.TrackedEvents.Single().Value["af_revenue"]);
			Assert.Equal("USD", AppsFlyer.TrackedEvents.Single().Value["af_currency"]);
		});
	}
}
