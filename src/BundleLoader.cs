using System;
using System.IO;
using UnityEngine;

/// <summary>
/// State of a bundle download. The callers poll for "still running" under two names, so both
/// name the same state.
/// </summary>
public enum BundleDownloadState
{
	Downloading,
	Loading = Downloading,
	Done,
}

/// <summary>
/// One bundle download, polled by its callers each frame; error is set when it failed, asset
/// when it succeeded.
/// </summary>
public class BundleDownloadHandle
{
	private WWW m_WWW;
	private string m_szLocalPath;
	private int m_iVersion;
	private bool m_bDone;
	private string m_Error;
	private AssetBundle m_Asset;

	public BundleDownloadHandle(WWW www, string szLocalPath, int iVersion)
	{
		m_WWW = www;
		m_szLocalPath = szLocalPath;
		m_iVersion = iVersion;
	}

	public BundleDownloadState state
	{
		get { Poll(); return m_bDone ? BundleDownloadState.Done : BundleDownloadState.Downloading; }
	}

	public float progress
	{
		get { Poll(); return m_bDone ? 1f : m_WWW.progress; }
	}

	public string error
	{
		get { Poll(); return m_Error; }
	}

	public AssetBundle asset
	{
		get { Poll(); return m_Asset; }
	}

	private void Poll()
	{
		if (m_bDone || !m_WWW.isDone)
			return;
		m_bDone = true;
		m_Error = m_WWW.error;
		if (m_Error != null)
			return;
		// A fresh download is kept on disk, so IsInHD finds it and the next Download reads it.
		if (m_szLocalPath != null)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(m_szLocalPath));
			File.WriteAllBytes(m_szLocalPath, m_WWW.bytes);
			File.WriteAllText(m_szLocalPath + ".ver", m_iVersion.ToString());
		}
		m_Asset = m_WWW.assetBundle;
	}
}

/// <summary>
/// Downloads bundles once and keeps them under persistentDataPath/bundles; later downloads of
/// the same url and version read the stored copy.
/// </summary>
public class BundleLoader
{
	private static BundleLoader ms_Instance;

	public static BundleLoader Instance
	{
		get
		{
			if (ms_Instance == null)
				ms_Instance = new BundleLoader();
			return ms_Instance;
		}
	}

	private string GetLocalPath(string url)
	{
		Uri uri;
		string rel = Uri.TryCreate(url, UriKind.Absolute, out uri) ? uri.AbsolutePath : url;
		return Path.Combine(Application.persistentDataPath, "bundles", rel.TrimStart('/'));
	}

	public virtual bool IsInHD(string url)
	{
		return File.Exists(GetLocalPath(url));
	}

	public virtual BundleDownloadHandle Download(string url, int version)
	{
		string path = GetLocalPath(url);
		if (File.Exists(path) && File.Exists(path + ".ver") && File.ReadAllText(path + ".ver") == version.ToString())
			return new BundleDownloadHandle(new WWW(new Uri(Path.GetFullPath(path)).AbsoluteUri), null, version);
		return new BundleDownloadHandle(new WWW(url), path, version);
	}
}
