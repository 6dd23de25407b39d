/*
 * Builds the pop-up templates under the given parent. There is one for each PopType value, and
 * each is a 300 by 400 quad named after its type with the matching pop component added. Build
 * makes each pop through Root, then makes texts, sprites and buttons under it and stores them in
 * the component's fields. Every button gets the pop's root as its messagee, so its
 * ControllerAction goes to that pop. The two shops share BuildShop and differ only by a name
 * prefix.
 */
using UnityEngine;
using A = GlobalDefination.ControllerAction;

// The pop templates under PopUpManager: one per PopType, named after it, as the splash scene holds them.
public static class PopTemplates
{
	/// <summary>
	/// The quad gets no collider, so only the buttons made under the root take taps. Under the
	/// splash scene's PopTemplates object, z -20 puts each pop nearer the camera (at z -100) than
	/// the mask at z -10.
	/// </summary>
	static GameObject Root<T>(GlobalDefination.PopType type, Transform parent) where T : PopUpBase
	{
		GameObject root = SceneBuilder.MakeQuad(type.ToString(), parent, new Vector3(0f, 0f, -20f), 300f, 400f, false);
		root.AddComponent<T>();
		return root;
	}

	static SpriteButtonBasic Btn(string name, Transform parent, Vector3 pos, A action, GameObject messagee)
	{
		return SceneBuilder.MakeSpriteButton<SpriteButtonBasic>(name, parent, pos, action, messagee);
	}

	public static void Build(Transform parent)
	{
		// information and confirmation
		GameObject info = Root<PopUpConfirmation>(GlobalDefination.PopType.POP_INFORMATION, parent);
		// The message starts empty, and Program.Look drops empty texts, so no message is listed
		// until one is set.
		info.GetComponent<PopUpConfirmation>().m_messageText = SceneBuilder.MakeText("InfoMessage", info.transform, new Vector3(0f, 50f, -1f), "");
		// The information pop has a single button, and it sends the same onConfirmYes as the
		// confirmation's yes button.
		Btn("InfoOk", info.transform, new Vector3(0f, -120f, -1f), A.onConfirmYes, info);

		GameObject confirm = Root<PopUpConfirmation>(GlobalDefination.PopType.POP_CONFIRMATION, parent);
		confirm.GetComponent<PopUpConfirmation>().m_messageText = SceneBuilder.MakeText("ConfirmMessage", confirm.transform, new Vector3(0f, 50f, -1f), "");
		// Yes and no sit at x -60 and 60, leaving 60 between the two 60-wide buttons.
		Btn("ConfirmYes", confirm.transform, new Vector3(-60f, -120f, -1f), A.onConfirmYes, confirm);
		Btn("ConfirmNo", confirm.transform, new Vector3(60f, -120f, -1f), A.onConfirmNo, confirm);

		// fairy
		GameObject fairy = Root<PopUpFairy>(GlobalDefination.PopType.POP_FAIRY, parent);
		PopUpFairy pf = fairy.GetComponent<PopUpFairy>();
		pf.m_messageText = SceneBuilder.MakeText("FairyMessage", fairy.transform, new Vector3(0f, 100f, -1f), "");
		pf.m_amountText = SceneBuilder.MakeText("FairyAmount", fairy.transform, new Vector3(20f, 20f, -1f), "");
		// The gold and spark icons are made at the same position, one on top of the other.
		pf.m_goldIcon = SceneBuilder.MakeSprite("FairyGoldIcon", fairy.transform, new Vector3(-30f, 20f, -1f), 40, 40).gameObject;
		pf.m_sparkIcon = SceneBuilder.MakeSprite("FairySparkIcon", fairy.transform, new Vector3(-30f, 20f, -1f), 40, 40).gameObject;
		// The watch and no buttons are children of this group, so their positions are relative to
		// it. The claim button shares the row at y -120.
		pf.m_watchButtons = SceneBuilder.Make("FairyWatchButtons", fairy.transform, new Vector3(0f, -120f, -1f));
		Btn("FairyWatch", pf.m_watchButtons.transform, new Vector3(-60f, 0f, 0f), A.onConfirmYes, fairy);
		Btn("FairyNo", pf.m_watchButtons.transform, new Vector3(60f, 0f, 0f), A.onConfirmNo, fairy);
		pf.m_claimButton = Btn("FairyClaim", fairy.transform, new Vector3(0f, -120f, -1f), A.onFairyClaim, fairy).gameObject;

		// Play Games settings
		GameObject gplay = Root<PopUpGPlaySetting>(GlobalDefination.PopType.POP_GPLAY_SETTING, parent);
		PopUpGPlaySetting pg = gplay.GetComponent<PopUpGPlaySetting>();
		// Sign-in and sign-out share the spot at (0, 80), and both game objects are kept on the
		// component.
		pg.m_signInButton = Btn("GPlaySignIn", gplay.transform, new Vector3(0f, 80f, -1f), A.onGPlaySignInClick, gplay).gameObject;
		pg.m_signOutButton = Btn("GPlaySignOut", gplay.transform, new Vector3(0f, 80f, -1f), A.onGPlaySignOutClick, gplay).gameObject;
		Btn("GPlayLeaderboard", gplay.transform, new Vector3(0f, 0f, -1f), A.onGPlayLeaderboardClick, gplay);
		Btn("GPlayAchievements", gplay.transform, new Vector3(0f, -80f, -1f), A.onGPlayAchievementsClick, gplay);
		Btn("GPlayClose", gplay.transform, new Vector3(130f, 180f, -1f), A.onClosePopClick, gplay);

		// plain pop
		GameObject option = Root<PopUpBase>(GlobalDefination.PopType.POP_OPTION, parent);
		Btn("OptionClose", option.transform, new Vector3(130f, 180f, -1f), A.onClosePopClick, option);

		// help
		GameObject help = Root<PopUpHelp>(GlobalDefination.PopType.POP_HELP, parent);
		PopUpHelp ph = help.GetComponent<PopUpHelp>();
		// There are three pages, named HelpPage0 to HelpPage2. Their labels read PAGE 1 to PAGE 3
		// because the label adds 1 to the index, and all sit at one position.
		ph.m_pages = new GameObject[3];
		for(int i = 0; i < 3; i++)
			ph.m_pages[i] = SceneBuilder.MakeText("HelpPage" + i, help.transform, new Vector3(0f, 60f, -1f), "PAGE " + (i + 1)).gameObject;
		ph.m_pageText = SceneBuilder.MakeText("HelpPageNumber", help.transform, new Vector3(0f, -160f, -1f), "");
		// The page button sends NONE and sits at z -0.5, behind the close button at z -1. Its
		// collider is then widened from MakeSpriteButton's 60 by 40 to 280 by 300.
		SpriteButtonHelpPage page = SceneBuilder.MakeSpriteButton<SpriteButtonHelpPage>("HelpPageButton", help.transform, new Vector3(0f, 0f, -0.5f), A.NONE, help);
		page.GetComponent<BoxCollider>().size = new Vector3(280f, 300f, 1f);
		Btn("HelpClose", help.transform, new Vector3(130f, 180f, -1f), A.onClosePopClick, help);

		// max alien
		GameObject alien = Root<PopUpMaxAlien>(GlobalDefination.PopType.POP_MAX_ALIEN_REWARD, parent);
		PopUpMaxAlien pm = alien.GetComponent<PopUpMaxAlien>();
		pm.m_alienTile = SceneBuilder.MakeQuad("MaxAlienTile", alien.transform, new Vector3(0f, 40f, -1f), 80f, 80f, true).AddComponent<SupremeScript>();
		pm.m_messageText = SceneBuilder.MakeText("MaxAlienMessage", alien.transform, new Vector3(0f, 140f, -1f), "");
		Btn("MaxAlienClose", alien.transform, new Vector3(0f, -120f, -1f), A.onClosePopClick, alien);

		// The prefixes keep every child name distinct between the two shops, which matters because
		// the tap command finds objects by name.
		BuildShop(GlobalDefination.PopType.POP_MENU_STORE, parent, "Store");
		BuildShop(GlobalDefination.PopType.POP_SHOP, parent, "Shop");
	}

	static void BuildShop(GlobalDefination.PopType type, Transform parent, string prefix)
	{
		GameObject shop = Root<PopUpShop>(type, parent);
		PopUpShop ps = shop.GetComponent<PopUpShop>();
		ps.m_itemTab = Tab(prefix + "TabItem", shop, -90f, A.onShopTabItem);
		ps.m_goldTab = Tab(prefix + "TabGold", shop, 0f, A.onShopTabGold);
		ps.m_sparkTab = Tab(prefix + "TabSpark", shop, 90f, A.onShopTabSpark);
		ps.m_goldText = SceneBuilder.MakeText(prefix + "Gold", shop.transform, new Vector3(0f, 230f, -1f), "");
		Btn(prefix + "Restore", shop.transform, new Vector3(-100f, -230f, -1f), A.onShopRestoreClick, shop);
		Btn(prefix + "Close", shop.transform, new Vector3(100f, -230f, -1f), A.onClosePopClick, shop);

		// This is the next free slot for each tab: ITEM 0, GOLD 1 and FP_TICKET 2, in the same
		// order as ShopTabType.
		int[] slot = new int[3];
		foreach(ShopId id in System.Enum.GetValues(typeof(ShopId)))
		{
			string n = id.ToString();
			// Names starting with GOLD_ go to tab 1 and ITEM_FPTICKET_ to tab 2. Every other id
			// goes to tab 0.
			int tab = n.StartsWith("GOLD_") ? 1 : n.StartsWith("ITEM_FPTICKET_") ? 2 : 0;
			// The post-increment takes the slot and advances the count, so each tab numbers its
			// entries from 0 and entries of different tabs reuse the same positions.
			int i = slot[tab]++;
			// Entries form two columns with rows 70 apart: x is -70 or 70 by i % 2, and y is 120 -
			// 70 * (i / 2). For example, i = 3 gives x 70 and y 50.
			GameObject go = SceneBuilder.MakeQuad(prefix + "_" + n, shop.transform, new Vector3(-70f + (i % 2) * 140f, 120f - (i / 2) * 70f, -1f), 120f, 60f, true);
			ButtonShopEntry entry = go.AddComponent<ButtonShopEntry>();
			entry.m_shopItemId = id;
			entry.message = A.onShopEntryClick;
			entry.messagee = shop;
			// The buy icon is parented to the shop, not the entry, so its offset is added to the
			// entry's local position in the shop's space.
			entry.m_buyIcon = SceneBuilder.MakeQuad(prefix + "_" + n + "_Buy", shop.transform, go.transform.localPosition + new Vector3(40f, 0f, -1f), 0.2f, 0.2f, false).AddComponent<ButtonToggle>();
			entry.m_buyIcon.m_toggleTex1 = "iap_buy";
			entry.m_buyIcon.m_toggleTex2 = "iap_buy_full";
			entry.m_priceTextObject = SceneBuilder.MakeText(prefix + "_" + n + "_Price", shop.transform, go.transform.localPosition + new Vector3(0f, -20f, -1f), "");
			// A limit text is made only for ITEM_ ids that are neither fast pace tickets nor the
			// energy amp, gold boost or magnet.
			if(n.StartsWith("ITEM_") && !n.StartsWith("ITEM_FPTICKET_") && id != ShopId.ITEM_ENERGYAMP && id != ShopId.ITEM_GOLDBOOST && id != ShopId.ITEM_MAGNET)
				entry.m_buyLimitTextObject = SceneBuilder.MakeText(prefix + "_" + n + "_Limit", shop.transform, go.transform.localPosition + new Vector3(-40f, 20f, -1f), "");
			// Those three ids get a bought layer instead. It is a child of the entry with scale 1
			// by 1, so under the entry's 120 by 60 scale it covers the entry.
			if(id == ShopId.ITEM_ENERGYAMP || id == ShopId.ITEM_GOLDBOOST || id == ShopId.ITEM_MAGNET)
				entry.m_disabledLayer = SceneBuilder.MakeQuad(prefix + "_" + n + "_Bought", go.transform, new Vector3(0f, 0f, -0.5f), 1f, 1f, false).AddComponent<BasicSpriteSetup>().gameObject;
		}
	}

	static ButtonTab Tab(string name, GameObject shop, float x, A action)
	{
		ButtonTab tab = SceneBuilder.MakeButton<ButtonTab>(name, shop.transform, new Vector3(x, 190f, -1f), action, shop);
		tab.m_tabOnTex = "tab_on";
		tab.m_tabOffTex = "tab_off";
		return tab;
	}
}
