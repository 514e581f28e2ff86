/*
 * Popup that shows up to five rewards for one string-table row. createData takes the row key and a
 * tag, sets the title and claim handler from the tag, and collects the reward types that are
 * present; setData then draws one cloned row per reward. The claim and exit handlers hide the
 * special-reward mask, reset the lists and hide the form. OnShow and OnHide switch camera and map
 * control off and back on. OnPaint draws a countdown that is visible only for tag 1.
 */
using UnityEngine;

[System.Serializable]
public class cFormRewardItemView : cGUIForm
{
	public cGUILabel m_LabelItemTitle;		//TitleLabel
	public cGUIPanel m_PanelBGReward;		//RewardBGPanel	
	public cGUIButton m_BtnExit;			//ExitBtn
	public cGUIButton m_BtnGetReward;		//GetRewardBtn
	public cGUIPanel m_PanelRewardItem;		//RewardPanel	
	public cGUILabel m_LabelRewardText;		//RewardText	
	public cGUIPanel m_PanelRewardImg;		//RewardImg		
	public cGUIPanel m_PanelVisble;	
	/// <summary>
	/// Row key for every reward column lookup; set by createData and read again by setData.
	/// </summary>
	public int ItemValue=0;
	
	/// <summary>
	/// These hold 5 slots, as createData can collect up to 5 rewards; setData indexes them per
	/// reward.
	/// </summary>
	public cGUIPanel[] newPanelList = new cGUIPanel[5];
	public cGUILabel[] newRewardText = new cGUILabel[5];
	public cGUIPanel[] newImgPanel = new cGUIPanel[5];
	
	/// <summary>
	/// Only ClearList touches this list; reward data travels through CreateItemList and
	/// itemTypeList.
	/// </summary>
	public System.Collections.ArrayList itemList = new System.Collections.ArrayList();
	/// <summary>
	/// Column prefixes such as "reward2", kept in step with CreateItemList so index i in both
	/// refers to the same reward.
	/// </summary>
	public System.Collections.ArrayList itemTypeList = new System.Collections.ArrayList();
	/// <summary>
	/// Integer reward type codes, stored boxed, in reward1 to reward5 order.
	/// </summary>
	public System.Collections.ArrayList CreateItemList = new System.Collections.ArrayList();
	
	/// <summary>
	/// Overwritten on every paint from the player's reward time.
	/// </summary>
	public int m_iTime = 0;
	public cGUIPanel m_PanelTime;		
	public cGUILabel m_LabelTime;
	
	/// <summary>
	/// Tag from createData: it chooses the title and handler, and only tag 1 shows the timer
	/// panels.
	/// </summary>
	public int m_btnTag =0;
	
	public override void OnNewComponent(cGUIBase obj)
	{
		switch(obj.m_ID)
		{
			case "TimePanel": 		m_PanelTime = obj as cGUIPanel; break;
			case "TimeLabel": 		m_LabelTime = obj as cGUILabel; break;				
			case "RewardBGPanel": 	m_PanelBGReward = obj as cGUIPanel; break;
			case "TitleLabel": 		m_LabelItemTitle = obj as cGUILabel; break;			
			case "ExitBtn": 		m_BtnExit = obj as cGUIButton;
									// Exit gets its handler at bind time; the claim button's
									// handler is assigned per tag in createData.
									m_BtnExit.m_OnMouseClick = this.OnExitBtnClick;
									 break;										
			case "GetRewardBtn": 	m_BtnGetReward = obj as cGUIButton; break;
			case "RewardPanel": 	m_PanelRewardItem = obj as cGUIPanel; break;
			case "RewardText": 		m_LabelRewardText = obj as cGUILabel; break;
			case "ImgPanel": 		m_PanelRewardImg = obj as cGUIPanel; break;
			case "VisblePanel":		m_PanelVisble = obj as cGUIPanel;break;			
		}
	}
	
	public override void OnReady()
	{
		m_iTime = 0;
		m_BtnGetReward.SetCaption(main.g_StringTable.GetMessage("UISpecialRewardBtnMessage_0001"));
        m_BtnGetReward.SetTextColor(cGUIDesktop.g_GUIColor["90701026"]);
		// Stays hidden until OnPaint decides from the tag and remaining time.
		m_PanelVisble.Hide();
	}
	
	#region 트리거 보상별 버튼 이벤트
	public virtual void OnOnlineRewardClick(cGUIBase obj)
	{
		cFormSpecialReward pForm = main.g_DesktopGame.GetForm(typeof(cFormSpecialReward)) as cFormSpecialReward;
		// Sends the claim request, then closes the same way the exit button does.
		TcpSocket.MudServerMgr.SInput.SendData("special_reward get_online_reward");		
		HideRewardViewMask();
		ClearList();
		this.Hide();
	}
	
	public virtual void OnOpenServerRewardClick(cGUIBase obj)
	{
		cFormSpecialReward pForm = main.g_DesktopGame.GetForm(typeof(cFormSpecialReward)) as cFormSpecialReward;
        TcpSocket.MudServerMgr.SInput.SendData("special_reward get_open_server_reward");		
		HideRewardViewMask();
		ClearList();
		this.Hide();
	}
		
	/// <summary>
	/// Closes without sending any request.
	/// </summary>
	public virtual void OnExitBtnClick(cGUIBase obj)
	{
		HideRewardViewMask();
		ClearList();		
		this.Hide();
	}

    public virtual void OnWeekRewardClick(cGUIBase obj)
    {
		TcpSocket.MudServerMgr.SInput.SendData("special_reward get_weekly_online_reward");
		HideRewardViewMask();
		ClearList();
		this.Hide();
    }
	#endregion	
	
	#region 던전 결과 보상에 따른 셋업 
	/// <summary>
	/// Tags 1, 2 and 7 set both title and claim handler. Tags 3 and 4 set only the title, and other
	/// tags change neither.
	/// </summary>
	public virtual void createData(int iItemValue,int BrnTag)
	{
		ItemValue = iItemValue;
		m_btnTag = BrnTag;	
		Debug.Log("ItemValue= "+ItemValue);	
	   	switch(BrnTag)
	   	{
			case 1:
            m_LabelItemTitle.SetCaption(main.g_StringTable.GetMessage("UISpecialRewardCaseMessage_0001"));
            m_LabelItemTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701026"]);
				m_BtnGetReward.m_OnMouseClick = OnOnlineRewardClick;
			    break;

			case 2:

				// Example: 13702005 % 13702000 = 5, so "<Day>" becomes "5"; a value below 13702000
				// is used as is.
				int iDay = ItemValue%13702000;

				string str = main.g_StringTable.GetMessage("UISpecialRewardCaseMessage_0005");
				str = str.Replace("<Day>",iDay.ToString());

				m_LabelItemTitle.SetCaption(str);
                m_LabelItemTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701026"]);
		        m_BtnGetReward.m_OnMouseClick = OnOpenServerRewardClick;
			    break;
			
			case 3:
				m_LabelItemTitle.SetCaption(main.g_StringTable.GetMessage("UISpecialRewardCaseMessage_0003"));
                m_LabelItemTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701026"]);
			    break;

			case 4:
				m_LabelItemTitle.SetCaption(main.g_StringTable.GetMessage("UISpecialRewardCaseMessage_0004"));
                m_LabelItemTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701026"]);
			    break;

            case 7:
                m_LabelItemTitle.SetCaption(main.g_StringTable.GetMessage("UISpecialRewardCaseMessage_0007"));
                m_LabelItemTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701026"]);
                m_BtnGetReward.m_OnMouseClick = OnWeekRewardClick;
                break;
		}	
		#region item 테이블 정보 넘기기
		// A column is skipped when it reads "0" or "Null"; any other value goes through int.Parse,
		// which throws on non-numeric text.
		if(main.g_StringTable.GetString(ItemValue.ToString(), "reward1_type") != "0" && main.g_StringTable.GetString(ItemValue.ToString(), "reward1_type") !="Null")
		{
			int ritemType = int.Parse(main.g_StringTable.GetString(ItemValue.ToString(), "reward1_type"));
			// Entries are appended, not replaced, so ClearList must run between calls; the claim
			// and exit handlers do this.
			CreateItemList.Add(ritemType);
			itemTypeList.Add("reward1");
		}
		if(main.g_StringTable.GetString(ItemValue.ToString(), "reward2_type") != "0" && main.g_StringTable.GetString(ItemValue.ToString(), "reward2_type") !="Null")		
		{
			int ritemType= int.Parse(main.g_StringTable.GetString(ItemValue.ToString(), "reward2_type"));	
			CreateItemList.Add(ritemType);
			itemTypeList.Add("reward2");
		}
		if(main.g_StringTable.GetString(ItemValue.ToString(), "reward3_type") != "0" && main.g_StringTable.GetString(ItemValue.ToString(), "reward3_type") !="Null")		
		{
			int ritemType = int.Parse(main.g_StringTable.GetString(ItemValue.ToString(), "reward3_type"));	
			CreateItemList.Add(ritemType);
			itemTypeList.Add("reward3");
		}
		if(main.g_StringTable.GetString(ItemValue.ToString(), "reward4_type") != "0" && main.g_StringTable.GetString(ItemValue.ToString(), "reward4_type") !="Null")				
		{
			int ritemType = int.Parse(main.g_StringTable.GetString(ItemValue.ToString(), "reward4_type"));	
			CreateItemList.Add(ritemType);
			itemTypeList.Add("reward4");
		}
		if(main.g_StringTable.GetString(ItemValue.ToString(), "reward5_type") != "0" && main.g_StringTable.GetString(ItemValue.ToString(), "reward5_type") !="Null")				
		{
			int ritemType = int.Parse(main.g_StringTable.GetString(ItemValue.ToString(), "reward5_type"));	
			CreateItemList.Add(ritemType);
			itemTypeList.Add("reward5");
		}
		#endregion				
		// Rows with no collected rewards are not drawn; the lists stay filled until ClearList runs.
		if(CreateItemList.Count > 0)
			setData(CreateItemList,itemTypeList);	   				   	
	}
	
	#region 보상 표시
	public virtual void setData(System.Collections.ArrayList ItemList,System.Collections.ArrayList ItemTypeList)
	{
		// Replacing the child list removes rows from an earlier call.
		m_PanelBGReward.m_ChildList = new UnityScript.Lang.Array();
		for(int i=0; i<ItemList.Count;++i)
		{
			cGUIPanel newP = new cGUIPanel();
			newP.m_GUIStyle = new GUIStyle();            
			m_PanelRewardItem.CopyTo(newP);
			newP.SetVisible(true);
			
			int px = (int)newP.m_Rect.x;
			int py = (int)(i*(newP.m_Rect.height));
			newP.m_Rect.x = px;
			// Rows keep the template x and stack with 10-pixel gaps; with height 40, row 2 sits at
			// 80 + 20 = 100.
			newP.m_Rect.y = py + (i*10);	
			newP.m_iTag = i;	
			
			m_PanelBGReward.m_ChildList.Add(newP);
			
			int iChildSize = newP.m_ChildList.Count;			
			newPanelList[i] = newP as cGUIPanel;
			
			string strEquipID = null;
			string iconNum = null;
			string iconP = null;
			cEquipItem pEquip = null;
			
			for(int j=0; j<iChildSize; ++j)
			{
				string strSubID = (newP.m_ChildList[j] as cGUIBase).m_ID;
				switch(strSubID)
				{
					// With the English define set, reward text wraps within its label.
					case "RewardText": 	newRewardText[i] = newP.m_ChildList[j] as cGUILabel;
                                        if (main.__define_eng__)
                                        {
                                            newRewardText[i].m_GUIStyle.wordWrap = true;
                                        }
										break;
					case "ImgPanel": 	newImgPanel[i] = newP.m_ChildList[j] as cGUIPanel;break;
				}
			}				
			
			string IconPath = null;
			
			// object.Equals compares the boxed int by value. Types 1, 2, 4 and 6 show a fixed icon
			// and the "<prefix>_amount" column, such as "reward2_amount". Other codes outside 1 to
			// 6 keep the template's text and icon.
			if(object.Equals(ItemList[i], 1))
			{
				IconPath = "Assets/Resources/Interface/Texture/In_icon002.tga";
				newRewardText[i].SetCaption( main.g_StringTable.GetString(ItemValue.ToString(), ItemTypeList[i] + "_amount"));
                newRewardText[i].SetTextColor(cGUIDesktop.g_GUIColor["90701025"]);
				newImgPanel[i].SetIcon(IconPath);				
			}
			else if(object.Equals(ItemList[i], 2))
			{
				IconPath = "Assets/Resources/Interface/Texture/In_icon001.tga";				
				newRewardText[i].SetCaption(main.g_StringTable.GetString(ItemValue.ToString(), ItemTypeList[i] + "_amount"));
                newRewardText[i].SetTextColor(cGUIDesktop.g_GUIColor["90701025"]);
				newImgPanel[i].SetIcon(IconPath);				
				
			}
			else if(object.Equals(ItemList[i], 3))
			{
				// Types 3 and 5 show an amount when one is set; otherwise they show the equipment
				// named by "<prefix>_eq_id", colored by its quality.
				if( main.g_StringTable.GetString(ItemValue.ToString(), ItemTypeList[i] + "_amount") != "0" && 
					main.g_StringTable.GetString(ItemValue.ToString(), ItemTypeList[i] + "_amount") != "Null" )
				{
					IconPath = "Assets/Resources/Interface/Texture/In_icon005.tga";				
					newRewardText[i].SetCaption(main.g_StringTable.GetString(ItemValue.ToString(), ItemTypeList[i] + "_amount"));
                    newRewardText[i].SetTextColor(cGUIDesktop.g_GUIColor["90701025"]);
					newImgPanel[i].SetIcon(IconPath);					
				}
				else
				{
					strEquipID = main.g_StringTable.GetString(ItemValue.ToString(), ItemTypeList[i] + "_eq_id");
					pEquip = new cEquipItem(int.Parse(strEquipID));
					newRewardText[i].SetCaption(main.g_StringTable.GetString(strEquipID, "equip_name"));
					newRewardText[i].SetTextColor(cGUIDesktop.g_GUIColor[pEquip.GetQualityColor()]);
					iconNum = main.g_StringTable.GetString(strEquipID, "icon_num");
					iconP = "Assets/Resources/Interface/Texture/" + iconNum;
					newImgPanel[i].SetIcon(iconP);
					newImgPanel[i].SetIcon(iconP);
					// Subtracting y from itself puts the icon at the row's top; it is then drawn
					// at double width and height.
					newImgPanel[i].m_Rect.y = newImgPanel[i].m_Rect.y - newImgPanel[i].m_Rect.y;
					newImgPanel[i].m_Rect.width = newImgPanel[i].m_Rect.width * 2;
					newImgPanel[i].m_Rect.height = newImgPanel[i].m_Rect.height * 2;
				}
			}
			else if(object.Equals(ItemList[i], 4))
			{
				IconPath = "Assets/Resources/Interface/Texture/In_icon003.tga";				
				newRewardText[i].SetCaption( main.g_StringTable.GetString(ItemValue.ToString(), ItemTypeList[i] + "_amount"));
                newRewardText[i].SetTextColor(cGUIDesktop.g_GUIColor["90701025"]);
				newImgPanel[i].SetIcon(IconPath);					
			}
            else if (object.Equals(ItemList[i], 5))
            {
                if ( main.g_StringTable.GetString(ItemValue.ToString(), ItemTypeList[i] + "_amount") != "0" && 
					 main.g_StringTable.GetString(ItemValue.ToString(), ItemTypeList[i] + "_amount")!= "Null" )
                {
					IconPath = "Assets/Resources/Interface/Texture/In_icon005.tga";
					newRewardText[i].SetCaption(main.g_StringTable.GetString(ItemValue.ToString(), ItemTypeList[i] + "_amount"));
                    newRewardText[i].SetTextColor(cGUIDesktop.g_GUIColor["90701025"]);
					newImgPanel[i].SetIcon(IconPath);					
				}
				else
				{
					strEquipID = main.g_StringTable.GetString(ItemValue.ToString(), ItemTypeList[i] + "_eq_id");
					pEquip = new cEquipItem(int.Parse(strEquipID));
					newRewardText[i].SetCaption(main.g_StringTable.GetString(strEquipID, "equip_name"));
					newRewardText[i].SetTextColor(cGUIDesktop.g_GUIColor[pEquip.GetQualityColor()]);
					iconNum = main.g_StringTable.GetString(strEquipID, "icon_num");
					iconP = "Assets/Resources/Interface/Texture/" + iconNum;
					newImgPanel[i].SetIcon(iconP);
					newImgPanel[i].SetIcon(iconP);
					newImgPanel[i].m_Rect.y = newImgPanel[i].m_Rect.y - newImgPanel[i].m_Rect.y;
					newImgPanel[i].m_Rect.width = newImgPanel[i].m_Rect.width * 2;
					newImgPanel[i].m_Rect.height = newImgPanel[i].m_Rect.height * 2;
				}
            }
            else if (object.Equals(ItemList[i], 6))
            {
				IconPath = "Assets/Resources/Interface/Texture/In_icon062.tga";				
				newRewardText[i].SetCaption( main.g_StringTable.GetString( ItemValue.ToString(), ItemTypeList[i] + "_amount"));
                newRewardText[i].SetTextColor(cGUIDesktop.g_GUIColor["90701025"]);
				newImgPanel[i].SetIcon(IconPath);
			}
		}
	
	}
	#endregion
	#endregion		
	
	/// <summary>
	/// Fresh lists let the next createData start from zero rewards.
	/// </summary>
	public virtual void ClearList()
	{
		CreateItemList   = new System.Collections.ArrayList();
		itemTypeList	= new System.Collections.ArrayList();
		itemList 		= new System.Collections.ArrayList();	
	}
	
	public override void OnShow()
	{
 		// Camera controls 2 and 3 and 2D map control stay off while the popup is open; OnHide
 		// turns them back on.
 		cCityCameraSetting.ToggleControl(2, false);
        cCityCameraSetting.ToggleControl(3, false);
        main.g_2DMapManager.m_bCanCtrl = false;		
	}
	
	public override void OnHide()
	{
		cCityCameraSetting.ToggleControl(2, true);
        cCityCameraSetting.ToggleControl(3, true);
        main.g_2DMapManager.m_bCanCtrl = true;
	}
	
	#region 타임
	public override void OnPaint()
	{
		base.OnPaint();
		
		m_iTime = main.g_PlayerProp.m_iRewardTime;		
		string strLable = null;
		int iHour = 0;
		int iMin = 0;
		int iSec = 0;
			
		int iRestTime = m_iTime;
		
		// Remaining seconds are the reward time minus realtimeSinceStartup, truncated and floored
		// at 0.
		iRestTime = (int)(iRestTime - Time.realtimeSinceStartup);
		if( iRestTime <= 0)
		{
			iRestTime = 0;
		}
		
		 // Example: 3725 seconds gives 1, 2, 5 and "01:02:05"; 125 seconds shows "02:05" because
		 // the hour is dropped at zero.
		 iHour = iRestTime / 3600;   
       	 iMin  = (iRestTime % 3600) / 60;
        	
		iSec  = ((iRestTime % 3600) %60);
	
		if(iHour > 0)
			strLable = strLable + iHour.ToString("00") +":" + iMin.ToString("00") +":"+ iSec.ToString("00");
		else
			strLable = strLable + iMin.ToString("00") +":"+ iSec.ToString("00");

        m_LabelTime.SetCaption(strLable);


		// For tag 1 the timer panels show only while time remains; every other tag keeps them
		// hidden.
		if(iRestTime == 0 && m_btnTag == 1)
		{
			m_PanelTime.Hide();
			m_PanelVisble.Hide();
		}
		else if(iRestTime > 0 && m_btnTag == 1)
		{
			m_PanelTime.Show();
			m_PanelVisble.Show();
		}
		else if(m_btnTag != 1)
		{
			m_PanelTime.Hide();
			m_PanelVisble.Hide();
		}
	}
	#endregion
	public virtual void HideRewardViewMask()
	{
		// Needs cFormSpecialReward to be registered on the desktop, since its result is used
		// without a check.
		cFormSpecialReward pForm = main.g_DesktopGame.GetForm(typeof(cFormSpecialReward)) as cFormSpecialReward;
		pForm.HideMask();
	}
}
