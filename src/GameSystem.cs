using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

using GoogleMobileAds.Api;
using ChartboostSDK;

public class GameSystem : MonoBehaviour
{
	protected static GameSystem m_instance;

	//version object and fps counter
	public GameObject m_versionObject;
	public GameObject m_fpsObject;

	//reference to the input manager
	public InputManager m_inputManager;
	public LuckyPopInPop m_popInPop;

	public string m_versionName = "0.0";

	//the camera y movement value
	protected static float m_cameraMovementYPos = 0f;

	//used for screenshot
	protected Texture2D m_screenShotPic = null;

	//chane screen variables
	private static float m_fadeOutTime = 1f;
	private static float m_fadeInTime = 1f;

	//scene instant
	private static GlobalDefination.Scene m_nextScene;
	private static GlobalDefination.Scene m_currentScene;
	private static GlobalDefination.Scene m_prevScene;

	private static bool m_isChanging = false;

	//a generic delegate callcallback
	protected GlobalDefination.onVoidFunction m_callBackNo = null;
	protected GlobalDefination.onVoidFunction m_callBackYes = null;

	//a time check to get hour of day and check whether is wen (new day)
	public static bool m_checkTimeOccured = false;
	public static bool m_isNotificationSettable = false;

	//UiPanel
	private static UiPanel m_uiPanel;

	protected float m_clearTime = 0f;

	//android plugin
	protected AndroidJavaObject m_androidPlugin;

	public static bool m_isWatchingVideo = false;

	public bool m_showMoreGames = false;

	/* initial this will be called only once */
	public void init()
	{
		Destroy(m_versionObject);
		Destroy(m_fpsObject);

		m_callBackNo = null;
		m_clearTime = 0f;

		// Maps the loaded build index to the enum value at the same position, so Scene must list
		// scenes in build order.
		m_currentScene = (GlobalDefination.Scene)System.Enum.GetValues (typeof(GlobalDefination.Scene)).GetValue (Application.loadedLevel);
	}

	//call when screen is completely faded out
	private void onScreenFadeOut()
	{
		m_instance.resetSceneForInputManager();
		// Loads by the enum's integer value, which must equal the scene's build index.
		Application.LoadLevel((int)m_nextScene);
		// Polls for the new level, because the mask must not fade out before the scene is up.
		StartCoroutine("checkLoadingScreen");
	}

	public bool checkInternetConnection(bool _showMsg = true)
	{
		if(PluginAgent.Instance.isNetworkAvailable)
		{
			return true;
		}

		if(_showMsg)
		{
			PluginAgent.Instance.callDialogBox(StringTable.getString(47), StringTable.getString(53), StringTable.getString(49), null, true);
		}
		return false;
	}

	//callback when level is loaded
	private void OnLevelWasLoaded(int level) 
	{
		GAAgent.Instance.setScreenName(Application.loadedLevelName);
	}
	//start the progress of changing scene, it will show mask transition and invoke onScreenFadeOut when it's fully blocked.
	public void startSwitchScene()
	{
		//popUpManager show the blocking mask
		PopUpManager.Instance.startMaskFadeInScreen(m_instance.onScreenFadeOut, m_fadeInTime, 1f, "LOADING");
	}
	//start a check to see whether the current application level is the same with the next scene, it will use popupmanager to fadeout once is match.
	private IEnumerator checkLoadingScreen()
	{

		//check loaded level until the target level is loaded
		while(Application.loadedLevel != (int)m_nextScene)
		{
			yield return new WaitForSeconds (0.3f);
		}


		//when level loaded, call fade out on popUpManager and change the scene
		m_currentScene = m_nextScene;
		PopUpManager.Instance.startMaskFadeOutScreen(m_fadeOutTime);

		// Cleared only after the target level is loaded; until then changeScene and
		// backToPrevScene ignore every call.
		m_isChanging = false;
	}
	//start the screenshot once no pop is showing
	protected void readyTheScreenShot()
	{
		StartCoroutine("checkPopUpManagerisDone");
	}
	//this hack is because soemtimes eventmanager called together with screenshot, preventing this we added a simple check
	protected IEnumerator checkPopUpManagerisDone()
	{
		while(PopUpManager.Instance.hasAnyPopAppear())
		{
			yield return new WaitForSeconds (0.5f);
		}

		StartCoroutine("screenShotInProgress");
	}
	//capture current screen, scale it down and share it to facebook
	protected IEnumerator screenShotInProgress()
	{
		// ReadPixels needs the frame fully rendered, so capture waits for end of frame.
		yield return new WaitForEndOfFrame ();

		byte[] _picData = null;
		//if the translated pic is null, that means that the main copy have not been translated yet, so we have to translate it
		if(m_screenShotPic == null)
		{
			//get screen
			int _scrWidth = Screen.width;
			int _scrHeight = Screen.height;
			
			Texture2D screenShot = new Texture2D(_scrWidth, _scrHeight, TextureFormat.RGB24, false, true);
			screenShot.ReadPixels(new Rect(0f, 0f, (float)_scrWidth, (float)_scrHeight), 0, 0);
			screenShot.Apply();
			//scale it down
			
			if(_scrWidth > 480)
			{
				// Keeps the aspect ratio at width 480, e.g. 1080x1920 becomes 480x853.
				m_screenShotPic = ScaleTexture(screenShot, 480, (int)(480f/_scrWidth * _scrHeight));
				Destroy(screenShot);
			}else
			{
				m_screenShotPic = screenShot;
			}

			_picData = m_screenShotPic.EncodeToPNG();

			LogUtil.Log("finish screenshot, Sending Facebook");
		}

		// kalau belom set, baru di set jadi PNG
		if (_picData == null)
			_picData = m_screenShotPic.EncodeToPNG();

		string message = string.Empty;

		//post the content to fb
		FacebookActionManager.getInstance().postPicture(onScreenShotFacebookDone, _picData, message);
	}

	// scale the texture by sampling the source bilinearly for every pixel of the result
	private Texture2D ScaleTexture(Texture2D source,int targetWidth,int targetHeight) 
	{
		// i create a new readable texture where i can write the scaled pixels onto
		Texture2D result= new Texture2D(targetWidth, targetHeight, source.format, false);
		// we just get the pixels from our texture
		Color[] rpixels=result.GetPixels(0);   //incpixels for the layer
		// the step in normalized source coordinates for each result pixel
		float incX= (1.0f / source.width) * ((float)source.width / targetWidth);    
		// Both factors reduce to 1/targetHeight; incX likewise to 1/targetWidth, giving one
		// normalized step per result pixel.
		float incY= (1.0f / source.height) * ((float)source.height / targetHeight);    
		
		// now let's get to work - looping through every single pixel of our result image
		for(int px=0; px<rpixels.Length;px++)
		{     // for every pixel in our layer
			// px % targetWidth is the column and floor(px / targetWidth) the row of the flattened
			// pixel array.
			rpixels[px] = source.GetPixelBilinear(incX*(      ((float)px) % targetWidth),
			                                      incY*(Mathf.Floor(px/targetWidth))
			                                      );
		}
		// now we apply our new calculated pixels to our layer
		result.SetPixels(rpixels,0);  // put the rpixels to newly created one
		// and write it onto our empty texture
		result.Apply();        
		// and return the new texture object which is
		// the same as source just scaled to the target size
		return result;
	}

	//call when a screen shot is post to fb
	protected void onPostConfirmClickOk()
	{
		AliensCollection.setEndGameHappen();
		changeScene(GlobalDefination.Scene.ALIENS_COLLECTION, 0.5f, 0.5f);
	}
	//call when post progress is done
	protected void onScreenShotFacebookDone(bool _result = true, string _error = "")
	{
		if(_result)
		{
			PopUpManager.Instance.terminateAllPop();
			PluginAgent.Instance.callDialogBox("", string.Format(StringTable.getString(54), 300), StringTable.getString(49), this.onPostConfirmClickOk, false);
			// The 300 gold granted here must match the 300 formatted into the dialog above.
			PlayerSystem.getInstance().getInventory().addItemAmount(ItemID.GOLD, 300);
			PlayerSystem.getInstance().getMetaData().addIntoAchievement(GlobalDefination.AchievementType.COLLECT_GOLD, "", 300);
			PlayerSystem.getInstance().saveAfterShop();
		}else
		{
			PluginAgent.Instance.callDialogBox(StringTable.getString(47), StringTable.getString(128), StringTable.getString(49), PopUpManager.Instance.checkNextPop, false);
		}
	}
	public void resetSceneForInputManager()
	{
		m_instance.gameObject.GetComponent<InputManager>().resetScene();
	}
	public void setInputManagerBoard(GameObject _board)
	{
		m_instance.gameObject.GetComponent<InputManager>().setBoard(_board);
	}
	public bool randomGoldenFairyReward(out int _amount)
	{
		_amount = 0;
		// Random.Range with ints excludes the upper bound, so every entry of both tables is
		// equally likely. True means gold; false means the amount is from the ticket table.
		int _rndIndex = UnityEngine.Random.Range(0, GlobalDefination.FAIRY_GOLD_REWARDS.Length + GlobalDefination.FAIRY_FPTICKET_REWARDS.Length);

		if(_rndIndex < GlobalDefination.FAIRY_GOLD_REWARDS.Length)
		{
			_amount = GlobalDefination.FAIRY_GOLD_REWARDS[_rndIndex];
			return true;
		}else
		{
			_amount =  GlobalDefination.FAIRY_FPTICKET_REWARDS[_rndIndex - GlobalDefination.FAIRY_GOLD_REWARDS.Length];
			return false;
		}
	}
	//callback when screen shot is finish saved into the local storage, delete it automatically
	private void onScreenShotSaved(string _filePath)
	{
		File.Delete(_filePath);
	}
	private void onMemoryWarningDetected()
	{
	}
	//get singleton instance
	public static GameSystem getInstance()
	{
		if(m_instance == null)
		{
			GameObject t_loadedGameSystem = Resources.Load("Prefab/GameSystem") as GameObject;
			GameObject t_gameObject = (GameObject)Instantiate(t_loadedGameSystem);
			t_gameObject.name = "GameSystem";
			// Keeps the singleton alive across LoadLevel; without it the scene-change coroutine
			// would die with the old scene.
			DontDestroyOnLoad (t_gameObject);
			m_instance = t_gameObject.GetComponent<GameSystem>();
			

			//init the instance here
			m_instance.init();
			m_instance.resetSceneForInputManager();

			return m_instance;
		}
		return m_instance;
	}
	public static bool isInstanceReady()
	{
		return m_instance != null;
	}
    public static bool isChangingScene
    {
        get { return m_isChanging; }
    }

    public static GlobalDefination.Scene CurrentScene
    {
        get { return m_currentScene; }
    }

	void OnApplicationPause(bool _pause)
	{
		if(_pause)
		{
			// Going to background schedules the return reminder; coming back clears pending
			// notifications.
			scheduleNotTime();
		}
		else{
			PluginAgent.Instance.clearNotification();
			if(m_showMoreGames)
			{
				// Resuming while More Games is still flagged closes its mask and restores input.
				StartCoroutine(closeCBMask());
			}
		}
	}

	public static void initMainMenu()
	{
		checkNotMoney();
		initAdvertisement();
		CBAgent.Instance.cacheInitials(true, true, false);
	}

	public static void scheduleNotTime()
	{
		System.DateTime _dateNow = System.DateTime.Now;
		//add two days
		_dateNow = _dateNow.AddSeconds(172800);

		//if it's past 19
		if(_dateNow.Hour >= 19)
		{
			_dateNow = _dateNow.AddDays(1);
		}
		
		System.DateTime _notTime = new System.DateTime(_dateNow.Year, _dateNow.Month, _dateNow.Day, 19, 0, 0, 0); //_dateNow

		//schedule the notification
		PluginAgent.Instance.setNotification(StringTable.getString(0), StringTable.getString(57), _notTime, "ah_Not", 1);
	}

	public static void checkNotMoney()
	{
		if(PluginAgent.Instance.hasNotificationAction("ah_Not"))
		{
			// Int Random.Range excludes 700, so the bonus is 800 to 1499 gold.
			int _gotAmount = 800 + UnityEngine.Random.Range(0, 700);
			PlayerSystem.getInstance().getInventory().addItemAmount(ItemID.GOLD, _gotAmount);
			PopUpConfirmation _pop = PopUpManager.Instance.openPop(GlobalDefination.PopType.POP_INFORMATION, GlobalDefination.PopInsertType.QUEUE) as PopUpConfirmation;
			_pop.setTextMessage(string.Format(StringTable.getString(56), _gotAmount).ToUpper());
			_pop.setTheCallback(GameSystem.onClaimGoldCallback);
			// Requires the singleton to exist already; this path does not create it.
			m_instance.m_popInPop.setTheContents(ItemID.GOLD, _gotAmount);


			// The reward is saved at once so a crash cannot lose it or grant it twice from the
			// same notification.
			PlayerSystem.getInstance().getSetting().setPauseToZero();
			PlayerSystem.getInstance().getSetting().Save();
			PlayerSaveSystem.getInstance().Save();
		}
	}
	//change scene!
	public static void changeScene(GlobalDefination.Scene nextScene, float fadeInTime = 0.5f, float fadeOutTime = 0.5f)
	{
		if(m_isChanging) {
			return;
        }

        m_isChanging = true;

        m_nextScene = nextScene;
		m_prevScene = m_currentScene;

        m_fadeInTime = fadeInTime;
        m_fadeOutTime = fadeOutTime;

		//check for next pop
		if(!PopUpManager.isPopRunning)
        	m_instance.startSwitchScene();
	}

	//will change to previous scene
	public static void backToPrevScene(float fadeInTime = 0.5f, float fadeOutTime = 0.5f)
	{
		if(m_isChanging) {
			return;
		}
		
		m_isChanging = true;
		
		m_nextScene = m_prevScene;
		m_fadeInTime = fadeInTime;
		m_fadeOutTime = fadeOutTime;
		
		// Unlike changeScene, this does not wait for pops and does not update m_prevScene.
		PopUpManager.Instance.startMaskFadeInScreen(m_instance.onScreenFadeOut, m_fadeInTime, 1f, "LOADING");
	}

	
	public static void setCurrentScene(GlobalDefination.Scene _currentScene)
	{
		m_currentScene = _currentScene;
	}

	//set the inng pa
	public static void setInGamePanel(UiPanel _panel)
	{
		m_uiPanel = _panel;
	}
	public static UiPanel InGamePanel
	{
		get{
			return m_uiPanel;
		}
	}

	//clear the current screenshot if any
	public static void clearScreenShotIfAny()
	{
		if(m_instance != null && m_instance.m_screenShotPic != null)
		{
			Destroy(m_instance.m_screenShotPic);
			m_instance.m_screenShotPic = null;
		}
	}
	//prepare the screen and write the callback
	public static void readyToTakeScreenShot()
	{
		if(m_instance != null)
		{
			m_instance.readyTheScreenShot();
		}
	}
	//get the screenshot pic will be null if there's no screenshot pic that's been taken
	public static Texture2D ScreenShot
	{
		get
		{
			if(m_instance != null)
			{
				return m_instance.m_screenShotPic;
			}

			return null;
		}
	}

	//get the y movement compared to 320x480, its used for splash screen since the splash screen is custom
	public static float CameraYMovement
	{
		get
		{
			return m_cameraMovementYPos;
		}
	}


	//INTERFACE FUNCTION
	public static void adjustCamera()
	{
		//ADJUST CAMERA SIZE
		float _orthographicResult = 320f;

		//old 2:3 = 0.6666667
		float _oldAspect = 0.6666667f;
		//new 3:4 = 0.75
		float _newAspect = 0.75f;

		// For aspects 2:3 and below the width stays 320. Between 2:3 and 3:4 it grows linearly to
		// 400, e.g. 0.7083 gives 340. Past 3:4 it grows on from 400 by 120 per 0.0833 of aspect.
		if(Camera.main.aspect > _oldAspect && Camera.main.aspect <= _newAspect)
		{
			_orthographicResult += ((Camera.main.aspect - _oldAspect) / (_newAspect - _oldAspect)) * 80f;
		}
		else if(Camera.main.aspect > _newAspect)
		{
			_orthographicResult += 80f + ((Camera.main.aspect - _newAspect) / (_newAspect - _oldAspect)) * 120f;
		}

		// Width divided by twice the aspect gives half the visible height. For 9:16 that is 320 /
		// 1.125 = 284.4, and for 3:4 it is 400 / 1.5 = 266.7.
		Camera.main.orthographicSize = _orthographicResult/(2 * Camera.main.aspect);

		//MOVE CAMERA
		float _coverRatio = 0.225f;
		// For 9:16 the movement is (284.4 * 0.45 - 108) * 2 = 40. For 3:4 it is (266.7 * 0.45 -
		// 108) * 2 = 24.
		float _camYMovement = (((Camera.main.orthographicSize * 2 * _coverRatio) - 108f) * 2);
		if(_camYMovement > 0f)
		{
			Camera.main.transform.localPosition += new Vector3(0f, _camYMovement, 0f);
		}
		// Negative values are stored even though the camera only moves upward.
		m_cameraMovementYPos = _camYMovement;

		if(PopUpManager.isInstanceReady)
			PopUpManager.Instance.resetLoading();
	}

	#region SYSTEM
	//on restart button click
	public static void inGameRestartClick(PopUpBase.onConfirm _callback = null)	{
		PopUpConfirmation _pop = PopUpManager.Instance.openPop(GlobalDefination.PopType.POP_CONFIRMATION, GlobalDefination.PopInsertType.IMMEDIATE) as PopUpConfirmation;
		_pop.setTextMessage(StringTable.getString(55).ToUpper());
		//if callback is not null set the callback
		if(_callback != null)
		{
			_pop.setTheCallback(_callback);
		}else
		{
			_pop.setTheCallback(onQuitGameConfirmation);
		}
	}
	//callback after click
	private static void onQuitGameConfirmation(bool _yes)
	{
		if(_yes)
		{
			PlayerSystem.getInstance().quitGame();
			changeScene(GlobalDefination.Scene.MAIN_MENU);
		}
	}
	#endregion


	#region COIN

	//callback after claim
	protected static void onClaimGoldCallback(bool _yes)
	{
		if(m_uiPanel != null)
		{
			m_uiPanel.onRefreshUiPanel();
		}
		m_instance.m_popInPop.startAnimate();

		BeginGame.refreshBeginGamePanel();

		AudioManager.Instance.PlaySoundEffect(Audio.ITEMS_PURCHASED);
	}
	#endregion

	#region ADVERTISEMENT
	//init the interstitial and banner ads
	public static void initAdvertisement()
	{
		AdmobAgent.createInstanceIfNeed();
		//inter id
		AdmobAgent.Instance.initInterstitial("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");

		initBanner();
	}
	//init the banner
	public static void initBanner()
	{
		// No banner until more than one game has been played, nor for ad-free or boosted players.
		if(!PlayerSystem.getInstance().getSetting().isAdsFreeVersion && !PlayerSystem.getInstance().getSetting().isGoldBoosterOn() && !PlayerSystem.getInstance().getSetting().isEnergyBoosterOn() && !PlayerSystem.getInstance().getSetting().isMagnetOn && PlayerSystem.getInstance().getMetaData().getAchievementCounter(GlobalDefination.AchievementType.GAMECOUNT, "") > 1)
		{
			//banner id
			AdmobAgent.Instance.initBanner("YOUR_ADMOB_BANNER_UNIT_ID", AdSize.SmartBanner, AdPosition.Top);
		}
	}
	//start advertising interstitial period, inno itu splash screennya mas admob.
	public static void startAdvertisementInterstitialPeriod(bool _isFP)
	{
		//if the achievement is less than 1, we completely avoid the inter ad
		if(_isFP && PlayerSystem.getInstance().getMetaData().getAchievementCounter(GlobalDefination.AchievementType.FP_GAMECOUNT, "") <= 1)
			return;

		if(PlayerSystem.getInstance().getMetaData().getAchievementCounter(GlobalDefination.AchievementType.GAMECOUNT, "") <= 1)
			return;
		
		//if this is ads free version we do not need this, if the player used booster we wont start it too
		if(PlayerSystem.getInstance().getSetting().isAdsFreeVersion || PlayerSystem.getInstance().getSetting().isGoldBoosterOn() || PlayerSystem.getInstance().getSetting().isEnergyBoosterOn() || PlayerSystem.getInstance().getSetting().isMagnetOn)
		{
			return;
		}

		//chartboost interstitial
		//first check whether the chartboost has interstitial available
		if(CBAgent.Instance.playInterstitials())
		{
			// The handler removes itself on dismissal, so each shown interstitial gets exactly one
			// input re-enable.
			Chartboost.didDismissInterstitial += m_instance.onDismissInterstitials;
			m_instance.m_inputManager.setInputEnable(false);
		}else
		{
			AdmobAgent.Instance.startInterstitialPeriod();
		}
	}

	private void onDismissInterstitials(CBLocation _location)
	{
		Chartboost.didDismissInterstitial -= onDismissInterstitials;
		m_inputManager.setInputEnable(true);
	}
	
	//end advertising interstitial period
	public static void endAdvertisementInterstitialPeriod()
	{
		AdmobAgent.Instance.endInterstitialPeriod();
	}
	//totally stope adveertisement
	public static void stopAdvertisement()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(PlayerSystem.getInstance().getSetting().isAdsFreeVersion || PlayerSystem.getInstance().getSetting().isGoldBoosterOn() || PlayerSystem.getInstance().getSetting().isEnergyBoosterOn() || PlayerSystem.getInstance().getSetting().isMagnetOn)
			{
				AdmobAgent.Instance.deleteBanner();
			}
		}
	}
	//show more game
	public static void showMoreGames()
	{
		if(m_instance.checkInternetConnection())
		{
			m_instance.m_showMoreGames = true;
			PopUpManager.Instance.startMaskFadeInScreen(m_instance.onCBMaskIn, 1f, 0.5f, StringTable.getString(89).ToUpper());
			PopUpManager.Instance.m_loadingText.enabled = true;
			m_instance.m_inputManager.setInputEnable(false);

		}
	}

	private void onCBMaskIn()
	{
		CBAgent.Instance.playMoreApps(true);

		Chartboost.didDismissMoreApps += onDismissMoreApp;
		Chartboost.didFailToLoadMoreApps += onFailToLoadMoreApps;
		Chartboost.didCloseMoreApps += onDismissMoreApp;
		Chartboost.didDisplayMoreApps += onDisplayMoreApps;

		// If Chartboost shows nothing within 10 seconds, the mask is closed with an error dialog.
		Invoke("closeCBNoResponse", 10f);
	}

	private void onDisplayMoreApps(CBLocation _location)
	{
		Chartboost.didDisplayMoreApps -= onDisplayMoreApps;

		if(IsInvoking("closeCBNoResponse"))
		{
			// Display arrived in time, so the timeout must not close the shown page.
			CancelInvoke("closeCBNoResponse");
		}
	}

	private void closeCBNoResponse()
	{
		PluginAgent.Instance.callDialogBox("", StringTable.getString(322), StringTable.getString(49), null, true);
		StartCoroutine(closeCBMask());
	}

	private void onDismissMoreApp(CBLocation _location)
	{
		StartCoroutine(closeCBMask());
	}

	private void onFailToLoadMoreApps(CBLocation _location, CBImpressionError _error)
	{
		//if network
		if(_error == CBImpressionError.NetworkFailure)
		{
			PluginAgent.Instance.startCheckNetwork();
			PluginAgent.Instance.callDialogBox(StringTable.getString(47), StringTable.getString(53), StringTable.getString(49), null, true);
		}
		else
		{
			PluginAgent.Instance.callDialogBox("", StringTable.getString(322), StringTable.getString(49), null, true);
		}
		StartCoroutine(closeCBMask());
	}
	//close cb mask and set to loading
	private IEnumerator closeCBMask()
	{
		//set the time scale back to one
		if(Time.timeScale != 1f)
		{
			Time.timeScale = 1f;
		}

		if(IsInvoking("closeCBNoResponse"))
		{
			CancelInvoke("closeCBNoResponse");
		}
		Chartboost.didDisplayMoreApps -= onDisplayMoreApps;

		m_showMoreGames = false;
		//close more apps callback
		Chartboost.didDismissMoreApps -= onDismissMoreApp;
		Chartboost.didFailToLoadMoreApps -= onFailToLoadMoreApps;
		Chartboost.didCloseMoreApps -= onDismissMoreApp;
		PopUpManager.Instance.startMaskFadeOutScreen(1f);

		// Input stays blocked until the one-second fade-out has finished.
		yield return new WaitForSeconds(1f);

		m_inputManager.setInputEnable(true);
	}
	#endregion
}
