/*
 * Defines the shared base for the custom GUI controls: a rectangle, a style, visibility and
 * enabled flags, a child list and a set of event delegates. Input is routed by getFocus, which
 * walks the child tree from the top, converting the point into each parent's local coordinates to
 * find the control that takes the mouse. The On* methods then forward events to the delegates only
 * while the control is enabled. Layout goes through CalcSize, which scales each rectangle
 * recursively down the children. Drawing helpers replace the style's font size for a single GUI
 * call and then restore it, so one style can be shared.
 */
using System;

using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public partial class cGUIBase
{
	[NonSerialized]
	public  static  Font m_AndroidFont;
	/// <summary>
	///--- base ---//
	/// </summary>
	public  string m_ID = string.Empty;
	public  int m_iTag;
	public  EGUI_TYPE m_iType = EGUI_TYPE.MaxCount;
	public  Rect m_Rect;
	public  GUIStyle m_GUIStyle;
	public  cGUIBase m_TopParent;
	public  cGUIBase m_Parent;
	public  bool m_bVisible = true;
	public  bool m_bEnabled = true;
	/// <summary>
	/// Holds a mode number rather than a flag: 0 accepts the mouse, 1 passes hits to children only,
	/// 2 blocks the whole subtree and 3 swallows a hit on this control as a child (see getFocus).
	/// </summary>
	public  int m_bIgnoreMouse;
	public  Array m_ChildList;
	public  CenterType m_iCenterType = CenterType.Normal;
	public  object m_Value;
	public  int m_iShadowMode = 1;
	public  bool m_bFixFontSize = true;
	public  Texture2D m_FontTexture;
	public  bool m_FontTexWordWrap;
	public  string m_szNormalFile = string.Empty;
	public  string m_szHoverFile = string.Empty;
	public  string m_szOnNormalFile = string.Empty;
	public  float m_fLastClickTime;
	/// <summary>
	/// Minimum gap in seconds between two accepted clicks; OnMouseClick compares it against
	/// Time.time.
	/// </summary>
	public  float m_iClickCDTime = 0.3f;
	////////// Event //////////
	public  OnMouseDown m_OnMouseDown;
	public  OnMouseUp m_OnMouseUp;
	public  OnMouseClick m_OnMouseClick;
	public  OnMouseMove m_OnMouseMove;
	public  OnMouseEnter m_OnMouseEnter;
	public  OnMouseExit m_OnMouseExit;
	public  OnMouseDrop m_OnMouseDrop;
	public  OnKeyDown m_OnKeyDown;
	public  OnMouseSlide m_OnMouseSlide;
	public  OnMouseLongDown m_OnMouseLongDown;
	public  OnFuncKey m_OnFuncKey;
	public virtual  void OnResize(){}
	public virtual  void OnReady(){}
	public virtual  void OnPaint(){}
	public virtual  void OnShow(){}
	public virtual  void OnHide(){}
	/// <summary>
	/// Recurses depth first, so one call on a root updates the whole tree in child-list order.
	/// </summary>
	public virtual  void OnUpdate()
	{
		if(m_ChildList != null)
		{
			int i = 0;
			for(i = 0; i < m_ChildList.length; i++)
			{
				((m_ChildList[i] as cGUIBase)).OnUpdate();
			}
		}
	}
	public virtual  void OnMouseDown(cGUIBase obj)
	{
		if(m_OnMouseDown != null && m_bEnabled)
		{
			m_OnMouseDown(obj);
		}
	}
	public virtual  void OnMouseUp(cGUIBase obj)
	{
		if(m_OnMouseUp != null && m_bEnabled)
		{
			m_OnMouseUp(obj);
		}
	}
	public virtual  void OnMouseClick(cGUIBase obj)
	{
		// Debounce: with the 0.3 default, a click at 1.0s followed by one at 1.2s is dropped. The
		// timestamp changes only when a handler actually runs, so clicks without a handler never
		// start the cooldown.
		if(Time.time - m_fLastClickTime < m_iClickCDTime)
		{
			return;
		}
		if(m_OnMouseClick != null && m_bEnabled)
		{
			m_OnMouseClick(obj);
			m_fLastClickTime = Time.time;
		}
	}
	public virtual  void OnMouseMove(cGUIBase obj)
	{
		if(m_OnMouseMove != null && m_bEnabled)
		{
			m_OnMouseMove(obj);
		}
	}
	public virtual  void OnMouseEnter(cGUIBase obj)
	{
		if(m_OnMouseEnter != null && m_bEnabled)
		{
			m_OnMouseEnter(obj);
		}
	}
	public virtual  void OnMouseExit(cGUIBase obj)
	{
		if(m_OnMouseExit != null && m_bEnabled)
		{
			m_OnMouseExit(obj);
		}
	}
	public virtual  void OnMouseSlide(cGUIBase obj,Vector2 pos)
	{
		if(m_OnMouseSlide != null && m_bEnabled)
		{
			// Offsets of 8 or less on both axes count as jitter and are never forwarded; (5, -9)
			// passes because the y offset exceeds 8.
			if(Mathf.Abs(pos.x) > 8 || Mathf.Abs(pos.y) > 8)
			{
				m_OnMouseSlide(obj,pos);
			}
		}
	}
	public virtual  void OnMouseLongDown(cGUIBase obj)
	{
		if(m_OnMouseLongDown != null && m_bEnabled)
		{
			m_OnMouseLongDown(obj);
		}
	}
	public virtual  void OnFuncKey(cGUIBase obj,KeyCode keycode)
	{
		if(m_OnFuncKey != null && m_bEnabled)
		{
			m_OnFuncKey(obj,keycode);
		}
	}
	public virtual  int IsIgnoreMouse()
	{
		return m_bIgnoreMouse;
	}
	public virtual  void SetIgnoreMouse(bool ignore)
	{
		// Maps the bool onto mode 0 or 1 only; modes 2 and 3 can be set only through the int
		// overload.
		int sum = ignore == true ? 1 : 0;
		SetIgnoreMouse(sum);
	}
	public virtual  void SetIgnoreMouse(int ignore)
	{
		m_bIgnoreMouse = ignore;
	}
	public virtual  void SetRect(Rect rc)
	{
		SetRect(rc.x,rc.y,rc.width,rc.height);
	}
	public virtual  void SetRect(float x,float y,float w,float h)
	{
		m_Rect.x = x;
		m_Rect.y = y;
		m_Rect.width = w;
		m_Rect.height = h;
	}
	public virtual  void CalcChildSize(Vector2 scale,float rate)
	{
		if(m_ChildList == null)
		{
			return;
		}
		int i = 0;
		for(i = 0; i < m_ChildList.length; i++)
		{
			((m_ChildList[i] as cGUIBase)).CalcSize(scale,rate);
		}
	}
	/// <summary>
	/// For example, with rate 1.5 a non-form child at (10,20,100,40) becomes (15,30,150,60). A form
	/// is shifted by the desktop clip origin instead of having its position scaled, while its size
	/// is still scaled.
	/// </summary>
	public virtual  void CalcSize(Vector2 scale,float rate)
	{
		if(m_iType == EGUI_TYPE.eGUIForm)
		{
			m_Rect.x = m_Rect.x + cGUIDesktop.ClipRect.x;
			m_Rect.y = m_Rect.y + cGUIDesktop.ClipRect.y;
		}
		else
		{
			m_Rect.x = m_Rect.x * rate;
			m_Rect.y = m_Rect.y * rate;
		}
		m_Rect.width = m_Rect.width * rate;
		m_Rect.height = m_Rect.height * rate;
		// Children are scaled after the parent and keep parent-relative positions, so the whole
		// subtree is resized by the same rate.
		CalcChildSize(scale,rate);
	}
	public virtual  void AlignToCenter()
	{
		// For example, with a clip width of 800 and a control width of 200, x becomes 300. Only
		// forms get the clip offset, because only forms are positioned in desktop coordinates.
		m_Rect.x = (cGUIDesktop.ClipRect.width - m_Rect.width) / 2;
		m_Rect.y = (cGUIDesktop.ClipRect.height - m_Rect.height) / 2;
		if(m_iType == EGUI_TYPE.eGUIForm)
		{
			m_Rect.x = m_Rect.x + cGUIDesktop.ClipRect.x;
			m_Rect.y = m_Rect.y + cGUIDesktop.ClipRect.y;
		}
	}
	public virtual  void SetIcon(string szIcon)
	{
		if(m_iType == EGUI_TYPE.eGUILabel)
		{
			// Labels with an icon have their text shadow turned off.
			m_iShadowMode = 0;
		}
		if(szIcon == null)
		{
			m_GUIStyle.normal.background = null;
		}
		else
		{
			// The icon loads asynchronously; the background changes only when OnNormalIconEnd
			// runs, and a result that is not a Texture2D leaves it null.
			main.g_ResourcesMgr.LoadIcon(szIcon,new OnEnd(OnNormalIconEnd));
		}
	}
	public virtual  void OnNormalIconEnd(object obj)
	{
		m_GUIStyle.normal.background = (obj as Texture2D);
	}
	public virtual  void SetHoverIcon(string szIcon)
	{
		if(szIcon == null)
		{
			m_GUIStyle.hover.background = null;
		}
		else
		{
			main.g_ResourcesMgr.LoadIcon(szIcon,new OnEnd(OnHoverIconEnd));
		}
	}
	public virtual  void OnHoverIconEnd(object obj)
	{
		m_GUIStyle.hover.background = (obj as Texture2D);
	}
	public virtual  void SetOnNormalIcon(string szIcon)
	{
		if(szIcon == null)
		{
			m_GUIStyle.onNormal.background = null;
		}
		else
		{
			main.g_ResourcesMgr.LoadIcon(szIcon,new OnEnd(OnOnNormalIconEnd));
		}
	}
	public virtual  void OnOnNormalIconEnd(object obj)
	{
		m_GUIStyle.onNormal.background = (obj as Texture2D);
	}
	public virtual  void SetActiveIcon(string szIcon)
	{
		if(szIcon == null)
		{
			m_GUIStyle.active.background = null;
		}
		else
		{
			main.g_ResourcesMgr.LoadIcon(szIcon,new OnEnd(OnActiveIconEnd));
		}
	}
	public virtual  void OnActiveIconEnd(object obj)
	{
		m_GUIStyle.active.background = (obj as Texture2D);
	}
	public virtual  void SetOnActiveIcon(string szIcon)
	{
		if(szIcon == null)
		{
			m_GUIStyle.onActive.background = null;
		}
		else
		{
			main.g_ResourcesMgr.LoadIcon(szIcon,new OnEnd(OnOnActiveIconEnd));
		}
	}
	public virtual  void OnOnActiveIconEnd(object obj)
	{
		m_GUIStyle.onActive.background = (obj as Texture2D);
	}
	/// <summary>
	///---中间件 ---//
	/// </summary>
	public virtual  bool ContainsPos(Vector2 pos)
	{
		bool ret = m_bVisible && m_bEnabled && m_Rect.Contains(pos);
		return ret;
	}
	/// <summary>
	/// Returns the deepest enabled, visible control under pos, or null. pos is in the parent's
	/// coordinate space.
	/// </summary>
	public virtual  cGUIBase getFocus(Vector2 pos)
	{
		if((m_bVisible && m_bEnabled) && m_Rect.Contains(pos))
		{
			if(m_bIgnoreMouse == 2)
			{
				return null;
			}
			if(m_ChildList != null)
			{
				int i;
				// Children are searched from last to first, so a later-added overlapping child
				// wins the hit.
				for(i = m_ChildList.length - 1; i >= 0; i--)
				{
					cGUIBase subObj = m_ChildList[i] as cGUIBase;
					// Converts the point into this control's local space, because child rectangles
					// are stored relative to their parent.
					cGUIBase obj = subObj.getFocus(new Vector2(pos.x - m_Rect.x,pos.y - m_Rect.y));
					if(obj != null)
					{
						// The first child that returns a hit ends the search, even when mode 3
						// turns that hit into null.
						return obj.m_bIgnoreMouse != 3 ? obj : null;
					}
				}
			}
			if(m_bIgnoreMouse != 1)
			{
				// As a side effect, a hit on a control whose top-level parent handles slides makes
				// that parent the desktop's focused form.
				if(m_TopParent != null && m_TopParent.m_OnMouseSlide != null)
				{
					cGUIDesktop.g_FormFocus = m_TopParent;
				}
				return this;
			}
			else if(m_iType == EGUI_TYPE.eGUIForm && m_OnMouseSlide != null)
			{
				cGUIDesktop.g_FormFocus = this;
			}
			return null;
		}
		return null;
	}
	//鼠标相对于当前位置的相对坐标
	public virtual  Vector2 GetLocalPos()
	{
		// Subtracts this control's origin and then every ancestor's origin. The result is the
		// mouse position relative to this control's top-left corner.
		Vector2 posAbs = Event.current.mousePosition;
		posAbs.x = posAbs.x - m_Rect.x;
		posAbs.y = posAbs.y - m_Rect.y;
		cGUIBase parent = m_Parent;
		for(; parent != null; parent = parent.m_Parent)
		{
			posAbs.x = posAbs.x - parent.m_Rect.x;
			posAbs.y = posAbs.y - parent.m_Rect.y;
		}
		return posAbs;
	}
	//当前控件的屏幕绝对坐标
	public virtual  Vector2 GetScreenPos()
	{
		// Adds up the offsets up the parent chain. A child at (5,5) inside a parent at (100,50)
		// gives (105,55).
		Vector2 posAbs = new Vector2(m_Rect.x,m_Rect.y);
		cGUIBase parent = m_Parent;
		for(; parent != null; parent = parent.m_Parent)
		{
			posAbs.x = posAbs.x + parent.m_Rect.x;
			posAbs.y = posAbs.y + parent.m_Rect.y;
		}
		return posAbs;
	}
	/// <summary>
	/// Copies the state into obj and copies the rectangle and the style into new objects, so later
	/// edits do not affect the source. m_TopParent and the drop, key, slide, long-down and
	/// function-key delegates are left untouched on obj.
	/// </summary>
	public virtual  void CopyTo(cGUIBase obj)
	{
		obj.m_ID = m_ID;
		obj.m_iTag = m_iTag;
		obj.m_iType = m_iType;
		obj.m_Rect = new Rect(m_Rect.x,m_Rect.y,m_Rect.width,m_Rect.height);
		obj.m_GUIStyle = new GUIStyle(m_GUIStyle);
		obj.m_Parent = m_Parent;
		obj.m_bVisible = m_bVisible;
		obj.m_bEnabled = m_bEnabled;
		obj.m_bIgnoreMouse = m_bIgnoreMouse;
		obj.m_Value = m_Value;
		obj.m_szNormalFile = m_szNormalFile;
		obj.m_szHoverFile = m_szHoverFile;
		obj.m_szOnNormalFile = m_szOnNormalFile;
		obj.m_FontTexWordWrap = m_FontTexWordWrap;
		obj.m_OnMouseDown = m_OnMouseDown;
		obj.m_OnMouseUp = m_OnMouseUp;
		obj.m_OnMouseClick = m_OnMouseClick;
		obj.m_OnMouseMove = m_OnMouseMove;
		obj.m_OnMouseEnter = m_OnMouseEnter;
		obj.m_OnMouseExit = m_OnMouseExit;
		obj.m_ChildList = null;
		if(m_ChildList != null)
		{
			obj.m_ChildList = new Array();
			int i = 0;
			for(i = 0; i < m_ChildList.length; i++)
			{
				// Each child is duplicated through its own Clone override and re-parented to obj.
				// This way the copy's tree never shares child instances with the source.
				cGUIBase child = (m_ChildList[i] as cGUIBase).Clone();
				child.m_Parent = obj;
				obj.m_ChildList.Add(child);
			}
		}
	}
	public virtual  cGUIBase Clone()
	{
		return null;
	}
	//true为显示
	public virtual  void Show()
	{
		m_bVisible = true;
	}
	public virtual  void Hide()
	{
		m_bVisible = false;
	}
	public virtual  bool IsVisible()
	{
		return m_bVisible;
	}
	public virtual  void SetVisible(bool _v)
	{
		if(_v)
		{
			Show();
		}
		else
		{
			Hide();
		}
	}
	public virtual  void SetEnabled(bool enable)
	{
		m_bEnabled = enable;
	}
	public virtual  bool IsEnabled()
	{
		return m_bEnabled;
	}
	/////////text////////////
	public static  void InitFont(float rate)
	{
	}
	public virtual  void SetFontSize(int size)
	{
		// The minimum of 24 applies only when the requested size differs from the current one; a
		// request of 10 is stored as 24.
		if(size != m_GUIStyle.fontSize)
		{
			if(size < 24)
			{
				size = 24;
			}
			m_GUIStyle.fontSize = size;
			// Discards the cached text texture so that DrawFontTexture renders it again with the
			// new size.
			ReleaseFontTexture();
		}
	}
	public virtual  void SetTextColor(Color color)
	{
		if(m_GUIStyle.normal.textColor != color)
		{
			m_GUIStyle.normal.textColor = color;
			ReleaseFontTexture();
		}
	}
	public virtual  Color GetTextColor()
	{
		return m_GUIStyle.normal.textColor;
	}
	public virtual  void SetTextAlignment(TextAnchor alignment)
	{
		m_GUIStyle.alignment = alignment;
	}
	/// <summary>
	/// Packs the RGB channels into one int as 0xRRGGBB and drops alpha; for example, (1,0,1) gives
	/// 255&lt;&lt;16 + 255 = 16711935.
	/// </summary>
	public static  int ColorToInt(Color color)
	{
		int r = UnityBuiltins.parseInt(color.r * 255);
		int g = UnityBuiltins.parseInt(color.g * 255);
		int b = UnityBuiltins.parseInt(color.b * 255);
		return (r << 16) + (g << 8) + b;
	}
	public static  Color IntToColor(int color)
	{
		// Shifts the red channel down from bits 16–23; the masks then isolate bits 8–15 for green
		// and 0–7 for blue.
		int r = color >> 16;
		int g = (color & 65280) >> 8;
		int b = color & 255;
		// Channels are scaled from 0 to 255 back to 0 to 1, so this undoes ColorToInt apart from
		// alpha.
		return new Color(r / 255f,g / 255f,b / 255f);
	}
	/// <summary>
	/// Left, upper-left and lower-left alignments, and a null style, keep the rectangle's own
	/// corner.
	/// </summary>
	public virtual  Vector2 CalcCenterPos(Rect rc,string str)
	{
		Vector2 v = new Vector2(rc.x,rc.y);
		if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(m_GUIStyle,null))
		{
			return v;
		}
		if(m_GUIStyle.alignment == TextAnchor.UpperCenter || m_GUIStyle.alignment == TextAnchor.MiddleCenter || m_GUIStyle.alignment == TextAnchor.LowerCenter)
		{
			v = CalcTextPositionCenter(rc,str);
		}
		else if(m_GUIStyle.alignment == TextAnchor.UpperRight || m_GUIStyle.alignment == TextAnchor.MiddleRight || m_GUIStyle.alignment == TextAnchor.LowerRight)
		{
			v = CalcTextPositionRight(rc,str);
		}
		return v;
	}
	public virtual  Vector2 CalcTextPositionCenter(Rect rc,string str)
	{
		int textlen = 0;
		int textheight = 0;
		return new Vector2(rc.x + textlen,rc.y + textheight);
	}
	public virtual  Vector2 CalcTextPositionRight(Rect rc,string str)
	{
		int textlen = 0;
		int textheight = 0;
		return new Vector2(rc.x + textlen,rc.y + textheight);
	}
	public virtual  void DrawSimpleString(int ix,int iy,string str,Color color)
	{
	}
	public virtual  void DrawString(int ix,int iy,string str,Color color)
	{
		DrawString(ix,iy,str,color,m_GUIStyle);
	}
	public virtual  void DrawString(int ix,int iy,string str,Color color,GUIStyle guiStyle)
	{
		if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(null,guiStyle))
		{
			return;
		}
		// Swaps in the requested colour only for the duration of this draw and then restores it,
		// so the shared style keeps its configured colour. The target box is a fixed 512×64.
		Color oldTextColor = guiStyle.normal.textColor;
		guiStyle.normal.textColor = color;
		DrawString(new Rect(ix,iy,512,64),str,guiStyle);
		guiStyle.normal.textColor = oldTextColor;
	}
	public virtual  void DrawString(Rect rt,string str,GUIStyle guiStyle)
	{
		if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(null,guiStyle))
		{
			return;
		}
		if(str == null)
		{
			return;
		}
		Color orgColor = GUI.color;
		// The shadow offset grows with the desktop scale and is clamped to 1–2 pixels. For
		// example, a rate of 0.75 gives parseInt(1.5) = 1, and a rate of 3 gives 6, which is
		// clamped to 2.
		int nPos = UnityBuiltins.parseInt(((cGUIDesktop)main.g_DesktopGame).GetScaleRate() * 2);
		if(nPos < 1)
		{
			nPos = 1;
		}
		else if(nPos > 2)
		{
			nPos = 2;
		}
		if(guiStyle.wordWrap && guiStyle.font == null)
		{
			guiStyle.font = GUI.skin.font;
		}
		if(m_AndroidFont && guiStyle.font == null)
		{
			guiStyle.font = m_AndroidFont;
		}
		if(m_AndroidFont)
		{
			int c = 0;
			CharacterInfo charInfo = new CharacterInfo();
			// If any character has no glyph in the font yet, the whole string is requested into
			// the font texture once, and the loop stops.
			for(c = 0;c < str.Length; c++)
			{
				charInfo = new CharacterInfo();
				if(!guiStyle.font.GetCharacterInfo(str[c],out charInfo))
				{
					guiStyle.font.RequestCharactersInTexture(str);
					break;
				}
			}
		}
		int iorgFontSize = guiStyle.fontSize;
		// The scaled size is applied only for this label and is restored afterward, because the
		// style object may be shared.
		guiStyle.fontSize = CalcFontSize(guiStyle);
		if(str.Length > 0)
		{
			GUIStyle Style1 = new GUIStyle(guiStyle);
			// Shadow mode 1 draws one black copy offset down-right. Mode 2 draws four grey copies
			// at the diagonal offsets as an outline. In both cases the copies are drawn before the
			// main text, so they sit beneath it.
			if(m_iShadowMode == 1)
			{
				Style1.normal.textColor = Color.black;
				GUI.Label(new Rect(rt.x + nPos,rt.y + nPos,rt.width,rt.height),str,Style1);
			}
			else if(m_iShadowMode == 2)
			{
				Style1.normal.textColor = new Color(0.4f,0.4f,0.4f,GUI.color.a);
				GUI.Label(new Rect(rt.x - nPos,rt.y - nPos,rt.width,rt.height),str,Style1);
				GUI.Label(new Rect(rt.x + nPos,rt.y + nPos,rt.width,rt.height),str,Style1);
				GUI.Label(new Rect(rt.x + nPos,rt.y - nPos,rt.width,rt.height),str,Style1);
				GUI.Label(new Rect(rt.x - nPos,rt.y + nPos,rt.width,rt.height),str,Style1);
			}
		}
		GUI.Label(rt,str,guiStyle);
		guiStyle.fontSize = iorgFontSize;
		GUI.color = orgColor;
	}
	public virtual  void DrawString(Rect rt,string str)
	{
		DrawString(rt,str,m_GUIStyle);
	}
	public virtual  Texture2D GetFontTexture(string str,GUIStyle style)
	{
		return null;
	}
	public virtual  Texture2D GetFontTexture(string str,GUIStyle style,int toppading)
	{
		return null;
	}
	public virtual  Texture2D GetFontTexture(string str)
	{
		return GetFontTexture(str,m_GUIStyle);
	}
	public virtual  void ReleaseFontTexture()
	{
		if(m_FontTexture != null)
		{
			GameObject.Destroy(m_FontTexture);
		}
		m_FontTexture = null;
	}
	public virtual  void DrawFontTexture(Rect rc,string str)
	{
		if(!(str.Length > 0))
		{
			return;
		}
		// The texture is built once and reused until ReleaseFontTexture clears it. A change of
		// string alone does not rebuild it.
		if(!m_FontTexture)
		{
			m_FontTexture = GetFontTexture(str,m_GUIStyle);
		}
		Vector2 v = CalcCenterPos(rc,str);
		Color orgColor = GUI.color;
		// Tints the texture by multiplying with the style's text colour, then restores GUI.color
		// afterward.
		GUI.color *= m_GUIStyle.normal.textColor;
		GUI.DrawTexture(new Rect(v.x + m_GUIStyle.padding.left,v.y + m_GUIStyle.padding.top,m_FontTexture.width,m_FontTexture.height),m_FontTexture);
		GUI.color = orgColor;
	}
	public virtual  void SetWordWrap(bool warp)
	{
		if(m_GUIStyle != null)
		{
			m_GUIStyle.wordWrap = warp;
		}
	}
	public virtual  int SetShadowMode(int mode)
	{
		// Returns the previous mode so the caller can restore it afterward.
		int ret = m_iShadowMode;
		m_iShadowMode = mode;
		return ret;
	}
	public virtual  int CalcFontSize(GUIStyle guiStyle)
	{
		// Without a desktop the style's size is used unchanged.
		if(!main.g_DesktopGame)
		{
			return guiStyle.fontSize;
		}
		if(!m_bFixFontSize)
		{
			// When m_bFixFontSize is off, the style's own size is scaled; for example, 20 at rate
			// 1.5 gives 30.
			return UnityBuiltins.parseInt(guiStyle.fontSize * ((cGUIDesktop)main.g_DesktopGame).GetScaleRate());
		}
		// In fixed mode the style's size is ignored: the base is 22 when main.__define_eng__ is
		// false and 20 when it is true, scaled by the desktop rate (22 × 1.5 = 33).
		if(!main.__define_eng__)
		{
			return UnityBuiltins.parseInt(22 * ((cGUIDesktop)main.g_DesktopGame).GetScaleRate());
		}
		return UnityBuiltins.parseInt(20 * ((cGUIDesktop)main.g_DesktopGame).GetScaleRate());
	}
	public virtual  void Button(Rect rc,GUIContent gc,GUIStyle gs)
	{
		if(gs == null)
		{
			return;
		}
		int orgFontSize = gs.fontSize;
		// The Android font is only a fallback; it never replaces a font the style already has.
		if(m_AndroidFont && gs.font == null)
		{
			gs.font = m_AndroidFont;
		}
		gs.fontSize = CalcFontSize(gs);
		GUI.Button(rc,gc,gs);
		gs.fontSize = orgFontSize;
	}
	/// <summary>
	///--- GUI ---//
	/// </summary>
	public virtual  void Box(Rect rc,string str,GUIStyle gs)
	{
		if(gs == null)
		{
			return;
		}
		int orgFontSize = gs.fontSize;
		if(m_AndroidFont && gs.font == null)
		{
			gs.font = m_AndroidFont;
		}
		gs.fontSize = CalcFontSize(gs);
		GUI.Box(rc,str,gs);
		gs.fontSize = orgFontSize;
	}
	public virtual  bool Toggle(Rect rc,bool down,GUIContent gc,GUIStyle gs)
	{
		if(gs == null)
		{
			// Without a style the toggle is not drawn and reports the unchecked state whatever
			// down was.
			return false;
		}
		int orgFontSize = gs.fontSize;
		if(m_AndroidFont && gs.font == null)
		{
			gs.font = m_AndroidFont;
		}
		gs.fontSize = CalcFontSize(gs);
		bool ret = GUI.Toggle(rc,down,gc,gs);
		gs.fontSize = orgFontSize;
		return ret;
	}
	public static  void SetAndroidFont(string filename)
	{
		// The loaded font is stored in a static field, so it applies to every control from then
		// on; a failed load leaves it null, which turns off the Android font paths.
		m_AndroidFont = (Font)(Resources.Load(filename,typeof(Font)));
	}
}
