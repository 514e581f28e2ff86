/*
 * Shows a board list inside a common tabbed form. OnShow adds four tabs, selects the board tab and
 * loads the sections from the player's XML loader. InitialScrollBar clones the t_Base template
 * once per section, stacks the clones down the scroll panel and collects each clone's left and
 * right labels. ShowScrollBar highlights the current row and fills the labels with the section
 * name and time. A row click goes through OnListClick to UpdateUI, which moves the highlight and
 * parses that section's text into m_Layout. InitialScrollBar must run before ShowScrollBar or
 * UpdateUI, because they index its arrays by row.
 */
using UnityEngine;
using UnityScript.Lang;
using System;
using Boo.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class cFormBoard : cFormCommonTab
{	
	//scroll bar
	public cGUIPanel m_Title;
	public cGUIScrollPanel m_ScrollBar;
	public cGUILayout m_Layout;
	public cGUIPanel t_Base;
	public cGUILabel t_LeftLabel;
	public cGUILabel t_RightLabel;
	
	public Array m_Base;
	public Array m_LeftLabel;
	public Array m_RightLabel;
	public Array m_Section; //資料
	
	public int X_offset;
	public int Y_offset;
	public int i_CurSelect;
	
	public cFormBoard ()
	{
		m_Base = new Array();
		m_LeftLabel = new Array();
		m_RightLabel = new Array();
		m_Section = new Array();
		
		X_offset = 5;
		Y_offset = 10;		
	}

	public override void OnNewComponent(cGUIBase obj)
	{
		switch (obj.m_ID)
		{
		    case "Title": 
				m_Title = obj as cGUIPanel;
				break;
			case "ScrollBar":
				m_ScrollBar = obj as cGUIScrollPanel;
				break;
			case "Layout":
				m_Layout = obj as cGUILayout;
				break;
			case "t_Base":
				t_Base = obj as cGUIPanel;
				break;
			case "t_LeftLabel":
				t_LeftLabel = obj as cGUILabel;
				break;
			case "t_RightLabel":
				t_RightLabel = obj as cGUILabel;
				break;	
			default:
				break;
		}
	}
	
	public override void OnShow (cFormCommon pFormCommon)
	{		
		//因為只有這邊會用到，而且工作要快，就不分開做了，直接show時放在同一邊做
		pFormCommon.AddTab(eFormCommonTab.eTabBoard);
		pFormCommon.AddTab(eFormCommonTab.eTabSysMail);
		pFormCommon.AddTab(eFormCommonTab.eTabUserMail);
		pFormCommon.AddTab(eFormCommonTab.eTabWarMail);
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabBoard);
		m_Section = main.g_PlayerProp.XMLLoader.XMLParseBoard();
		// A null section list ends OnShow early, so the rows and selection from the last show stay
		// as they were.
		if (m_Section == null)
			return;
		
		i_CurSelect = 0;
		InitialScrollBar();
		ShowScrollBar();
	}
	
	public virtual void InitialScrollBar()
	{
		m_ScrollBar.m_ChildList.Clear();
		m_Base.Clear();
		m_LeftLabel.Clear();
		m_RightLabel.Clear();
		
		for(int i = 0; i < m_Section.Count; i++)
		{
			cGUIPanel Temp = new cGUIPanel();
			Temp.m_GUIStyle = new GUIStyle();
			t_Base.CopyTo(Temp);
			Temp.SetVisible(true);
			int x = X_offset;
			// Rows are spaced by the row height plus half of Y_offset, using integer division;
			// with Y_offset 10 and a height of 40, row 0 sits at y 10 and row 2 at 10 + 2*45 =
			// 100.
			int y = Mathf.FloorToInt(Y_offset + i * (Temp.m_Rect.height + Y_offset / 2));
			Temp.m_Rect.x = x;
			Temp.m_Rect.y = y;
			m_ScrollBar.m_ChildList.Add(Temp);
			int count = Temp.m_ChildList.Count;
			// The tag holds the row index, so OnListClick can pass it to UpdateUI to pick the
			// section.
			m_Base.Add(Temp);
			(m_Base[i] as cGUIPanel).m_iTag = i;
			(m_Base[i] as cGUIPanel).m_OnMouseClick = new AnonymousDelegate_cGUIBase(this.OnListClick);
			// The clone's labels are found by their ID and set to ignore the mouse.
			for (int j = 0; j < count; j++)
			{
				string _Name = (Temp.m_ChildList[j] as cGUIBase).m_ID;
				switch(_Name)
				{
				case "t_LeftLabel":
					m_LeftLabel.Add(Temp.m_ChildList[j] as cGUILabel);
					(m_LeftLabel[i] as cGUILabel).SetIgnoreMouse(true);
					break;
				case "t_RightLabel":
					m_RightLabel.Add(Temp.m_ChildList[j] as cGUILabel);
					(m_RightLabel[i] as cGUILabel).SetIgnoreMouse(true);
					break;
				}
			}
		}
		
		m_ScrollBar.OnReady();
	}
	
	public virtual void OnListClick(cGUIBase obj)
	{
		UpdateUI(obj.m_iTag);
	}
	
	public virtual void UpdateUI(int Tag)
	{
		// The old row gets the first icon back before i_CurSelect moves to Tag, and only then does
		// the new row get the second icon; both steps read i_CurSelect, so their order matters.
		var _IconPath = "Assets/Resources/Interface/Texture/Btn051.tga" ;
		(m_Base[i_CurSelect] as cGUIPanel).SetIcon(_IconPath);
		i_CurSelect = Tag;
		_IconPath = "Assets/Resources/Interface/Texture/Btn052.tga";
		(m_Base[i_CurSelect] as cGUIPanel).SetIcon(_IconPath);
		
		var Text = (m_Section[i_CurSelect] as Section).m_BoardText;
		// The layout is cleared first, so the new section's text replaces the old text rather than
		// adding to it.
		m_Layout.ClearAll();
		m_Layout.ParseMsg(Text);
	}
	
	public virtual void ShowScrollBar()
	{
		// On first show i_CurSelect is 0, so the first section is highlighted and its text is
		// shown.
		UpdateUI(i_CurSelect);
		//left label
		for(int i = 0; i < m_Base.Count; i++)
		{
			(m_LeftLabel[i] as cGUILabel).SetCaption((m_Section[i] as Section).m_BoardName);
			(m_RightLabel[i] as cGUILabel).SetCaption((m_Section[i] as Section).m_BoardTime);
		}
	}
	
	public override void OnLanguage ()
	{
	}

	
	public override void OnReady()
	{
		OnLanguage();		
	}
}
