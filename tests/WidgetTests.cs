/*
 * Builds single widgets in a fresh scene through SceneBuilder, moves engine time with Step and
 * RunFor, and checks what each widget shows or sends at set moments. Most widgets are built under
 * an inactive root from sleeping, given their fields, then woken so they start with those fields.
 * Button tests also create the input manager and a Receiver, whose list collects every value the
 * tapped buttons deliver. Presses go through Tap, PressOn and Release.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static SceneBuilder;
using static UnityEngine.EngineHost;
using static UnityEngine.Vector3;
using A = GlobalDefination.ControllerAction;

public class WidgetTests
{
	// a scene script that keeps what the taps sent it
	public class Receiver : MonoBehaviour
	{
		/// <summary>
		/// Values arrive in tap order. The parameterless overload adds the string "tap", the other
		/// adds the value the button sent, so the tile test can tell which kind of call each button
		/// made.
		/// </summary>
		public List<object> got = new List<object>();
		void onConfirmYes() { got.Add("tap"); }
		void onConfirmYes(object _arg) { got.Add(_arg); }
	}

	// a fresh scene with a camera and the input; returns the receiver of the taps
	static GameObject freshWithInput()
	{
		GameHost.Fresh();
		MakeCamera().orthographicSize = 300f;
		new GameObject("Input").AddComponent<InputManager>();
		return new GameObject("Receiver").AddComponent<Receiver>().gameObject;
	}

	// a parent kept inactive, so what is built under it wakes once its fields are set
	static Transform sleeping()
	{
		var root = new GameObject("Root");
		root.SetActive(false);
		return root.transform;
	}

	static Sprite[] sprites(int count)
	{
		// Every sprite is a blank 20 by 30, so tests tell frames apart by reference, not by look.
		return Enumerable.Range(0, count).Select(i => BlankSprite(20, 30)).ToArray();
	}

	static Color color(Component c)
	{
		return c.GetComponent<Renderer>().material.color;
	}

	static bool on(Component c)
	{
		return c.gameObject.activeSelf;
	}

	[Fact]
	public void ComboShowsItsDigitsAndHidesAfterItsAnimation()
	{
		GameHost.Fresh();
		var combo = Make("Combo", null, new Vector3(50f, 100f, 0f)).AddComponent<ComboEffects>();
		combo.m_numbers = sprites(10);
		var tens = combo.m_text1 = MakeSprite("Tens", combo.transform, left * 15f, 20, 30).gameObject.AddComponent<BasicUnitySpriteSetup>();
		var units = combo.m_text2 = MakeSprite("Units", combo.transform, right * 15f, 20, 30).gameObject.AddComponent<BasicUnitySpriteSetup>();
		Step();
		Assert.False(on(combo));

		// With one digit the tens sprite is hidden and the units sprite sits at x 0. With 23 the
		// tens shows 2, and the units shows 3 back at its built place: the combo's 50 plus 15, so
		// 65.
		combo.setComboCount(7);
		Assert.Equal((combo.m_numbers[7], 0f, false), (units.m_renderer.sprite, units.transform.position.x, on(tens)));
		combo.setComboCount(23);
		Assert.Equal((combo.m_numbers[2], combo.m_numbers[3], 65f, true), (tens.m_renderer.sprite, units.m_renderer.sprite, units.transform.position.x, on(tens)));
		combo.startAnimate();
		// The combo is still on at 1.6 seconds and off by 2.0, with the tens colour reset to
		// white.
		RunFor(1.6f);
		Assert.True(on(combo));
		RunFor(0.4f);
		Assert.Equal((false, Color.white), (on(combo), color(tens)));
	}

	[Fact]
	public void FloatingObjectRisesFadesAndIsGone()
	{
		GameHost.Fresh();
		var floating = Make("Floating", null, up * 20f).AddComponent<FloatingObjects>();
		floating.m_object = MakeSprite("Icon", floating.transform, left * 30f, 40, 40);
		floating.m_textMesh = MakeText("Amount", floating.transform, zero, "");
		floating.m_gold = BlankSprite(40, 40);
		floating.setPicture(GlobalDefination.FloatingType.GOLD);
		floating.startAnimate();
		RunFor(1f);
		// Starting from y 20, the float has risen about 30 units after one second.
		Assert.InRange(floating.transform.position.y, 48f, 52f);
		Assert.Same(floating.m_gold, floating.m_object.sprite);
		RunFor(0.8f);
		Assert.InRange(color(floating.m_textMesh).a, 0.1f, 0.6f);
		RunFor(0.3f);
		// Unity's overloaded == reports a destroyed object as null, so this checks that the float
		// removed itself by about 2.1 seconds.
		Assert.True(floating == null);
	}

	[Fact]
	public void PopInPopShowsItsContentsThenFadesAway()
	{
		GameHost.StartToMainMenu();
		LuckyPopInPop pop = GameSystem.getInstance().m_popInPop;
		pop.setTheContents(ShopSystem.getInstance().getRandomLuckyPacks(3));
		pop.startAnimate();
		// Three packs switch on the three picture slots and leave the text slot off.
		Assert.Equal(new[] { true, true, true, false }, pop.m_contents.Select(on).Append(on(pop.m_contentWithText)));
		RunFor(1.9f);
		Assert.True(on(pop));
		RunFor(0.4f);
		Assert.Equal((false, false, Color.white), (on(pop), on(pop.m_contents[0]), pop.m_popBg.material.color));

		// A single item with a count uses the text slot, showing "+ 3" beside the spark sprite.
		pop.setTheContents(ItemID.FP_EXENTRY, 3);
		Assert.Equal(("+ 3", pop.m_contentWithText.m_spark), (pop.m_contentWithText.m_textMesh.text, pop.m_contentWithText.m_object.sprite));
	}

	[Fact]
	public void FadeObjectCallsBackAndResetsOrIsDestroyed()
	{
		GameHost.Fresh();
		var fade = MakeSprite("Fade", null, zero, 100, 50).gameObject.AddComponent<FadeInOutObjectWithText>();
		fade.m_textStr = MakeText("FadeText", fade.transform, back, "");
		List<string> calls = new List<string>();
		// With three times of 0.5 seconds, "in" has fired by 1.2 seconds and "out" by 1.6. With
		// false as the last argument the object is kept, inactive and reset to white. The second
		// call leaves that argument out and ends with the object destroyed.
		fade.startAnimate(() => calls.Add("in"), () => calls.Add("out"), 0.5f, 0.5f, 0.5f, false);
		Step();
		Assert.InRange(color(fade).a, 0f, 0.5f);
		RunFor(1.2f);
		Assert.Equal(new[] { "in" }, calls);
		RunFor(0.4f);
		Assert.Equal(new[] { "in", "out" }, calls);
		Assert.Equal((false, Color.white, Color.white), (on(fade), color(fade), color(fade.m_textStr)));

		fade.gameObject.SetActive(true);
		fade.startAnimate(null, () => calls.Add("gone"), 0.2f, 0.2f);
		RunFor(0.6f);
		Assert.True(fade == null && calls.Last() == "gone");
	}

	[Fact]
	public void PointersTapSlideAndRepeatSwingAndStretch()
	{
		GameHost.Fresh();
		var hand = Make("Hand", null, back * 5f).AddComponent<HandPointer>();
		Transform container = (hand.m_handContainer = Make("HandContainer", hand.transform, zero)).transform;
		hand.m_handObject = MakeSprite("HandSprite", container, zero, 30, 40).gameObject;
		hand.m_clickObject = MakeSprite("Click", hand.transform, zero, 20, 20).gameObject;
		hand.init();
		// The hand starts at -140 with the click mark on. It is near the middle around 1.9
		// seconds, reaches 140 by 3.0 and is back at -140 by 4.2, so the slide repeats from its
		// start.
		hand.setPointerPosition(left * 140f);
		hand.movePointerToPosition(right * 140f, true, true);
		RunFor(0.4f);
		Assert.Equal((true, -140f), (hand.m_clickObject.activeSelf, container.position.x));
		RunFor(1.5f);
		Assert.InRange(container.position.x, -12f, 12f);
		RunFor(1.1f);
		Assert.Equal(140f, container.position.x);
		RunFor(1.2f);
		Assert.Equal(-140f, container.position.x);

		var arrow = Make("Arrow", null, zero).AddComponent<ArrowPointer>();
		arrow.m_arrowSprite = MakeSprite("ArrowSprite", arrow.transform, zero, 30, 40);
		arrow.m_arrow = arrow.m_arrowSprite.gameObject;
		var magnet = MakeQuad("Magnet", null, zero, 10f, 1f, false).AddComponent<MagnetArrow>();
		// Each of 45 frames records the arrow's local y. The minimum, maximum and minimum over
		// frames 0-17, 18-29 and 30-44 show it swinging between -20 and 0.
		float[] ys = Enumerable.Range(0, 45).Select(i => { Step(); return arrow.m_arrow.transform.localPosition.y; }).ToArray();
		Assert.Equal((-20f, 0f, -20f), (ys.Take(18).Min(), ys.Skip(18).Take(12).Max(), ys.Skip(30).Min()));

		magnet.activateMagnetArrow();
		for(int i = 0; i < 12; i++)
		{
			// Aiming at (100, 0, 0) from the origin for 12 frames gives the asserted results:
			// length 100, rotation 270 degrees, tiling 12.5 and offset -0.2.
			magnet.updateMagnetArrow(right * 100f);
			Step();
		}
		Material look = magnet.GetComponent<Renderer>().material;
		Assert.Equal((100f, 12.5f), (magnet.transform.localScale.y, look.mainTextureScale.y));
		Assert.Equal(270f, magnet.transform.rotation.eulerAngles.z, 2);
		Assert.Equal(-0.2f, look.mainTextureOffset.y, 3);
	}

	[Fact]
	public void LoadingTextAddsADotEachSecondUpToThree()
	{
		GameHost.Fresh();
		TextMesh text = MakeText("LoadingText", sleeping(), zero, "");
		text.gameObject.AddComponent<MaskLoadingText>().m_text = text;
		// The text is set while the parent is still inactive and the component wakes with it. The
		// shown text is upper-cased. Waits of 1.1, 1, 1 and 1 seconds give one, two and three
		// dots, then none again.
		text.GetComponent<MaskLoadingText>().setLoadingText("saving");
		text.transform.parent.gameObject.SetActive(true);
		List<string> shown = new List<string> { text.text };
		foreach(float wait in new[] { 1.1f, 1f, 1f, 1f })
		{
			RunFor(wait);
			shown.Add(text.text);
		}
		Assert.Equal(new[] { "SAVING", "SAVING.", "SAVING..", "SAVING...", "SAVING" }, shown);
	}

	[Fact]
	public void HighScoreRowsShowEachKindOfEntry()
	{
		GameHost.Fresh();
		var row = new GameObject("Row").AddComponent<HighScoreItem>();
		TextMesh[] texts = { row.m_textMesh1 = MakeText("1", row.transform, zero, ""), row.m_textMesh2 = MakeText("2", row.transform, zero, ""), row.m_textMesh3 = MakeText("3", row.transform, zero, "") };
		row.m_powerUpItems = Enumerable.Range(0, 3).Select(i => MakeQuad("PowerUp", row.transform, zero, 20f, 20f, false).AddComponent<BasicSpriteSetup>()).ToArray();
		// renderers of the date, the time and the power-up icons
		Func<bool[]> shown = () => texts.Skip(1).Concat<Component>(row.m_powerUpItems).Select(c => c.GetComponent<Renderer>().enabled).ToArray();
		long ticks = new DateTime(2024, 3, 5).Ticks;

		row.showHighScore(new PlayerHighScore.highScoreEntry { score = 12345, time = ticks });
		// The date text comes from the entry's ticks as "dd MMM yyyy" in upper case, and only the
		// date renderer is on.
		Assert.Equal((12345.ToString("N0"), new DateTime(ticks).ToString("dd MMM yyyy").ToUpper()), (texts[0].text, texts[1].text));
		Assert.Equal(new[] { true, false, false, false, false }, shown());
		// 125.7 seconds shows as 02:05, the fraction dropped. The active id fills the first icon
		// and the BOMB passive the second; N_A is skipped, so the third icon stays off. The date
		// is hidden and the time shown.
		row.showHighScoreFP(new PlayerHighScore.fpHighScoreEntry { score = 900, totalTime = 125.7f, activeId = FastPacePowerUps.PowerUpID.TIME_FREEZE,
			passiveIds = new[] { FastPacePowerUps.PowerUpID.N_A, FastPacePowerUps.PowerUpID.BOMB } });
		Assert.Equal(("02:05", "fp_powerup_time_freeze", "fp_powerup_bomb"), (texts[2].text, row.m_powerUpItems[0].m_textureName, row.m_powerUpItems[1].m_textureName));
		Assert.Equal(new[] { false, true, true, true, false }, shown());
		// A ranked score fills the three texts as score, name and rank.
		row.showScoreloopHighScore(3, "ANA", "1,000");
		Assert.Equal(new[] { "1,000", "ANA", "3" }, texts.Select(t => t.text));
		// An empty row shows a dash and switches off the date, the time and every icon renderer.
		row.showEmpty();
		Assert.Equal("-", texts[0].text);
		Assert.DoesNotContain(true, shown());
	}

	[Fact]
	public void TilesPowerEntryBoostAndTabSendTheirValues()
	{
		GameObject to = freshWithInput();
		// The tab loads its two textures by name from this folder, so they are written as 4 by 4
		// PNGs before the tab wakes.
		string art = Path.Combine(AppContext.BaseDirectory, "Resources", "Language", "English", "Texture");
		Directory.CreateDirectory(art);
		foreach(string name in new[] { "tab_on_t", "tab_off_t" })
			File.WriteAllBytes(Path.Combine(art, name + ".png"), new Texture2D(4, 4).EncodeToPNG());
		Transform root = sleeping();
		var spriteTile = MakeSpriteButton<SpriteButtonAlienCollection>("SpriteTile", root, new Vector3(-80f, 100f, 0f), A.onConfirmYes, to);
		spriteTile.m_script = MakeQuad("SpriteAlien", spriteTile.transform, back, 50f, 50f, false).AddComponent<SupremeScript>();
		spriteTile.m_textObject = MakeText("SpriteCount", spriteTile.transform, back, "");
		var meshTile = MakeButton<ButtonAlienCollection>("MeshTile", root, new Vector3(80f, 100f, 0f), A.onConfirmYes, to);
		meshTile.m_script = MakeQuad("MeshAlien", meshTile.transform, zero, 1f, 1f, false).AddComponent<SupremeScript>();
		meshTile.m_textObject = MakeText("MeshCount", meshTile.transform, back, "");
		var entry = MakeButton<ButtonPowerSelectionEntry>("Power", root, left * 80f, A.onConfirmYes, to);
		var boost = MakeSpriteButton<SpriteButtonBoost>("Boost", root, right * 80f, A.onConfirmYes, to);
		boost.m_oriSprite = MakeQuad("BoostPicture", boost.transform, back, 50f, 30f, false).AddComponent<BasicSpriteSetup>();
		boost.m_index = 2;
		var tab = MakeButton<ButtonTab>("Tab", root, down * 100f, A.onConfirmYes, to);
		tab.m_tabOnTex = "tab_on_t";
		tab.m_tabOffTex = "tab_off_t";
		// Waking the root only now lets each widget start with the fields set above; the tab
		// starts on its off texture.
		root.gameObject.SetActive(true);
		Material tabLook = tab.GetComponent<Renderer>().material;
		Assert.Equal("tab_off_t", tabLook.mainTexture.name);

		// Count 0 gives the sprite tile a silhouette texture and hides its count text. Count 3
		// shows the plain texture and the text "3".
		spriteTile.setUpTile(4, SupremeScript.SUPREME_TYPE.ALIEN_05, 0, "blob");
		meshTile.setUpTile(6, SupremeScript.SUPREME_TYPE.ALIEN_07, 3, "zap");
		Assert.Equal(("alien_05_silhouette", false), (spriteTile.m_script.m_textureName, on(spriteTile.m_textObject)));
		Assert.Equal(("alien_07", true, "3"), (meshTile.m_script.m_textureName, on(meshTile.m_textObject), meshTile.m_textObject.text));
		// After disable, one frame and enable, the mesh tile is white again, while the selected
		// power entry stays dimmed.
		entry.setSelected(true);
		meshTile.setButtonDisabled();
		Step();
		meshTile.setButtonEnabled();
		foreach(Component button in new Component[] { spriteTile, meshTile, entry, boost })
			Tap(button.gameObject);
		Assert.Equal((GlobalDefination.DIM_COLOR, Color.white), (color(entry), color(meshTile)));
		PressOn(tab.gameObject);
		Step();
		// The four tiles send 4, 6, PowerSelection.NONE and the boost index 2. The tab press
		// arrives last, as the parameterless "tap".
		Assert.Equal(new object[] { 4, 6, PowerSelection.NONE, 2, "tap" }, to.GetComponent<Receiver>().got);
		tab.setTexture(true);
		Assert.Equal("tab_on_t", tabLook.mainTexture.name);
	}

	[Fact]
	public void EndGoldBoosterLabelDimsWithThePress()
	{
		freshWithInput();
		// The button instantiates this label prefab by the name in m_prefabName. Pressing dims
		// both the label and the button text; releasing restores white.
		RegisterPrefab("Language/English/Prefab/GoldBoosterLabel", () => {
			GameObject prefab = new GameObject("GoldBoosterLabel");
			prefab.AddComponent<TextsUI>().m_texts = new[] { MakeText("Percent", prefab.transform, zero, "+50%") };
			return prefab;
		});
		var button = MakeSpriteButton<SpriteButtonEndGoldBooster>("GoldBooster", null, zero, A.NONE, null);
		button.m_textObject = MakeText("GoldBoosterText", button.transform, back, "GOLD");
		button.m_prefabName = "GoldBoosterLabel";
		button.setGoldBoosterSprite();
		var label = button.GetComponentInChildren<TextsUI>();
		PressOn(button.gameObject);
		Step();
		Assert.Equal((GlobalDefination.DIM_COLOR, GlobalDefination.DIM_COLOR), (label.m_texts[0].color, button.m_textObject.color));
		Release();
		Step();
		Assert.Equal((Color.white, Color.white), (label.m_texts[0].color, button.m_textObject.color));
	}

	[Fact]
	public void TextButtonShakesTo110PercentAndBack()
	{
		GameHost.Fresh();
		var button = MakeButton<ButtonWithText>("Shake", null, zero, A.NONE, null);
		// The button is built at a 60 by 40 scale. Shaking peaks near 66, which is 110 percent of
		// 60, and within 30 frames ends at exactly 60 by 40.
		button.startShaking(0.1f, 0.3f);
		float largest = 0f;
		for(int i = 0; i < 30; i++)
		{
			Step();
			largest = Math.Max(largest, button.transform.localScale.x);
		}
		Assert.InRange(largest, 64f, 66.01f);
		Assert.Equal(new Vector3(60f, 40f, 1f), button.transform.localScale);
	}

	[Fact]
	public void AnimatedButtonCyclesFramesAndFliesAway()
	{
		GameHost.Fresh();
		var fairy = MakeSpriteButton<SpriteButtonAnimation>("Fairy", sleeping(), up * 100f, A.NONE, null);
		Sprite[] frames = fairy.m_animationList = sprites(3);
		// At 4 frames a second each frame lasts 0.25 seconds. Samples at 0, 0.4, 0.65 and 0.9
		// seconds read frames 0, 1 and 2, then 0 after wrapping.
		fairy.m_frameRate = 4f;
		fairy.transform.parent.gameObject.SetActive(true);
		List<Sprite> shown = new List<Sprite> { fairy.m_renderer.sprite };
		foreach(float wait in new[] { 0.4f, 0.25f, 0.25f })
		{
			RunFor(wait);
			shown.Add(fairy.m_renderer.sprite);
		}
		Assert.Equal(new[] { frames[0], frames[1], frames[2], frames[0] }, shown);

		// Flying away turns the collider off and lifts the button past y 300. By 1.4 seconds it is
		// inactive with the collider back on, and reactivating puts it at its starting local
		// position.
		fairy.setFlyAway();
		Assert.False(fairy.GetComponent<Collider>().enabled);
		RunFor(1.1f);
		Assert.True(on(fairy) && fairy.transform.localPosition.y > 300f);
		RunFor(0.3f);
		Assert.Equal((false, true), (on(fairy), fairy.GetComponent<Collider>().enabled));
		fairy.gameObject.SetActive(true);
		Assert.Equal(up * 100f, fairy.transform.localPosition);
	}
}
