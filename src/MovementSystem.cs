using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Moves objects in a straight line to their targets: each move waits its delay, then takes its
/// time. A move keeps its index after it has finished.
/// </summary>
public class MovementSystem : MonoBehaviour
{
	protected List<MoveData> m_moveList = new List<MoveData>();
	protected List<Vector3> m_startList = new List<Vector3>();
	protected List<float> m_elapsedList = new List<float>();
	protected List<bool> m_finishedList = new List<bool>();

	public void addNewMoveData(MoveData _data, out int _index)
	{
		_index = m_moveList.Count;
		m_moveList.Add(_data);
		m_startList.Add(_data.m_object.transform.position);
		m_elapsedList.Add(0f);
		m_finishedList.Add(false);
	}

	//send the move to a new target, starting again from where the object is now
	public void resetMoveDataTargetDestination(int _index, Vector3 _target)
	{
		MoveData _data = m_moveList[_index];
		_data.m_target = _target;
		if(_data.m_object != null)
			m_startList[_index] = _data.m_object.transform.position;
		m_elapsedList[_index] = 0f;
		m_finishedList[_index] = false;
	}

	void Update()
	{
		for(int i = 0; i < m_moveList.Count; i++)
		{
			if(m_finishedList[i])
				continue;

			MoveData _data = m_moveList[i];
			if(_data.m_object == null)
			{
				m_finishedList[i] = true;
				continue;
			}

			m_elapsedList[i] += Time.deltaTime;
			float _moveTime = m_elapsedList[i] - _data.m_delay;
			if(_moveTime < 0f)
				continue;

			if(_moveTime >= _data.m_time)
			{
				_data.m_object.transform.position = _data.m_target;
				m_finishedList[i] = true;
			}
			else
			{
				_data.m_object.transform.position = Vector3.Lerp(m_startList[i], _data.m_target, _moveTime / _data.m_time);
			}
		}
	}
}
