// The start's device: the typed commands click, point, type, key, focus, wait, until, show and quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class Commands
{
	TextWriter m_Out;
	// the object the last click went down on (on a slider's thumb or background, the slider): the finger drags it
	GameObject m_Touched;

	public Commands() : this(Console.Out)
	{
	}

	public Commands(TextWriter output)
	{
		m_Out = output;
	}

	/// <summary>
	/// Runs one typed line; false once the line was quit.
	/// </summary>
	public bool Execute(string line)
	{
		string[] words = line.Trim().Split(new char[]{ ' ' }, 2);
		string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
		switch (words[0])
		{
		case "":
			break;
		case "click":
			Click(Split(rest).ToArray());
			break;
		case "type":
			Type(rest);
			break;
		case "key":
			EngineHost.KeyUp((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
			EngineHost.RunFrames(0.1);
			break;
		case "focus":
			EngineHost.SendApplicationMessage("OnApplicationFocus", rest == "on");
			EngineHost.RunFrames(0.1);
			break;
		case "wait":
			EngineHost.RunFrames(double.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
			break;
		case "point":
			string[] xy = rest.Split(' ');
			Vector3 from = Input.mousePosition;
			Input.mousePosition = new Vector3(float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture), from.z);
			// the object the finger went down on is dragged, as NGUI's camera tells it
			if (m_Touched != null)
				m_Touched.SendMessage("OnDrag", (Vector2)(Input.mousePosition - from), SendMessageOptions.DontRequireReceiver);
			EngineHost.RunFrames(0.1);
			break;
		case "until":
			Until(Split(rest).ToArray());
			break;
		case "show":
			Show(rest.Trim('"'));
			break;
		case "quit":
			return false;
		default:
			m_Out.WriteLine("unknown command: " + words[0]);
			break;
		}
		return !EngineHost.IsQuitting;
	}

	/// <summary>
	/// Words split at spaces; a word in double quotes may hold spaces (paths such as "UI Root (2D)").
	/// </summary>
	static List<string> Split(string text)
	{
		List<string> words = new List<string>();
		int i = 0;
		while (i < text.Length)
		{
			if (text[i] == ' ')
			{
				i++;
				continue;
			}
			char end = text[i] == '"' ? '"' : ' ';
			int start = end == '"' ? i + 1 : i;
			int stop = text.IndexOf(end, start);
			if (stop < 0)
				stop = text.Length;
			words.Add(text.Substring(start, stop - start));
			i = stop + 1;
		}
		return words;
	}

	/// <summary>
	/// The object at path; under a placeholder a missing child is made, as the prefab would hold it.
	/// </summary>
	GameObject Find(string path)
	{
		string[] names = path.Split(new char[]{ '/' }, 2);
		GameObject go = EngineHost.FindPath(names[0]);
		if (go != null && names.Length > 1)
		{
			Transform child = go.transform.Find(names[1]);
			go = child != null ? child.gameObject : null;
		}
		if (go == null)
			m_Out.WriteLine("no object at " + path);
		return go;
	}

	/// <summary>
	/// A touch on the object: its UIButtonMessage sends its function to its target. A placeholder button has
	/// no function or target, so the command gives them, as its prefab would. A switched-off collider takes no
	/// touch; on a slider (or its thumb or background) the finger stays to drag it.
	/// </summary>
	void Click(string[] args)
	{
		GameObject go = Find(args[0]);
		if (go == null)
			return;
		if (SwitchedOff(go))
		{
			m_Out.WriteLine(args[0] + " is switched off: the touch does not reach it");
			return;
		}
		// the finger is on the object: its screen point, as the camera maps it (one to one)
		Input.mousePosition = go.transform.position;
		m_Touched = go;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			if (Has<UISlider>(t.gameObject) != null)
			{
				m_Touched = t.gameObject;
				break;
			}
		}
		if (args.Length > 1)
		{
			UIButtonMessage button = go.GetComponent<UIButtonMessage>();
			if (button == null)
				button = go.AddComponent<UIButtonMessage>();
			button.functionName = args[1];
			if (args.Length > 2)
				button.target = Find(args[2]);
		}
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		EngineHost.RunFrames(0.1);
	}

	void Type(string rest)
	{
		string path = Split(rest)[0];
		int skip = rest.StartsWith("\"") ? path.Length + 2 : path.Length;
		GameObject go = Find(path);
		if (go == null)
			return;
		string text = rest.Substring(skip).Trim();
		UIInput input = Has<UIInput>(go);
		if (input != null)
			input.text = text;
		else
			go.GetComponent<UILabel>().text = text;
		EngineHost.RunFrames(0.1);
	}

	void Until(string[] args)
	{
		double seconds = args.Length > 1 ? double.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture) : 30.0;
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (DateTime.Now < end && !EngineHost.IsQuitting)
		{
			GameObject go = EngineHost.FindPath(args[0]);
			if (go != null && go.activeInHierarchy)
				return;
			EngineHost.RunFrames(1.0 / 30.0);
		}
		m_Out.WriteLine("timed out waiting for " + args[0]);
	}

	static T Has<T>(GameObject go) where T : Component
	{
		foreach (Component c in go.GetComponents<Component>())
		{
			if (c is T)
				return (T)c;
		}
		return null;
	}

	/// <summary>
	/// Whether the game has switched the object's collider off (UIButton.isEnabled, collider.enabled); without a
	/// collider a touch reaches it as before.
	/// </summary>
	static bool SwitchedOff(GameObject go)
	{
		foreach (Collider c in go.GetComponents<Collider>())
		{
			if (!c.enabled)
				return true;
		}
		return false;
	}

	void Show(string path)
	{
		if (path.Length > 0)
		{
			GameObject go = Find(path);
			if (go != null)
				Show(go.transform, 0);
			return;
		}
		foreach (GameObject root in EngineHost.Roots)
		{
			if (root.activeSelf)
				Show(root.transform, 0);
		}
	}

	void Show(Transform t, int depth)
	{
		StringBuilder line = new StringBuilder();
		line.Append(' ', depth * 2).Append(t.name);
		if (SwitchedOff(t.gameObject))
			line.Append(" off");
		UILabel label = Has<UILabel>(t.gameObject);
		if (label != null)
			line.Append(" label=\"").Append(label.text).Append('"');
		UISprite sprite = Has<UISprite>(t.gameObject);
		if (sprite != null)
			line.Append(" sprite=").Append(sprite.spriteName);
		UISlider slider = Has<UISlider>(t.gameObject);
		if (slider != null)
			line.Append(" slider=").Append(slider.sliderValue);
		UIInput input = Has<UIInput>(t.gameObject);
		if (input != null)
			line.Append(" input=\"").Append(input.text).Append('"');
		tk2dTextMesh mesh = Has<tk2dTextMesh>(t.gameObject);
		if (mesh != null)
			line.Append(" text=\"").Append(mesh.text).Append('"');
		m_Out.WriteLine(line.ToString());
		foreach (Transform child in t)
		{
			if (child.gameObject.activeSelf)
				Show(child, depth + 1);
		}
	}
}
