/*
 * Callback base for loaded map resources; the default OnLoaded does nothing.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class cMapResCallbackBase
{
	public cMapResCallbackBase()
	{
	}

	public virtual void OnLoaded(Type inType, object inObj)
	{
	}
}
