/*
 * Turns a server packet carrying one long serial number into a payment step picked by build flags:
 * under the ralvilor flag it gathers login, server and player details and opens the platform
 * store, under the Brirovo flag it hands the serial to the purchase form or pays with it directly;
 * with neither flag set only the log line is written.
 */
using System;
using UnityEngine;

[Serializable]
public class CT_TelviraAddPoint : NetPacketClient{
	public DATA_LONG    user_sno;
	
	public CT_TelviraAddPoint(int id ) : base(id ){
		user_sno	= new DATA_LONG(args);
	}
	
	public override void MsgUpdate(){
		Debug.Log("CT_TelviraAddPoint\n" + "user_sno =" + user_sno.Value + "\n");
		
		if( main.__define_ralvilor__ ){
			// Both the login form and the hero-select form must be open; if either is missing the
			// handler returns before any store call.
			cFormLogin login_form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormLogin)) as cFormLogin;
			if(login_form == null)
				return;
				
			cFormSelectHero server_form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSelectHero)) as cFormSelectHero;
			if(server_form == null)
				return;
			
			string user_id = login_form.edit[0].GetText();
			string serial_no = user_sno.Value.ToString();
			string world_id = server_form.m_SelCharData.m_ServerName;
			string char_name = main.g_PlayerProp.PlayerName;
			int level = main.g_PlayerProp.iLevel;
			string role_id = main.g_iBundle.ToString();
			string deposit_param = string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n", user_id, serial_no, world_id, char_name, level, role_id);
			
			Debug.Log("payinfo:" + deposit_param);
			
			if( main.g_ralvilorPlatform )
				main.g_ralvilorPlatform.OpenStore(user_id, serial_no, world_id, char_name, level.ToString());
		}else if( main.__define_Brirovo__ ){
			if( main.__define_yyh__ || main.__define_pp__ || main.__define_ky__ ){
				cFormMoneyPurchase purchase_form = (cFormMoneyPurchase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMoneyPurchase));
				if( purchase_form != null ){
					purchase_form.SetSno(user_sno.Value.ToString());
				}
			}else{
				main.g_Brirovo.Pay(user_sno.Value.ToString());
			}
		}
	}
}
