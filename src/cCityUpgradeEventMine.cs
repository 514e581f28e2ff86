/// <summary>
/// Draws only the basic component of the upgrade panel for this building and hides all four action
/// buttons; it overrides no click handler.
/// </summary>
[System.Serializable]
public class cCityUpgradeEventMine : cCityUpgradeEventBase
{
	public cCityUpgradeEventMine(string inMsg)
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
		this.HideUnusedButton(1, inComp);
		this.HideUnusedButton(2, inComp);
		this.HideUnusedButton(3, inComp);
		this.HideUnusedButton(4, inComp);
	}
}
