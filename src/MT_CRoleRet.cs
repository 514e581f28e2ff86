/*
 * Routes a role result by action code: 0 to the creation form's name check, 1 to its name
 * creation, 2 to the select form's deletion; other codes are ignored.
 */
using System;

[Serializable]
public class MT_CRoleRet : NetPacketClient
{
	public DATA_STRING	id;
	public DATA_SHORT	action;
	public DATA_SHORT	retCode;
	
	public MT_CRoleRet( int id) : base(id)
	{
		// The constructor's id parameter hides the field, so this.id is needed here.
		this.id			= new DATA_STRING(args);
		this.action		= new DATA_SHORT(args);
		this.retCode	= new DATA_SHORT(args);
	}
	
	public override void MsgUpdate()
	{	
		short action_ = action.Value;
		
		if(action_ == 0){
			cFormCreateHero cf = (cFormCreateHero)((cGUIDesktop)main.g_DesktopLogin).GetForm(typeof(cFormCreateHero));
			cf.AfterCheckName(retCode.Value);
		}
		else if(action_ == 1){
			cFormCreateHero cf = (cFormCreateHero)((cGUIDesktop)main.g_DesktopLogin).GetForm(typeof(cFormCreateHero));
			cf.AfterCreateName(retCode.Value);
		}
		else if(action_ == 2){
			cFormSelectHero cf = (cFormSelectHero)((cGUIDesktop)main.g_DesktopLogin).GetForm(typeof(cFormSelectHero));
			if(cf != null){
				cf.DeleteChar(retCode.Value);
			}
		}
	}
}
