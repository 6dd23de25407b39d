using UnityEngine;

/// <summary>
/// Turns the pointer into button calls, for ButtonBasic and SpriteButtonBasic alike: a press on a
/// button calls onMouseEnter (false means the button already acted, so nothing follows), sliding
/// off calls onMouseExit, and a release over the same button calls onMouseExit then onMouseUp.
/// The back key closes the first pop, else goes back in the main menu, else quits. While disabled
/// nothing is read.
/// </summary>
public class InputManager : MonoBehaviour
{
	protected bool m_inputEnable = true;
	protected GameObject m_board = null;
	// the button held down: a ButtonBasic or a SpriteButtonBasic
	protected MonoBehaviour m_pressedButton = null;

	public void setInputEnable(bool _enable)
	{
		m_inputEnable = _enable;
		if(!_enable)
			cancelPress();
	}

	public void setBoard(GameObject _board)
	{
		m_board = _board;
	}

	//before a scene change: the board and the held button go with the old scene
	public void resetScene()
	{
		m_board = null;
		m_pressedButton = null;
	}

	void Update()
	{
		if(!m_inputEnable)
			return;

		if(Input.GetKeyDown(KeyCode.Escape))
			onBackKey();

		if(Input.GetMouseButtonDown(0))
		{
			cancelPress();
			MonoBehaviour _button = getButtonUnderPointer();
			if(_button != null && callMouseEnter(_button))
				m_pressedButton = _button;
		}
		else if(Input.GetMouseButton(0) && m_pressedButton != null && getButtonUnderPointer() != m_pressedButton)
		{
			cancelPress();
		}

		if(Input.GetMouseButtonUp(0) && m_pressedButton != null)
		{
			MonoBehaviour _button = m_pressedButton;
			m_pressedButton = null;
			bool _stillOver = getButtonUnderPointer() == _button;

			callMouseExit(_button);
			if(_stillOver)
				callMouseUp(_button);
		}
	}

	protected void onBackKey()
	{
		if(GameSystem.isChangingScene)
			return;

		if(PopUpManager.Instance.hasPopStack())
			PopUpManager.Instance.closeFirstPopUp();
		else if(MainMenu.m_instance != null && !MainMenu.m_instance.onMainMenuClickBack())
			Application.Quit();
	}

	protected void cancelPress()
	{
		if(m_pressedButton != null)
			callMouseExit(m_pressedButton);
		m_pressedButton = null;
	}

	//the button on the nearest collider under the pointer
	protected MonoBehaviour getButtonUnderPointer()
	{
		RaycastHit _hit;
		if(Camera.main == null || !Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out _hit))
			return null;

		MonoBehaviour _button = _hit.collider.gameObject.GetComponent<ButtonBasic>();
		if(_button == null)
			_button = _hit.collider.gameObject.GetComponent<SpriteButtonBasic>();
		return _button;
	}

	protected bool callMouseEnter(MonoBehaviour _button)
	{
		ButtonBasic _basic = _button as ButtonBasic;
		return _basic != null ? _basic.onMouseEnter() : ((SpriteButtonBasic)_button).onMouseEnter();
	}

	protected void callMouseExit(MonoBehaviour _button)
	{
		ButtonBasic _basic = _button as ButtonBasic;
		if(_basic != null)
			_basic.onMouseExit();
		else
			((SpriteButtonBasic)_button).onMouseExit();
	}

	protected void callMouseUp(MonoBehaviour _button)
	{
		ButtonBasic _basic = _button as ButtonBasic;
		if(_basic != null)
			_basic.onMouseUp();
		else
			((SpriteButtonBasic)_button).onMouseUp();
	}
}
