/*
 * Sets up and handles the action buttons shown for a tower building in the city upgrade form.
 * OnUpdateComp fills the form component with captions and level-based visibility for three buttons
 * and hides the fourth. OnBtnClick, for the first two buttons, opens a cFormCommon tab and sends
 * an ordeal command to the server. Both methods need the shared manager and the building data for
 * the selected index, and they return without acting when either is missing.
 */
using UnityEngine;
using System;
using static TcpSocket;

[System.Serializable]
public class cCityUpgradeEventTower : cCityUpgradeEventBase
{
	//======================================================
	//variable
	[System.Serializable]
	public enum e{
		/// <summary>
		/// Level thresholds passed to SetButtonVisibleByLevel for buttons 1 to 3; the first two
		/// share the value 75.
		/// </summary>
		BTN_REQLV_0		= 75,
		BTN_REQLV_1		= 75,
		BTN_REQLV_2		= 999
	}
	
	//======================================================
	//function

	//--------------------------------------------------------------
	public cCityUpgradeEventTower(string inMsg)
	{
		SetMsgPrefix(inMsg);
	}//end func

	//--------------------------------------------------------------
	public override void OnUpdateComp(int inSelIndex, cFormCityUpgrade.cComp inComp)
	{
		if( null == ms_pManager )
			return;
		
		if( null == inComp )
			return; 
		
		// The basic component is set before the building lookup, so it is filled in even when the
		// lookup fails and the buttons are left untouched.
		SetBasicComponent(inSelIndex, inComp);
		
		cCityObjData lData			= new cCityObjData();
		if( !ms_pManager.GetBuildingData(inSelIndex, lData) )
			return;
		
		//INIT button
		//BTN1	:	SOLO
		//BTN2	:	HERO
		//BTN3	:	RUN STORY
		SetButtonCaption(1, 2600, inComp);
		SetButtonCaption(2, 2602, inComp);
		SetButtonCaption(3, 2601, inComp);
		
		SetButtonVisibleByLevel(1, lData.iLevel, (int)e.BTN_REQLV_0, inComp);
		SetButtonVisibleByLevel(2, lData.iLevel, (int)e.BTN_REQLV_1, inComp);
		SetButtonVisibleByLevel(3, lData.iLevel, (int)e.BTN_REQLV_2, inComp);
		
		HideUnusedButton(4, inComp);
	}//end func
	
	//--------------------------------------------------------------
	public override void OnBtnClick(int inBtnIndex, int inSelIndex, cFormCityUpgrade.cComp inComp)
	{
		if( null == ms_pManager )
			return;
		
		// The building data serves only as a gate here; this method reads none of its fields.
		cCityObjData lData			= new cCityObjData();
		if( !ms_pManager.GetBuildingData(inSelIndex, lData) )
			return;
		
		// The 'as' cast gives null when the returned form is not a cFormCommon.
		cFormCommon			rForm	= (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormCommon) ) as cFormCommon);
		
		switch(inBtnIndex)
		{
		//------------------------------------------
		case 1:	{//SOLO ORDEAL
			if( null != rForm )
			{
				rForm.ShowTab(eFormCommonTab.eTabOrdeal);
				
				string lCmd					= null;
				lCmd						= "ordeal 10";
				MudServerMgr.SInput.SendData(lCmd);
			}//end if
			break;}
		//------------------------------------------
		case 2:{//HERO ORDEAL
			// Buttons 1 and 2 send the same command text and differ only in the tab they show.
			rForm.ShowTab(eFormCommonTab.eTabOrdealHero);
			
			string lCmd					= null;
			lCmd						= "ordeal 10";
			MudServerMgr.SInput.SendData(lCmd);
			break;}
		//------------------------------------------
		case 3:{//RUN STORY
			// Buttons 3 and 4 take no action.
			break;}
		//------------------------------------------
		case 4:{
			break;}
		}//end switch
	}//end func
	//--------------------------------------------------------------
}//end class
