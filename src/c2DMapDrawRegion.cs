/*
 * Draws kingdom-area maps. It keeps c2DMapDrawBasic's background row, scrolling and centring, but
 * replaces icon drawing: a waypoint is shown only when its extra properties give one of four
 * kingdom values and a non-empty name. Icon and hover textures come from two static tables, shared
 * by every instance and filled by LoadKingdomSymbol and LoadKingdomHover. Those loaders must run
 * before any icon can appear. Each waypoint shown becomes a button with the kingdom textures,
 * followed by its animations, name label and flag panel.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class c2DMapDrawRegion : c2DMapDrawBasic
{
    [System.Serializable]
    public enum eKingdomSymbolIcon : int
    { TYPE00 = 0, TYPE01, TYPE02, TYPE03, COUNT };

    [System.Serializable]
    public class cSymbol
    {
        public Texture2D pIcon;
    };

    private static GUIStyle ms_pRegionWaypointBtn = new GUIStyle();
    /// <summary>
    /// Indexed by kingdom value 0 to 3. Slots stay null until loaded, and DrawIcon skips any
    /// waypoint whose slot or texture is missing.
    /// </summary>
    private static cSymbol[] ms_ppSymbolList = new cSymbol[(int)eKingdomSymbolIcon.COUNT];
    private static cSymbol[] ms_ppHoverList = new cSymbol[(int)eKingdomSymbolIcon.COUNT];

    public c2DMapDrawRegion(c2DMapSet inMapSet) : base(inMapSet)
    {

    }

    /// <summary>
    /// Accepts 0 to 3; COUNT itself (4) is out of range.
    /// </summary>
    public static bool CheckKingdomSymbolIndex(int i)
    {
        return i >= 0 && i < (int)eKingdomSymbolIcon.COUNT;
    }

    /// <summary>
    /// Loads at most once per slot: once a texture is present, later calls are ignored even with
    /// another path. Path and name are joined with no separator. A failed load leaves pIcon null,
    /// so the next call tries again.
    /// </summary>
    public static void LoadKingdomSymbol(int inIndex, string inPath, string inName)
    {
        if (null == (System.Object)ms_ppSymbolList)
            return;
        if (!CheckKingdomSymbolIndex(inIndex))
            return;
        if (null == ms_ppSymbolList[inIndex])
            ms_ppSymbolList[inIndex] = new cSymbol();
        if ((Texture2D)null != ms_ppSymbolList[inIndex].pIcon)
            return;

        ms_ppSymbolList[inIndex].pIcon = (Resources.Load(inPath + inName, typeof(Texture2D))) as Texture2D;
    }

    /// <summary>
    /// Same rules as LoadKingdomSymbol, applied to the hover table.
    /// </summary>
    public static void LoadKingdomHover(int inIndex, string inPath, string inName)
    {
        if (null == (System.Object)ms_ppHoverList)
            return;
        if (!CheckKingdomSymbolIndex(inIndex))
            return;
        if (null == ms_ppHoverList[inIndex])
            ms_ppHoverList[inIndex] = new cSymbol();
        if ((Texture2D)null != ms_ppHoverList[inIndex].pIcon)
            return;

        ms_ppHoverList[inIndex].pIcon = (Resources.Load(inPath + inName, typeof(Texture2D))) as Texture2D;
    }

    /// <summary>
    /// Regular waypoint textures are never used here. Every filter below skips the waypoint
    /// entirely, so it gets no button, animation or label.
    /// </summary>
    protected override void DrawIcon(float inSkip)
    {
        c2DMapSet mapSet = base.GetMapSet();
        if (null == mapSet)
            return;
        float scaleRate = CalcScaling();
        Vector2 v2Start = base.GetStartPos();
        Vector2 gi = base.GetGlobalIconSize();
        bool bGi = base.IsUsingGlobalIconSize();

        Rect rcRect = default(Rect);
        int i = default(int);
        c2DMapWaypointData btn = null;
        c2DMapWaypointExPropBase ex = null;
        c2DMapWaypointGUI pGUI = null;
        Texture2D pTexRelease = null;
        Texture2D pTexHovered = null;
        Texture2D pTexBig = null;
        int nSize = default(int);
        float realScale = ((cGUIDesktop)main.g_DesktopGame).GetScaleRate() * scaleRate;

        int touchCount = 1;
        touchCount = Input.touchCount;

        int len = mapSet.GetWaypointCount();
        for (i = 0; i < len; i++)
        {
            btn = mapSet.GetWaypoint(i);
            if (null == btn)
                continue;

            ex = btn.GetExProp();
            if (null == ex)
                continue;

            // The value is matched against c2DMapDrawWorld.eKingdomIcon. FAILED_INT_VALUE, or
            // anything outside TYPE00 to TYPE03, hides the waypoint.
            int nKingdom = ex.GetInt(1);
            if (c2DMapWaypointExPropCastle.FAILED_INT_VALUE == nKingdom)
                continue;

            if ( null == ex.m_labName )
                continue;

            // A waypoint with an empty caption is skipped even when its kingdom value is valid.
            if ( ex.m_labName.m_strCaption.Length < 1 )
                continue;

            // Since the enum values are 0 to 3, this maps a kingdom value to the same slot number;
            // e.g. TYPE02 selects slot 2.
            int nValueForFindIcon = 0;
            if ( nKingdom == ( int ) c2DMapDrawWorld.eKingdomIcon.TYPE00 )
            {
                nValueForFindIcon = 0;
            }
            else if ( nKingdom == ( int ) c2DMapDrawWorld.eKingdomIcon.TYPE01 )
            {
                nValueForFindIcon = 1;
            }
            else if ( nKingdom == ( int ) c2DMapDrawWorld.eKingdomIcon.TYPE02 )
            {
                nValueForFindIcon = 2;
            }
            else if ( nKingdom == ( int ) c2DMapDrawWorld.eKingdomIcon.TYPE03 )
            {
                nValueForFindIcon = 3;
            }
            else
            {
                continue;
            }

            if ( null == ms_ppSymbolList [ nValueForFindIcon ] )
            {
                continue;
            }

            pTexRelease = ms_ppSymbolList [ nValueForFindIcon ].pIcon;
            if ((Texture2D) null == pTexRelease)
                continue;

            // A hover texture is required too, so a kingdom with only its symbol loaded stays
            // hidden.
            if ( null == ms_ppHoverList [ nValueForFindIcon ] )
            {
                continue;
            }

            pTexHovered = ms_ppHoverList [ nValueForFindIcon ].pIcon;
            if ( ( Texture2D ) null == pTexHovered )
                continue;

            pGUI = btn.GetGUI();
            // Same placement as the base class: scaled waypoint position plus the start and clip
            // offsets.
            rcRect.x = v2Start.x + (pGUI.Pos.x * realScale) + cGUIDesktop.ClipRect.x;
            rcRect.y = v2Start.y + (pGUI.Pos.y * realScale) + cGUIDesktop.ClipRect.y;
            if (bGi)
            {
                rcRect.width = gi.x * scaleRate;
                rcRect.height = gi.y * scaleRate;
            }
            else
            {
                rcRect.width = pGUI.Size.x * realScale;
                rcRect.height = pGUI.Size.y * realScale;
            }

            ms_pRegionWaypointBtn.normal.background = pTexRelease;
            ms_pRegionWaypointBtn.hover.background = pTexHovered;

            if (GUI.Button(rcRect, string.Empty, ms_pRegionWaypointBtn))
            {
                if (c2DMapDrawInterface.FAILED_HIT == base.GetTopHitIndex() && touchCount == 1)
                    base.SetTopHitIndex(i);
            }

            DrawAnim(pGUI, rcRect, scaleRate);

            if (ex.m_labName != null)
            {
                ex.m_labName.m_Rect.x = rcRect.x;
                ex.m_labName.m_Rect.y = rcRect.y + rcRect.height - ICON_Y_FIX;
                ex.m_labName.OnPaint ();
            }

            // The flag panel uses the base layout. No plus panel or plus label is drawn here.
            if (ex.m_PanelFlag != null)
            {
                ex.m_PanelFlag.m_Rect.width = 50 * realScale;
                ex.m_PanelFlag.m_Rect.height = 50 * realScale;
                ex.m_PanelFlag.m_Rect.x = rcRect.x - ex.m_PanelFlag.m_Rect.width - 10;
                ex.m_PanelFlag.m_Rect.y = rcRect.y + rcRect.height - ex.m_PanelFlag.m_Rect.height - ICON_Y_FIX;
                ex.m_PanelFlag.OnPaint ();
            }
        }

    }
}
