/*
 * Shows a combo count as up to two digit sprites that pop in, then shrink and fade away. Start
 * records where both digits sit and hides the object. setComboCount stops any running animation
 * and picks the digits, and startAnimate shows and animates them until onEffectsComplete hides the
 * object again.
 */
using UnityEngine;

public class ComboEffects : MonoBehaviour 
{
	/* VARIABLES */
	public Sprite[] m_numbers;
	
	public BasicUnitySpriteSetup m_bg;
	
	public BasicUnitySpriteSetup m_text1;
	
	public BasicUnitySpriteSetup m_text2;

	/* PROTECTED VARIABLES */
	protected Vector3 m_text1Loc;
	
	protected Vector3 m_text2Loc;
	
	#region MONOBEHAVIOUR METHODS
	// Use this for initialization
	void Start () 
	{
		m_text1Loc = m_text1.m_transform.position;
		m_text2Loc = m_text2.m_transform.position;
		
		gameObject.SetActive(false);
	}
	#endregion
	
	public void setComboCount(int _comboCount)
	{
		reset();
		_comboCount = Mathf.Min(_comboCount, 99);
		
		// 47 gives tens 4 and ones 7. For 7 the tens digit is 0, so it is hidden and the ones
		// digit moves to x 0.
		int _com1 = _comboCount/10;
		int _com2 = _comboCount%10;
		
		// Only two digits are shown, so counts of 100 or more show 99. Negative counts give a
		// negative index.
		m_text2.setSprite(m_numbers[_com2]);
		
		if(_com1 > 0)
		{
			m_text1.setSprite(m_numbers[_com1]);
			
			m_text1.m_transform.position = m_text1Loc;
			m_text2.m_transform.position = m_text2Loc;

			m_text1.gameObject.SetActive(true);
		}
		else
		{
			m_text2.m_transform.position = new Vector3(0f, m_text2Loc.y, m_text2Loc.z);
			m_text1.gameObject.SetActive(false);
		}
	}
	
	public void startAnimate()
	{
		gameObject.SetActive(true);
		
		// An elastic pop from zero scale takes 1.2 seconds. After that, a 0.6-second shrink and a
		// 0.45-second fade start together, and the shrink's completion calls onEffectsComplete.
		iTween.ScaleFrom(gameObject, iTween.Hash("scale", new Vector3(0f, 0f, 1f), "time", 1.2f, "easeType", iTween.EaseType.easeOutElastic));
		
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0f, 0f, 1f), "time", 0.6f, "oncomplete", "onEffectsComplete", "oncompletetarget", gameObject, "easeType", iTween.EaseType.linear, "delay", 1.2f));
		
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, "time", 0.45000002f, "easeType", iTween.EaseType.linear, "delay", 1.2f));
	}
	
	#region PRIVATE/PROTECTED METHODS
	/// <summary>
	/// Scale is restored because the shrink tween leaves the object at zero scale.
	/// </summary>
	private void reset()
	{
		iTween.Stop(gameObject);
		
		gameObject.transform.localScale = Vector3.one;
		
		onEffectsComplete();
	}
	
	/// <summary>
	/// The fade changes the materials' alpha, so all three are set back to white for the next
	/// combo. m_bg is optional.
	/// </summary>
	private void onEffectsComplete()
	{
		gameObject.SetActive(false);
		
		if(m_bg != null) m_bg.m_renderer.material.color = Color.white;
		m_text1.m_renderer.material.color = Color.white;
		m_text2.m_renderer.material.color = Color.white;
	}
	#endregion
}
