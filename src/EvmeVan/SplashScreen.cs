/*
 * Runs the start-up splash. Awake readies the shared systems, and Start fades the screen in and
 * tweens the logo. When the logo tween ends, a coroutine waits for sign-in and player data, then
 * moves to the main menu. It polls flags on GameAgent and PlayerSaveSystem every half second, so
 * the splash stays up as long as either is still busy.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

namespace EvmeVan{
	public class SplashScreen : MonoBehaviour {
		 public SpriteRenderer m_logoSprite;

		void Awake()
		{
			// The game's start: language, strings, fonts and the game system before anything reads them.
			LocalizationSystem.init();
			StringTable.init();
			FontSystem.getInstance().init();
			GameSystem.getInstance();
			GameSystem.adjustCamera();
			// the pop manager is not taken yet, so its loading text is moved with the camera here
			MonoSingleton<PopUpManager>.Instance.resetLoading();
		}
		
		void Start () 
		{
			// Offsets the splash vertically by GameSystem.CameraYMovement, which is read here
			// after adjustCamera has run in Awake.
			gameObject.transform.position += new Vector3(0f,GameSystem.CameraYMovement ,0f);
			AudioManager.Instance.StopBGM(true, 0.6f);
			MonoSingleton<PopUpManager>.Instance.setMaskBlackIn();
			MonoSingleton<PopUpManager>.Instance.startMaskFadeOutScreen(0.5f);
		    // HOTween.From animates from the given value back to the current one, so the logo goes
		    // from fully transparent to its set colour over 0.9 seconds.
		    HOTween.From(m_logoSprite.material,0.9f,new TweenParms().Prop("color",new Color(0f,0f,0f,0f)));
				
			// The scale tween waits 0.4 s and then grows the logo from half size over 0.5 s; its
			// OnComplete starts the sign-in wait about 0.9 s after Start.
			HOTween.From(m_logoSprite.transform,0.5f, new TweenParms().Prop("localScale",Vector3.one*0.5f).
				OnComplete(onSplashStay).
				Delay(0.4f).
				Ease(EaseType.EaseOutElastic));
		}
		
		void onSplashStay()
		{
		    Debug.Log("waiting for google play service process instead");
		    StartCoroutine(waitGPlayLogined());
		}
		
		 
		 /// <summary>
		 /// Waits 0.3 s before connecting and 0.5 s after, then checks m_authenticating every 0.5 s
		 /// until it clears; both outcomes end with a 1 s pause before onSplashDone.
		 /// </summary>
		 IEnumerator waitGPlayLogined()
		 {
             yield return new WaitForSeconds(0.3f);
             PlayerSaveSystem.getInstance().setConnect(); // GPlay service connect starts.
             yield return new WaitForSeconds(0.5f);
             while (GameAgent.Instance.m_authenticating)
             {
                 yield return new WaitForSeconds(0.5f);
             }
             yield return new WaitForSeconds(0.3f);
             
             // Without a login the player data is loaded from local prefs; with one, the coroutine
             // only waits until m_dataQuery becomes true.
             if(!PlayerSaveSystem.getInstance().m_isLoggin)
             {

                 PlayerSystem.getInstance().loadDataFromPrefs();
                 yield return new WaitForSeconds(1f);
                 onSplashDone();
             }
             else
             {
                 while (!PlayerSaveSystem.getInstance().m_dataQuery)
                 {
                     yield return new WaitForSeconds(0.5f);
                 }
                 yield return new WaitForSeconds(1f);
                 onSplashDone();
             }
             
		 }

		 void onSplashDone ()
		 {
			 GameSystem.changeScene(GlobalDefination.Scene.MAIN_MENU,0.5f,0.5f);
			 
			GameSystem.initMainMenu();
		 }
		 
	}
}
