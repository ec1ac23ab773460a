// Stand-in for Unity 4's UnityEngine: GameObject (components, activation, messages, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		// an asset (a prefab): outside the scene, no lifecycle, never found
		internal bool m_Asset;
		// a blank placeholder for scene or prefab data (see EngineHost)
		internal bool m_Placeholder;
		internal int m_PlaceholderDepth;

		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			m_Name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Engine.Register(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			for (int i = 0; i < components.Length; i++)
				AddComponent(components[i]);
		}

		internal GameObject(string name, bool asset)
		{
			m_Name = name;
			m_Asset = asset;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!asset)
				Engine.Register(this);
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (m_Asset || m_Destroyed)
					return false;
				Transform t = m_Transform;
				while (t != null)
				{
					if (!t.m_GameObject.m_ActiveSelf)
						return false;
					t = t.m_Parent;
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_Destroyed || m_ActiveSelf == value)
				return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			bool now = activeInHierarchy;
			if (was != now)
				Engine.HierarchyActiveChanged(this, now);
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public Renderer renderer { get { return (Renderer)GetComponentOrPlaceholder(typeof(Renderer)); } }
		public Animation animation { get { return (Animation)GetComponentOrPlaceholder(typeof(Animation)); } }
		public Camera camera { get { return (Camera)GetComponentOrPlaceholder(typeof(Camera)); } }
		public Collider collider { get { return (Collider)GetComponentOrPlaceholder(typeof(Collider)); } }
		public AudioSource audio { get { return (AudioSource)GetComponentOrPlaceholder(typeof(AudioSource)); } }
		public Rigidbody rigidbody { get { return (Rigidbody)GetComponentOrPlaceholder(typeof(Rigidbody)); } }
		public ParticleSystem particleSystem { get { return (ParticleSystem)GetComponentOrPlaceholder(typeof(ParticleSystem)); } }
		public ParticleEmitter particleEmitter { get { return (ParticleEmitter)GetComponentOrPlaceholder(typeof(ParticleEmitter)); } }

		// ---- components ----

		internal Component FindComponent(Type type)
		{
			for (int i = 0; i < m_Components.Count; i++)
			{
				Component c = m_Components[i];
				if (type.IsInstanceOfType(c) && !c.m_Destroyed)
					return c;
			}
			return null;
		}

		/// <summary>
		/// On a placeholder object, a missing component is added and returned. So GetComponent and
		/// the renderer, animation, camera, collider and other shortcut properties give a new
		/// component there, where Unity gives null. On any other object a missing component gives
		/// null, as in Unity.
		/// </summary>
		internal Component GetComponentOrPlaceholder(Type type)
		{
			Component c = FindComponent(type);
			if (c == null && m_Placeholder && !m_Destroyed)
				c = Placeholders.AddMissing(this, type);
			return c;
		}

		public Component GetComponent(Type type)
		{
			return GetComponentOrPlaceholder(type);
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponentOrPlaceholder(typeof(T));
		}

		public Component GetComponent(string type)
		{
			Type t = Engine.FindType(type);
			return t == null ? null : GetComponentOrPlaceholder(t);
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			CollectComponents(type, list);
			return list.ToArray();
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<Component> list = new List<Component>();
			CollectComponents(typeof(T), list);
			return Engine.ToArray<T>(list);
		}

		internal void CollectComponents(Type type, List<Component> list)
		{
			for (int i = 0; i < m_Components.Count; i++)
			{
				Component c = m_Components[i];
				if (type.IsInstanceOfType(c) && !c.m_Destroyed)
					list.Add(c);
			}
		}

		internal void CollectInChildren(Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !activeInHierarchy && !m_Asset)
				return;
			if (!includeInactive && m_Asset && !m_ActiveSelf)
				return;
			CollectComponents(type, list);
			List<Transform> children = m_Transform.m_Children;
			for (int i = 0; i < children.Count; i++)
				children[i].m_GameObject.CollectInChildren(type, includeInactive, list);
		}

		public Component GetComponentInChildren(Type type)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(type, false, list);
			if (list.Count > 0)
				return list[0];
			// When no active match is found, a placeholder gets the missing component added to
			// itself and returned; Unity gives null here.
			if (m_Placeholder && !m_Destroyed)
				return Placeholders.AddMissing(this, type);
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return (T)GetComponentInChildren(typeof(T));
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(type, includeInactive, list);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<Component> list = new List<Component>();
			CollectInChildren(typeof(T), includeInactive, list);
			return Engine.ToArray<T>(list);
		}

		public Component AddComponent(Type componentType)
		{
			return Engine.AddComponent(this, componentType);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)Engine.AddComponent(this, typeof(T));
		}

		public Component AddComponent(string className)
		{
			Type t = Engine.FindType(className);
			if (t == null || !typeof(Component).IsAssignableFrom(t))
			{
				Debug.LogError("AddComponent asking for invalid class name '" + className + "'");
				return null;
			}
			return Engine.AddComponent(this, t);
		}

		// ---- messages ----

		public void SendMessage(string methodName)
		{
			Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Messages.Send(this, methodName, value, true, options);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Messages.Send(this, methodName, null, false, options);
		}

		public void BroadcastMessage(string methodName)
		{
			Messages.Broadcast(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			Messages.Broadcast(this, methodName, parameter, true, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			Messages.Broadcast(this, methodName, parameter, true, options);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			Messages.Broadcast(this, methodName, null, false, options);
		}

		public void SendMessageUpwards(string methodName)
		{
			Messages.Upwards(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string methodName, object value)
		{
			Messages.Upwards(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			Messages.Upwards(this, methodName, value, true, options);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			Messages.Upwards(this, methodName, null, false, options);
		}

		// ---- find ----

		public static GameObject Find(string name)
		{
			return Engine.FindByName(name);
		}

		public static GameObject FindWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>
		/// Any tag string is accepted here, and a tag no object carries gives an empty array (and
		/// null from FindWithTag). Unity throws for a tag that is not defined in its tag manager.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.tag == tag && go.activeInHierarchy)
					list.Add(go);
			}
			return list.ToArray();
		}
	}
}
