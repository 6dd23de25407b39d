/*
 * Drives the golden-alien fairy offer and the screenshot share from a fresh start at the main
 * menu, tapping objects by name through GameHost and advancing time with EngineHost. The fairy
 * tests read what the pop-up rolled, then check the inventory reloaded from storage, the "hFairy"
 * pref holding the cooldown's end in UTC ticks, and the analytics hit. The share test checks the
 * captured texture, the PNG written under the data folder's facebook folder, the dialog shown, the
 * gold given and the scene reached.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FairyAndShareTests
{
	/// <summary>
	/// 900 seconds, fifteen minutes, in ticks, to compare with the tick count the game stores under
	/// "hFairy".
	/// </summary>
	static readonly long COOLDOWN = TimeSpan.FromSeconds(900).Ticks;

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void FairyOffersARolledRewardThatAVideoEarnsAndThenRestsFifteenMinutes(bool watch)
	{
		GameHost.StartToMainMenu();
		// One counted game is needed for the fairy to appear; the zero-games row of the next test
		// leaves it hidden.
		PlayerSystem.getInstance().getMetaData().addIntoAchievement(GlobalDefination.AchievementType.GAMECOUNT, "", 1);
		GameHost.Tap("PlayButton");
		GameObject fairy = GameObject.Find("FairyButton");
		GameHost.Tap("FairyButton");
		PopUpFairy pop = (PopUpFairy)PopUpManager.Instance.getPopUpByType(GlobalDefination.PopType.POP_FAIRY);
		bool gold = pop.m_goldIcon.activeSelf;
		// AllowThousands lets an amount shown with group separators, such as "1,000", parse; the
		// result must be one of the reward table's values for the rolled kind.
		int amount = int.Parse(pop.m_amountText.text, NumberStyles.AllowThousands);
		Assert.Contains(amount, gold ? GlobalDefination.FAIRY_GOLD_REWARDS : GlobalDefination.FAIRY_FPTICKET_REWARDS);
		ItemID item = gold ? ItemID.GOLD : ItemID.FP_EXENTRY;
		int before = PlayerSystem.getInstance().getInventory().getItemAmount(item);
		// Taken before the tap, so the cooldown end saved by the tap must lie between this and the
		// same sum read afterwards.
		long earliest = DateTime.UtcNow.Ticks + COOLDOWN;

		GameHost.Tap(watch ? "FairyWatch" : "FairyNo");
		if(watch)
		{
			// Watching hides the fairy button at once and the claim is tapped after 3.5 s;
			// declining leaves the button up until the 1.5 s run below.
			Assert.False(fairy.activeSelf);
			EngineHost.RunFor(3.5f);
			GameHost.Tap("FairyClaim");
			Assert.True(GameSystem.getInstance().m_popInPop.gameObject.activeSelf);
		}
		else
		{
			Assert.True(fairy.activeSelf);
			EngineHost.RunFor(1.5f);
		}
		Assert.False(fairy.activeSelf);
		Assert.Null(PopUpManager.Instance.getPopUpByType(GlobalDefination.PopType.POP_FAIRY));
		// A new inventory loaded from storage shows the reward was saved, not only held in memory;
		// declining must leave the count unchanged.
		PlayerInventory saved = new PlayerInventory();
		saved.load();
		Assert.Equal(before + (watch ? amount : 0), saved.getItemAmount(item));
		Assert.InRange(long.Parse(PlayerPrefs.GetString("hFairy")), earliest, DateTime.UtcNow.Ticks + COOLDOWN);
		// The hit joins the answer, the reward kind's prefix directly followed by the amount, and
		// 1, each separated by " | ".
		Assert.Contains("event: Golden_Alien | " + (watch ? "Yes" : "No") + " | " + (gold ? "GOLD_" : "FPTicket_") + amount + " | 1", GAAgent.Instance.m_analytics.m_hits.Select(h => h.ToString()));
	}

	[Theory]
	[InlineData(false, 1, 0, false)]
	[InlineData(true, 0, 0, false)]
	[InlineData(true, 1, 600, false)]
	[InlineData(true, 1, -1, true)]
	public void FairyShowsOnlyWithAVideoReadyAGamePlayedAndTheCooldownOver(bool online, int games, int cooldownLeft, bool shown)
	{
		GameHost.StartToMainMenu();
		EngineHost.Network = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		PlayerSystem.getInstance().getMetaData().addIntoAchievement(GlobalDefination.AchievementType.GAMECOUNT, "", games);
		// Zero writes no pref. 600 puts the cooldown end ten minutes ahead, which hides the fairy.
		// -1 puts it one second past, which, with the network up and a game played, lets it show.
		if(cooldownLeft != 0)
			PlayerPrefs.SetString("hFairy", DateTime.UtcNow.AddSeconds(cooldownLeft).Ticks.ToString());
		GameHost.Tap("PlayButton");
		Assert.Equal(shown, GameObject.Find("FairyButton") != null);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ScreenshotWaitsForThePopsThenPostsA480WidePngForGoldAndTheCollection(bool online)
	{
		GameHost.StartToMainMenu();
		EngineHost.Network = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		int gold = PlayerSystem.getInstance().getInventory().getItemAmount(ItemID.GOLD);
		string posted = Path.Combine(EngineHost.DataFolder, "facebook");
		PopUpManager.Instance.openPop(GlobalDefination.PopType.POP_INFORMATION);
		GameSystem.readyToTakeScreenShot();
		// The information pop-up is still open, so after a second no screenshot exists; closing it
		// lets the capture run.
		EngineHost.RunFor(1f);
		Assert.Null(GameSystem.ScreenShot);
		GameHost.Tap("InfoOk");
		EngineHost.RunFor(2f);
		Assert.Equal(new[] { 480, 853 }, new[] { GameSystem.ScreenShot.width, GameSystem.ScreenShot.height });
		if(online)
		{
			byte[] png = File.ReadAllBytes(Directory.GetFiles(posted, "*.png").Single());
			// A PNG starts with an 8-byte signature and the first chunk's 4-byte length, so bytes
			// 12 to 15 hold the type IHDR and 16 to 23 the width and height as big-endian 32-bit
			// numbers.
			Assert.Equal("IHDR 480x853", System.Text.Encoding.ASCII.GetString(png, 12, 4) + " " + bigEndian(png, 16) + "x" + bigEndian(png, 20));
			// One dialog, joined as title, message and button: an empty title, string 54 formatted
			// with the 300 gold given, and string 49.
			Assert.Equal(new[] { " | " + string.Format(StringTable.getString(54), 300) + " | " + StringTable.getString(49) }, AndroidDevice.Dialogs);
			Assert.Equal(gold + 300, PlayerSystem.getInstance().getInventory().getItemAmount(ItemID.GOLD));
			Assert.True(EngineHost.RunUntil(() => Application.loadedLevel == (int)GlobalDefination.Scene.ALIENS_COLLECTION, 5f));
		}
		else
		{
			// Offline nothing is posted and the folder is never made; three more seconds later
			// gold is unchanged and the main menu stays loaded.
			Assert.False(Directory.Exists(posted));
			Assert.Equal(new[] { StringTable.getString(47) + " | " + StringTable.getString(128) + " | " + StringTable.getString(49) }, AndroidDevice.Dialogs);
			EngineHost.RunFor(3f);
			Assert.Equal(gold, PlayerSystem.getInstance().getInventory().getItemAmount(ItemID.GOLD));
			Assert.Equal((int)GlobalDefination.Scene.MAIN_MENU, Application.loadedLevel);
		}
	}

	/// <summary>
	/// Reads four bytes most significant first: 00 00 01 E0 gives 480.
	/// </summary>
	static int bigEndian(byte[] data, int at)
	{
		return (data[at] << 24) | (data[at + 1] << 16) | (data[at + 2] << 8) | data[at + 3];
	}
}
