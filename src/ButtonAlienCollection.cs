/*
 * A collection tile button. setUpTile stores the tile's index, shows the upper-cased name and the
 * owned count, and asks the script to draw a silhouette when none are owned. A click sends the
 * configured message with that index as its argument.
 */
using UnityEngine;

public class ButtonAlienCollection : ButtonBasic {

    public TextMesh m_textObject;
    public TextMesh m_textNameObject;

    public SupremeScript m_script;

    protected int m_index = -1;

    public void setUpTile(int _index, SupremeScript.SUPREME_TYPE _type, int _amount, string _name)
    {
        m_index = _index;

        if (m_textNameObject != null)
            m_textNameObject.text = _name.ToUpper();

        bool showAmountText = false;
        TILE_TYPE tileType = TILE_TYPE.STILL;

        // An amount of zero or less, such as 0, gives a silhouette with the count hidden; an
        // amount of 3 gives a still tile labelled 3.
        if (_amount <= 0)
        {
            tileType = TILE_TYPE.SILHOUETTE;
        }
        else
        {
            showAmountText = true;
        }

        if (m_textObject != null)
        {
            m_textObject.text = _amount.ToString();
            m_textObject.gameObject.SetActive(showAmountText);
        }

        m_script.setupTile(_type, 0f, tileType);
    }

    public override void onMouseUp()
    {
        if (messagee != null && message != GlobalDefination.ControllerAction.NONE)
        {
            messagee.SendMessage(message.ToString(), m_index);
            MonoSingleton<AudioManager>.Instance.PlaySoundEffect(m_clickId);
        }
    }
}
