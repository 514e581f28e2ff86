/*
 * Holds one serializable record of fields (number, name, level, server and timing values), with
 * index -1 and empty strings by default.
 */
using System;
[Serializable]
public class CharData
{
    public int m_iSNO;
    public int m_iIndex;
    public string m_Name;
    public int m_iLV;
    public string m_ServerName;
    public float m_fLastLoginTime;
	public int m_iServer;
    public float m_fBenTime;
    public string m_sBenStr;

    public CharData()
	{
        m_iIndex = -1;
        m_Name = string.Empty;
        m_ServerName = string.Empty;
        m_sBenStr = string.Empty;
	}
}
