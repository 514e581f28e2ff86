/*
 * Wraps a market quantity panel: OnReady finds its children by ID and binds the min and max
 * buttons, which set the slider to its left or right bound. OnLanguage uses those buttons, so
 * OnReady must run first.
 */
using System;
using UnityEngine;
using static TcpSocket;
using Boo.Lang;

[Serializable]
public class cPanelMarket
{
	public cGUIPanel m_Panel;
	public cGUIButton m_BtnMax;
	public cGUIButton m_BtnMin;
	public cGUISlider m_Slider;
	public cGUILabel m_Count;
	public cGUILabel m_Edit;
	public int m_iPreEditValue = -1;
	
	public cPanelMarket (cGUIPanel obj)
	{
		m_Panel = obj;
	}
	
	public virtual void OnReady()
	{
		int i;
		// Children whose ID matches none of the cases are skipped, and a missing child leaves its
		// field null.
		int l = m_Panel.m_ChildList.Count;
		cGUIBase o;
		for (i=0;i<l;i++)
		{
			o = (cGUIBase)Boo.Lang.Runtime.RuntimeServices.Coerce(m_Panel.m_ChildList[i], typeof(cGUIBase));
			switch (o.m_ID)
			{
			case "btnmin":
				m_BtnMin = o as cGUIButton;
				m_BtnMin.m_OnMouseClick = OnMin;
				break;
			case "slider":
				m_Slider = o as cGUISlider;
				break;
			case "btnmax":
				m_BtnMax = o as cGUIButton;
				m_BtnMax.m_OnMouseClick = OnMax;
				break;
			case "lbl1":
				m_Edit = o as cGUILabel;
				m_Edit.SetIgnoreMouse(true);
				break;
			case "lbl2":
				m_Count = o as cGUILabel;
				break;
				
			}
		}
	}
	
	public virtual void OnLanguage()
	{
		m_BtnMin.SetCaption(main.g_StringTable.GetMessage("commontab_market_0007"));
		m_BtnMin.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		m_BtnMax.SetCaption(main.g_StringTable.GetMessage("commontab_market_0006"));
		m_BtnMax.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
	}
	
	public virtual void OnMin(cGUIBase obj)
	{
		m_Slider.m_fValue = m_Slider.m_fLeftValue;
	}
	public virtual void OnMax(cGUIBase obj)
	{
		m_Slider.m_fValue = m_Slider.m_fRightValue;
	}
		
	public virtual void Update()
	{
	}
}
