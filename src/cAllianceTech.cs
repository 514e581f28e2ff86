using System;
using UnityEngine;

[Serializable]
public class cAllianceTech
{
    public int m_iID;	/// id
	public int m_iLV;	/// level
	public int m_iProgress;	/// Progress Value
	public int m_iProgressNeed;	/// Progress Value on next level
	public int m_iRequireLevel;	/// Require Alliance Level
	
	public cAllianceTech() 
	{
		
	}	

}
