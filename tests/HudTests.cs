/*
 * Builds the in-game HUD by hand with SceneBuilder, with the objects and field values its scene
 * holds, then checks what the HUD shows. Saved game values are written through
 * PlayerSystem.writeFields and reloaded. Each test first starts the game to the main menu so
 * PlayerSystem, PopUpManager and AudioManager exist; buildHud then sets the game data, fills
 * s_zones and steps the engine once. The checks cover gold, energy and inventory texts, the energy
 * warnings and their sound, the warp button's fill mesh, textures and freeze, and the max-alien
 * showcase with its pop-up and warp use.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static SceneBuilder;
using static UnityEngine.EngineHost;
using static UnityEngine.Vector3;
using A = GlobalDefination.ControllerAction;

public class HudTests
{
	/// <summary>
	/// The two warp zone quads from the latest buildHud; tests read them only after building the
	/// HUD.
	/// </summary>
	static GameObject[] s_zones;
	/// <summary>
	/// The colour the tests expect on an inventory count reading 30, where 29 and 3 show white.
	/// </summary>
	static readonly Color ORANGE = new Color32(255, 73, 0, 255);

	/// <summary>
	/// Writes the values under the game data's prefs key and reloads, so the returned data reads as
	/// saved; maxAliens is a comma-separated list of alien names, empty for none.
	/// </summary>
	static PlayerGameData setGame(int energy, int charge = 0, int powerLeft = 0, int powerTotal = 0, string maxAliens = "")
	{
		PlayerSystem.writeFields(PlayerGameData.PREFS_KEY, new Dictionary<string, string> {
			{ "energy", energy + "" }, { "warpCharge", charge + "" }, { "warpPowerLeft", powerLeft + "" },
			{ "warpPowerTotal", powerTotal + "" }, { "maxLevelAliens", maxAliens } });
		PlayerSystem.getInstance().getGameData().load();
		return PlayerSystem.getInstance().getGameData();
	}

	static int played(Audio sound)
	{
		// Counts one-shot plays whose clip name equals the enum name, across every AudioSource on
		// the AudioManager.
		return AudioManager.Instance.GetComponents<AudioSource>().Sum(s => s.playedOneShots.Count(c => c.name == sound.ToString()));
	}

	// the fill quad's top edge: vertex y and uv v
	static (float, float) fillTop(ButtonWarp warp)
	{
		// Vertex and uv 3 give the fill's top edge. Charge 50 gives y 0 and v 0.5, full charge
		// gives 0.5 and 1, and charge 20 gives y -0.3, so y runs from -0.5 to 0.5 with the charge.
		Mesh mesh = warp.m_btnFill.GetComponent<MeshFilter>().mesh;
		return (mesh.vertices[3].y, mesh.uv[3].y);
	}

	static string text(GameObject go)
	{
		return go.GetComponent<TextMesh>().text;
	}

	// the in-game HUD as its scene holds it, started
	static UiPanel buildHud(string maxAliens = "", int charge = 0, int powerLeft = 0)
	{
		// Energy 60 and warp power total 4 are fixed; the tests vary the rest.
		setGame(60, charge, powerLeft, 4, maxAliens);
		Transform t = new GameObject("Hud").transform;
		// Kept inactive while fields are wired, so the components' Awake and OnEnable run only
		// when the root is activated below, with every reference set.
		t.gameObject.SetActive(false);
		var hud = t.gameObject.AddComponent<UiPanel>();
		hud.m_goldButton = MakeButton<ButtonPlatformGold>("Gold", t, zero, A.NONE, null);
		hud.m_goldButton.m_textObject = MakeText("GoldText", t, zero, "").gameObject;
		var energy = hud.m_energyUi = Make("Energy", t, zero).AddComponent<EnergyUi>();
		energy.m_textObject = MakeText("EnergyText", t, zero, "").gameObject;
		energy.m_energyCriticalEffect = Make("EnergyCritical", t, zero);
		energy.m_energyImage = MakeButton<ButtonToggle>("EnergyImage", t, zero, A.NONE, null);
		energy.m_energyImage.m_toggleTex1 = "energy_boosted";
		energy.m_energyImage.m_toggleTex2 = "energy";
		energy.m_warnTextColor = Color.red;
		var fruit = MakeButton<ButtonInventory>("Fruit", t, zero, A.NONE, null);
		fruit.m_correspondingId = ItemID.FRUIT;
		fruit.m_textObject = MakeText("FruitText", t, zero, "").gameObject;
		var fork = MakeSpriteButton<SpriteButtonInventory>("Fork", t, zero, A.NONE, null);
		fork.m_correspondingId = ItemID.FORK;
		fork.m_textObject = MakeText("ForkText", t, zero, "");
		hud.m_inventoryButtons = new[] { fruit };
		hud.m_spriteInventoryButtons = new[] { fork };

		var warp = hud.m_warpButton = MakeButton<ButtonWarp>("Warp", t, zero, A.NONE, null);
		warp.m_btnFill = MakeQuad("WarpFill", warp.transform, zero, 1f, 1f, false);
		warp.m_btnActive = MakeQuad("WarpActive", warp.transform, zero, 1f, 1f, false);
		warp.m_btnActive.SetActive(false);
		warp.m_maxWarpText = MakeText("MaxWarpText", warp.transform, zero, "");
		warp.m_warpText = MakeText("WarpText", warp.transform, zero, "");
		warp.m_textureName = "hud_bg";
		warp.m_wormholeEdgeTextureNameX = "hud_zone_x";
		warp.m_wormholeUiBgTextureNameX = "hud_bg_x";
		warp.m_wormholeUiBgTexture02 = "hud_bg_02";
		// Zones sit 150 left and right of centre, 20 by 500; only the first gets a
		// BasicSpriteSetup, whose texture name the tests read.
		s_zones = new[] { MakeQuad("WarpZone0", t, left * 150f, 20f, 500f, false), MakeQuad("WarpZone1", t, right * 150f, 20f, 500f, false) };
		s_zones[0].tag = s_zones[1].tag = "warpzone";
		s_zones[0].AddComponent<BasicSpriteSetup>().m_textureName = "hud_zone";
		t.gameObject.SetActive(true);
		Step();
		return hud;
	}

	// the showcase with its tile prefab over the HUD's warp button, whose use reaches the board
	static HighestAlienPanel buildShowcase(UiPanel hud, out WidgetTests.Receiver board)
	{
		// Resources.Load of this path now returns a 60 by 60 tile with SupremeScript, matching the
		// 60-unit spacing the showcase test expects.
		RegisterPrefab("Prefab/MaxAlienTile", () => MakeQuad("Tile", null, zero, 60f, 60f, true).AddComponent<SupremeScript>().gameObject);
		var showcase = new GameObject("Showcase").AddComponent<HighestAlienPanel>();
		showcase.m_moveSystem = showcase.gameObject.AddComponent<MovementSystem>();
		showcase.m_tilePrefab = (GameObject)Resources.Load("Prefab/MaxAlienTile");
		// With two per row, three tiles sit at the start, one step right, then one step right and
		// one up.
		showcase.m_maxAlienPerRow = 2;
		showcase.m_wormHolePart = hud.m_warpButton;
		showcase.m_uiPanelScript = hud;
		board = new GameObject("Board").AddComponent<WidgetTests.Receiver>();
		// Using the warp sends onConfirmYes to the board, which records "tap"; the showcase test
		// counts those.
		hud.m_warpButton.message = A.onConfirmYes;
		hud.m_warpButton.messagee = board.gameObject;
		showcase.initAliensPanel();
		return showcase;
	}

	[Fact]
	public void HudShowsGoldEnergyAndInventoryAndRefreshes()
	{
		GameHost.StartToMainMenu();
		PlayerInventory inventory = PlayerSystem.getInstance().getInventory();
		// Adds the difference, so gold is exactly 12345 whatever the start gave.
		inventory.addItemAmount(ItemID.GOLD, 12345 - inventory.getItemAmount(ItemID.GOLD));
		inventory.addItemAmount(ItemID.FRUIT, 99);
		UiPanel hud = buildHud();
		TextMesh fruit = hud.m_inventoryButtons[0].m_textObject.GetComponent<TextMesh>(), fork = hud.m_spriteInventoryButtons[0].m_textObject;
		Assert.Same(hud, GameSystem.InGamePanel);
		Assert.Equal((12345.ToString("N0"), "60", "energy"), (text(hud.m_goldButton.m_textObject), text(hud.m_energyUi.m_textObject), hud.m_energyUi.m_energyImage.m_textureName));
		// With 99 fruit added, the fruit count reads 30 in orange; the untouched fork reads 3 in
		// white.
		Assert.Equal(("30", ORANGE, "3", Color.white), (fruit.text, fruit.color, fork.text, fork.color));

		inventory.addItemAmount(ItemID.GOLD, 1000);
		inventory.addItemAmount(ItemID.FRUIT, -1);
		inventory.addItemAmount(ItemID.FORK, 99);
		// Turning on the energy amplifier service swaps the energy image to its boosted texture at
		// the next refresh.
		PlayerSystem.getInstance().getSetting().setServiceOn(ShopId.ITEM_ENERGYAMP);
		GameSystem.InGamePanel.onRefreshUiPanel();
		Assert.Equal((13345.ToString("N0"), "energy_boosted"), (text(hud.m_goldButton.m_textObject), hud.m_energyUi.m_energyImage.m_textureName));
		Assert.Equal(("29", Color.white, "30", ORANGE), (fruit.text, fruit.color, fork.text, fork.color));
	}

	[Fact]
	public void EnergyWarnsAtTenGoesCriticalAtFiveAndStepsBack()
	{
		GameHost.StartToMainMenu();
		EnergyUi energy = buildHud().m_energyUi;
		Material text = energy.m_textObject.GetComponent<Renderer>().material;
		GameObject effect = energy.m_energyCriticalEffect;
		// Sets the energy and runs the warning check. It then hides the critical effect, so a
		// later check must show it again, and runs the given seconds.
		System.Action<int, float> reach = (left, wait) => {
			setGame(left);
			energy.checkEnergyNeedWarn();
			effect.SetActive(false);
			RunFor(wait);
		};

		reach(10, 0f);
		reach(9, 0f);
		// Going from 10 to 9 turns the text red, plays the warning once and starts a tutorial.
		Assert.Equal((Color.red, 1, true), (text.color, played(Audio.ENERGY_RUNNING_OUT), TutorialSystem.isTutorialRunning));
		reach(5, 3.1f);
		Assert.True(effect.activeSelf);
		// Back at 8, the effect stays hidden after 3.1 s but the text is still red.
		reach(8, 3.1f);
		Assert.Equal((false, Color.red), (effect.activeSelf, text.color));

		// Closes the tutorial pop-up. Rising to 20 clears the red, and falling back to 10 plays
		// the warning a second time without another tutorial.
		PopUpManager.Instance.closeFirstPopUp();
		reach(20, 0f);
		Assert.Equal(Color.white, text.color);
		reach(10, 0f);
		Assert.Equal((2, false), (played(Audio.ENERGY_RUNNING_OUT), TutorialSystem.isTutorialRunning));
	}

	[Fact]
	public void WarpButtonFillsReadiesOnceShowsTheZoneAndFreezes()
	{
		GameHost.StartToMainMenu();
		// Half charge: the fill top sits at y 0, v 0.5, with the normal textures and no active
		// overlay.
		ButtonWarp warp = buildHud("", 50).m_warpButton;
		Assert.Equal((0f, 0.5f), fillTop(warp));
		Assert.Equal(("hud_bg", "hud_zone"), (warp.m_textureName, s_zones[0].GetComponent<BasicSpriteSetup>().m_textureName));
		Assert.False(warp.m_btnActive.activeSelf);

		setGame(60, 100);
		GameSystem.InGamePanel.onRefreshUiPanel();
		Assert.Equal((true, 0.5f, 1f), (warp.m_btnActive.activeSelf, fillTop(warp).Item1, fillTop(warp).Item2));
		Assert.NotNull(GameObject.Find("WarpEnableEffect"));
		// A second refresh at full charge must not start another tween on the overlay or play the
		// ready sound again.
		GameSystem.InGamePanel.onRefreshUiPanel();
		Step();
		Assert.Single(warp.m_btnActive.GetComponents<iTween>());
		Assert.Equal(1, played(Audio.WORMHOLE_READY));

		// With 3 of 4 warp power left, the warp is on. The zones show, the button moves to z -25,
		// the text shows 3 and the fill stands at 0.25, v 0.75.
		setGame(60, 0, 3, 4).calcMaxAlienReward();
		warp.updateDisplay();
		Assert.All(s_zones, zone => Assert.True(zone.activeSelf));
		Assert.Equal((-25f, "3", true, false), (warp.transform.localPosition.z, warp.m_warpText.text, warp.m_maxWarpText.gameObject.activeSelf, warp.m_btnActive.activeSelf));
		Assert.Equal((0.25f, 0.75f), fillTop(warp));

		// While frozen, an update keeps the warp layout. Unfreezing lets charge 20 apply: back at
		// z -1 with the zones and max text hidden.
		warp.setUpdateFreezed(true);
		setGame(60, 20);
		warp.updateDisplay();
		Assert.Equal(-25f, warp.transform.localPosition.z);
		warp.setUpdateFreezed(false);
		warp.updateDisplay();
		Assert.All(s_zones, zone => Assert.False(zone.activeSelf));
		Assert.Equal((-1f, false), (warp.transform.localPosition.z, warp.m_maxWarpText.gameObject.activeSelf));
		// Charge 20 puts the fill top at 0.2 - 0.5 = -0.3.
		Assert.Equal(-0.3f, fillTop(warp).Item1, 4);

		// The magnet service switches the button's background texture.
		PlayerSystem.getInstance().getSetting().setServiceOn(ShopId.ITEM_MAGNET);
		GameSystem.InGamePanel.onRefreshUiPanel();
		Assert.Equal("hud_bg_02", warp.m_textureName);
	}

	[Fact]
	public void ShowcaseLaysAliensAndANewOneStepsThemRewardsAndWarps()
	{
		GameHost.StartToMainMenu();
		// Three alien types generated and three max aliens saved; the saved list switches the
		// button and zones to their x textures.
		for(int i = 0; i < 3; i++)
			PlayerSystem.getInstance().getMetaData().addGeneratedAlienType((SupremeScript.SUPREME_TYPE)i);
		UiPanel hud = buildHud("ALIEN_01,ALIEN_02,ALIEN_03");
		ButtonWarp warp = hud.m_warpButton;
		Assert.Equal(("hud_bg_x", "hud_zone_x"), (warp.m_textureName, s_zones[0].GetComponent<BasicSpriteSetup>().m_textureName));
		WidgetTests.Receiver board;
		HighestAlienPanel showcase = buildShowcase(hud, out board);
		Vector3 start = showcase.m_startPos, step = right * 60f, rise = up * 60f;
		GameObject[] tiles = Enumerable.Range(0, 3).Select(i => GameObject.Find("MaxAlien-" + i)).ToArray();
		Assert.Equal(new[] { start, start + step, start + step + rise }, tiles.Select(tile => tile.transform.position));

		// A new max alien takes the start slot and opens a pop-up showing the fourth alien; 0.7 s
		// later each older tile has stepped one slot along.
		Assert.Equal(start, showcase.generateMaxAlien());
		Assert.Equal("alien_04", ((PopUpMaxAlien)PopUpManager.Instance.getLastPopUp()).m_alienTile.m_textureName);
		RunFor(0.7f);
		Assert.Equal(new[] { start + step, start + step + rise, start + rise }, tiles.Select(tile => tile.transform.position));
		Assert.True(PlayerSystem.getInstance().getGameData().isWarpEnabled());
		hud.onRefreshUiPanel();
		// With the pop-up still open, a refresh keeps the overlay off; closing it shows the
		// overlay and uses the warp once.
		Assert.False(warp.m_btnActive.activeSelf);
		GameHost.Tap("MaxAlienClose");
		Assert.True(warp.m_btnActive.activeSelf);
		Assert.Equal(new object[] { "tap" }, board.got);

		// during a warp a new max alien adds power and leaves the warp alone
		setGame(60, 0, 2, 4, "ALIEN_01,ALIEN_02,ALIEN_03,ALIEN_04");
		hud.onRefreshUiPanel();
		showcase.generateMaxAlien();
		RunFor(0.7f);
		hud.onRefreshUiPanel();
		// The new max alien raises power left to 7, but the text keeps 2 until the reward pop-up
		// closes, and the board gets no second tap.
		Assert.Equal((7, "2"), (PlayerSystem.getInstance().getGameData().getWarpPowerLeftCount(), warp.m_warpText.text));
		PopUpManager.Instance.getPopUpByType(GlobalDefination.PopType.POP_MAX_ALIEN_REWARD).closeThePop();
		Assert.Equal("7", warp.m_warpText.text);
		Assert.Single(board.got);
	}
}
