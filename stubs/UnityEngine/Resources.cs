// Stand-in for Unity 4's UnityEngine: Resources (text assets from the Resources folder, blank placeholders for the rest).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class Resources
	{
		static readonly string[] TextExtensions = { ".xml", ".txt", ".bytes", ".json", ".csv" };
		static readonly string[] AudioExtensions = { ".ogg", ".wav", ".mp3", ".aif", ".aiff" };
		static Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		internal static void Reset()
		{
			s_Cache.Clear();
		}

		static string FindFile(string path, string[] extensions)
		{
			string basePath = Path.Combine(EngineHost.ResourcesPath, path.Replace('\\', '/'));
			for (int i = 0; i < extensions.Length; i++)
			{
				if (File.Exists(basePath + extensions[i]))
					return basePath + extensions[i];
			}
			return null;
		}

		static string LastPart(string path)
		{
			int slash = path.LastIndexOf('/');
			return slash >= 0 ? path.Substring(slash + 1) : path;
		}

		static bool IsExtension(string file, string[] extensions)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			return Array.IndexOf(extensions, ext) >= 0;
		}

		static TextAsset MakeText(string name, string file)
		{
			TextAsset asset = new TextAsset();
			asset.m_Name = name;
			asset.m_Bytes = File.ReadAllBytes(file);
			asset.m_Text = File.ReadAllText(file, Encoding.UTF8);
			return asset;
		}

		static AudioClip MakeClip(string name)
		{
			// The clip holds no audio data here, unlike a clip Unity loads.
			AudioClip clip = new AudioClip();
			clip.m_Name = name;
			return clip;
		}

		// a blank asset of type named after the path's last part
		internal static Object Placeholder(string name, Type type)
		{
			if (type == typeof(Object) || type == typeof(GameObject))
				return Placeholders.MakePrefab(name, 0);
			if (typeof(Component).IsAssignableFrom(type))
				return Placeholders.AddMissing(Placeholders.MakePrefab(name, 0), type);
			if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type))
				return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.m_Name = name;
			return o;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance;
			string key = path + "|" + type.FullName;
			Object found;
			if (s_Cache.TryGetValue(key, out found) && found)
				return found;
			string name = LastPart(path);
			found = null;
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				string file = FindFile(path, TextExtensions);
				if (file != null)
					found = MakeText(name, file);
				else if (type == typeof(TextAsset))
					return null;
			}
			if (found == null && type == typeof(Object) && FindFile(path, AudioExtensions) != null)
				found = MakeClip(name);
			if (found == null)
			{
				// Where Unity returns null for a path with no asset, this stub hands back a blank
				// placeholder of the requested type, and for a GameObject applies the host's tag
				// and data hooks whose path prefix matches.
				found = Placeholder(name, type);
				GameObject prefab = found as GameObject;
				foreach (KeyValuePair<string, string> tag in EngineHost.PrefabTags)
				{
					if (prefab != null && path.StartsWith(tag.Key))
						prefab.tag = tag.Value;
				}
				foreach (KeyValuePair<string, Action<GameObject>> data in EngineHost.PrefabData)
				{
					if (prefab != null && path.StartsWith(data.Key))
						data.Value(prefab);
				}
			}
			if (found != null)
				s_Cache[key] = found;
			return found;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		// one asset per file of Resources/<path>, named after the file
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> result = new List<Object>();
			string dir = Path.Combine(EngineHost.ResourcesPath, path);
			if (!Directory.Exists(dir))
				return result.ToArray();
			string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
			Array.Sort(files, StringComparer.Ordinal);
			List<string> seen = new List<string>();
			for (int i = 0; i < files.Length; i++)
			{
				string file = files[i];
				if (file.EndsWith(".meta"))
					continue;
				string name = Path.GetFileNameWithoutExtension(file);
				string rel = Path.Combine(Path.GetDirectoryName(file), name);
				if (seen.Contains(rel))
					continue;
				seen.Add(rel);
				Object asset;
				if (IsExtension(file, TextExtensions))
					asset = MakeText(name, file);
				else if (IsExtension(file, AudioExtensions))
					asset = MakeClip(name);
				else
					asset = Placeholder(name, systemTypeInstance);
				if (asset != null && systemTypeInstance.IsInstanceOfType(asset))
					result.Add(asset);
			}
			return result.ToArray();
		}

		public static Object[] LoadAll(string path)
		{
			return LoadAll(path, typeof(Object));
		}

		/// <summary>
		/// Does nothing here; Unity unloads the asset from memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload)
		{
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Returned already done; Unity's operation finishes over later frames.
			AsyncOperation op = new AsyncOperation();
			op.m_IsDone = true;
			return op;
		}
	}
}
