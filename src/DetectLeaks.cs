/*
 * On every OnGUI call, lists each loaded UnityEngine.Object type name with how many instances
 * exist, most numerous first.
 */
using UnityEngine;
using System.Collections.Generic;

public class DetectLeaks : MonoBehaviour
{
	void OnGUI()
	{
		var leak = FindObjectsOfType(typeof(Object));
		var stats = new Dictionary<string, int>();
		
		foreach (var obj in leak)
		{
			var type = obj.GetType().ToString();
			if (stats.ContainsKey(type))
				stats[type] += 1;
			else stats[type] = 1;
		}
		
		var pairs = new List<KeyValuePair<string, int>>(stats);
		// Comparing next against first sorts counts in descending order.
		pairs.Sort((firstPair, nextPair) => nextPair.Value.CompareTo(firstPair.Value));
		foreach (var pair in pairs)
		{
			GUILayout.Label(pair.Key + ": " + pair.Value);
		}
	}
}
