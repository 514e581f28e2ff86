/// <summary>
/// Fills the upgrade panel for a building with a single action: button 1, shown from building level
/// 1, opens the common form's technology tab, and buttons 2 to 4 are hidden and ignore clicks.
/// </summary>
[System.Serializable]
public class cCityUpgradeEventBook : cCityUpgradeEventBase
{
	public cCityUpgradeEventBook(string inMsg)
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
		// If the building data can't be read, the method returns after the basic component is set
		// and leaves the buttons as they were.
		if (!ms_pManager.GetBuildingData(inSelIndex, pCOD))
		{
			return;
		}
		this.SetButtonCaption(1, 1501, inComp);
		this.SetButtonVisibleByLevel(1, pCOD.iLevel, 1, inComp);
		this.HideUnusedButton(2, inComp);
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
						pFormCommon.ShowTab(eFormCommonTab.eTabFormTech);
					}
				}
				break;
			case 2:
				{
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
		/// <summary>
		/// These values mirror the literal thresholds; the enum isn't read in this class.
		/// </summary>
		BTN_REQLV_0 = 1,
		BTN_REQLV_1 = 1,
	}
}
