/// <summary>
/// Shows the crystal cap panel and two buttons. OnUpdateComp derives a projected crystal cap from
/// the summed levels of every building of server type 9 and three string-table values, then gates
/// button 2 by a table-driven level. OnBtnClick opens the bank tab, or opens the hunt reward form
/// and sends a hunt request.
/// </summary>
[System.Serializable]
public class cCityUpgradeEventVault : cCityUpgradeEventBase
{
	public cCityUpgradeEventVault(string inMsg)
	{
		SetMsgPrefix(inMsg);
	}
	public override void OnUpdateComp(int inSelIndex, cFormCityUpgrade.cComp inComp)
	{
		if (null == ms_pManager)
		{
			return;
		}
		if (null == inComp)
		{
			return;
		}
		cCityObjData[] pCODList = main.g_CityManager.GetDObjectDataByServerType(9);
		int iMax = 0;
		// With no such buildings, iMax stays 0 and the panel shows 0 as the second value.
		if (null != pCODList && pCODList.Length > 0)
		{
			int iTotalLevel = 0;
			for (int i = 0; i < pCODList.Length; i++)
			{
				iTotalLevel += pCODList[i].iLevel;
			}
			iTotalLevel += 1;
			int iFunction1 = iTotalLevel / 10;
			int iFunction2 = iTotalLevel % 10;
			int iBase = main.g_StringTable.GetInt("ResCrystalMax", "value");
			int iKickOff = main.g_StringTable.GetInt("ResCrystalBase", "value");
			int iFunc = main.g_StringTable.GetInt("ResCrystalNum", "value");
			// Example: levels 5 and 7 sum to 12, and adding 1 gives 13, so iFunction1 is 1 and
			// iFunction2 is 3. With iKickOff 500, iFunc 10 and iBase 100, the result is 500 + 2 ×
			// 13 × 100 = 3100.
			iMax = iKickOff + (1 + iFunction1) * (iFunction1 * iFunc + iFunction2) * iBase;
		}
		this.SetBasicComponent(inSelIndex, inComp, main.g_PlayerProp.iResCrystalMax.ToString(), iMax.ToString());
		cCityObjData pCOD = new cCityObjData();
		if (!ms_pManager.GetBuildingData(inSelIndex, pCOD))
		{
			return;
		}
		int iTreasureLv = main.g_StringTable.GetInt("TreasureLv", "value");
		this.SetButtonCaption(1, 1900, inComp);
		this.SetButtonCaption(2, 1901, inComp);
		this.SetButtonVisibleByLevel(1, pCOD.iLevel, 1, inComp);
		this.SetButtonVisibleByLevel(2, pCOD.iLevel, iTreasureLv, inComp);
		this.HideUnusedButton(3, inComp);
		this.HideUnusedButton(4, inComp);
	}
	public override void OnBtnClick(int inBtnIndex, int inSelIndex, cFormCityUpgrade.cComp inComp)
	{
		if (null == ms_pManager)
		{
			return;
		}
		cCityObjData pCOD = new cCityObjData();
		if (!ms_pManager.GetBuildingData(inSelIndex, pCOD))
		{
			return;
		}
		cFormCommon pFormCommon = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon);
		switch (inBtnIndex)
		{
			case 1:
				{
					if (null != pFormCommon)
					{
						pFormCommon.ShowTab(eFormCommonTab.eTabBank);
					}
				}
				break;
			case 2:
				{
					cFormHuntReward pForm = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormHuntReward)) as cFormHuntReward);
					if (null != pForm)
					{
						pForm.ShowToFront();
					}
					// The hunt request is sent even when the reward form isn't found.
					TcpSocket.MudServerMgr.SInput.SendData("hunt 1");
				}
				break;
			case 3:
				{
				}
				break;
			case 4:
				{
				}
				break;
		}
	}
	[System.Serializable]
	public enum eBtnReqLevel : int
	{
		BTN_REQLV_0 = 1,
		BTN_REQLV_1 = 20,
	}
}
