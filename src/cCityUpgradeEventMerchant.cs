/// <summary>
/// Fills the upgrade panel with three buttons that all appear from building level 40 and open the
/// expedition, intensify and impart tabs of the common form. Button 4 is hidden, and its click does
/// nothing.
/// </summary>
[System.Serializable]
public class cCityUpgradeEventMerchant : cCityUpgradeEventBase
{
	public cCityUpgradeEventMerchant(string inMsg)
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
		// If the building lookup fails, captions and visibility are left untouched after the basic
		// component is drawn.
		if (!ms_pManager.GetBuildingData(inSelIndex, pCOD))
		{
			return;
		}
		this.SetButtonCaption(1, 2400, inComp);
		this.SetButtonCaption(2, 2401, inComp);
		this.SetButtonCaption(3, 2402, inComp);
		// All three share the threshold 40, matching every eBtnReqLevel value below.
		this.SetButtonVisibleByLevel(1, pCOD.iLevel, 40, inComp);
		this.SetButtonVisibleByLevel(2, pCOD.iLevel, 40, inComp);
		this.SetButtonVisibleByLevel(3, pCOD.iLevel, 40, inComp);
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
		// A missing common form makes each case do nothing rather than ending the method early.
		cFormCommon pFormCommon = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon);
		switch (inBtnIndex)
		{
			case 1:
				{
					if (null != pFormCommon)
					{
						pFormCommon.ShowTab(eFormCommonTab.eTabExpedition);
					}
				}
				break;
			case 2:
				{
					if (null != pFormCommon)
					{
						pFormCommon.ShowTab(eFormCommonTab.eTabIntensify);
					}
				}
				break;
			case 3:
				{
					if (null != pFormCommon)
					{
						pFormCommon.ShowTab(eFormCommonTab.eTabImpart);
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
		BTN_REQLV_0 = 40,
		BTN_REQLV_1 = 40,
		BTN_REQLV_2 = 40,
	}
}
