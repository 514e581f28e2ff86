/*
 * Draws the world map with its own zoom. Background tiles form a grid of MapPage pages, and each
 * waypoint is placed at its position times the page count; both are multiplied by m_fZoomValue
 * instead of the screen-fit ratio. UpdateControl changes the zoom by inScale within the desktop
 * limits, shifts the centre by the raw offset, clamps it against the map edges and sets the start
 * position both draw passes read. Static kingdom tables, filled by LoadKingdomSymbol and
 * LoadKingdomHover, supply textures for some castle waypoints.
 */
using UnityEngine;

[System.Serializable]
public class c2DMapDrawWorld : c2DMapDrawBasic
{
    [System.Serializable]
    public enum eKingdomIcon : int
    { TYPE00 = 0, TYPE01, TYPE02, TYPE03, COUNT };

    [System.Serializable]
    public class cSymbol
    {
        public Texture2D pIcon;
    };

    private static Vector2 vDiffXY = new Vector2(0, 0);	// 차이
    private static GUIStyle ms_pRegionWaypointBtn = new GUIStyle();
    private static GUIStyle ms_pWorldWaypointBtn = new GUIStyle();
    /// <summary>
    /// Indexed 0 to 3 by kingdom value. A null slot or texture hides a kingdom waypoint; it does
    /// not fall back to the regular texture.
    /// </summary>
    private static cSymbol[] ms_ppSymbolList = new cSymbol[(int)eKingdomIcon.COUNT];
    private static cSymbol[] ms_ppHoverList = new cSymbol[(int)eKingdomIcon.COUNT];

    public c2DMapDrawWorld(c2DMapSet inMapSet) : base(inMapSet)
    {

    }

    /// <summary>
    /// Accepts 0 to 3.
    /// </summary>
    public static bool CheckKingdomSymbolIndex(int i)
    {
        return i >= 0 && i < (int)eKingdomIcon.COUNT;
    }

    /// <summary>
    /// Same load-once rules as c2DMapDrawRegion's loader, but these tables are separate statics, so
    /// each drawer's tables must be loaded on their own.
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
    /// Draws the tile grid row by row, using texture index row × MapPage.x + column; e.g. with 4
    /// pages across, row 1, column 2 uses texture 6. No clip-rectangle offset is added here.
    /// </summary>
    protected override void DrawBackground(float inSkip)
    {
        c2DMapSet mapSet = base.GetMapSet();
        if (null == mapSet)
            return;
        // Scale comes from the zoom state that UpdateControl maintains, not from the screen
        // height.
        float scaleRate = m_fZoomValue + 0f;
        Rect rcRect = default(Rect);
        Vector2 v2Start = base.GetStartPos();
        Vector2 v2Center = base.GetCenterPos();
        Vector2 v2BackSize = base.GetBackTexSize();
        Vector2 vScreenSize = base.GetScreenSize();
        c2DMapSet.cDrawParam param = new c2DMapSet.cDrawParam();
        // MapPage is filled from the map's base area; its x and y are the column and row counts of
        // the grid.
        c2DMapKOGD.QueryDrawParam(mapSet.GetMapBaseArea(), param);
        int i = default(int);
        int j = default(int);
        c2DMapWaypointData btn = null;
        c2DMapWaypointGUI pGUI = null;
        Texture2D pTex = null;
        Vector2 vNow = default(Vector2);

        btn = mapSet.GetBackground();
        if (null == btn)
            return;

        vNow = new Vector2((float)0, (float)0);
        int len = btn.GetListSize();
        // If the background holds fewer textures than columns × rows, nothing is drawn at all
        // rather than a partial grid.
        if (len < param.MapPage.x * param.MapPage.y)
            return;

        for (j = 0; j < param.MapPage.y; j++)
        {
            for (i = 0; i < param.MapPage.x; i++)
            {
                pTex = btn.GetTexture((int)(j * param.MapPage.x + i));
                if (null == pTex)
                    continue;
                vNow = CalcBGOffsetFromOrig(i, j);

                rcRect.x = v2Start.x + (vNow.x * scaleRate);
                rcRect.y = v2Start.y + (vNow.y * scaleRate);
                rcRect.width = v2BackSize.x * scaleRate;
                rcRect.height = v2BackSize.y * scaleRate;
                GUI.DrawTexture(rcRect, pTex);
            }
        }
    }

    /// <summary>
    /// Only waypoints with extra properties and m_bShowCastle set are drawn. If GetInt(7) is
    /// positive and the index is at most 25, the kingdom tables keyed by GetInt(1) supply the
    /// textures. Every other waypoint uses its regular texture and hover.
    /// </summary>
    protected override void DrawIcon(float inSkip)
    {
        c2DMapSet mapSet = base.GetMapSet();
        if (null == mapSet)
            return;
        float scaleRate = m_fZoomValue + 0f;
        Vector2 v2Start = base.GetStartPos();
        Vector2 gi = base.GetGlobalIconSize();
        bool bGi = base.IsUsingGlobalIconSize();
        c2DMapSet.cDrawParam param = new c2DMapSet.cDrawParam();
        c2DMapKOGD.QueryDrawParam(mapSet.GetMapBaseArea(), param);
        Rect rcRect = default(Rect);
        int i = default(int);
        c2DMapWaypointData btn = null;
        c2DMapWaypointExPropBase ex = null;
        c2DMapWaypointGUI pGUI = null;
        Texture2D pTexRelease = null;
        Texture2D pTexHovered = null;
        Texture2D pTexCurrent = null;
        int nSize = default(int);

        // Unlike the base class, realScale here is only the desktop scale; zoom is applied
        // separately through scaleRate.
        float realScale = ((cGUIDesktop)main.g_DesktopGame).GetScaleRate();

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

            if (!ex.m_bShowCastle)
                continue;

            int nKingdom = ex.GetInt(7);
            if (nKingdom > 0)
            {
                if (i <= 25)
                {
                    int nValue = ex.GetInt(1);
                    if (c2DMapWaypointExPropCastle.FAILED_INT_VALUE == nValue)
                        continue;


                    int nValueForFindIcon = 0;
                    if ( nValue == ( int ) c2DMapDrawWorld.eKingdomIcon.TYPE00 )
                    {
                        nValueForFindIcon = 0;
                    }
                    else if ( nValue == ( int ) c2DMapDrawWorld.eKingdomIcon.TYPE01 )
                    {
                        nValueForFindIcon = 1;
                    }
                    else if ( nValue == ( int ) c2DMapDrawWorld.eKingdomIcon.TYPE02 )
                    {
                        nValueForFindIcon = 2;
                    }
                    else if ( nValue == ( int ) c2DMapDrawWorld.eKingdomIcon.TYPE03 )
                    {
                        nValueForFindIcon = 3;
                    }
                    else
                    {
                        // Kingdom values outside TYPE00 to TYPE03 hide the waypoint.
                        continue;
                    }

                    if ( null == ms_ppSymbolList [ nValueForFindIcon ] )
                    {
                        continue;
                    }

                    pTexRelease = ms_ppSymbolList [ nValueForFindIcon ].pIcon;
                    if ( ( Texture2D ) null == pTexRelease )
                        continue;

                    if ( null == ms_ppHoverList [ nValueForFindIcon ] )
                    {
                        continue;
                    }

                    pTexHovered = ms_ppHoverList [ nValueForFindIcon ].pIcon;
                    if ( ( Texture2D ) null == pTexHovered )
                        continue;
                }
                else
                {
                    pTexRelease = btn.GetRegularTexture();
                    if ((Texture2D)null == pTexRelease)
                        continue;

                    // A null regular hover is accepted; only the normal texture is required.
                    pTexHovered = btn.GetRegularHover();
                }
            }
            else
            {
                pTexRelease = btn.GetRegularTexture();
                if ((Texture2D)null == pTexRelease)
                    continue;

                pTexHovered = btn.GetRegularHover();
            }



            pGUI = btn.GetGUI();
            // Position = start + stored position × page count × zoom × desktop scale, with no clip
            // offset. E.g. start x -300, position 120, 4 pages, zoom 2 and scale 1 give -300 + 960
            // = 660.
            rcRect.x = v2Start.x + (pGUI.Pos.x * param.MapPage.x * scaleRate) * realScale;
            rcRect.y = v2Start.y + (pGUI.Pos.y * param.MapPage.y * scaleRate) * realScale;
            if (bGi)
            {
                // Icon sizes scale by zoom only, not by the desktop scale.
                rcRect.width = gi.x * scaleRate;
                rcRect.height = gi.y * scaleRate;
            }
            else
            {
                rcRect.width = pGUI.Size.x * scaleRate;
                rcRect.height = pGUI.Size.y * scaleRate;
            }

            ms_pGlobalCustomBtn.normal.background = pTexRelease;
            ms_pGlobalCustomBtn.hover.background = pTexHovered;

            if (GUI.Button(rcRect, string.Empty, ms_pGlobalCustomBtn))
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

            if (ex.m_PanelFlag != null)
            {
                // The flag panel is a square whose side is the name label's height times the
                // desktop scale. It sits 10 × zoom pixels left of the icon, with its bottom level
                // with the label's top.
                ex.m_PanelFlag.m_Rect.width = ex.m_labName.m_Rect.height * realScale;
                ex.m_PanelFlag.m_Rect.height = ex.m_labName.m_Rect.height * realScale;
                ex.m_PanelFlag.m_Rect.x = rcRect.x - ex.m_PanelFlag.m_Rect.width - (10 * scaleRate);
                ex.m_PanelFlag.m_Rect.y = rcRect.y + rcRect.height - ex.m_PanelFlag.m_Rect.height - ICON_Y_FIX;
                ex.m_PanelFlag.OnPaint ();
            }
        }

    }

    /// <summary>
    /// Applies zoom and pan in one step and returns VertexOne, whose negation becomes the new start
    /// position.
    /// </summary>
    public override Vector2 UpdateControl(Vector2 inPage, Vector2 inRawOffset, float inScale)
    {
        Vector2 vStart = new Vector2();
        Vector2 vCenter = new Vector2();
        //--------------------------- 기본 세팅 작업 시작
        Rect mapDrawRegion = cGUIDesktop.ClipRect;
        vCenter = base.GetCenterPos();
        Vector2 v2BackSize = base.GetBackTexSize();
        Vector2 vScreenSize = base.GetScreenSize();
        Vector2 vHalfScreen = vScreenSize * 0.5f;
        float nBeforeZoom = m_fZoomValue;
        float nAfterZoom = m_fZoomValue;
        float nDiffZoom = nAfterZoom - nBeforeZoom;
        //--------------------------- 기본 세팅 작업 끝

        Vector2 VertexOne;
        Vector2 VertexTwo;
        Vector2 vOffset;

        // Zoom accumulates inScale and is clamped to the desktop's min and max; e.g. zoom 1.9 plus
        // 0.3 with a max of 2 ends at 2.
        m_fZoomValue += inScale;
        if (m_fZoomValue > cGUIDesktop.m_fMaxZoom)
            m_fZoomValue = cGUIDesktop.m_fMaxZoom;
        if (m_fZoomValue < cGUIDesktop.m_fMinZoom)
            m_fZoomValue = cGUIDesktop.m_fMinZoom;
        nAfterZoom = m_fZoomValue;
        nDiffZoom = nAfterZoom - nBeforeZoom;

        // From here on, v2BackSize is the whole zoomed map size, tile size × pages × zoom; e.g.
        // 512 × 4 × 2 = 4096 wide.
        v2BackSize.x = v2BackSize.x * inPage.x * nAfterZoom;
        v2BackSize.y = v2BackSize.y * inPage.y * nAfterZoom;

        vOffset = new Vector2(inRawOffset.x, inRawOffset.y);
        // The raw offset is subtracted unscaled, so an offset of +10 moves the stored centre by
        // -10.
        vCenter -= vOffset;

        // Example: centre (600, 400), zoom 1 and a 1024x768 screen give VertexTwo (1200, 800) and
        // VertexOne (688, 416).
        VertexTwo = vCenter * 2 * nAfterZoom;
        VertexOne = VertexTwo - vHalfScreen;
        // Only VertexTwo is shifted by the clip origin plus half the clip size, and the right and
        // bottom checks compare it against the zoomed map size.
        VertexTwo.x = VertexTwo.x + cGUIDesktop.ClipRect.x + cGUIDesktop.ClipRect.width * 0.5f;
        VertexTwo.y = VertexTwo.y + cGUIDesktop.ClipRect.y + cGUIDesktop.ClipRect.height * 0.5f;

        //left
        if (VertexOne.x < -cGUIDesktop.g_MapMinRect.x)
            vCenter.x -= (VertexOne.x * nAfterZoom);
        //top
        if (VertexOne.y < -cGUIDesktop.g_MapMinRect.y)
            vCenter.y -= (VertexOne.y * nAfterZoom);
        //right
        if (VertexTwo.x > v2BackSize.x)
            vCenter.x += (v2BackSize.x - VertexTwo.x);
        //bottom
        if (VertexTwo.y > v2BackSize.y)
            vCenter.y += (v2BackSize.y - VertexTwo.y);

        // The clamped centre is stored for the next call. The start becomes -VertexOne, which was
        // computed before the edge checks, so those checks change only the stored centre; e.g.
        // VertexOne (688, 416) gives start (-688, -416).
        base.SetCenterPos(vCenter);
        base.SetStartPos(-VertexOne);
        return VertexOne;
    }


}
