/*
 * Drives the main menu. The first Play press fades out the menu buttons, slides the background
 * layers and logo to reveal the mode buttons, and Back reverses the slide. m_changingScene is set
 * when a slide starts and cleared only when its coroutine ends, so presses during the one-second
 * slide are ignored. Other handlers open pop-ups or change scene based on counters in the player
 * meta data. A golden fairy button offers a video-ad reward, gated by ad availability, at least
 * one counted game and a 15-minute cooldown stored in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenu : MonoBehaviour {
		
	/// <summary>
	/// True while the mode-selection view is shown instead of the first menu buttons.
	/// </summary>
	protected bool m_inGameMode;
	/// <summary>
	/// Set while a slide coroutine runs; Play and Back do nothing else while it is true.
	/// </summary>
	protected bool m_changingScene;
	
	public GameObject m_mainMenuButtons;
	public SpriteRenderer m_spriteBack;
	public SpriteRenderer m_spriteMiddle;
	public SpriteRenderer m_spriteFront;
	
	public SpriteButtonFadeInOut m_fastPaceButton;
	public SpriteButtonFadeInOut m_hiveModeButton;
	public SpriteButtonBasic m_backToMainMenuButton;
	public SpriteButtonAnimation m_fairyButton;
	
	public GameObject m_gplayButton;
	public GameObject m_logoObject;
	public SpriteButtonBasic m_storeButton;
	public GameObject m_moreGamesObj;
	
	/// <summary>
	/// Sprite bounds in world units, taken in Start; the differences between these sizes set how
	/// far each layer slides.
	/// </summary>
	protected Vector3 m_bgBackSize;
	protected Vector3 m_bgMiddleSize;
	protected Vector3 m_bgFrontSize;

    /// <summary>
    /// Kept across the click, the video callback and the claim callback, so the reward granted is
    /// the one shown in the pop.
    /// </summary>
    protected PopUpFairy m_fairyPop;
    protected bool m_isFairyRewardGold;
    protected int m_fairyRewardAmount;

	public static MainMenu m_instance = null;
	void Start () {
		
		
		m_bgBackSize = m_spriteBack.sprite.bounds.size;
		m_bgMiddleSize = m_spriteMiddle.sprite.bounds.size;
		m_bgFrontSize = m_spriteFront.sprite.bounds.size;
		
		AudioManager.Instance.ChangeBGM(Music.HIVE_MODE, 0.6f, 0.6f);
		AudioManager.Instance.PlayBGM(true, 0.6f);
		
		m_inGameMode = false;
		m_changingScene = false;

		m_instance = this;

        
        // The store starts unavailable and is made available only when the slide to mode selection
        // ends with the basic tutorial done.
        m_storeButton.setAvailable(false);
		
		
		refreshFastPaceButton();
		FastPaceBackEnd.resetSessionGameCount();
		
		TutorialSystem.checkFPActivatedTutorial();
    if (!PlayerSystem.getInstance().getSetting().isBasicTutorialDone)
    {
        // Until the basic tutorial is done the store button is also shown as disabled.
        m_storeButton.setButtonDisabled();
    }
    
    
    
    
    }
	
	
	/// <summary>
	/// With a GAMECOUNT of 0 the fast-pace button is disabled; one counted game or more enables it.
	/// </summary>
	public void refreshFastPaceButton()
	{
		
		if(PlayerSystem.getInstance().getMetaData().getAchievementCounter(GlobalDefination.AchievementType.GAMECOUNT,string.Empty)<1)
		{
			m_fastPaceButton.disableButtonFunc();
		}
		else
		{
			m_fastPaceButton.enableButtonFunc();
		}
	}
	
	
	
	/// <summary>
	/// Clears settings, the save game, tutorial inventory, meta data and high scores, and saves. It
	/// then disables the fast-pace button directly, sets up the basic tutorial and saves through
	/// PlayerSaveSystem.
	/// </summary>
	void reset(params string[] args)
	{
       
        PlayerSystem.getInstance().getSetting().resetSetting();
        PlayerSystem.getInstance().getGameData().clearSaveData();
        PlayerSystem.getInstance().getInventory().resetTutorialInventory();
		PlayerSystem.getInstance().getMetaData().reset();
        PlayerSystem.getInstance().getHighScores().reset();
		PlayerSystem.getInstance().saveEndGame();

		
		m_fastPaceButton.disableButtonFunc();

		TutorialSystem.getInstance();
		TutorialSystem.getInstance().setupBasicTutorial();


        PlayerSaveSystem.getInstance().Save();
	}

	/// <summary>
	/// A save game resumes straight in IN_GAME. Otherwise a GAMECOUNT above 1 goes to BEGIN_GAME,
	/// while 0 or 1 starts a new game directly in IN_GAME. Example: a count of 0 also resets the
	/// first-game shop, and a count of 1 does not.
	/// </summary>
	void changeToBeginGame()
	{
		
		if (PlayerSystem.getInstance().getGameData().HasSaveGame)
        {
            GameSystem.startAdvertisementInterstitialPeriod(false);
            PlayerSystem.getInstance().getGameData().resetHiveBoostsVars();
            GameSystem.changeScene(GlobalDefination.Scene.IN_GAME, 0.5f, 0.5f);
		}
		else
		{
			
			int gameCount = PlayerSystem.getInstance().getMetaData().getAchievementCounter(GlobalDefination.AchievementType.GAMECOUNT, string.Empty);
			if (gameCount > 1)
			{
				GameSystem.changeScene(GlobalDefination.Scene.BEGIN_GAME, 0.5f, 0.5f);
			}
			else
			{
				//first or second time the play
				PlayerSystem.getInstance().getGameData().newGame();
				 
				HiveBoostId[] alteredBeginningHiveBoost = new HiveBoostId[4];
				alteredBeginningHiveBoost[0] = HiveBoostId.Boost_04;
                if (gameCount == 0)
				{
					//first time
					alteredBeginningHiveBoost[1] = HiveBoostId.Boost_05;
					ShopSystem.getInstance().resetFirstGameShop();
				}
				else
				{
				    alteredBeginningHiveBoost[1] = HiveBoostId.NONE;
				}
				alteredBeginningHiveBoost[2] = HiveBoostId.NONE;
				alteredBeginningHiveBoost[3] = HiveBoostId.NONE;
				PlayerSystem.getInstance().getGameData().resetHiveBoostsVars();
				
                
                GameSystem.changeScene(GlobalDefination.Scene.IN_GAME, 0.5f, 0.5f);
			}
			
		}
		
	}
	
	
	/// <summary>
	/// Only the first press from the first menu acts: it sets both flags, refreshes the fairy
	/// button for the new view and starts the slide.
	/// </summary>
	void onMainMenuClickPlay()
	{
        if (m_changingScene)
            return;

        if (!m_inGameMode)
        {
            m_inGameMode = true;
            m_changingScene = true;
            checkFairyAvailable();

            StartCoroutine(setChangingToGameModeSelection());
        }
	}
	
	/// <summary>
	/// When unlocked, the first fast-pace game (FP_GAMECOUNT 0) initialises the back end, stops the
	/// music and opens FASTPACE_MODE; later ones open FASTPACE_SELECTION with its own music. When
	/// locked, an information pop shows the unlock message in upper case.
	/// </summary>
	void onMainMenuClickFastPace()
	{
		if(!m_fastPaceButton.isDisable)
		{
			int  gameCount = PlayerSystem.getInstance().getMetaData().getAchievementCounter(GlobalDefination.AchievementType.FP_GAMECOUNT, string.Empty);
			if (gameCount >= 1)
			{
				GameSystem.changeScene(GlobalDefination.Scene.FASTPACE_SELECTION, 0.5f, 0.5f);
				AudioManager.Instance.ChangeBGM(Music.FASTPACE_SELECTION, 1.5f, 0.5f);
			}
			else
			{
				
				FastPaceBackEnd.Instance.initialization();
					    
				GameSystem.changeScene(GlobalDefination.Scene.FASTPACE_MODE, 0.5f, 0.5f);
				AudioManager.Instance.StopBGM(true, 0.6f);
			}
			
		}
		else
		{
			PopUpConfirmation popUp = MonoSingleton<PopUpManager>.Instance.openPop(GlobalDefination.PopType.POP_INFORMATION, GlobalDefination.PopInsertType.QUEUE) as PopUpConfirmation;
			popUp.setTextMessage(StringTable.getString((int)String_table.FAST_PACE_UNLOCK_MESSAGE).ToUpper());
		}
		
	}
	
	void onMainMenuGPlayClick()
	{
		MonoSingleton<PopUpManager>.Instance.openPop(GlobalDefination.PopType.POP_GPLAY_SETTING, GlobalDefination.PopInsertType.QUEUE);
		
	}
	
	public void openOptionPop()
	{
		MonoSingleton<PopUpManager>.Instance.openPop(GlobalDefination.PopType.POP_OPTION, GlobalDefination.PopInsertType.QUEUE);
	}
	
	public void onMainMenuClickHelp()
	{
		MonoSingleton<PopUpManager>.Instance.openPop(GlobalDefination.PopType.POP_HELP,GlobalDefination.PopInsertType.QUEUE);
	}
	
	public void onMainMenuStoreClick()
	{
        PopUpShop popShop = MonoSingleton<PopUpManager>.Instance.openPop(GlobalDefination.PopType.POP_MENU_STORE, GlobalDefination.PopInsertType.QUEUE) as PopUpShop;
        popShop.setShopTabType(GlobalDefination.ShopTabType.ITEM);
        popShop.setOpenPlace(PopUpShop.ShopOpenPlace.MAIN_MENU);
        // Closing the shop checks the fairy again, so the button can appear or hide after a shop
        // visit.
        popShop.setCloseCallback(checkFairyAvailable);
	}
	
	public void onMainMenuClickAliensCollection()
	{
        GameSystem.showMoreGames();
	}
	
	
	
	public void toggleDebugConsole()
	{
        // The debug toggle wipes player progress through reset.
        reset(null);
    }
	
	
	
	/// <summary>
	/// Returns true when the press was taken, either during a slide or when leaving mode selection,
	/// and false on the first menu, where it does nothing.
	/// </summary>
	public bool onMainMenuClickBack()
	{
		if(m_changingScene)
			return true;
		
		if(m_inGameMode)
		{
			m_inGameMode = false;
			m_changingScene = true;
			StartCoroutine(setChangingBackToMainMenu());
			return true;
		}
		else
		{
			return false;
		}

	}
    /// <summary>
    /// The fairy shows only when a "goldenFairy" video ad is available, at least one game is
    /// counted and the cooldown has passed; otherwise it is hidden. SetActive is called only when
    /// the state actually changes.
    /// </summary>
    private void checkFairyAvailable()
    {
        if (VideoAdAgent.Instance.CheckVideoAdsAvailable("goldenFairy") && 
                PlayerSystem.getInstance().getMetaData().getAchievementCounter(GlobalDefination.AchievementType.GAMECOUNT, string.Empty)>=1 && checkFairyTime())
        {
            if (!m_fairyButton.gameObject.activeSelf)
            {
                m_fairyButton.gameObject.SetActive(true);
            }
        }
        else
        {
            
            if(m_fairyButton.gameObject.activeSelf)
                m_fairyButton.gameObject.SetActive(false);
        }

    }
    /// <summary>
    /// "hFairy" stores the next allowed UTC time as DateTime ticks; when the key is missing the
    /// fairy is allowed.
    /// </summary>
    bool checkFairyTime()
    {
        
        if (PlayerPrefs.HasKey("hFairy"))
        {
            long tick = long.Parse(PlayerPrefs.GetString ("hFairy"));
            System.DateTime nextAllowedTime = new System.DateTime( tick);
            if (System.DateTime.UtcNow < nextAllowedTime)
            {
                return false;
            }
            return true;
        }
        else
        {
            return true;
        }
        
       
    }
    void setNewFairyTime()
    {
        // 900 s is a 15-minute cooldown: an answer given at time T keeps the button hidden at
        // every check until T plus 15 minutes.
        System.DateTime nextAllowedTime = System.DateTime.UtcNow.AddSeconds(900d);

        PlayerPrefs.SetString("hFairy", nextAllowedTime.Ticks.ToString());
        
    }
   
    private void onClickedFairyButton()
    { 
        // The reward is rolled when the pop opens, before the player chooses, and the pop displays
        // that same reward.
        m_fairyPop = MonoSingleton<PopUpManager>.Instance.openPop(GlobalDefination.PopType.POP_FAIRY, GlobalDefination.PopInsertType.IMMEDIATE) as PopUpFairy;
        m_isFairyRewardGold= GameSystem.getInstance().randomGoldenFairyReward(out m_fairyRewardAmount);
        m_fairyPop.setPopUpContent(m_isFairyRewardGold,m_fairyRewardAmount);
        m_fairyPop.setFairyPopUp(onFairyWatchVideo);
    
    }
    /// <summary>
    /// Either answer starts the cooldown. The analytics label joins the reward kind and amount, so
    /// 50 gold is sent as "GOLD_50".
    /// </summary>
    void onFairyWatchVideo(bool _watch)
    {
        if(_watch)
        {
            // Audio and the watching flag stay paused or set for the length of the video;
            // onFairyVideoDone undoes both whatever the result.
            AudioListener.pause = true;
            GameSystem.m_isWatchingVideo = true;
            VideoAdAgent.Instance.ShowVideoAds("goldenFairy", onFairyVideoDone);
            m_fairyButton.gameObject.SetActive(false);
            GAAgent.Instance.sendEvent("Golden_Alien", "Yes",(m_isFairyRewardGold ? "GOLD_" : "FPTicket_")+m_fairyRewardAmount, 1L);
        }
        else
        {
            m_fairyButton.setFlyAway();
            GAAgent.Instance.sendEvent("Golden_Alien","No", (m_isFairyRewardGold ? "GOLD_" : "FPTicket_") + m_fairyRewardAmount, 1L);
            
        }
        setNewFairyTime();
    }
    /// <summary>
    /// On success the pop switches to a claim step whose callback grants the reward; on failure it
    /// closes and nothing is granted.
    /// </summary>
    void onFairyVideoDone(bool _success)
    {
        AudioListener.pause = false;
        GameSystem.m_isWatchingVideo= false;
        if(_success)
        {
            m_fairyPop.setClaimPopUp(onFairyReward);
            
        }
        else
        {
            m_fairyPop.closeThePop();
            
        }
    }
    /// <summary>
    /// Gold also counts toward the COLLECT_GOLD achievement, while the fast-pace ticket reward does
    /// not; both branches then save and play the purchase sound.
    /// </summary>
    void onFairyReward()
    {
        if (m_isFairyRewardGold)
        {
            PlayerSystem.getInstance().getInventory().addItemAmount(ItemID.GOLD, m_fairyRewardAmount);
            GameSystem.getInstance().m_popInPop.setTheContents (ItemID.GOLD, m_fairyRewardAmount);
            GameSystem.getInstance().m_popInPop.startAnimate();
            PlayerSystem.getInstance().getMetaData().addIntoAchievement(GlobalDefination.AchievementType.COLLECT_GOLD, string.Empty, m_fairyRewardAmount);
        }
        else
        {
            PlayerSystem.getInstance().getInventory().addItemAmount(ItemID.FP_EXENTRY, m_fairyRewardAmount);
            GameSystem.getInstance().m_popInPop.setTheContents(ItemID.FP_EXENTRY, m_fairyRewardAmount);
            GameSystem.getInstance().m_popInPop.startAnimate();
        }
        
        PlayerSystem.getInstance().saveAfterShop();
        AudioManager.Instance.PlaySoundEffect(Audio.ITEMS_PURCHASED);
    }

    /// <summary>
    /// Fades the buttons out over 0.25 s and waits, then hides them and makes the mode buttons
    /// unavailable. Next it slides the middle and front layers and raises the logo, waits 1 s to
    /// match the 1 s tweens, and re-enables the buttons before clearing the flag.
    /// </summary>
    IEnumerator setChangingToGameModeSelection()
    {
        iTween.FadeTo(m_mainMenuButtons,0f,0.25f);

		yield return new WaitForSeconds(0.25f);
        m_backToMainMenuButton.setAvailable(false);
        m_hiveModeButton.setAvailable(false);
        m_fastPaceButton.setAvailable(false);
		m_mainMenuButtons.SetActive(false);


		Vector3 _newPosition = m_spriteMiddle.gameObject.transform.position;
        // Each layer moves left by how much wider it is than the back layer. Example: a back of 20
        // and a middle of 24 moves the middle 4 units left.
        _newPosition.x -= m_bgMiddleSize.x - m_bgBackSize.x;

        iTween.MoveTo(m_spriteMiddle.gameObject, iTween.Hash(
                                                            "position", _newPosition,
                                                            "time", 1f,
                                                            "easeType", iTween.EaseType.easeOutQuad));



        _newPosition = m_spriteFront.gameObject.transform.position;
        _newPosition.x -= m_bgFrontSize.x - m_bgBackSize.x;
        iTween.MoveTo(m_spriteFront.gameObject, iTween.Hash(
                                                            "position", _newPosition,
                                                            "time", 1f,
                                                            "easeType", iTween.EaseType.easeOutQuad));


        // The logo rises 400 units; the slide back lowers it by the same amount.
        Vector3 _posTo = m_logoObject.transform.position + new Vector3(0, 400f, 0f);
        iTween.MoveTo(m_logoObject, iTween.Hash(
                                                            "position", _posTo,
                                                            "time", 1f,
                                                            "easeType", iTween.EaseType.easeOutQuad));

		yield return new WaitForSeconds(1f);
		
        m_backToMainMenuButton.setAvailable(true);
    
        m_hiveModeButton.setAvailable(true);
        m_fastPaceButton.setAvailable(true);

        if (PlayerSystem.getInstance().getSetting().isBasicTutorialDone)
        {
            m_storeButton.setAvailable(true);
        }
		m_changingScene = false;
	}
	
	void onMainMenuButtonsFadeOff()
	{
		m_mainMenuButtons.SetActive(false);
		// Hides the buttons and slides the middle and front layers the same distances as the
		// forward coroutine. It leaves the logo, button availability and both flags untouched.
		Vector3  _newPosition = m_spriteMiddle.gameObject.transform.position;
                _newPosition.x -= m_bgMiddleSize.x-m_bgBackSize.x;
                
                iTween.MoveTo(m_spriteMiddle.gameObject, iTween.Hash(
                                                                    "position",_newPosition,
                                                                    "time", 1f,
                                                                    "easeType",iTween.EaseType.easeOutQuad));
                
                
                
                _newPosition = m_spriteFront.gameObject.transform.position;
                _newPosition.x -= m_bgFrontSize.x-m_bgBackSize.x;
                iTween.MoveTo(m_spriteFront.gameObject, iTween.Hash(
                                                                    "position",_newPosition,
                                                                    "time",1f,
                                                                    "easeType",iTween.EaseType.easeOutQuad));

	}
	
	/// <summary>
	/// Adds back the same distances the forward slide subtracted, and lowers the logo 400 units.
	/// After 1 s the buttons are shown and faded to full alpha over 0.25 s. The flag is cleared as
	/// that fade starts, not when it ends.
	/// </summary>
	IEnumerator setChangingBackToMainMenu()
	{
		m_storeButton.setAvailable(false);
		
		Vector3 _posTo = m_logoObject.transform.position - new Vector3(0, 400f, 0f);
        iTween.MoveTo(m_logoObject, iTween.Hash(
                                                            "position", _posTo,
                                                            "time", 1f,
                                                            "easeType", iTween.EaseType.easeOutQuad));
        Vector3  _newPosition = m_spriteMiddle.gameObject.transform.position;
		_newPosition.x += m_bgMiddleSize.x-m_bgBackSize.x;
		
		iTween.MoveTo(m_spriteMiddle.gameObject, iTween.Hash(
                                                            "position",_newPosition,
                                                            "time", 1f,
                                                            "easeType",iTween.EaseType.easeOutQuad));


		_newPosition = m_spriteFront.gameObject.transform.position;
		_newPosition.x += m_bgFrontSize.x-m_bgBackSize.x;
		iTween.MoveTo(m_spriteFront.gameObject, iTween.Hash(
                                                            "position",_newPosition,
                                                            "time",1f,
                                                            "easeType",iTween.EaseType.easeOutQuad));

		yield return new WaitForSeconds(1f);
		m_mainMenuButtons.SetActive(true);
		iTween.FadeTo(m_mainMenuButtons,iTween.Hash("alpha",1f,
                                               "time",0.25f,
                                               "easeType",iTween.EaseType.linear));
        
		m_changingScene = false;
	}

}
