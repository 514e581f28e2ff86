/*
 * Tab widget that draws a row of caption buttons above a content box and paints only the child
 * widgets of the selected tab. m_TabString holds one caption per tab, and m_TabChildList holds, at
 * the same index, an Array of cGUIBase children for that tab. CalcSize scales the tab rectangle
 * and every tab's children, and OnUpdate updates children on all tabs. OnPaint draws only the
 * selected tab's children and switches tabs when the toolbar selection changes while this control
 * has desktop focus, then calls m_OnTabChange with the new index.
 */
using System;
using UnityEngine;

public delegate void TabChangeCallBack(int index);


[Serializable]
public class cGUITabControl : cGUIBase {

    public GUIStyle m_TabButtonStyle;
	/// <summary>
	/// Size of one tab button. The toolbar is this width times the caption count.
	/// </summary>
	public Rect m_TabRect = new Rect(0, 0, 40, 30);
	public UnityScript.Lang.Array m_TabString = new UnityScript.Lang.Array();
    public UnityScript.Lang.Array m_TabChildList = new UnityScript.Lang.Array();
    public UnityScript.Lang.Array m_TabIndexList = new UnityScript.Lang.Array();
	private Color[] m_TabTextColor = new Color[]{Color.gray, Color.white};
	public int m_TabIndex = 0;
	
    public TabChangeCallBack m_OnTabChange;

    public cGUITabControl()
    {
        m_iType = EGUI_TYPE.eGUITabControl;
        m_TabButtonStyle = new GUIStyle();
        if (main.__define_eng__) m_TabButtonStyle.wordWrap = true;
    }
	
    public override void OnReady() {
        // Ensures at least one caption, so the toolbar always has a button and a non-zero width.
        if (m_TabString.Count == 0) m_TabString.Add("");
    }

	public override void CalcSize(Vector2 scale, float rate) {
		// m_ChildList only points at the selected tab's list, which OnPaint sets. It is nulled
		// before the base call, and the loop below scales the children of every tab instead.
		m_ChildList = null;
        base.CalcSize(scale, rate);
      	// Scaling is in place, so each call compounds. For example, width 40 at rate 1.5 becomes
      	// 60, and 90 after a second call.
      	m_TabRect.x = m_TabRect.x * rate;
      	m_TabRect.y = m_TabRect.y * rate;
      	m_TabRect.width = m_TabRect.width * rate;
      	m_TabRect.height = m_TabRect.height * rate;
        for (int i = 0; i < m_TabChildList.Count; ++i) {
        	UnityScript.Lang.Array TabChild = m_TabChildList[i] as UnityScript.Lang.Array;
        	for (int j = 0; j < TabChild.Count; ++j) (TabChild[j] as cGUIBase).CalcSize(scale, rate);
        }
   	}
   	
    public virtual void SetCaption(string str) {
        // Splits on the comma character. For example, "A,B,C" gives three tabs and "A,,B" gives an
        // empty middle tab.
        string[] lBuffer = str.Split(","[0]);
        m_TabString.Clear();
        for (int i = 0; i < lBuffer.Length; ++i) m_TabString.Add(lBuffer[i]);
    }
	
    public virtual void DrawChild(UnityScript.Lang.Array ChildList) {
        if (ChildList == null) return;

        for (int i = 0; i < ChildList.Count; ++i) {
            cGUIBase c = ChildList[i] as cGUIBase;
            c.OnPaint();
        }
    }
	
    public override void OnUpdate() {
        if (m_TabChildList != null && m_TabChildList.Count > 0)
        {
            int count = m_TabChildList.Count;
            for (int i = 0; i < count; ++i)
            {
                UnityScript.Lang.Array TabChild = m_TabChildList[i] as UnityScript.Lang.Array;
                if (TabChild == null) {
                    continue;
                }

                int cnt = TabChild.Count;
                // Children on hidden tabs are updated too; null tab entries are skipped.
                for (int j = 0; j < cnt; ++j) (TabChild[j] as cGUIBase).OnUpdate();
            }
        }
    }
    
    public virtual int GetTabWidth() {
        // For example, 3 captions at width 40 give 120.
        return (int)(m_TabRect.width * m_TabString.Count);
    }

    public virtual int GetTabHeight() {
        return (int)m_TabRect.height;
    }
    
    public override void OnPaint() {
    	if (!m_bVisible) return;
        GUI.enabled = m_bEnabled;
        GUI.BeginGroup(m_Rect);
        Rect rToolbar = new Rect(m_TabRect.x, m_TabRect.y, m_TabRect.width * m_TabString.Count, m_TabRect.height);
        // The content box starts one pixel above the toolbar's bottom edge, so the two overlap;
        // for example, a height of 30 puts the box at y = 29.
        Rect rContent = new Rect(0, (rToolbar.height - 1), m_Rect.width, m_Rect.height - rToolbar.height);
        GUI.Box(rContent, "", m_GUIStyle);
        int tmpsel = 0;
		if (m_TabButtonStyle != null)
		{
			// The font size is swapped for the computed size only while the toolbar draws, then
			// restored, so the scaled size never builds up in the stored style.
			int oldsize = m_TabButtonStyle.fontSize;
            if (m_AndroidFont && m_TabButtonStyle.font == null) m_TabButtonStyle.font = m_AndroidFont;
            m_TabButtonStyle.fontSize = CalcFontSize(m_TabButtonStyle);
			
	        tmpsel = GUI.Toolbar(rToolbar, m_TabIndex, m_TabString.ToBuiltin(typeof(string)) as string[], m_TabButtonStyle);
	        
			m_TabButtonStyle.fontSize = oldsize;
		}
        // An index outside the child list draws no children.
        if (m_TabChildList.Count > 0 && m_TabIndex < m_TabChildList.Count && m_TabIndex >= 0) {
	        m_ChildList = m_TabChildList[m_TabIndex] as UnityScript.Lang.Array;
            DrawChild(m_ChildList);
        }
        GUI.EndGroup();
        // The new selection is applied after the group closes and only when this control holds
        // focus, so the callback sees the updated index.
        if (tmpsel != m_TabIndex && cGUIDesktop.g_Focus == this) {
            m_TabIndex = tmpsel;
            if (m_OnTabChange != null) m_OnTabChange(m_TabIndex);
        }
        GUI.enabled = true;
    }

    public override cGUIBase Clone() {
        cGUITabControl c = new cGUITabControl();
        base.CopyTo(c);
        c.m_TabButtonStyle = new GUIStyle(m_TabButtonStyle);
		c.m_TabRect = new Rect(m_TabRect.x, m_TabRect.y, m_TabRect.width, m_TabRect.height);
		c.m_TabString = new UnityScript.Lang.Array(m_TabString);
		c.m_TabChildList = new UnityScript.Lang.Array(m_TabChildList);
        c.OnReady();
        return c;
    }
    
    /// <summary>
    /// A null name clears the normal background. Otherwise the icon loads through a callback, and a
    /// result that is not a Texture2D becomes null.
    /// </summary>
    public virtual void SetTabIcon(string szIcon) {
        if (szIcon == null) m_TabButtonStyle.normal.background = null;
        else main.g_ResourcesMgr.LoadIcon(szIcon, OnTabEnd);
    }
    public virtual void OnTabEnd(object obj) {m_TabButtonStyle.normal.background = obj as Texture2D;}
    public virtual void SetHoverTabIcon(string szIcon) {
        if (szIcon == null) m_TabButtonStyle.hover.background = null;
        else main.g_ResourcesMgr.LoadIcon(szIcon, OnHoverTabIconEnd);
    }
    public virtual void OnHoverTabIconEnd(object obj) {m_TabButtonStyle.hover.background = obj as Texture2D;}
    /// <summary>
    /// onNormal is the style state the toolbar uses for the selected button.
    /// </summary>
    public virtual void SetOnNormalTabIcon(string szIcon) {
        if (szIcon == null) m_TabButtonStyle.onNormal.background = null;
        else main.g_ResourcesMgr.LoadIcon(szIcon, OnOnNormalTabIconEnd);
    }
    public virtual void OnOnNormalTabIconEnd(object obj) {m_TabButtonStyle.onNormal.background = obj as Texture2D;}
}
