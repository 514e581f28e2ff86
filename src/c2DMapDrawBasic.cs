/*
 * Draws a horizontally scrolling 2D map with Unity's immediate-mode GUI: a row of background
 * tiles, then one clickable button per waypoint with its animations and notice widgets. Draw
 * paints the background first and the icons after it, so the icons sit on top. Sizes come from
 * CalcScaling, which fits one tile's height to the screen height. Positions are offsets from the
 * base class start position plus the desktop clip rectangle. UpdateControl and AlignToCenter move
 * that shared start position, and a clicked button records its waypoint index through
 * SetTopHitIndex.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class c2DMapDrawBasic : c2DMapDrawBase
{
    /// <summary>
    /// Shared with c2DMapDrawWorld: its normal and hover backgrounds are overwritten just before
    /// each GUI.Button call, so the style only ever holds the textures of the waypoint being drawn.
    /// </summary>
    public static GUIStyle ms_pGlobalCustomBtn = new GUIStyle();

    public c2DMapDrawBasic(c2DMapSet inMapSet) : base(inMapSet)
    {

    }

    /// <summary>
    /// Ratio that makes one background tile fill the screen height; e.g. a 512-pixel tall tile on a
    /// 768-pixel screen gives 1.5. A zero tile height yields infinity under float division.
    /// </summary>
    protected virtual float CalcScaling()
    {
        return base.GetScreenSize().y / base.GetBackTexSize().y;
    }

    /// <summary>
    /// Unscaled offset of tile (inIndexX, inIndexY) from the map origin, in whole-tile steps; e.g.
    /// with 512x384 tiles, index (2, 0) gives (1024, 0). Callers apply their own scale.
    /// </summary>
    protected virtual Vector2 CalcBGOffsetFromOrig(int inIndexX, int inIndexY)
    {
        return new Vector2((base.GetBackTexSize().x * UnityBuiltins.parseFloat(inIndexX)), (base.GetBackTexSize().y * UnityBuiltins.parseFloat(inIndexY)));
    }

    /// <summary>
    /// Lays the background textures out as a single row: texture i goes in column i, row 0. A null
    /// texture leaves a gap but does not shift later tiles, because each offset comes from i rather
    /// than from a count of tiles drawn.
    /// </summary>
    protected virtual void DrawBackground(float inSkip)
    {
        c2DMapSet mapSet = base.GetMapSet();
        if (null == mapSet)
            return;
        float scaleRate = CalcScaling();
        float realScale = ((cGUIDesktop)main.g_DesktopGame).GetScaleRate() * scaleRate;

        Vector2 v2Start = base.GetStartPos();
        Vector2 v2BackSize = base.GetBackTexSize();

        int i = default(int);
        c2DMapWaypointData btn = null;
        c2DMapWaypointGUI pGUI = null;
        Texture2D pTex = null;
        Vector2 vNow = default(Vector2);
        Rect rcRect = default(Rect);

        btn = mapSet.GetBackground();
        if (null == btn)
            return;

        vNow = new Vector2((float)0, (float)0);
        int len = btn.GetListSize();
        for (i = 0; i < len; i++)
        {
            pTex = btn.GetTexture(i);
            if (null == pTex)
                continue;
            vNow = CalcBGOffsetFromOrig(i, 0);

            pGUI = btn.GetGUI();
            // Example: start x -200, scale 1.5, tile width 512 and clip x 10 put tile 1 at -200 +
            // 768 + 10 = 578, with a width of 768.
            rcRect.x = (v2Start.x + (vNow.x * scaleRate)) + cGUIDesktop.ClipRect.x;
            rcRect.y = (v2Start.y + (vNow.y * scaleRate)) + cGUIDesktop.ClipRect.y;
            rcRect.width = v2BackSize.x * scaleRate;
            rcRect.height = v2BackSize.y * scaleRate;
            GUI.DrawTexture(rcRect, pTex);
        }

    }

    /// <summary>
    /// Draws nothing itself. It positions the playback panel of each of the waypoint's five
    /// animation slots relative to the icon rectangle and skips slots holding -1.
    /// </summary>
    public virtual void DrawAnim(c2DMapWaypointGUI CurGUI, Rect inIconRect, float inScale)
    {
        cMapAnimPlayback.cPlayTask pTask = null;
        Vector2 vCenter = default(Vector2);
        Rect rcBuff = default(Rect);

        vCenter.x = inIconRect.x + (inIconRect.width * 0.5f);
        vCenter.y = inIconRect.y + (inIconRect.height * 0.5f);

        // AnimTable is read at positions 0 to 4, and each position is compared against
        // e2DMapAnimType values, so a slot's position decides which layout it gets. A position
        // matching no case keeps its panel unchanged.
        for (System.Int32 i = 0; i < 5; i++)
        {
            System.Int32 nIndex = CurGUI.AnimTable[i];
            if (nIndex == -1)
                continue;

            // The table value indexes the global animation manager's playback tasks; the returned
            // task's Panel is changed in place.
            pTask = main.g_MapAnimManager.GetPlayBackTask(nIndex);

            switch (i)
            {
                // Same size as the icon but raised by 80% of its height; e.g. a 64-high icon at y
                // 300 gets its panel at y 248.8.
                case (int)e2DMapAnimType.PRE_BATTLE:
                    pTask.Panel.x = inIconRect.x;
                    pTask.Panel.y = inIconRect.y - (inIconRect.height * 0.8f);
                    pTask.Panel.width = inIconRect.width;
                    pTask.Panel.height = inIconRect.height;
                    break;
                case (int)e2DMapAnimType.MIDDLE_RELAY:
                    pTask.Panel.x = inIconRect.x;
                    pTask.Panel.y = inIconRect.y;
                    pTask.Panel.width = inIconRect.width;
                    pTask.Panel.height = inIconRect.height;
                    break;
                case (int)e2DMapAnimType.NOMAL_ICON:
                case (int)e2DMapAnimType.POST_BATTLE:
                    pTask.Panel.x = inIconRect.x;
                    pTask.Panel.y = inIconRect.y;
                    pTask.Panel.width = inIconRect.width;
                    pTask.Panel.height = inIconRect.height;
                    break;

                // Doubled and centred on the icon: a 64x64 icon at (100, 300) has centre (132,
                // 332) and gets a 128x128 panel at (68, 268).
                case (int)e2DMapAnimType.MACH_BATTLE:
                    pTask.Panel.x = vCenter.x - inIconRect.width;
                    pTask.Panel.y = vCenter.y - inIconRect.height;
                    pTask.Panel.width = inIconRect.width * 2;
                    pTask.Panel.height = inIconRect.height * 2;
                    break;
            }
        }

        // Sets the manager's zoom back to 1 on every call, whatever slots were positioned.
        main.g_MapAnimManager.m_fZoomValue = 1f;
    }

    /// <summary>
    /// For each waypoint with a regular texture, this builds the button rectangle, handles the
    /// click and positions the animations. It then lays out the optional name label, flag panel,
    /// plus panel and plus label. Positions and per-waypoint sizes scale by realScale (desktop
    /// scale times CalcScaling), while the global icon size scales by CalcScaling alone.
    /// </summary>
    protected virtual void DrawIcon(float inSkip)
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
        c2DMapWaypointGUI pGUI = null;
        c2DMapWaypointExPropBase pNotice = null;
        Texture2D pTexRelease = null;
        Texture2D pTexHovered = null;
        Texture2D pTexBig = null;
        int nSize = default(int);
        float realScale = ((cGUIDesktop)main.g_DesktopGame).GetScaleRate() * scaleRate;

        int touchCount = 1;
        // The initial 1 is overwritten. The hit test below accepts a click only when Input reports
        // exactly one touch.
        touchCount = Input.touchCount;

        int len = mapSet.GetWaypointCount();
        for (i = 0; i < len; i++)
        {
            btn = mapSet.GetWaypoint(i);
            if (null == btn)
                continue;

            pTexRelease = btn.GetRegularTexture();
            if (null == pTexRelease)
                continue;

            pGUI = btn.GetGUI();
            // Example: start (-200, 0), position (100, 40), realScale 1.5 and clip origin (10, 20)
            // give x = -200 + 150 + 10 = -40 and y = 0 + 60 + 20 = 80.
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

            pTexHovered = btn.GetRegularHover();

            ms_pGlobalCustomBtn.normal.background = pTexRelease;
            ms_pGlobalCustomBtn.hover.background = pTexHovered;

            // The index is stored only while GetTopHitIndex still reports FAILED_HIT, so a hit
            // already stored is never overwritten here.
            if (GUI.Button(rcRect, string.Empty, ms_pGlobalCustomBtn))
            {
                if (c2DMapDrawInterface.FAILED_HIT == base.GetTopHitIndex() && touchCount == 1)
                    base.SetTopHitIndex(i);
            }

            DrawAnim(pGUI, rcRect, scaleRate);

            pNotice = btn.GetExProp();
            if (null == pNotice)
                continue;


            // The name label sits at the icon's left edge, with its top ICON_Y_FIX above the
            // icon's bottom edge.
            if (pNotice.m_labName != null)
            {
                pNotice.m_labName.m_Rect.x = rcRect.x;
                pNotice.m_labName.m_Rect.y = rcRect.y + rcRect.height - ICON_Y_FIX;
                pNotice.m_labName.OnPaint ();
            }

            if (pNotice.m_PanelFlag != null)
            {
                // The flag panel is a 50-unit square scaled by realScale. It sits 10 pixels left
                // of the icon, with its bottom edge level with the name label's top. Example:
                // realScale 1.2 gives a 60-pixel square at icon x - 70.
                pNotice.m_PanelFlag.m_Rect.width = 50 * realScale;
                pNotice.m_PanelFlag.m_Rect.height = 50 * realScale;
                pNotice.m_PanelFlag.m_Rect.x = rcRect.x - pNotice.m_PanelFlag.m_Rect.width - 10;
                pNotice.m_PanelFlag.m_Rect.y = rcRect.y + rcRect.height - pNotice.m_PanelFlag.m_Rect.height - ICON_Y_FIX;
                pNotice.m_PanelFlag.OnPaint ();
            }

            if (pNotice.m_PanelPlus != null)
            {
                // The plus panel takes the flag panel's x and stacks directly above it, so it
                // depends on the flag panel's rectangle having been set just above.
                pNotice.m_PanelPlus.m_Rect.width = 50 * realScale;
                pNotice.m_PanelPlus.m_Rect.height = 50 * realScale;
                pNotice.m_PanelPlus.m_Rect.x = pNotice.m_PanelFlag.m_Rect.x;
                pNotice.m_PanelPlus.m_Rect.y = pNotice.m_PanelFlag.m_Rect.y - pNotice.m_PanelPlus.m_Rect.height;
                pNotice.m_PanelPlus.OnPaint();
            }

            if (pNotice.m_labPlus != null)
            {
                // The plus label starts half the plus panel's width to the right of the shared x,
                // and 5 pixels below the plus panel's top.
                pNotice.m_labPlus.m_Rect.x = pNotice.m_PanelFlag.m_Rect.x + (pNotice.m_PanelPlus.m_Rect.width / 2);
                pNotice.m_labPlus.m_Rect.y = pNotice.m_PanelPlus.m_Rect.y + 5;
                pNotice.m_labPlus.OnPaint();
            }

        }

    }

    /// <summary>
    /// Scrolls horizontally only. The raw x offset is scaled, then clamped so the start x stays
    /// between the leftmost value that still fills the screen and 0. The vertical offset is
    /// dropped, and the offset actually applied is returned.
    /// </summary>
    public override Vector2 UpdateControl(Vector2 inPage, Vector2 inRawOffset, float inScale)
    {
        Vector2 vStart = base.GetStartPos();
        Vector2 vBackSize = base.GetBackTexSize();
        Vector2 vScreenSize = base.GetScreenSize();
        float scaleRate = CalcScaling();

        // This is the most negative allowed start x: minus (total scaled map width - screen
        // width). E.g. 3 pages of 512-wide tiles at scale 1.5 on a 1024 screen give -(2304 - 1024)
        // = -1280. A map narrower than the screen gives a positive value, which is clamped to 0.
        float nLastStartX = -((vBackSize.x * (inPage.x * scaleRate)) - vScreenSize.x);
        if (nLastStartX > 0)
            nLastStartX = 0;

        Vector2 vRealOffset = new Vector2(inRawOffset.x * scaleRate, (float)0);
        // Example: at start -1200, a scaled offset of -200 would reach -1400, so the offset
        // becomes -1280 - (-1200) = -80.
        if (nLastStartX > vStart.x + vRealOffset.x)
            vRealOffset.x = nLastStartX - vStart.x;

        // Clamp on the right side: start -50 with offset +100 becomes offset +50 and lands exactly
        // on 0. When the map is narrower than the screen, both limits are 0, so the start always
        // ends at 0.
        if (0 < vStart.x + vRealOffset.x)
            vRealOffset.x = 0 - vStart.x;

        base.MoveStartPos(vRealOffset);
        return vRealOffset;
    }

    /// <summary>
    /// The background goes first so that buttons, labels and panels paint over it.
    /// </summary>
    public override void Draw(float inSkip)
    {
        DrawBackground(inSkip);
        DrawIcon(inSkip);
    }

    /// <summary>
    /// Centres the whole scaled map of inPage tiles on the screen by setting the start to minus
    /// half the overflow. E.g. a total width of 2304 on a 1024 screen gives x -640. A map smaller
    /// than the screen gets a positive start.
    /// </summary>
    public override void AlignToCenter(Vector2 inPage)
    {
        Vector2 v2BackSize = base.GetBackTexSize();
        Vector2 vScreenSize = base.GetScreenSize();
        float scaleRate = CalcScaling();
        float nTotalWidth = v2BackSize.x * inPage.x * scaleRate;
        float nTotalHeight = v2BackSize.y * inPage.y * scaleRate;
        Vector2 vOffset = default(Vector2);
        vOffset.x = -((nTotalWidth - vScreenSize.x) / 2);
        vOffset.y = -((nTotalHeight - vScreenSize.y) / 2);
        base.SetStartPos(vOffset);
    }
}
