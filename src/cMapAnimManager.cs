/*
 * Plays sprite-frame animations drawn with immediate-mode GUI. Frame textures are loaded into a
 * texture trunk indexed by global frame, and anim sets give each animation's frame range, base
 * size, mode and FPS. StartAnimation turns a set into a playback task at a screen position.
 * DrawAnim advances every playback slot and draws its current frame's texture. SetAnimClipResPath
 * must be called before AddTrunkTexture, and DrawAnim uses GUI.DrawTexture, so it has to run
 * inside OnGUI.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class cMapAnimManager
{
	private cMapAnimTexTrunk m_pTexTrunk;

	private cMapAnimPlayback m_pPlayBack;

	private cMapAmimSetBase m_pAnimSet;

	/// <summary>
	/// Prefix joined directly to each texture name, with no separator added.
	/// </summary>
	private string m_AnimResPath;

	public Vector2 m_StartPos;

	public Vector2 m_ScreenSize;

	public Vector2 m_BackTexSize;

	/// <summary>
	/// Multiplies each panel's width and height at draw time; panel positions are not scaled.
	/// </summary>
	public float m_fZoomValue;

	public cMapAnimManager(int inPlaybackMax)
	{
		this.m_pTexTrunk = new cMapAnimTexTrunk();
		this.m_pPlayBack = new cMapAnimPlayback(inPlaybackMax);
		this.m_pAnimSet = new cMapAmimSetBase();
	}

	public virtual void UpdateDrawParam(Vector2 inSPos, float inScale)
	{
		this.m_StartPos = inSPos;
		this.m_fZoomValue = inScale;
	}

	public virtual void SetAnimClipResPath(string inPath)
	{
		this.m_AnimResPath = inPath;
	}

	public virtual bool AddTrunkTexture(string inName)
	{
		Texture2D texture = Resources.Load(this.m_AnimResPath + inName, typeof(Texture2D)) as Texture2D;
		bool result;
		// A missing resource loads as null, and the trunk is left unchanged.
		if (null == texture)
		{
			result = false;
			return result;
		}
		this.m_pTexTrunk.AddTexture(texture);
		result = true;
		return result;
	}

	public virtual void ReplaceTrunkTexture(int inIndex, Texture2D inTex)
	{
		this.m_pTexTrunk.ReplaceTexture(inIndex, inTex);
	}

	public virtual void ClearTrunkTexture()
	{
		this.m_pTexTrunk.ClearAllTexture();
	}

	public virtual void AddAnimSet(cMapAmimSetBase.cSet inData)
	{
		this.m_pAnimSet.AddSet(inData);
	}

	public virtual int StartAnimation(int inSetIndex, Vector2 inPos, float inScale)
	{
		int result;
		if (!this.m_pAnimSet.CheckSetIndex(inSetIndex))
		{
			// An invalid set index returns FAILED_PLAY and adds no task.
			result = cMapAnimPlayback.FAILED_PLAY;
			return result;
		}
		cMapAmimSetBase.cSet animSet = new cMapAmimSetBase.cSet();
		this.m_pAnimSet.GetSet(inSetIndex, animSet);
		Rect panel = default(Rect);
		panel.x = inPos.x;
		panel.y = inPos.y;
		// The base size is scaled once here. For example, fBaseW 64 with inScale 2 gives 128, and
		// a draw-time zoom of 1.5 then shows it at 192.
		panel.width = animSet.fBaseW * inScale;
		panel.height = animSet.fBaseH * inScale;
		result = this.m_pPlayBack.AddTask(panel, animSet.iStart, animSet.iEnd, animSet.iMode, (float)animSet.iFPS);
		return result;
	}

	public virtual cMapAnimPlayback.cPlayTask GetPlayBackTask(int inIndex)
	{
		return this.m_pPlayBack.GetPlayTask(inIndex);
	}

	public virtual void StopPlayTask(int inIdx)
	{
		this.m_pPlayBack.StopTask(inIdx);
	}

	public virtual void Framemove(float inSkip)
	{
		float skip = inSkip;
		this.DrawAnim(skip);
	}

	public virtual void DrawAnim(float inSkip)
	{
		int playListCap = this.m_pPlayBack.GetPlayListCap();
		// Walks every slot up to the playback capacity, not only active tasks.
		for (int index = 0; index < playListCap; index++)
		{
			m_pPlayBack.Framemove(index, inSkip);
			int globalFrame = m_pPlayBack.GetGlobalFrame(index);
			// Slots with no current frame report FAILED_FRAME and are skipped.
			if (globalFrame == cMapAnimPlayback.FAILED_FRAME)
			{
				continue;
			}
			Texture2D texture = m_pTexTrunk.GetTexture(globalFrame);
			if (null == texture)
			{
				cMapDebugMsg.Log("error: no texture");
			}
			else
			{
				Rect panel = m_pPlayBack.GetPanel(index);
				panel.width *= m_fZoomValue;
				panel.height *= m_fZoomValue;
				GUI.DrawTexture(panel, texture);
			}
		}
	}
}
