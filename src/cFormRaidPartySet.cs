/*
 * Drives a two-list raid party editor. The left scroll panel shows the chosen lineup
 * (m_SettingList) and the right one shows the members still to place (m_PartyList).
 * OpenFormRaidPartySet or the edit button copies a member list, moves its first entry into the
 * lineup as captain, and rebuilds both panels. The change buttons move the selected row between
 * the lists, and the set button sends the final lineup to the server. Every edit changes the lists
 * first and then rebuilds the panels with SetFormPartyData and SetFormSettingData, which also
 * reset each highlight to row 0.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class cFormRaidPartySet : cGUIForm
{
	public cGUIScrollPanel	m_spSetting;
	public cGUIScrollPanel	m_spParty;
	public cGUIButton[]		m_btnFunc = new cGUIButton[2];
	public cGUIButton[]		m_btnChange = new cGUIButton[2];
	public ArrayList		m_SettingList = new ArrayList();
	public ArrayList 		m_PartyList = new ArrayList();
	/// <summary>
	/// Row index of the highlighted member panel, set by SetSelect and read by the add button in
	/// OnBtnChangeClick.
	/// </summary>
	public int				m_iSelectPartyNum;
	/// <summary>
	/// Row index of the highlighted lineup panel. Row 0 is the captain, whom OnBtnChangeClick
	/// refuses to remove.
	/// </summary>
	public int				m_iSelectSettingNum;
	public string			m_StrCaptain;
	public int				m_iPartyID;
	public cGUIButton		m_Exit;
	public cGUILabel[] 		m_Title = new cGUILabel[2];

	public override void OnNewComponent(cGUIBase obj)
	{
		switch ( obj.m_ID )
		{
		case "spSetting":
			m_spSetting = obj as cGUIScrollPanel;
			break;
		case "spPartyList":
			m_spParty = obj as cGUIScrollPanel;
			break;
		case "BtnFunc":
			m_btnFunc[obj.m_iTag] = obj as cGUIButton;
			m_btnFunc[obj.m_iTag].m_OnMouseClick = btn => OnBtnFuncClick(btn as cGUIButton);
			break;
		case "BtnChange":
			m_btnChange[obj.m_iTag] = obj as cGUIButton;
			m_btnChange[obj.m_iTag].m_OnMouseClick = btn => OnBtnChangeClick(btn as cGUIButton);
			break;
		case "Title":
			m_Title[obj.m_iTag] = obj as cGUILabel;
			break;
		case "Exit":
			m_Exit = obj as cGUIButton;
			m_Exit.m_OnMouseClick = OnExitClick;
			break;
		}
	}

	public virtual void OnExitClick(cGUIBase obj)
	{
		Hide();
	}

	public override void OnReady()
	{
		OnLanguage();
	}

	public override void OnLanguage ()
	{
		m_btnFunc[0].SetCaption( main.g_StringTable.GetMessage("UIParty_0019"));
		m_btnFunc[1].SetCaption( main.g_StringTable.GetMessage("UIParty_0020"));
		m_Title[0].SetCaption( main.g_StringTable.GetMessage("UIParty_0024") );
		m_Title[1].SetCaption( main.g_StringTable.GetMessage("UIParty_0025") );
	}

	public override void OnShow ()
	{
	}

	// Open菴被光覽
	public virtual void OpenFormRaidPartySet(int iPartyID, string strCaptain, ArrayList dataList)
	{
		m_SettingList = new ArrayList();
		m_PartyList = new ArrayList();
		m_iPartyID = iPartyID;
		m_StrCaptain = strCaptain;
		// ArrayList.Clone is a shallow copy, so later RemoveAt and Add calls leave the caller's
		// list intact, though both lists share the cPartyData objects.
		m_PartyList = dataList.Clone() as ArrayList;

		// 初始化變數
		InitFormRaidPartySet();

		ShowToFront();

		SetFormPartyData();
		SetFormSettingData();
	}

	// 初始化變數
	public virtual void InitFormRaidPartySet()
	{
		cPartyData	pPlayer = null;
		int			dataCount = 0;

		dataCount = m_PartyList.Count;
		if( dataCount > 0 )
		{
			// Index 0 of the member list is taken as the captain, seeds the lineup and is
			// removed from the member list. Nothing moves when the member list is empty.
			pPlayer = m_PartyList[0] as cPartyData;
			m_SettingList.Add(pPlayer);
			m_PartyList.RemoveAt(0);
		}
	}

	// 設定Form隊伍資料
	public virtual void SetFormPartyData()
	{	
		m_spParty.m_ChildList = new UnityScript.Lang.Array();

		int dataCount = m_PartyList.Count;

		for(int i = 0; i < dataCount ; i++)
		{
			cPartyData pData = m_PartyList[i] as cPartyData;
			string pIcon = ""; 

			pIcon = "Assets/Resources/Interface/Texture/Btn051.tag";
			cGUIPanel pPanel = new cGUIPanel();
			pPanel.m_iTag = i;
			// Each row is 95% of the panel width, centred, and 12% of its height, stacked 3 units
			// below the top. For example, a 200x500 panel gives x = 5, width 190, and row 2 at y =
			// 3 + 60*2 = 123.
			pPanel.m_Rect = new Rect(m_spParty.m_Rect.width /2 - m_spParty.m_Rect.width*0.95f/2,3 + m_spParty.m_Rect.height*0.12f*i,
										m_spParty.m_Rect.width*0.95f , m_spParty.m_Rect.height*0.12f);
			pPanel.m_GUIStyle = new GUIStyle();
			pPanel.SetIcon(pIcon);
			pPanel.m_GUIStyle.border.top 	 = 5;
			pPanel.m_GUIStyle.border.bottom  = 5;
			pPanel.m_GUIStyle.border.left 	 = 5;
			pPanel.m_GUIStyle.border.right   = 5;
			pPanel.m_OnMouseClick = MousePartyClick;
			pPanel.SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );
			pPanel.m_GUIStyle.fontSize = 24;
			pPanel.m_GUIStyle.alignment = TextAnchor.MiddleLeft;
             
			pPanel.SetCaption(pData.m_szName);
			m_spParty.m_ChildList.Add(pPanel);
			// Runs after every added row, so each pass clears all highlights and marks row 0. When
			// the list is empty it is never called, and the old m_iSelectPartyNum stays.
			SetSelect(0);
         }
         m_spParty.OnReady();
    }

	// 設定Form設定資料
	public virtual void SetFormSettingData()
	{
		m_spSetting.m_ChildList = new UnityScript.Lang.Array();

		int dataCount = m_SettingList.Count;

		for(int i = 0; i < dataCount ; i++)
		{
			cPartyData pData = m_SettingList[i] as cPartyData;

			string pIcon = ""; 

			pIcon = "Assets/Resources/Interface/Texture/Btn051.tag";
			cGUIPanel pPanel = new cGUIPanel();
			pPanel.m_iTag = i;
			pPanel.m_Rect = new Rect(m_spSetting.m_Rect.width /2 - m_spSetting.m_Rect.width*0.95f/2,3 + m_spSetting.m_Rect.height*0.12f*i,
										m_spSetting.m_Rect.width*0.95f , m_spSetting.m_Rect.height*0.12f);
			pPanel.m_GUIStyle = new GUIStyle();
			pPanel.SetIcon(pIcon);
			pPanel.m_GUIStyle.border.top 	 = 5;
			pPanel.m_GUIStyle.border.bottom  = 5;
			pPanel.m_GUIStyle.border.left 	 = 5;
			pPanel.m_GUIStyle.border.right   = 5;
			pPanel.m_OnMouseClick = MouseSettingClick;
			pPanel.SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );
			pPanel.m_GUIStyle.fontSize = 24;
			pPanel.m_GUIStyle.alignment = TextAnchor.MiddleLeft;
             
			pPanel.SetCaption(pData.m_szName);
			m_spSetting.m_ChildList.Add(pPanel);
			
			// As in SetFormPartyData, each pass ends with row 0 highlighted, so a rebuild always
			// moves the lineup selection back to the captain.
			SetSettingSelect(0);
		}

		m_spSetting.OnReady();
	}

	public virtual void MousePartyClick(cGUIBase obj)
	{
		SetSelect(obj.m_iTag);
	}

	// 設定Panel底網效果
	public virtual void SetSelect(int iIndex)
	{
		int iCount = (m_spParty.m_ChildList as ICollection).Count;
		
		if(iCount == 0)
			return;
		
		// A negative or too-large index falls back to the first row, so a click always leaves
		// exactly one row highlighted.
		if(iIndex < 0 || iIndex > iCount)
			iIndex = 0;
			
		string strIcon = null;
		cGUIPanel pPanel = null;

		// Clears every row to the plain texture first, so only the row marked below keeps the
		// highlight texture.
		for(int i = 0 ; i < iCount ; i++)
		{
			strIcon = "Assets/Resources/Interface/Texture/Btn051.tag";	// 底網無
			
			pPanel = m_spParty.m_ChildList[i] as cGUIPanel;
			pPanel.SetIcon(strIcon);
		}
		
		strIcon = "Assets/Resources/Interface/Texture/Btn052.tag";		// 底網有
			
		pPanel = m_spParty.m_ChildList[iIndex] as cGUIPanel;
		pPanel.SetIcon(strIcon);
		
		m_iSelectPartyNum = iIndex;
	}

	public virtual void MouseSettingClick(cGUIBase obj)
	{
		SetSettingSelect(obj.m_iTag);
	}

	// 設定Panel底網效果
	public virtual void SetSettingSelect(int iIndex)
	{
		int iCount = (m_spSetting.m_ChildList as ICollection).Count;
		
		if(iCount == 0)
			return;
		
		if(iIndex < 0 || iIndex > iCount)
			iIndex = 0;
			
		string strIcon = null;
		cGUIPanel pPanel = null;

		for(int i = 0 ; i < iCount ; i++)
		{
			strIcon = "Assets/Resources/Interface/Texture/Btn051.tag";	// 底網無
			
			pPanel = m_spSetting.m_ChildList[i] as cGUIPanel;
			pPanel.SetIcon(strIcon);
		}
		
		strIcon = "Assets/Resources/Interface/Texture/Btn052.tag";		// 底網有
			
		pPanel = m_spSetting.m_ChildList[iIndex] as cGUIPanel;
		pPanel.SetIcon(strIcon);
		
		m_iSelectSettingNum = iIndex;
	}

	public virtual void OnBtnFuncClick(cGUIButton obj)
	{
		cPartyData pPlayer = null;
		string		strBuffer = null;

		switch ( obj.m_iTag )
		{
		case 0:		// 設定隊伍
			// Before sending, any members not yet placed are moved into the lineup and both panels
			// are rebuilt, so the command covers the whole party.
			if ((m_PartyList as ICollection).Count > 0)
			{
				for (int j = 0 ; j < m_PartyList.Count ; j++ )
				{
					pPlayer = m_PartyList[j] as cPartyData;
					m_SettingList.Add(pPlayer);
				}
				m_PartyList.Clear();
				SetFormPartyData();
				SetFormSettingData();
			}

			for (int i = 0 ; i < m_SettingList.Count ; i++ )
			{
				pPlayer = m_SettingList[i] as cPartyData;
				// strBuffer starts as null, and C# string concatenation treats null as empty.
				// Names A, B and C therefore build "A,B,C" with no leading or trailing comma.
				strBuffer += pPlayer.m_szName;		// 成員1,成員2,成員3...(成員名稱間隔符號)
				
				if( i < m_SettingList.Count - 1)
					strBuffer += ",";
			}

			// Sends the command as "party 5 <party id> <captain> <comma list>", where the captain
			// is the name passed to OpenFormRaidPartySet.
			TcpSocket.MudServerMgr.SInput.SendData("party 5 " + m_iPartyID + " " + m_StrCaptain + " " + strBuffer );
			break;

		case 1:		// 編輯隊伍
			// Reloads from the member list held by the cFormRaidParty form, repeating the steps of
			// OpenFormRaidPartySet but keeping the current m_iPartyID and m_StrCaptain.
			cFormRaidParty pRaidParty = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaidParty)) as cFormRaidParty;
			if (pRaidParty != null)
			{
				m_SettingList = new ArrayList();
				m_PartyList = new ArrayList();
				m_PartyList = pRaidParty.m_PartyDataList.Clone() as ArrayList;

				// 初始化變數
				InitFormRaidPartySet();

				ShowToFront();
				SetFormPartyData();
				SetFormSettingData();
			}
			break;
		}
	}

	public virtual void OnBtnChangeClick(cGUIButton obj)
	{
		cPartyData pPlayer = null;
		int dataCount = 0;;

		switch ( obj.m_iTag )
		{
		case 0:		// 按下儲存隊伍的設定
		dataCount = m_PartyList.Count;
		// Moves the highlighted member to the end of the lineup. The range check skips the move
		// when the member list is empty or the index is stale.
		if( ( m_iSelectPartyNum >= 0 ) && ( m_iSelectPartyNum < dataCount ) )
		{
			pPlayer = m_PartyList[m_iSelectPartyNum] as cPartyData;
			m_SettingList.Add(pPlayer);
			m_PartyList.RemoveAt(m_iSelectPartyNum);
		}
			
			break;
		case 1:		// 按下取消隊伍的設定
		dataCount = m_SettingList.Count;
		// The lower bound is > 0, so the captain in row 0 can never go back to the member list,
		// and that case shows the message below instead.
		if( ( m_iSelectSettingNum > 0 ) && ( m_iSelectSettingNum < dataCount ) )
		{
			pPlayer = m_SettingList[m_iSelectSettingNum] as cPartyData;
			m_PartyList.Add(pPlayer);	
			m_SettingList.RemoveAt(m_iSelectSettingNum);
		}
		else if( m_iSelectSettingNum == 0 )		// 隊長，彈出系統訊息表示隊長不可取消
		{
			cGUIForm pForm = ((cGUIDesktop)main.g_DesktopGame).GetForm (typeof(cFormSysVIM));
			if( pForm == null )
				return;

			string msgStr = null;
			msgStr = main.g_StringTable.GetMessage("UIParty_0018");
			(pForm as cFormSysVIM).Parse(msgStr);
		}
			break;
		}
		
		// Rebuilds both panels whichever branch ran, which also sets both selections back to row
		// 0.
		SetFormPartyData();
		SetFormSettingData();
	}
	public virtual void AddFormRaidPartySet(MudDataMixedArray mixArray)
	{
		// Items come in (name, level) pairs, read two at a time. For example, 8 items give
		// indices 0, 2, 4 and 6, which is four members.
		for(int i = 0; i + 1 < mixArray.GetCount() ; i+=2)
		{
			cPartyData pPlayer		= new cPartyData();
			pPlayer.m_szName	= mixArray.GetItem_STRING(i);
			pPlayer.m_iLevel		= mixArray.GetItem_INT(i + 1);
			
			// Only the member list changes, so the lineup panel is left as it was.
			m_PartyList.Add(pPlayer);
		}
		
		SetFormPartyData();
	}
	public virtual void DelFormRaidPartySet(MudDataMixedArray mixArray)
	{
		cPartyData pPlayer = null;
		// The departing member is named by item 0. Only the first entry with that exact name is
		// removed from each list, so a duplicate name would leave one entry behind.
		string		strName = mixArray.GetItem_STRING(0);
		
		for(int i = 0; i < m_PartyList.Count; i++)
		{
			pPlayer = m_PartyList[i] as cPartyData;
			
			if(pPlayer.m_szName == strName)
			{
				m_PartyList.RemoveAt(i);
				break;
			}
		}
		
		for(int i = 0; i < m_SettingList.Count; i++)
		{
			pPlayer = m_SettingList[i] as cPartyData;
			
			if(pPlayer.m_szName == strName)
			{
				m_SettingList.RemoveAt(i);
				break;
			}
		}
		
		SetFormPartyData();
		SetFormSettingData();	
	}
}
