/// <summary>
/// Lets the player pick one of three daily login reward tiers and claim it. The tier buttons set
/// iRewardType to 1–3, move the highlighted icon and recompute the shown reward as player level
/// times 1000, 2000 or 3000. The check button sends the claim for the chosen type and closes the
/// form. While the form is shown, camera controls 2 and 3 and 2D map control are turned off, and
/// OnHide turns them back on.
/// </summary>
[System.Serializable]
public class cFormOnlineReward : cGUIForm
{
	public cGUILabel m_LabelTitle;

	public cGUIButton m_BtnExit;

	/// <summary>
	/// Three tier buttons indexed by tag 0–2; OnRewardClick maps tag t to reward type t + 1.
	/// </summary>
	public cGUIButton[] m_BtnReward;

	public cGUILabel m_TitltLV;

	public cGUILabel m_ValueLV;

	public cGUILabel m_TitlePay;

	public cGUILabel m_TitleMoney;

	public cGUIButton m_BtnCheck;

	public cGUILabel m_LabelItemTitle;

	public cGUILabel m_LabelItem;

	/// <summary>
	/// Reward amount shown to the player; it is only displayed, and the claim request sends just
	/// the type.
	/// </summary>
	public int iReward;

	/// <summary>
	/// Selected tier from 1 to 3, read by OnCheckBtnClick; OnShow resets it to 1.
	/// </summary>
	public int iRewardType;

	public cFormOnlineReward()
	{
		// A size of 3 limits RewardBtn tags to 0–2; any other tag throws in OnNewComponent.
		m_BtnReward = new cGUIButton[3];
	}

	public override void OnNewComponent(cGUIBase obj)
	{
		string id = obj.m_ID;
		if (id == "TitltLabel")
		{
			m_LabelTitle = (obj as cGUILabel);
		}
		else if (id == "ExitBtn")
		{
			m_BtnExit = (obj as cGUIButton);
			m_BtnExit.m_OnMouseClick = OnExitBtnClick;
		}
		else if (id == "RewardBtn")
		{
			// The tag is the array slot here and later picks the tier in OnRewardClick.
			m_BtnReward[obj.m_iTag] = (obj as cGUIButton);
			m_BtnReward[obj.m_iTag].m_OnMouseClick = OnRewardClick;
		}
		else if (id == "LVTitle")
		{
			m_TitltLV = (obj as cGUILabel);
		}
		else if (id == "LVValue")
		{
			m_ValueLV = (obj as cGUILabel);
		}
		else if (id == "PayTitle")
		{
			m_TitlePay = (obj as cGUILabel);
		}
		else if (id == "MoneyTitle")
		{
			m_TitleMoney = (obj as cGUILabel);
		}
		else if (id == "CheckBtn")
		{
			m_BtnCheck = (obj as cGUIButton);
			m_BtnCheck.m_OnMouseClick = OnCheckBtnClick;
		}
		else if (id == "ItemTitleLabel")
		{
			m_LabelItemTitle = (obj as cGUILabel);
		}
		else if (id == "ItemLabel")
		{
			m_LabelItem = (obj as cGUILabel);
		}
	}

	public override void OnReady()
	{
		// Delegates to OnLanguage, so the first setup and any later OnLanguage call set the same
		// captions and colors.
		OnLanguage();
	}

	public override void OnLanguage()
	{
		m_LabelTitle.SetCaption(main.g_StringTable.GetMessage("UIOnlineRewardMsg_001"));
		m_LabelTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_BtnReward[0].SetCaption(main.g_StringTable.GetMessage("UIOnlineRewardBtnMsg_001"));
		m_BtnReward[0].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_BtnReward[1].SetCaption(main.g_StringTable.GetMessage("UIOnlineRewardBtnMsg_002"));
		m_BtnReward[1].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_BtnReward[2].SetCaption(main.g_StringTable.GetMessage("UIOnlineRewardBtnMsg_003"));
		m_BtnReward[2].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		// All three buttons start with the unselected icon here; OnShow then marks the first one
		// with Btn002.
		m_BtnReward[0].SetIcon("Assets/Resources/Interface/Texture/Btn001.tga");
		m_BtnReward[1].SetIcon("Assets/Resources/Interface/Texture/Btn001.tga");
		m_BtnReward[2].SetIcon("Assets/Resources/Interface/Texture/Btn001.tga");
		m_TitltLV.SetCaption(main.g_StringTable.GetMessage("UIOnlineRewardVIPMsg_001"));
		m_TitltLV.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		m_ValueLV.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_TitlePay.SetCaption(main.g_StringTable.GetMessage("UIOnlineRewardPayMsg_001"));
		m_TitlePay.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		m_TitleMoney.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_BtnCheck.SetCaption(main.g_StringTable.GetMessage("UIOnlineRewardBtnMsg_004"));
		m_BtnCheck.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LabelItemTitle.SetCaption(main.g_StringTable.GetMessage("UIOnlineRewardItemMsg_001"));
		m_LabelItemTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		m_LabelItem.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
	}

	public override void OnShow()
	{
		// Each showing restarts on the first tier, matching iRewardType = 1 below.
		m_BtnReward[0].SetIcon("Assets/Resources/Interface/Texture/Btn002.tga");
		m_BtnReward[1].SetIcon("Assets/Resources/Interface/Texture/Btn001.tga");
		m_BtnReward[2].SetIcon("Assets/Resources/Interface/Texture/Btn001.tga");
		m_ValueLV.SetCaption(main.g_StringTable.GetMessage("UIOnlineRewardVIPMsg_002"));
		m_TitleMoney.SetCaption(main.g_StringTable.GetMessage("UIOnlineRewardPayMsg_002"));
		iRewardType = 1;
		// Every level band uses level × 1000; for example, level 75 shows 75000.
		if (main.g_PlayerProp.iLevel < 60)
		{
			iReward = main.g_PlayerProp.iLevel * 1000;
			m_LabelItem.SetCaption(iReward.ToString());
		}
		else if (main.g_PlayerProp.iLevel >= 60 && main.g_PlayerProp.iLevel < 100)
		{
			iReward = main.g_PlayerProp.iLevel * 1000;
			m_LabelItem.SetCaption(iReward.ToString());
		}
		else if (main.g_PlayerProp.iLevel >= 100 && main.g_PlayerProp.iLevel < 120)
		{
			iReward = main.g_PlayerProp.iLevel * 1000;
			m_LabelItem.SetCaption(iReward.ToString());
		}
		else if (main.g_PlayerProp.iLevel >= 120)
		{
			iReward = main.g_PlayerProp.iLevel * 1000;
			m_LabelItem.SetCaption(iReward.ToString());
		}
		// Locks camera controls 2 and 3 and map input while the form is open; OnHide restores
		// them.
		cCityCameraSetting.ToggleControl(2, false);
		cCityCameraSetting.ToggleControl(3, false);
		main.g_2DMapManager.m_bCanCtrl = false;
	}

	public virtual void OnExitBtnClick(cGUIBase obj)
	{
		Hide();
	}

	public override void OnHide()
	{
		// Undoes the locks set in OnShow, whether the form was closed by the exit button or after
		// a claim.
		cCityCameraSetting.ToggleControl(2, true);
		cCityCameraSetting.ToggleControl(3, true);
		main.g_2DMapManager.m_bCanCtrl = true;
	}

	public virtual void OnRewardClick(cGUIBase obj)
	{
		// Tags 0, 1 and 2 pick types 1, 2 and 3, with per-level multipliers of 1000, 2000 and
		// 3000; for example, tag 2 at level 40 shows 120000. Any other tag changes nothing.
		int tag = obj.m_iTag;
		if (tag == 0)
		{
			iRewardType = 1;
			// The chosen button gets Btn002 and the other two get Btn001, so exactly one button
			// looks selected.
			m_BtnReward[0].SetIcon("Assets/Resources/Interface/Texture/Btn002.tga");
			m_BtnReward[1].SetIcon("Assets/Resources/Interface/Texture/Btn001.tga");
			m_BtnReward[2].SetIcon("Assets/Resources/Interface/Texture/Btn001.tga");
			m_ValueLV.SetCaption(main.g_StringTable.GetMessage("UIOnlineRewardVIPMsg_002"));
			m_TitleMoney.SetCaption(main.g_StringTable.GetMessage("UIOnlineRewardPayMsg_002"));
			if (main.g_PlayerProp.iLevel < 60)
			{
				iReward = main.g_PlayerProp.iLevel * 1000;
				m_LabelItem.SetCaption(iReward.ToString());
			}
			else if (main.g_PlayerProp.iLevel >= 60 && main.g_PlayerProp.iLevel < 100)
			{
				iReward = main.g_PlayerProp.iLevel * 1000;
				m_LabelItem.SetCaption(iReward.ToString());
			}
			else if (main.g_PlayerProp.iLevel >= 100 && main.g_PlayerProp.iLevel < 120)
			{
				iReward = main.g_PlayerProp.iLevel * 1000;
				m_LabelItem.SetCaption(iReward.ToString());
			}
			else if (main.g_PlayerProp.iLevel >= 120)
			{
				iReward = main.g_PlayerProp.iLevel * 1000;
				m_LabelItem.SetCaption(iReward.ToString());
			}
		}
		else if (tag == 1)
		{
			iRewardType = 2;
			m_BtnReward[0].SetIcon("Assets/Resources/Interface/Texture/Btn001.tga");
			m_BtnReward[1].SetIcon("Assets/Resources/Interface/Texture/Btn002.tga");
			m_BtnReward[2].SetIcon("Assets/Resources/Interface/Texture/Btn001.tga");
			m_ValueLV.SetCaption(main.g_StringTable.GetMessage("UIOnlineRewardVIPMsg_003"));
			m_TitleMoney.SetCaption(main.g_StringTable.GetMessage("UIOnlineRewardPayMsg_003"));
			if (main.g_PlayerProp.iLevel < 60)
			{
				iReward = main.g_PlayerProp.iLevel * 2000;
				m_LabelItem.SetCaption(iReward.ToString());
			}
			else if (main.g_PlayerProp.iLevel >= 60 && main.g_PlayerProp.iLevel < 100)
			{
				iReward = main.g_PlayerProp.iLevel * 2000;
				m_LabelItem.SetCaption(iReward.ToString());
			}
			else if (main.g_PlayerProp.iLevel >= 100 && main.g_PlayerProp.iLevel < 120)
			{
				iReward = main.g_PlayerProp.iLevel * 2000;
				m_LabelItem.SetCaption(iReward.ToString());
			}
			else if (main.g_PlayerProp.iLevel >= 120)
			{
				iReward = main.g_PlayerProp.iLevel * 2000;
				m_LabelItem.SetCaption(iReward.ToString());
			}
		}
		else if (tag == 2)
		{
			iRewardType = 3;
			m_BtnReward[0].SetIcon("Assets/Resources/Interface/Texture/Btn001.tga");
			m_BtnReward[1].SetIcon("Assets/Resources/Interface/Texture/Btn001.tga");
			m_BtnReward[2].SetIcon("Assets/Resources/Interface/Texture/Btn002.tga");
			m_ValueLV.SetCaption(main.g_StringTable.GetMessage("UIOnlineRewardVIPMsg_004"));
			m_TitleMoney.SetCaption(main.g_StringTable.GetMessage("UIOnlineRewardPayMsg_004"));
			if (main.g_PlayerProp.iLevel < 60)
			{
				iReward = main.g_PlayerProp.iLevel * 3000;
				m_LabelItem.SetCaption(iReward.ToString());
			}
			else if (main.g_PlayerProp.iLevel >= 60 && main.g_PlayerProp.iLevel < 100)
			{
				iReward = main.g_PlayerProp.iLevel * 3000;
				m_LabelItem.SetCaption(iReward.ToString());
			}
			else if (main.g_PlayerProp.iLevel >= 100 && main.g_PlayerProp.iLevel < 120)
			{
				iReward = main.g_PlayerProp.iLevel * 3000;
				m_LabelItem.SetCaption(iReward.ToString());
			}
			else if (main.g_PlayerProp.iLevel >= 120)
			{
				iReward = main.g_PlayerProp.iLevel * 3000;
				m_LabelItem.SetCaption(iReward.ToString());
			}
		}
	}

	public virtual void OnCheckBtnClick(cGUIBase obj)
	{
		// A type outside 1–3 sends nothing, but the form still hides.
		int rewardType = iRewardType;
		if (rewardType == 1)
		{
			// The command carries only the tier number; the amount in iReward is not sent.
			TcpSocket.MudServerMgr.SInput.SendData("special_reward get_daily_login_reward 1");
		}
		else if (rewardType == 2)
		{
			TcpSocket.MudServerMgr.SInput.SendData("special_reward get_daily_login_reward 2");
		}
		else if (rewardType == 3)
		{
			TcpSocket.MudServerMgr.SInput.SendData("special_reward get_daily_login_reward 3");
		}
		Hide();
	}
}
