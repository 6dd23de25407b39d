using UnityEngine;

/// <summary>
/// Golden fairy offer: shows the reward, asks to watch a video (onConfirmYes / onConfirmNo), waits
/// while the video plays, then offers the claim (onFairyClaim). Back in the offer declines, back in
/// the claim claims, back while the video plays does nothing.
/// </summary>
public class PopUpFairy : PopUpBase
{
	public TextMesh m_messageText;
	public TextMesh m_amountText;
	public GameObject m_goldIcon;
	public GameObject m_sparkIcon;
	public GameObject m_watchButtons;
	public GameObject m_claimButton;

	protected enum FairyState
	{
		OFFER,
		WATCHING,
		CLAIM
	}

	protected FairyState m_state = FairyState.OFFER;
	protected onConfirm m_watchCallback = null;
	protected GlobalDefination.onVoidFunction m_claimCallback = null;

	public void setPopUpContent(bool _isGold, int _amount)
	{
		m_goldIcon.SetActive(_isGold);
		m_sparkIcon.SetActive(!_isGold);
		m_amountText.text = _amount.ToString("N0");
	}

	public void setFairyPopUp(onConfirm _callback)
	{
		m_state = FairyState.OFFER;
		m_watchCallback = _callback;
		m_messageText.text = StringTable.getString(65).ToUpper();
		m_watchButtons.SetActive(true);
		m_claimButton.SetActive(false);
	}

	public void setClaimPopUp(GlobalDefination.onVoidFunction _callback)
	{
		m_state = FairyState.CLAIM;
		m_claimCallback = _callback;
		m_messageText.text = StringTable.getString(66).ToUpper();
		m_watchButtons.SetActive(false);
		m_claimButton.SetActive(true);
	}

	protected void onConfirmYes()
	{
		if(m_state != FairyState.OFFER)
			return;

		// The buttons go away while the video plays; the host of the video calls setClaimPopUp or
		// closeThePop afterwards.
		m_state = FairyState.WATCHING;
		m_watchButtons.SetActive(false);
		if(m_watchCallback != null)
			m_watchCallback(true);
	}

	protected void onConfirmNo()
	{
		if(m_state == FairyState.OFFER)
			closeThePop();
	}

	protected void onFairyClaim()
	{
		if(m_state == FairyState.CLAIM)
			closeThePop();
	}

	public override void onBackPressed()
	{
		if(m_state != FairyState.WATCHING)
			closeThePop();
	}

	protected override void onPopClosing()
	{
		if(m_state == FairyState.OFFER && m_watchCallback != null)
			m_watchCallback(false);
		else if(m_state == FairyState.CLAIM && m_claimCallback != null)
			m_claimCallback();
	}
}
