/*
 * Holds six typed fields for one join entry and, in MsgUpdate, passes the packet unchanged to the
 * alliance system's OnServerJoinInfo.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CT_AleJoinInfo : NetPacketClient
{
	public DATA_STRING szName;

	public DATA_SHORT iLevel;

	public DATA_BYTE iOfficer;

	public DATA_LONG iCB;

	public DATA_LONG iRegion;

	public DATA_SHORT iPage;

	public CT_AleJoinInfo(int id)
		: base(id)
	{
		// Fields are created against args in this order.
		szName = new DATA_STRING(args);
		iLevel = new DATA_SHORT(args);
		iOfficer = new DATA_BYTE(args);
		iCB = new DATA_LONG(args);
		iRegion = new DATA_LONG(args);
		iPage = new DATA_SHORT(args);
	}

	public override void MsgUpdate()
	{
		Debug.Log("(CF056)CT_AleJoinInfo");
		main.g_PlayerProp.m_AllianceSystem.OnServerJoinInfo(this);
	}
}
