/*
 * Receives the character list, confirms the pending server message, hides the login and
 * hero-creation forms, passes the count and raw list text to the hero-select form, then reports
 * device model and OS to the server.
 */
using System;
using UnityEngine;

[Serializable]
public class MT_CList : NetPacketClient
{
	public DATA_SHORT	num;
	public DATA_STRING	info;
	
	public MT_CList( int id) : base(id)
	{
		num		= new DATA_SHORT(args);
		info	= new DATA_STRING( args );
	}
	
	public override void MsgUpdate()
	{
		cVIMControl.ConfirmServerMsg();
		
		cGUIForm f = ((cGUIDesktop)main.g_DesktopLogin).GetForm(typeof(cFormLogin));
		if(f != null){
			f.Hide();
		}
		
		//create
		cFormCreateHero cf = ((cGUIDesktop)main.g_DesktopLogin).GetForm(typeof(cFormCreateHero)) as cFormCreateHero;
		if(cf != null){
			cf.Hide();
		}
		
		//character
		cFormSelectHero sf = (cFormSelectHero)((cGUIDesktop)main.g_DesktopLogin).GetForm(typeof(cFormSelectHero));
		if(sf != null){
			sf.SetData(num.Value, info.Value);
		}
		
		//device_info
		TcpSocket.MudServerMgr.MLDevInfo.SendData(SystemInfo.deviceModel, SystemInfo.operatingSystem);
		Debug.Log("device="+SystemInfo.deviceModel+"\nOS="+SystemInfo.operatingSystem);
	}
}
