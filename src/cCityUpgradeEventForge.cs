/// <summary>
/// Shows the player's magic resource cap beside that cap plus the ResMagicMax table increment in
/// the upgrade panel's basic component, and hides all four action buttons.
/// </summary>
[System.Serializable]
public class cCityUpgradeEventForge : cCityUpgradeEventBase
{
	public cCityUpgradeEventForge(string inMsg)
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
		int iBase = main.g_StringTable.GetInt("ResMagicMax", "value");
		this.SetBasicComponent(inSelIndex, inComp, main.g_PlayerProp.iResMagicMax.ToString(), (main.g_PlayerProp.iResMagicMax + iBase).ToString());
		this.HideUnusedButton(1, inComp);
		this.HideUnusedButton(2, inComp);
		this.HideUnusedButton(3, inComp);
		this.HideUnusedButton(4, inComp);
	}
}
