/*
 * A button that cycles sprite frames at m_frameRate per second while bobbing 8 units up and down,
 * and can fly upward along a curved path. OnEnable moves it back to the position recorded in
 * readyBasicSpriteSetup and starts both the endless yo-yo tween and the frame coroutine; OnDisable
 * kills both. setFlyAway replaces the bob with a 1.25 s path. When the path ends, it re-enables
 * the collider and deactivates the object, which runs OnDisable.
 */
using UnityEngine;
using System.Collections;

public class SpriteButtonAnimation : SpriteButtonBasic 
{
	public Sprite[] m_animationList;
	public float m_frameRate;

	protected int m_aniIndex;

	protected Vector3 m_oriPos;
	protected IEnumerator m_animation;

	protected override void readyBasicSpriteSetup()
	{
		base.readyBasicSpriteSetup();
		m_aniIndex = 0;
		// Records the rest position so each enable restarts the bob from the same spot.
		m_oriPos = m_transform.localPosition;
		m_renderer.sprite = m_animationList[m_aniIndex];
	}

	public void setFlyAway()
	{
		Holoville.HOTween.HOTween.Kill(m_transform);
		// The collider is off during the flight so the button cannot be clicked mid-air.
		m_collider.enabled = false;

		Vector3[] path = new Vector3[4];

		// Waypoints are relative to the current position, wobbling a few units sideways while
		// climbing 320 units.
		path[0] = m_transform.localPosition + new Vector3(-5f, 70f , 0f);
		path[1] = m_transform.localPosition + new Vector3(4f, 150f , 0f);
		path[2] = m_transform.localPosition + new Vector3(-3f, 230f , 0f);
		path[3] = m_transform.localPosition + new Vector3(2f, 320f , 0f);
					
		Holoville.HOTween.HOTween.To(m_transform, 1.25f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Holoville.HOTween.Plugins.PlugVector3Path(path, Holoville.HOTween.PathType.Curved).ClosePath(false)).OnComplete(onFliedAway).Ease(Holoville.HOTween.EaseType.EaseInQuad));
	}

	private void onFliedAway()
	{
		m_collider.enabled = true;
		this.gameObject.SetActive(false);
	}
	
	
	void OnEnable()
	{
		m_transform.localPosition = m_oriPos;
		Holoville.HOTween.HOTween.To(m_transform, 1f, new Holoville.HOTween.TweenParms().Ease(Holoville.HOTween.EaseType.EaseInOutSine).Prop("localPosition", m_oriPos + new Vector3(0f, 8f, 0f)).Loops(-1, Holoville.HOTween.LoopType.YoyoInverse));
		m_animation = playAnimation();
		StartCoroutine(m_animation);
	}
	
	void OnDisable()
	{
		Holoville.HOTween.HOTween.Kill(m_transform);
		StopCoroutine(m_animation);
	}

	IEnumerator playAnimation()
	{
		while(true)
		{
			m_renderer.sprite = m_animationList[m_aniIndex];
			// The frame delay is 1 / m_frameRate, e.g. 12 gives about 0.083 s per frame.
			yield return new WaitForSeconds(1.0f / m_frameRate);

			m_aniIndex++;
			if(m_aniIndex == m_animationList.Length)
			{
				m_aniIndex = 0;
			}
		}
	}
}
