/*
 * Lets the player pick one of four kingdoms from icons or labels, shows that kingdom's
 * description, and on confirm sends a world_castle command followed by m_cmdStr. Camera controls 2
 * and 3 and 2D map control are off while the form is shown.
 */
using System;
using UnityEngine;

[Serializable]
public class cFormSelectKingdom : cGUIForm {
	
	[Serializable]
	public enum eKingdom : int
	{
		K0 = 0,
		K1,
		K2,
		K3,
		COUNT
	}
	
	public cGUIPanel[] m_icon;	// 4
	public cGUILabel[] m_label;	// 4
	public cGUIButton m_btn;
	public cGUIButton m_close;
	public cGUILabel m_labText;
	
	public cGUILayout m_info;
	/// <summary>
	/// -1 means nothing is picked yet. OnKingdomClick sets it from the clicked component's m_iTag.
	/// </summary>
	public int m_iCurKingdom;	// K0, K1, K2, K3, NONE (-1)
	public String m_cmdStr;
	
	public cFormSelectKingdom()
	{
		m_icon = new cGUIPanel[4];
		m_label = new cGUILabel[4];
		m_iCurKingdom = -1;
	}
	
	
	public override void OnNewComponent(cGUIBase obj)
	{
		int n = obj.m_iTag;
		
		switch (obj.m_ID)
		{
		case "layout":
			m_info = (cGUILayout)obj;
			m_info.m_ScrollToBottom = false;
			break;
		case "labText":
			m_labText = (cGUILabel)obj;
			break;
		case "icon":
			m_icon[n] = (cGUIPanel)obj;
			m_icon[n].m_OnMouseClick = OnKingdomClick;
			break;
		case "lab":
			m_label[n] = (cGUILabel)obj;
			m_label[n].m_OnMouseClick = OnKingdomClick;
			break;
		case "btn":
			m_btn = (cGUIButton)obj;
			m_btn.m_OnMouseClick = OnBtnOKClick;
			break;
		case "close":
			m_close = (cGUIButton)obj;
			m_close.m_OnMouseClick = OnCloseClick;
			break;
		}
	}
	
	public override void OnReady()
	{	
		OnLanguage();
	}
	
	public override void OnLanguage()
	{
		m_btn.SetCaption(main.g_StringTable.GetMessage("switchpage", 2));
		m_labText.SetCaption(main.g_StringTable.GetMessage("selectkingdom", 1));
		m_label[0].SetCaption(main.g_StringTable.GetMessage("regionareainfo", 1001));
		m_label[1].SetCaption(main.g_StringTable.GetMessage("regionareainfo", 1002));
		m_label[2].SetCaption(main.g_StringTable.GetMessage("regionareainfo", 1003));
		m_label[3].SetCaption(main.g_StringTable.GetMessage("selectkingdom", 1004));
		// Resets every label to the base color. RebuildInterface calls this before it highlights
		// the selected label.
		foreach (cGUILabel lbl in m_label) lbl.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
	}
	
	public override void OnShow()
	{
		cCityCameraSetting.ToggleControl(2, false);
		cCityCameraSetting.ToggleControl(3, false);
		main.g_2DMapManager.m_bCanCtrl = false;
	}
	
	public override void OnPaint()
	{
		base.OnPaint();
	}
	
	public virtual void RebuildInterface()
	{
		this.OnLanguage();
		if (m_iCurKingdom == -1) return;
		m_label[m_iCurKingdom].SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		m_info.ClearAll();
		// Descriptions are messages 11 to 14, one for each kingdom index from 0 to 3.
		int n = 11 + m_iCurKingdom;
		m_info.ParseMsg(main.g_StringTable.GetMessage("selectkingdom", n));
		m_info.m_ScrollToBottom = false;
	}
	
	public virtual void OnCloseClick(cGUIBase obj)
	{		
		this.Hide();
	}
	
	public virtual void OnBtnOKClick(cGUIBase obj)
	{		
		if (m_iCurKingdom == -1)
		{
			cFormSysVIM SysVIM = null;
	        SysVIM =
	            (cFormSysVIM)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
	         if (SysVIM != null) SysVIM.Parse(main.g_StringTable.GetMessage("selectkingdom_4000"));
		}
		else
		{
			int n = m_iCurKingdom;
			// Index 3 sends 5. Indexes 0 to 2 send 6 to 8, so K1 gives "world_castle 7 ".
			if (n == 3)
			{
				TcpSocket.MudServerMgr.SInput.SendData("world_castle 5 " + m_cmdStr);
			}
			else
			{
				n += 6;
				TcpSocket.MudServerMgr.SInput.SendData("world_castle " + n.ToString() + " " + m_cmdStr);
			}
			this.Hide();
		}
	}
	
	public virtual void OnKingdomClick(cGUIBase obj)
	{
		this.m_iCurKingdom = obj.m_iTag;
		this.RebuildInterface();
	}
	
	public override void OnHide() 
	{	
		cCityCameraSetting.ToggleControl(2, true);
		cCityCameraSetting.ToggleControl(3, true);
		main.g_2DMapManager.m_bCanCtrl = true;
	}

}
