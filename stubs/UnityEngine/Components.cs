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

		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get { return new Bounds(transform.position + center, Vector3.Scale(size, transform.lossyScale)); }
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
			return new RaycastHit[0];
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance)
		{
			return new RaycastHit[0];
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			return new RaycastHit[0];
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	// no clip is ever played: every clip and state has length 0
	public sealed class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public WrapMode wrapMode;
		public bool playAutomatically = true;
		public AnimationCullingType cullingType;
		internal Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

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
			AnimationClip c = new AnimationClip();
			c.m_Name = name;
			return c;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
		}

		public bool isPlaying
		{
			get { return false; }
		}

		public bool Play()
		{
			return false;
		}

		public bool Play(string animation)
		{
			return false;
		}

		public void CrossFade(string animation)
		{
		}

		public bool IsPlaying(string name)
		{
			return false;
		}

		public void Stop()
		{
		}

		public void Stop(string name)
		{
		}

		public void Sample()
		{
		}

		public IEnumerator GetEnumerator()
		{
			return m_States.Values.GetEnumerator();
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
