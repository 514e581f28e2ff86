/*
 * Runs the received text through the string table's Translate, appends the result to the chat
 * form's info text and shows that form. Without cFormChat the message is dropped.
 */
using UnityEngine;

[System.Serializable]
public class CT_TranslateMsg : NetPacketClient {
	
	public DATA_STRING Message;
	
	public CT_TranslateMsg( int id ) : base( id ) {	
		Message = new DATA_STRING( args );
		
	}
	
	public override void MsgUpdate() {	
		//--用繼承的辦法重寫這個方法來處理Message
		
		string msg=string.Empty;	
		msg=Message.Value;
		
		cFormChat form;
		
		form=(cFormChat)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormChat));
		if(form!=null)
		{
			string s=main.g_StringTable.Translate(Message.Value);						
			
			form.AddTextToInfo(s);			
						
			((cGUIForm)form).Show();	
		}
		
	}
}
