/*
 * Shows a server system message. It first hides the hero creation and multi-use forms on the login
 * desktop if they are visible, then drops the message while the download check form is visible.
 * Otherwise it passes the colour code, text and argument mapping to cFormSysVIM.Parse.
 */
using UnityEngine;

[System.Serializable]
public class CT_VIMMsg : NetPacketClient {
	
	public DATA_SHORT          Color1;
	public DATA_STRING	       Msg;
	public DATA_MIXED_MAPPING  Args;
	
	public CT_VIMMsg( int id ) : base( id ) {
		
		Color1 =new DATA_SHORT( args );
		Msg = new DATA_STRING( args );
		Args = new DATA_MIXED_MAPPING( args );
	}
	
	public override void MsgUpdate() {
		//--處理VIM message
		
		bool isVisible=true;		
		
		//--角色建立，訊息取消		
		cFormCreateHero form1=((cGUIDesktop)main.g_DesktopLogin).GetForm( typeof(cFormCreateHero) ) as cFormCreateHero;
		if (form1!=null)
			if (((cGUIForm)form1).IsVisible()) ((cGUIForm)form1).Hide();
		
		//--角色承載功能，訊息取消
		cFormMultiUse form2=((cGUIDesktop)main.g_DesktopLogin).GetForm( typeof(cFormMultiUse) ) as cFormMultiUse;
		if (form2!=null)
			if (((cGUIForm)form2).IsVisible()) ((cGUIForm)form2).Hide();
		
		cFormCheckDownload form3=null;
		form3=((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormCheckDownload) ) as cFormCheckDownload;
		// isVisible is always true, so this returns exactly when the download check form is
		// visible. The login forms have already been hidden by that point.
		if(form3!=null)
			if (((cGUIForm)form3).IsVisible()==isVisible) return;
		
		cFormSysVIM vim=null;
			
		if(main.g_DesktopGame)
			vim=(cFormSysVIM)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
		if(vim!=null)
			vim.Parse((int)(Color1.Value),Msg.Value,Args.Value);
		
	}
}
