/*
 * A tutorial hand that moves from a start point to a target, optionally with a tap effect, and
 * optionally repeats. init caches the start and the ring's scale and hides the ring;
 * setPointerPosition sets the start, and movePointerToPosition sets the target and flags and
 * begins. The steps are chained by iTween completion callbacks and Invoke: tap, then onClickMoved,
 * then onCheckNextAnimation 0.6 seconds later, then the move, then onMoveComplete, a hand fade,
 * resetAnimation and startAnimation again while repeating.
 */
using UnityEngine;

public class HandPointer : MonoBehaviour 
{
	public GameObject m_handContainer;
	
	public GameObject m_clickObject;

	public GameObject m_handObject;

	protected Vector3 m_startPos;

	protected Vector3 m_targetPos;

	protected Vector3 m_clickObjectOriScale;

	protected bool m_isActionRepeat;

	protected bool m_isClickTrigger;

	protected float m_intervalTime;

	#region MONOBEHAVIOUR METHODS
	// Use this for initialization
	void Start () 
	{
	}
	#endregion

	public void init()
	{
		m_startPos = gameObject.transform.position;
		m_targetPos = m_startPos;

		m_isActionRepeat = false;
		m_isClickTrigger = false;

		m_clickObject.SetActive(false);

		Color _color = m_clickObject.GetComponent<Renderer>().material.color;
		_color.a = 0f;
		m_clickObject.GetComponent<Renderer>().material.color = _color;

		m_clickObjectOriScale = m_clickObject.transform.localScale;
	}

	protected void setBackToStartPos()
	{
		gameObject.transform.position = m_startPos;
		m_handContainer.transform.localPosition = new Vector3(0f,0f,0f);
	}

	protected void startAnimation()
	{
		if(!checkClick())
		{
			checkMove();
		}
	}

	/// <summary>
	/// The hand drops onto the start point from 7 units above over 0.3 seconds. When a move will
	/// follow, the hand also fades in.
	/// </summary>
	protected bool checkClick()
	{
		if(m_isClickTrigger)
		{
			if(m_targetPos != m_startPos)
			{
				iTween.FadeFrom(m_handObject, 0f, 0.3f);
			}

			iTween.MoveFrom(m_handContainer, iTween.Hash("position", m_startPos + new Vector3(0f, 7f, 0f), "time", 0.3f, "easeType", iTween.EaseType.easeInBack, "oncomplete", "onClickMoved", "oncompletetarget", gameObject));

			return true;
		}

		return false;
	}

	/// <summary>
	/// The ring grows to three times its size over 1.2 seconds, fades in over 0.3 seconds and fades
	/// out from 0.6 to 1.2 seconds. onClickEffectCompleted then hides it and restores its scale.
	/// </summary>
	protected void onClickMoved()
	{
		m_clickObject.SetActive(true);

		iTween.ScaleTo(m_clickObject, iTween.Hash("scale", m_clickObjectOriScale*3.0f, "time", 1.2f, "easeType", iTween.EaseType.linear));

		iTween.FadeTo(m_clickObject, iTween.Hash("alpha", 1f, "time", 0.3f, "easeType", iTween.EaseType.easeInCubic));
		iTween.FadeTo(m_clickObject, iTween.Hash("alpha", 0, "time", 0.6f, "oncomplete", "onClickEffectCompleted", "oncompletetarget", gameObject, "easeType", iTween.EaseType.linear, "delay", 0.6f));

		Invoke("onCheckNextAnimation", 0.6f);
	}

	/// <summary>
	/// With no move, a repeating pointer restarts after 1 second; with a move, repetition goes on
	/// through onMoveComplete.
	/// </summary>
	protected void onCheckNextAnimation()
	{
		if(!checkMove())
		{
			if(m_isActionRepeat)
			{
				Invoke("startAnimation", 1f);
			}
		}
	}

	protected void onClickEffectCompleted()
	{
		iTween.Stop(m_clickObject);

		m_clickObject.SetActive(false);
		m_clickObject.transform.localScale = m_clickObjectOriScale;
	}

	protected bool checkMove()
	{
		if(m_targetPos != m_startPos)
		{
			// The duration is distance / 140, so a target 280 units away takes 2 seconds.
			iTween.MoveTo(m_handContainer, iTween.Hash("position", m_targetPos, "time", (m_targetPos - m_startPos).magnitude/140, "oncomplete", "onMoveComplete", "oncompletetarget", gameObject, "easeType", iTween.EaseType.linear));
			return true;
		}

		return false;
	}

	/// <summary>
	/// Without repeat, the hand stays at the target.
	/// </summary>
	protected void onMoveComplete()
	{
		if(m_isActionRepeat)
		{
			iTween.FadeTo(m_handObject, iTween.Hash("alpha", 0, "time", 1f, "oncomplete", "onHandFadeOut", "oncompletetarget", gameObject, "easeType", iTween.EaseType.linear));
		}
	}

	protected void onHandFadeOut()
	{
		resetAnimation();
	}

	protected void resetAnimation()
	{
		Color _color = m_handObject.GetComponent<Renderer>().material.color;
		_color.a = 1f;
		m_handObject.GetComponent<Renderer>().material.color = _color;
		
		setBackToStartPos();

		if(m_isActionRepeat) startAnimation();
	}

	/// <summary>
	/// Only x and y are taken; z keeps the pointer's depth. The target is reset to the start, so
	/// the pointer does not move until movePointerToPosition is called.
	/// </summary>
	public void setPointerPosition(Vector3 _pos)
	{
		_pos.z = gameObject.transform.position.z; 
		m_startPos = _pos;
		m_targetPos = m_startPos;
		
		setBackToStartPos();
	}
	
	public void movePointerToPosition(Vector3 _targetPos, bool _withClick, bool _repeat)
	{
		_targetPos.z = gameObject.transform.position.z;
		m_targetPos = _targetPos;

		m_isClickTrigger = _withClick;
		m_isActionRepeat = _repeat;

		startAnimation();
	}

	public void destoryHandPointer()
	{
		DestroyImmediate(gameObject);
	}
}
