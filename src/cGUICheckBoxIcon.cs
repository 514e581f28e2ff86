/*
 * Provides a 128 by 64 toggle with a square icon on the left and a text label on the right. Both
 * are drawn inside the toggle's rect through a GUI group. OnPaint reads the toggle state back from
 * the base Toggle call and runs m_OnChanged when GUI.changed is set. The two child labels are not
 * in a child list, so resizing, releasing font textures and cloning are passed to them by hand.
 * The caption setters write to the label, not to the toggle's own content.
 */
using UnityEngine;
using System;

//-----------------------------------------------------------
[System.Serializable]
public class cGUICheckBoxIcon : cGUIBase {
        // 圖示
        public cGUILabel m_Icon;
        // 文字
        public cGUILabel m_Label;
        // 是否為按下
        public bool m_bDown;
        public string m_strCaption;
        public GUIContent m_GUIContent;

        // 改變訊息
        public Action<cGUIBase> m_OnChanged;

        //-----------------------------------------------------------
        public cGUICheckBoxIcon() {
                m_strCaption = string.Empty;
                m_iType = EGUI_TYPE.eGUICheckBoxIcon;
                m_GUIContent = new GUIContent(string.Empty, string.Empty);

                // The children are laid out from these values: the icon is 64 by 64 at the origin,
                // and the label starts at x 64 with a width of 64.
                m_Rect.width = 128;
                m_Rect.height = 64;

                // 文字
                m_Label = new cGUILabel();
                m_Label.m_GUIStyle = new GUIStyle();
                m_Label.SetIgnoreMouse(true);
                m_Label.m_GUIStyle.fontSize = 24;
                // Word wrap is turned on only when the English define is set.
                if (main.__define_eng__) m_Label.m_GUIStyle.wordWrap = true;
                m_Label.SetTextAlignment(TextAnchor.MiddleCenter);
                m_Label.SetTextColor(Color.white);
                m_Label.m_Rect = new Rect(m_Rect.height, 0, m_Rect.width - m_Rect.height , m_Rect.height);

                // 圖示
                m_Icon = new cGUILabel();
                m_Icon.m_GUIStyle = new GUIStyle();
                m_Icon.SetIgnoreMouse(true);
                m_Icon.m_Rect = new Rect(0, 0, m_Rect.height, m_Rect.height);

        }

        //-----------------------------------------------------------
        // 變換視窗大小
        //-----------------------------------------------------------
        public override void CalcSize(Vector2 scale, float rate) {
                // The children are resized explicitly, because nothing else reaches them.
                base.CalcSize(scale, rate);            
                m_Icon.CalcSize(scale, rate);
                m_Label.CalcSize(scale, rate);
        }

        //-----------------------------------------------------------
        // 繪圖
        //-----------------------------------------------------------
        public override void OnPaint() {
                if (!m_bVisible) return;

                //------------------------------------

                GUI.enabled = m_bEnabled;

                // Assigning the returned value back is what makes a click change the state.
                m_bDown = Toggle(m_Rect, m_bDown, m_GUIContent, m_GUIStyle); 

                // group
                GUI.BeginGroup(m_Rect);
                m_Icon.OnPaint();
                m_Label.OnPaint();
                GUI.EndGroup();
                GUI.enabled = true;

                // GUI.changed is a global flag. Clearing it after the callback stops later code
                // from seeing this change again.
                if (GUI.changed) {
                        if (m_OnChanged != null) m_OnChanged(this);
                        GUI.changed = false;
                }
                //------------------------------------
        }

        //-----------------------------------------------------------
        // 取得圖示 - 位置與大小
        //-----------------------------------------------------------
        public virtual Rect GetIconRect() {
                // The returned rect is in the toggle's local, group-relative coordinates.
                return m_Icon.m_Rect;
        }

        //-----------------------------------------------------------
        // 設定圖示 - 位置與大小
        //-----------------------------------------------------------
        public virtual void SetIconRect(Rect srect) {
                m_Icon.m_Rect = srect;
        }

        //-----------------------------------------------------------
        // 設定文字
        //-----------------------------------------------------------
        public virtual void SetCaption(string str) {
                // Only the label's text changes; m_strCaption and m_GUIContent keep their own
                // values, so the toggle itself draws no caption from this.
                m_Label.SetCaption(str);
        }

        //-----------------------------------------------------------
        // 設定文字顏色
        //-----------------------------------------------------------
        public override void SetTextColor(Color inC) {
                 // Text color goes to the label, not to the toggle's own style.
                 m_Label.SetTextColor(inC);
        }

        //-----------------------------------------------------------
        // 取得文字 - 位置與大小
        //-----------------------------------------------------------
        public virtual void SetLabelRect(Rect srect) {
                 m_Label.m_Rect = srect;
        }

        //-----------------------------------------------------------
        // 設定圖示
        //-----------------------------------------------------------
        public virtual void SetIconTexture(string fname) { 
                // An empty name clears the icon; any other name is passed to SetIcon as it is.
                if (fname.Length > 0) 
                     m_Icon.SetIcon(fname); 
                else
                     m_Icon.SetIcon(null);
        }

        //-----------------------------------------------------------
        // 設定圖示
        //-----------------------------------------------------------
        public virtual void SetIconTextureLocal(string fname) {
                // Behaves the same as SetIconTexture.
                if (fname.Length > 0)
                     m_Icon.SetIcon(fname);
                else
                     m_Icon.SetIcon(null);
        }

        //-----------------------------------------------------------
        // 取得狀態
        //-----------------------------------------------------------
        public virtual bool IsDown() {
                return m_bDown;
        }

        //-----------------------------------------------------------
        // 釋放字型貼圖
        //-----------------------------------------------------------
        public override void ReleaseFontTexture() {
                base.ReleaseFontTexture();
                m_Label.ReleaseFontTexture();
                m_Icon.ReleaseFontTexture();
        }

        //-----------------------------------------------------------
        // 複製自己
        //-----------------------------------------------------------
        public override cGUIBase Clone() {
                // The new instance already has its own icon and label from the constructor, and
                // the source children are copied onto those. The change callback is not copied.
                cGUICheckBoxIcon obj = new cGUICheckBoxIcon();
                base.CopyTo(obj);
                obj.m_bDown = m_bDown;
                obj.m_strCaption = m_strCaption;
                obj.m_GUIContent = new GUIContent(m_GUIContent);
                m_Icon.CopyTo(obj.m_Icon);
                m_Label.CopyTo(obj.m_Label);
                return obj;
        }
}
