/*
 * Defines outgoing packet types for a MUD game client and a manager that builds a set of packet
 * objects. Every packet class shown here derives from NetPacketServer. Its constructor creates
 * typed DATA_* fields over the base's args, and its SendData copies the caller's values into those
 * fields and then calls SendToServer. MudServerManager gives each packet an id made from one of
 * three bases plus an offset, and passes all of them the same SEND_FUNC. Callers therefore reach a
 * packet through a manager field and call its SendData.
 */
using System;
using System.Diagnostics;
using UnityEngine;

[Serializable]
public class MT_SLLOGIN : NetPacketServer
{
  public DATA_STRING account;
  public DATA_STRING ticket;


  /// <summary>
  /// Both strings are created over the base's args, account first and ticket second; SendData only
  /// assigns their values afterwards.
  /// </summary>
  public MT_SLLOGIN(int id, System.Object send_func) : base(id, send_func)
    {
      account = new DATA_STRING(args);
      ticket = new DATA_STRING(args);
    }
    
  /// <summary>
  /// Assigns both strings, then logs a fixed warning that contains neither value, and sends.
  /// </summary>
  public virtual void SendData(string Account, string Ticket) {
      account.Value = Account;
      ticket.Value = Ticket;
      UnityEngine.Debug.LogWarning ("MT_SLLOGIN Send()");
      SendToServer();
  }
}

[Serializable]
public class MudServerManager : MudServer
{
    public MT_LVersion MLVersion;
    public MT_LLogin MLLogin;
    public MT_LMTSA MLMTSA;
    public MT_LTicket MLTicket;
    public MT_LList MLList;
    public MT_LCheckName MLCheckName;
    public MT_LNewChar MLNewChar;
    public MT_LDelChar MLDelChar;
    public MT_LMud MLMud;
    public MT_LCharPass MLCharPass;
    public MT_LDevInfo MLDevInfo;
    public MT_LDebug MLDebug;
    public MT_LLogin2 MLLogin2;

    public MT_SLLOGIN SLLogin;

    public ST_Login SLogin;
    public ST_Recall SRecall;
    public ST_Input SInput;
    public ST_PlayerInfo SPlayerInfo;
    public ST_Look SLook;
    public ST_QuestLog SQuestLog;
    public ST_Channel SChannel;
    public ST_SIAP_check SIAP_check;

    /// <summary>
    /// Each id is a base plus a fixed offset. For example, MLDevInfo gets mud_MLoginFuncIdxBase +
    /// 12, and offsets 10 and 11 of that base are not assigned here. Changing an offset changes the
    /// id the packet is built with.
    /// </summary>
    public MudServerManager() 
    {
        MLVersion = new MT_LVersion(mud_MLoginFuncIdxBase+0, SEND_FUNC);
        MLLogin = new MT_LLogin(mud_MLoginFuncIdxBase+1, SEND_FUNC);
        MLMTSA = new MT_LMTSA(mud_MLoginFuncIdxBase+2, SEND_FUNC);
        MLTicket = new MT_LTicket(mud_MLoginFuncIdxBase+3, SEND_FUNC);
        MLList = new MT_LList(mud_MLoginFuncIdxBase+4, SEND_FUNC);
        MLCheckName = new MT_LCheckName(mud_MLoginFuncIdxBase+5, SEND_FUNC);
        MLNewChar = new MT_LNewChar(mud_MLoginFuncIdxBase+6, SEND_FUNC);
        MLDelChar = new MT_LDelChar(mud_MLoginFuncIdxBase+7, SEND_FUNC);
        MLMud = new MT_LMud(mud_MLoginFuncIdxBase+8, SEND_FUNC);
        MLCharPass = new MT_LCharPass(mud_MLoginFuncIdxBase+9, SEND_FUNC);
        MLDevInfo = new MT_LDevInfo(mud_MLoginFuncIdxBase + 12, SEND_FUNC);
        MLDebug = new MT_LDebug(mud_MLoginFuncIdxBase + 13, SEND_FUNC);
        MLLogin2 = new MT_LLogin2 (mud_MLoginFuncIdxBase + 14, SEND_FUNC);

        // The only packet under mud_SLoginFuncIdxBase uses offset 0.
        SLLogin = new MT_SLLOGIN(mud_SLoginFuncIdxBase+0, SEND_FUNC);

        // The offsets used under mud_ServerFuncIdxBase are 1, 2, 3, 4, 7, 11, 14 and 29. They are
        // not in ascending line order (SQuestLog at 14 comes before SChannel at 11), so check the
        // numbers themselves before choosing a new offset.
        SLogin = new ST_Login(mud_ServerFuncIdxBase+1, SEND_FUNC);
        SRecall = new ST_Recall(mud_ServerFuncIdxBase+2, SEND_FUNC);
        SInput = new ST_Input(mud_ServerFuncIdxBase+3, SEND_FUNC);
        SPlayerInfo = new ST_PlayerInfo(mud_ServerFuncIdxBase+4, SEND_FUNC);
        SLook = new ST_Look(mud_ServerFuncIdxBase+7, SEND_FUNC);
        SQuestLog = new ST_QuestLog(mud_ServerFuncIdxBase + 14, SEND_FUNC);
        SChannel = new ST_Channel(mud_ServerFuncIdxBase + 11, SEND_FUNC);
        SIAP_check = new ST_SIAP_check (mud_ServerFuncIdxBase + 29, SEND_FUNC);
    }
}

[Serializable]
public class ST_Channel : NetPacketServer
{
  public DATA_BYTE Channel;
  public DATA_STRING Sender;
  public DATA_STRING Msg; 
  public DATA_BUFFER Buf;

  /// <summary>
  /// Creates four fields in a fixed order: channel byte, sender, message and buffer.
  /// </summary>
  public ST_Channel(int id, System.Object send_func) : base(id, send_func)
  {
      Channel = new DATA_BYTE(args);
      Sender = new DATA_STRING(args);
      Msg = new DATA_STRING(args);
			Buf = new DATA_BUFFER(args);
  }
  
	public virtual void SendData(byte iChannelType, string mysender, string msg, string buffer)
	{
			byte[] b = null ;
			// String concatenation turns any null argument into empty text, so the log line still
			// builds when an argument is null.
			UnityEngine.Debug.Log("(ST_Channel) " + " " + iChannelType + " " + mysender + " " + msg + " " + buffer);
			
			Channel.Value = iChannelType;
			Sender.Value = mysender;
			Msg.Value = msg;
			Buf.Value = b;
			SendToServer();
	}
}
[Serializable]
public class ST_DefaultInput : NetPacketServer
{
  public DATA_STRING Msg;

  public ST_DefaultInput(int id, System.Object send_func) : base(id, send_func)
  {
      Msg = new DATA_STRING(args);
  }
  
  public virtual void SendTest()
	{
		Msg.Value = "test 中文測試~~";
		SendToServer();
	}
}
[Serializable]
public class ST_Input : NetPacketServer
{
  public DATA_STRING Msg;

  /// <summary>
  /// Holds one string field, which SendData fills with the caller's text unchanged.
  /// </summary>
  public ST_Input(int id, System.Object send_func) : base(id, send_func)
  {
      Msg = new DATA_STRING(args);
  }
  
	/// <summary>
	/// Logs the raw text before assigning it, so the log shows exactly what is sent.
	/// </summary>
	public virtual void SendData(string strMsg)
	{
			UnityEngine.Debug.Log("(ST_Input) " + strMsg);
			
			Msg.Value = strMsg;
			SendToServer();
	}
}
[Serializable]
public class ST_Login : NetPacketServer
{
  public DATA_STRING account;

  public ST_Login(int id, System.Object send_func) : base(id, send_func)
  {
      account = new DATA_STRING(args);
  }
  
	/// <summary>
	/// Assigns the account string and sends; unlike ST_Input, it writes nothing to the log.
	/// </summary>
	public virtual void SendData(string acc)
	{
			account.Value = acc;
			SendToServer();
	}
}
[Serializable]
public class ST_Look : NetPacketServer
{
  public DATA_STRING GUID;

  /// <summary>
  /// The single string field carries whatever identifier text the caller passes to SendData.
  /// </summary>
  public ST_Look(int id, System.Object send_func) : base(id, send_func)
  {
      GUID = new DATA_STRING(args);
  }
  
	public virtual void SendData(string inObjectGUID)
	{
			GUID.Value = inObjectGUID;
			SendToServer();
	}
}
[Serializable]
public class ST_PlayerInfo : NetPacketServer
{
  public DATA_STRING Msg;

  public ST_PlayerInfo(int id, System.Object send_func) : base(id, send_func)
  {
      Msg = new DATA_STRING(args);
  }
  
	public virtual void SendData(string strMsg)
	{
			UnityEngine.Debug.Log("(ST_PlayerInfo) " + strMsg);
			
			Msg.Value = strMsg;
			SendToServer();
	}
}

[Serializable]
public class ST_QuestLog : NetPacketServer
{
  public DATA_BYTE qType;
  public DATA_LONG qId;

  public ST_QuestLog(int id, System.Object send_func) : base(id, send_func)
  {
      qType = new DATA_BYTE(args);
      qId = new DATA_LONG(args);
  }
  
	/// <summary>
	/// The cast to int runs unchecked in the default context. Values within int range pass as they
	/// are, but 4294967297 (2^32 + 1) keeps only its low 32 bits and becomes 1.
	/// </summary>
	public virtual void SendData(byte type, long qid)
	{
			qType.Value = type;
			qId.Value = (int)qid;
			SendToServer();
	}
}

[Serializable]
public class ST_Recall : NetPacketServer
{
  public DATA_LONG MapType;
  public DATA_LONG MapID;
  public DATA_SHORT CurPage;

  /// <summary>
  /// Creates two long fields and then one short field over the base's args, in that order.
  /// </summary>
  public ST_Recall(int id, System.Object send_func) : base(id, send_func)
  {
      MapType = new DATA_LONG(args);
      MapID = new DATA_LONG(args);
      CurPage = new DATA_SHORT(args);
  }
  
	/// <summary>
	/// The cast to short keeps values from -32768 to 32767 unchanged. Outside that range it wraps
	/// in the default unchecked context, so 40000 becomes -25536; the two map ids are assigned
	/// without any cast.
	/// </summary>
	public virtual void SendData(int inServerMapType, int inServerMapID, int inGoPage)
	{
			MapType.Value = inServerMapType;
			MapID.Value = inServerMapID;
			CurPage.Value = (short)inGoPage;
			SendToServer();
	}
}

[Serializable]
public class ST_SIAP_check : NetPacketServer
{
  public DATA_STRING Msg;
  public DATA_STRING ProductIdentifier;
  public DATA_STRING Price;
  public DATA_STRING Device;
	public DATA_STRING Code;
	public DATA_STRING Transactions;

  /// <summary>
  /// Creates six string fields in the same order as SendData's parameters.
  /// </summary>
  public ST_SIAP_check(int id, System.Object send_func) : base(id, send_func)
	{
		Msg = new DATA_STRING(args);
		ProductIdentifier = new DATA_STRING(args);
		Price = new DATA_STRING(args);
  	Device = new DATA_STRING(args);
  	Code = new DATA_STRING(args);
  	Transactions = new DATA_STRING(args);
  }
  
	/// <summary>
	/// Each argument is logged on its own line, then copied into the field at the same position,
	/// and all six are sent together in one SendToServer call.
	/// </summary>
	public virtual void SendData(string strMsg, string strProductIdentifier, string strPrice, string strDevice, string strCode, string strTransactions)
	{
			UnityEngine.Debug.Log("(ST_SIAP_check) \n" + strMsg + "\n" + strProductIdentifier + "\n" + strPrice + "\n" + strDevice + "\n" + strCode + "\n" + strTransactions);
			
			Msg.Value = strMsg;
			ProductIdentifier.Value = strProductIdentifier;
			Price.Value = strPrice;
			Device.Value = strDevice;
			Code.Value = strCode;
			Transactions.Value = strTransactions;
			
			SendToServer();
	}
}
