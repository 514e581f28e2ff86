/// <summary>
/// Fills the upgrade panel with two buttons: one from building level 1 that opens the hero training
/// tab, and one from level 11 that brings the lottery form to the front. Buttons 3 and 4 are
/// hidden, and clicks on them do nothing.
/// </summary>
[System.Serializable]
public class cCityUpgradeEventHero : cCityUpgradeEventBase
{
	public cCityUpgradeEventHero(string inMsg)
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
		this.SetButtonCaption(1, 1300, inComp);
		this.SetButtonCaption(2, 1301, inComp);
		this.SetButtonVisibleByLevel(1, pCOD.iLevel, 1, inComp);
		this.SetButtonVisibleByLevel(2, pCOD.iLevel, 11, inComp);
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
		switch (inBtnIndex)
		{
			case 1:
				{
					// The common form is looked up only in this case, since button 2 uses a
					// separate form.
					cFormCommon pFormCommon = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon);
					if (null != pFormCommon)
					{
						pFormCommon.ShowTab(eFormCommonTab.eTabHeroTrain);
					}
				}
				break;
			case 2:
				{
					cFormLottery pForm = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormLottery)) as cFormLottery);
					if (null != pForm)
					{
						pForm.ShowToFront();
					}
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
		/// BTN_REQLV_0 and BTN_REQLV_1 match the literal thresholds passed in OnUpdateComp; the
		/// enum isn't read in this class.
		/// </summary>
		BTN_REQLV_0 = 1,
		BTN_REQLV_1 = 11,
		BTN_REQLV_2 = 1,
		BTN_REQLV_3 = 1,
	}
}
