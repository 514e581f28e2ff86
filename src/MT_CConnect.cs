/*
 * Logs the short return code, confirms the pending server message and shows the multi-use dialog
 * with the text looked up for that code under "loginerr".
 */
using System;

[Serializable]
public class MT_CConnect : NetPacketClient
{
	public DATA_SHORT retCode;
	
	public MT_CConnect( int id) : base(id)
	{
		retCode = new DATA_SHORT(args);
	}
	
	public override void MsgUpdate()
	{		
		UnityEngine.Debug.LogWarning("MT_CConnect retCode = " + retCode.Value);
		cVIMControl.ConfirmServerMsg();
		
		cFormMultiUse f = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
		if(f != null){
			cFormLogin f_ = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormLogin)) as cFormLogin;
			// The dialog's selection callback is pointed at LoginError only when the login form
			// exists.
			if(f_ != null)
				f.m_OnSelected = new OnSelected(f_.LoginError);
			
			string message = main.g_StringTable.GetMessage("loginerr",retCode.Value);
			f.SetContent(main.g_StringTable.GetMessage("multiuse_0002"),message, 1);
			f.Popup();
		}
	}
	
	public virtual void ConfirmCallBack(string msg)
	{
	}
}
