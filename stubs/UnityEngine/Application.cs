// Stand-in for Unity 4's UnityEngine: Application, Time, Screen, SystemInfo, Input and Debug of an Android device.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public sealed class Application
	{
		internal static int s_TargetFrameRate = -1;
		internal static Dictionary<int, AsyncOperation> s_PendingLoads = new Dictionary<int, AsyncOperation>();

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static bool runInBackground;

		public static int targetFrameRate
		{
			get { return s_TargetFrameRate; }
			set { s_TargetFrameRate = value; }
		}

		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		/// <summary>
		/// Both paths give the working directory, unlike Unity, which gives the app's own install
		/// and storage folders.
		/// </summary>
		public static string dataPath
		{
			get { return Environment.CurrentDirectory; }
		}

		public static string persistentDataPath
		{
			get { return Environment.CurrentDirectory; }
		}

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
		}

		public static void Quit()
		{
			EngineHost.IsQuitting = true;
		}

		// the scene is built at the end of the frame; the operation is done after
		public static AsyncOperation LoadLevelAdditiveAsync(int index)
		{
			AsyncOperation op;
			if (!s_PendingLoads.TryGetValue(index, out op))
			{
				op = new AsyncOperation();
				s_PendingLoads[index] = op;
			}
			return op;
		}
	}

	public sealed class Time
	{
		internal static float s_Time;
		internal static float s_DeltaTime;
		internal static float s_UnscaledDeltaTime;
		internal static int s_FrameCount;
		internal static float s_TimeScale = 1f;
		internal static Stopwatch s_Clock = Stopwatch.StartNew();

		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
		/// <summary>
		/// This returns deltaTime unsmoothed, unlike Unity, which smooths it over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return s_DeltaTime; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static int frameCount { get { return s_FrameCount; } }

		public static float realtimeSinceStartup
		{
			get { return (float)s_Clock.Elapsed.TotalSeconds; }
		}

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value; }
		}
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public sealed class Screen
	{
		public static int width { get { return 480; } }
		public static int height { get { return 800; } }
		public static float dpi { get { return 240f; } }
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public sealed class SystemInfo
	{
		public static string operatingSystem
		{
			get { return "Android OS (stand-in)"; }
		}

		public static string deviceUniqueIdentifier
		{
			get { return "stand-in-device"; }
		}

		public static string deviceModel
		{
			get { return "stand-in"; }
		}
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Menu = 319,
		Mouse0 = 323,
		Mouse1 = 324
	}

	public sealed class Input
	{
		internal static List<KeyCode> s_KeysUp = new List<KeyCode>();
		internal static List<KeyCode> s_PendingKeysUp = new List<KeyCode>();

		public static Vector3 mousePosition;

		public static bool GetKeyUp(KeyCode key)
		{
			return s_KeysUp.Contains(key);
		}

		/// <summary>
		/// This is always false in this stub, as are GetKey and the mouse-button calls, where Unity
		/// reports the device's input.
		/// </summary>
		public static bool GetKeyDown(KeyCode key)
		{
			return false;
		}

		public static bool GetKey(KeyCode key)
		{
			return false;
		}

		public static bool GetMouseButton(int button)
		{
			return false;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return false;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return false;
		}

		public static int touchCount
		{
			get { return 0; }
		}

		public static bool multiTouchEnabled;

		public static float GetAxis(string axisName)
		{
			return 0f;
		}
	}

	public sealed class Debug
	{
		public static bool isDebugBuild
		{
			get { return true; }
		}

		public static void Log(object message)
		{
			Console.Out.WriteLine(message);
		}

		public static void Log(object message, Object context)
		{
			Log(message);
		}

		public static void LogWarning(object message)
		{
			Console.Out.WriteLine(message);
		}

		public static void LogWarning(object message, Object context)
		{
			LogWarning(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogError(object message, Object context)
		{
			LogError(message);
		}

		public static void LogException(Exception exception)
		{
			LogError(exception);
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void Break()
		{
		}
	}
}
