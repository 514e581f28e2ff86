/*
 * Shows and hides the desktop's loading animation form around server requests, locking desktop
 * buttons while it waits.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class cLoadingControl
{
	public cLoadingControl()
	{
	}

	public static cFormLoadAni Get()
	{
		if (null == (UnityEngine.Object)((object)main.g_DesktopGame))
		{
			return null;
		}
		cGUIForm form = ((cGUIDesktop)((object)main.g_DesktopGame)).GetForm(typeof(cFormLoadAni));
		// Returns null when there is no desktop or no cFormLoadAni form.
		return (null != form) ? (form as cFormLoadAni) : null;
	}

	public static void WaitServerMsg()
	{
		cFormLoadAni loadForm = cLoadingControl.Get();
		if (null == loadForm)
		{
			return;
		}
		loadForm.ShowToFront();
		((cGUIDesktop)((object)main.g_DesktopGame)).SetLockButton(true);
	}

	public static void ConfirmServerMsg()
	{
		// This runs before the form lookup, so the cVIMControl confirmation happens even without a
		// loading form.
		cVIMControl.ConfirmServerMsg();
		cFormLoadAni loadForm = cLoadingControl.Get();
		if (null == loadForm)
		{
			return;
		}
		loadForm.Hide();
		((cGUIDesktop)((object)main.g_DesktopGame)).SetLockButton(false);
	}
}
