/*
 * Fills one row of a high-score list. The row can show a dated score entry, a timed entry with
 * power-up icons, an empty placeholder, or raw rank, name and score strings. The three text meshes
 * change roles by mode: the first holds the score, the second a date or name, the third a time or
 * rank. Awake blanks them so an unused row starts empty. The first three show methods set which
 * renderers are visible, so calling one after another switches the row's layout.
 */
using UnityEngine;
using System;

public class HighScoreItem : MonoBehaviour
{
	public BasicSpriteSetup[] m_powerUpItems;
	public TextMesh m_textMesh1;
	public TextMesh m_textMesh2;
	public TextMesh m_textMesh3;
	
	// Use this for initialization
	void Awake () 
	{
		if(m_textMesh1 != null)
		{
			m_textMesh1.text = string.Empty;
		}
		if(m_textMesh2 != null)
		{
			m_textMesh2.text = string.Empty;
		}
		if(m_textMesh3 != null)
		{
			m_textMesh3.text = string.Empty;
		}
	}
	
	public void showHighScore(PlayerHighScore.highScoreEntry _entry)
	{
		m_textMesh2.gameObject.GetComponent<Renderer>().enabled = true;
		m_textMesh3.gameObject.GetComponent<Renderer>().enabled = false;
		foreach(BasicSpriteSetup item in m_powerUpItems)
		{
			item.gameObject.GetComponent<Renderer>().enabled = false;
		}
		// "N0" adds group separators with no decimals, e.g. 1234567 becomes "1,234,567" under an
		// English culture.
		m_textMesh1.text = _entry.score.ToString("N0").ToUpper();
		// The stored time is read as DateTime ticks and printed as day, abbreviated month and
		// year, then upper-cased.
		m_textMesh2.text = new DateTime(_entry.time).ToString("dd MMM yyyy").ToUpper();
	}

	public void showHighScoreFP(PlayerHighScore.fpHighScoreEntry _entry)
	{
		m_textMesh2.gameObject.GetComponent<Renderer>().enabled = false;
		m_textMesh3.gameObject.GetComponent<Renderer>().enabled = true;

		m_textMesh1.text = _entry.score.ToString("N0").ToUpper();
		// Worked example: totalTime 125.7 gives minute floor(2.095) = 2 and second floor(5.7) = 5,
		// shown as "02:05".
		float totalMinute = Mathf.Floor(_entry.totalTime / 60f);
		float totalSecond = Mathf.Floor(_entry.totalTime % 60f);
		m_textMesh3.text = string.Format("{0:00}:{1:00}", totalMinute, totalSecond).ToUpper();
		// Icons are packed into slots from index 0: the active power-up first, then each passive
		// id that is not N_A, so no gaps are left between shown icons.
		int powerUpCounter = 0;
		if(_entry.activeId != FastPacePowerUps.PowerUpID.N_A)
		{
			m_powerUpItems[powerUpCounter].gameObject.GetComponent<Renderer>().enabled = true;
			m_powerUpItems[powerUpCounter].setTextureByName(FastPacePowerUps.getFastPacePowerTextureFromId(_entry.activeId));
			powerUpCounter++;
		}
				
		for(int i=0 ; i < _entry.passiveIds.Length ; i++)
		{
			if(_entry.passiveIds[i] != FastPacePowerUps.PowerUpID.N_A)
			{
				m_powerUpItems[powerUpCounter].gameObject.GetComponent<Renderer>().enabled = true;
				m_powerUpItems[powerUpCounter].setTextureByName(FastPacePowerUps.getFastPacePowerTextureFromId(_entry.passiveIds[i]));
				powerUpCounter++;
			}
		}

		// Slots past the last filled one are hidden so icons from an earlier entry shown in this
		// row do not stay visible.
		for(int i= powerUpCounter;i < m_powerUpItems.Length ; i++)
		{
			m_powerUpItems[i].gameObject.GetComponent<Renderer>().enabled = false;
		}
	}
	
	public void showEmpty()
	{
		if(m_textMesh1 != null)
		{
			m_textMesh1.text = "-";
		}
		if(m_textMesh2 != null)
		{
			m_textMesh2.gameObject.GetComponent<Renderer>().enabled = false;
		}
		if(m_textMesh3 != null)
		{
			m_textMesh3.gameObject.GetComponent<Renderer>().enabled = false;
		}
		foreach(BasicSpriteSetup item in m_powerUpItems)
		{
			item.gameObject.GetComponent<Renderer>().enabled = false;
		}
	}

	/// <summary>
	/// Only text is set here; renderer visibility stays as earlier calls left it.
	/// </summary>
	public void showScoreloopHighScore(int _rank, string _name, string _score)
	{
		m_textMesh3.text = _rank.ToString();
		m_textMesh2.text = _name;
		m_textMesh1.text = _score;
	}
		
	public void showInName(string _name)
	{
		m_textMesh3.text = string.Empty;
		m_textMesh2.text = _name;
		m_textMesh1.text = string.Empty;
	}
	
	public void showScoreloopEmpty()
	{	
		m_textMesh3.text = string.Empty;
		m_textMesh2.text = string.Empty;
		m_textMesh1.text = string.Empty;
	}
}
