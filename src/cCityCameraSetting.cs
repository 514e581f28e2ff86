/*
 * Holds process-wide camera state: the global camera shared with the orbit script, plus three
 * flags that gate all, move and zoom input. ToggleControl writes the flags by the integer values
 * of e, and the Is methods read them.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class cCityCameraSetting
{
	[Serializable]
	public enum e
	{
		TOGGLE_ALL,
		TOGGLE_ROTATE,
		TOGGLE_MOVE,
		TOOGLE_ZOOM
	}

	[Serializable]
	public enum eInput
	{
		GESTURE_MOVE = (int)e.TOGGLE_MOVE,
		GESTURE_ZOOM = (int)e.TOOGLE_ZOOM
	}

	[NonSerialized]
	private static Camera ms_Camera;

	[NonSerialized]
	private static bool ms_bAllControlEnabled = true;

	[NonSerialized]
	private static bool ms_bMoveEnabled = true;

	[NonSerialized]
	private static bool ms_bZoomEnabled = true;

	public cCityCameraSetting()
	{
	}

	public static void SetGlobalCamera(Camera inCam)
	{
		ms_Camera = inCam;
	}

	public static Camera GetGlobalCamera()
	{
		return ms_Camera;
	}

	public static void ToggleControl(int inType, bool inEnabled)
	{
		// While the desktop has a noob-script form, requests to enable are ignored, but disabling
		// still applies.
		if (inEnabled && (bool)(UnityEngine.Object)main.g_DesktopGame && ((cGUIDesktop)main.g_DesktopGame).GetFormNoobScript() != null)
		{
			return;
		}
		switch (inType)
		{
		// The cases match e; 1 (TOGGLE_ROTATE) and unknown values change nothing.
		case 0:
			ms_bAllControlEnabled = inEnabled;
			break;
		case 2:
			ms_bMoveEnabled = inEnabled;
			break;
		case 3:
			ms_bZoomEnabled = inEnabled;
			break;
		}
	}

	public static bool IsAllControlEnabled()
	{
		return ms_bAllControlEnabled;
	}

	public static bool IsMoveEnabled()
	{
		return ms_bMoveEnabled;
	}

	public static bool IsZoomEnabled()
	{
		return ms_bZoomEnabled;
	}
}
