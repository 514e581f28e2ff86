/*
 * Routes a UI message by its type byte. Type 2 stores the message string as the kingdom select
 * form's command and brings that form to the front. Every other type goes to the multi-use form,
 * together with the argument mapping, and pops it up.
 */
using UnityEngine;

[System.Serializable]
public class CT_MsgUI : NetPacketClient
{
	public enum MsgType
	{
		UI_MSG_INFO			= 1,
		UI_KING_SELECT		= 2,
		UI_MSG_NOTICE		= 3,
	}
	
	public DATA_BYTE				Type;
	public DATA_STRING				Msg;
	public DATA_MIXED_MAPPING		Args;
	
	public CT_MsgUI(int id) : base(id)
	{
		Type		= new DATA_BYTE(args);
		Msg			= new DATA_STRING(args);
		Args		= new DATA_MIXED_MAPPING(args);
	}
	
	public override void MsgUpdate()
	{
		cFormSelectKingdom formSk = main.g_DesktopGame.GetForm(typeof(cFormSelectKingdom)) as cFormSelectKingdom;
		if(Type.Value == 2)
		{
			//国王选择界面 
			if(formSk != null)
			{
				formSk.m_cmdStr = Msg.Value;
				formSk.ShowToFront();
			}
		}
		else
		{
			cFormMultiUse formMU = main.g_DesktopGame.GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
			if(formMU != null)
			{
				formMU.ParseCommand(Type.Value, Msg.Value, Args.Value);
				formMU.Popup();				
			}
		}
	}
}
