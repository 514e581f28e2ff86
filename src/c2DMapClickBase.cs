/*
 * Turns a click on a 2D map icon into a look request to the server. c2DMapClickBase holds one
 * integer argument and a Notify that does nothing. c2DMapIconClick overrides Notify with a chain
 * of guards: the network manager must be present, no desktop control may hold focus, none of a
 * long list of forms may be visible, and CheckNoobFocus(0) must pass. Only then does it resolve
 * the waypoint for iArg0 through its manager and send that waypoint's GUID. The caller sets iArg0
 * before calling Notify.
 */
using UnityEngine;
using System;
using static TcpSocket;

/// <summary>
/// Base for map click handlers: it carries the integer iArg0, which the caller fills in before
/// calling Notify, and its own Notify has an empty body.
/// </summary>
[System.Serializable]
public class c2DMapClickBase 
{
	//int iArg0
	public int iArg0;
	
	//--------------------------------------------------------------
	public c2DMapClickBase()
	{
	}//end func
	
	//--------------------------------------------------------------
	public virtual void Notify()
	{
	}//end func
}//end class

/// <summary>
/// Click handler for map icons; Notify uses the c2DMapManager given to the constructor to look up
/// the clicked waypoint.
/// </summary>
[System.Serializable]
public class c2DMapIconClick : c2DMapClickBase
{
	//--------------------------------------------------------------
	public c2DMapManager m_pManager;
	
	//--------------------------------------------------------------
	public c2DMapIconClick(c2DMapManager inMgr)
	{
		// The manager must be non-null once Notify gets past its guards, because the waypoint
		// lookup is called on it.
		m_pManager = inMgr;
	}//end func
	
	//--------------------------------------------------------------
	public override void Notify()
	{
		// Casting both sides to UnityEngine.Object makes this Unity's overloaded equality, so a
		// destroyed network manager also counts as null and the click is dropped.
		if( (UnityEngine.Object)null == (UnityEngine.Object)main.g_NetMgr )
		{
			return;
		}
		
		// While any desktop control holds focus, the map click is ignored.
		if(null != cGUIDesktop.g_Focus)
		{
			return;
		}//endif		
		
		// Each of the following checks returns as soon as its form is visible, so the map answers
		// a click only when none of these windows is showing; a new window that should block map
		// clicks needs its own check here.
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormLoadAni) ).IsVisible())
		{
			return;
		}
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormArena) ).IsVisible())
		{
			return;
		}
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormCommon) ).IsVisible())
		{
			return;
		}
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormDoList) ).IsVisible())
		{
			return;
		}
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormDevelop) ).IsVisible())
		{
			return;
		}
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormWorldInfo) ).IsVisible())
		{
			return;
		}
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormResource) ).IsVisible())
		{
			return;
		}
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormRegionAreaInfo) ).IsVisible())
		{
			return;
		}

		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormTrade) ).IsVisible())
		{
			return;
		}
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormRaid01) ).IsVisible())
		{
			return;
		}
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormRaid02) ).IsVisible())
		{
			return;
		}
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormRaid03) ).IsVisible())
		{
			return;
		}

		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormSelectKingdom) ).IsVisible())
		{
			return;
		}
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormChannel) ).IsVisible())
		{
			return;
		}
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormWarChallengeInfo) ).IsVisible())
		{
			return;
		}
		
		//===================================
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormWarChallenge64) ).IsVisible())
		{
			return;
		}
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormWarChallenge32To8) ).IsVisible())
		{
			return;
		}
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormWarChallenge4) ).IsVisible())
		{
			return;
		}
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormWarChallenge1) ).IsVisible())
		{
			return;
		}

		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormFastCrusade) ).IsVisible())
		{
			return;
		}

		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormWarChallengeInfo) ).IsVisible())
		{
			return;
		}

		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormGameSettings) ).IsVisible())
		{
			return;
		}
		
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormVIP) ).IsVisible())
		{
			return;
		}
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormStore) ).IsVisible())
		{
			return;
		}
		
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormSpecialReward) ).IsVisible())
		{
			return;
		}
		
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormRewardItemView) ).IsVisible())
		{
			return;
		}
		
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormOnlineReward) ).IsVisible())
		{
			return;
		}
		
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormResourceWar) ).IsVisible())
		{
			return;
		}
		
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormResourceWarMember) ).IsVisible())
		{
			return;
		}
		
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormResourceWarList) ).IsVisible())
		{
			return;
		}
		
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormWarList) ).IsVisible())
		{
			return;
		}
		
		
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormEmporium) ).IsVisible())
		{
			return;
		}
		
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormAllReward) ).IsVisible())
		{
			return;
		}
		
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormInputMsg) ).IsVisible())
		{
			return;
		}
		
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormInputPage) ).IsVisible())
		{
			return;
		}
		
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormDailyBoard) ).IsVisible())
		{
			return;
		}
			
		if (((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormGiftList) ).IsVisible())
		{
			return;
		}
		
		
		// Last guard: the click goes on only when the desktop's CheckNoobFocus(0) returns true.
		if(!((cGUIDesktop)main.g_DesktopGame).CheckNoobFocus(0))
		{
			return;
		}//end if
		
		// iArg0 selects the waypoint, and that waypoint's GUID is the value sent to the server
		// below.
		c2DMapWaypointProp		lProp	= m_pManager.QueryCurrentMapWaypointProp(this.iArg0);
		string					lGUID	= lProp.GUID;
		
		// Only when the player's area type is 1 are both current castle IDs set to the clicked
		// waypoint's object ID; this happens before the request is sent.
		if(main.g_PlayerProp.iAreaType == 1)
		{
			main.g_PlayerProp.iCurCastleID		= lProp.iObjID;
			main.g_PlayerProp.iCurMemRobCastleID	= lProp.iObjID;
		}
		// The loading wait is started before SLook sends the GUID, so it is already running when
		// the request goes out.
		cLoadingControl.WaitServerMsg();
		MudServerMgr.SLook.SendData(lGUID);
		
		
		// Logs the clicked index after the request is sent; it has no effect on the click
		// handling.
		cMapDebugMsg.Log( "Hit: " + this.iArg0.ToString("0#") );
	}//end func
}//end class
