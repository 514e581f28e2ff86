using System;

/// <summary>
/// One camera placement of the battle scene: position, Euler rotation in degrees, field of view and,
/// for the skill cameras, the clip planes.
/// </summary>
[Serializable]
public class cCameraConfig
{
    public UnityEngine.Vector3 v3Position;
    public UnityEngine.Vector3 v3Rotate;
    public System.Single fFOV;
    public System.Single fNearClipPlane;
    public System.Single fFarClipPlane;
    public cCameraConfig()
    {
    }
}
