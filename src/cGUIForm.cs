/*
 * A top-level window that owns child controls and defers visibility changes by a frame. Show,
 * ShowToFront and Hide only set request flags, and each clears the other two. OnUpdate then
 * applies at most one request, calling OnShow or OnHide and firing OnSetToFrontEvent for the front
 * variant. OnPaint draws the caption box, then paints the children inside a group at the form's
 * rect, then the popup menu. Each show can start a one-second alpha fade-in. IsVisible counts
 * pending show requests as visible.
 */
using System;
using UnityEngine;
using UnityScript;
using Boo.Lang.Runtime;

#pragma warning disable 109

[Serializable()]
public class cGUIForm : cGUIBase {
    
    
public int m_iWID;
    
    public string m_strCaption = string.Empty;
    
    public string m_UIName = string.Empty;
    
    public bool m_bDraggable;
    
    /// <summary>
    /// 下拉立即选单
    /// </summary>
    public cGUIPopupMenu m_PopupMenu;
    
    public TextAnchor m_Alignment = TextAnchor.UpperLeft;
    
    public bool m_bPathFile;
    
    public System.Action<cGUIForm> OnSetToFrontEvent;
    
    public bool m_bShowToFrontNextFrame;
    
    public bool m_bShowNextFrame;
    
    public bool m_bHideNextFrame;
    
/// <summary>
/// Set true by a front show and false by a plain show.
/// </summary>
private bool m_BringToFront;
    
    public bool m_bAlwaysTop;
    
    public bool m_bBackupTop;
    
    public bool m_bHasInput;
    
    public UnityScript.Lang.Array m_TextureName = new UnityScript.Lang.Array();
    
    public bool m_bFadeEffect;
    
    /// <summary>
    /// A value of -1 means no fade is running. Each applied show resets it to 0 and OnPaint
    /// advances it.
    /// </summary>
    public float m_fFadeTime = -1;

    public cGUIForm()
    {
        base.m_iType = EGUI_TYPE.eGUIForm;
        base.m_ChildList = new UnityScript.Lang.Array();
    }
    
    /// <summary>
    /// 記錄 UIform 裡使用到的 Texture
    /// </summary>
    public virtual void AddTextureName(string filename)
    {
        this.m_TextureName.Add(filename);
    }
    

    public virtual void OnNewComponent(cGUIBase obj)
    {
    }
    
    /// <summary>
    /// Show時會呼叫
    /// 新增的 Windows 有需要的可以 Override
    /// EX: 等待資料 Response
    ///  繪出等待圖示，
    ///  Response 則關閉 Waiting
    /// </summary>
    public override void OnShow()
    {
    }
    
    /// <summary>
    /// Hide時會呼叫
    /// 新增的 Windows 有需要的可以 Override
    /// </summary>
    public override void OnHide()
    {
    }
    
    public virtual void OnLanguage()
    {
    }

    public virtual void SetAlwaysTop(bool bSetTop)
    {
        this.m_bAlwaysTop = bSetTop;
    }
    
    /// <summary>
    /// An argument of 0 saves the always-on-top flag and clears it; any other value restores it.
    /// Restoring without a prior save restores false.
    /// </summary>
    public virtual void BackupTop(int arg)
    {
        if ((arg == 0)) {
            this.m_bBackupTop = this.m_bAlwaysTop;
            this.m_bAlwaysTop = false;
        }
        else {
            this.m_bAlwaysTop = this.m_bBackupTop;
        }
    }

    public virtual bool IsDraggable()
    {
        return this.m_bDraggable;
    }
    
    public virtual void SetDraggable(bool drag)
    {
        this.m_bDraggable = drag;
    }

    public virtual void LoadUI(string name)
    {
        this.m_UIName = name;
        // The loader is constructed with this form and not kept.
        new GUILoader(this);
    }
    
    public virtual void SetCaption(string str)
    {
         this.m_strCaption = str; 
    }
    
    /// <summary>
    /// 產生右上角 關閉視窗按鈕 Close指令直接呼叫 OnCloseButtonClick
    /// </summary>
    public virtual void SetShowCloseBtn(bool show)
    {
        // Each call adds another button; calling it twice leaves two close buttons.
        cGUIButton pBtn = new cGUIButton();
        pBtn.m_bVisible = show;
        pBtn.m_Parent = this;
        // The button is placed from the current width: 26 px in from the right edge, 10 px down,
        // 16x16. Later width changes do not move it.
        pBtn.m_Rect = new UnityEngine.Rect(base.m_Rect.width - 26, 10, 16, 16);
        
        pBtn.m_GUIStyle = new UnityEngine.GUIStyle();
        
        cGUIImageList pImgList = new cGUIImageList();
        pBtn.m_OnMouseClick = delegate { this.OnCloseButtonClick(); };
        base.m_ChildList.Add(pBtn);
    }

    private void Show_Internal()
    {
        base.m_bVisible = true;
        this.m_BringToFront = false;
        this.OnShow();
        this.m_fFadeTime = 0;
    }
    
    public override void Show()
    {
        this.m_bShowNextFrame = true;
        this.m_bShowToFrontNextFrame = false;
        this.m_bHideNextFrame = false;
    }
    
    public virtual void ShowToFront()
    {
        this.m_bShowToFrontNextFrame = true;
        this.m_bHideNextFrame = false;
        this.m_bShowNextFrame = false;
    }
    
    private void ShowToFront_Internal()
    {
        base.m_bVisible = true;
        this.m_BringToFront = true;
        this.OnShow();
        if ((null != this.OnSetToFrontEvent)) {
            this.OnSetToFrontEvent(this);
        }
        this.m_fFadeTime = 0;
    }

    /// <summary>
    /// Reads m_bVisible, so a show requested earlier in the same frame is not yet seen, and Toggle
    /// requests another show.
    /// </summary>
    public virtual void Toggle()
    {
        if (base.m_bVisible) {
            this.Hide();
        }
        else {
            this.ShowToFront();
        }
    }
    
    private void Hide_Internal()
    {
        base.m_bVisible = false;
        this.OnHide();
    }
    
    public override void Hide()
    {
        this.m_bHideNextFrame = true;
        this.m_bShowNextFrame = false;
        this.m_bShowToFrontNextFrame = false;
    }

    public override void OnUpdate()
    {
        cGUIForm form = this;
        base.OnUpdate();
        // The setters keep these flags mutually exclusive, so at most one branch runs per update.
        if (this.m_bHideNextFrame) {
            form.Hide_Internal();
            this.m_bHideNextFrame = false;
        }
        if (this.m_bShowNextFrame) {
            form.Show_Internal();
            this.m_bShowNextFrame = false;
        }
        if (this.m_bShowToFrontNextFrame) {
            form.ShowToFront_Internal();
            this.m_bShowToFrontNextFrame = false;
        }
    }

    public override void OnPaint()
    {
        if (!base.m_bVisible) {
            return;
        }

        UnityEngine.Color oldColor = UnityEngine.GUI.color;
        int i;
        // Example: at 0.25 s per frame, alpha goes 0.25, 0.5, 0.75. The frame that reaches 1.0
        // sets alpha to 1 and ends the fade with -1.
        if ((this.m_bFadeEffect && this.m_fFadeTime >= 0)) {
            this.m_fFadeTime += UnityEngine.Time.deltaTime;
            if (!(this.m_fFadeTime >= 1.0f)) {
                float temp = (this.m_fFadeTime / 1.0f);
                UnityEngine.Color color = UnityEngine.GUI.color;
                color.a = temp;
                // The alpha is set on the global GUI colour, so it also fades the caption, the
                // children and the popup. It is restored at the end of OnPaint.
                UnityEngine.GUI.color = color;
            }
            else {
                int temp = 1;
                UnityEngine.Color color = UnityEngine.GUI.color;
                color.a = temp;
                UnityEngine.GUI.color = color;
                this.m_fFadeTime = -1;
            }
        }
        UnityEngine.GUI.enabled = base.m_bEnabled;
        if (null != base.m_GUIStyle) {
            UnityEngine.GUI.Box(base.m_Rect, this.m_strCaption, base.m_GUIStyle);
        }
        if (null != base.m_ChildList) {
            // Inside the group, child rects are relative to the form's top-left corner.
            UnityEngine.GUI.BeginGroup(base.m_Rect);
            for (i = 0; i < base.m_ChildList.length; i++) {
                (base.m_ChildList[i] as cGUIBase).OnPaint();
            }
            UnityEngine.GUI.EndGroup();
        }
        // The popup is painted after EndGroup, so it draws over the children in outer coordinates.
        if (null != this.m_PopupMenu) {
            m_PopupMenu.OnPaint();
        }
        UnityEngine.GUI.enabled = true;
        UnityEngine.GUI.color = oldColor;
    }

    public virtual void OnCloseButtonClick()
    {
        this.Hide();
    }

	/// <summary>
	/// Reports true while a show request is pending, even before OnUpdate has made the form
	/// visible.
	/// </summary>
	public override bool IsVisible ()
	{
        bool ret = m_bVisible;
        if (!ret)
        {
            ret = m_bShowNextFrame;
        }
        if (!ret)
        {
            ret = m_bShowToFrontNextFrame;
        }
        return ret;
	}
}
