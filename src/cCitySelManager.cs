/*
 * Builds an off-screen selection view: a second camera, limited to the culling mask passed in,
 * renders into a 1024x1024 ARGB32 render texture with a 24-bit depth buffer. A GUITexture panel
 * shows that texture on screen. UpdateCameraParam makes the camera follow the main camera's orbit
 * and projection. Toggle shows or hides camera and panel together, and both start hidden.
 */
using System;
using Boo.Lang.Runtime;

[System.Serializable]
public class cCitySelManager
{
    [Serializable]
    public enum  e : int
    {
        RT_W = 1024, 
        RT_H = 1024, 
        DEPTH = 24, 
    }

    private UnityEngine.GameObject m_pCamObject = null;
    private UnityEngine.Camera m_pCamComp = null;

    private UnityEngine.GameObject m_pSelPanelObject = null;
    private UnityEngine.GUITexture m_pSelPanelDraw = null;
    private UnityEngine.RenderTexture m_pSelTexture = null;


    public cCitySelManager(string inObjectHeader, int inDefaultMask)
    {
        m_pCamObject = new UnityEngine.GameObject(inObjectHeader + "_SelCam");
        m_pCamComp = (UnityEngine.Camera)(m_pCamObject.AddComponent(typeof(UnityEngine.Camera)));
        m_pCamComp.cullingMask = inDefaultMask;
        m_pCamComp.clearFlags = UnityEngine.CameraClearFlags.SolidColor;
        m_pCamComp.backgroundColor = new UnityEngine.Color(0, 0, 0, 0);

        m_pSelTexture = new UnityEngine.RenderTexture( UnityScript.Lang.UnityBuiltins.parseInt((int)e.RT_W), UnityScript.Lang.UnityBuiltins.parseInt((int)e.RT_H), UnityScript.Lang.UnityBuiltins.parseInt((int)e.DEPTH) ,UnityEngine.RenderTextureFormat.ARGB32);

        m_pSelPanelObject = new UnityEngine.GameObject(inObjectHeader + "_SelPanel");
        // With zero x and y scale, the GUITexture's on-screen size comes only from pixelInset, in
        // pixels.
        m_pSelPanelObject.transform.localScale = new UnityEngine.Vector3(0, 0, 1);

        m_pSelPanelDraw = (UnityEngine.GUITexture)(m_pSelPanelObject.AddComponent(typeof(UnityEngine.GUITexture)));
        m_pSelPanelDraw.texture = m_pSelTexture;
        m_pSelPanelDraw.pixelInset = new UnityEngine.Rect(0, 0, UnityScript.Lang.UnityBuiltins.parseInt((int)e.RT_W), UnityScript.Lang.UnityBuiltins.parseInt((int)e.RT_H));
        m_pSelPanelDraw.color = new UnityEngine.Color(1.0f, 1.0f, 1.0f, 1.0f);

        m_pCamComp.targetTexture = m_pSelTexture;
        Toggle(false);
    }

    /// <summary>
    /// Parents the camera to the orbit and copies the main camera's world pose, aspect and field of
    /// view. A depth one below the main camera makes it render first. The panel is resized to the
    /// main camera's pixel size.
    /// </summary>
    public virtual void UpdateCameraParam(UnityEngine.GameObject inOrbit, UnityEngine.GameObject inMainCam, UnityEngine.Camera inCamParam)
    {
        m_pCamObject.transform.parent = inOrbit.transform;

        m_pCamObject.transform.position = inMainCam.transform.position;
        m_pCamObject.transform.rotation = inMainCam.transform.rotation;
        m_pCamObject.transform.localScale = new UnityEngine.Vector3(1, 1, 1);

        // Float division: 1920 by 1080 gives aspect 1.78.
        m_pCamComp.aspect = (((float)inCamParam.pixelWidth / (float)inCamParam.pixelHeight) );
        m_pCamComp.fieldOfView = inCamParam.fieldOfView;
        m_pCamComp.depth = (inCamParam.depth) - 1;

        m_pSelPanelDraw.pixelInset = new UnityEngine.Rect(0, 0, inCamParam.pixelWidth , inCamParam.pixelHeight);
    }

    /// <summary>
    /// Does nothing if no shader of that name loads from Resources. Otherwise the camera renders
    /// with it, using the replacement tag inTag.
    /// </summary>
    public virtual void LoadReplacementShader(string inName, string inTag)
    {
        UnityEngine.Object pObj = (UnityEngine.Shader)(UnityEngine.Resources.Load(inName, typeof(UnityEngine.Shader)));
        if (null == pObj)
            return;
        UnityEngine.Shader pShader = pObj as UnityEngine.Shader;
        m_pCamComp.SetReplacementShader(pShader, inTag);
    }

    /// <summary>
    /// Camera and panel are switched together.
    /// </summary>
    public virtual void Toggle(bool inEnabled)
    {
        m_pCamObject.SetActive(inEnabled);
        m_pSelPanelObject.SetActive(inEnabled);
    }
}
