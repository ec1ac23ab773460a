// Stand-in for Unity 4's UnityEngine: EngineHost, what the start (player/) and the tests drive the engine with.
//
// Host API (namespace UnityEngine):
//   string ResourcesPath      folder holding the Resources' files (default: the first "Resources" folder found
//                             walking up from the current directory)
//   string PlayerPrefsPath    the PlayerPrefs file (default "PlayerPrefs.txt" in the current directory); setting it
//                             drops the prefs read so far
//   string AccountUid         the sign-in account uid the stand-in activity answers login with (null or "": a guest)
//   string LinkUid            the account the SDK's own screen signs in with on accountSetting; from then on AccountUid
//   string FacebookUser       "ID:NAME": login answers as this Facebook user (FB_LOGIN, uid AccountUid)
//   string FacebookFriends    "ID:NAME,...": that user's friends who play, sent on requestFriends
//   List<string> PrefabFieldNames  field names that get a placeholder prefab (besides names containing "Prefab")
//   Dictionary<string, string> PrefabTags  by path prefix: the tag of a prefab Resources.Load gives ("Gears/" → "Gear")
//   Dictionary<string, Action<GameObject>> PrefabData  by path prefix: what the start puts on a prefab Resources.Load
//                             gives (a model's animation clips), once per prefab
//   void RegisterScene(int index, System.Action build)  the builder of scene index
//   void LoadScene(int index) builds the scene now: while build runs, the objects and components it makes get no
//                             Awake/OnEnable; the builder sets their inspector fields; then every public or
//                             [SerializeField] GameObject/Transform/Component field of those components that is still
//                             null gets a placeholder; then Awake+OnEnable run for the active new components in
//                             creation order; Start comes before their first Update
//   void Frame()              one frame: next-frame answers, Start of new components, trigger contacts, Update,
//                             Invokes, coroutines, animations (their clip events), LateUpdate, end-of-frame destroys
//                             and scene loads; Time advances by the real time
//                             elapsed (at most 1/3 s) times Time.timeScale
//   void RunFrames(double seconds)  frames paced at Application.targetFrameRate (30 when unset) for that long of
//                             real time, or until quit
//   bool RunUntil(System.Func<bool> condition, double seconds)  the same, until condition holds (true) or the
//                             time is up (false)
//   bool IsQuitting           set by Application.Quit
//   void SendApplicationMessage(string message, object arg)  OnApplicationPause(bool)/OnApplicationFocus(bool)/
//                             OnApplicationQuit() to every MonoBehaviour of an active object (arg null: no argument)
//   void KeyUp(KeyCode key)   Input.GetKeyUp(key) is true during the next frame
//   void Reset()              destroys every object; clears scenes, time, input, pending answers and the caches of
//                             prefs and resources, so the game can run again in the same process
//   IEnumerable<GameObject> Roots   the scene's root objects, active and inactive, in creation order
//   GameObject FindPath(string path)  "a/b/c" from a scene root, inactive objects too; null when absent
//   GameObject MakePrefab(string name, params Type[] components)  a placeholder prefab carrying these components,
//                             for the start to set their inspector values
//
// Placeholders (scene and prefab data that is not written): a field filled as above is named after the field and
// carries the field's component type; when the field's name is in PrefabFieldNames or contains "prefab" (any case)
// it is a placeholder prefab (an asset outside the scene: never found, no lifecycle; its clones are placeholders in
// the scene), otherwise a placeholder child of the component's object. On a placeholder or a clone of one,
// Transform.Find/FindChild of a missing child makes a placeholder child, and GetComponent/GetComponentInChildren
// of a missing component adds it. Resources.Load of a non-text asset gives a placeholder prefab (or a blank asset
// of the asked type). Objects made for real behave as in Unity: a missing child or component is null.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace UnityEngine
{
	public static class EngineHost
	{
		static string s_ResourcesPath;
		static string s_PlayerPrefsPath;
		static Dictionary<int, Action> s_Scenes = new Dictionary<int, Action>();
		static List<Action> s_Later = new List<Action>();
		static double s_LastFrame = -1;

		public static string AccountUid;
		public static string LinkUid;
		public static string FacebookUser;
		public static string FacebookFriends;
		public static List<string> PrefabFieldNames = new List<string>();
		/// <summary>Tags of the prefabs Resources.Load gives, by the start, per folder ("Gears/" → "Gear"): prefab data.</summary>
		public static Dictionary<string, string> PrefabTags = new Dictionary<string, string>();
		/// <summary>What the start puts on the prefabs Resources.Load gives, by path prefix (a model's animation clips): prefab data.</summary>
		public static Dictionary<string, Action<GameObject>> PrefabData = new Dictionary<string, Action<GameObject>>();
		public static bool IsQuitting;

		public static string ResourcesPath
		{
			get
			{
				if (s_ResourcesPath == null)
				{
					string dir = Environment.CurrentDirectory;
					while (dir != null && !Directory.Exists(Path.Combine(dir, "Resources")))
						dir = Path.GetDirectoryName(dir);
					s_ResourcesPath = Path.Combine(dir ?? Environment.CurrentDirectory, "Resources");
				}
				return s_ResourcesPath;
			}
			set { s_ResourcesPath = value; }
		}

		public static string PlayerPrefsPath
		{
			get { return s_PlayerPrefsPath ?? Path.Combine(Environment.CurrentDirectory, "PlayerPrefs.txt"); }
			set
			{
				s_PlayerPrefsPath = value;
				PlayerPrefs.Reset();
			}
		}

		public static void RegisterScene(int index, Action build)
		{
			s_Scenes[index] = build;
		}

		public static void LoadScene(int index)
		{
			Action build;
			if (!s_Scenes.TryGetValue(index, out build))
			{
				Debug.LogError("Level '" + index + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			bool outer = !Engine.s_BuildMode;
			Engine.s_BuildMode = true;
			try
			{
				build();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
			}
			if (!outer)
				return;
			List<Component> built = Engine.s_BuildComponents;
			for (int i = 0; i < built.Count; i++)
			{
				if (!built[i].m_Destroyed)
					Placeholders.Fill(built[i]);
			}
			Engine.s_BuildMode = false;
			Component[] components = built.ToArray();
			built.Clear();
			for (int i = 0; i < components.Length; i++)
			{
				MonoBehaviour b = components[i] as MonoBehaviour;
				if (b != null)
					b.m_Pending = false;
			}
			for (int i = 0; i < components.Length; i++)
			{
				MonoBehaviour b = components[i] as MonoBehaviour;
				if (b != null)
					Engine.Activate(b);
			}
		}

		// runs action at the start of the next frame
		internal static void Later(Action action)
		{
			s_Later.Add(action);
		}

		static float FrameSeconds
		{
			get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30); }
		}

		public static void Frame()
		{
			double now = Time.s_Clock.Elapsed.TotalSeconds;
			float dt = s_LastFrame < 0 ? FrameSeconds : (float)(now - s_LastFrame);
			s_LastFrame = now;
			if (dt > 1f / 3f)
				dt = 1f / 3f;
			Time.s_UnscaledDeltaTime = dt;
			Time.s_DeltaTime = dt * Time.s_TimeScale;
			Time.s_Time += Time.s_DeltaTime;
			Time.s_FrameCount++;
			Input.s_KeysUp.AddRange(Input.s_PendingKeysUp);
			Input.s_PendingKeysUp.Clear();

			Action[] later = s_Later.ToArray();
			s_Later.Clear();
			for (int i = 0; i < later.Length; i++)
			{
				try
				{
					later[i]();
				}
				catch (Exception e)
				{
					Debug.LogError(e);
				}
			}

			Engine.StartPass();
			Triggers.Run();
			Engine.UpdatePass("Update");
			Coroutines.RunInvokes();
			Coroutines.Run();
			Animation.Advance(Time.s_DeltaTime);
			Engine.UpdatePass("LateUpdate");

			Engine.RunDestroys();
			List<KeyValuePair<int, AsyncOperation>> loads = new List<KeyValuePair<int, AsyncOperation>>(Application.s_PendingLoads);
			Application.s_PendingLoads.Clear();
			for (int i = 0; i < loads.Count; i++)
			{
				LoadScene(loads[i].Key);
				loads[i].Value.m_IsDone = true;
			}
			Input.s_KeysUp.Clear();
		}

		public static void RunFrames(double seconds)
		{
			RunUntil(null, seconds);
		}

		public static bool RunUntil(Func<bool> condition, double seconds)
		{
			Stopwatch clock = Stopwatch.StartNew();
			while (!IsQuitting)
			{
				if (condition != null && condition())
					return true;
				if (clock.Elapsed.TotalSeconds >= seconds)
					return false;
				double start = clock.Elapsed.TotalSeconds;
				Frame();
				double left = FrameSeconds - (clock.Elapsed.TotalSeconds - start);
				if (left > 0)
					Thread.Sleep(TimeSpan.FromSeconds(left));
			}
			return condition != null && condition();
		}

		public static void SendApplicationMessage(string message, object arg)
		{
			MonoBehaviour[] all = Engine.s_Behaviours.ToArray();
			for (int i = 0; i < all.Length; i++)
			{
				MonoBehaviour b = all[i];
				if (b.m_Destroyed || !b.m_GameObject.activeInHierarchy)
					continue;
				System.Reflection.MethodInfo m = Messages.FindMethod(b.GetType(), message, arg, arg != null);
				if (m != null)
					Engine.Call(b, m, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
		}

		public static void KeyUp(KeyCode key)
		{
			Input.s_PendingKeysUp.Add(key);
		}

		public static void Reset()
		{
			Engine.s_BuildMode = false;
			Engine.s_BuildComponents.Clear();
			GameObject[] all = Engine.s_Objects.ToArray();
			for (int i = 0; i < all.Length; i++)
			{
				if (!all[i].m_Destroyed && all[i].m_Transform.m_Parent == null)
					Engine.DestroyNow(all[i]);
			}
			Engine.Reset();
			Triggers.Reset();
			Animation.Reset();
			Coroutines.Reset();
			s_Scenes.Clear();
			s_Later.Clear();
			s_LastFrame = -1;
			IsQuitting = false;
			Time.s_Time = 0f;
			Time.s_DeltaTime = 0f;
			Time.s_UnscaledDeltaTime = 0f;
			Time.s_FrameCount = 0;
			Time.s_TimeScale = 1f;
			Time.s_Clock = Stopwatch.StartNew();
			Input.s_KeysUp.Clear();
			Input.s_PendingKeysUp.Clear();
			Input.mousePosition = Vector3.zero;
			Application.s_PendingLoads.Clear();
			Application.s_TargetFrameRate = -1;
			PlayerPrefs.Reset();
			Resources.Reset();
		}

		public static IEnumerable<GameObject> Roots
		{
			get
			{
				List<GameObject> roots = new List<GameObject>();
				for (int i = 0; i < Engine.s_Objects.Count; i++)
				{
					GameObject go = Engine.s_Objects[i];
					if (!go.m_Destroyed && go.m_Transform.m_Parent == null)
						roots.Add(go);
				}
				return roots;
			}
		}

		public static GameObject MakePrefab(string name, params Type[] components)
		{
			GameObject go = Placeholders.MakePrefab(name, 0);
			for (int i = 0; i < components.Length; i++)
				go.AddComponent(components[i]);
			return go;
		}

		public static GameObject FindPath(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject root in Roots)
			{
				if (root.m_Name != parts[0])
					continue;
				Transform t = root.m_Transform;
				for (int i = 1; i < parts.Length && t != null; i++)
					t = t.FindDirectChild(parts[i]);
				if (t != null)
					return t.m_GameObject;
			}
			return null;
		}
	}
}
