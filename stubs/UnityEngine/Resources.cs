// Stand-in for the UnityEngine engine: Resources (text assets read from the output's Resources folder, blank placeholders for art), TextAsset and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		public TextAsset() : this(new byte[0]) { }
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
		// like the engine, a leading byte-order mark stays in the text
		public string text { get { return new UTF8Encoding(false).GetString(m_Bytes); } }
		public byte[] bytes { get { return m_Bytes; } }
		public override string ToString() { return text; }
	}

	public sealed class Resources
	{
		internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		internal static readonly string[] s_TextExtensions = { ".txt", ".xml", ".bytes", ".json", ".csv", ".html", ".htm", ".yaml" };

		public static Object Load(string path) { return Load(path, null); }
		/// <summary>
		/// Unlike Unity, which gives null when no asset is at the path, a missing file here gives a
		/// blank placeholder, except for a TextAsset load, which gives null.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = path + "|" + systemTypeInstance;
			if (s_Cache.TryGetValue(key, out Object cached) && cached) return cached;
			Object o = LoadNew(path, systemTypeInstance);
			if (!ReferenceEquals(o, null)) s_Cache[key] = o;
			return o;
		}

		static Object LoadNew(string path, Type type)
		{
			string name = Path.GetFileName(path);
			if (type == null || type == typeof(Object) || type == typeof(TextAsset))
			{
				string file = FindFile(Path.Combine(AppContext.BaseDirectory, "Resources"), path, s_TextExtensions);
				if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = name };
				if (type == typeof(TextAsset)) return null;
				// untyped loads are art when no text is there: a blank texture
				return new Texture2D(Texture2D.BlankSize, Texture2D.BlankSize) { name = name };
			}
			return Placeholder(type, name);
		}

		// a blank asset of the asked type, for art that has no file here
		internal static Object Placeholder(Type type, string name)
		{
			if (type == typeof(GameObject)) return GameObject.BlankPrefab(name);
			if (type == typeof(Texture)) type = typeof(Texture2D);
			if (type == typeof(Texture2D)) return new Texture2D(Texture2D.BlankSize, Texture2D.BlankSize) { name = name };
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject g = GameObject.BlankPrefab(name);
				return g.GetComponent(type) ?? g.AddComponent(type);
			}
			if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract) return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		// Resources.Load is case-insensitive about the path; the file system here may not be
		internal static string FindFile(string root, string path, string[] extensions)
		{
			foreach (string ext in extensions)
			{
				string f = Path.Combine(root, path + ext);
				if (File.Exists(f)) return f;
			}
			string dir = root;
			string[] parts = path.Replace('\\', '/').Split('/');
			for (int i = 0; i < parts.Length - 1; i++)
			{
				if (!Directory.Exists(dir)) return null;
				string next = null;
				foreach (string d in Directory.GetDirectories(dir))
					if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) { next = d; break; }
				if (next == null) return null;
				dir = next;
			}
			if (!Directory.Exists(dir)) return null;
			string last = parts[parts.Length - 1];
			foreach (string ext in extensions)
				foreach (string f in Directory.GetFiles(dir))
					if (string.Equals(Path.GetFileName(f), last + ext, StringComparison.OrdinalIgnoreCase)) return f;
			return null;
		}

		/// <summary>
		/// Frees nothing and leaves the load cache full, unlike Unity.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public sealed class PlayerPrefs
	{
		static Dictionary<string, string> s_Values;
		static string FilePath { get { return Path.Combine(FrameLoop.DataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_Values != null) return s_Values;
				string path = FilePath;
				Dictionary<string, string> v = new Dictionary<string, string>();
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						int t = line.IndexOf('\t');
						if (t > 0) v[line.Substring(0, t)] = line.Substring(t + 1);
					}
				return s_Values = v;
			}
		}
		internal static void Unload() { s_Values = null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		}
		/// <summary>
		/// Writes the whole file on every set, while Unity holds changes until Save or quit.
		/// </summary>
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); Save(); }
		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> kv in Values) sb.Append(kv.Key).Append('\t').Append(kv.Value).Append('\n');
			File.WriteAllText(FilePath, sb.ToString());
		}
	}
}
