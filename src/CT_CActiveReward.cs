/*
 * Hands a reward mapping to the limited-time activity manager, then rebuilds the activity tab's
 * item list and reward list.
 */
using System;

[Serializable]
public class CT_CActiveReward : NetPacketClient
{
	public DATA_MIXED_MAPPING bServerData1;

	public CT_CActiveReward(int id)
		: base(id)
	{
		bServerData1 = new DATA_MIXED_MAPPING(args);
	}

	public override void MsgUpdate()
	{
		MudDataMixedMapping value = bServerData1.Value;
		main.g_PlayerProp.m_LimitTimeActManger.ServerSetReward(value);
		cFormTabLimitTimeAct cFormTabLimitTimeAct2 = null;
		cFormCommon cFormCommon2 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
		cFormTabLimitTimeAct2 = cFormCommon2.GetTab(eFormCommonTab.eTabLimitTimeAct) as cFormTabLimitTimeAct;
		// Both lists are rebuilt only after ServerSetReward has run, and the common form must
		// exist for the tab lookup.
		cFormTabLimitTimeAct2.CreateListItem();
		cFormTabLimitTimeAct2.CreateRewardListItem();
	}
}
