/*
 * Carries the state of one resource slot as ten typed fields. It applies them to the resource
 * form, then raises that form to the front.
 */
using System;

[Serializable]
public class CT_AreaResourceInfo : NetPacketClient
{
	public DATA_BYTE iPos;

	public DATA_LONG iOwnerTime;

	public DATA_LONG iDefendTime;

	public DATA_STRING sOwnerName;

	public DATA_BYTE iOwnerLv;

	public DATA_BYTE iAttack;

	public DATA_BYTE iSteal;

	public DATA_BYTE iDouble;

	public DATA_BYTE iGuard;

	public DATA_SHORT iBouns;

	public CT_AreaResourceInfo(int id)
		: base(id)
	{
		iPos = new DATA_BYTE(args);
		iOwnerTime = new DATA_LONG(args);
		iDefendTime = new DATA_LONG(args);
		sOwnerName = new DATA_STRING(args);
		iOwnerLv = new DATA_BYTE(args);
		iAttack = new DATA_BYTE(args);
		iSteal = new DATA_BYTE(args);
		iDouble = new DATA_BYTE(args);
		iGuard = new DATA_BYTE(args);
		iBouns = new DATA_SHORT(args);
	}

	public override void MsgUpdate()
	{
		// The as-cast yields null when GetForm returns nothing or another form type. In that case
		// the packet is dropped and nothing is shown.
		cFormResource cFormResource2 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormResource)) as cFormResource;
		if (cFormResource2 != null)
		{
			cFormResource2.ServerUpdate(this);
			((cGUIForm)cFormResource2).ShowToFront();
		}
	}
}
