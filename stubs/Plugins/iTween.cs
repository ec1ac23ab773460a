// Stand-in for iTween: MoveTo, ColorTo and ShakePosition as a component that reaches the target after "time" (and "delay") seconds and then sends "oncomplete".
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each call adds one iTween component to the target. Argument names are case-insensitive;
/// "time" defaults to 1 second. Easing is linear here. When done it sends "oncomplete" to
/// "oncompletetarget" (or the target) with "oncompleteparams", and removes itself.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum LoopType
	{
		none,
		loop,
		pingPong,
	}

	enum Kind
	{
		Move,
		Color,
		Shake,
	}

	Kind m_kind;
	Hashtable m_args;
	float m_delay;
	float m_time;
	float m_elapsed;
	bool m_running;
	bool m_isLocal;
	Vector3 m_startPos;
	Vector3 m_endPos;
	Color m_startColor;
	Color m_endColor;

	static System.Random s_random = new System.Random();

	/// <summary>
	/// A Hashtable of name/value pairs.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable ht = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("iTween Error: Hash requires an even number of arguments!");
			return null;
		}
		for (int i = 0; i < args.Length - 1; i += 2)
		{
			ht.Add(args[i], args[i + 1]);
		}
		return ht;
	}

	/// <summary>
	/// Moves to "position" (a Vector3 or Transform) or to "x"/"y"/"z", in local space when
	/// "islocal" is true.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Move);
	}

	/// <summary>
	/// Fades the colour of the target's renderers (and its children's) to "color" or
	/// "r"/"g"/"b"/"a".
	/// </summary>
	public static void ColorTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Color);
	}

	/// <summary>
	/// Shakes by up to "amount" (or "x"/"y"/"z"), less and less, then returns to the start.
	/// </summary>
	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Shake);
	}

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		Hashtable clean = new Hashtable();
		foreach (DictionaryEntry e in args)
		{
			clean[e.Key.ToString().ToLower()] = e.Value;
		}
		iTween tween = target.AddComponent<iTween>();
		tween.m_kind = kind;
		tween.m_args = clean;
		tween.m_delay = GetFloat(clean, "delay", 0f);
		tween.m_time = GetFloat(clean, "time", 1f);
		tween.m_isLocal = clean.Contains("islocal") && (bool)clean["islocal"];
	}

	static float GetFloat(Hashtable args, string name, float def)
	{
		if (!args.Contains(name)) return def;
		return Convert.ToSingle(args[name]);
	}

	Vector3 position
	{
		get { return m_isLocal ? transform.localPosition : transform.position; }
		set
		{
			if (m_isLocal) transform.localPosition = value;
			else transform.position = value;
		}
	}

	void Update()
	{
		if (m_args == null) return;
		m_elapsed += Time.deltaTime;
		if (!m_running)
		{
			if (m_elapsed < m_delay) return;
			m_elapsed -= m_delay;
			m_running = true;
			Begin();
		}

		float t = (m_time > 0f) ? Math.Min(1f, m_elapsed / m_time) : 1f;
		Apply(t);
		if (t >= 1f)
		{
			Hashtable args = m_args;
			m_args = null;
			Complete(args);
			Destroy(this);
		}
	}

	/// <summary>
	/// Start values are taken once the delay is over.
	/// </summary>
	void Begin()
	{
		m_startPos = position;
		if (m_kind == Kind.Move)
		{
			m_endPos = m_startPos;
			if (m_args.Contains("position"))
			{
				object p = m_args["position"];
				m_endPos = (p is Transform) ? (m_isLocal ? ((Transform)p).localPosition : ((Transform)p).position) : (Vector3)p;
			}
			m_endPos.x = GetFloat(m_args, "x", m_endPos.x);
			m_endPos.y = GetFloat(m_args, "y", m_endPos.y);
			m_endPos.z = GetFloat(m_args, "z", m_endPos.z);
		}
		else if (m_kind == Kind.Shake)
		{
			m_endPos = m_args.Contains("amount") ? (Vector3)m_args["amount"] : Vector3.zero;
			m_endPos.x = GetFloat(m_args, "x", m_endPos.x);
			m_endPos.y = GetFloat(m_args, "y", m_endPos.y);
			m_endPos.z = GetFloat(m_args, "z", m_endPos.z);
		}
		else
		{
			m_startColor = Color.white;
			Renderer[] rs = GetComponentsInChildren<Renderer>();
			if (rs.Length > 0 && rs[0].material != null) m_startColor = rs[0].material.color;
			m_endColor = m_args.Contains("color") ? (Color)m_args["color"] : m_startColor;
			m_endColor.r = GetFloat(m_args, "r", m_endColor.r);
			m_endColor.g = GetFloat(m_args, "g", m_endColor.g);
			m_endColor.b = GetFloat(m_args, "b", m_endColor.b);
			m_endColor.a = GetFloat(m_args, "a", m_endColor.a);
		}
	}

	void Apply(float t)
	{
		if (m_kind == Kind.Move)
		{
			position = m_startPos + (m_endPos - m_startPos) * t;
		}
		else if (m_kind == Kind.Shake)
		{
			if (t >= 1f)
			{
				position = m_startPos;
				return;
			}
			float left = 1f - t;
			position = m_startPos + new Vector3(m_endPos.x * Wobble(), m_endPos.y * Wobble(), m_endPos.z * Wobble()) * left;
		}
		else
		{
			Color c = new Color(m_startColor.r + (m_endColor.r - m_startColor.r) * t, m_startColor.g + (m_endColor.g - m_startColor.g) * t,
				m_startColor.b + (m_endColor.b - m_startColor.b) * t, m_startColor.a + (m_endColor.a - m_startColor.a) * t);
			Renderer[] rs = GetComponentsInChildren<Renderer>();
			for (int i = 0; i < rs.Length; i++)
			{
				if (rs[i].material != null) rs[i].material.color = c;
			}
		}
	}

	static float Wobble()
	{
		return (float)(s_random.NextDouble() * 2.0 - 1.0);
	}

	void Complete(Hashtable args)
	{
		object callback = args["oncomplete"];
		if (callback == null) return;
		GameObject receiver = args["oncompletetarget"] as GameObject;
		if (receiver == null) receiver = gameObject;
		object param = args["oncompleteparams"];
		if (param != null) receiver.SendMessage(callback.ToString(), param, SendMessageOptions.DontRequireReceiver);
		else receiver.SendMessage(callback.ToString(), SendMessageOptions.DontRequireReceiver);
	}
}
