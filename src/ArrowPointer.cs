/*
 * Loops an arrow child up and down. Start records the child's local position and sprite size, then
 * two iTween moves start each other through their oncomplete callbacks, going to half the sprite
 * height below the parent's local origin and back. The public setters move, rotate or destroy the
 * parent object, and the moving child follows it.
 */
using UnityEngine;

public class ArrowPointer : MonoBehaviour {
    public GameObject m_arrow;
    public SpriteRenderer m_arrowSprite;

    protected Vector3 m_arrowOrigin;
    protected Vector3 m_arrowSize;

	// Use this for initialization
	void Start () {
        m_arrowOrigin = m_arrow.transform.localPosition;
        m_arrowSize = m_arrowSprite.bounds.size;

        startAnimation();
	}
	
    protected void startAnimation()
    {
        // With a sprite 2 units tall, the arrow moves to local y -1 over 0.4 s and then returns to
        // its recorded origin over 0.4 s.
        iTween.MoveTo(m_arrow, iTween.Hash(
            "position", new Vector3(m_arrow.transform.localPosition.x, -(m_arrowSize.y / 2f), m_arrow.transform.localPosition.z),
            "time", 0.4f,
            "easeType", iTween.EaseType.linear,
            "oncomplete", "completeRunIn",
            "oncompletetarget", gameObject,
            "isLocal", true));
    }

    protected void completeRunIn()
    {
        iTween.MoveTo(m_arrow, iTween.Hash(
            "position", m_arrowOrigin,
            "time", 0.4f,
            "easeType", iTween.EaseType.linear,
            "oncomplete", "startAnimation",
            "oncompletetarget", gameObject,
            "isLocal", true));
    }

    public void setArrowRotation(float _rotation)
    {
        // Rotate adds to the current rotation, so two calls with 45 leave the pointer turned 90
        // degrees.
        gameObject.transform.Rotate(new Vector3(0f, 0f, 1f), _rotation);
    }

    public void setArrowPosition(Vector3 _position)
    {
        gameObject.transform.position = new Vector3(_position.x, _position.y, gameObject.transform.position.z);
    }

    public void destroyArrow()
    {
        DestroyImmediate(gameObject);
    }
}
