/*
 * Holds one listed party's captain name, level and team conditions, and member counts.
 */
using System;
using UnityEngine;
[System.Serializable]
public class cPartyListData
{
    public string m_szCaptainName;
    public int m_iLevelCond;
    public string m_szTeamCond;
    public int m_iTeamCond;
    public int m_iPartyMemberNum;
    public int m_iPartyMaxMemberNum;
}
