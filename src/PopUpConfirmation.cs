using UnityEngine;

/// <summary>
/// Message pop: POP_INFORMATION has one OK button (onConfirmYes), POP_CONFIRMATION a yes and a no
/// button. The callback always gets the answer when the pop closes; closing any other way answers
/// yes for an information and no for a confirmation.
/// </summary>
public class PopUpConfirmation : PopUpBase
{
	public TextMesh m_messageText;

	protected onConfirm m_callback = null;
	protected bool m_answer;

	public override void readyThePop()
	{
		base.readyThePop();
		m_answer = gameObject.name == GlobalDefination.PopType.POP_INFORMATION.ToString();
	}

	public void setTextMessage(string _message)
	{
		m_messageText.text = _message;
	}

	public void setTheCallback(onConfirm _callback)
	{
		m_callback = _callback;
	}

	protected void onConfirmYes()
	{
		m_answer = true;
		closeThePop();
	}

	protected void onConfirmNo()
	{
		m_answer = false;
		closeThePop();
	}

	protected override void onPopClosing()
	{
		if(m_callback != null)
			m_callback(m_answer);
	}
}
