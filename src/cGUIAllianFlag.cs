/*
 * Shows an alliance flag on a GUI panel, built from the alliance's packed flag code. SetAlliance
 * splits the code into three indexes, looks each one up in cAllianceFlagTable and applies the
 * results. The flag color becomes the panel's icon, and the pattern texture loads asynchronously.
 * The logo color then tints that pattern when the panel's draw callback runs. The Get*Index
 * methods map the stored names back to indexes.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class cGUIAllianFlag
{
	public cGUIPanel	m_FlagPanel;
	public cAlliance	m_pAlliance;
	public Texture2D	m_texPattern;
	public Color		m_PatternColor = Color.green;
	public string		szPattern = string.Empty;
	public string		szFlagColor = string.Empty;
	public string		szLogoColor = string.Empty;
	
	public cGUIAllianFlag(cGUIPanel pPanel)
	{
		m_FlagPanel = pPanel;
		// Hooking both callbacks makes the panel draw the tinted pattern through Drawflag and
		// report clicks through m_OnClick.
		m_FlagPanel.m_OnDrawEvent = new DrawEventCallBack(this.Drawflag);
		m_FlagPanel.m_OnMouseClick = new cGUIEventHandler(this.OnClick);
    }
    public FlagClickCallBack m_OnClick;
	
	/// <summary>
	/// 設置聨盟旗幟
	/// </summary>
	/// <param name="pAlliance">Alliance.</param>
	public virtual void SetAlliance(cAlliance pAlliance)
	{
		m_pAlliance = pAlliance;
		if ( RuntimeServices.EqualityOperator(m_pAlliance, null))
		{
			// A null alliance clears the icon, the pattern texture and all three stored names.
			m_FlagPanel.m_GUIStyle.normal.background = null;
			m_texPattern = null;
			this.szPattern = string.Empty;
			this.szFlagColor = string.Empty;
			this.szLogoColor = string.Empty;
			return;
		}
		
		// m_iFlag packs one byte per part: bits 16–23 hold the flag color, bits 8–15 the pattern
		// and bits 0–7 the logo color. For 0x030201 this gives flag color 3, pattern 2 and logo
		// color 1.
		int szFlagColorIndex = ((pAlliance.m_iFlag & 0xFF0000) >> 16);
		int szPatternIndex = ((pAlliance.m_iFlag & 0xFF00) >> 8);
		int szLogoColorIndex =(pAlliance.m_iFlag & 0xFF);
		
		
		string szPattern = cAllianceFlagTable.GetFlagPatternByIndex(szPatternIndex.ToString());
		string szLogoColor = cAllianceFlagTable.GetLogoColorByIndex(szLogoColorIndex.ToString());
		string szFlagColor = cAllianceFlagTable.GetFlagColorByIndex(szFlagColorIndex.ToString());
		
		
		
		
		this.SetPattern(szPattern);
		this.SetColor(szLogoColor);
		this.SetFlag(szFlagColor);
	}
	
	public virtual string GetFlagColorIndex()
	{
		return cAllianceFlagTable.GetndexOfFlagColor(this.szFlagColor);
	}
	public virtual string GetFlagPatternIndex()
	{
		return cAllianceFlagTable.GetIndexOfFlagPattern(this.szPattern);
	}
	public virtual string GetLogoColorIndex()
	{
		return cAllianceFlagTable.GetndexOfLogoColor(this.szLogoColor);
	}

	public virtual void SetPattern(string szBackGround)
	{
		string szPath = "Assets/Resources/Interface/Texture/"+ szBackGround;
		// The texture arrives later through LoadEnd. Until then m_texPattern keeps its previous
		// value, and Drawflag draws a pattern only when one is set.
		main.g_ResourcesMgr.LoadIcon(szPath, new LoadEndCallBack(LoadEnd));
		this.szPattern = szBackGround;
	}
	
	public virtual void LoadEnd(object obj)
    {
        m_texPattern = obj as Texture2D;
	}
	
	public virtual void SetColor(string szColor)
	{
		this.m_PatternColor = cGUIDesktop.g_GUIColor[szColor];
		this.szLogoColor = szColor;
	}
	
	public virtual void SetFlag(string szFlag)
	{
		string szPath ="Assets/Resources/Interface/Texture/"+ szFlag;
		this.m_FlagPanel.SetIcon (szPath);
		this.szFlagColor = szFlag;
	}
	
	public virtual void OnClick(cGUIBase obj)
	{
		if (m_OnClick != null)
			m_OnClick(this);
	}
	
	public virtual void Drawflag(cGUIBase obj, Rect rect)
	{
		// GUI.color is global state, so it is restored after tinting and later GUI drawing is not
		// tinted.
		Color cOrgColor = GUI.color;
		GUI.color = this.m_PatternColor;
		if(m_texPattern)
			GUI.DrawTexture(rect, m_texPattern);
		GUI.color = cOrgColor;
		
	}
}
