/*
 * Stores one alliance member's list entry and maps the member's rank to a GUI colour.
 */
using System;
using UnityEngine;
[Serializable]
public class cAllianceMember
{
	public string m_szName;
	public int m_iLV;
	public int m_iContribute;
	public int m_iClass;
	public int m_iRanking;
	public int m_iRegion;
	public int m_iPage;
	public int m_iLastLoginTime;
	public int m_iArena;
	public cAllianceMember ()
	{
	}
	public virtual string GetLastLoginTime ()
	{
		return null;
	}
	public virtual Color GetClassColor ()
	{
		// Ranks are tested in order Leader, Dupety, Knight, Guard, Corps, Force, Support: Leader
		// and Dupety share "90701013", Knight and Guard share "90701006", Corps gets "90701012",
		// Force gets "90701011", and Support and any unmatched value both get "90701001".
		int classN = this.m_iClass;
		return 
			classN != cAllianceSystem.s_iRankLeader ? (
			classN != cAllianceSystem.s_iRankDupety ? (
			classN != cAllianceSystem.s_iRankKnight ? (
			classN != cAllianceSystem.s_iRankGuard ? (
			classN != cAllianceSystem.s_iRankCorps ? (
			classN != cAllianceSystem.s_iRankForce ? (
			classN != cAllianceSystem.s_iRankSupport ? cGUIDesktop.g_GUIColor ["90701001"] : cGUIDesktop.g_GUIColor ["90701001"]
                ) : cGUIDesktop.g_GUIColor ["90701011"]
                ) : cGUIDesktop.g_GUIColor ["90701012"]
                ) : cGUIDesktop.g_GUIColor ["90701006"]
                ) : cGUIDesktop.g_GUIColor ["90701006"]
                ) : cGUIDesktop.g_GUIColor ["90701013"]
                ) : cGUIDesktop.g_GUIColor ["90701013"];
	}
}
