/*
 * Passes invite data to the invite form. Type 1 delivers the array to ReceiveData and type 2
 * reports success. Any other type is only logged.
 */
using UnityEngine;

[System.Serializable]
public class CT_Invite : NetPacketClient {
	public DATA_SHORT				bServerData_Type;
	public DATA_MIXED_ARRAY		bServerData_Array;
	
	public CT_Invite( int id ):base(id)
	{
		bServerData_Type	= new DATA_SHORT(args);
		bServerData_Array	= new DATA_MIXED_ARRAY(args);
	}
	
	public override void MsgUpdate()
	{
		int iType = bServerData_Type.Value;
		MudDataMixedArray		aData		= bServerData_Array.Value;
		
		cFormInviteAll formInviteAll = main.g_DesktopGame.GetForm( typeof(cFormInviteAll) ) as cFormInviteAll;
		
		Debug.Log("iType= " + iType);
		
		if(iType == 1)
			formInviteAll.ReceiveData(aData);
		else if(iType == 2)
			formInviteAll.InviteSuccess();
	}
}
