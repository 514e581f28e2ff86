/*
 * Reads a world count, list text and last server name, and hands the count and list text to the
 * hero-select form when it is open.
 */
using System;
using UnityEngine;

[Serializable]
public class MT_CWorldList : NetPacketClient
{
	public DATA_SHORT	num;
	public DATA_STRING	info;
	public DATA_STRING  lastServer;
	
	public MT_CWorldList( int id) : base(id)
	{
		num		= new DATA_SHORT(args);
		info	= new DATA_STRING( args );
		lastServer = new DATA_STRING( args );
	}
	
	public override void MsgUpdate()
	{
		cFormSelectHero f = (cFormSelectHero)((cGUIDesktop)main.g_DesktopLogin).GetForm(typeof(cFormSelectHero));
		if(f != null){
			f.SetServerList(num.Value, info.Value);
		}
	}
	
}
