using UnityEngine;

/// <summary>
/// Base of every pop-up. PopUpManager copies the template, calls readyThePop and keeps the pop in
/// its list; only the first pop of the list is shown. Closing destroys the pop, takes it off the
/// list and lets PopUpManager open the next one (or close the mask).
/// </summary>
public class PopUpBase : MonoBehaviour
{
	public delegate void onConfirm(bool _yes);

	protected bool m_isClosed = false;

	//prepare the pop; it stays hidden until openThePop
	public virtual void readyThePop()
	{
		gameObject.SetActive(false);
	}

	public virtual void openThePop()
	{
		gameObject.SetActive(true);
	}

	//hidden while another pop is in front, it stays in the list
	public virtual void hideThePop()
	{
		gameObject.SetActive(false);
	}

	public virtual void closeThePop()
	{
		closeThePopImmediately();
	}

	public virtual void closeThePopImmediately()
	{
		// A second close (back key and button in the same frame) must not take another pop off.
		if(m_isClosed)
			return;
		m_isClosed = true;

		gameObject.SetActive(false);
		Destroy(gameObject);

		// The queue moves on even when a callback fails.
		try
		{
			onPopClosing();
		}
		finally
		{
			PopUpManager.Instance.removePopFromList(this);
			PopUpManager.Instance.checkNextPop();
		}
	}

	//the pop's callbacks, run on every close while the pop is still in the list
	protected virtual void onPopClosing()
	{
	}

	public virtual void onBackPressed()
	{
		closeThePop();
	}

	protected virtual void onClosePopClick()
	{
		onBackPressed();
	}
}
