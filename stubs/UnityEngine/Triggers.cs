// Stand-in for Unity 4's UnityEngine: trigger contacts, OnTriggerEnter/OnTriggerStay/OnTriggerExit between overlapping colliders.
using System.Collections.Generic;

namespace UnityEngine
{
	// Each frame, before Update (where Unity's physics step sends them): every pair of enabled colliders
	// on active scene objects whose bounds overlap, one of them on an object with a Rigidbody, touches.
	// Which colliders are triggers is prefab data the placeholders lack; the game's movers, gears and
	// resources answer only trigger messages, so every contact is taken as a trigger contact.
	internal static class Triggers
	{
		static Dictionary<KeyValuePair<Collider, Collider>, bool> s_Touching = new Dictionary<KeyValuePair<Collider, Collider>, bool>();

		internal static void Reset()
		{
			s_Touching.Clear();
		}

		internal static void Run()
		{
			List<Collider> all = new List<Collider>();
			List<Collider> bodies = new List<Collider>();
			Dictionary<Collider, int> bodyIndex = new Dictionary<Collider, int>();
			GameObject[] objects = Engine.s_Objects.ToArray();
			for (int i = 0; i < objects.Length; i++)
			{
				GameObject go = objects[i];
				if (go.m_Destroyed || !go.activeInHierarchy)
					continue;
				bool body = go.FindComponent(typeof(Rigidbody)) != null;
				for (int k = 0; k < go.m_Components.Count; k++)
				{
					Collider c = go.m_Components[k] as Collider;
					if (c == null || c.m_Destroyed || !c.enabled)
						continue;
					all.Add(c);
					if (body)
					{
						bodyIndex[c] = bodies.Count;
						bodies.Add(c);
					}
				}
			}

			Dictionary<KeyValuePair<Collider, Collider>, bool> touching = new Dictionary<KeyValuePair<Collider, Collider>, bool>();
			for (int i = 0; i < bodies.Count; i++)
			{
				Bounds b = bodies[i].bounds;
				for (int k = 0; k < all.Count; k++)
				{
					Collider other = all[k];
					if (other.gameObject == bodies[i].gameObject)
						continue;
					// a pair of two bodies is looked at once, from the first of them in the list
					int index;
					if (bodyIndex.TryGetValue(other, out index) && index < i)
						continue;
					if (b.Intersects(other.bounds))
						touching[new KeyValuePair<Collider, Collider>(bodies[i], other)] = true;
				}
			}

			foreach (KeyValuePair<Collider, Collider> pair in touching.Keys)
			{
				string message = s_Touching.ContainsKey(pair) ? "OnTriggerStay" : "OnTriggerEnter";
				Tell(pair.Key, pair.Value, message);
			}
			foreach (KeyValuePair<Collider, Collider> pair in s_Touching.Keys)
			{
				// no exit for a collider that went away (destroyed, inactive or disabled), as in Unity 4
				if (!touching.ContainsKey(pair) && Present(pair.Key) && Present(pair.Value))
					Tell(pair.Key, pair.Value, "OnTriggerExit");
			}
			s_Touching = touching;
		}

		static bool Present(Collider c)
		{
			return !c.m_Destroyed && c.enabled && !c.gameObject.m_Destroyed && c.gameObject.activeInHierarchy;
		}

		// both sides hear of the contact, each with the other's collider
		static void Tell(Collider a, Collider b, string message)
		{
			if (Present(a) && Present(b))
				Messages.Send(a.gameObject, message, b, true, SendMessageOptions.DontRequireReceiver);
			if (Present(a) && Present(b))
				Messages.Send(b.gameObject, message, a, true, SendMessageOptions.DontRequireReceiver);
		}
	}
}
