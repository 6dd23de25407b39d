/*
 * Stretches a textured arrow from its own position toward a target in the XY plane and scrolls the
 * texture along it. updateMagnetArrow is called with the target to refresh length, rotation and
 * scroll; deactivateMagnetArrow hides the arrow and collapses it to zero height.
 */
using UnityEngine;

public class MagnetArrow : MonoBehaviour 
{
	private const float SPEED = -3.0f;

	protected float m_offsetY;


	void Start () 
	{
		deactivateMagnetArrow();
	}

	public void activateMagnetArrow()
	{
		gameObject.SetActive(true);
	}

	public void deactivateMagnetArrow()
	{
		gameObject.SetActive(false);
		m_offsetY = 0f;
		gameObject.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0f, m_offsetY);
		gameObject.transform.localScale = new Vector3(10f, 0f, 1f);
	}

	public void updateMagnetArrow(Vector3 _towards)
	{
		Vector2 pos1 = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y);
		Vector2 pos2 = new Vector2(_towards.x, _towards.y);

		float distance =  Vector2.Distance(pos1, pos2);
		
		gameObject.transform.localScale = new Vector3(10f, distance, 1f);
		// The texture repeats once per 8 units of length, e.g. a distance of 40 tiles it 5 times.
		gameObject.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1f, distance / 8f);
		
		gameObject.transform.rotation = Quaternion.AngleAxis(Angle(pos1, pos2), new Vector3(0f, 0f, 1f));

		m_offsetY += Time.deltaTime * SPEED;

		if(m_offsetY < -1.0f)
		{
			// Keeps the offset bounded: -1.3 minus its integer part -1 becomes -0.3.
			m_offsetY -= (int)m_offsetY;
		}

		gameObject.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0f, m_offsetY);
	}

	private float Angle(Vector2 pos1, Vector2 pos2)
	{
		// Returns degrees around Z from +Y toward the target, in 0 to 360. Vector2.Angle only
		// gives 0 to 180. The cross product's z equals from_.x, so a target to the right flips the
		// angle: straight right gives 90, turned into 270.
		Vector2 from_ = pos2 - pos1;
		Vector2 to_ = new Vector2(0, 1);
		
		float angle;
		angle = Vector2.Angle(from_, to_);
		
		Vector3 cross = Vector3.Cross(from_,to_);
		
		if (cross.z > 0) {
			angle = 360 - angle;
		}
		
		return angle;
	}
}
