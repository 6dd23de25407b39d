/*
 * Gives a TextMesh the font for m_defination, plus a size, line spacing and vertical offset chosen
 * by the current language from m_fontProperties. Start applies it unless m_doItOnceOnly is set,
 * and onChangeLanguage applies it again after a language switch. Awake stores the base local
 * position that every offset is measured from.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalizeFont : MonoBehaviour {

    public GlobalDefination.FontDefination m_defination;
    public bool m_doItOnceOnly = false;
	
    TextMesh m_textMesh;
    Transform m_transform;
    Vector3 m_position;
    FontSettings.FontDict fontSettings;

    [System.Serializable]
    public class FontProperties
    {
        public LocalizationSystem.Languages m_language;
        public int m_fontSize;
        public float m_lineSpacing=1f;
        public float m_yOffset;

        
    }
    public List<FontProperties> m_fontProperties;
	
	private void Awake()
	{
		m_textMesh=this.GetComponent<TextMesh>();
		// Captured before any offset is applied, so it is the base for every later language
		// change.
		m_position=this.gameObject.transform.localPosition;
	}
	
	private void Start () 
    {
       
        if (m_doItOnceOnly)
            return;
        // An empty list only logs a message; the font is still applied, while size, spacing and
        // position stay as they were.
        if (m_fontProperties.Count == 0)
        {
            Debug.Log("GameObject: " + this.gameObject.name + " did not initialize size text mesh.");
        }

         if(m_textMesh != null)
        {
            this.changeFont(FontSystem.getInstance().getFont(m_defination));
        }
	}
	
	void changeFont(Font font)
	{
		if(m_textMesh==null)
			return;
		
       
		m_textMesh.font=font;
		// The renderer's shared material is swapped as well, so the text draws with the new font's
		// glyph texture.
		GetComponent<Renderer>().sharedMaterial=font.material;
        FontProperties prop = GetFontProperties();
	   
	   if(prop!=null)
	   {
		   m_textMesh.fontSize=prop.m_fontSize;
		   m_textMesh.lineSpacing=prop.m_lineSpacing;
		   // The offset is taken from the position the text had at Awake, so changes do not add up.
		   this.gameObject.transform.localPosition=m_position+Vector3.up*prop.m_yOffset;
	   }
       
	}
	
	
	
    /// <summary>
    /// Returns the first entry whose language matches the current one, so later duplicates are
    /// ignored; returns null when none matches.
    /// </summary>
    FontProperties GetFontProperties()
    {
        for (int i = 0; i < m_fontProperties.Count; i++)
        {
            if (m_fontProperties[i].m_language == LocalizationSystem.getCurrentLanguage())
            {
                return m_fontProperties[i];
            }
        }
        return null;
    }

    public void onChangeLanguage()
    {
        
        
        if(m_textMesh != null)
        {
            this.changeFont(FontSystem.getInstance().getFont(m_defination));
        }
    }
}
