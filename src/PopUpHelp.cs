using UnityEngine;

/// <summary>
/// Help pages turned by the help page button: a swipe to the left turns forward, to the right
/// back; a tap turns forward, from the last page to the first.
/// </summary>
public class PopUpHelp : PopUpBase
{
	public GameObject[] m_pages;
	public TextMesh m_pageText;

	protected int m_pageIndex = 0;
	protected bool m_isPressed = false;
	protected float m_pressX;

	public override void readyThePop()
	{
		base.readyThePop();
		showPage(0);
	}

	protected void showPage(int _index)
	{
		m_pageIndex = (_index + m_pages.Length) % m_pages.Length;
		for(int i = 0; i < m_pages.Length; i++)
			m_pages[i].SetActive(i == m_pageIndex);
		m_pageText.text = (m_pageIndex + 1) + "/" + m_pages.Length;
	}

	protected void onHelpPageDown()
	{
		m_isPressed = true;
		m_pressX = Input.mousePosition.x;
	}

	// The pointer leaves the page, or the press ends (then onHelpPageUp follows).
	protected void onHelpPageExit()
	{
		if(!m_isPressed)
			return;

		// A tenth of the screen width counts as a swipe.
		float _moved = Input.mousePosition.x - m_pressX;
		if(Mathf.Abs(_moved) > Screen.width * 0.1f)
		{
			m_isPressed = false;
			showPage(m_pageIndex + (_moved < 0f ? 1 : -1));
		}
	}

	protected void onHelpPageUp()
	{
		if(!m_isPressed)
			return;

		m_isPressed = false;
		showPage(m_pageIndex + 1);
	}
}
