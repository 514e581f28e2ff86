using System;

/// <summary>
/// Server identity of one waypoint: its GUID and object ID, written when the waypoint is updated.
/// </summary>
[Serializable]
public class c2DMapWaypointProp
{
	public string GUID;
	public int iObjID;
	public c2DMapWaypointProp()
	{
		Reset();
	}
	
	public virtual void Reset()
	{
		GUID = string.Empty;
		iObjID = 0;
	}
	
	public virtual void CopyFrom(c2DMapWaypointProp inProp)
	{
		if(null == inProp) return;
		GUID = inProp.GUID;
		iObjID = inProp.iObjID;
	}
}
