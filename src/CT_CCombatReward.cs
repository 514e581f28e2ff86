/*
 * Splits a combat reward array into four leading ints and a tail array of the remaining ints, then
 * shows them on the battle reward form.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class CT_CCombatReward : NetPacketClient
{
	public DATA_MIXED_ARRAY m_RewardData;

	public CT_CCombatReward(int id)
		: base(id)
	{
		m_RewardData = new DATA_MIXED_ARRAY(args);
	}

	public override void MsgUpdate()
	{
		MudDataMixedArray value = m_RewardData.Value;
		int item_INT = value.GetItem_INT(0);
		int item_INT2 = value.GetItem_INT(1);
		int item_INT3 = value.GetItem_INT(2);
		int item_INT4 = value.GetItem_INT(3);
		// The array needs at least four items; e.g. 7 items gives a 3-element tail holding items
		// 4, 5 and 6.
		int[] array = new int[value.GetCount() - 4];
		for (int i = 4; i < value.GetCount(); i++)
		{
			array[i - 4] = value.GetItem_INT(i);
		}
		// A direct cast is used here, so a form of another type would throw instead of being
		// skipped.
		cFormBattleReward cFormBattleReward2 = (cFormBattleReward)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormBattleReward));
		if (cFormBattleReward2 != null)
		{
			cFormBattleReward2.SetFastBattle(array, item_INT, item_INT2, item_INT3, item_INT4);
			((cGUIForm)cFormBattleReward2).ShowToFront();
		}
	}
}
