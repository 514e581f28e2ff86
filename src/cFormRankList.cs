/*
 * Shows a scrollable list of official ranks with a detail pane for one rank and one of its ten
 * sections. On show it finds the player's current rank and section from g_PlayerProp.iRank, marks
 * that row, scrolls to it and fills the pane from string-table rows keyed by rank and section.
 * Clicking a row picks that rank at section 1, and the left and right buttons step the section.
 * Each change ends in SetContent, which reads rank name, fame, damage bonuses, salary and an
 * optional message. While the form is open, camera controls 2 and 3 and 2D map control are turned
 * off, and OnHide turns them back on.
 */
using UnityEngine;

[System.Serializable]
public class cFormRankList : cGUIForm
{
	public cGUIButton	m_close;
	public cGUIScrollPanel 	m_ScrollPanel;					// 文字列表
	public cGUIButton	m_pBtnL = null;
	public cGUIButton	m_pBtnR = null;
	public cGUILabel	m_pLbRankName;
	public cGUILabel[]	m_pLbTxt = new cGUILabel[4];
	public cGUILayout	m_pLayoutContent;
	public NodeSample	Sample = new NodeSample();
	
	/// <summary>
	/// Vertical gap between rows, used both for placing rows and for scrolling to the current rank.
	/// </summary>
	public int			SampleStepY = 7;
	
	public int	m_iMaxRank;				// 最大官職等級

	public int m_iNowRank;
	public int m_iNowSection;
	
	/// <summary>
	/// True until the first OnShow, which then sets it to false, so the current rank is worked out
	/// and scrolled to only once.
	/// </summary>
	public bool m_bChange = true;
	
	/// <summary>
	/// Template row built from the "Pnl", "Now" and "Name" components. Each list row is a copy of
	/// it.
	/// </summary>
	[System.Serializable]
	public class NodeSample
	{
		public cGUIPanel	m_Panel;
		public cGUILabel	m_LabelName;
		public cGUIPanel	m_Icon;

		public NodeSample() {}
		public NodeSample(NodeSample obj) { CopyFrom(obj); }
		public virtual void CopyFrom(NodeSample obj)
		{		
			m_Panel = new cGUIPanel();
			m_Panel.m_Rect = obj.m_Panel.m_Rect;
			// New GUIStyle copies keep each row's style separate, so changing one row's look does
			// not change the template or other rows.
			m_Panel.m_GUIStyle = new GUIStyle(obj.m_Panel.m_GUIStyle);
			m_Panel.m_OnMouseClick	= obj.m_Panel.m_OnMouseClick;

			UnityScript.Lang.Array	Child = new UnityScript.Lang.Array();

			m_LabelName = new cGUILabel();
			m_LabelName.m_Rect = obj.m_LabelName.m_Rect;
			m_LabelName.m_GUIStyle = new GUIStyle(obj.m_LabelName.m_GUIStyle);
			m_LabelName.SetIgnoreMouse(true);
			// The label goes in at child index 0 and the icon at index 1. UpdateScroll and
			// SetNowRank read the children at those positions.
			Child.Add(m_LabelName);

			m_Icon = new cGUIPanel();
			m_Icon.m_Rect = obj.m_Icon.m_Rect;
			m_Icon.m_GUIStyle = new GUIStyle(obj.m_Icon.m_GUIStyle);
			m_Icon.SetIgnoreMouse(true);
			Child.Add(m_Icon);

			// 加到Panel的子項
			m_Panel.m_ChildList = Child;
		}
	};
	
	public override void OnNewComponent(cGUIBase obj)
	{
		switch (obj.m_ID)
		{
		case "close":
			m_close = obj as cGUIButton;
			m_close.m_OnMouseClick = OnCloseClick;
			break;
		case "ScrollPnl":
			m_ScrollPanel = obj as cGUIScrollPanel;
			break;
		case "Pnl":
			Sample.m_Panel = obj as cGUIPanel;
			Sample.m_Panel.m_OnMouseClick = OnRank;
			break;
		case "Now":
			Sample.m_Icon = obj as cGUIPanel;
			Sample.m_Icon.SetIgnoreMouse(true);
			break;
		case "Name":
			Sample.m_LabelName = obj as cGUILabel;
			Sample.m_LabelName.SetIgnoreMouse(true);
			break;
		case "BtnL":
			m_pBtnL = obj as cGUIButton;
			m_pBtnL.m_OnMouseClick = OnLeft;
			break;
		case "BtnR":
			m_pBtnR = obj as cGUIButton;
			m_pBtnR.m_OnMouseClick = OnRight;
			break;
		case "RankName":
			m_pLbRankName = obj as cGUILabel;
			m_pLbRankName.SetIgnoreMouse(true);
			break;
		case "labelInfo":
			m_pLbTxt[obj.m_iTag] = obj as cGUILabel;
			m_pLbTxt[obj.m_iTag].SetIgnoreMouse(true);
			break;
		case "layoutInfo":
			m_pLayoutContent = obj as cGUILayout;
			m_pLayoutContent.SetIgnoreMouse(true);
			break;
		}
	}

	public override void OnReady ()
	{
		OnLanguage();
		
		// 最大官職
		m_iMaxRank = main.g_StringTable.GetInt("OfficeRankNum","value");

		// 重建介面
		RebuildInterface();
	}
	
	public override void OnLanguage ()
	{
		m_pLbRankName.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
	}
	
	public virtual void RebuildInterface()
	{
		m_ScrollPanel.m_ChildList = new UnityScript.Lang.Array();
		for(int i=0;i<m_iMaxRank;i++)
			AddDataListNode(i);

		m_ScrollPanel.OnReady();
	}
	public virtual void AddDataListNode(int iIndex)
	{
		NodeSample node = new NodeSample(Sample);
		int n = m_ScrollPanel.m_ChildList.length;
		Rect pRect = Sample.m_Panel.m_Rect;

        // Row n sits at step + n*(height + step). For example, a height of 40 and a step of 7 put
        // row 3 at y = 7 + 3*47 = 148.
        node.m_Panel.m_Rect.y = SampleStepY+pRect.height * n + SampleStepY * n;
		node.m_Panel.m_iTag = n;

		// Rank names are read from the "RankList" message entries starting at offset 3, so row 0
		// uses entry 3.
		string strName = main.g_StringTable.GetMessage("RankList",iIndex+3);
		node.m_LabelName.SetCaption(strName);

		m_ScrollPanel.m_ChildList.Add(node.m_Panel);
	}

	// 設定等級
	public virtual void OnRank(cGUIBase btn)
	{
		m_iNowRank = btn.m_iTag;
		m_iNowSection = 1;

		UpdateScroll(m_iNowRank);
		SetContent();
	}

	// 左右按鈕
	public virtual void OnLeft(cGUIBase btn)
	{
		m_iNowSection--;
		SetContent();
	}
	public virtual void OnRight(cGUIBase btn)
	{
		m_iNowSection++;
		SetContent();
	}

	// 更新List位置效果
	public virtual void UpdateScroll(int iIdx)
	{
		int n = m_ScrollPanel.m_ChildList.length;

		for(int i=0;i<n;i++)
		{
			cGUIPanel pPanel = m_ScrollPanel.m_ChildList[i]  as cGUIPanel;
			cGUILabel pLabel = pPanel.m_ChildList[0]  as cGUILabel;
	
			if(pPanel != null)
				if(m_iNowRank == i)
				{
					pPanel.SetIcon("Assets/Resources/Interface/Texture/Btn002.tga");
					if(pLabel != null)
						pLabel.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
				}
				else
				{
					pPanel.SetIcon("Assets/Resources/Interface/Texture/Btn001.tga");
					if(pLabel != null)
						pLabel.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
				}
		}
	}
	
	public override void OnShow ()
	{
		bool b = true;
		
		cCityCameraSetting.ToggleControl(2, false);
		cCityCameraSetting.ToggleControl(3, false);
		
		main.g_2DMapManager.m_bCanCtrl = false;
		
		if(m_bChange == b)
		{
			SetNowRank();
			m_bChange = false;

			// 卷軸捲動到當前的官職	
			Vector2 pos = new Vector2(0, (Sample.m_Panel.m_Rect.height + SampleStepY) * (m_iNowRank - 1));	
			// Scrolls so the row above the current rank is at the top, (height + step)*(rank - 1).
			// For rank index 0 this gives a negative offset.
			m_ScrollPanel.SetScrollPos(pos);
		}
	}

	public override void OnHide ()
	{
			cCityCameraSetting.ToggleControl(2, true);
			cCityCameraSetting.ToggleControl(3, true);

		main.g_2DMapManager.m_bCanCtrl = true;
	}

	// 設定現在官階
	public virtual void SetNowRank()
	{
		// Every ten points of iRank form one rank row, and the remainder is the section, with 0
		// mapped to 10. For example, iRank 25 gives row 2, section 5, and iRank 30 gives row 2,
		// section 10.
		m_iNowRank = (main.g_PlayerProp.iRank - 1) / 10;
		
		for(int i=0;i<m_iMaxRank;i++)
		{
			cGUIPanel pPanel = m_ScrollPanel.m_ChildList[i]  as cGUIPanel;
			if(pPanel != null)
			{
				cGUIPanel pIcon = pPanel.m_ChildList[1]  as cGUIPanel;
				if(pIcon != null)
					if(i == m_iNowRank)
						pIcon.SetIcon("Assets/Resources/Interface/Texture/add026.tga");
					else
						pIcon.SetIcon(null);
			}
		}
		m_iNowSection = main.g_PlayerProp.iRank % 10;
		
		if( m_iNowSection == 0)
			m_iNowSection = 10;

		UpdateScroll(m_iNowRank);
		SetContent();
	}

	// 設定內容
	public virtual void SetContent()
	{
		// The string-table key combines both values, so row 2, section 5 gives 12301025.
		int	idx = m_iNowRank * 10 + m_iNowSection + 12301000;

		// 設定官位
		string strName = main.g_StringTable.GetString(idx.ToString(),"crank_name");
		m_pLbRankName.SetCaption(strName);
		
		// 設定威望
		string strFame = main.g_StringTable.GetString(idx.ToString(),"fame");
		m_pLbTxt[0].SetCaption(strFame);
		
		// 設定力量加成
		string strDamage = main.g_StringTable.GetString(idx.ToString(),"increase_dmg");
		m_pLbTxt[1].SetCaption("+"+strDamage+"%");

		// 設定力量減傷
		strDamage = main.g_StringTable.GetString(idx.ToString(),"decrease_dmg");
		m_pLbTxt[2].SetCaption("+"+strDamage+"%");
		
		// 設定薪水
		string strTroop = main.g_StringTable.GetString(idx.ToString(),"salary");
		m_pLbTxt[3].SetCaption(strTroop);
		
		// 設定Layout內容
		string strMsg = main.g_StringTable.GetString(idx.ToString(),"ui_msg");

		m_pLayoutContent.ClearAll();
		if(strMsg != "Null" && strMsg != "0")
		{
			int nFunc1Param = main.g_StringTable.GetInt(idx.ToString(),"func1_param1");
			string str = string.Empty;

            // Only values above 100 add a hero name. The hero key is read from the "func1_param"
            // column suffixed with PlayerKD and is then looked up for its "hero_name".
            if (nFunc1Param != 0 && nFunc1Param > 100)
			{
				str = "func1_param" + main.g_PlayerProp.PlayerKD;
				str = main.g_StringTable.GetString(idx.ToString(),str);
				str = main.g_StringTable.GetString(str,"hero_name");
			}
                
			m_pLayoutContent.ParseMsg(strMsg + str);
		}
		

		// 顯示隱藏左右按鈕
		if(m_iNowSection<2)
			m_pBtnL.Hide();
		else
			m_pBtnL.Show();

		if(m_iNowSection>9)
			m_pBtnR.Hide();
		else
			m_pBtnR.Show();
	}
	
	public virtual void OnBarClick(cGUIPanel obj)
	{
	}

	public virtual void OnCloseClick(cGUIBase obj)
	{
		Hide();
	}
}
