/*
 * Routes challenge data to the bracket forms: a short code picks which form receives the mixed
 * array, and each stage hides the form of an earlier stage. Nothing happens while the player is in
 * a PK state; otherwise the info form is hidden first.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;


[Serializable]
public class CT_ChallengeUI : NetPacketClient
{
    public DATA_SHORT bServerData;
    public DATA_MIXED_ARRAY bServerData1;

    public CT_ChallengeUI( int id ) : base(id)
	{
        bServerData = new DATA_SHORT(args);
        bServerData1 = new DATA_MIXED_ARRAY(args);


    }
    public override void MsgUpdate()
	{
		int iFormID = bServerData.Value;
		MudDataMixedArray an_array = bServerData1.Value;
		// Returning here also skips hiding form_1, so the info form stays as it was during PK.
		if(main.g_PlayerProp.m_bPking)
			return;
		cFormWarChallengeInfo form_1 = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormWarChallengeInfo)) as cFormWarChallengeInfo);
		cFormWarChallenge64 form_64 = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormWarChallenge64)) as cFormWarChallenge64);
		cFormWarChallenge32To8 form_8to32 = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormWarChallenge32To8)) as cFormWarChallenge32To8);
		cFormWarChallenge4 form_4 = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormWarChallenge4)) as cFormWarChallenge4);
		cFormWarChallenge1 form_1w = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormWarChallenge1)) as cFormWarChallenge1);
		form_1.Hide();
		 
		// Codes 1, 2 to 4, 5 and 6 to 8 step through the bracket forms, and 11 opens the war
		// report; any other code only hides the info form.
		switch(iFormID)
		{
			case 1:
			{
				form_64.ServerSetData(an_array);
			}
			break;
			case 2:
			case 3:
			case 4:
			{
				// Codes 2 to 4 share one form, which also receives the code; the 64 form's
				// messages are cleared before it is hidden.
				form_8to32.ServerSetData(iFormID, an_array);
				form_64.ClearMsg();
				form_64.Hide();
			}
			break;
			case 5:
			{
				form_4.ServerSetData(iFormID, an_array);
				form_8to32.Hide();
			}
			break;
			case 6:
			case 7:
			case 8:
			{
				form_1w.ServerSetData(iFormID, an_array);
				form_64.ClearMsg();
				form_4.Hide();
			}
			break;
			case 11:
			{
				// The report form is looked up only for this code, and it is parsed and raised
				// only if found.
				cFormWarReport form_report = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormWarReport)) as cFormWarReport);
				if (form_report != null) {			
						form_report.ParseInfo(an_array);
						form_report.ShowToFront();
					}	
			}
			break;
		}
    }
}
