/*
 * Carries a castle GUID and five development flags; when the develop form exists, MsgUpdate loads
 * all six values into it through SetCastleFromBubble and brings it to the front.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;


[Serializable]
public class CT_CWCastleDev : NetPacketClient
{
    public DATA_STRING CastleGUID;
    public DATA_LONG	IsCommerce;
    public DATA_LONG	IsTrade;
    public DATA_LONG	IsMine;
    public DATA_LONG	IsFarm;
    public DATA_LONG	IsMilitary;

    public CT_CWCastleDev( int id ) : base(id)
	{
        CastleGUID = new DATA_STRING(args);
        IsCommerce = new DATA_LONG(args);
        IsTrade = new DATA_LONG(args);
        IsMine = new DATA_LONG(args);
        IsFarm = new DATA_LONG(args);
        IsMilitary = new DATA_LONG(args);


    }
    public override void MsgUpdate()
	{
		  cFormDevelop form = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormDevelop)) as cFormDevelop);
		// Without the form nothing happens and the packet's values are discarded.
		if (form != null) {			
				// Values go in the same order the fields are declared: GUID, then commerce, trade,
				// mine, farm and military.
				form.SetCastleFromBubble(CastleGUID.Value, IsCommerce.Value, IsTrade.Value, IsMine.Value, IsFarm.Value, IsMilitary.Value);
				form.ShowToFront();
			}
    }
}
