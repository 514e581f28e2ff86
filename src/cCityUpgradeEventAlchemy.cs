/// <summary>
/// Drives the upgrade panel's action buttons for one building kind. OnUpdateComp fills the basic
/// component, captions four buttons and gates the first two by the building's level. OnBtnClick
/// maps a clicked button index to a tab of the common form. Both methods stop early when the
/// manager is absent or the building data for the selected index can't be read.
/// </summary>
[System.Serializable]
public class cCityUpgradeEventAlchemy : cCityUpgradeEventBase
{
	public cCityUpgradeEventAlchemy(string inMsg)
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
		// Captions are set on all four buttons, although buttons 3 and 4 are then passed to
		// HideUnusedButton; their click cases below still open tabs.
		this.SetButtonCaption(1, 2300, inComp);
		this.SetButtonCaption(2, 2301, inComp);
		this.SetButtonCaption(3, 2302, inComp);
		this.SetButtonCaption(4, 2303, inComp);
		// Button 2's threshold comes from the string table, while button 1 uses the literal 35
		// that BTN_REQLV_0 also holds.
		int iCollectLv = main.g_StringTable.GetInt("CollectMaterialLv", "value");
		this.SetButtonVisibleByLevel(1, pCOD.iLevel, 35, inComp);
		this.SetButtonVisibleByLevel(2, pCOD.iLevel, iCollectLv, inComp);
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
						pFormCommon.ShowTab(eFormCommonTab.eTabAlchemy);
					}
				}
				break;
			case 2:
				{
					if (null != pFormCommon)
					{
						pFormCommon.ShowTab(eFormCommonTab.eTabCollect);
					}
				}
				break;
			case 3:
				{
					if (null != pFormCommon)
					{
						pFormCommon.ShowTab(eFormCommonTab.eTabGemBank);
					}
				}
				break;
			case 4:
				{
					if (null != pFormCommon)
					{
						pFormCommon.ShowTab(eFormCommonTab.eTabGem);
					}
				}
				break;
		}
	}
	[System.Serializable]
	public enum eBtnReqLevel : int
	{
		BTN_REQLV_0 = 35,
	}
}
