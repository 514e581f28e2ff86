/*
 * A draggable icon panel that carries an arbitrary payload in iData and follows the pointer.
 * SetEquipItem stores an item, loads its icon, and positions and shows the panel. After that, each
 * OnUpdate re-centres the panel on the last recorded pointer position, minus the desktop clip
 * offset and iShiftRect. While at least one touch is active, OnUpdate calls m_ConMouseDrag with
 * the payload. When the touch count reaches zero, it calls m_EndMouseUp with the payload, then
 * clears the payload and hides the panel.
 */
using System;
using UnityEngine;
using UnityScript;
using Boo.Lang.Runtime;

#pragma warning disable 109

[Serializable()]
public class cGUIDragIcon : cGUIPanel {
    
    
/// <summary>
/// Runs once when the drag ends, and receives the payload before iData is cleared.
/// </summary>
public System.Action<object> m_EndMouseUp;
    
    /// <summary>
    /// Runs on every update while a touch remains, with the current payload.
    /// </summary>
    public System.Action<object> m_ConMouseDrag;
    
    public string m_szGUID;
    
    public int m_iTag;
    
    public object iData;
    
    /// <summary>
    /// Extra offset subtracted from the centred position. OnReady resets it to zero and
    /// SetEquipItem replaces it.
    /// </summary>
    public UnityEngine.Rect iShiftRect;
    
    
    /// <summary>
    /// The panel starts at 90x90 and is passed through the desktop's GetScaleRect only when a
    /// desktop game object exists.
    /// </summary>
    public cGUIDragIcon()
    {
        base.m_iType = EGUI_TYPE.eGUIDragIcon;
        base.m_Rect.width = 90;
        base.m_Rect.height = 90;
        if (((bool)(UnityEngine.Object)main.g_DesktopGame)) {
            base.m_Rect = ((cGUIDesktop)main.g_DesktopGame).GetScaleRect(base.m_Rect);
        }
    }

    public override void OnReady()
    {
        this.iShiftRect = new UnityEngine.Rect(0, 0, 0, 0);
    }

    public override void CalcSize(UnityEngine.Vector2 scale, float rate)
    {
        base.CalcSize(scale, rate);
    }

    public override void OnPaint()
    {
        base.OnPaint();
        if (!base.m_bVisible) {
            return;
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (!base.m_bVisible) {
            return;
        }
        // Example: pointer x 500, width 90, clip x 100 and shift x 10 give 500 - 45 - 100 - 10 =
        // 345.
        base.m_Rect.x = cGUIDesktop.g_LastMousePos.x - base.m_Rect.width / 2 - cGUIDesktop.ClipRect.x - this.iShiftRect.x;
        base.m_Rect.y = cGUIDesktop.g_LastMousePos.y - base.m_Rect.height / 2 - cGUIDesktop.ClipRect.y - this.iShiftRect.y;
        // The callback runs before iData is nulled so the end handler still sees the dragged
        // object.
        if ((UnityEngine.Input.touchCount == 0)) {
            if ((null != this.m_EndMouseUp)) {
                this.m_EndMouseUp.Invoke(this.iData);
            }
            this.iData = null;
            base.Hide();
        }
        else {
            base.Show();
            if ((null != this.m_ConMouseDrag)) {
                this.m_ConMouseDrag.Invoke(this.iData);
            }
        }
    }

    [Boo.Lang.DuckTyped()]
    public virtual object GetEquipItem()
    {
        // A payload that the Boo runtime converts to false is reported as null.
        return ((!RuntimeServices.ToBool(this.iData)) ? null : this.iData);
    }

    public virtual void SetObj(object obj)
    {
        if (RuntimeServices.ToBool(obj)) {
            this.iData = obj;
        }
        else {
            this.iData = null;
        }
    }
    
    public virtual void SetEquipItem(cEquipItem pEI, int Tag, UnityEngine.Rect shift)
    {
        string szPath = null;
        int _tag = Tag;
        this.iShiftRect = shift;
        if ((pEI != null)) {
            this.iData = pEI;
            int Icon = pEI.GetItemIcon();
            // An icon of -1 stores the item but leaves the panel unmoved and not shown.
            if ((Icon != -1)) {
                szPath = (("Assets/Resources/Interface/Texture/" + Icon.ToString()));
                base.SetIcon(szPath);
                base.m_Rect.x = (cGUIDesktop.g_LastMousePos.x - base.m_Rect.width / 2) - cGUIDesktop.ClipRect.x - this.iShiftRect.x;
                base.m_Rect.y = (cGUIDesktop.g_LastMousePos.y - base.m_Rect.height / 2) - cGUIDesktop.ClipRect.y - this.iShiftRect.y;
                base.Show();
            }
        }
        else {
            // A null item clears the background and payload but does not hide the panel.
            base.m_GUIStyle.normal.background = ((UnityEngine.Texture2D)null);
            this.iData = null;
        }
    }
}
