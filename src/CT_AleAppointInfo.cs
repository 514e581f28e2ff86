/*
 * Carries a set of alliance fields from the server, among them names, text, counts and a land
 * array. When handled, it passes the whole packet to the player's alliance system.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CT_AleAppointInfo : NetPacketClient
{
    public DATA_LONG iFlag;
    public DATA_STRING szName;
    public DATA_STRING szLeader;
    public DATA_SHORT iLevel;
    public DATA_BYTE iKindom;
    public DATA_SHORT iMemSize;
    public DATA_STRING szDeclare;
    public DATA_STRING szBoard;
    public DATA_LONG iSNO;
    public DATA_MIXED_ARRAY pLand;

    public CT_AleAppointInfo(int id) : base(id)
    {
        // Each field takes its value from args in declaration order, so this order must mirror the
        // server's packet layout.
        this.iFlag = new DATA_LONG(args);
        this.szName = new DATA_STRING(args);
        this.szLeader = new DATA_STRING(args);
        this.iLevel = new DATA_SHORT(args);
        this.iKindom = new DATA_BYTE(args);
        this.iMemSize = new DATA_SHORT(args);
        this.szDeclare = new DATA_STRING(args);
        this.szBoard = new DATA_STRING(args);
        this.iSNO = new DATA_LONG(args);
        this.pLand = new DATA_MIXED_ARRAY(args);
    }

    public override void MsgUpdate()
    {
        Debug.Log("(CF044)CT_AleAppointInfo");
        main.g_PlayerProp.m_AllianceSystem.OnServerChangeAlliance(this);
    }

}
