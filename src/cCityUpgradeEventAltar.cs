/// <summary>
/// Fills the upgrade panel for a building whose basic display shows the player's troop cap beside
/// that cap raised by a string-table increment. Its buttons open the enlist tab, trigger one enlist
/// directly, or open the war spirit tab. Button 2's caption carries a count read from player
/// cooldown slot 19.
/// </summary>
[System.Serializable]
public class cCityUpgradeEventAltar : cCityUpgradeEventBase
{
	public cCityUpgradeEventAltar(string inMsg)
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
		int iBase = main.g_StringTable.GetInt("ResTroopMax", "value");
		// Example: with iResTroopMax 200 and a ResTroopMax value of 50, the two values shown are
		// "200" and "250".
		this.SetBasicComponent(inSelIndex, inComp, main.g_PlayerProp.iResTroopMax.ToString(), (main.g_PlayerProp.iResTroopMax + iBase).ToString());
		cCityObjData pCOD = new cCityObjData();
		if (!ms_pManager.GetBuildingData(inSelIndex, pCOD))
		{
			return;
		}
		string sEnlish = "(0)";
		cPlayerProp.cCDown pCD = new cPlayerProp.cCDown();
		// When the cooldown lookup fails, the count is forced to 0, so the caption still ends in
		// "(0)".
		if (main.g_PlayerProp.GetCD(19, pCD))
		{
		}
		else
		{
			pCD.iCount = 0;
		}
		// Builds a caption such as "<message 1401>(3)"; the initial "(0)" value is always replaced
		// here.
		sEnlish = string.Format("{0}({1})", cMapLangMsg.GetString(GetMsgPrefix(), 1401), pCD.iCount.ToString());
		this.SetButtonCaption(1, 1400, inComp);
		this.SetButtonCaption(2, sEnlish, inComp);
		this.SetButtonCaption(3, 1402, inComp);
		this.SetButtonVisibleByLevel(1, pCOD.iLevel, 14, inComp);
		this.SetButtonVisibleByLevel(2, pCOD.iLevel, 14, inComp);
		this.SetButtonVisibleByLevel(3, pCOD.iLevel, 21, inComp);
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
						pFormCommon.ShowTab(eFormCommonTab.eTabEnlist);
					}
				}
				break;
			case 2:
				{
					if (null != pFormCommon)
					{
						cFormCommonTabEnlist pForm = (pFormCommon.GetTab(eFormCommonTab.eTabEnlist) as cFormCommonTabEnlist);
						if (null != pForm)
						{
							// Calls the enlist tab's handler with 1 without showing the tab first.
							pForm.OnEnlish(1);
						}
					}
				}
				break;
			case 3:
				{
					if (null != pFormCommon)
					{
						pFormCommon.ShowTab(eFormCommonTab.eTabWarSpirit);
					}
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
		BTN_REQLV_0 = 14,
		BTN_REQLV_1 = 14,
		BTN_REQLV_2 = 21,
	}
}
