// Stand-in for Unity 4's UnityEngine: asset types (TextAsset, AudioClip, Texture, Material, Shader, Mesh, animation data) and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal string m_Text = "";
		internal byte[] m_Bytes = new byte[0];

		public string text { get { return m_Text; } }
		public byte[] bytes { get { return m_Bytes; } }

		public override string ToString()
		{
			return m_Text;
		}
	}

	public sealed class AudioClip : Object
	{
		public float length { get { return 0f; } }
		public bool isReadyToPlay { get { return true; } }
	}

	public class Texture : Object
	{
		public int width;
		public int height;
		public int anisoLevel;
	}

	public class Texture2D : Texture
	{
		public Texture2D()
		{
		}

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public bool LoadImage(byte[] data)
		{
			return data != null && data.Length > 0;
		}

		public void Apply()
		{
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			Shader s = new Shader();
			s.m_Name = name;
			return s;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Color color = Color.white;
		public int renderQueue;

		public Material(Shader shader)
		{
			this.shader = shader;
			m_Name = "";
		}

		public Material(Material source)
		{
			shader = source.shader;
			mainTexture = source.mainTexture;
			color = source.color;
			renderQueue = source.renderQueue;
			m_Name = source.m_Name;
		}

		internal Material()
		{
		}
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public Bounds bounds;

		public void RecalculateNormals()
		{
		}

		public void RecalculateBounds()
		{
			if (vertices.Length == 0)
			{
				bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			for (int i = 1; i < vertices.Length; i++)
				b.Encapsulate(vertices[i]);
			bounds = b;
		}

		public void Clear()
		{
			vertices = new Vector3[0];
			normals = new Vector3[0];
			uv = new Vector2[0];
			colors = new Color[0];
			triangles = new int[0];
		}
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum AnimationCullingType
	{
		AlwaysAnimate = 0,
		BasedOnRenderers = 1,
		BasedOnClipBounds = 2,
		BasedOnUserBounds = 3
	}

	// a clip's length is the end of its curves; a blank clip (placeholder data) has length 0 and never plays
	public sealed class AnimationClip : Object
	{
		public WrapMode wrapMode;
		internal float m_Length;
		internal List<AnimationEvent> m_Events = new List<AnimationEvent>();

		public float length { get { return m_Length; } }

		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			if (curve != null && curve.keys.Length > 0)
				m_Length = Math.Max(m_Length, curve.keys[curve.keys.Length - 1].time);
		}

		public void AddEvent(AnimationEvent evt)
		{
			m_Events.Add(evt);
		}
	}

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
		public float floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;
	}

	public sealed class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public float time;
		public float normalizedTime;
		public float weight;
		public bool enabled;
		public WrapMode wrapMode;

		public float length { get { return clip != null ? clip.length : 0f; } }
	}

	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
			inTangent = 0f;
			outTangent = 0f;
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	[Serializable]
	public sealed class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys ?? new Keyframe[0];
		}

		public AnimationCurve()
		{
			keys = new Keyframe[0];
		}

		public int length { get { return keys.Length; } }

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float tangent = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
		}

		public Keyframe this[int index] { get { return keys[index]; } }

		// Hermite interpolation between the keys around time, clamped at the ends
		public float Evaluate(float time)
		{
			if (keys.Length == 0)
				return 0f;
			if (time <= keys[0].time)
				return keys[0].value;
			if (time >= keys[keys.Length - 1].time)
				return keys[keys.Length - 1].value;
			int i = 0;
			while (time > keys[i + 1].time)
				i++;
			Keyframe a = keys[i];
			Keyframe b = keys[i + 1];
			float dt = b.time - a.time;
			float t = (time - a.time) / dt;
			float t2 = t * t;
			float t3 = t2 * t;
			return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent
				+ (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
		}
	}

	// file:// URLs are read at once; any other address fails (no network here)
	public sealed class WWW : IDisposable
	{
		string m_Url;
		string m_Error;
		byte[] m_Bytes = new byte[0];

		public WWW(string url)
		{
			m_Url = url;
			if (url != null && url.StartsWith("file://"))
			{
				string path = url.Substring("file://".Length);
				if (File.Exists(path))
					m_Bytes = File.ReadAllBytes(path);
			}
			else
			{
				m_Error = "no network in the stand-in: " + url;
			}
		}

		public string url { get { return m_Url; } }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public string error { get { return m_Error; } }
		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }

		string FileName
		{
			get
			{
				string u = m_Url ?? "";
				int q = u.IndexOf('?');
				if (q >= 0)
					u = u.Substring(0, q);
				return Path.GetFileNameWithoutExtension(u);
			}
		}

		public AudioClip audioClip
		{
			get { return GetAudioClip(true); }
		}

		public AudioClip GetAudioClip(bool threeD)
		{
			AudioClip clip = new AudioClip();
			clip.m_Name = FileName;
			return clip;
		}

		public AudioClip GetAudioClip(bool threeD, bool stream)
		{
			return GetAudioClip(threeD);
		}

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(8, 8);
				t.m_Name = FileName;
				return t;
			}
		}

		public void Dispose()
		{
		}
	}
}
