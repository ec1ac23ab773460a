using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Shared helpers: logging, number formatting, random chances, camera and geometry checks.
/// </summary>
public class Util
{
	/// <summary>
	/// Game server address from the login reply, shown under the FPS counter.
	/// </summary>
	public static string GameIP = string.Empty;
	/// <summary>
	/// When the splash was skipped; the title logs the loading time from it.
	/// </summary>
	public static DateTime g_date2 = DateTime.Now;

	private static Util instance;

	public static Util GetInstance()
	{
		if (null == instance)
		{
			instance = new Util();
		}

		return instance;
	}

	public static void CustomLog(string msg)
	{
		Debug.Log(msg);
	}

	public static void CustomErrorLog(string msg)
	{
		Debug.LogError(msg);
	}

	/// <summary>
	/// The class name, which is also the packet NAME, e.g. typeof(SC_BUY_CR) gives "SC_BUY_CR".
	/// </summary>
	public static string GetName(Type t)
	{
		return t.Name;
	}

	/// <summary>
	/// Scrolls the view camera so the top floor is in sight.
	/// </summary>
	public static void TopFloorCamMove()
	{
		Floor topFloor = Floor.GetTopFloor();
		if (null == topFloor || null == SceneMng.m_ScrollCamera)
		{
			return;
		}

		Vector3 camPos = SceneMng.m_ScrollCamera.transform.position;
		camPos.y = topFloor.transform.position.y;
		SceneMng.m_ScrollCamera.transform.position = camPos;
	}

	/// <summary>
	/// Thousands separated with commas, e.g. 12345 gives "12,345".
	/// </summary>
	public string GetNumberFormat(int value)
	{
		return value.ToString("#,##0", System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// x to the power y for y of 0 or more, e.g. MyPow(3, 2) gives 9.
	/// </summary>
	public int MyPow(int x, int y)
	{
		int result = 1;
		for (int i = 0; i < y; ++i)
		{
			result *= x;
		}
		return result;
	}

	/// <summary>
	/// True with the given chance in percent, to two decimals: 50 is true half the time, 100 always.
	/// </summary>
	public bool DoHaveChance(float percent)
	{
		return MersenTwister.RandomRange(0, 10000) < (int)(percent * 100f);
	}

	/// <summary>
	/// A float from 0 up to but not including range.
	/// </summary>
	public float xRandomF(float range)
	{
		return MersenTwister.RandomRange(0, 1000000) / 1000000f * range;
	}

	/// <summary>
	/// Two spheres touch when their centres are no further apart than the sum of their radii.
	/// </summary>
	public bool SphereIntersection(Vector3 c1, Vector3 c2, float r1, float r2)
	{
		return Vector3.Distance(c1, c2) <= r1 + r2;
	}

	/// <summary>
	/// Depth-first search of root's descendants for the first one with the name; null if none.
	/// </summary>
	public Transform FindTransform(Transform root, string name)
	{
		foreach (Transform child in root)
		{
			if (child.name == name)
			{
				return child;
			}

			Transform found = FindTransform(child, name);
			if (null != found)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// Whether the world position falls on screen through the view camera along the given axes.
	/// </summary>
	public bool IsInCameraViewPort(Vector3 pos, Axis axis)
	{
		if (null == SceneMng.m_ScrollCamera)
		{
			return false;
		}

		Vector3 screenPos = SceneMng.m_ScrollCamera.WorldToScreenPoint(pos);

		if ((axis & Axis.X) != 0 && (screenPos.x < 0 || screenPos.x > Screen.width))
		{
			return false;
		}
		if ((axis & Axis.Y) != 0 && (screenPos.y < 0 || screenPos.y > Screen.height))
		{
			return false;
		}
		return true;
	}

	public void ShakePosition(GameObject target, float x, float y, float time)
	{
		iTween.ShakePosition(target, iTween.Hash("x", x, "y", y, "time", time));
	}

	/// <summary>
	/// Text the server pushes with MSGPACKET, shown in the server message window.
	/// </summary>
	public void SetMessageText(string text)
	{
		SceneMng.GetInstance().ShowMessageFromSever(text);
	}

	/// <summary>
	/// Frees assets nothing refers to any more and collects garbage; called when screens close.
	/// </summary>
	public void Optimization()
	{
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	/// <summary>
	/// Active objects that carry a component whose script is missing.
	/// </summary>
	public List<GameObject> GetMissingScriptList()
	{
		List<GameObject> list = new List<GameObject>();
		UnityEngine.Object[] objects = UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
		foreach (UnityEngine.Object obj in objects)
		{
			GameObject go = obj as GameObject;
			Component[] components = go.GetComponents<Component>();
			foreach (Component component in components)
			{
				if (null == component)
				{
					list.Add(go);
					break;
				}
			}
		}
		return list;
	}
}
