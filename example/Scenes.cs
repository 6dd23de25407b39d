/*
 * Describes the game's scenes and its GameSystem prefab as builder methods that the engine host
 * calls when loading them. Register ties each Scene value to a name and a builder. The splash and
 * main menu build real object trees, and the five other scenes get only a camera. Builders create
 * objects with SceneBuilder and write the components' fields directly. The splash scene makes the
 * PopUpManager and fills its templates through PopTemplates.Build.
 */
using System.Collections.Generic;
using UnityEngine;
using EvmeVan;
using A = GlobalDefination.ControllerAction;

/// <summary>
/// The scenes and the prefab that a build of the game holds, as the engine would load them:
/// the splash (camera, PopUpManager with its mask, loading text and pop templates, GAAgent,
/// SplashScreen), the main menu, the other scenes (empty here) and "Prefab/GameSystem".
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// The index is the Scene value cast to int, which is also its build index, so
		// Application.loadedLevel compares directly with the enum.
		EngineHost.RegisterScene((int)GlobalDefination.Scene.SPLASH, "Splash", BuildSplash);
		EngineHost.RegisterScene((int)GlobalDefination.Scene.MAIN_MENU, "MainMenu", BuildMainMenu);
		EngineHost.RegisterScene((int)GlobalDefination.Scene.BEGIN_GAME, "BeginGame", BuildEmpty);
		EngineHost.RegisterScene((int)GlobalDefination.Scene.IN_GAME, "InGame", BuildEmpty);
		EngineHost.RegisterScene((int)GlobalDefination.Scene.FASTPACE_SELECTION, "FastPaceSelection", BuildEmpty);
		EngineHost.RegisterScene((int)GlobalDefination.Scene.FASTPACE_MODE, "FastPaceMode", BuildEmpty);
		EngineHost.RegisterScene((int)GlobalDefination.Scene.ALIENS_COLLECTION, "AliensCollection", BuildEmpty);
		EngineHost.RegisterPrefab("Prefab/GameSystem", BuildGameSystem);
	}

	static void BuildEmpty()
	{
		SceneBuilder.MakeCamera();
	}

	/// <summary>
	/// Builds the tree registered as Prefab/GameSystem. The root holds the GameSystem and its
	/// InputManager, and under it is the pop-in-pop with a background, three content sprites and a
	/// floating icon with an amount text.
	/// </summary>
	public static GameObject BuildGameSystem()
	{
		GameObject root = new GameObject("GameSystem");
		GameSystem gameSystem = root.AddComponent<GameSystem>();
		gameSystem.m_inputManager = root.AddComponent<InputManager>();

		GameObject popInPop = SceneBuilder.Make("PopInPop", root.transform, new Vector3(0f, 0f, -60f));
		LuckyPopInPop lucky = popInPop.AddComponent<LuckyPopInPop>();
		lucky.m_popBg = SceneBuilder.MakeSprite("PopInPopBg", popInPop.transform, Vector3.zero, 200, 120);
		lucky.m_contents = new List<BasicUnitySpriteSetup>();
		for(int i = 0; i < 3; i++)
		{
			// The contents are spaced 60 apart, at x -60, 0 and 60.
			SpriteRenderer content = SceneBuilder.MakeSprite("Content" + i, popInPop.transform, new Vector3(-60f + i * 60f, 0f, -1f), 40, 40);
			BasicUnitySpriteSetup setup = content.gameObject.AddComponent<BasicUnitySpriteSetup>();
			setup.m_renderer = content;
			setup.m_transform = content.transform;
			lucky.m_contents.Add(setup);
		}
		GameObject floating = SceneBuilder.Make("ContentWithText", popInPop.transform, new Vector3(0f, 0f, -1f));
		FloatingObjects floatingObjects = floating.AddComponent<FloatingObjects>();
		floatingObjects.m_object = SceneBuilder.MakeSprite("Icon", floating.transform, new Vector3(-30f, 0f, 0f), 40, 40);
		floatingObjects.m_textMesh = SceneBuilder.MakeText("Amount", floating.transform, new Vector3(20f, 0f, 0f), "");
		// The three floating sprites are blank 40 by 40 images.
		floatingObjects.m_energy = SceneBuilder.BlankSprite(40, 40);
		floatingObjects.m_gold = SceneBuilder.BlankSprite(40, 40);
		floatingObjects.m_spark = SceneBuilder.BlankSprite(40, 40);
		lucky.m_contentWithText = floatingObjects;
		gameSystem.m_popInPop = lucky;
		return root;
	}

	public static void BuildSplash()
	{
		SceneBuilder.MakeCamera();

		GameObject manager = SceneBuilder.Make("PopUpManager", null, Vector3.zero);
		PopUpManager popUpManager = manager.AddComponent<PopUpManager>();
		// the mask covers the screen behind the pops and blocks taps on what is under it
		popUpManager.m_mask = SceneBuilder.MakeQuad("Mask", manager.transform, new Vector3(0f, 0f, -10f), 2000f, 2000f, true);
		popUpManager.m_loadingParentObj = SceneBuilder.Make("Loading", manager.transform, Vector3.zero);
		Transform loading = popUpManager.m_loadingParentObj.transform;
		// The loading elements sit between z -95 and -99.6, nearer the camera at z -100 than the
		// mask and the pops, so they show over both.
		popUpManager.m_loadingBg = SceneBuilder.MakeQuad("LoadingBg", loading, new Vector3(0f, 0f, -95f), 320f, 80f, false);
		TextMesh loadingText = SceneBuilder.MakeText("LoadingText", loading, new Vector3(0f, 0f, -99.5f), "");
		popUpManager.m_loadingText = loadingText.gameObject.AddComponent<MaskLoadingText>();
		popUpManager.m_loadingText.m_text = loadingText;
		// The loading button sends NONE with no messagee. Its text is a child placed 0.1 nearer
		// the camera.
		popUpManager.m_loadingButton = SceneBuilder.MakeSpriteButton<SpriteButtonWithText>("LoadingButton", loading, new Vector3(0f, -60f, -99.6f), A.NONE, null);
		popUpManager.m_loadingButton.m_textObject = SceneBuilder.MakeText("Text", popUpManager.m_loadingButton.transform, new Vector3(0f, 0f, -0.1f), "");
		popUpManager.m_popInstancesParent = SceneBuilder.Make("PopTemplates", manager.transform, Vector3.zero);
		// The pop templates are built once, here, under the manager's PopTemplates object.
		PopTemplates.Build(popUpManager.m_popInstancesParent.transform);

		GameObject analytics = SceneBuilder.Make("GAAgent", null, Vector3.zero);
		GAAgent gaAgent = analytics.AddComponent<GAAgent>();
		// The analytics component sits on the same object as GAAgent, and the agent's field points
		// to it.
		gaAgent.m_analytics = analytics.AddComponent<GoogleAnalyticsV3>();

		GameObject splash = SceneBuilder.Make("SplashScreen", null, Vector3.zero);
		splash.AddComponent<SplashScreen>().m_logoSprite = SceneBuilder.MakeSprite("Logo", splash.transform, Vector3.zero, 256, 256);
	}

	static void BuildMainMenu()
	{
		SceneBuilder.MakeCamera();

		GameObject root = SceneBuilder.Make("MainMenu", null, Vector3.zero);
		MainMenu menu = root.AddComponent<MainMenu>();
		// The three layers have no parent and step from z 30 to 28, x 0 to 80 and width 320 to
		// 480. The front layer is nearest the camera.
		menu.m_spriteBack = SceneBuilder.MakeSprite("Back", null, new Vector3(0f, 0f, 30f), 320, 568);
		menu.m_spriteMiddle = SceneBuilder.MakeSprite("Middle", null, new Vector3(40f, 0f, 29f), 400, 568);
		menu.m_spriteFront = SceneBuilder.MakeSprite("Front", null, new Vector3(80f, 0f, 28f), 480, 568);
		menu.m_logoObject = SceneBuilder.MakeSprite("Logo", null, new Vector3(0f, 180f, 20f), 256, 128).gameObject;

		// the first page
		menu.m_mainMenuButtons = SceneBuilder.Make("MainMenuButtons", null, Vector3.zero);
		Transform page = menu.m_mainMenuButtons.transform;
		SceneBuilder.MakeSpriteButton<SpriteButtonBasic>("PlayButton", page, new Vector3(0f, 0f, 0f), A.onMainMenuClickPlay, root);
		// The bottom row runs from x -105 to 105 in steps of 70, leaving 10 between the 60-wide
		// buttons.
		SceneBuilder.MakeSpriteButton<SpriteButtonBasic>("HelpButton", page, new Vector3(-105f, -150f, 0f), A.onMainMenuClickHelp, root);
		SceneBuilder.MakeSpriteButton<SpriteButtonBasic>("OptionButton", page, new Vector3(-35f, -150f, 0f), A.openOptionPop, root);
		menu.m_gplayButton = SceneBuilder.MakeSpriteButton<SpriteButtonBasic>("GPlayButton", page, new Vector3(35f, -150f, 0f), A.onMainMenuGPlayClick, root).gameObject;
		menu.m_moreGamesObj = SceneBuilder.MakeSpriteButton<SpriteButtonBasic>("MoreGamesButton", page, new Vector3(105f, -150f, 0f), A.onMainMenuClickAliensCollection, root).gameObject;
		SceneBuilder.MakeSpriteButton<SpriteButtonBasic>("ResetButton", page, new Vector3(105f, -220f, 0f), A.toggleDebugConsole, root);

		// the mode selection, on the front layer to the right: it slides in with the backgrounds
		Transform front = menu.m_spriteFront.transform;
		// The mode buttons are children of the front layer, so they move with it, and each gets
		// m_transparency 0.6.
		menu.m_hiveModeButton = SceneBuilder.MakeSpriteButton<SpriteButtonFadeInOut>("HiveModeButton", front, new Vector3(80f, 40f, -8f), A.changeToBeginGame, root);
		menu.m_hiveModeButton.m_transparency = 0.6f;
		menu.m_fastPaceButton = SceneBuilder.MakeSpriteButton<SpriteButtonFadeInOut>("FastPaceButton", front, new Vector3(80f, -40f, -8f), A.onMainMenuClickFastPace, root);
		menu.m_fastPaceButton.m_transparency = 0.6f;
		menu.m_backToMainMenuButton = SceneBuilder.MakeSpriteButton<SpriteButtonBasic>("BackButton", front, new Vector3(-40f, -220f, -8f), A.onMainMenuClickBack, root);
		menu.m_storeButton = SceneBuilder.MakeSpriteButton<SpriteButtonBasic>("StoreButton", front, new Vector3(200f, -220f, -8f), A.onMainMenuStoreClick, root);

		menu.m_fairyButton = SceneBuilder.MakeSpriteButton<SpriteButtonAnimation>("FairyButton", null, new Vector3(100f, 120f, -5f), A.onClickedFairyButton, root);
		menu.m_fairyButton.m_animationList = new Sprite[] { SceneBuilder.BlankSprite(60, 40), SceneBuilder.BlankSprite(60, 40) };
		menu.m_fairyButton.m_frameRate = 8f;
		// The fairy button starts inactive, so GameObject.Find and Look cannot see it, and "tap
		// FairyButton" fails until it is activated.
		menu.m_fairyButton.gameObject.SetActive(false);
	}
}
