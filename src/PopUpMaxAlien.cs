using UnityEngine;

/// <summary>
/// Showcase of a new supreme alien. It is stacked (shown at once, whatever pop is in front): the
/// alien grows in, then the appearing callback runs; closing runs the close callback.
/// </summary>
public class PopUpMaxAlien : PopUpBase
{
	public SupremeScript m_alienTile;
	public TextMesh m_messageText;
	public float m_appearTime = 0.6f;

	protected GlobalDefination.onVoidFunction m_appearingCallback = null;
	protected GlobalDefination.onVoidFunction m_closeCallback = null;
	protected bool m_appeared = false;

	//stackPop shows the pop before this, so it is kept as it is
	public override void readyThePop()
	{
	}

	/// <summary>
	/// _skipAppearing shows the alien as it is (the appearing callback still runs on the next
	/// frame); _showMessage shows the new-alien text.
	/// </summary>
	public void setAlienDetail(SupremeScript.SUPREME_TYPE _type, bool _skipAppearing, bool _showMessage)
	{
		m_alienTile.removeCollider();
		m_alienTile.setupTile(_type, 0f, TILE_TYPE.STILL);

		m_messageText.gameObject.SetActive(_showMessage);
		m_messageText.text = StringTable.getString(67).ToUpper();

		// The callbacks are set right after this call; the tween reports on a later frame.
		iTween.ScaleFrom(m_alienTile.gameObject, iTween.Hash(
			"scale", Vector3.zero,
			"time", _skipAppearing ? 0f : m_appearTime,
			"oncomplete", "onAlienAppeared",
			"oncompletetarget", gameObject,
			"easeType", iTween.EaseType.easeOutBack));
	}

	public void setAppearingCallback(GlobalDefination.onVoidFunction _callback)
	{
		m_appearingCallback = _callback;
	}

	public void setTheCallback(GlobalDefination.onVoidFunction _callback)
	{
		m_closeCallback = _callback;
	}

	protected void onAlienAppeared()
	{
		if(m_appeared)
			return;
		m_appeared = true;
		if(m_appearingCallback != null)
			m_appearingCallback();
	}

	protected override void onPopClosing()
	{
		// Closed before the alien finished growing: its reward still comes first.
		onAlienAppeared();
		if(m_closeCallback != null)
			m_closeCallback();
	}
}
