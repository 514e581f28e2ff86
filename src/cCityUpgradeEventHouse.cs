/// <summary>
/// Fills the upgrade panel with two buttons, both shown from building level 60: button 1 opens the
/// banquet tab and button 2 opens the hero weapon tab. Click handling needs readable building data
/// and ignores indexes other than 1 and 2.
/// </summary>
[System.Serializable]
public class cCityUpgradeEventHouse : cCityUpgradeEventBase
{
	public bool m_bBanquetOpened;
	public cCityUpgradeEventHouse(string inMsg)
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
		this.SetBasicComponent(inSelIndex, inComp);
		cCityObjData pCOD = new cCityObjData();
		if (!ms_pManager.GetBuildingData(inSelIndex, pCOD))
		{
			return;
		}
		// Button 2 takes its caption from the message key commontab_0018 instead of a numbered
		// message under the prefix.
		string sBanquetName = main.g_StringTable.GetMessage("commontab_0018");
		this.SetButtonCaption(1, 1200, inComp);
		this.SetButtonCaption(2, sBanquetName, inComp);
		this.SetButtonVisibleByLevel(1, pCOD.iLevel, 60, inComp);
		this.SetButtonVisibleByLevel(2, pCOD.iLevel, 60, inComp);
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
						pFormCommon.ShowTab(eFormCommonTab.eTabBanquet);
					}
				}
				break;
			case 2:
				{
					if (null != pFormCommon)
					{
						pFormCommon.ShowTab(eFormCommonTab.eTabHeroWeapon);
					}
				}
				break;
		}
	}
	[System.Serializable]
	public enum eBtnReqLevel : int
	{
		/// <summary>
		/// Both values match the literal 60 used for the two buttons.
		/// </summary>
		BTN_REQLV_0 = 60,
		BTN_REQLV_1 = 60,
	}
}
