// Stand-in for Unity 4's UnityEngine: PlayerPrefs kept in a text file the host names (EngineHost.PlayerPrefsPath).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		// key -> int, float or string
		static Dictionary<string, object> s_Values;

		internal static void Reset()
		{
			s_Values = null;
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null)
					Load();
				return s_Values;
			}
		}

		// one line a key: <kind> TAB <escaped key> TAB <escaped value>; kind is i, f or s
		static void Load()
		{
			s_Values = new Dictionary<string, object>();
			string path = EngineHost.PlayerPrefsPath;
			if (!File.Exists(path))
				return;
			string[] lines = File.ReadAllLines(path, Encoding.UTF8);
			for (int i = 0; i < lines.Length; i++)
			{
				string[] parts = lines[i].Split('\t');
				if (parts.Length != 3)
					continue;
				string key = Unescape(parts[1]);
				string value = Unescape(parts[2]);
				if (parts[0] == "i")
					s_Values[key] = int.Parse(value, CultureInfo.InvariantCulture);
				else if (parts[0] == "f")
					s_Values[key] = float.Parse(value, CultureInfo.InvariantCulture);
				else
					s_Values[key] = value;
			}
		}

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				string kind = pair.Value is int ? "i" : (pair.Value is float ? "f" : "s");
				string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				sb.Append(kind).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			File.WriteAllText(EngineHost.PlayerPrefsPath, sb.ToString(), new UTF8Encoding(false));
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : (n == 'n' ? '\n' : (n == 'r' ? '\r' : n)));
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		static void Set(string key, object value)
		{
			// Each set, like DeleteKey and DeleteAll, rewrites the whole file at once here; Unity
			// keeps changes in memory and writes them on Save or when the application quits.
			Values[key] = value;
			Save();
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static string GetString(string key) { return GetString(key, ""); }

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key))
				Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}
	}
}
