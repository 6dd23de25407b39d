using UnityEngine;

/// <summary>
/// One move for MovementSystem: the object goes to m_target in m_time seconds after m_delay.
/// </summary>
public class MoveData
{
	public GameObject m_object;
	public Vector3 m_target;
	public float m_time;
	public float m_delay;

	public MoveData(GameObject _object, Vector3 _target, float _time, float _delay)
	{
		m_object = _object;
		m_target = _target;
		m_time = _time;
		m_delay = _delay;
	}
}
