/*
 * Shows the two army types of one selected hero, a grid of possible next army icons for each, and
 * a list of requirement check boxes that decide whether the transfer button is enabled. Widgets
 * arrive through OnNewComponent and are filed by their tag. SetHero is the entry point: it stores
 * the hero index, then InitialScrollBar builds the icon panels, ShowScrollBar gives each panel its
 * army id and icon, and UpdateUI fills the labels and requirement rows. That order matters,
 * because ShowScrollBar indexes the panels that InitialScrollBar has just created. Pressing
 * transfer opens a cFormMultiUse confirmation, and its callback EnsureArmyTransfer sends the
 * command to the server.
 */
using UnityEngine;
using System;

[System.Serializable]
public class cFormArmyTransfer : cGUIForm
{
	//---Title
	public cGUILabel        m_ViewTitle;
	
	/// <summary>
	/// Each two-element array below holds one widget per army slot. Slot i is filled from the
	/// hero's m_iArmyType[i], and OnMyArmyClick uses a panel's tag as that slot index.
	/// </summary>
	public cGUILabel[]      m_LastArmyTypeTitle=new cGUILabel[2];//Last top
	
	public cGUILabel[]      m_LastArmyTypeTitleLevel=new cGUILabel[2];//Last info
	public cGUIPanel[]      m_LastArmyTypePanel=new cGUIPanel[2];//Last info
	public cGUILabel[]      m_LastArmyTypeLabel=new cGUILabel[2];//Last info
	public cGUILabel[]      m_OrientLabel=new cGUILabel[2];
	
	public cGUILabel[]      m_NextArmyTypeTitle=new cGUILabel[2];//middle
	
	public cGUILabel[]      m_NextArmyTypeTitleLevel=new cGUILabel[2];//middle
	public cGUIScrollPanel[] m_NextArmyTypeScroll=new cGUIScrollPanel[2];//two scroll
	public cGUILabel[]      m_Expect=new cGUILabel[2];
	public cGUIPanel        templete;
	/// <summary>
	/// These lists mirror the children of the left and right scroll panels, so ShowScrollBar can
	/// reach panel i by index. InitialScrollBar empties them and rebuilds them together with the
	/// scroll children.
	/// </summary>
	public  UnityScript.Lang.Array  m_ListPanel_Left  = new UnityScript.Lang.Array();
	public  UnityScript.Lang.Array  m_ListPanel_Right = new UnityScript.Lang.Array();
	
	//btn
	public cGUILabel        m_InfoTitle;
	/// <summary>
	/// These are four requirement rows. UpdateUI decides how many are shown from the hundreds digit
	/// of slot 0's army type: one row for digits 1 and 2, all four for digit 3, and none otherwise.
	/// </summary>
	public cGUICheckBox[]   m_RestrictCheckBox=new cGUICheckBox[4];
	public cGUILabel[]      m_RestrictLabel=new cGUILabel[4];
	
	public cGUIButton[]     m_Btn=new cGUIButton[2];
	
	public cGUILabel      m_LimitLabel;
	
	/// <summary>
	/// Every method reads the hero through this index, so SetHero must run before the lists or
	/// labels are refreshed.
	/// </summary>
	public int m_iSelHero;
	public int m_iSelHeroArmyType;
	
	/// <summary>
	/// These are the pixel gaps used by InitialScrollBar's three-column grid. The vertical gap
	/// between rows is only Y_offset/2, using integer division, so 6 gives 3.
	/// </summary>
	public int X_offset=6,Y_offset=6;
	
	public cGUIPanel[] m_Arrow=new cGUIPanel[2];
	
	/// <summary>
	/// The switch routes each created widget by its ID and stores it at index m_iTag. Paired
	/// widgets need tag 0 or 1, and restriction widgets need tag 0 to 3; any other tag makes the
	/// array store throw.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		switch (obj.m_ID)
		{
		case "ViewTitle":
			m_ViewTitle = obj as cGUILabel;
			break;
		
		case "LastArmyTypeTitle"://大兵種名字
			m_LastArmyTypeTitle[obj.m_iTag] = obj as cGUILabel;
			break;
		case "LastArmyTypeTitleLevel":
			m_LastArmyTypeTitleLevel[obj.m_iTag] = obj as cGUILabel;
			break;
		case "LastArmyTypePanel":
			m_LastArmyTypePanel[obj.m_iTag] = obj as cGUIPanel;
			m_LastArmyTypePanel[obj.m_iTag].m_OnMouseClick =OnMyArmyClick;
			break;		
		case "LastArmyTypeLabel":
			m_LastArmyTypeLabel[obj.m_iTag] = obj as cGUILabel;
		break;
			
			
		case "NextArmyTypeTitle":
			m_NextArmyTypeTitle[obj.m_iTag] = obj as cGUILabel;
			break;
		case "NextArmyTypeTitleLevel":
			m_NextArmyTypeTitleLevel[obj.m_iTag] = obj as cGUILabel;
			break;
		
		case "NextArmyTypeScroll":
			m_NextArmyTypeScroll[obj.m_iTag] = obj as cGUIScrollPanel;
			break;
		
		
		case "InfoTitle":
			m_InfoTitle = obj as cGUILabel;
		break;
		case "RestrictCheckBox":
			m_RestrictCheckBox[obj.m_iTag] = obj as cGUICheckBox;
			// Mouse input is ignored so the player cannot toggle these boxes. Their state comes
			// only from UpdateUI.
			m_RestrictCheckBox[obj.m_iTag].SetIgnoreMouse(true);
		break;
		case "RestrictLabel":
			if (main.__define_eng__)
				obj.m_GUIStyle.wordWrap=true;
			m_RestrictLabel[obj.m_iTag] = obj as cGUILabel;
		break;
		case "Btn":
			m_Btn[obj.m_iTag] = obj as cGUIButton;
			m_Btn[obj.m_iTag].m_OnMouseClick = OnBtnClick;
		break;
		case "templete":
			templete=obj as cGUIPanel;
			break;
		case "Expect":
			m_Expect[obj.m_iTag]=obj as cGUILabel;
		break;
		
		case "OrientLabel":
			m_OrientLabel[obj.m_iTag]=obj as cGUILabel;
			break;
			
		case "Arrow":
			m_Arrow[obj.m_iTag]=obj as cGUIPanel;
			break;
		
		case "LimitLabel":
			m_LimitLabel=obj as cGUILabel;
			break;
		}
	}
	/// <summary>
	/// OnLanguage dereferences every stored widget, so all of them must have been registered by the
	/// time OnReady runs.
	/// </summary>
	public override void OnReady()
	{
		OnLanguage();
	}
	
	/// <summary>
	/// The clicked panel's tag, 0 or 1, picks the army slot, and the full army type from that slot
	/// is passed to the army info form. Nothing happens if that form is not found.
	/// </summary>
	public virtual void  OnMyArmyClick (cGUIBase obj)
	{
		cGUIForm form = (main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormArmyInfo));
		if (form!=null)
		{
			(form as cFormArmyInfo).SetArmy
				(main.g_PlayerProp.GetHero(m_iSelHero).m_iArmyType[obj.m_iTag]);
			((cGUIForm)(form as cFormArmyInfo)).ShowToFront();
		}
	}
	
	/// <summary>
	/// Tag 0 closes the form. Tag 1 asks for confirmation first and registers EnsureArmyTransfer as
	/// the dialog callback, so the request is sent only after the player confirms.
	/// </summary>
	public virtual void OnBtnClick(cGUIBase obj)
	{
		switch (obj.m_iTag)
		{
		case 0:
			Hide();
		break;
		case 1:
			#region 转兵培
			{
				cGUIForm form = (main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormMultiUse));
				if (form!=null)
				{
					(form as cFormMultiUse).m_OnSelected = EnsureArmyTransfer;
					(form as cFormMultiUse).SetContent
						(
						main.g_StringTable.GetMessage("ArmyTransfer_300")
						,main.g_StringTable.GetMessage("ArmyTransfer_301")
						);
					(form as cFormMultiUse).Popup();
				}
			}
		#endregion
		break;
		}
	}
	
	/// <summary>
	/// Choice 0 is the confirming answer. Any other index leaves the form open and sends nothing.
	/// For hero 7 the command sent is "hero 9 7".
	/// </summary>
	public virtual void EnsureArmyTransfer (int index)
	{
		#region 若確認  則 送去轉兵培
		if (index == 0)
		{
			TcpSocket.MudServerMgr.SInput.SendData("hero 9 "+m_iSelHero);
			this.Hide();
		}
		#endregion
	}
	
	/// <summary>
	/// This sets the static captions and colours only. The restriction label captions depend on the
	/// hero and are set later, in UpdateUI.
	/// </summary>
	public override void OnLanguage()
	{
		m_ViewTitle.SetTextColor    (cGUIDesktop.g_GUIColor["90701001"]);
		m_ViewTitle.SetCaption(main.g_StringTable.GetMessage("ArmyTransfer_303"));
		
		m_InfoTitle.SetTextColor    (cGUIDesktop.g_GUIColor["90701001"]);
		m_InfoTitle.SetCaption(main.g_StringTable.GetMessage("ArmyTransfer_102"));
		
		m_Btn[1].SetTextColor       (cGUIDesktop.g_GUIColor["90701001"]);	
		m_Btn[1].SetCaption(main.g_StringTable.GetMessage("ArmyTransfer_101"));
		
		m_LimitLabel.SetTextColor   (cGUIDesktop.g_GUIColor["90701012"]);	
		m_LimitLabel.SetCaption(main.g_StringTable.GetMessage("ArmyTransfer_302"));
		
		
		for (int i =0;i<2;i++)
		{
			m_LastArmyTypeLabel[i].SetTextColor    (cGUIDesktop.g_GUIColor["90701001"]);//上兵種名
			
			m_LastArmyTypeTitleLevel[i].SetTextColor       (cGUIDesktop.g_GUIColor["90701012"]);//當等級
			m_LastArmyTypeTitle[i].SetTextColor    (cGUIDesktop.g_GUIColor["90701001"]);//當兵種
			m_OrientLabel[i].SetTextColor    (cGUIDesktop.g_GUIColor["90701001"]);//向下
			m_NextArmyTypeTitle[i].SetTextColor    (cGUIDesktop.g_GUIColor["90701001"]);//兵種名
			
			m_NextArmyTypeTitleLevel[i].SetTextColor       (cGUIDesktop.g_GUIColor["90701012"]);
			m_Expect[i].SetTextColor (cGUIDesktop.g_GUIColor["90701001"]);//預期
			
			m_OrientLabel[i].SetCaption(main.g_StringTable.GetMessage("ArmyTransfer_100"));
			m_Expect[i].SetCaption (main.g_StringTable.GetMessage("ArmyTransfer_103"));
				
			m_Arrow[i].m_fRotate=90;
		}
		
		m_RestrictLabel[0].SetTextColor   (cGUIDesktop.g_GUIColor["90701001"]);
		m_RestrictLabel[1].SetTextColor   (cGUIDesktop.g_GUIColor["90701001"]);
		m_RestrictLabel[2].SetTextColor   (cGUIDesktop.g_GUIColor["90701001"]);
		m_RestrictLabel[3].SetTextColor   (cGUIDesktop.g_GUIColor["90701001"]);
	}
	
	public override void OnShow()
	{
	}
	public override void OnHide()
	{
	}
	
	#region set Hero and parameter related
	/// <summary>
	/// The number of icons per side comes from the hundreds digit of slot 0's army type: digit 1
	/// gives 3 icons, digits 2 and 3 give 6, and anything else gives none. Panel i sits in column
	/// i%3 and row i/3. With 60-by-60 panels and offsets of 6, panel 4 lands at x = 6 + 1*(60+6) =
	/// 72 and y = 6 + 1*(60+3) = 69.
	/// </summary>
	public virtual  void InitialScrollBar()
	{
		#region 清除舊的panel
		// The old panels are dropped from both the scroll children and the mirror lists, so a new
		// hero never shows leftovers from the previous one.
		m_NextArmyTypeScroll[0].m_ChildList.Clear();
		m_NextArmyTypeScroll[1].m_ChildList.Clear();
		m_ListPanel_Left.Clear();
		m_ListPanel_Right.Clear();
		#endregion
		int nType = main.g_PlayerProp.GetHero(m_iSelHero).m_iArmyType[0]/100%10;
		int num=0;
		switch (nType)
		{
		case 0://lock
		break;
		case 1://兵
			num = 3;
		break;
		case 2://宗
			num = 6;
		break;
		case 3://術
			num = 6;
		break;
		case 4://護
		break;
		}
		for (int i = 0;i<num;i++)
		{
			// The left and right scrolls each get their own copy of the template, so every panel
			// can carry its own tag and icon.
			cGUIPanel tempPanel = new cGUIPanel();
			cGUIPanel tempPanel2 = new cGUIPanel();
			tempPanel.m_GUIStyle = new GUIStyle();
			tempPanel2.m_GUIStyle = new GUIStyle();
			templete.CopyTo(tempPanel);
			templete.CopyTo(tempPanel2);
			tempPanel.SetVisible(true);
			tempPanel2.SetVisible(true);
			int x =(int) (X_offset+ i%3 * (tempPanel.m_Rect.width+X_offset));
			int y = (int)(Y_offset+ i/3 * (tempPanel.m_Rect.height+Y_offset/2));
			tempPanel.m_Rect.x = x;
			tempPanel.m_Rect.y = y;
			
			tempPanel2.m_Rect.x = x;
			tempPanel2.m_Rect.y = y;
			
			m_NextArmyTypeScroll[0].m_ChildList.Add(tempPanel);
			m_NextArmyTypeScroll[1].m_ChildList.Add(tempPanel2);
			m_ListPanel_Left.Add(tempPanel);
			m_ListPanel_Right.Add(tempPanel2);
			(m_ListPanel_Left[i] as cGUIPanel).m_OnMouseClick=this.OnListClick;
			(m_ListPanel_Right[i] as cGUIPanel).m_OnMouseClick=this.OnListClick;
		}
		// OnReady is called on each scroll only after all of its children have been added.
		m_NextArmyTypeScroll[0].OnReady();
		m_NextArmyTypeScroll[1].OnReady();
	}
	/// <summary>
	/// When slot 0's hundreds digit is 4 or more, only the m_Expect labels are shown. Below that,
	/// every panel gets an army id built from the slot's thousands-and-above part, then the next
	/// digit up, then the two-digit index counted from 1. For example, slot 0 = 21205 gives 21,
	/// then 3, then "01", so panel 0 gets the id 21301.
	/// </summary>
	public virtual  void ShowScrollBar()
	{
		int nType = main.g_PlayerProp.GetHero(m_iSelHero).m_iArmyType[0]/100%10;
		int tmpArmyType;
		string tmpLastLevel = "{0:00}";
		string armyLv = null;
		string tmpArmyId = null;
		
		if (nType>=4)
		{
			m_Expect[0].Show();
			m_Expect[1].Show();
		}
		else
		{
			m_Expect[0].Hide();
			m_Expect[1].Hide();	
			for (int i = 0;i<m_NextArmyTypeScroll[0].m_ChildList.Count;i++)
			{
				tmpArmyType = main.g_PlayerProp.GetHero(m_iSelHero).m_iArmyType[0]/1000;
				armyLv = string.Format(tmpLastLevel,i+1);
				tmpArmyId = tmpArmyType.ToString() +(nType+1).ToString() + armyLv;

				(m_ListPanel_Left[i] as cGUIPanel).m_iTag=int.Parse(tmpArmyId);
				// The id is looked up in the string table under "army_icon" to get a file name,
				// and the interface texture folder is put in front of it.
				tmpArmyId = main.g_StringTable.GetString(tmpArmyId,"army_icon");
				tmpArmyId = "Assets/Resources/Interface/Texture/"+tmpArmyId;
				(m_ListPanel_Left[i] as cGUIPanel).SetIcon(tmpArmyId);
				
				// The right column uses slot 1's upper digits but the same digit taken from slot
				// 0, so both columns step to the same next level.
				tmpArmyType = main.g_PlayerProp.GetHero(m_iSelHero).m_iArmyType[1]/1000;
				armyLv = string.Format(tmpLastLevel,i+1);
				tmpArmyId = tmpArmyType.ToString() +(nType+1).ToString() + armyLv;
				
				(m_ListPanel_Right[i] as cGUIPanel).m_iTag=int.Parse(tmpArmyId);
				tmpArmyId = main.g_StringTable.GetString(tmpArmyId,"army_icon");
				tmpArmyId = "Assets/Resources/Interface/Texture/"+tmpArmyId;
				(m_ListPanel_Right[i] as cGUIPanel).SetIcon(tmpArmyId);
				
			}
		}
	}
	
	/// <summary>
	/// The tag of a list panel is the full army id that ShowScrollBar assigned, so the info form
	/// receives that id directly.
	/// </summary>
	public virtual  void OnListClick(cGUIBase obj)
	{
			cGUIForm form = (main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormArmyInfo));
			if (form!=null)
			{
				(form as cFormArmyInfo).SetArmy(obj.m_iTag);
				((cGUIForm)(form as cFormArmyInfo)).ShowToFront();
			}
	}
	//當選擇某個hero時
	public virtual  void SetHero(int HeroID)
	{
		// The later calls all read m_iSelHero, so it must be stored first, and ShowScrollBar
		// relies on the panels that InitialScrollBar creates.
		m_iSelHero = HeroID;
		m_iSelHeroArmyType = main.g_PlayerProp.GetHero(m_iSelHero).m_iArmyType[0];
		InitialScrollBar ();
		ShowScrollBar ();
		UpdateUI();
		judgementBtn();
	}
	//判斷按鈕
	public virtual  void judgementBtn()
	{
		
	}
	
	/// <summary>
	/// The name key combines slot 0's digits from the ten-thousands place up, slot i's thousands
	/// digit, and "101". For example, slot 0 = 21205 and slot 1 = 34302 give 2, then 4, then "101",
	/// which is "24101" for slot 1. Both the last and the next title of that slot show that name.
	/// </summary>
	public virtual  void UpdateUI()
	{
		int ArmyId;
		ArmyId = default(int);
		
		int tmpArmyId =main.g_PlayerProp.GetHero(m_iSelHero).m_iArmyType[0]/10000;
		
		int nLevel;
		nLevel = default(int);
		string armyName = null;
		int nType;
		nType = default(int);
		string iconPath ;
		//兵種名稱
		for (int i=0;i<2;i++)
		{
			ArmyId = main.g_PlayerProp.GetHero(m_iSelHero).m_iArmyType[i];
			//取得下一大轉for 兵士名稱
			nLevel = ArmyId/1000%10;
			armyName = tmpArmyId.ToString()+(nLevel).ToString()+"101";
			
			//取得第幾小轉 lable
			m_LastArmyTypeTitle[i].SetCaption(main.g_StringTable.GetString(armyName,"army_name"));
			m_NextArmyTypeTitle[i].SetCaption(main.g_StringTable.GetString(armyName,"army_name"));

			// The level captions follow slot i's hundreds digit. Any value other than 1, 2 or 3
			// leaves the captions as they were.
			nType = ArmyId/100%10;
			switch (nType)
			{
			case 1:
				m_LastArmyTypeTitleLevel[i].SetCaption(main.g_StringTable.GetMessage("ArmyTransfer_001"));
				m_NextArmyTypeTitleLevel[i].SetCaption(main.g_StringTable.GetMessage("ArmyTransfer_002"));
			break;
			case 2:
				m_LastArmyTypeTitleLevel[i].SetCaption(main.g_StringTable.GetMessage("ArmyTransfer_002"));
				m_NextArmyTypeTitleLevel[i].SetCaption(main.g_StringTable.GetMessage("ArmyTransfer_003"));
			break;
			case 3:
				m_LastArmyTypeTitleLevel[i].SetCaption(main.g_StringTable.GetMessage("ArmyTransfer_003"));
				m_NextArmyTypeTitleLevel[i].SetCaption(main.g_StringTable.GetMessage("ArmyTransfer_004"));
			break;
		}
			//取得 icon
			iconPath =
				"Assets/Resources/Interface/Texture/"
				+
			main.g_StringTable.GetString(ArmyId.ToString(),"army_icon");

			(m_LastArmyTypePanel[i] as cGUIPanel).SetIcon(iconPath);
			// The current army's own name and icon are looked up by the full army type.
			m_LastArmyTypeLabel[i].SetCaption(main.g_StringTable.GetString(ArmyId.ToString(),"army_name"));
		}

		// When slot 0's hundreds digit is 4 or more, the limit label replaces both next-army
		// titles. Otherwise the titles are shown and the limit label is hidden.
		if (main.g_PlayerProp.GetHero(m_iSelHero).m_iArmyType[0]/100%10>=4)
		{
			m_LimitLabel.SetVisible(true);
			
			this.m_NextArmyTypeTitle[0].SetVisible(false);
			this.m_NextArmyTypeTitleLevel[0].SetVisible(false);
			this.m_NextArmyTypeTitle[1].SetVisible(false);
			this.m_NextArmyTypeTitleLevel[1].SetVisible(false);
		}
		else
		{
			m_LimitLabel.SetVisible(false);
			
			this.m_NextArmyTypeTitle[0].SetVisible(true);
			this.m_NextArmyTypeTitleLevel[0].SetVisible(true);
			this.m_NextArmyTypeTitle[1].SetVisible(true);
			this.m_NextArmyTypeTitleLevel[1].SetVisible(true);
		}
		
		
		// A requirement's box is checked when the requirement is met. Digit 1 needs hero level 20
		// or more, and digit 2 needs level 40 or more. Digit 3 needs all four of these: rebirth 13
		// or more, an ordeal stage at least the table value, spirit of 10000 or more, and crystal
		// of 1000000 or more. Any other digit hides every row and disables the button.
		switch (main.g_PlayerProp.GetHero(m_iSelHero).m_iArmyType[0]/100%10)
		{
		case 1:
			m_RestrictLabel[0].SetCaption(main.g_StringTable.GetMessage("ArmyTransfer_210"));
			m_RestrictLabel[1].SetCaption(string.Empty);
			m_RestrictLabel[2].SetCaption(string.Empty);
			m_RestrictLabel[3].SetCaption(string.Empty);
			m_RestrictCheckBox[0].m_bDown=
				(main.g_PlayerProp.GetHero(m_iSelHero).m_iLevel<20)?false:true;
				m_RestrictCheckBox[0].Show();
				m_RestrictCheckBox[1].Hide();
				m_RestrictCheckBox[2].Hide();
				m_RestrictCheckBox[3].Hide();
				
				if(m_RestrictCheckBox[0].m_bDown)
				m_Btn[1].m_bEnabled=true;
				else
				m_Btn[1].m_bEnabled=false;
		break;
		case 2:
			m_RestrictLabel[0].SetCaption(main.g_StringTable.GetMessage("ArmyTransfer_220"));
			m_RestrictLabel[1].SetCaption(string.Empty);
			m_RestrictLabel[2].SetCaption(string.Empty);
			m_RestrictLabel[3].SetCaption(string.Empty);
			m_RestrictCheckBox[0].m_bDown=
				(main.g_PlayerProp.GetHero(m_iSelHero).m_iLevel<40)?false:true;
				m_RestrictCheckBox[0].Show();
				m_RestrictCheckBox[1].Hide();
				m_RestrictCheckBox[2].Hide();
				m_RestrictCheckBox[3].Hide();
				
				if(m_RestrictCheckBox[0].m_bDown)
				m_Btn[1].m_bEnabled=true;
				else
				m_Btn[1].m_bEnabled=false;
		break;
		case 3:
			m_RestrictLabel[0].SetCaption(main.g_StringTable.GetMessage("ArmyTransfer_230"));
			m_RestrictLabel[1].SetCaption(main.g_StringTable.GetMessage("ArmyTransfer_231"));
			m_RestrictLabel[2].SetCaption(main.g_StringTable.GetMessage("ArmyTransfer_232"));
			m_RestrictLabel[3].SetCaption(main.g_StringTable.GetMessage("ArmyTransfer_233"));
			
			m_RestrictCheckBox[0].m_bDown=
				(main.g_PlayerProp.GetHero(m_iSelHero).m_iReBirth<13)?false:true;
				m_RestrictCheckBox[0].Show();

				// If the table returns a negative value, 51 is used as the required ordeal stage
				// instead.
				int factionLv = main.g_StringTable.GetInt("ArmyLimitedOrdealStage","value");
				if (factionLv <0) factionLv = 51;
				m_RestrictCheckBox[1].m_bDown=
				(main.g_PlayerProp.m_bOrdealStage<factionLv)?
					false:true;
				m_RestrictCheckBox[1].Show();
				
				m_RestrictCheckBox[2].m_bDown=(main.g_PlayerProp.m_iSpirit<10000)?
					false:true;
				m_RestrictCheckBox[2].Show();
				
				m_RestrictCheckBox[3].m_bDown=(main.g_PlayerProp.iResCrystal<1000000)?
					false:true;
				m_RestrictCheckBox[3].Show();
				
			// The transfer button is enabled only when all four boxes are checked. For example, if
			// three are met, nDown is 3 and the button stays disabled.
			int nDown;	
			nDown=0;
			for (int k=0;k<4;k++)
				if (m_RestrictCheckBox[k].m_bDown)
					nDown++;
			if (nDown==4)
				m_Btn[1].m_bEnabled=true;
			else
				m_Btn[1].m_bEnabled=false;
		break;
		default:
			{
				for (int i=0;i<4;i++)
				{
					m_RestrictLabel[i].SetCaption(string.Empty);
					m_RestrictCheckBox[i].Hide();
				}
				m_Btn[1].m_bEnabled=false;
				
			}
		break;
			
		}
	}
	#endregion
}
