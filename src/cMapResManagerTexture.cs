/*
 * Queues Texture2D loads and returns the texture given at construction from every PreLoad call,
 * before the queued load has run.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class cMapResManagerTexture : cMapResManagerBase
{
	private Texture2D m_pPreloadTex;

	public cMapResManagerTexture(Texture2D inTex)
	{
		// A null texture leaves the field null, so PreLoad then returns null.
		if ((UnityEngine.Object)((object)inTex) != (UnityEngine.Object)((object)null))
		{
			m_pPreloadTex = inTex;
		}
	}

	[DuckTyped]
	public virtual object PreLoad(string inFile, string inPath, cMapResCallbackBase inCallback)
	{
		AddTask(typeof(Texture2D), inFile, inPath, inCallback);
		return m_pPreloadTex;
	}
}
