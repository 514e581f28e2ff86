// Stand-in for the UnityEngine engine: WWW (real http:// fetches from loopback and file:// reads, on a background task), AsyncOperation and AssetBundle (this stand-in's own format: a zip of assets).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		static readonly HttpClient s_Client = new HttpClient();
		readonly string m_Url;
		volatile bool m_Done;
		byte[] m_Bytes;
		string m_Error;
		AssetBundle m_Bundle;

		public WWW(string url)
		{
			m_Url = url;
			Task.Run(() => Fetch());
		}

		void Fetch()
		{
			try
			{
				// Unity's WWW reaches any host; here a file URL is read from disk, a loopback URL
				// is fetched over HTTP, and other hosts fail with empty bytes.
				Uri uri = new Uri(m_Url);
				if (uri.IsFile) m_Bytes = File.ReadAllBytes(uri.LocalPath);
				// runs and tests stay on this machine: other hosts are unreachable here
				else if (!uri.IsLoopback) m_Error = "Couldn't connect to host " + uri.Host;
				else
				{
					using (HttpResponseMessage r = s_Client.GetAsync(uri).GetAwaiter().GetResult())
					{
						m_Bytes = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
						if (!r.IsSuccessStatusCode) m_Error = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				m_Error = e is FileNotFoundException || e is DirectoryNotFoundException ? "Couldn't open file " + m_Url : e.Message;
			}
			if (m_Bytes == null) m_Bytes = new byte[0];
			m_Done = true;
		}


		public bool isDone { get { return m_Done; } }
		/// <summary>
		/// Jumps from 0 to 1 on completion, while Unity reports progress during the download.
		/// </summary>
		public float progress { get { return m_Done ? 1f : 0f; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
		public string text
		{
			get
			{
				if (!m_Done) return "";
				using (StreamReader r = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true)) return r.ReadToEnd();
			}
		}
		public string data { get { return text; } }
		/// <summary>
		/// Ignores the downloaded bytes and builds a new blank fixed-size texture named after the
		/// URL on every read; Unity decodes the image data.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(Texture2D.BlankSize, Texture2D.BlankSize) { name = Path.GetFileNameWithoutExtension(m_Url) }; } }
		public AssetBundle assetBundle
		{
			get
			{
				if (!m_Done || m_Error != null) return null;
				if (m_Bundle == null) m_Bundle = AssetBundle.FromBytes(m_Bytes);
				return m_Bundle;
			}
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Always true in this stub; Unity reports true only once the operation has finished.
		/// </summary>
		public bool isDone { get { return true; } }
	}

	// A zip whose entries are the assets, named by path (extension optional); the first entry is the main asset.
	// Text entries give TextAssets; any other entry gives a blank placeholder of the asked type (untyped: by extension, .prefab a GameObject, sound a clip, else a texture).
	public sealed class AssetBundle : Object
	{
		readonly List<KeyValuePair<string, byte[]>> m_Entries = new List<KeyValuePair<string, byte[]>>();
		readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();

		internal static AssetBundle FromBytes(byte[] data)
		{
			AssetBundle b = new AssetBundle();
			try
			{
				using (ZipArchive z = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
					foreach (ZipArchiveEntry e in z.Entries)
					{
						if (e.FullName.EndsWith("/")) continue;
						using (Stream s = e.Open())
						using (MemoryStream m = new MemoryStream())
						{
							s.CopyTo(m);
							b.m_Entries.Add(new KeyValuePair<string, byte[]>(e.FullName, m.ToArray()));
						}
					}
			}
			catch (InvalidDataException)
			{
				Debug.LogError("The asset bundle can't be loaded: not a zip of assets");
				return null;
			}
			return b;
		}

		int Find(string name)
		{
			for (int i = 0; i < m_Entries.Count; i++)
			{
				string n = m_Entries[i].Key;
				if (string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) return i;
				string noExt = Path.ChangeExtension(n, null);
				if (string.Equals(noExt, name, StringComparison.OrdinalIgnoreCase) || string.Equals(Path.GetFileName(noExt), name, StringComparison.OrdinalIgnoreCase)) return i;
			}
			return -1;
		}

		Object LoadEntry(int i, Type type)
		{
			if (i < 0 || m_Destroyed) return null;
			string key = m_Entries[i].Key + "|" + type;
			if (m_Loaded.TryGetValue(key, out Object o) && o) return o;
			string name = Path.GetFileNameWithoutExtension(m_Entries[i].Key);
			bool isText = Array.IndexOf(Resources.s_TextExtensions, Path.GetExtension(m_Entries[i].Key).ToLowerInvariant()) >= 0;
			if (type == typeof(TextAsset) || (isText && (type == null || type == typeof(Object))))
				o = isText ? new TextAsset(m_Entries[i].Value) { name = name } : null;
			else
				o = Resources.Placeholder(type != null && type != typeof(Object) ? type : ArtType(m_Entries[i].Key), name);
			if (o != null) m_Loaded[key] = o;
			return o;
		}

		static Type ArtType(string entry)
		{
			switch (Path.GetExtension(entry).ToLowerInvariant())
			{
				case ".prefab": return typeof(GameObject);
				case ".wav": case ".ogg": case ".mp3": return typeof(AudioClip);
				default: return typeof(Texture2D);
			}
		}

		public Object mainAsset { get { return m_Entries.Count > 0 ? LoadEntry(0, null) : null; } }
		public bool Contains(string name) { return Find(name) >= 0; }
		public Object Load(string name) { return LoadEntry(Find(name), null); }
		public Object Load(string name, Type type) { return LoadEntry(Find(name), type); }
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects) foreach (Object o in m_Loaded.Values) DestroyImmediate(o);
			m_Loaded.Clear();
			m_Entries.Clear();
			DestroyImmediate(this);
		}
	}
}
