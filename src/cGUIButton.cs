/*
 * Provides a clickable text button. By default it paints with GUI.Label and gets its pressed look
 * from the mouse-down, mouse-up and mouse-exit handlers, which set m_IsDown. While pressed, and
 * when the style has a hover background, it paints a lazily built hover style 8 pixels larger on
 * every side. SetContent stores the caption and, when an Android font is set, asks that font to
 * rasterize the caption's characters ahead of painting.
 */
using UnityEngine;

//===========================================================
// <T>按鈕控制項</T>
//===========================================================
[System.Serializable]
public class cGUIButton : cGUIBase {

        public string m_strCaption;
        public GUIContent m_GUIContent;

        public bool m_IsDown;
        public GUIStyle m_GUIStyleHover;

	/// <summary>
	/// While true, OnPaint draws with GUI.Label and relies on the mouse handlers for state. When
	/// false it draws with GUI.Button instead.
	/// </summary>
	bool useDrawButton = true;
        //-----------------------------------------------------------
        public cGUIButton() {
                m_strCaption = string.Empty;
                m_iType = EGUI_TYPE.eGUIButton;
                m_GUIContent = new GUIContent(string.Empty, string.Empty);
        }

        //-----------------------------------------------------------
        // 設定文字內容
        //-----------------------------------------------------------
        public virtual void SetContent(string strCaption, string strTooltip) {
                m_strCaption = strCaption;
                m_GUIContent = new GUIContent(strCaption, strTooltip);
                if (m_AndroidFont)
                {
                        // Fills in a missing font and requests the caption's glyphs, so the font
                        // texture holds them before the next paint.
                        if(m_GUIStyle.font == null)        m_GUIStyle.font = m_AndroidFont;
                        m_GUIStyle.font.RequestCharactersInTexture(strCaption);
                        // The hover style is copied from the normal style the first time, so it
                        // shares its font and settings.
                        if (m_GUIStyleHover == null)    m_GUIStyleHover = new GUIStyle(m_GUIStyle);
                        if (m_GUIStyleHover != null)
                        {
                                if(m_GUIStyleHover.font == null) m_GUIStyleHover.font = m_AndroidFont;
                                m_GUIStyleHover.font.RequestCharactersInTexture(strCaption);
                        }
                }
        }

        public override void OnPaint() {
                if (!m_bVisible) return;

                GUI.enabled = m_bEnabled;

		// Saves the authored font size, because CalcFontSize overwrites it for this paint. The
		// restore at the end keeps the scaling from compounding frame after frame.
		int tVal = m_GUIStyle.fontSize;
		if (m_AndroidFont)
		{
			if(m_GUIStyle.font == null)
				m_GUIStyle.font = m_AndroidFont;
		}
		m_GUIStyle.fontSize = CalcFontSize(m_GUIStyle);

		if(useDrawButton)
		{
			// The enlarged pressed look is used only when the style has a hover background;
			// otherwise a pressed button paints normally.
			if(m_IsDown && m_GUIStyle.hover.background)
			{
				if(m_GUIStyleHover == null)
                			m_GUIStyleHover = new GUIStyle(m_GUIStyle);
				if (m_AndroidFont)
				{
				    if(m_GUIStyleHover.font == null)
				        m_GUIStyleHover.font = m_AndroidFont;
				}
				m_GUIStyleHover.fontSize = m_GUIStyle.fontSize;
				m_GUIStyleHover.normal.background = m_GUIStyle.hover.background;
				// For example, a 100 by 40 rect at (10, 10) is drawn as 116 by 56 at (2, 2).
				GUI.Label(new Rect(m_Rect.x - 8, m_Rect.y - 8, m_Rect.width + 16, m_Rect.height + 16), m_GUIContent, m_GUIStyleHover);
			}
			else
                		GUI.Label(m_Rect, m_GUIContent, m_GUIStyle);
		}	
		else
                	GUI.Button(m_Rect, m_GUIContent, m_GUIStyle);

		m_GUIStyle.fontSize = tVal;
                // Resets the global enabled flag so controls painted later are not greyed out.
                GUI.enabled = true;
        }

	// 當滑鼠按下時出現的動作
        public override void OnMouseDown (cGUIBase obj) {
                // A disabled button ignores the press entirely and does not pass it to the base
                // handler.
                if (m_bEnabled) {
                        m_IsDown = true;
                        base.OnMouseDown (obj);
                }
        }

	// 當滑鼠鬆開時出現的動作
  	public override void OnMouseUp (cGUIBase obj) {
                if (m_bEnabled) {
                        m_IsDown = false;
                        base.OnMouseUp (obj);
                }
        }

	
        public override void OnMouseExit (cGUIBase obj) {
                // Clears the pressed state even when the button is disabled, so leaving the button
                // always drops the enlarged look.
                m_IsDown = false;
                base.OnMouseExit (obj);
        }

        //-----------------------------------------------------------
        // 複製
        //-----------------------------------------------------------
        public override cGUIBase Clone() {
                cGUIButton obj = new cGUIButton();
                base.CopyTo(obj);
                obj.m_strCaption = m_strCaption;
                // Uses a new GUIContent so later edits to the copy do not change the original. The
                // hover style is not copied; it is rebuilt the first time it is needed.
                obj.m_GUIContent = new GUIContent(m_GUIContent);
                return obj;
        }

        //-----------------------------------------------------------
        // 設定命名
        //-----------------------------------------------------------
        // 呼叫 Content(文字內容, "")
        public virtual void SetCaption(string strCaption) {
                SetContent(strCaption, string.Empty);
        }

        //-----------------------------------------------------------
        // 取得文字內容
        //-----------------------------------------------------------
        public virtual string GetCaption() {
                return m_strCaption;
        }

        //===========================================================
	public virtual void Main () {}
}
