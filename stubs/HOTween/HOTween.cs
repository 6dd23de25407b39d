// Stand-in for the HOTween tweening library (Holoville.HOTween; no engine or asset store package on
// this machine): the calls src/ makes, written from its callers.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween.Plugins
{
	/// <summary>A path value for a Vector3 property: from its current value through the points.</summary>
	public class PlugVector3Path
	{
		Vector3[] m_points;
		PathType m_pathType;
		bool m_closed;
		Vector3[] m_nodes;
		float[] m_lengths;   // distance along the path to each node

		public PlugVector3Path(Vector3[] path, PathType pathType)
		{
			m_points = path;
			m_pathType = pathType;
		}

		public PlugVector3Path ClosePath(bool close)
		{
			m_closed = close;
			return this;
		}

		internal void begin(Vector3 start)
		{
			List<Vector3> nodes = new List<Vector3> { start };
			nodes.AddRange(m_points);
			if (m_closed)
				nodes.Add(start);
			m_nodes = nodes.ToArray();
			m_lengths = new float[m_nodes.Length];
			for (int i = 1; i < m_nodes.Length; i++)
				m_lengths[i] = m_lengths[i - 1] + (m_nodes[i] - m_nodes[i - 1]).magnitude;
		}

		// The point at fraction t of the path's length (Curved: Catmull-Rom through the nodes).
		internal Vector3 at(float t)
		{
			int last = m_nodes.Length - 1;
			if (last == 0)
				return m_nodes[0];
			float distance = System.Math.Clamp(t, 0f, 1f) * m_lengths[last];
			int i = 1;
			while (i < last && m_lengths[i] < distance)
				i++;
			float segment = m_lengths[i] - m_lengths[i - 1];
			float u = segment > 0f ? (distance - m_lengths[i - 1]) / segment : 1f;
			Vector3 a = m_nodes[i - 1], b = m_nodes[i];
			if (m_pathType == PathType.Linear)
				return a + (b - a) * u;
			Vector3 p0 = i >= 2 ? m_nodes[i - 2] : (m_closed ? m_nodes[last - 1] : a);
			Vector3 p3 = i < last ? m_nodes[i + 1] : (m_closed ? m_nodes[1] : b);
			return (a * 2f + (b - p0) * u + (p0 * 2f - a * 5f + b * 4f - p3) * (u * u) + (a * 3f - p0 - b * 3f + p3) * (u * u * u)) * 0.5f;
		}
	}
}

namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear, EaseInSine, EaseOutSine, EaseInOutSine, EaseInQuad, EaseOutQuad, EaseInOutQuad,
		EaseInCubic, EaseOutCubic, EaseInOutCubic, EaseInQuart, EaseOutQuart, EaseInOutQuart,
		EaseInQuint, EaseOutQuint, EaseInOutQuint, EaseInExpo, EaseOutExpo, EaseInOutExpo,
		EaseInCirc, EaseOutCirc, EaseInOutCirc, EaseInElastic, EaseOutElastic, EaseInOutElastic,
		EaseInBack, EaseOutBack, EaseInOutBack, EaseInBounce, EaseOutBounce, EaseInOutBounce
	}

	public enum LoopType { Restart, Yoyo, Incremental, YoyoInverse }

	public enum PathType { Linear, Curved }

	public class TweenParms
	{
		internal List<KeyValuePair<string, object>> m_props = new List<KeyValuePair<string, object>>();
		internal TweenDelegate.TweenCallback m_onComplete;
		internal float m_delay;
		internal EaseType m_ease = EaseType.EaseOutQuad;
		internal int m_loops = 1;
		internal LoopType m_loopType = LoopType.Restart;

		public TweenParms Prop(string property, object value) { m_props.Add(new KeyValuePair<string, object>(property, value)); return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallback callback) { m_onComplete = callback; return this; }
		public TweenParms Delay(float delay) { m_delay = delay; return this; }
		public TweenParms Ease(EaseType ease) { m_ease = ease; return this; }
		public TweenParms Loops(int loops, LoopType loopType) { m_loops = loops; m_loopType = loopType; return this; }
	}

	/// <summary>
	/// The tween manager: To/From/Kill, and the driver component (on the kept "HOTween" object,
	/// made on first use) that moves every tween each frame by Time.deltaTime.
	/// </summary>
	public class HOTween : MonoBehaviour
	{
		static HOTween s_driver;
		static readonly List<Tween> s_tweens = new List<Tween>();

		/// <summary>
		/// Returns nothing in this stub, while HOTween's To and From return the Tweener they
		/// create, so a caller here cannot hold or control a single tween.
		/// </summary>
		public static void To(object target, float duration, TweenParms parms) { add(new Tween(target, duration, parms, false)); }

		public static void From(object target, float duration, TweenParms parms) { add(new Tween(target, duration, parms, true)); }

		/// <summary>
		/// HOTween's Kill gives back the number of tweens it stopped, but this stub returns
		/// nothing.
		/// </summary>
		public static void Kill(object target)
		{
			foreach (Tween tween in s_tweens)
				if (ReferenceEquals(tween.m_target, target))
					tween.m_killed = true;
			s_tweens.RemoveAll(tween => tween.m_killed);
		}

		static void add(Tween tween)
		{
			if (s_driver == null)
			{
				s_tweens.Clear();
				GameObject holder = new GameObject("HOTween");
				DontDestroyOnLoad(holder);
				s_driver = holder.AddComponent<HOTween>();
			}
			s_tweens.Add(tween);
		}

		void Update()
		{
			foreach (Tween tween in s_tweens.ToArray())
			{
				if (tween.m_killed)
					continue;
				if (tween.m_target is Object gone && gone == null)
					tween.m_killed = true;
				else if (tween.update(Time.deltaTime))
				{
					tween.m_killed = true;
					if (tween.m_parms.m_onComplete != null)
						tween.m_parms.m_onComplete();
				}
			}
			s_tweens.RemoveAll(tween => tween.m_killed);
		}

		class Tween
		{
			public readonly object m_target;
			public readonly TweenParms m_parms;
			public bool m_killed;
			readonly float m_duration;
			readonly PropertyInfo[] m_info;
			readonly object[] m_start, m_end;
			float m_elapsed;
			bool m_started;

			public Tween(object target, float duration, TweenParms parms, bool from)
			{
				m_target = target;
				m_duration = duration;
				m_parms = parms;
				int count = parms.m_props.Count;
				m_info = new PropertyInfo[count];
				m_start = new object[count];
				m_end = new object[count];
				for (int i = 0; i < count; i++)
				{
					// Only properties are looked up here. HOTween also tweens public fields, and a
					// field name here gives a null PropertyInfo that fails on the first GetValue
					// or SetValue.
					m_info[i] = target.GetType().GetProperty(parms.m_props[i].Key);
					m_end[i] = parms.m_props[i].Value;
				}
				if (from)
				{
					// Jumps to the given values now and tweens back to the current ones.
					for (int i = 0; i < count; i++)
					{
						m_start[i] = m_end[i];
						m_end[i] = m_info[i].GetValue(target);
						m_info[i].SetValue(target, m_start[i]);
					}
					m_started = true;
					m_elapsed = -parms.m_delay;
				}
			}

			// Advances by dt; true once the last loop has ended (then the value is the exact end).
			public bool update(float dt)
			{
				m_elapsed += dt;
				if (!m_started)
				{
					if (m_elapsed < m_parms.m_delay)
						return false;
					m_elapsed -= m_parms.m_delay;
					m_started = true;
					for (int i = 0; i < m_info.Length; i++)
					{
						m_start[i] = m_info[i].GetValue(m_target);
						if (m_end[i] is PlugVector3Path path)
							path.begin((Vector3)m_start[i]);
					}
				}
				if (m_elapsed < 0f)
					return false;
				int loops = m_parms.m_loops;
				bool done = loops >= 0 && m_elapsed >= m_duration * loops;
				int cycle = done ? loops - 1 : (int)(m_elapsed / m_duration);
				float p = done ? 1f : m_elapsed / m_duration - cycle;
				float e = fraction(cycle, p);
				for (int i = 0; i < m_info.Length; i++)
					m_info[i].SetValue(m_target, valueAt(m_start[i], m_end[i], e));
				return done;
			}

			// The fraction of the way from start to end for progress p within loop number cycle.
			float fraction(int cycle, float p)
			{
				bool back = cycle % 2 == 1;
				switch (m_parms.m_loopType)
				{
					case LoopType.Yoyo: return back ? ease(1f - p) : ease(p);
					case LoopType.YoyoInverse: return back ? 1f - ease(p) : ease(p);
					case LoopType.Incremental: return cycle + ease(p);
					default: return ease(p);
				}
			}

			float ease(float p) { return EaseCurves.Evaluate(m_parms.m_ease.ToString(), p); }

			static object valueAt(object start, object end, float e)
			{
				if (end is PlugVector3Path path)
					return path.at(e);
				if (end is Color colour)
					return Color.LerpUnclamped((Color)start, colour, e);
				// Any value that is not a path or a Color is cast to Vector3, so a float, int,
				// Vector2 or Quaternion property, which HOTween tweens, throws
				// InvalidCastException here.
				Vector3 from = (Vector3)start;
				return from + ((Vector3)end - from) * e;
			}
		}
	}
}
