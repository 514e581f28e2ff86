/*
 * Shows the ordeal stage list and the details of the selected stage, and sends the player's
 * choices to the server as text commands. ServerSetOrdealData takes the server's stage count and
 * claimed-reward list, rebuilds one clickable row per stage in the scroll panel and selects the
 * highest stage. OrdealMouseClick highlights a row and passes its index to SetFormDetail.
 * SetFormDetail fills the name, nine formation icons and reward panel from the string table and
 * asks the server for that stage's data. The stage ID kept in m_iSelectOrdealNum is what the fight
 * and guide buttons send, so both act on whichever row was selected last.
 */
using System;
using System.Collections;
using UnityEngine;
using static TcpSocket;

[Serializable]
public class cFormTabOrdeal : cFormCommonTab
{
	public cGUIScrollPanel		m_SP;
	public cGUIPanel			m_pOrdealNamePanel;
	public ArrayList			m_OrdealList = new ArrayList();
	/// <summary>
	/// One panel per formation slot, placed by OnNewComponent at the component's tag; SetFormDetail
	/// writes all nine.
	/// </summary>
	public cGUIPanel []			m_pArmTypePanel = new cGUIPanel [9];
	public cGUIButton 			m_btnGuide;
	public cGUIButton			m_btnFight;
	public cGUILabel[] 			m_labCaption = new cGUILabel [7];
	public cGUIPanel[]			m_panelData=new cGUIPanel[2];
	public cGUIPanel			m_pRewardBase;
	public cGUIPanel			m_pRewardIcon;
	public cGUIPanel			m_pRewardMask;
	public cGUILabel			m_LabelCanTake;
	/// <summary>
	/// Zero-based indexes of stages whose reward is already taken, rebuilt by ServerSetOrdealData
	/// from the server's one-based numbers and compared with row indexes in SetFormDetail.
	/// </summary>
	public ArrayList			m_HaveRewardlList = new ArrayList();
	
	/// <summary>
	/// Number of stages the server reports, which is also the number of rows built.
	/// </summary>
	public int					m_iOrdealStage;
	/// <summary>
	/// String-table ID of the selected stage (base plus index plus one), not a row index; it stays
	/// zero until a row is first selected.
	/// </summary>
	public int					m_iSelectOrdealNum;
	
	[Serializable] public enum eConst
	{
		/// <summary>
		/// Stage IDs are this base plus the one-based stage number, so row 0 reads key 15001001.
		/// </summary>
		eKogdNumbase =15001000,
		eArmyBase =10300101
	}
	
	/// <summary>
	/// Binds each created component by its ID; array fields are indexed by the component's tag, so
	/// a tag past an array's length throws.
	/// </summary>
	public override void OnNewComponent( cGUIBase obj )
	{
		switch (obj.m_ID)
		{
		case "ScrollPanel":
			m_SP = obj as cGUIScrollPanel;
			break;
		case "panelName":
			m_pOrdealNamePanel = obj as cGUIPanel;
			break;
		case "pArmType":
			m_pArmTypePanel[obj.m_iTag] = obj as cGUIPanel;
			break;
		case "btnGuide":
			m_btnGuide= obj as cGUIButton;
			m_btnGuide.m_OnMouseClick = o => OnbtnGuideClick((cGUIButton)o);
			break;
		case "btnFight":
			m_btnFight= obj as cGUIButton;
			m_btnFight.m_OnMouseClick = o => OnbtnFightClick((cGUIButton)o);
			break;
		case "labelCaption":
			// When main.__define_eng__ is set, caption labels wrap their text.
			if( main.__define_eng__ )
				obj.m_GUIStyle.wordWrap = true;
			m_labCaption[obj.m_iTag]= obj as cGUILabel;
			
			break;
		case "RewardBase":
			m_pRewardBase= obj as cGUIPanel;
			break;
		case "RewardIcon":
			m_pRewardIcon= obj as cGUIPanel;
			break;
		case "labelData":
			m_panelData[obj.m_iTag]= obj as cGUIPanel;
			break;
		case "rewardMask":
			m_pRewardMask= obj as cGUIPanel;
			break;
		case "CanTake":
			m_LabelCanTake= obj as cGUILabel;
			break;
		}
	}
	
	public override void  OnReady()
	{
		m_labCaption[0].SetCaption(main.g_StringTable.GetMessage("Ordeal_0001"));
		m_labCaption[1].SetCaption(main.g_StringTable.GetMessage("Ordeal_0002"));
		m_labCaption[2].SetCaption(main.g_StringTable.GetMessage("Ordeal_0003"));
		m_labCaption[3].SetCaption(main.g_StringTable.GetMessage("Ordeal_0005"));
		m_labCaption[4].SetCaption(main.g_StringTable.GetMessage("Ordeal_0006"));
		m_labCaption[5].SetCaption(main.g_StringTable.GetMessage("Ordeal_0007"));
		m_labCaption[6].SetCaption(main.g_StringTable.GetMessage("Ordeal_0008"));
		
		m_btnFight.SetCaption(main.g_StringTable.GetMessage("Ordeal_0004"));
		
		m_LabelCanTake.SetCaption(main.g_StringTable.GetMessage("Ordeal_0016"));
		// The reward mask starts hidden; SetFormDetail shows or hides it per stage.
		m_pRewardMask.Hide();
	}
	
	public override void OnLanguage()
	{
	}
	
	public override void OnShow( cFormCommon pFormCommon )
	{
		
		// Both tabs are registered each time either one is shown, and this one is made current.
		pFormCommon.AddTab(eFormCommonTab.eTabOrdeal);
		pFormCommon.AddTab(eFormCommonTab.eTabOrdealHero);
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabOrdeal);

		ReflashData();
	}
	
	public override void OnHide()
	{
	}
	
	public virtual void ReflashData()
	{
		// Token and spirit counts stay as they were while player data isn't loaded.
		if(main.g_PlayerProp != null)
		{
			m_panelData[1].SetCaption(main.g_PlayerProp.m_iSpirit.ToString());
			m_panelData[0].SetCaption(main.g_PlayerProp.m_OrdealToken.ToString());
		}
	}
	
	
	public virtual void ServerSetOrdealData(MudDataMixedArray mixArray)
	{
		// Replaced rather than cleared, so entries from an earlier response can't carry over.
		m_HaveRewardlList = new ArrayList();
		
		
		// Item 0 is the stage count, which is also copied into the player data.
		m_iOrdealStage = mixArray.GetItem_INT(0);
		main.g_PlayerProp.m_bOrdealStage = m_iOrdealStage;
		
		MudDataMixedArray tempArray = mixArray.GetItem_MIXEDARRAY(1);
		
		// Server numbers are one-based; subtracting one matches them to row tags, so server value
		// 1 means row 0.
		for(int i =0; i<tempArray.GetCount(); i++)
			m_HaveRewardlList.Add(tempArray.GetItem_INT(i)-1);
		
		// The row list is rebuilt from scratch on every response.
		m_SP.m_ChildList = new UnityScript.Lang.Array();
		
		for (int i =0; i< m_iOrdealStage; i++)
		{
			string strTitle = null;
			string strName = null;
			
			strName = "Assets/Resources/Interface/Texture/Btn051.tag";
			
			cGUIPanel TempButton = new cGUIPanel();
			// Rows are laid out in reverse so the highest stage sits on top. With 3 stages, row 0
			// gets y = 108*2+4 = 220 and row 2 gets y = 4, each 100 high with an 8-unit gap,
			// before scaling to the screen.
			int KogdNum = m_iOrdealStage-i-1;
			Rect R = new Rect(4f, 108f*KogdNum+4f,240f, 100.0f);
			
			R = main.g_DesktopGame.GetScaleRect(R);
			
			TempButton.m_Rect = R;
			TempButton.m_GUIStyle = new GUIStyle();
			TempButton.SetIcon(strName);
			TempButton.m_GUIStyle.border.top = 10;
			TempButton.m_GUIStyle.border.bottom = 10;
			TempButton.m_GUIStyle.border.left = 10;
			TempButton.m_GUIStyle.border.right = 10;
			TempButton.m_OnMouseClick = o => OrdealMouseClick((cGUIPanel)o);
			TempButton.m_GUIStyle.fontSize = 24;
			TempButton.SetTextColor( cGUIDesktop.g_GUIColor["90701008"] );
			TempButton.m_GUIStyle.alignment = TextAnchor.MiddleCenter;
			// The tag is the row index that OrdealMouseClick passes on to SetFormDetail.
			TempButton.m_iTag = i;
			
			// This is the same ID SetFormDetail computes, so the row title and the detail name
			// come from one string-table row.
			int iMagicShard = (int)eConst.eKogdNumbase;
			iMagicShard = iMagicShard + i + 1;
			
			strTitle = main.g_StringTable.GetString(iMagicShard.ToString(),"stage_name");
			
			TempButton.SetCaption(strTitle);
			
			m_SP.m_ChildList.Add(TempButton);
		}
		
		// Called again after the child list is replaced, before any row is selected.
		m_SP.OnReady();
		
		// Both branches select the last stage, the row at the top; when the stage count is zero
		// the list is empty and neither branch runs.
		if(m_iSelectOrdealNum == 0 && m_SP.m_ChildList.Count > 0)
		{
			cGUIPanel WinButton = m_SP.m_ChildList[m_iOrdealStage-1] as cGUIPanel;
			OrdealMouseClick(WinButton);
		}
		else if(m_iSelectOrdealNum >0 && m_SP.m_ChildList.Count > 0)
		{
			cGUIPanel WinButton = m_SP.m_ChildList[m_iOrdealStage-1] as cGUIPanel;
			OrdealMouseClick(WinButton);
		}
	}

	
	/// <summary>
	/// Resets every row to the normal button texture, marks the clicked row with the other texture,
	/// then shows its details. The panel passed in is expected to be one of the list's rows.
	/// </summary>
	public virtual  void OrdealMouseClick(cGUIPanel obj)
	{
		cGUIPanel WinButton = null;
		string sKey = null;
		
		for (int i = 0; i < m_SP.m_ChildList.Count; i ++)
		{
			WinButton = m_SP.m_ChildList[i] as cGUIPanel;
			sKey = "Assets/Resources/Interface/Texture/Btn051.tag";
			WinButton.SetIcon(sKey);
		}
		sKey = "Assets/Resources/Interface/Texture/Btn052";
		obj.SetIcon(sKey);
		SetFormDetail(obj.m_iTag);
	}
	
	public virtual void SetFormDetail(int iIndex)
	{
		int iMagicShard = (int)eConst.eKogdNumbase;
		iMagicShard = iMagicShard + 1 + iIndex;
		
		string sSubKey = null;
		string sName = null;
		string sKey = null;
		
		sName =main.g_StringTable.GetString(iMagicShard.ToString(),"stage_name");
		// Stored as the stage ID, not the index, for the fight and guide commands.
		m_iSelectOrdealNum = iMagicShard;
		
		sKey="ordeal 12 "+m_iSelectOrdealNum;
		
		// Asks the server for data on the newly selected stage.
		MudServerMgr.SInput.SendData(sKey);
		
		m_pOrdealNamePanel.SetCaption(sName);
		int iArmyNum =int.MinValue;
		// Reads formation1 to formation9 of the stage row. A positive value is an army ID whose
		// army_icon names the texture; anything else shows the empty-slot icon.
		for (int i=0; i< 9; i++)
		{
			iArmyNum = i+1;
			sSubKey = "formation"+iArmyNum;
			iArmyNum=main.g_StringTable.GetInt(iMagicShard.ToString(), sSubKey);
			if(iArmyNum >0)
			{
				iArmyNum = main.g_StringTable.GetInt(iArmyNum.ToString(), "army_icon");
				sKey =  "Assets/Resources/Interface/Texture/" + iArmyNum;
				m_pArmTypePanel[i].SetIcon(sKey);
			}
			else
			{
				sKey = "Assets/Resources/Interface/Texture/Icon005.tag";
				m_pArmTypePanel[i].SetIcon(sKey);
			}
		}
		
		// price_num is the reward ID; zero or less hides the whole reward area.
		iArmyNum = main.g_StringTable.GetInt(iMagicShard.ToString(),"price_num");
		
		if(iArmyNum>0)
		{		
			int iRewardIconID = main.g_StringTable.GetInt(iArmyNum.ToString(),"symbol_icon");
			string strRewardIcon = "Assets/Resources/Interface/Texture/"+iRewardIconID;
			m_pRewardIcon.SetIcon(strRewardIcon);			
			m_pRewardBase.Show();			
			
			// Shows the mask when this row index is in the claimed list. Each non-matching entry
			// before a match hides it, and an empty list leaves the mask as it was.
			for(int i=0; i< m_HaveRewardlList.Count; i++)
			{
				
				int iTemp = (int)m_HaveRewardlList[i];
				if(iIndex == iTemp)
				{
					m_pRewardMask.Show();
					break;
				}
				m_pRewardMask.Hide();
			}
		}
		else
		{
			m_pRewardBase.Hide();
		}
	}
	
	/// <summary>
	/// Starts the fight for the selected stage ID; with nothing selected, the ID sent is zero.
	/// </summary>
	public virtual void OnbtnFightClick( cGUIButton obj )
	{
		string sKey = null;
		sKey = "ordeal 1 "+m_iSelectOrdealNum;
		
		MudServerMgr.SInput.SendData(sKey);
	}
	
	/// <summary>
	/// Asks the server for the selected stage's guide and hands the same ID to the guide form if
	/// that form exists; the form is not shown here.
	/// </summary>
	public virtual void OnbtnGuideClick( cGUIButton obj )
	{
		string sKey = null;
		
		sKey = "ordeal 14 "+m_iSelectOrdealNum;
		MudServerMgr.SInput.SendData(sKey);
		
		cFormGuideOrdeal pForm = null;
		pForm =main.g_DesktopGame.GetForm (typeof(cFormGuideOrdeal)) as cFormGuideOrdeal;
		
		if(null!=pForm)
		{
			pForm.m_iSelectOrdealNum = this.m_iSelectOrdealNum;
		}
		
	}
	
}
