/*
 * Hosts the scene's GUI forms on one MonoBehaviour. It scales a 960x640 layout to the screen,
 * routes single-touch input to the control under the finger, and paints the forms in list order.
 * Each Update hit-tests through CheckForm, then fires down, long-down, move, enter/exit, up and
 * click callbacks. Raise-to-front requests are queued and applied by SortToFront at the end of
 * OnGUI; since the last entry of m_Forms is painted last and hit-tested first, list order is
 * z-order. Focus state sits in static fields shared with the controls, and a visible
 * cFormNoobScript form can filter or redirect clicks before normal handling.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class cGUIDesktop : MonoBehaviour
{
     [System.NonSerialized]
     public static cGUIStuff g_MouseCursor;
     /// <summary>
     /// Control under the touch this frame; callers set it to null before each CheckForm, and
     /// EndTouch clears it when the touch ends.
     /// </summary>
     [System.NonSerialized]
     public static cGUIBase g_Focus;
     /// <summary>
     /// Set only when a touch begins or stays on an eGUIEdit control, and cleared when it begins or
     /// stays on any other control; it receives key presses ahead of g_Focus.
     /// </summary>
     [System.NonSerialized]
     public static cGUIBase g_EditFocus;
     [System.NonSerialized]
     public static cGUIBase g_LastFocus;
     /// <summary>
     /// Control that received OnMouseDown; a release counts as a click only if it happens over this
     /// same control.
     /// </summary>
     [System.NonSerialized]
     public static cGUIBase g_LastDownFocus;
     [System.NonSerialized]
     public static cGUIBase g_NoobFocus;
     [System.NonSerialized]
     public static cGUIBase g_GGpanelFocus;
     /// <summary>
     /// Reset on the first frame of a touch; if a hit test sets it, the press position is kept so
     /// the release can report a slide vector.
     /// </summary>
     [System.NonSerialized]
     public static cGUIBase g_FormFocus;
     /// <summary>
     /// Seconds the press has stayed on g_LastDownFocus, measured as Time.deltaTime divided by
     /// Time.timeScale so a slowed game clock does not stretch it.
     /// </summary>
     [System.NonSerialized]
     public static float g_MouseDownTime;
     [System.NonSerialized]
     public static Dictionary<string, Color> g_GUIColor;
     [System.NonSerialized]
     public static List<c3DBoardLayout> g_UI3DBoard;
     [System.NonSerialized]
     public static Vector2 g_LastMousePos = Vector2.zero;
     [System.NonSerialized]
     public static Vector2 g_MousePosDelta = Vector2.zero;
     [System.NonSerialized]
     public static Vector2 g_LastDownMousePos = Vector2.zero;
     protected bool m_bEditMode = false;
     private bool m_bShow = true;
     /// <summary>
     /// Draw and hit-test order: index 0 is painted first (bottom), the last entry is painted last
     /// and tested first.
     /// </summary>
     private System.Collections.Generic.List<cGUIBase> m_Forms = new System.Collections.Generic.List<cGUIBase>();
     /// <summary>
     /// Forms registered without an instance; GetForm(Type) creates one on first request and
     /// removes its entry.
     /// </summary>
     private System.Collections.Generic.List<cSaveForm> m_SaveForms = new System.Collections.Generic.List<cSaveForm>();
     /// <summary>
     /// Forms waiting to be moved to the end of m_Forms; filled by SetToFront during input and
     /// emptied by SortToFront.
     /// </summary>
     private System.Collections.Generic.List<cGUIBase> m_SortList = new System.Collections.Generic.List<cGUIBase>();
     /// <summary>
     /// While set, CheckForm tests only this form; it drops itself as soon as the form is no longer
     /// visible.
     /// </summary>
     private cGUIBase m_ModalFocus;
     private bool m_bLockButton;
     private bool m_bLockMask;
     /// <summary>
     /// 0 when no single touch is active, 1 once a touch has been seen; EndTouch fires up/click
     /// only from state 1.
     /// </summary>
     private int m_TouchType = 0;
     /// <summary>
     /// Design resolution of the layout; Start scales it to fit the screen.
     /// </summary>
     private float baseW = 960f;
     private float baseH = 640f;
     /// <summary>
     /// Letterboxed area the 960x640 layout occupies on screen, centred on both axes.
     /// </summary>
     [System.NonSerialized]
     public static Rect ClipRect;
     [System.NonSerialized]
     public static Rect g_MapMinRect;
     public float m_ScreenWidth;
     public float m_ScreenHeight;
     private Vector2 m_Scale = Vector2.one;
     /// <summary>
     /// Smaller of the two axis scales, so the whole layout fits the screen without stretching.
     /// </summary>
     private float m_ScaleRate = 1.0f;
     [System.NonSerialized]
     public static bool m_ScaleMode;
     private bool bInitScroll = false;
     private Texture bBackGround;
     [System.NonSerialized]
     public static float m_fMaxZoom = 0.53f;
     [System.NonSerialized]
     public static float m_fMinZoom = 0.24f;
    public bool m_bEnabled = true;
    /// <summary>
    /// Nonzero while a fade is running; touch input is skipped in Update and OnGUI fades the
    /// overlay out over m_fFadeLimit seconds.
    /// </summary>
    public int m_iFadeEffect = 0;
    public float m_fFadeTime = 0.0f;
    public float m_fFadeLimit = 5.0f;
    public Texture2D m_tFadeTexture;
    public virtual void FadeIn() {
        m_iFadeEffect = 1; 
    }
    public virtual Vector2 GetScale() {
        return m_Scale; 
    }
    /// <summary>
    /// The 3D board list is created anew after OnInit on every Awake, and the colour table must
    /// exist before OnInit runs.
    /// </summary>
    public virtual void Awake() {
        InitFontColor(); 
        OnInit();
        g_UI3DBoard = new System.Collections.Generic.List<c3DBoardLayout>();
    }
    public virtual void OnInit() {
    }
    public virtual void OnHotControl() {
    }
    public virtual void OnSceneMouseEvent() {
    }
    public virtual void OnSceneKeyboardEvent() {
        // Key presses go to the edit field first; g_Focus gets them only when there is no edit
        // focus or it has no key handler.
        if (Event.current.isKey && Event.current.type==EventType.keyDown)
        {
            if (g_EditFocus!=null && g_EditFocus.m_OnKeyDown!=null)
                g_EditFocus.m_OnKeyDown(g_EditFocus, Event.current.keyCode);
            else
                if (g_Focus!=null && g_Focus.m_OnKeyDown!=null)
                    g_Focus.m_OnKeyDown(g_Focus, Event.current.keyCode);
        }
    }
    public virtual void CalcSize(cGUIBase obj) {
        obj.CalcSize(m_Scale, m_ScaleRate);
    }
    public virtual void CalcChildSize(cGUIBase obj) {
        obj.CalcChildSize(m_Scale, m_ScaleRate);
    }
    public virtual void OnResize() {
        // Recomputes every form's rectangles from the current scale before letting it lay out its
        // children.
        for (int i=0; i<m_Forms.Count; i++) {
            cGUIBase com=m_Forms[i] as cGUIBase;
            CalcSize(com);
            com.OnResize(); 
        }
    }
    public virtual void Start() {
        float laodscreenWidth;
        laodscreenWidth=0;
        float laodscreenHeight;
        laodscreenHeight=0;
        float ratefloat;
        ratefloat=0;
        // The main camera's pixel size is preferred so a camera drawing to part of the screen is
        // measured correctly.
        if (null!=Camera.main)
        {
          laodscreenWidth=Camera.main.pixelWidth;
          laodscreenHeight=Camera.main.pixelHeight;
        }
        else
        {
          laodscreenWidth=Screen.width;
          laodscreenHeight=Screen.height;
        }
        m_ScreenWidth=laodscreenWidth;
        m_ScreenHeight=laodscreenHeight;
        // A portrait screen is handled as landscape: the base sides are swapped for the scale, and
        // the stored screen width and height are swapped too.
        if (laodscreenWidth<laodscreenHeight)
        {
            m_Scale = new Vector2( laodscreenWidth/baseH, laodscreenHeight/baseW);
            m_ScreenWidth=laodscreenHeight;
            m_ScreenHeight=laodscreenWidth;
        }
        else
            m_Scale = new Vector2( laodscreenWidth/baseW, laodscreenHeight/baseH);
        // Example: 1920x1080 gives m_Scale (2, 1.6875) and a rate of 1.6875, so ClipRect is (150,
        // 0, 1620, 1080); a 1080x1920 screen gives the same rect after the swap.
        m_ScaleRate = Mathf.Min(m_Scale.x, m_Scale.y);
        ratefloat = Mathf.Max(m_Scale.x, m_Scale.y);
        ClipRect.x = (m_ScreenWidth - baseW*m_ScaleRate)/2 ;
        ClipRect.width = baseW*m_ScaleRate;
        ClipRect.y = (m_ScreenHeight - baseH*m_ScaleRate)/2 ;
        ClipRect.height = baseH*m_ScaleRate;
        cGUIBase.InitFont(m_ScaleRate);
        // In scale mode the GUI matrix applies the scale when painting, so forms keep base-size
        // rects; otherwise every rect is resized here.
        if (!m_ScaleMode) {
            OnResize();
        }
        // The top bar's height moves the map area's y down, while its height stays the clip
        // height.
        g_MapMinRect = ClipRect;
        cGUIForm form = GetForm(typeof(cFormMainTop));
        if (form != null) g_MapMinRect.y += (form as cFormMainTop).m_PanBoard.m_Rect.height;
    }
    public virtual void InitFontColor() {
        if (g_GUIColor == null) g_GUIColor = new Dictionary<string,Color>();
        // Reads colours for consecutive string-table IDs starting here until the R column returns
        // "Null"; each 0-255 value is divided by 255, so R "255", G "128", B "0" gives (1, 0.502,
        // 0), keyed by the ID string.
        int i=90701001;
        while (true) {
            string ID=i.ToString();
            string s=main.g_StringTable.GetString(ID, "R");
            if (s!="Null")
            {
                float r= float.Parse(s)/255.0f;
                float g=float.Parse(main.g_StringTable.GetString(ID, "G"))/255.0f;
                float b= float.Parse(main.g_StringTable.GetString(ID, "B"))/255.0f;
                Color c = new Color(r,g,b);
                g_GUIColor.Add(ID, c);
                i++;
            }
            else
                break;        
        }
    }
    public virtual void Update() {
        if (!m_bEnabled) return;
        // Touch input runs only while the desktop is shown, not locked and not fading.
        if (m_bShow && !m_bLockButton && m_iFadeEffect==0) CallOnTouch();
        // 3D boards update only during battle, while every form updates each frame whatever its
        // visibility.
        if (main.g_PlayerProp!=null && main.g_PlayerProp.m_bBattling)
        {
           foreach (c3DBoardLayout board in g_UI3DBoard) board.OnUpdate();
        }
        for (int i=0; i<m_Forms.Count; i++) (m_Forms[i] as cGUIBase).OnUpdate();
    }
    public virtual void OnCursorPaint() {
        if (g_MouseCursor==null) return;
        Vector2 vTmp = GetCursorPos();
        // Drawn at the raw screen position, after OnGUI has restored the unscaled matrix.
        g_MouseCursor.Draw((int)vTmp.x, (int)vTmp.y);
    }
    public virtual bool IsAnyKey() {
        return (Input.anyKey);
    }
    public virtual Vector2 GetCursorPos() {
        Vector2 mpos = Vector2.zero;
        // Only a single touch yields a position; zero, or two or more touches, give Vector2.zero.
        // The y axis is flipped because touch y grows upward while GUI y grows downward.
        if (Input.touchCount==1) {
            mpos = Input.GetTouch(0).position;
            mpos.y = Screen.height - mpos.y;
            }
        return mpos;
    }
    public virtual Vector2 GetFixedPos(Vector2 pt) {
        Vector2 ret = new Vector2(pt.x, pt.y);
        // In scale mode a screen point is moved into base coordinates: with ClipRect.x 150 and
        // rate 1.6875, screen x 318 becomes (318-150)/1.6875 = 99.6.
        if (m_ScaleMode) ret = new Vector2( (ret.x - ClipRect.x)/m_ScaleRate, (ret.y - ClipRect.y)/m_ScaleRate );
        return ret;
    }
    public virtual int CheckForm(Vector2 nowPos) {
        int index=-1;
        // A modal form that has been hidden stops being modal here.
        if (m_ModalFocus!=null && !m_ModalFocus.IsVisible())
            m_ModalFocus=null;
        // Tests from the top of the z-order down and stops at the first form that yields a
        // control, so covered forms never get the hit.
        for (int i=m_Forms.Count-1; i>=0; i--) {
            cGUIForm form=m_Forms[i] as cGUIForm;
            if (m_ModalFocus!=null && form!=m_ModalFocus) continue;
            // An open popup menu is tested before its own form's controls.
            if (form.m_PopupMenu != null) g_Focus = form.m_PopupMenu.getFocus(nowPos);
            if (g_Focus==null) g_Focus = form.getFocus(nowPos);
            if (g_Focus!=null)
            {
                TouchPhase ss = Input.GetTouch(0).phase;
                // Only a press that begins or holds still may change the edit focus and raise the
                // form; a moving finger keeps the current order.
                if (ss==TouchPhase.Began || ss==TouchPhase.Stationary) {
                    g_EditFocus = null;
                    if (g_Focus.m_iType == EGUI_TYPE.eGUIEdit)
                       g_EditFocus = g_Focus;
                        
                    index=i;
                }
                break;
            }
        }
        
        // While the tutorial form is visible, a hit form is not raised.
        if (index!=-1 && GetFormNoobScript()==null)
        {
         
            cGUIForm form=m_Forms[index] as cGUIForm;
            SetToFront(form);
        }     
        
        return index;
    }
    public virtual void CheckLastFocus(Vector2 nowPos) {
        // Same control as last frame: it gets OnMouseMove only if the position changed; otherwise
        // the old control gets OnMouseExit and the new one OnMouseEnter.
        if (g_Focus!=null && g_Focus==g_LastFocus)
        {
            if (g_Focus!=null && g_LastMousePos!=nowPos) g_Focus.OnMouseMove(g_Focus);
        }
        else {
            if (g_LastFocus!=null) g_LastFocus.OnMouseExit(g_LastFocus);
            if (g_Focus!=null) g_Focus.OnMouseEnter(g_Focus);
        }
        g_LastFocus = g_Focus;
        g_LastMousePos = nowPos;
    }
    public virtual cFormNoobScript GetFormNoobScript() {
        cFormNoobScript f = GetForm(typeof(cFormNoobScript)) as cFormNoobScript;
        if (f==null || !f.IsVisible()) return null;
        return f;
    }
    public virtual bool RunNoobClick() {
        // Clicks the pressed control and then the tutorial target, only when the release is on the
        // control pressed. It returns false so the caller skips its own up and click.
        if (g_Focus==g_LastDownFocus) {
            g_Focus.OnMouseClick(g_Focus);
            g_NoobFocus.OnMouseClick(g_NoobFocus);
        }
        g_MouseDownTime = 0;
        return false;
    }
    /// <summary>
    /// Returns true when the caller should handle up and click as usual, and false when this method
    /// handled or suppressed them.
    /// </summary>
    public virtual bool CheckNoobFocus(int arg) {
        cFormNoobScript form=GetFormNoobScript();
        if (form==null) return true;
        if (IsModal()) return true;
        // A control with ID "btnMini" is always clicked directly while the tutorial is active.
        if (g_Focus!=null && g_Focus.m_ID=="btnMini") {
            g_Focus.OnMouseClick(g_Focus);
            return false;
        }
        if (form.IsDialogVisible())
        {
            // While the tutorial's dialog shows, only a control whose m_Value equals the int 99
            // receives the click.
            if (g_Focus!=null && object.Equals(g_Focus.m_Value, 99)) g_Focus.OnMouseClick(g_Focus);
            return false;
        }
        if (g_Focus==form) return false;
        if (g_NoobFocus!=null) {
            // The cursor is converted to base coordinates and then made relative to the tutorial
            // form, the space g_NoobFocus.ContainsPos tests in.
            Vector2 nowPt = GetFixedPos(GetCursorPos());
            nowPt.x -= form.m_Rect.x;
            nowPt.y -= form.m_Rect.y;
            if (g_NoobFocus.ContainsPos(nowPt)) {
                if (form.isboxarea!=0) return true;
                if (g_Focus!=null) {
                    Vector2 vScreen = g_Focus.GetScreenPos();
                    Vector2 nScreen = g_NoobFocus.GetScreenPos();
                    if (g_Focus.m_iType== EGUI_TYPE.eGUITabControl) {
                        cGUITabControl tab = g_Focus as cGUITabControl;
                        // A tab control counts when the target starts within one tab's width and
                        // height of the control's origin.
                        if ( (nScreen.x - vScreen.x) < tab.GetTabWidth() && (nScreen.y - vScreen.y) < tab.GetTabHeight() ) {
                            return RunNoobClick();
                        }
                        return false;
                    }
                    if (g_Focus.m_OnMouseClick==null) return false;
                    // Otherwise the focus control's centre must lie inside the target's screen
                    // rect: a control at (100,200) sized 80x40 has centre (140,220), which lies
                    // inside a target at (120,210) sized 50x30.
                    if (vScreen.x + g_Focus.m_Rect.width / 2 < nScreen.x) return false;
                    if (vScreen.x + g_Focus.m_Rect.width / 2 > nScreen.x + g_NoobFocus.m_Rect.width) return false;
                    if (vScreen.y + g_Focus.m_Rect.height / 2 < nScreen.y) return false;
                    if (vScreen.y + g_Focus.m_Rect.height / 2 > nScreen.y + g_NoobFocus.m_Rect.height) return false;
                    // Its false result is not returned directly; control falls through to the
                    // final return false either way.
                    RunNoobClick();
                }
                else {
                    // With arg 0, a touch inside the tutorial target but on no control clicks the
                    // target itself.
                    if (arg==0) {
                        g_NoobFocus.OnMouseClick(g_NoobFocus);
                        return true;
                    }
                }
            }
            return false;
        }
        return true;
    }
    public virtual void EndTouch() {
        // Up and click are sent only when a single touch was active; a cancelled or unseen touch
        // just clears state.
        if (m_TouchType == 1) {
            bool bRest = CheckNoobFocus(1);
            if (bRest && g_Focus!=null) {
                g_Focus.OnMouseUp(g_Focus);
                if (g_Focus==g_LastDownFocus) g_Focus.OnMouseClick(g_Focus);
            }
        }
        g_Focus = null;
        g_MouseDownTime = 0;
        m_TouchType = 0;
    }
    public virtual void CallOnTouch() {
        int tCount;
        tCount = Input.touchCount;
        if (tCount == 0) { EndTouch(); }
        else {
            // A second finger cancels the gesture: clearing the touch type first stops EndTouch
            // from firing up or click.
            if (tCount!=1) {
                m_TouchType = 0;
                EndTouch();
            }
            else {
                TouchPhase phase = Input.GetTouch(0).phase;
                if (phase == TouchPhase.Ended) {
                    // A press on a form with a slide handler tells it how far the finger went from where it came down.
                    if (m_TouchType == 1 && g_FormFocus != null) g_FormFocus.OnMouseSlide(g_FormFocus, GetFixedPos(GetCursorPos()) - g_LastDownMousePos);
                    EndTouch();
                }
                else {
                    Vector2 nowPos = GetCursorPos();
                    // A zero position means no single touch was read, so the frame is skipped.
                    if (nowPos == Vector2.zero) return;
                    int tType = m_TouchType;
                    m_TouchType = 1;
                    // On the first frame, or when the finger is not moving, the last position is
                    // reset so g_MousePosDelta is zero; while moving it holds the movement since
                    // the previous frame.
                    if (tType == 0 || phase != TouchPhase.Moved) g_LastMousePos = nowPos;
                    g_MousePosDelta = nowPos - g_LastMousePos;
                    nowPos = GetFixedPos(nowPos);
                    g_Focus = null; 
                    if (tType == 0) g_FormFocus = null;
                    CheckForm(nowPos); 
                    if (g_FormFocus!=null && tType == 0) g_LastDownMousePos = nowPos;
                    if (g_Focus!=null) {
                        // OnMouseDown fires only on the first frame of a touch; later frames just
                        // re-resolve which control is under the finger.
                        if (tType == 0) {
                            g_Focus.OnMouseDown(g_Focus);
                            g_LastDownFocus = g_Focus;
                            g_MouseDownTime = 0;
                        }
                        if (g_LastDownFocus==g_Focus && phase != TouchPhase.Ended) {
                            g_MouseDownTime += Time.deltaTime / Time.timeScale;
                            // On touch, long-down repeats every 0.2 seconds while the finger stays
                            // on the pressed control, because the timer returns to 0 after each
                            // call.
                            if (g_MouseDownTime > 0.2){
                                g_Focus.OnMouseLongDown(g_Focus);
                                g_MouseDownTime = 0;
                            }
                        }
                    }
                    CheckLastFocus(nowPos);
                }
            }
        }
    }
    public virtual void CallOnMouse() {
        Event e = Event.current;
        Vector2 nowPos = GetCursorPos();
        g_MousePosDelta = nowPos - g_LastMousePos;
        nowPos = GetFixedPos(nowPos);
        g_Focus = null;
        CheckForm(nowPos);
        if (g_Focus!=null) {
            // This path reads Unity's mouse events and uses its own 0.5-second long-press limit.
            if (EventType.mouseDown == e.type) {
                g_Focus.OnMouseDown(g_Focus);
                g_LastDownFocus = g_Focus;
                g_LastDownMousePos = nowPos;
                g_MouseDownTime = 0;
            }
            else if (EventType.mouseUp == e.type) {
                bool bRest = CheckNoobFocus(1);
                if (bRest && g_Focus!=null) {
                    g_Focus.OnMouseUp(g_Focus);
                    if (g_Focus==g_LastDownFocus) g_Focus.OnMouseClick(g_Focus);
                    g_MouseDownTime = 0;
                }
            }
            if (g_LastDownFocus==g_Focus &&  Input.GetMouseButton(0)) {
                g_MouseDownTime += Time.deltaTime / Time.timeScale;
                if (g_MouseDownTime > 0.5){
                    g_Focus.OnMouseLongDown(g_Focus);
                    // Setting the timer to -100 makes the long-down fire once per press, since
                    // reaching 0.5 again would need over 100 seconds of holding.
                    g_MouseDownTime = -100;
                }
            }
        }
        CheckLastFocus(nowPos);
    }
    public virtual void Paint3DBoard() {
        foreach (c3DBoardLayout board in g_UI3DBoard) board.OnPaint();
    }
    public virtual void DrawBorder() {
        if (null==bBackGround)
            bBackGround = Resources.Load("Interface/Texture/Add012", typeof(Texture2D)) as Texture2D;
        Color tc = GUI.color;
        // A black tint makes the texture draw as solid black letterbox bars.
        GUI.color = new Color(0,0,0,1);
        if (bBackGround) {
            // Covers the top, left, bottom and right areas outside ClipRect; the bars use
            // ClipRect.x and y as their size because the layout is centred.
            if (ClipRect.y>0) GUI.DrawTexture(new Rect(0, 0, m_ScreenWidth, ClipRect.y), bBackGround);
            if (ClipRect.x>0) GUI.DrawTexture(new Rect(0, 0, ClipRect.x, m_ScreenHeight), bBackGround);
            if (ClipRect.y>0) GUI.DrawTexture(new Rect(0, ClipRect.y+ClipRect.height, m_ScreenWidth, ClipRect.y), bBackGround);
            if (ClipRect.x>0) GUI.DrawTexture(new Rect(ClipRect.x+ClipRect.width, 0, ClipRect.x, m_ScreenHeight), bBackGround);
        }
        GUI.color = tc;
    }
    public virtual void OnGUI() {
        if (!m_bEnabled) return;
        // The scrollbar skin is set once, on the first OnGUI call; setting the arrow buttons to
        // zero size hides them.
        if (!bInitScroll)
        {
        GUI.skin.verticalScrollbar.normal.background = Resources.Load("Interface/Texture/Add_Btn001", typeof(Texture2D)) as Texture2D;
        GUI.skin.verticalScrollbarThumb.normal.background = Resources.Load("Interface/Texture/Add_Btn002", typeof(Texture2D)) as Texture2D;
        GUI.skin.verticalScrollbarDownButton.fixedWidth =0;
        GUI.skin.verticalScrollbarDownButton.fixedHeight =0;
        GUI.skin.verticalScrollbarUpButton.fixedWidth =0;
        GUI.skin.verticalScrollbarUpButton.fixedHeight =0;
        GUI.skin.horizontalScrollbar.normal.background = Resources.Load("Interface/Texture/ActMask", typeof(Texture2D)) as Texture2D;       
        GUI.skin.horizontalScrollbarThumb.normal.background = Resources.Load("Interface/Texture/ActMask", typeof(Texture2D)) as Texture2D;
        GUI.skin.horizontalScrollbarLeftButton.fixedWidth =0;
        GUI.skin.horizontalScrollbarLeftButton.fixedHeight =0;
        GUI.skin.horizontalScrollbarRightButton.fixedWidth =0;           
        GUI.skin.horizontalScrollbarRightButton.fixedHeight =0;           
        bInitScroll = true;
        }

        Paint3DBoard();
        if (!m_bLockButton) OnSceneKeyboardEvent();
        if (m_bShow) {
            Matrix4x4 tm = GUI.matrix;
            // Forms draw in 960x640 base coordinates; this matrix moves them to ClipRect's origin
            // and scales them by the fit rate.
            if (m_ScaleMode) GUI.matrix = Matrix4x4.TRS(new Vector3(ClipRect.x, ClipRect.y, 1), Quaternion.identity, new Vector3(m_ScaleRate, m_ScaleRate, 1));
            for (int i=0; i<m_Forms.Count; i++) {
                cGUIForm form=m_Forms[i] as cGUIForm;
                if (form.IsVisible())
                    if (form.m_bHasInput || Event.current.type == EventType.Repaint || Event.current.type == EventType.Layout) form.OnPaint();
            }
            // In edit mode, the focused control is outlined and labelled with its rect or type, ID
            // and tag, plus the last cursor position.
            if (m_bEditMode && g_Focus!=null) {
                Vector2 vTmp = g_Focus.GetScreenPos();
                GUI.Box(new Rect(vTmp.x, vTmp.y, g_Focus.m_Rect.width, g_Focus.m_Rect.height), "");
                Color vBak = GUI.color;
                GUI.color = new Color(1, 0, 0, 1);
                if (g_Focus.m_iType == EGUI_TYPE.eGUIForm) GUI.Label(new Rect(vTmp.x, vTmp.y, 256, 24), g_Focus.ToString());
                else
                {
                    string info = string.Format("{0:F1},{1:F1},{2:F1},{3:F1}", vTmp.x, vTmp.y, g_Focus.m_Rect.width, g_Focus.m_Rect.height);
                    GUI.Label(new Rect(vTmp.x, vTmp.y-20, 256, 24), info);
                    info = string.Format("Type={0},ID={1},TAG={2}", g_Focus.m_iType.ToString(), g_Focus.m_ID, g_Focus.m_iTag);
                    GUI.Label(new Rect(vTmp.x, vTmp.y, 256, 24), info);
                }
                string str = string.Format("({0},{1})", g_LastMousePos.x, g_LastMousePos.y);
                GUI.Label(new Rect(g_LastMousePos.x+16, g_LastMousePos.y, 256, 24), str);
                GUI.color = vBak;
            }
            // The matrix is restored before the border, lock mask and fade, so these are drawn in
            // screen pixels.
            if (m_ScaleMode) GUI.matrix = tm;
            if (Event.current.type == EventType.Repaint || Event.current.type == EventType.Layout) {
                DrawBorder();
                // Locking with the mask on draws a full-screen box over the forms.
                if (m_bLockButton && m_bLockMask) GUI.Box(new Rect(0, 0, m_ScreenWidth, m_ScreenHeight), "");
            }
            if (m_iFadeEffect!=0) {
                Color tc = GUI.color;
                m_fFadeTime+=Time.deltaTime;
                if (m_fFadeTime >= m_fFadeLimit) {
                    tc.a = 0;
                    GUI.color = tc;
                    m_iFadeEffect = 0;
                    m_fFadeTime = 0;
                } else {
                    // Alpha falls from 1 to 0 as time runs to the limit: with the limit at 5, 2.5
                    // seconds gives 0.5.
                    float f = 1-m_fFadeTime/m_fFadeLimit;
                    tc.a = f;
                    GUI.color = tc;
                }
                if (m_tFadeTexture==null)
                {
                  m_tFadeTexture = Resources.Load("Interface/Texture/add012") as Texture2D;
                }
                GUI.DrawTexture( new Rect(0, 0, m_ScreenWidth, m_ScreenHeight), m_tFadeTexture);
                GUI.color = tc;
            }
            // The order is changed only outside Layout events, so a Layout pass and the event it
            // prepares walk the forms in the same order.
            if(Event.current.type != EventType.Layout)
               SortToFront();
        }
        OnCursorPaint();
        if (g_Focus==null) OnSceneMouseEvent(); 
    }
    public virtual void BackupTop(int arg) {
        // Passes arg to every form: BackupTopForm passes 0, RestoreTopForm passes 1.
        for (int i=0; i<m_Forms.Count; i++) (m_Forms[i] as cGUIForm).BackupTop(arg);
    }
    public virtual void BackupTopForm() {
        BackupTop(0);
    }
    public virtual void RestoreTopForm() {
        BackupTop(1);
    }

    public virtual void SortToFront() {
        
        // Always-top forms are pulled out and appended after any forms queued by SetToFront, so
        // they end up above them.
        for (int i=m_Forms.Count-1; i>=0; i--) {
            cGUIForm form = m_Forms[i] as cGUIForm;
            if (form.m_bAlwaysTop) {
                m_SortList.Add(m_Forms[i]);
                m_Forms.RemoveAt(i);
            }
        }
        if (m_SortList.Count==0) return;
        // Removes one list entry for each queued form, searching from the back.
        System.Collections.Generic.List<cGUIBase> tList = new  System.Collections.Generic.List<cGUIBase>(m_SortList);
        for (int i=m_Forms.Count-1; i>=0; i--) {
            for (int j=tList.Count-1; j>=0; j--) {
                if (m_Forms[i]==tList[j]) {
                    m_Forms.RemoveAt(i);
                    tList.RemoveAt(j);
                    break;
                }
            }
            if (tList.Count==0) break;
        }
        // Appends the queued forms in order; a form queued twice is added only once.
        for (int i=0; i<m_SortList.Count; i++) {
            bool bFind = false;
            for (int j=m_Forms.Count-1; j>=0; j--) {
                if (m_Forms[j]==m_SortList[i]) {
                    bFind = true;
                    break;
                }
            }
            if (bFind) continue;
            m_Forms.Add(m_SortList[i]);
        }
        
        m_SortList.Clear();
    }
    public virtual void SetToFront(cGUIForm form) {
        m_SortList.Add(form);
    }
    public virtual void Show() {
        m_bShow = true; 
    }
    public virtual void Hide() {
        m_bShow = false; 
    }
    public virtual void HideAllForms() {
        for (int i = 0; i < m_Forms.Count; ++i)
            (m_Forms[i] as cGUIForm).Hide();
    }
    public virtual System.Collections.Generic.List<cGUIForm> GetVisibleForms() {
        System.Collections.Generic.List<cGUIForm> list = new System.Collections.Generic.List<cGUIForm>();
        for (int i = 0; i < m_Forms.Count; ++i)
            if ((m_Forms[i] as cGUIForm).IsVisible()) list.Add(m_Forms[i] as cGUIForm);
        return list;
    }
    /// <summary>
    /// Unregistered entries in m_SaveForms are kept, so lazily registered forms can still be
    /// created later.
    /// </summary>
    public virtual void CleanAllForms() {
        m_ModalFocus = null;
        m_Forms.Clear();
        Resources.UnloadUnusedAssets();
    }
    public virtual void RegistFormNotNew(System.Type type, string name, bool bVisible, bool bSortFlag) {
        // Stores the registration only; GetForm(Type) creates the form the first time it is asked
        // for.
        cSaveForm sForm= new cSaveForm();
        sForm.m_Name = name;
        sForm.m_Type = type;
        sForm.m_bVisible = bVisible;
        sForm.m_bSortFlag = bSortFlag;
        m_SaveForms.Add(sForm);
    }
    public virtual cGUIForm RegistForm(cGUIForm form, string name, bool bVisible, bool bSortFlag) {
        m_Forms.Add(form);
        form.LoadUI(name);
        if (bVisible) 
            { 
            if (bSortFlag) form.ShowToFront(); 
            else form.Show(); 
            }
        else {
            form.Hide();
            }
        // Lets the form queue itself for raising through the desktop's deferred sort.
        form.OnSetToFrontEvent = SetToFront;
        form.OnResize();
        return form;
    }
    public virtual cGUIForm GetForm(System.Type type) {
        // Matches the exact runtime type, so a subclass of the type is not returned.
        for (int i=0; i<m_Forms.Count; ++i) {
            if (m_Forms[i].GetType()==type) return m_Forms[i] as cGUIForm;
        }
        for (int i=0; i<m_SaveForms.Count; ++i) {
            cSaveForm sForm= m_SaveForms[i] as cSaveForm;
            if (sForm.m_Type==type) {
                // The form type needs a parameterless constructor.
                cGUIForm form=(cGUIForm)System.Activator.CreateInstance(type);
                m_Forms.Add(form);
                form.LoadUI(sForm.m_Name);
                if (sForm.m_bVisible) 
                    { 
                    if (sForm.m_bSortFlag) form.ShowToFront(); 
                    else form.Show(); 
                    }
                else {
                    form.Hide();
                }   
                form.OnSetToFrontEvent = SetToFront;
                // A form created after Start is sized here, because Start's OnResize pass only
                // covered forms that already existed.
                CalcSize(form);
                form.OnResize();
                // The entry is removed so later calls find the instance in m_Forms.
                m_SaveForms.Remove(sForm);
                return form;
            }
        }
        return null;
    }
    public virtual cGUIForm GetForm(string name) {
        for (int i=0; i<m_Forms.Count; ++i) {
            // Compares the type's full name, namespace included, and never creates a lazily
            // registered form.
            if (m_Forms[i].GetType().ToString() == name) return m_Forms[i] as cGUIForm;
        }
        return null;
    }
    public virtual void SetCursor(cGUIStuff stuff) {
        g_MouseCursor = stuff; 
    }
    public virtual void HideCursor() {
        g_MouseCursor = null; 
    }
    public virtual void SetModal (cGUIBase com) {
        m_ModalFocus = com;
    }
    public virtual bool IsModal() {
        return ( (m_ModalFocus!=null) ? true: false );
    }
    public virtual void SetLockButton(bool lck) {
        // This overload always turns on the full-screen mask.
        m_bLockButton = lck;
        m_bLockMask = true;
    }
    public virtual void SetLockButton(bool lck , bool bMask) {
        m_bLockButton = lck;
        m_bLockMask = bMask;
    }
    public virtual bool IsLockButton() {
        return m_bLockButton;
    }
    public virtual Rect GetScaleRect(Rect rc) {
        Rect sRc = new Rect(rc); 
        // Without scale mode, rects must be scaled by hand; with it the GUI matrix scales them.
        // Example: rate 1.6875 turns (100, 50, 200, 40) into (168.75, 84.375, 337.5, 67.5).
        if (!m_ScaleMode) {
            sRc.x = rc.x*m_ScaleRate;
            sRc.y = rc.y*m_ScaleRate;
            sRc.width = rc.width*m_ScaleRate;
            sRc.height = rc.height*m_ScaleRate;
        }
        return sRc;
    }
    public virtual Vector2 GetScalePoint(Vector2 pt) {
        Vector2 sPt = new Vector2(pt.x, pt.y);
        if (!m_ScaleMode) {
            sPt.x = pt.x*m_ScaleRate;
            sPt.y = pt.y*m_ScaleRate;
        }
        return sPt;
    }
    public virtual float GetScaleRate() {
        // Returns 1 in scale mode because the GUI matrix already applies the scale.
        return ( (m_ScaleMode) ? 1 : m_ScaleRate );
    }
    public virtual void Main() {
        
    }
}
