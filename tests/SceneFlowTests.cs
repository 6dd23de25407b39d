/*
 * checks scene changes and pops. A scene change waits for open pops, fades the mask in and out
 * around the load and can go back. The tests also cover the pop queue and its insert types, press
 * and release on a sprite button, the camera fitted to the screen aspect, and the in-game restart
 * confirmation. The helpers read whether a pop of a type is held and active, and the alpha of the
 * mask material.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Pop = GlobalDefination.PopType;
using Ins = GlobalDefination.PopInsertType;
using Scene = GlobalDefination.Scene;

public class SceneFlowTests
{
	static PopUpManager Pops { get { return PopUpManager.Instance; } }

	/// <summary>
	/// false both when no pop of that type is held and when it is held but inactive, so a queued
	/// pop that is not yet up counts as not shown.
	/// </summary>
	static bool shown(Pop type)
	{
		PopUpBase pop = Pops.getPopUpByType(type);
		return pop != null && pop.gameObject.activeInHierarchy;
	}

	static float maskAlpha { get { return Pops.m_mask.GetComponent<Renderer>().material.color.a; } }

	[Fact]
	public void ChangeSceneWaitsForThePopsFadesLoadsAndGoesBack()
	{
		GameHost.StartToMainMenu();
		Pops.openPop(Pop.POP_OPTION);

		// the second request comes while the first is pending and is dropped, since BEGIN_GAME is
		// what loads later.
		GameSystem.changeScene(Scene.BEGIN_GAME);
		GameSystem.changeScene(Scene.IN_GAME);
		// with the option pop open, the change does not start even after two seconds.
		EngineHost.RunFor(2f);
		Assert.Equal((int)Scene.MAIN_MENU, Application.loadedLevel);
		Assert.True(GameSystem.isChangingScene);

		// closing the pop lets the change run. A quarter second in, the mask is part way faded in.
		// It is nearly opaque when the new scene loads and is turned off once the fade out ends.
		Pops.closeFirstPopUp();
		EngineHost.RunFor(0.25f);
		Assert.True(Pops.m_mask.activeSelf);
		Assert.InRange(maskAlpha, 0.05f, 0.99f);
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevel == (int)Scene.BEGIN_GAME, 2f));
		Assert.True(maskAlpha > 0.9f);
		Assert.True(EngineHost.RunUntil(() => !Pops.m_mask.activeSelf, 2f));
		Assert.False(GameSystem.isChangingScene);
		Assert.Equal(Scene.BEGIN_GAME, GameSystem.CurrentScene);
		// the last screen hit sent to analytics names the new scene.
		Assert.Equal("BeginGame", GAAgent.Instance.m_analytics.m_hits.Last(h => h.m_kind == "screen").m_fields[0]);

		GameSystem.backToPrevScene();
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevel == (int)Scene.MAIN_MENU && !GameSystem.isChangingScene, 5f));
	}

	[Fact]
	public void PopQueueShowsTheFirstOpensTheNextOnCloseAndHidesTheMaskAtTheEnd()
	{
		GameHost.StartToMainMenu();
		// IMMEDIATE shows HELP at once, ahead of the two opened before it, which wait in line. The
		// mask stays on while a pop is up.
		Pops.openPop(Pop.POP_INFORMATION, Ins.RIGHT_AFTER_THIS);
		Pops.openPop(Pop.POP_OPTION, Ins.QUEUE);
		Pops.openPop(Pop.POP_HELP, Ins.IMMEDIATE);
		Assert.True(shown(Pop.POP_HELP) && !shown(Pop.POP_INFORMATION) && !shown(Pop.POP_OPTION));
		Assert.True(Pops.m_mask.activeSelf);

		// closing the front pop removes it and shows the next in line, INFORMATION and then
		// OPTION. The device back key closes the front pop in the same way.
		Pops.closeFirstPopUp();
		Assert.Null(Pops.getPopUpByType(Pop.POP_HELP));
		Assert.True(shown(Pop.POP_INFORMATION));

		EngineHost.PressBack();
		EngineHost.RunFor(0.1f);
		Assert.Null(Pops.getPopUpByType(Pop.POP_INFORMATION));
		Assert.True(shown(Pop.POP_OPTION));

		// stackPop shows a pop on top of the current one instead of putting it in the queue.
		Pops.stackPop(Pop.POP_MAX_ALIEN_REWARD);
		Assert.True(shown(Pop.POP_OPTION) && shown(Pop.POP_MAX_ALIEN_REWARD));
		Assert.True(PopUpManager.isPopRunning);

		// terminateAllPop clears both the queue and the stack. After one step, nothing runs and
		// the mask is off.
		Pops.terminateAllPop();
		EngineHost.Step();
		Assert.False(Pops.hasPopStack());
		Assert.False(PopUpManager.isPopRunning);
		Assert.False(Pops.m_mask.activeSelf);
	}

	/// <summary>
	/// INFORMATION and OPTION are opened first. The third pop, HELP, goes to the end with QUEUE, to
	/// the front with INSTANCE, and right after the shown INFORMATION with RIGHT_AFTER_THIS.
	/// </summary>
	[Theory]
	[InlineData(Ins.QUEUE, "POP_INFORMATION POP_OPTION POP_HELP")]
	[InlineData(Ins.INSTANCE, "POP_HELP POP_INFORMATION POP_OPTION")]
	[InlineData(Ins.RIGHT_AFTER_THIS, "POP_INFORMATION POP_HELP POP_OPTION")]
	public void APopOpenedWhileOthersRunTakesItsPlaceByInsertType(Ins insert, string order)
	{
		GameHost.StartToMainMenu();
		Pops.openPop(Pop.POP_INFORMATION);
		Pops.openPop(Pop.POP_OPTION);
		Pops.openPop(Pop.POP_HELP, insert);

		List<string> seen = new List<string>();
		// Single(shown) throws if none or more than one of the three is shown, so each round also
		// checks that exactly one pop is at the front.
		while(Pops.hasPopStack())
		{
			Pop front = new[] { Pop.POP_INFORMATION, Pop.POP_OPTION, Pop.POP_HELP }.Single(shown);
			seen.Add(front.ToString());
			Pops.closeFirstPopUp();
		}
		Assert.Equal(order, string.Join(" ", seen));
	}

	[Fact]
	public void ATapDimsOnPressActsOnReleaseAndIsIgnoredWhenDisabled()
	{
		GameHost.StartToMainMenu();
		GameObject help = GameObject.Find("HelpButton");
		SpriteRenderer sprite = help.GetComponent<SpriteRenderer>();

		// a press dims the sprite to half grey without acting, and the release turns it white
		// again and opens the pop.
		EngineHost.PressOn(help);
		EngineHost.Step();
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), sprite.color);
		Assert.False(shown(Pop.POP_HELP));
		EngineHost.Release();
		EngineHost.Step();
		Assert.Equal(Color.white, sprite.color);
		Assert.True(shown(Pop.POP_HELP));
		Pops.terminateAllPop();
		// after the dim is turned off and on again, a tap still leaves the sprite white.
		help.GetComponent<SpriteButtonBasic>().setButtonEnabledDim(false);
		help.GetComponent<SpriteButtonBasic>().setButtonEnabledDim(true);
		GameHost.Tap("HelpButton");
		Assert.Equal(Color.white, sprite.color);
		Pops.terminateAllPop();

		// with input off, a tap opens no pop.
		GameSystem.getInstance().m_inputManager.setInputEnable(false);
		GameHost.Tap("HelpButton");
		Assert.False(Pops.hasPopStack());
		GameSystem.getInstance().m_inputManager.setInputEnable(true);

		// this player has not finished the basic tutorial, so after the slide the store button
		// opens nothing.
		GameHost.Tap("PlayButton");
		EngineHost.RunFor(1.5f);
		GameHost.Tap("StoreButton");
		Assert.False(Pops.hasPopStack());
	}

	/// <summary>
	/// each row gives the screen width and height, the expected orthographic size, and the lift of
	/// the camera's y position.
	/// </summary>
	[Theory]
	[InlineData(1080, 1920, 284.4f, 40f)]
	[InlineData(1536, 2048, 266.7f, 24f)]
	[InlineData(640, 960, 240f, 0f)]
	public void TheCameraFitsTheAspect(int width, int height, float size, float lift)
	{
		GameHost.Fresh();
		EngineHost.SetScreenSize(width, height);
		EngineHost.LoadFirstScene();

		Assert.Equal(size, Camera.main.orthographicSize, 0.1f);
		Assert.Equal(lift, Camera.main.transform.position.y, 0.1f);
		Assert.Equal(lift, GameSystem.CameraYMovement, 0.1f);
		// the loading parent is raised by the same lift as the camera.
		Assert.Equal(GameSystem.CameraYMovement, Pops.m_loadingParentObj.transform.position.y);
	}

	[Fact]
	public void RestartConfirmedQuitsTheGameAndGoesToTheMainMenu()
	{
		// a restart with no callback asks with string 55. Yes clears the save, stores
		// hasSaveGame=0 and returns to the main menu.
		PopUpConfirmation pop = restartAskedInGame(null);
		Assert.Equal(StringTable.getString(55).ToUpper(), pop.m_messageText.text);

		GameHost.Tap("ConfirmYes");
		Assert.False(PlayerSystem.getInstance().getGameData().HasSaveGame);
		Assert.Contains("hasSaveGame=0", PlayerPrefs.GetString(PlayerGameData.PREFS_KEY));
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevel == (int)Scene.MAIN_MENU && !GameSystem.isChangingScene, 5f));
	}

	/// <summary>
	/// with a callback, yes passes true to it and the game goes on with its save kept. No, without
	/// a callback, keeps the game and calls nothing. In both rows the pop is gone and IN_GAME stays
	/// loaded.
	/// </summary>
	[Theory]
	[InlineData("ConfirmNo", false)]
	[InlineData("ConfirmYes", true)]
	public void RestartDeclinedOrWithACallbackStaysInTheGame(string button, bool withCallback)
	{
		bool? answer = null;
		// the cast on null gives the conditional a delegate type, which a lambda and a bare null
		// do not have on their own.
		restartAskedInGame(withCallback ? yes => answer = yes : (PopUpBase.onConfirm)null);

		GameHost.Tap(button);
		EngineHost.RunFor(1.5f);
		Assert.Equal(withCallback ? true : (bool?)null, answer);
		Assert.True(PlayerSystem.getInstance().getGameData().HasSaveGame);
		Assert.Equal((int)Scene.IN_GAME, Application.loadedLevel);
		Assert.False(Pops.hasPopStack());
	}

	/// <summary>
	/// starts a menu, makes a save, moves into the game and waits for the change to end before
	/// asking to restart. It returns the confirmation pop that the restart opened.
	/// </summary>
	static PopUpConfirmation restartAskedInGame(PopUpBase.onConfirm callback)
	{
		GameHost.StartToMainMenu();
		PlayerSystem.getInstance().getGameData().newGame();
		GameSystem.changeScene(Scene.IN_GAME);
		EngineHost.RunUntil(() => Application.loadedLevel == (int)Scene.IN_GAME && !GameSystem.isChangingScene, 5f);
		GameSystem.inGameRestartClick(callback);
		return (PopUpConfirmation)Pops.getPopUpByType(Pop.POP_CONFIRMATION);
	}
}
