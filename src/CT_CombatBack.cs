/*
 * Stores a server-supplied callback string on one of the battle reward forms, with form and slot
 * chosen by a short code. Codes 1 and 2 set the show and hide strings of the battle reward form, 3
 * sets the hero-win form's hide string, and 4 sets the alliance reward form's.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;


[Serializable]
public class CT_CombatBack : NetPacketClient
{
    public DATA_SHORT bServerData;
    public DATA_STRING bServerData1;

    public CT_CombatBack( int id ) : base(id)
	{
        bServerData = new DATA_SHORT(args);
        bServerData1 = new DATA_STRING(args);


    }
    public override void MsgUpdate()
	{
		int iCombatFunc = bServerData.Value;
        string szCallBackString = bServerData1.Value;
		cFormBattleReward battle_reward= (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormBattleReward)) as cFormBattleReward);
		cFormHeroBattleWin battle_reward_hero= (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormHeroBattleWin)) as cFormHeroBattleWin);
		cFormAleBattleReward battle_reward_alliance= (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAleBattleReward)) as cFormAleBattleReward);
		// Each form is used only after its own null check, so a missing form or an unknown code
		// just drops the string.
		switch(iCombatFunc)
		{		
			 case 1:
			 {
				 if(battle_reward != null)
					battle_reward.m_szOnShowString = szCallBackString;
			 }
			break; 
			case 2:
			{	
				if(battle_reward != null)
					battle_reward.m_szOnHideString = szCallBackString;
			}
			break;
			case 3:
			{
				if(battle_reward_hero != null)
					battle_reward_hero.m_szOnHideString = szCallBackString;
			}
			break;
			case 4:
			{
				if(battle_reward_alliance != null)
					battle_reward_alliance.m_szOnHideString = szCallBackString;
			}
			break;
		}
    }
}
