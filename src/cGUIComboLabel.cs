/*
 * Draws rows of paired left and right strings inside m_Rect, one row per m_ItemList entry, each
 * m_TextHeight tall. The left label is half the width wide. The right label starts at the
 * half-width mark or, when m_Symmet is false, just after the measured left text plus m_Spacing.
 */
using UnityEngine;
using System;

[Serializable]
public class cGUIComboLabel : cGUIBase
{
	public UnityScript.Lang.Array m_ItemList = new UnityScript.Lang.Array();
	// the symmetric text
	public bool m_Symmet;
	/*
	When m_Symmet is false, the spacing between two items when drawing.
	 */
	public int m_Spacing = 10;
	/*
	The height of every text item
	 */
	public int m_TextHeight = 30;
	public GUIStyle m_LeftStyle = new GUIStyle();
	public GUIStyle m_RightStyle = new GUIStyle();
	public DrawItemCallBack OnDrawItem;
	
	public cGUIComboLabel()
	{
		this.m_iType = EGUI_TYPE.eGUIComboLabel;
	}
	
	public override void OnPaint()
	{
		if (!this.m_bVisible)
		{
			return;
		}
		GUI.enabled = this.m_bEnabled;
		Rect leftRect = new Rect((float)0, (float)0, (float)(((int)((float)this.m_Rect.width / 2))), (float)this.m_TextHeight);
		Rect rightRect = new Rect((float)(((int)((float)this.m_Rect.width / 2))), (float)0, (float)(((int)((float)this.m_Rect.width / 2))), (float)this.m_TextHeight);
		GUI.BeginGroup(this.m_Rect);
		int i = 0;
		for (;
		i < this.m_ItemList.length;
		i++)
		{
			CLabelItem item = (CLabelItem)this.m_ItemList[i];
			// Row i sits at i * m_TextHeight within the group, so row 2 at height 30 draws at y =
			// 60.
			leftRect.y = (rightRect.y = ((float)(i * this.m_TextHeight)));
			if (!this.m_Symmet)
			{
				rightRect.x = this.m_LeftStyle.CalcSize(new GUIContent(item.LeftString)).x + (float)this.m_Spacing;
			}
			GUIStyle ls = this.m_LeftStyle;
			GUIStyle rs = this.m_RightStyle;
			if (this.OnDrawItem != null)
			{
				// The copies let the callback restyle one row without changing the shared styles.
				ls = new GUIStyle(this.m_LeftStyle);
				rs = new GUIStyle(this.m_RightStyle);
				this.OnDrawItem(ls, rs);
			}
			GUI.Label(leftRect, item.LeftString, ls);
			GUI.Label(rightRect, item.RightString, rs);
		}
		GUI.EndGroup();
		// This sets true rather than the earlier enabled state.
		GUI.enabled = true;
	}
}
