/*
 * Passes a mixed mapping unchanged to the limited-time activity manager's ServerIntiLTitem.
 */
using System;

[Serializable]
public class CT_CActiveData : NetPacketClient
{
	public DATA_MIXED_MAPPING bServerData1;

	public CT_CActiveData(int id)
		: base(id)
	{
		bServerData1 = new DATA_MIXED_MAPPING(args);
	}

	public override void MsgUpdate()
	{
		MudDataMixedMapping value = bServerData1.Value;
		main.g_PlayerProp.m_LimitTimeActManger.ServerIntiLTitem(value);
	}
}
