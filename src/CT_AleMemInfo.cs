/*
 * Holds eight typed fields for one alliance member and, in MsgUpdate, logs a tag and passes the
 * packet to the alliance system's OnServerMemberInfo.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CT_AleMemInfo : NetPacketClient
{
	public DATA_STRING szName;

	public DATA_SHORT iLevel;

	public DATA_LONG iCB;

	public DATA_BYTE iRank;

	public DATA_LONG iRegion;

	public DATA_SHORT iPage;

	public DATA_LONG iTime;

	public DATA_LONG iArena;

	public CT_AleMemInfo(int id)
		: base(id)
	{
		// Fields are created against args in this order.
		szName = new DATA_STRING(args);
		iLevel = new DATA_SHORT(args);
		iCB = new DATA_LONG(args);
		iRank = new DATA_BYTE(args);
		iRegion = new DATA_LONG(args);
		iPage = new DATA_SHORT(args);
		iTime = new DATA_LONG(args);
		iArena = new DATA_LONG(args);
	}

	public override void MsgUpdate()
	{
		Debug.Log("(CF052)CAleMemInfo");
		main.g_PlayerProp.m_AllianceSystem.OnServerMemberInfo(this);
	}
}
