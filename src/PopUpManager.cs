/*
 * A persistent singleton that creates, orders and shows pop-ups and owns the screen mask. At init
 * it registers each PopUpBase template under m_popInstancesParent by object name. Opening a pop
 * clones the template named after the PopType, parents the clone to the manager and readies it.
 * m_popList holds the order, with index 0 as the pop being shown, and checkNextPop moves on once a
 * pop has been removed. The same mask darkens the screen behind pops, and when placed in front of
 * the camera it fades the screen and then runs a callback; a cloned mask dims the screen during
 * warp use.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PopUpManager : MonoSingleton<PopUpManager> {
    public GameObject m_mask;
    public MaskLoadingText m_loadingText;
    public SpriteButtonWithText m_loadingButton;
    public GameObject m_loadingBg;
    public GameObject m_loadingParentObj;

    public GameObject m_popInstancesParent;

    protected List<PopUpBase> m_popList;
    /// <summary>
    /// Static, so isPopRunning can be read without the instance. It is set when a pop opens and
    /// cleared only when checkNextPop finds the list empty.
    /// </summary>
    protected static bool m_popUpRunning = false;
    /// <summary>
    /// Set by startMaskFadeInScreen and used once by onMaskFadeIn.
    /// </summary>
    protected GlobalDefination.onVoidFunction m_callBack = null;

    [HideInInspector]
    public GameObject m_wormholeMask;

    /// <summary>
    /// The mask's resting place behind the pops, restored after each full-screen fade.
    /// </summary>
    protected Vector3 m_maskOriLoc;

    protected Dictionary<string, GameObject> m_popListInstances;

    public static bool isPopRunning
    {
        get { return m_popUpRunning; }
    }
    protected override void init()
    {
        DontDestroyOnLoad(gameObject);

        m_loadingText.enabled = false;
        m_loadingBg.SetActive(false);
        // The loading button label is upper-cased here but not in setUploadingHappens.
        m_loadingButton.setTextStr(StringTable.getString(263).ToUpper());
        m_loadingButton.gameObject.SetActive(false);

        m_popList = new List<PopUpBase>();
        createMaskTexture();

        m_wormholeMask = null;
        m_callBack = null;

        // Recorded after createMaskTexture so later fades can return the mask to this position.
        m_maskOriLoc = m_mask.transform.position;

        instantiatePopContents();
    }

    protected void instantiatePopContents()
    {
        m_popListInstances = new Dictionary<string, GameObject>();

        // The parent is active only while templates are collected and is then hidden, so the
        // templates never stay on screen.
        m_popInstancesParent.SetActive(true);

        PopUpBase[] popUpBases = m_popInstancesParent.GetComponentsInChildren<PopUpBase>(true);
        foreach (PopUpBase popUpBase in popUpBases)
            m_popListInstances.Add(popUpBase.gameObject.name, popUpBase.gameObject);

        m_popInstancesParent.SetActive(false);


        LocalizeFont[] localizeFonts = m_popInstancesParent.GetComponentsInChildren<LocalizeFont>(true);
        foreach (LocalizeFont fonts in localizeFonts)
        {
            fonts.m_doItOnceOnly = true;
            fonts.onChangeLanguage();
        }
    }

    public void ChangeLanguage()
    {
        LocalizeFont[] localizeFonts = m_popInstancesParent.GetComponentsInChildren<LocalizeFont>(true);
        foreach (LocalizeFont fonts in localizeFonts)
            fonts.onChangeLanguage();
    }

    public bool hasPopStack()
    {
        return m_popList.Count > 0;
    }

    public bool hasAnyPopAppear()
    {
        for (int i = 0; i < m_popList.Count; i++)
        {
            if (m_popList[i].gameObject.activeInHierarchy)
                return true;
        }

        return false;
    }

    public void terminateAllPop()
    {
        for (int i = 0; i < m_popList.Count; i--, i++)
            m_popList[i].closeThePopImmediately();
    }

    public void closeFirstPopUp()
    {
        // The back action goes only to the front pop, and only while it is visible.
        if (m_popList.Count > 0 && m_popList[0].gameObject.activeInHierarchy)
            m_popList[0].onBackPressed();
    }

    /// <summary>
    /// Unlike openPop, this activates the pop at once and appends it, without calling openThePop or
    /// setting the running flag.
    /// </summary>
    public PopUpBase stackPop(GlobalDefination.PopType _popType)
    {
        GameObject newPop = initPopByName(_popType.ToString());
        newPop.SetActive(true);

        // Renaming removes Unity's (Clone) suffix so getPopUpByType can match the PopType name.
        newPop.name = _popType.ToString();

        PopUpBase thePop = newPop.GetComponent<PopUpBase>();

        newPop.transform.parent = MonoSingleton<PopUpManager>.Instance.transform;
        thePop.readyThePop();

        m_popList.Add(thePop);
        openMask();

        return thePop;
    }

    public PopUpBase openPop(GlobalDefination.PopType _popType, GlobalDefination.PopInsertType _popInsertType = GlobalDefination.PopInsertType.QUEUE)
    {
        GameObject newPop = initPopByName(_popType.ToString());
        newPop.name = _popType.ToString();

        PopUpBase thePop = newPop.GetComponent<PopUpBase>();

        newPop.transform.parent = MonoSingleton<PopUpManager>.Instance.transform;
        thePop.readyThePop();

        if (_popInsertType == GlobalDefination.PopInsertType.QUEUE)
        {
            // QUEUE appends the pop. It opens now only if no pop is running; otherwise it waits
            // for checkNextPop.
            m_popList.Insert(m_popList.Count, thePop);
            if (!isPopRunning)
            {
                thePop.openThePop();
                openMask();

                m_popUpRunning = true;
            }
        }
        else if (_popInsertType == GlobalDefination.PopInsertType.INSTANCE)
        {
            // INSTANCE hides the front pop without removing it and puts the new pop in front, so
            // checkNextPop opens the hidden pop again once the new one is removed.
            if (hasAnyPopAppear())
                m_popList[0].hideThePop();

            m_popList.Insert(0, thePop);
            thePop.openThePop();
            openMask();
            m_popUpRunning = true;
        }
        else if (_popInsertType == GlobalDefination.PopInsertType.RIGHT_AFTER_THIS)
        {
            // RIGHT_AFTER_THIS, while a pop is running, puts the new pop next in line behind the
            // current one; for example, [A, B] becomes [A, new, B].
            if (isPopRunning)
            {
                m_popList.Insert(1, thePop);
            }
            else
            {
                m_popList.Add(thePop);
                thePop.openThePop();
                openMask();
                m_popUpRunning = true;
            }
        }

        return thePop;
    }

    public void removePopFromList(PopUpBase _thePop)
    {
        m_popList.Remove(_thePop);
    }

    /// <summary>
    /// Opens whatever is at index 0, so the finished pop must already be out of the list. When the
    /// list is empty, it hides the mask and starts any pending scene switch.
    /// </summary>
    public void checkNextPop()
    {
        if (m_popList.Count > 0)
        {
            m_popList[0].openThePop();
            m_popUpRunning = true;
        }
        else
        {
            closeMask();
            m_popUpRunning = false;

            if (GameSystem.isChangingScene)
                GameSystem.getInstance().startSwitchScene();
        }
    }

    public PopUpBase getLastPopUp()
    {
        // Expects a non-empty list; an empty one throws ArgumentOutOfRangeException.
        return m_popList[m_popList.Count - 1];
    }

    public PopUpBase getPopUpByType(GlobalDefination.PopType _popType)
    {
        for (int i = 0; i < m_popList.Count; i++)
        {
            // Depends on the names set in openPop and stackPop.
            if (m_popList[i].gameObject.name == _popType.ToString())
                return m_popList[i];
        }

        return null;
    }

    private void createMaskTexture()
    {
        Texture2D whiteFlash = null;
        // A 1x1 black texture; the material colour then sets its tint and alpha.
        whiteFlash = new Texture2D(1, 1);
        whiteFlash.SetPixel(0, 0, Color.black);
        whiteFlash.Apply();
        m_mask.GetComponent<Renderer>().material.mainTexture = whiteFlash;
        m_mask.SetActive(false);
    }

    private void openMask()
    {
        if (m_mask != null)
        {
            m_mask.SetActive(true);
        }
    }

    private void closeMask()
    {
        if (m_mask != null)
        {
            m_mask.SetActive(false);
        }
    }

    public void setMaskBlackIn()
    {
        m_mask.SetActive(true);
        // White at alpha 1 shows the black texture fully opaque, and the mask moves one unit along
        // z from the camera so that it covers the scene.
        m_mask.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
        m_mask.transform.position = Camera.main.transform.position + new Vector3(0f, 0f, 1f);
    }

    public void startMaskFadeInScreen(GlobalDefination.onVoidFunction _callback, float fadeInTime = 1f, float _transparency = 1f, string _showMsg = "LOADING")
    {
        m_callBack = _callback;

        m_mask.SetActive(true);
        m_mask.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0f);
        m_mask.transform.position = Camera.main.transform.position + new Vector3(0f, 0f, 1f);

        m_loadingText.setLoadingText(_showMsg);

        // Fades alpha from 0 to _transparency, after which iTween calls onMaskFadeIn on this
        // object by name.
        iTween.FadeTo(m_mask, iTween.Hash(
            "amount", _transparency,
            "time", fadeInTime,
            "oncomplete", "onMaskFadeIn",
            "oncompletetarget", gameObject,
            "easeType", iTween.EaseType.easeOutCirc));
    }

    public void setUploadingHappens(GameObject _callbackObject, GlobalDefination.ControllerAction _buttonAction)
    {
        // Shows the loading background and a button that sends _buttonAction to _callbackObject;
        // setUploadingDone clears both.
        m_loadingBg.SetActive(true);
        m_loadingButton.gameObject.SetActive(true);

        m_loadingButton.setTextStr(StringTable.getString(263));
        m_loadingButton.message = _buttonAction;
        m_loadingButton.messagee = _callbackObject;
    }

    public void setUploadingDone()
    {
        m_loadingBg.SetActive(false);
        m_loadingButton.gameObject.SetActive(false);

        m_loadingButton.message = GlobalDefination.ControllerAction.NONE;
        m_loadingButton.messagee = null;
    }

    public void startMaskFadeInWarpPowerUse()
    {
        // Only one warp mask exists at a time, and a call made during its fade-out also returns
        // here until onWarpMaskFadeOut destroys it.
        if (m_wormholeMask != null)
            return;

        // Cloned from m_mask in its current state, then placed at z 80 and faded to alpha 0.5 over
        // 0.5 s.
        m_wormholeMask = (GameObject)GameObject.Instantiate(m_mask);
        m_wormholeMask.SetActive(true);
        m_wormholeMask.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0f);

        Vector3 newPos = m_wormholeMask.transform.position;
        newPos.z = 80f;

        m_wormholeMask.transform.position = newPos;

        iTween.FadeTo(m_wormholeMask, 0.5f, 0.5f);
    }

    public void startMaskFadeOutWarpPowerUse()
    {

        if (m_wormholeMask != null)
        {
            // Stopping first keeps the fade-in tween from running alongside the fade-out.
            iTween.Stop(m_wormholeMask);
            iTween.FadeTo(m_wormholeMask, iTween.Hash(
                "alpha", 0f,
                "time", 0.3f,
                "oncomplete", "onWarpMaskFadeOut",
                "oncompletetarget", gameObject,
                "easeType", iTween.EaseType.easeOutCirc));
        }
    }

    private void onWarpMaskFadeOut()
    {
        if (m_wormholeMask != null)
        {
            GameObject.Destroy(m_wormholeMask);
            m_wormholeMask = null;
        }
    }

    private void onMaskFadeIn()
    {
        if (ShopSystem.getInstance().isPurchasing || FacebookActionManager.getInstance().isProcessing() || ShopSystem.getInstance().isRestoring || GameSystem.getInstance().m_showMoreGames)
        {
            m_loadingText.enabled = true;
            m_loadingText.gameObject.SetActive(true);
        }

        if (m_callBack != null)
        {
            // Cleared before the call so a later fade-in without a new callback calls nothing, and
            // a callback that starts another fade keeps that fade's callback.
            GlobalDefination.onVoidFunction callBack = m_callBack;
            m_callBack = null;
            callBack();
        }
    }

    public void startMaskFadeOutScreen(float fadeOutTime = 1f)
    {
        m_loadingText.enabled = false;

        // When the fade finishes, onMaskFadeOut moves the mask back behind the pops.
        iTween.FadeTo(m_mask, iTween.Hash(
            "amount", 0f,
            "time", fadeOutTime,
            "oncomplete", "onMaskFadeOut",
            "oncompletetarget", gameObject,
            "easeType", iTween.EaseType.easeInCirc));
    }

    public void setMaskBackToBehindPop()
    {
        // Ends any fade at once without its oncomplete callback, and returns the mask,
        // transparent, to its resting place.
        iTween.Stop(m_mask);
        m_mask.GetComponent<Renderer>().material.color = new Color(0f, 0f, 0f, 0f);
        m_mask.transform.position = m_maskOriLoc;

        m_loadingText.enabled = false;
    }

    private void onMaskFadeOut()
    {
        m_mask.GetComponent<Renderer>().material.color = new Color(0f, 0f, 0f, 0f);
        m_mask.transform.position = m_maskOriLoc;

        // The mask stays active while pops remain, as the backdrop behind them.
        if (!hasPopStack())
            m_mask.SetActive(false);
    }

    public void resetLoading()
    {
        // Places the loading group at the camera's vertical offset.
        m_loadingParentObj.transform.position = new Vector3(0f, GameSystem.CameraYMovement, 0f);
    }

    private GameObject initPopByName(string _name)
    {
        // Returns null for a name with no template, so each PopType passed to the open methods
        // needs a template with that name.
        if (m_popListInstances.ContainsKey(_name))
            return GameObject.Instantiate(m_popListInstances[_name]) as GameObject;
        else
            return null;
    }
}
