/*
 * Lazily created singleton that loads fonts from localized resources and maps font definitions to
 * them, falling back to the built-in Arial font. init must run before getFont, because it sets the
 * fallback and fills the cache. getFont turns a FontDefination into a FontType through
 * FontSettings, then looks that type up in the cache. Listeners subscribe to a delegate that
 * invokeFontChange calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class FontSystem
{

    protected static FontSystem m_instance;

    //the font dictionary
    private Dictionary<GlobalDefination.FontType, Font> m_fontDict = new Dictionary<GlobalDefination.FontType, Font>();

    //fallback font
    private Font m_fallbackFont;

    private GlobalDefination.onVoidFunction onChangeLanguage;
    //constructor
    public FontSystem() {

    }


    //get singleton instance
    public static FontSystem getInstance()
    {

        if (m_instance == null)
        {
            // The constructor loads nothing, so callers must still call init once.
            m_instance = new FontSystem();
        }
        return m_instance;
    }
    //initial
    public void init()
    {
        Debug.Log("Initialize font based on language code: " + LocalizationSystem.getCurrentLanguage());
        m_fallbackFont = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
        //load all the related fonts
        cacheFonts();
    }
    public void cacheFonts()
    {
        //load all the fonts into m_fontDict
        for (int i = 0; i < 6; i++)
        {
            // Casts the integers 0 to 5 to FontType. Types whose asset fails to load stay out of
            // the cache, and getFont returns the fallback for them.
            GlobalDefination.FontType _type = (GlobalDefination.FontType)i;

            Font _font = LocalizationSystem.getAssetFont(_type.ToString()) as Font;
            if (_font != null)
            {
                // Add throws on a key that is already present, so cacheFonts must run only once
                // per instance.
                m_fontDict.Add(_type, _font);
            }
        }

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// True as soon as getInstance has run, even before init.
    /// </summary>
    public static bool isInstanceReady {
        get {
            return m_instance != null;
        }
    }
    public void clearDelegateRef() {
        onChangeLanguage = null;
    }
    public void registerCallback(GlobalDefination.onVoidFunction callback) {
        onChangeLanguage += callback;
    }
    public void unRegisterCallback(GlobalDefination.onVoidFunction callback) {
        onChangeLanguage -= callback;
    }
    public void invokeFontChange() {
        // The delegate is null when nothing is subscribed or after clearDelegateRef.
        if (onChangeLanguage != null) {
            onChangeLanguage();
        }
    }
    //get a font based on definition, returns a fallback font if no defination found.
    public Font getFont(GlobalDefination.FontDefination defination)
    {
        FontSettings.FontDict _fonDict = FontSettings.Instance.getFont(defination);

        if (_fonDict == null) {
            // Mapping a missing setting to TOTAL sends it down the fallback branch and keeps the
            // null _fonDict from being dereferenced below.
            defination = GlobalDefination.FontDefination.TOTAL;
        }
        Font t_font = null;

        if (defination == GlobalDefination.FontDefination.TOTAL)
        {
            LogUtil.LogWarning("Font defination TOTAL is invalid. It's only used to count the enum!! Returning the fallback font");
            t_font = m_fallbackFont;
            return t_font;
        }

        //lookup the dictionary and return font
        if (m_fontDict.TryGetValue(_fonDict.m_fontType, out t_font))
        {
            return t_font;
        }
        else
        {
            LogUtil.LogWarning("Returning null font!! Will use the fallback font instead font in the list");
            t_font = m_fallbackFont;
            return t_font;
        }
    }
}
