/*
 * Base class for a tab inside a cFormCommon. It defines empty virtual lifecycle hooks for
 * subclasses to override. Update and paint receive the tab's visibility, and show receives the
 * owning form.
 */
using System;
using System.IO.Ports;
using System.Xml.Serialization;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class cFormCommonTab
{
	public UnityScript.Lang.Array m_ChildList;

	public virtual void OnNewComponent (cGUIBase obj)
	{
	}

	public virtual void OnReady ()
	{
	}

	public virtual void OnLanguage ()
	{
	}

	public virtual void OnShow (cFormCommon pFormCommon)
	{
	}

	public virtual void OnUpdate (bool bVisible)
	{
	}

	public virtual void OnPaint (bool bVisible)
	{
	}

	public virtual void OnHide ()
	{
	}
}
