/*
 * Shows a region flag on a panel it is given: the panel's icon is the flag image, and a tinted
 * pattern texture is drawn over it by Drawflag, which the constructor hooks into the panel's draw
 * event. A packed integer is split into three table indices, which cRegionFlagTable turns into
 * names. The chosen names are kept in the string fields so the Get…Index methods can turn them
 * back into indices.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable()]
public class cGUIRegionFlag
{
	
	public cGUIPanel m_FlagPanel;
	public Texture2D m_texPattern;
	public Color m_PatternColor = Color.green;
	public string szPattern = string.Empty;
	public string szFlagColor = string.Empty;
	public string szLogoColor = string.Empty;

	public cGUIRegionFlag(cGUIPanel pPanel) : base () {
		m_FlagPanel = pPanel;
		m_FlagPanel.m_OnDrawEvent = Drawflag;
	}
	
	public virtual  void  StoCFlag(int iFlag)
	{
		if (iFlag > 0)
		{
			// Bits 16–23 hold the flag index, bits 8–15 the pattern and bits 0–7 the colour, so
			// 0x010203 gives flag 1, pattern 2 and colour 3. A zero in any part, or a value of
			// zero or less, leaves the flag unchanged.
			int iFlag1 = (iFlag & 0x00ff0000) >> 16;
			int iPattern = (iFlag & 0x0000ff00) >> 8;
			int iColor = (iFlag & 0x000000ff);
			if (iFlag1 > 0)
			{
				if (iPattern > 0)
				{
					if (iColor > 0)
					{
						string szPattern = cRegionFlagTable.GetFlagPatternByIndex(iPattern.ToString());
						string szColor = cRegionFlagTable.GetColorByIndex(iColor.ToString());
						string szFlag = cRegionFlagTable.GetFlagColorByIndex(iFlag1.ToString());
						SetPattern(szPattern);
						SetColor(szColor);
						SetFlag(szFlag);
					}
				}
			}
		}
	}

	public virtual  string GetFlagColorIndex()
	{
		return cRegionFlagTable.GetndexOfFlagColor(szFlagColor);
	}
	
	public virtual  string GetFlagPatternIndex()
	{
		return cRegionFlagTable.GetIndexOfFlagPattern(szPattern);
	}
	
	public virtual  string GetLogoColorIndex()
	{
		return cRegionFlagTable.GetndexOfLogoColor(szLogoColor);
	}
	
	public virtual  void  SetPattern(string szBackGround)
	{
		string szFullName = "Assets/Resources/Interface/Texture/" + szBackGround;
		
		// The name is stored at once, but m_texPattern is set only when LoadEnd is called; until
		// then Drawflag draws nothing.
		main.g_ResourcesMgr.LoadIcon(szFullName, LoadEnd);
		szPattern = szBackGround;
	}
	
	public virtual  void  LoadEnd(object obj)
	{
		m_texPattern = obj as Texture2D;
	}
	
	public virtual  void  SetColor(string szColor)
	{
		m_PatternColor = cGUIDesktop.g_GUIColor[szColor];
		szLogoColor = szColor;
	}
	
	public virtual  void  SetFlag(string szFlag)
	{
		string szFullName = "Assets/Resources/Interface/Texture/" + szFlag;
		m_FlagPanel.SetIcon(szFullName);
		szFlagColor = szFlag;
	}
	
	public virtual  void  Drawflag(cGUIBase obj, Rect rect)
	{
		// The tint is applied only around this draw, and the old GUI.color is restored so later
		// controls are not tinted.
		Color oldColor = GUI.color;
		GUI.color = m_PatternColor;
		if (m_texPattern)
		{
			GUI.DrawTexture(rect, m_texPattern);
		}
		GUI.color = oldColor;
	}
}
