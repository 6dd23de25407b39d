/*
 * Animates a loading label by appending 0 to 3 dots to a message, adding one more each second
 * while the object is enabled. The coroutine is started by name in OnEnable and stopped by name in
 * OnDisable. setLoadingText changes the message used on the next tick.
 */
using UnityEngine;
using System;
using System.Collections;

public class MaskLoadingText : MonoBehaviour
{
	public TextMesh m_text;

	private int m_stage;
	protected string m_shownMessage = "LOADING ";

	void OnEnable()
	{
		m_stage = 0;
		StartCoroutine("runLoading");
	}
	
	void OnDisable()
	{
		gameObject.SetActive(false);
		StopCoroutine("runLoading");
	}

	public void setLoadingText(string _msg)
	{
		if(_msg == null)
		{
			// A null message falls back to a string-table entry, which is not upper-cased.
			m_shownMessage = StringTable.getString(88);
			return;
		}
		else
		{
			m_shownMessage = _msg.ToUpper();
		}
	}

	public void resetPos()
	{
		this.gameObject.transform.position = new Vector3(0, GameSystem.CameraYMovement, -99.5f);
	}
	
	IEnumerator runLoading()
	{
		while(true)
		{
			string msg = m_shownMessage;
			for(int i =0; i < m_stage; i++)
				msg+=".";
			m_text.text = msg;
			yield return new WaitForSeconds(1f);
			m_stage++;
			// Wraps after three dots so the text cycles back to the bare message.
			if(m_stage > 3)
			{
				m_stage = 0;
			}
		}
	}
}
