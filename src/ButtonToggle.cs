/*
 * Shows m_toggleTex1 when setTexture gets true and m_toggleTex2 when it gets false.
 */
using UnityEngine;

public class ButtonToggle : ButtonBasic {

    public string m_toggleTex1;
    public string m_toggleTex2;

    public void setTexture(bool onOff)
    {
        if (onOff)
            setTextureByName(m_toggleTex1);
        else
            setTextureByName(m_toggleTex2);
    }
}
