/*
 * A text field drawn with IMGUI as a background box plus a label; the text is edited through the
 * platform touch-screen keyboard, which OnMouseClick opens. OnPaint polls that keyboard on every
 * paint. Cancelling drops it, and finishing copies its text and raises GUI.changed. In normal
 * mode, changed text holding a newline is cut at that newline and m_OnEnter fires. Password mode
 * draws one asterisk per character. SetText releases the cached font texture only when the new
 * text differs.
 */
using System;
using UnityEngine;
using UnityScript;
using Boo.Lang.Runtime;

#pragma warning disable 109

[Serializable()]
public partial class cGUIEdit : cGUIBase {
    
    
private string m_strText = string.Empty;
    
    public int m_iMaxLength = 40;
    
    public string m_strControlName = string.Empty;
    
    public cGUIEdit.EEDIT_TYPE m_EditType = cGUIEdit.EEDIT_TYPE.eNormal;
    
    public System.Action<cGUIBase> m_OnEnter;
    
    private TouchScreenKeyboard keyboard ;
    
    
    public cGUIEdit()
    {
        base.m_iType = EGUI_TYPE.eGUIEdit;
    }
    
    public virtual void SetMultiLineMode(bool mode)
    {
        if (mode) {
            this.m_EditType = cGUIEdit.EEDIT_TYPE.eMultiLine;
        }
        else {
            this.m_EditType = cGUIEdit.EEDIT_TYPE.eNormal;
        }
        SetWordWrap(mode);
    }

    public override void OnPaint()
    {
        if (!base.m_bVisible) {
            return;
        }
        UnityEngine.GUI.enabled = base.m_bEnabled;
        UnityEngine.GUI.SetNextControlName(this.m_strControlName);
        UnityEngine.GUI.Box(base.m_Rect, string.Empty, base.m_GUIStyle);
        // Font and size changes go to a copy so the shared m_GUIStyle is left untouched.
        UnityEngine.GUIStyle gs = new UnityEngine.GUIStyle(base.m_GUIStyle);
        if (null == gs.font) {
            gs.font = UnityEngine.GUI.skin.font;
        }
        // The Android font applies only when the skin font was also null, since the first fallback
        // runs before this check.
        if (((bool)(UnityEngine.Object)cGUIBase.m_AndroidFont) && null == gs.font) {
            gs.font = cGUIBase.m_AndroidFont;
        }
        gs.fontSize = base.CalcFontSize(gs);
        // Polling per paint means keyboard results arrive on the next paint after the user
        // finishes.
        if (null != this.keyboard) {
            if (this.keyboard.wasCanceled) {
                this.keyboard = null;
            }
            else if ((this.keyboard.done && this.keyboard.text != null)) {
                this.m_strText = this.keyboard.text;
                this.keyboard = null;
                UnityEngine.GUI.changed = true;
            }
        }
        // Only the first newline is handled. "abc\ndef" becomes "abc" (find 3). "\nab\ncd" has
        // find 0, so only the leading newline is removed and the result is "ab\ncd".
        if ((UnityEngine.GUI.changed && this.m_EditType == cGUIEdit.EEDIT_TYPE.eNormal)) {
            int find = this.m_strText.IndexOf("\n"[0]);
            if (find >= 0) {
                if (find > 0) {
                    this.m_strText = this.m_strText.Remove(find);
                }
                else {
                    this.m_strText = this.m_strText.Substring(1);
                }
                if ((null != this.m_OnEnter)) {
                    this.m_OnEnter(this);
                }
            }
        }
        // Password text is drawn left-aligned regardless of the style's alignment.
        if ((this.m_EditType == cGUIEdit.EEDIT_TYPE.ePasswd)) {
            gs.alignment = TextAnchor.MiddleLeft;
            UnityEngine.GUI.Label(base.m_Rect, new string("*"[0], this.m_strText.Length), gs);
        }
        else {
            UnityEngine.GUI.Label(base.m_Rect, this.m_strText, gs);
        }
        // Restores the global enabled flag so controls painted later are not disabled by this
        // field.
        UnityEngine.GUI.enabled = true;
    }

    /// <summary>
    /// The open keyboard is not copied, so the clone starts with no pending input.
    /// </summary>
    public override cGUIBase Clone()
    {
        cGUIEdit pNew = new cGUIEdit();
        CopyTo(pNew);
        pNew.m_strText = this.m_strText;
        pNew.m_iMaxLength = this.m_iMaxLength;
        pNew.m_strControlName = this.m_strControlName;
        pNew.m_EditType = this.m_EditType;
        pNew.m_OnEnter = this.m_OnEnter;
        return pNew;
    }
    
    public virtual void SetText(string strText)
    {
        if (strText != this.m_strText) {
            base.ReleaseFontTexture();
        }
        this.m_strText = strText;
    }
    
    public virtual string GetText()
    {
         return this.m_strText; 
    }
    
    public virtual void SetMaxLength(int iLen)
    {
        this.m_iMaxLength = iLen;
    }
    
    public virtual int GetTextLength()
    {
         return this.m_strText.Length; 
    }

    public override void OnMouseClick(cGUIBase obj)
    {
        // A click while this field's keyboard is still on screen is ignored, so a second keyboard
        // is not opened over the first.
        if (null != this.keyboard && TouchScreenKeyboard.visible) {
            return;
        }
        if (this.m_EditType == cGUIEdit.EEDIT_TYPE.eNormal) {
            this.keyboard = TouchScreenKeyboard.Open(this.m_strText);
        }
        else if (this.m_EditType == cGUIEdit.EEDIT_TYPE.eMultiLine) {
            // The fourth argument requests multiline input.
            this.keyboard = TouchScreenKeyboard.Open(this.m_strText, TouchScreenKeyboardType.Default, false, true);
        }
        else {
            // Any other type, such as password, opens with the secure-text flag set.
            this.keyboard = TouchScreenKeyboard.Open(this.m_strText, TouchScreenKeyboardType.Default, false, false, true);
        }
    }
}
