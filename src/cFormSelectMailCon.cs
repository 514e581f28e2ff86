using System;

/// <summary>
/// Form for choosing what a mail carries; CT_MailBox cleans it when the server answers a mail
/// sent while the mailbox is closed. DesktopGame registers it; there is no layout
/// (Interface/TWN/cFormSelectMailCon.xml) for it, so it loads none.
/// </summary>
[Serializable]
public class cFormSelectMailCon : cGUIForm
{
	public override void LoadUI(string name)
	{
		m_UIName = name;
	}

	public virtual void Clean()
	{
	}
}
