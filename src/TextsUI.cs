using UnityEngine;

/// <summary>
/// A group of texts dimmed together while the button holding them is pressed.
/// </summary>
public class TextsUI : MonoBehaviour
{
	public TextMesh[] m_texts;

	public void onMouseEnter()
	{
		setTextsColor(GlobalDefination.DIM_COLOR);
	}

	public void onMouseExit()
	{
		setTextsColor(Color.white);
	}

	protected void setTextsColor(Color _color)
	{
		foreach(TextMesh _text in m_texts)
		{
			_text.color = _color;
		}
	}
}
