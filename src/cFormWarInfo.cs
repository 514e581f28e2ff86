/*
 * Forwards to the challenge info form: showing this form brings that form to front and then hides
 * this one at once.
 */
using System;

[Serializable]
public class cFormWarInfo : cGUIForm
{
	public cFormWarInfo ()
	{
	}
	
	public override void OnNewComponent (cGUIBase obj)
	{
	}
	
	public override void OnLanguage ()
	{
	}
	
	public override void OnReady ()
	{
	}
	
	public override void OnShow ()
	{
		cGUIForm fChallenge = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormWarChallengeInfo));
		if (fChallenge != null)
		{
			((cFormWarChallengeInfo)fChallenge).ShowToFront();
		}
		((cGUIForm)this).Hide();
	}
	
	public override void OnHide ()
	{
	}
	
	public virtual void OnExitClick (cGUIBase obj)
	{
		((cGUIForm)this).Hide();
	}
}
