/*
 * Queues GameObject loads and returns one shared preload object from every PreLoad call.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class cMapResManagerPrefeb : cMapResManagerBase
{
	private object m_pPreloadObject;

	public cMapResManagerPrefeb(string inName, object inPreloadObj)
	{
		if (null != inPreloadObj)
		{
			m_pPreloadObject = inPreloadObj;
		}
		else
		{
			// If no object is given, an empty GameObject with the given name becomes the preload
			// object.
			m_pPreloadObject = new GameObject(inName);
		}
	}

	[DuckTyped]
	public virtual object PreLoad(string inFile, string inPath, cMapResCallbackBase inCallback)
	{
		AddTask(typeof(GameObject), inFile, inPath, inCallback);
		return m_pPreloadObject;
	}
}
