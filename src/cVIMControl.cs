/*
 * Static wrappers around the desktop's cFormVIM wait form, each fetching it through Get and doing
 * nothing if that is null. Wait methods set a message, bring the form to front and lock desktop
 * buttons; ConfirmServerMsg hides it and unlocks them.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class cVIMControl : object
{
	public static bool IsVisible()
	{
		cFormVIM pVim = Get();
		return null != pVim ? pVim.IsVisible() : false;
	}
	
	public static cFormVIM Get()
	{
		if( null == main.g_DesktopGame ) return null;
		var uiTmpForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormVIM));
		// Null when there is no desktop, no such form, or the form is not a cFormVIM.
		return (null != uiTmpForm) ? uiTmpForm as cFormVIM : null;
	}
	
	public static void WaitMsg( string inMsg )
	{
		var pVim = Get();
		if( null == pVim ) return;
		pVim.SetMsg(inMsg);
		pVim.ShowToFront();
		((cGUIDesktop)main.g_DesktopGame).SetLockButton(true);
		pVim.m_bOnlyShow = true;
	}
	public static void WaitServerMsg( string inMsg )
	{
		var pVim = Get();
		if( null == pVim ) return;
		pVim.SetMsg(inMsg);
		pVim.ShowToFront();
		((cGUIDesktop)main.g_DesktopGame).SetLockButton(true);
		// WaitServerMsg and WaitServerMsg2 differ only in this flag, false here and true in the
		// second; WaitMsg leaves it alone and sets m_bOnlyShow instead.
		pVim.SetDetectTimeout(false);
	}
	public static void WaitServerMsg2( string inMsg )
	{
		var pVim = Get();
		if( null == pVim ) return;
		pVim.SetMsg(inMsg);
		pVim.ShowToFront();
		((cGUIDesktop)main.g_DesktopGame).SetLockButton(true);
		pVim.SetDetectTimeout(true);
	}
	
	public static void CallRetry()
	{
		var pVim = Get();
		if( null == pVim ) return ;
		pVim.SetMsg( main.g_StringTable.GetMessage("login_0031") );
		
		// Show and lock only when hidden, so repeated retries on an open form don't call
		// ShowToFront again.
		if( !pVim.IsVisible() )
		{
			pVim.ShowToFront();
			((cGUIDesktop)main.g_DesktopGame).SetLockButton(true);
		}
		
		pVim.SetDetectTimeout(false);
		pVim.CallRetry();
		
		main.g_ResourcesMgr.ClearLoadingResource();
	}
	
	public static void ConfirmServerMsg()
	{
		var pVim = Get();
		if( null == pVim ) return;
		pVim.Hide();
		((cGUIDesktop)main.g_DesktopGame).SetLockButton(false);
	}
	
	public static void ResetTime()
	{
		var pVim = Get();
		if( null == pVim ) return;
		if( pVim.IsVisible() ) pVim.ResetTimeout(0f);
	}
	
	public static void ReConnect()
	{
		var pVim = Get();
		if( null == pVim ) return;
		pVim.ReConnect();
	}
};
