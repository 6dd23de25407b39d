/*
 * A floating label with an optional icon that rises 60 units over two seconds, fades during the
 * last half second and then destroys itself. setPicture picks the icon, or hides it for other
 * types.
 */
using UnityEngine;

public class FloatingObjects : MonoBehaviour 
{
	
	/* VARIABLES */
	public TextMesh m_textMesh;
	
	public SpriteRenderer m_object;
	
	public Sprite m_energy;
	
	public Sprite m_gold;

	public Sprite m_spark;
	
	
	public void setFloatingText(string _str)
	{
		m_textMesh.text = _str;
	}
	
	public void setFloatingText(string _str, Color _color)
	{
		m_textMesh.text = _str;
		m_textMesh.color = _color;
	}
	
	public void setPicture(GlobalDefination.FloatingType _type)
	{
		switch(_type)
		{
			case GlobalDefination.FloatingType.ENERGY:
				m_object.sprite = m_energy;
				break;
			case GlobalDefination.FloatingType.GOLD:
				m_object.sprite = m_gold;
				break;
			case GlobalDefination.FloatingType.FP_TICKET:
				m_object.sprite = m_spark;
				break;
			// With no icon, the text moves to the icon's x position and anchors its left edge
			// there, taking the icon's place.
			default:
				
				m_object.gameObject.SetActive(false);
				
				Vector3 tempLoc = m_textMesh.transform.position;
				tempLoc.x = m_object.transform.position.x;
				m_textMesh.transform.position = tempLoc;
				
				m_textMesh.anchor = TextAnchor.MiddleLeft;
				break;
		}
	}
	
	/// <summary>
	/// The text keeps its tint but gets full alpha; the icon is set to opaque white.
	/// </summary>
	public void setEverythingToOpaque()
	{
		Color tempColor = m_textMesh.gameObject.GetComponent<Renderer>().material.color;
		tempColor.a = 1f;
		m_textMesh.gameObject.GetComponent<Renderer>().material.color = tempColor;
		
		m_object.material.color = Color.white;
	}
	
	public void startAnimate()
	{
		Vector3 _targetPos = gameObject.transform.position + new Vector3(0f, 60f, 0f);
		
		iTween.MoveTo(gameObject, iTween.Hash("position", _targetPos, "time", 2f, "oncomplete", "onMoveComplete", "oncompletetarget", gameObject, "easeType", iTween.EaseType.linear));
		// The fade starts at 1.5 seconds and lasts 0.5, so it ends with the move at 2 seconds.
		iTween.FadeTo(gameObject, iTween.Hash("amount", 0f, "time", 0.5f, "easeType", iTween.EaseType.linear, "delay", 1.5f));
	}
	
	
	private void onMoveComplete()
	{
		DestroyImmediate(gameObject);
	}
}
