/*
 * Ticks the shared 2D map manager on each GUI pass, and its animation manager only while the map
 * displays, using unscaled frame time.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class Script_2DMapPaint : MonoBehaviour
{
	private c2DMapManager g_pMapBase;

	private cMapAnimManager g_pMapAnim;

	private int g_iLastFrame;

	public Script_2DMapPaint()
	{
	}

	public virtual void Start()
	{
		g_pMapBase = main.g_2DMapManager;
		g_pMapAnim = main.g_MapAnimManager;
	}

	public virtual void OnGUI()
	{
		float inSec = 0f;
		// OnGUI may run several times a frame, and only the first pass in a new frame gets elapsed
		// time.
		if (Time.frameCount - g_iLastFrame > 0)
		{
			inSec = Time.deltaTime / Time.timeScale;
		}
		else
		{
			inSec = 0f;
		}
		g_pMapBase.Framemove(inSec);
		if (g_pMapBase.IsMapDisplaying())
		{
			g_pMapAnim.Framemove(inSec);
		}
		g_iLastFrame = Time.frameCount;
	}

	public virtual void Main()
	{
	}
}
