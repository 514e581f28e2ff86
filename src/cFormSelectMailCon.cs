using System;

/// <summary>
/// Form for choosing what a mail carries; CT_MailBox cleans it when the server answers a mail
/// sent while the mailbox is closed. DesktopGame registers it.
/// </summary>
[Serializable]
public class cFormSelectMailCon : cGUIForm
{
	public virtual void Clean()
	{
	}
}
