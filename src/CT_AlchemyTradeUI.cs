/*
 * Passes the whole packet, with its position byte and mixed array, to the trade form's
 * ServerUpdate and brings that form to the front; if the form does not exist, the packet is
 * ignored.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class CT_AlchemyTradeUI : NetPacketClient
{
    public DATA_BYTE iPos;
    public DATA_MIXED_ARRAY aMixArray;

    public CT_AlchemyTradeUI(int id) : base(id)
    {
        this.iPos = new DATA_BYTE(args);
        this.aMixArray = new DATA_MIXED_ARRAY(args);
    }

    public override void MsgUpdate()
    {
        cFormTrade form_c_ft = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormTrade)) as cFormTrade;
        if (form_c_ft != null)
        {
            form_c_ft.ServerUpdate(this);
            ((cGUIForm)form_c_ft).ShowToFront();
        }
    }

}
