/// <summary>
/// Fills the upgrade panel with three buttons that open the personal shop, enhance and explore tabs
/// of the common form: two appear from building level 1 and one from level 25. Button 4 is hidden
/// and ignored on click.
/// </summary>
[System.Serializable]
public class cCityUpgradeEventSmith : cCityUpgradeEventBase
{
	public cCityUpgradeEventSmith(string inMsg)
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
		this.SetButtonCaption(1, 2200, inComp);
		this.SetButtonCaption(2, 2201, inComp);
		this.SetButtonCaption(3, 2202, inComp);
		this.SetButtonVisibleByLevel(1, pCOD.iLevel, 1, inComp);
		this.SetButtonVisibleByLevel(2, pCOD.iLevel, 1, inComp);
		// Button 3 needs building level 25, matching BTN_REQLV_2.
		this.SetButtonVisibleByLevel(3, pCOD.iLevel, 25, inComp);
		this.HideUnusedButton(4, inComp);
	}
	public override void OnBtnClick(int inBtnIndex, int inSelIndex, cFormCityUpgrade.cComp inComp)
	{
		if (null == ms_pManager)
		{
			return;
		}
		cCityObjData pCOD = new cCityObjData();
		// A failed building lookup also ignores the click, even though pCOD isn't used afterwards.
		if (!ms_pManager.GetBuildingData(inSelIndex, pCOD))
		{
			return;
		}
		cFormCommon pFormCommon = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon);
		// A missing common form ends the click before the switch, so no case needs its own null
		// check.
		if (null == pFormCommon)
		{
			return;
		}
		switch (inBtnIndex)
		{
			case 1:
				{
					pFormCommon.ShowTab(eFormCommonTab.eTabPersonShop);
				}
				break;
			case 2:
				{
					pFormCommon.ShowTab(eFormCommonTab.eTabEnhance);
				}
				break;
			case 3:
				{
					pFormCommon.ShowTab(eFormCommonTab.eTabExplore);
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
		BTN_REQLV_1 = 1,
		BTN_REQLV_2 = 25,
	}
}
