// Stand-in for the iTween tweening library (no engine or asset store package on this machine):
// the calls src/ makes, written from its callers.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One running tween: a component on the tweened object (several may run at once). It waits for
/// its delay, then moves its value over scaled time and, at the end, snaps to the target, sends
/// oncomplete to oncompletetarget and removes itself; loops never end.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, linear, spring,
		easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack,
		easeInElastic, easeOutElastic, easeInOutElastic, punch
	}

	public enum LoopType { none, loop, pingPong }

	enum Kind { Move, Scale, Color, Fade, Rotate }

	Kind m_kind;
	bool m_from;
	Hashtable m_args;
	float m_time, m_delay, m_elapsed;
	EaseType m_ease;
	LoopType m_loop;
	bool m_running, m_stopped, m_reverse;
	Vector3 m_startV, m_endV, m_lastV;
	Renderer[] m_renderers;
	Color[] m_startC, m_endC;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		// Pairs each key with the value after it and quietly drops an unpaired last argument.
		// iTween's Hash instead reports an error for an odd count and returns null.
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void FadeTo(GameObject target, float alpha, float time) { launch(target, Kind.Fade, false, Hash("alpha", alpha, "time", time)); }
	public static void FadeFrom(GameObject target, float alpha, float time) { launch(target, Kind.Fade, true, Hash("alpha", alpha, "time", time)); }
	public static void FadeTo(GameObject target, Hashtable args) { launch(target, Kind.Fade, false, args); }
	public static void ColorTo(GameObject target, Hashtable args) { launch(target, Kind.Color, false, args); }
	public static void ColorFrom(GameObject target, Hashtable args) { launch(target, Kind.Color, true, args); }
	public static void MoveTo(GameObject target, Hashtable args) { launch(target, Kind.Move, false, args); }
	public static void MoveFrom(GameObject target, Hashtable args) { launch(target, Kind.Move, true, args); }
	public static void ScaleTo(GameObject target, Hashtable args) { launch(target, Kind.Scale, false, args); }
	public static void ScaleFrom(GameObject target, Hashtable args) { launch(target, Kind.Scale, true, args); }
	public static void RotateAdd(GameObject target, Hashtable args) { launch(target, Kind.Rotate, false, args); }

	public static void Stop(GameObject target) { Stop(target, false); }

	public static void Stop(GameObject target, bool includechildren)
	{
		foreach (iTween tween in includechildren ? target.GetComponentsInChildren<iTween>(true) : target.GetComponents<iTween>())
			tween.dispose();
	}

	static void launch(GameObject target, Kind kind, bool from, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.m_kind = kind;
		tween.m_from = from;
		tween.m_args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		tween.m_time = number(tween.m_args["time"], 1f);
		tween.m_delay = number(tween.m_args["delay"], 0f);
		tween.m_ease = option(tween.m_args["easetype"], EaseType.easeOutExpo);
		tween.m_loop = option(tween.m_args["looptype"], LoopType.none);
	}

	static float number(object value, float fallback) { return value == null ? fallback : Convert.ToSingle(value); }

	static T option<T>(object value, T fallback) where T : struct
	{
		if (value == null)
			return fallback;
		return value is string name ? (T)Enum.Parse(typeof(T), name, true) : (T)value;
	}

	bool isLocal { get { return m_args["islocal"] is bool local && local; } }

	void dispose()
	{
		m_stopped = true;
		Destroy(this);
	}

	void Update()
	{
		if (m_stopped)
			return;
		m_elapsed += Time.deltaTime;
		if (!m_running)
		{
			if (m_elapsed < m_delay)
				return;
			m_elapsed -= m_delay;
			begin();
		}
		if (m_elapsed < m_time)
		{
			float p = m_elapsed / m_time;
			apply(EaseCurves.Evaluate(m_ease.ToString(), m_reverse ? 1f - p : p));
			return;
		}
		apply(m_reverse ? 0f : 1f);
		if (m_loop == LoopType.none)
		{
			dispose();
			// This sends oncomplete with no argument and never reads oncompleteparams. iTween
			// passes oncompleteparams as the message argument and does not require a receiver.
			if (m_args["oncomplete"] is string method)
				(m_args["oncompletetarget"] as GameObject ?? gameObject).SendMessage(method);
			return;
		}
		m_elapsed = m_time > 0f ? m_elapsed - m_time : 0f;
		if (m_loop == LoopType.pingPong)
			m_reverse = !m_reverse;
		else
			m_lastV = Vector3.zero;
	}

	// Reads the start and end values once the delay is over; a newer tween of the same kind and
	// direction replaces the one already running on this object.
	void begin()
	{
		m_running = true;
		foreach (iTween other in GetComponents<iTween>())
			if (other != this && other.m_running && !other.m_stopped && other.m_from == m_from
				&& colourKind(other.m_kind) == colourKind(m_kind))
				other.dispose();

		switch (m_kind)
		{
			case Kind.Move:
				m_startV = isLocal ? transform.localPosition : transform.position;
				object goal = m_args["position"];
				m_endV = goal is Transform place ? (isLocal ? place.localPosition : place.position) : (Vector3)goal;
				break;
			case Kind.Scale:
				m_startV = transform.localScale;
				m_endV = (Vector3)m_args["scale"];
				break;
			case Kind.Rotate:
				m_endV = (Vector3)m_args["amount"];
				return;
			default:
				if (m_args["includechildren"] is bool children && !children)
				{
					Renderer own = GetComponent<Renderer>();
					m_renderers = own != null ? new Renderer[] { own } : new Renderer[0];
				}
				else
					m_renderers = GetComponentsInChildren<Renderer>(true);
				m_startC = new Color[m_renderers.Length];
				m_endC = new Color[m_renderers.Length];
				float alpha = number(m_args["alpha"] ?? m_args["amount"], 0f);
				for (int i = 0; i < m_renderers.Length; i++)
				{
					Color now = m_renderers[i].material.color;
					m_startC[i] = now;
					m_endC[i] = m_kind == Kind.Fade ? new Color(now.r, now.g, now.b, alpha) : (Color)m_args["color"];
				}
				break;
		}
		if (m_from)
		{
			Vector3 v = m_startV; m_startV = m_endV; m_endV = v;
			Color[] c = m_startC; m_startC = m_endC; m_endC = c;
			apply(0f);
		}
	}

	static bool colourKind(Kind kind) { return kind == Kind.Fade || kind == Kind.Color; }

	// Puts the value at eased fraction e of the way from start to end.
	void apply(float e)
	{
		switch (m_kind)
		{
			case Kind.Move:
				Vector3 place = m_startV + (m_endV - m_startV) * e;
				if (isLocal)
					transform.localPosition = place;
				else
					transform.position = place;
				break;
			case Kind.Scale:
				transform.localScale = m_startV + (m_endV - m_startV) * e;
				break;
			case Kind.Rotate:
				Vector3 turned = m_endV * e;
				transform.Rotate(turned - m_lastV);
				m_lastV = turned;
				break;
			default:
				for (int i = 0; i < m_renderers.Length; i++)
				{
					if (m_renderers[i] == null)
						continue;
					Color a = m_startC[i], b = m_endC[i], c = m_renderers[i].material.color;
					c.a = a.a + (b.a - a.a) * e;
					if (m_kind == Kind.Color)
					{
						c.r = a.r + (b.r - a.r) * e;
						c.g = a.g + (b.g - a.g) * e;
						c.b = a.b + (b.b - a.b) * e;
					}
					m_renderers[i].material.color = c;
				}
				break;
		}
	}
}

/// <summary>
/// The standard ease curves, shared by the iTween and HOTween stand-ins. Takes an ease name of either
/// library ("easeOutQuad", "EaseOutQuad", "linear") and a fraction 0..1.
/// </summary>
internal static class EaseCurves
{
	public static float Evaluate(string name, float t)
	{
		string lower = name.ToLowerInvariant();
		if (lower == "linear")
			return t;
		bool inOut = lower.StartsWith("easeinout"), isIn = !inOut && lower.StartsWith("easein");
		string family = lower.Substring(inOut ? 9 : isIn ? 6 : 7);
		if (isIn)
			return In(family, t);
		if (!inOut)
			return 1f - In(family, 1f - t);
		return t < 0.5f ? In(family, 2f * t) / 2f : 1f - In(family, 2f - 2f * t) / 2f;
	}

	static float In(string family, float t)
	{
		switch (family)
		{
			case "quad": return t * t;
			case "cubic": return t * t * t;
			case "sine": return 1f - MathF.Cos(t * MathF.PI / 2f);
			case "expo": return t <= 0f ? 0f : MathF.Pow(2f, 10f * (t - 1f));
			case "circ": return 1f - MathF.Sqrt(1f - t * t);
			case "back": return t * t * (2.70158f * t - 1.70158f);
			case "elastic": return t <= 0f || t >= 1f ? t : -MathF.Pow(2f, 10f * (t - 1f)) * MathF.Sin((t - 1.075f) * 2f * MathF.PI / 0.3f);
			// Bounce names reach this throw. "spring" and "punch" are shorter than the prefix
			// Evaluate cuts off, so its Substring throws first. iTween computes all of these
			// eases.
			default: throw new ArgumentException("unknown ease " + family);
		}
	}
}
