// Stand-in for Unity 4's UnityEngine: built-in components as plain data (Camera, renderers, colliders, Animation, AudioSource, particles).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public bool orthographic;
		public float orthographicSize = 1f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public Color backgroundColor = Color.black;

		public static Camera main
		{
			get
			{
				Camera[] all = allCameras;
				for (int i = 0; i < all.Length; i++)
				{
					if (all[i].gameObject.tag == "MainCamera")
						return all[i];
				}
				return null;
			}
		}

		// the enabled cameras of active objects
		public static Camera[] allCameras
		{
			get
			{
				Object[] found = FindObjectsOfType(typeof(Camera));
				List<Camera> list = new List<Camera>();
				for (int i = 0; i < found.Length; i++)
				{
					if (((Camera)found[i]).enabled)
						list.Add((Camera)found[i]);
				}
				return list.ToArray();
			}
		}

		// a camera maps world to screen points one to one
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
		public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z); }
		public Vector3 ViewportToWorldPoint(Vector3 position) { return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z); }

		/// <summary>
		/// Unity casts the ray from the camera through the screen point; this stub starts it at the
		/// point itself and aims it along world forward.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(position, Vector3.forward);
		}
	}

	public class Renderer : Component
	{
		internal bool m_Enabled = true;
		internal Material m_SharedMaterial;
		internal Material m_Material;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		/// <summary>
		/// Always true here; Unity reports whether any camera sees the renderer.
		/// </summary>
		public bool isVisible
		{
			get { return true; }
		}

		public bool castShadows;
		public bool receiveShadows;

		public Material sharedMaterial
		{
			get
			{
				// a placeholder's renderer has the blank material (and texture) its prefab would give it
				if (m_SharedMaterial == null && m_GameObject != null && m_GameObject.m_Placeholder)
				{
					m_SharedMaterial = new Material((Shader)null);
					m_SharedMaterial.mainTexture = new Texture();
				}
				return m_SharedMaterial;
			}
			set { m_SharedMaterial = value; m_Material = null; }
		}

		// like Unity, the first read makes this renderer its own copy
		public Material material
		{
			get
			{
				if (m_Material == null)
				{
					m_Material = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
					m_SharedMaterial = m_Material;
				}
				return m_Material;
			}
			set
			{
				m_Material = value;
				m_SharedMaterial = value;
			}
		}

		/// <summary>
		/// Keeps one material slot: the getter returns a one-element array and the setter keeps
		/// only the first entry, where Unity keeps one per submesh.
		/// </summary>
		public Material[] materials
		{
			get { return new Material[] { material }; }
			set { material = value != null && value.Length > 0 ? value[0] : null; }
		}

		public Material[] sharedMaterials
		{
			get { return m_SharedMaterial != null ? new Material[] { m_SharedMaterial } : new Material[0]; }
			set { sharedMaterial = value != null && value.Length > 0 ? value[0] : null; }
		}

		/// <summary>
		/// A zero-size box at the transform's position, unlike Unity's world bounds around the
		/// mesh.
		/// </summary>
		public Bounds bounds
		{
			get { return new Bounds(transform != null ? transform.position : Vector3.zero, Vector3.zero); }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	public sealed class LineRenderer : Renderer
	{
		public bool useWorldSpace = true;
		internal Vector3[] m_Positions = new Vector3[0];
		internal Color m_StartColor = Color.white;
		internal Color m_EndColor = Color.white;
		internal float m_StartWidth = 1f;
		internal float m_EndWidth = 1f;

		public void SetVertexCount(int count)
		{
			Array.Resize(ref m_Positions, count);
		}

		public void SetPosition(int index, Vector3 position)
		{
			m_Positions[index] = position;
		}

		public void SetColors(Color start, Color end)
		{
			m_StartColor = start;
			m_EndColor = end;
		}

		public void SetWidth(float start, float end)
		{
			m_StartWidth = start;
			m_EndWidth = end;
		}
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh;

		/// <summary>
		/// Unity's getter returns a per-object copy of the shared mesh; this one returns the shared
		/// mesh itself, creating an empty one when there is none.
		/// </summary>
		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null)
					sharedMesh = new Mesh();
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}

	public class Collider : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public bool isTrigger;

		/// <summary>
		/// A zero-size box at the transform's position; Unity sizes it to the collider's shape.
		/// </summary>
		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// Rotation is ignored and center is added unscaled, whereas Unity transforms center into
		/// world space and encloses the rotated box.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 scaled = Vector3.Scale(size, transform.lossyScale);
				return new Bounds(transform.position + center, new Vector3(Math.Abs(scaled.x), Math.Abs(scaled.y), Math.Abs(scaled.z)));
			}
		}
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;
	}

	public sealed class Physics
	{
		public static RaycastHit[] RaycastAll(Ray ray)
		{
			return RaycastAll(ray, float.PositiveInfinity);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance)
		{
			return RaycastAll(ray, distance, ~(1 << 2));
		}

		// every enabled collider of an active object in layerMask whose bounds the ray enters within distance
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Object[] colliders = Object.FindObjectsOfType(typeof(Collider));
			for (int i = 0; i < colliders.Length; i++)
			{
				Collider c = (Collider)colliders[i];
				float enter;
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && Enters(c.bounds, ray, out enter) && enter <= distance)
				{
					RaycastHit hit = new RaycastHit();
					hit.m_Collider = c;
					hit.m_Point = ray.GetPoint(enter);
					hit.m_Distance = enter;
					hits.Add(hit);
				}
			}
			return hits.ToArray();
		}

		// the slab test: where the ray enters the box, if it does
		static bool Enters(Bounds b, Ray ray, out float enter)
		{
			float near = 0f, far = float.PositiveInfinity;
			Vector3 lo = b.min, hi = b.max, o = ray.origin, d = ray.direction;
			float[] los = { lo.x, lo.y, lo.z }, his = { hi.x, hi.y, hi.z }, os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z };
			enter = 0f;
			for (int axis = 0; axis < 3; axis++)
			{
				if (Math.Abs(ds[axis]) < 1e-9f)
				{
					if (os[axis] < los[axis] || os[axis] > his[axis])
						return false;
					continue;
				}
				float t1 = (los[axis] - os[axis]) / ds[axis], t2 = (his[axis] - os[axis]) / ds[axis];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far)
					return false;
			}
			enter = near;
			return true;
		}

		/// <summary>
		/// Always reports no hit, unlike Unity, which gives the nearest collider along the ray, and
		/// unlike RaycastAll here.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	// plays its clips: the playing state's time advances each frame (after Update, scaled by its speed) and
	// the clip's events are sent to the object as they are passed; a blank clip (length 0) does not play
	public sealed class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public WrapMode wrapMode;
		public bool playAutomatically = true;
		public AnimationCullingType cullingType;
		// the clips the prefab holds, each named as its state (model data)
		[SerializeField] List<AnimationClip> m_Clips = new List<AnimationClip>();
		internal Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		AnimationState m_Playing;
		static List<Animation> s_Playing = new List<Animation>();

		/// <summary>
		/// An unknown name gets a new state here, bound to a blank clip from GetClip; Unity returns
		/// null.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!m_States.TryGetValue(name, out state))
				{
					state = new AnimationState();
					state.name = name;
					state.clip = GetClip(name);
					state.wrapMode = wrapMode;
					m_States[name] = state;
				}
				return state;
			}
		}

		public AnimationClip GetClip(string name)
		{
			for (int i = 0; i < m_Clips.Count; i++)
			{
				if (m_Clips[i] != null && m_Clips[i].m_Name == name)
					return m_Clips[i];
			}
			AnimationClip c = new AnimationClip();
			c.m_Name = name;
			m_Clips.Add(c);
			return c;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			clip.m_Name = newName;
			m_Clips.Add(clip);
		}

		public bool isPlaying
		{
			get { return m_Playing != null; }
		}

		public bool Play()
		{
			return clip != null && Play(clip.m_Name);
		}

		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (m_Playing != state)
			{
				state.time = 0f;
				m_Playing = state;
			}
			state.enabled = true;
			if (!s_Playing.Contains(this))
				s_Playing.Add(this);
			return true;
		}

		public void CrossFade(string animation)
		{
			Play(animation);
		}

		public bool IsPlaying(string name)
		{
			return m_Playing != null && m_Playing.name == name;
		}

		public void Stop()
		{
			if (m_Playing != null)
				m_Playing.enabled = false;
			m_Playing = null;
		}

		public void Stop(string name)
		{
			if (IsPlaying(name))
				Stop();
		}

		/// <summary>
		/// Does nothing; Unity samples the animated properties at the states' current times.
		/// </summary>
		public void Sample()
		{
		}

		public IEnumerator GetEnumerator()
		{
			return m_States.Values.GetEnumerator();
		}

		internal static void Reset()
		{
			s_Playing.Clear();
		}

		// each playing animation of an active object steps its state and sends the events it passed
		internal static void Advance(float deltaTime)
		{
			Animation[] all = s_Playing.ToArray();
			for (int i = 0; i < all.Length; i++)
			{
				Animation a = all[i];
				if (a.m_Destroyed || a.m_Playing == null)
				{
					s_Playing.Remove(a);
					continue;
				}
				if (a.m_Enabled && a.gameObject.activeInHierarchy)
					a.Step(deltaTime);
			}
		}

		void Step(float deltaTime)
		{
			AnimationState state = m_Playing;
			float length = state.length;
			if (length <= 0f)
				return;
			WrapMode mode = state.wrapMode != WrapMode.Default ? state.wrapMode : wrapMode != WrapMode.Default ? wrapMode : state.clip.wrapMode;
			float from = state.time;
			float to = from + deltaTime * state.speed;
			state.time = to;
			List<AnimationEvent> events = state.clip.m_Events;
			if (mode == WrapMode.Loop || mode == WrapMode.PingPong)
			{
				for (float cycle = (float)Math.Floor(from / length) * length; cycle <= to; cycle += length)
					Fire(events, from - cycle, to - cycle);
				return;
			}
			Fire(events, from, Math.Min(to, length));
			if (to >= length && mode != WrapMode.ClampForever && m_Playing == state)
				Stop();
		}

		// events with from < time <= to (and those at 0 as the clip starts)
		void Fire(List<AnimationEvent> events, float from, float to)
		{
			AnimationEvent[] list = events.ToArray();
			for (int i = 0; i < list.Length; i++)
			{
				AnimationEvent e = list[i];
				if ((e.time > from || (from <= 0f && e.time <= 0f)) && e.time <= to && !m_Destroyed)
					SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	// plays nothing
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float time;

		public bool isPlaying
		{
			get { return false; }
		}

		public void Play()
		{
		}

		public void Play(ulong delay)
		{
		}

		public void Stop()
		{
		}

		public void Pause()
		{
		}

		public void PlayOneShot(AudioClip clip)
		{
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}
	}

	/// <summary>
	/// Simulates nothing: the calls are empty and isPlaying stays false, unlike Unity.
	/// </summary>
	public sealed class ParticleSystem : Component
	{
		public bool playOnAwake = true;
		public bool loop = true;
		public float startLifetime = 5f;
		public float duration = 5f;
		public float startDelay;
		public float playbackSpeed = 1f;
		public bool enableEmission = true;

		public bool isPlaying
		{
			get { return false; }
		}

		public void Play()
		{
		}

		public void Stop()
		{
		}

		public void Pause()
		{
		}

		public void Clear()
		{
		}
	}

	public sealed class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minSize = 0.1f;
		public float maxSize = 0.1f;
		public float minEnergy = 3f;
		public float maxEnergy = 3f;

		public void Emit()
		{
		}

		public void ClearParticles()
		{
		}
	}

	public sealed class GUILayoutOption
	{
	}

	// nothing is drawn
	public sealed class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options)
		{
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return false;
		}

		public static void BeginHorizontal(params GUILayoutOption[] options)
		{
		}

		public static void EndHorizontal()
		{
		}
	}
}
