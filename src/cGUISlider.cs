/*
 * A horizontal or vertical slider drawn with Unity's GUI sliders. A fill texture covers the track
 * from the start up to the current value. OnReady builds the thumb style and asks LoadIcon for the
 * thumb and fill textures, which are set by callbacks. When the user moves the slider, the new
 * value is snapped to a multiple of m_fMinValue by CalcValue.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable()]
public class cGUISlider : cGUIBase
{
	public float m_fValue = 0.0f;
	public float m_fLeftValue = 0.0f;
	public float m_fRightValue = 100.0f;
	public GUIStyle m_ThumbStyle;
	public Texture2D m_BarFill = null;
	
	public ESLIDER_TYPE m_SliderType = ESLIDER_TYPE.eHorizontal;
	
	/// <summary>
	/// The step that CalcValue snaps values to.
	/// </summary>
	public float m_fMinValue = 1.0f;
	public cGUISlider() : base () { m_iType = EGUI_TYPE.eGUISlider; }
	
	public override void  OnReady()
	{
		if (m_SliderType == ESLIDER_TYPE.eHorizontal)
		{
			m_ThumbStyle = new GUIStyle();
			SetThumbStyle("Assets/Resources/Interface/Texture/Add_Btn007");
			SetBarFill("Assets/Resources/Interface/Texture/Add_Btn009");
		}
		else
		{
			m_ThumbStyle = new GUIStyle();
			SetThumbStyle("Assets/Resources/Interface/Texture/Add_Btn007");
			SetBarFill("Assets/Resources/Interface/Texture/Add_Btn002");
		}
		
		// A 16-pixel border on each side keeps the thumb image's edges from stretching when it is
		// scaled.
		m_ThumbStyle.border.top = 16;
		m_ThumbStyle.border.bottom = 16;
		m_ThumbStyle.border.left = 16;
		m_ThumbStyle.border.right = 16;
	}
	public virtual  void  SetThumbStyle(string szIcon)
	{
		if (szIcon == null)
		{
			m_ThumbStyle.normal.background = null;
		}
		else
		{
			main.g_ResourcesMgr.LoadIcon(szIcon, OnThumbStyleEnd);
		}
	}
	public virtual  void  OnThumbStyleEnd(object obj)
	{
		m_ThumbStyle.normal.background = obj as Texture2D;
	}
	
	public virtual  void  SetBarFill(string szIcon)
	{
		if (szIcon == null)
		{
			m_BarFill = null;
		}
		else
		{
			main.g_ResourcesMgr.LoadIcon(szIcon, OnBarFillEnd);
		}
	}
	public virtual  void  OnBarFillEnd(object obj)
	{
		m_BarFill = obj as Texture2D;
	}
	
	/// <summary>
	/// Rounds to the nearest step, with exact halves rounding down. With step 5, 12.6 has remainder
	/// 2.6 &gt; 2.5, so it becomes 15, and 12.5 becomes 10. Values at or past m_fRightValue are set
	/// to it. Values below m_fLeftValue are not clamped.
	/// </summary>
	public virtual  void  CalcValue()
	{
		if (m_fValue < m_fRightValue)
		{
			int multiplier = (int) (m_fValue / m_fMinValue);
			float remainder = m_fValue % m_fMinValue;
			if (remainder > (m_fMinValue * 0.5f))
			{
				multiplier++;
			}
			m_fValue = multiplier * m_fMinValue;
		}
		else
		{
			m_fValue = m_fRightValue;
		}
	}
	
	public override void  OnPaint()
	{
		if (!m_bVisible)
		{
			return ;
		}
		GUI.enabled = m_bEnabled;
		
		Rect groupRect = m_Rect;
		Rect sliderRect = m_Rect;
		sliderRect.x = 0;
		sliderRect.y = 0;
		float newSliderValue;
		newSliderValue = 0.0f; //初始化
		if (m_SliderType == ESLIDER_TYPE.eHorizontal)
		{
			m_ThumbStyle.fixedHeight = m_Rect.height;
			// The thumb is one seventh of the track length, and the fill stops one thumb length
			// short of the end.
			m_ThumbStyle.fixedWidth = (m_Rect.width/7);
			newSliderValue = GUI.HorizontalSlider(m_Rect, m_fValue, m_fLeftValue, m_fRightValue, m_GUIStyle, m_ThumbStyle);
			// The fill length uses the value from before this frame's input, so it trails a change
			// by one frame. With width 140, thumb 20, range 0 to 100 and value 50, it is 60.
			groupRect.width = ((m_fValue - m_fLeftValue)/(m_fRightValue-m_fLeftValue)) * (m_Rect.width-m_ThumbStyle.fixedWidth);
			if (groupRect.width > (m_Rect.width - m_ThumbStyle.fixedWidth))
			{
				groupRect.width = m_Rect.width - m_ThumbStyle.fixedWidth;
			}
		}
		else
		{
			m_ThumbStyle.fixedHeight = (m_Rect.height/7);
			m_ThumbStyle.fixedWidth = m_Rect.width;
			newSliderValue = GUI.VerticalSlider(m_Rect, m_fValue, m_fLeftValue, m_fRightValue, m_GUIStyle, m_ThumbStyle);
			groupRect.height = ((m_fValue - m_fLeftValue)/(m_fRightValue-m_fLeftValue)) * (m_Rect.height-m_ThumbStyle.fixedHeight);
			if (groupRect.height > (m_Rect.height - m_ThumbStyle.fixedHeight))
			{
				groupRect.height = m_Rect.height - m_ThumbStyle.fixedHeight;
			}
		}
		
		if (newSliderValue != m_fValue)
		{
			m_fValue = newSliderValue;
			CalcValue();
		}
		// A range with equal ends gets a zero-width fill.
		if (m_fLeftValue == m_fRightValue)
		{
			sliderRect.width = 0;
		}
		if (m_bEnabled)
		{
			// The full-size fill texture is drawn at the group origin and clipped by the group, so
			// it is cut to the filled length, not squeezed.
			GUI.BeginGroup(groupRect);
			GUI.DrawTexture(sliderRect, m_BarFill);
			GUI.EndGroup();
		}
		
		GUI.enabled = true;
		
	}
	
	/// <summary>
	/// Hides the thumb by clearing its image; it shows again only when the fixed texture is loaded
	/// again.
	/// </summary>
	public virtual  void  SetStyleVisible(bool iVisible)
	{
		if (iVisible)
		{
			SetThumbStyle("Assets/Resources/Interface/Texture/Add_Btn007");
		}
		else
		{
			SetThumbStyle(null);
		}
	}
}
