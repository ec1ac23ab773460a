// Stand-in for Unity 4's UnityEngine: the engine's bookkeeping (scene objects, lifecycle calls, destroys, type lookup).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		// scene GameObjects (not assets), in creation order
		internal static List<GameObject> s_Objects = new List<GameObject>();
		// scene MonoBehaviours, in creation order
		internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();

		// scene build mode (EngineHost.LoadScene): lifecycle waits until the builder returns
		internal static bool s_BuildMode;
		internal static List<Component> s_BuildComponents = new List<Component>();

		class PendingDestroy
		{
			public Object m_Object;
			public float m_Due;
		}
		static List<PendingDestroy> s_Destroys = new List<PendingDestroy>();
		static Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

		internal static void Reset()
		{
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_BuildMode = false;
			s_BuildComponents.Clear();
			s_Destroys.Clear();
		}

		internal static void Register(GameObject go)
		{
			s_Objects.Add(go);
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			return s_Objects.ToArray();
		}

		internal static T[] ToArray<T>(List<Component> list) where T : Component
		{
			T[] result = new T[list.Count];
			for (int i = 0; i < list.Count; i++)
				result[i] = (T)list[i];
			return result;
		}

		// ---- components and lifecycle ----

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (go.m_Destroyed)
				return null;
			if (type == typeof(Transform))
				return go.m_Transform;
			if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
			{
				Debug.LogError("Cannot add component of type " + type.Name + " to " + go.m_Name);
				return null;
			}
			object[] required = type.GetCustomAttributes(typeof(RequireComponent), true);
			for (int i = 0; i < required.Length; i++)
			{
				RequireComponent r = (RequireComponent)required[i];
				Type[] types = new Type[] { r.m_Type0, r.m_Type1, r.m_Type2 };
				for (int k = 0; k < types.Length; k++)
				{
					if (types[k] != null && types[k] != type && go.FindComponent(types[k]) == null)
						AddComponent(go, Placeholders.Concrete(types[k]) ?? types[k]);
				}
			}
			Component c = CreateComponent(go, type);
			if (c == null)
				return null;
			if (!s_BuildMode)
			{
				if (go.m_Placeholder)
					Placeholders.Fill(c);
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null)
					Activate(b);
			}
			return c;
		}

		// the component alone: no required components, no lifecycle
		internal static Component CreateComponent(GameObject go, Type type)
		{
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(type, true);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
				return null;
			}
			c.m_GameObject = go;
			go.m_Components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && !go.m_Asset)
				s_Behaviours.Add(b);
			if (s_BuildMode)
			{
				s_BuildComponents.Add(c);
				if (b != null)
					b.m_Pending = true;
			}
			return c;
		}

		// Awake (first time) and OnEnable, as far as the object's state allows
		internal static void Activate(MonoBehaviour b)
		{
			if (b.m_Destroyed || b.m_Pending || !b.m_GameObject.activeInHierarchy)
				return;
			if (!b.m_Awoken)
			{
				b.m_Awoken = true;
				CallMessage(b, "Awake");
			}
			if (b.m_Enabled && !b.m_OnEnableCalled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
			{
				b.m_OnEnableCalled = true;
				CallMessage(b, "OnEnable");
			}
		}

		internal static void Deactivate(MonoBehaviour b)
		{
			if (!b.m_OnEnableCalled)
				return;
			b.m_OnEnableCalled = false;
			CallMessage(b, "OnDisable");
		}

		internal static void EnabledChanged(Behaviour behaviour)
		{
			MonoBehaviour b = behaviour as MonoBehaviour;
			if (b == null || b.m_GameObject == null)
				return;
			if (b.m_Enabled)
				Activate(b);
			else
				Deactivate(b);
		}

		// go's activeInHierarchy has just changed to active
		internal static void HierarchyActiveChanged(GameObject go, bool active)
		{
			Component[] components = go.m_Components.ToArray();
			for (int i = 0; i < components.Length; i++)
			{
				MonoBehaviour b = components[i] as MonoBehaviour;
				if (b == null || b.m_Destroyed)
					continue;
				if (active)
				{
					Activate(b);
				}
				else
				{
					Deactivate(b);
					Coroutines.StopAll(b);
				}
			}
			Transform[] children = go.m_Transform.m_Children.ToArray();
			for (int i = 0; i < children.Length; i++)
			{
				GameObject child = children[i].m_GameObject;
				if (child.m_ActiveSelf && !child.m_Destroyed && (object)children[i].m_Parent == go.m_Transform)
					HierarchyActiveChanged(child, active);
			}
		}

		// moves a hierarchy into or out of the assets
		internal static void SetAsset(GameObject go, bool asset)
		{
			go.m_Asset = asset;
			if (asset)
			{
				s_Objects.Remove(go);
				for (int i = 0; i < go.m_Components.Count; i++)
				{
					MonoBehaviour b = go.m_Components[i] as MonoBehaviour;
					if (b != null)
						s_Behaviours.Remove(b);
				}
			}
			else
			{
				s_Objects.Add(go);
				for (int i = 0; i < go.m_Components.Count; i++)
				{
					MonoBehaviour b = go.m_Components[i] as MonoBehaviour;
					if (b != null)
						s_Behaviours.Add(b);
				}
			}
			for (int i = 0; i < go.m_Transform.m_Children.Count; i++)
				SetAsset(go.m_Transform.m_Children[i].m_GameObject, asset);
		}

		// ---- messages by reflection ----

		internal static object CallMessage(MonoBehaviour b, string name)
		{
			MethodInfo m = Messages.FindMethod(b.GetType(), name, null, false);
			if (m == null)
				return null;
			return Call(b, m, null);
		}

		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				return null;
			}
		}

		// ---- the frame's passes ----

		internal static void StartPass()
		{
			MonoBehaviour[] all = s_Behaviours.ToArray();
			for (int i = 0; i < all.Length; i++)
			{
				MonoBehaviour b = all[i];
				if (b.m_Started || !b.m_OnEnableCalled || b.m_Destroyed)
					continue;
				b.m_Started = true;
				IEnumerator routine = CallMessage(b, "Start") as IEnumerator;
				if (routine != null && !b.m_Destroyed)
					Coroutines.Start(b, routine, null);
			}
		}

		internal static void UpdatePass(string message)
		{
			MonoBehaviour[] all = s_Behaviours.ToArray();
			for (int i = 0; i < all.Length; i++)
			{
				MonoBehaviour b = all[i];
				if (b.m_Started && b.m_OnEnableCalled && !b.m_Destroyed)
					CallMessage(b, message);
			}
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object obj, float t)
		{
			PendingDestroy d = new PendingDestroy();
			d.m_Object = obj;
			d.m_Due = Time.time + t;
			s_Destroys.Add(d);
		}

		internal static void RunDestroys()
		{
			for (int i = 0; i < s_Destroys.Count; i++)
			{
				PendingDestroy d = s_Destroys[i];
				if (d.m_Due > Time.time && !d.m_Object.m_Destroyed)
					continue;
				s_Destroys.RemoveAt(i);
				i--;
				if (!d.m_Object.m_Destroyed)
					DestroyNow(d.m_Object);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
				return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null)
			{
				Transform t = go.m_Transform;
				if (t.m_Parent != null)
				{
					t.m_Parent.m_Children.Remove(t);
					t.m_Parent = null;
				}
				DisableTree(go);
				DestroyTree(go);
			}
			else if (c is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			}
			else if (c != null)
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null)
				{
					Deactivate(b);
					DestroyBehaviour(b);
				}
				if (c.m_GameObject != null)
					c.m_GameObject.m_Components.Remove(c);
				c.m_Destroyed = true;
			}
			else
			{
				obj.m_Destroyed = true;
			}
		}

		static void DisableTree(GameObject go)
		{
			for (int i = 0; i < go.m_Components.Count; i++)
			{
				MonoBehaviour b = go.m_Components[i] as MonoBehaviour;
				if (b != null)
					Deactivate(b);
			}
			Transform[] children = go.m_Transform.m_Children.ToArray();
			for (int i = 0; i < children.Length; i++)
				DisableTree(children[i].m_GameObject);
		}

		static void DestroyTree(GameObject go)
		{
			Transform[] children = go.m_Transform.m_Children.ToArray();
			for (int i = 0; i < children.Length; i++)
				DestroyTree(children[i].m_GameObject);
			Component[] components = go.m_Components.ToArray();
			for (int i = 0; i < components.Length; i++)
			{
				MonoBehaviour b = components[i] as MonoBehaviour;
				if (b != null)
					DestroyBehaviour(b);
				components[i].m_Destroyed = true;
			}
			go.m_Destroyed = true;
			if (!go.m_Asset)
				s_Objects.Remove(go);
		}

		static void DestroyBehaviour(MonoBehaviour b)
		{
			if (b.m_Awoken)
				CallMessage(b, "OnDestroy");
			Coroutines.StopDestroyed(b);
			s_Behaviours.Remove(b);
			b.m_Destroyed = true;
		}

		// ---- find ----

		internal static Object[] FindObjects(Type type, bool firstOnly)
		{
			List<Object> result = new List<Object>();
			bool wantObjects = type == typeof(GameObject) || type == typeof(Object);
			bool wantComponents = typeof(Component).IsAssignableFrom(type) || type == typeof(Object);
			if (!wantObjects && !wantComponents)
				return result.ToArray();
			GameObject[] all = s_Objects.ToArray();
			for (int i = 0; i < all.Length; i++)
			{
				GameObject go = all[i];
				if (go.m_Destroyed || !go.activeInHierarchy)
					continue;
				if (wantObjects)
					result.Add(go);
				if (wantComponents)
				{
					for (int k = 0; k < go.m_Components.Count; k++)
					{
						Component c = go.m_Components[k];
						if (type.IsInstanceOfType(c) && !c.m_Destroyed)
						{
							result.Add(c);
							if (firstOnly)
								return result.ToArray();
						}
					}
				}
				if (firstOnly && result.Count > 0)
					return result.ToArray();
			}
			return result.ToArray();
		}

		// GameObject.Find: an active object by name, or by path ("a/b", "/root/a")
		internal static GameObject FindByName(string name)
		{
			if (name == null)
				return null;
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			GameObject[] all = s_Objects.ToArray();
			for (int i = 0; i < all.Length; i++)
			{
				GameObject go = all[i];
				if (go.m_Destroyed || go.m_Name != parts[0] || !go.activeInHierarchy)
					continue;
				if (rooted && go.m_Transform.m_Parent != null)
					continue;
				Transform t = go.m_Transform;
				for (int k = 1; k < parts.Length && t != null; k++)
				{
					t = t.FindDirectChild(parts[k]);
					if (t != null && !t.m_GameObject.m_ActiveSelf)
						t = null;
				}
				if (t != null)
					return t.m_GameObject;
			}
			return null;
		}

		// a class by name (or full name) across the loaded assemblies, components first
		internal static Type FindType(string name)
		{
			Type found;
			if (s_Types.TryGetValue(name, out found))
				return found;
			Type other = null;
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			for (int i = 0; i < assemblies.Length && found == null; i++)
			{
				Type[] types;
				try
				{
					types = assemblies[i].GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				for (int k = 0; k < types.Length; k++)
				{
					Type t = types[k];
					if (t == null || (t.Name != name && t.FullName != name))
						continue;
					if (typeof(Component).IsAssignableFrom(t))
					{
						found = t;
						break;
					}
					if (other == null)
						other = t;
				}
			}
			if (found == null)
				found = other;
			if (found != null)
				s_Types[name] = found;
			return found;
		}
	}
}
