/*
 * Holds an alliance summary as ten typed fields. In MsgUpdate it logs a tag and passes the whole
 * packet object to the player's alliance system, which reads the fields itself.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CT_AleBelongInfo : NetPacketClient
{
	public DATA_LONG iFlag;

	public DATA_STRING szName;

	public DATA_STRING szLeader;

	public DATA_SHORT iLevel;

	public DATA_STRING szBoard;

	public DATA_LONG iSNO;

	public DATA_SHORT iMemCount;

	public DATA_BYTE iKindom;

	public DATA_SHORT iSort;

	public DATA_MIXED_ARRAY pLand;

	public CT_AleBelongInfo(int id)
		: base(id)
	{
		// Each field is created against the base class's args, one after another in this order.
		iFlag = new DATA_LONG(args);
		szName = new DATA_STRING(args);
		szLeader = new DATA_STRING(args);
		iLevel = new DATA_SHORT(args);
		szBoard = new DATA_STRING(args);
		iSNO = new DATA_LONG(args);
		iMemCount = new DATA_SHORT(args);
		iKindom = new DATA_BYTE(args);
		iSort = new DATA_SHORT(args);
		pLand = new DATA_MIXED_ARRAY(args);
	}

	public override void MsgUpdate()
	{
		Debug.Log("(CF048)CT_AleBelongInfo");
		// The packet itself is passed rather than copied values, so the receiver sees every field,
		// including the mixed pLand array.
		main.g_PlayerProp.m_AllianceSystem.ServerUpdateBelongAlliance(this);
	}
}
