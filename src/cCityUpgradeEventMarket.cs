/// <summary>
/// Gives the building one trade button that sends a deal request with the building's GUID to the
/// server; buttons 2 to 4 are hidden and inert.
/// </summary>
[System.Serializable]
public class cCityUpgradeEventMarket : cCityUpgradeEventBase
{
	public cCityUpgradeEventMarket(string inMsg)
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
		this.SetButtonCaption(1, 1800, inComp);
		// Visibility here is gated by the player's level rather than pCOD.iLevel, with threshold
		// 13.
		this.SetButtonVisibleByLevel(1, main.g_PlayerProp.iLevel, 13, inComp);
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
		switch (inBtnIndex)
		{
			case 1:
				{
					// Sends, for example, "deal <GUID> 1"; the building data is read only to
					// supply this GUID.
					TcpSocket.MudServerMgr.SInput.SendData("deal " + pCOD.GUID + " 1");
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
		BTN_REQLV_0 = 0,
		BTN_REQLV_1 = 13,
	}
}
