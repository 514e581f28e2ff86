/*
 * Draws a screen-space caption and an optional icon that follow a scene object, and turns clicks
 * on the icon into GUI focus and click events. Awake builds the label and panel, and Start sizes
 * them through the desktop and stores the parent object. OnGUI then hit-tests the cursor, forwards
 * mouse-down when nothing else holds desktop focus, and on layout and repaint events repositions
 * everything through Update1 before drawing. SetCaption re-measures the text so the label stays
 * centred on the object.
 */
using System;
using UnityEngine;

using Boo.Lang.Runtime;


[System.Serializable]
public class cGGPanel : MonoBehaviour
{
    [System.NonSerialized]
    public static bool IconVisible = true;
	private GameObject				m_parent;
	public cGUIPanel				m_guiPanel;
    private cGUILabel               m_guiLabel;
    private Vector3 m_offset = new Vector3(0, 0, 0);
    private float m_halfWidth;

    private bool m_bVisible = true;
    /// <summary>
    /// A free slot where the owner can attach any value; nothing in this class reads it.
    /// </summary>
    public object m_Value = null;								// GGPanel 的附加值

    /// <summary>
    /// Remembers the element that last received a mouse-down through this panel.
    /// </summary>
    public cGUIBase g_LastGGpanelDownFocus = null;
    public Texture2D barbg;

    public virtual void Awake()
	{
		m_guiPanel = new cGUIPanel();
        m_guiLabel = new cGUILabel();
		m_guiPanel.m_Rect = new Rect(0,0,45,59.4f);
        m_guiLabel.m_Rect = new Rect(0, 0, 100, 36);

        m_guiLabel.m_GUIStyle = new GUIStyle();
        m_guiLabel.m_GUIStyle.normal.textColor = Color.white;
        m_guiLabel.m_GUIStyle.alignment = TextAnchor.MiddleCenter; //水平垂直置中
        m_guiLabel.m_GUIStyle.fontSize = 18;
        m_guiLabel.m_bFixFontSize = false;

        m_guiPanel.m_GUIStyle = new GUIStyle();
		// Hiding the panel does not stop OnGUI from drawing its background. That drawing depends
		// only on IconVisible and on whether a background texture is set.
		m_guiPanel.Hide();
	}
	
	// Use this for initialization
	public virtual void Start()
	{
		if(main.g_DesktopGame)
		{
			(main.g_DesktopGame as cGUIDesktop).CalcSize(m_guiPanel);
			(main.g_DesktopGame as cGUIDesktop).CalcSize(m_guiLabel);
		}		
		
		m_halfWidth  = m_guiPanel.m_Rect.width * 0.5f;
        m_halfWidth = m_guiLabel.m_Rect.width * 0.5f;

		m_parent     = this.gameObject;
	}
	
	public virtual void SetCaption(string inStr)
	{
		// The same text means the stored size is already current, so measuring is skipped.
		if(inStr == m_guiLabel.m_strCaption)
			return;
		
		m_guiLabel.SetCaption(inStr );
        m_guiLabel.SetShadowMode(2);
        // The label rectangle is resized to the measured text, and m_halfWidth is taken from it so
        // the label centres over the object. A caption 120 pixels wide shifts x left by 60.
        Vector2 vSize = m_guiLabel.m_GUIStyle.CalcSize(new GUIContent(inStr));
        m_guiLabel.m_Rect.width = vSize.x;
		m_guiLabel.m_Rect.height =vSize.y ;
		m_halfWidth  = m_guiLabel.m_Rect.width * 0.5f;
	}
	

    public virtual void SetFontSize(int inSize)
    {
        m_guiLabel.m_GUIStyle.fontSize = inSize;
	}
	
	public virtual void SetBackgroundImage(string inStr)
	{
        string strTmp = inStr;
		m_guiPanel.SetIcon(strTmp);
	}
	
	public virtual  void SetPanelOffset(Vector3 inOffset)
	{
		m_offset = inOffset;
	}

    public virtual void SetIconPanelOffset(Vector3 inOffset)
    {
        m_offset = inOffset;
    }

    public virtual void SetWidthHeight(int inW, int inH)
    {
    }

    public virtual void Update1()
	{
		Vector3 v3OutPos = Vector3.zero;
		v3OutPos  = m_offset + m_parent.transform.position;
		// WorldToScreenPoint measures y from the bottom of the screen, while GUI rects measure
		// from the top, so y is flipped against the camera's pixel height. With pixelHeight 720, a
		// screen y of 100 and offset.y 20, the rect y becomes 600.
		v3OutPos  = Camera.mainCamera.WorldToScreenPoint(v3OutPos);
		m_guiPanel.m_Rect.x  = v3OutPos.x -  m_halfWidth + m_offset.x ; 
		m_guiPanel.m_Rect.y  = Camera.main.pixelHeight  - v3OutPos.y - m_offset.y;
      
        m_guiLabel.m_Rect.x = v3OutPos.x - m_halfWidth + m_offset.x;
        m_guiLabel.m_Rect.y = Camera.main.pixelHeight - v3OutPos.y - m_offset.y;
	}
	
	public virtual void OnGUI()
	{
        if (!this.m_guiLabel.m_bVisible)
            return;
		if (Camera.mainCamera == null)return;
		if(!main.g_DesktopGame)
			return;
		
		Vector2 vCursorPos = (main.g_DesktopGame as cGUIDesktop).GetCursorPos();
		// The cursor is converted to the desktop's fixed coordinates so it can be compared with
		// the panel rect.
		vCursorPos = (main.g_DesktopGame as cGUIDesktop).GetFixedPos(vCursorPos);
		if(this.m_guiPanel.ContainsPos(vCursorPos))
		{
			cGUIDesktop.g_GGpanelFocus = this.m_guiPanel.getFocus(vCursorPos);
			// Mouse-down is forwarded only while cGUIDesktop.g_Focus is null, so a focused desktop
			// element keeps the click.
			if (RuntimeServices.EqualityOperator(cGUIDesktop.g_Focus, null))
			{
				Event evt = Event.current;
				if (EventType.MouseDown == evt.type)
				{
					cGUIDesktop.g_GGpanelFocus.OnMouseDown(cGUIDesktop.g_GGpanelFocus);
                    g_LastGGpanelDownFocus = cGUIDesktop.g_GGpanelFocus;
					this.m_guiPanel.OnMouseClick(this.m_guiPanel);
				}
			}
		}
		else
		{
			cGUIDesktop.g_GGpanelFocus = null;
		}
        // Repositioning and drawing happen only on layout and repaint events; other input events
        // leave the rects untouched.
        if( Event.current.type == EventType.Layout || Event.current.type == EventType.Repaint)
        {
		Update1(); 
        if ( IconVisible && m_guiPanel.m_GUIStyle.normal.background )
        {
			GUI.DrawTexture(m_guiPanel.m_Rect, m_guiPanel.m_GUIStyle.normal.background );
        }
        m_guiLabel.DrawString(m_guiLabel.m_Rect, m_guiLabel.m_strCaption, m_guiLabel.m_GUIStyle);

        }
	}
	
	public virtual void Show()
	{
        // Updates both the label's visibility, which OnGUI checks, and m_bVisible, which IsVisible
        // reports; Hide does the same in reverse.
        m_guiLabel.Show();
		m_bVisible = true;
	}
	
	public virtual void Hide()
	{
        m_guiLabel.Hide();
		m_bVisible = false;
	}
	
	public virtual bool IsVisible()
	{
		return m_bVisible;	
	}
	
	public virtual void Main()
	{	
	}
}
