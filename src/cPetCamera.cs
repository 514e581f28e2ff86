/*
 * Renders a fixed off-scene camera into a 512×512 ARGB32 render texture with a 24-bit depth
 * buffer, over a solid black background. The camera sits at x = -200, turned 180 degrees about Y,
 * and starts disabled. Callers enable it with Toggle, read the texture through GetTexture and move
 * it with SetPos.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class cPetCamera
{
	[Serializable]
	public enum e
	{
		RT_W = 512,
		RT_H = 512,
		DEPTH = 24
	}

	private GameObject m_pCamObject;

	private Camera m_pCamComp;

	private RenderTexture m_pSelTexture;

	public cPetCamera()
	{
		this.m_pCamObject = new GameObject("PetCameraObj");
		this.m_pCamComp = (Camera)this.m_pCamObject.AddComponent(typeof(Camera));
		this.m_pCamComp.clearFlags = CameraClearFlags.SolidColor;
		this.m_pCamComp.backgroundColor = new Color(0f, 0f, 0f, 1f);
		this.m_pCamObject.transform.position = new Vector3(-200f, 2f, 4.5f);
		this.m_pCamObject.transform.rotation = Quaternion.Euler(0f, -180f, 0f);
		this.m_pSelTexture = new RenderTexture((int)UnityBuiltins.parseFloat(512), (int)UnityBuiltins.parseFloat(512), 24, RenderTextureFormat.ARGB32);
		this.m_pCamComp.targetTexture = this.m_pSelTexture;
		this.Toggle(false);
	}

	public virtual void Toggle(bool inEnabled)
	{
		this.m_pCamObject.SetActive(inEnabled);
	}

	public virtual RenderTexture GetTexture()
	{
		return this.m_pSelTexture;
	}

	public virtual void SetPos(float fY, float fZ)
	{
		// Only height and depth change; x stays at -200.
		this.m_pCamObject.transform.position = new Vector3(-200f, fY, fZ);
	}
}
