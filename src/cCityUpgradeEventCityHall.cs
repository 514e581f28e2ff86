/*
 * Handles the upgrade form for the city hall: it fills the shared building fields, captions four
 * buttons and shows each one by player level. Clicks on those buttons become server commands or
 * form changes. Both entry points need the static manager and building data for the selected
 * index, and without them they return with no effect.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class cCityUpgradeEventCityHall : cCityUpgradeEventBase
{
	/// <summary>
	/// These thresholds match the levels passed to SetButtonVisibleByLevel for buttons 1 to 4.
	/// </summary>
	[Serializable]
	public enum e
	{
		BTN_REQLV_0 = 1,
		BTN_REQLV_1 = 1,
		BTN_REQLV_2 = 17,
		BTN_REQLV_3 = 28
	}
	public cCityUpgradeEventCityHall(string inMsg)
	{
		base.SetMsgPrefix(inMsg);
	}
	/// <summary>
	/// Buttons 1 and 2 need level 1, button 3 needs level 17 and button 4 needs level 28.
	/// </summary>
	public override void OnUpdateComp(int inSelIndex, cFormCityUpgrade.cComp inComp)
	{
		if (null == inComp)
		{
			return;
		}
		if (null == cCityUpgradeEventBase.ms_pManager)
		{
			return;
		}
		base.SetBasicComponent(inSelIndex, inComp);
		cCityObjData cCityObjData = new cCityObjData();
		if (!cCityUpgradeEventBase.ms_pManager.GetBuildingData(inSelIndex, cCityObjData))
		{
			return;
		}
		string inMsg = "(0)";
		cPlayerProp.cCDown cCDown = new cPlayerProp.cCDown();
		// With no entry for cooldown 10, the count is forced to 0, so the caption shows "(0)".
		if (main.g_PlayerProp.GetCD(10, cCDown))
		{
			inMsg = cCDown.iCount.ToString();
		}
		else
		{
			cCDown.iCount = 0;
		}
		// The caption is message 1100 followed by the count in parentheses, so text "Tax" with
		// count 3 gives "Tax(3)".
		inMsg = string.Format("{0}({1})", cMapLangMsg.GetString(base.GetMsgPrefix(), 1100), cCDown.iCount.ToString());
		base.SetButtonCaption(1, inMsg, inComp);
		base.SetButtonCaption(2, 1101, inComp);
		base.SetButtonCaption(3, 1102, inComp);
		base.SetButtonCaption(4, 1103, inComp);
		base.SetButtonVisibleByLevel(1, cCityObjData.iLevel, 1, inComp);
		base.SetButtonVisibleByLevel(2, cCityObjData.iLevel, 1, inComp);
		base.SetButtonVisibleByLevel(3, cCityObjData.iLevel, 17, inComp);
		base.SetButtonVisibleByLevel(4, cCityObjData.iLevel, 28, inComp);
	}
	/// <summary>
	/// Button 1 sends "levy", the building GUID and "3". Button 2 sends "animate 10", then clears
	/// the mask form's mask and resets the reward form's m_IsLogin. Button 3 sends "officer 1 0",
	/// and button 4 opens the common form's retainer tab. Any other index does nothing.
	/// </summary>
	public override void OnBtnClick(int inBtnIndex, int inSelIndex, cFormCityUpgrade.cComp inComp)
	{
		if (null == cCityUpgradeEventBase.ms_pManager)
		{
			return;
		}
		cCityObjData cCityObjData = new cCityObjData();
		if (!cCityUpgradeEventBase.ms_pManager.GetBuildingData(inSelIndex, cCityObjData))
		{
			return;
		}
		switch (inBtnIndex)
		{
		case 1:
			TcpSocket.MudServerMgr.SInput.SendData(RuntimeServices.op_Addition(RuntimeServices.op_Addition("levy ", cCityObjData.GUID), " 3"));
			break;
		case 2:
		{
			TcpSocket.MudServerMgr.SInput.SendData("animate 10");
			cFormMask maskForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMask)) as cFormMask;
			if (maskForm != null)
			{
				maskForm.SetMask(string.Empty);
			}
			cFormPermanentReward rewardForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormPermanentReward)) as cFormPermanentReward;
			if (rewardForm != null)
			{
				rewardForm.m_IsLogin = false;
			}
			break;
		}
		case 3:
			TcpSocket.MudServerMgr.SInput.SendData("officer 1 0");
			break;
		case 4:
		{
			cFormCommon commonForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
			if (commonForm != null)
			{
				commonForm.ShowTab(eFormCommonTab.eTabRetainer);
			}
			break;
		}
		}
	}
}
