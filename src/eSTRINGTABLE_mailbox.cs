/// <summary>
/// Message numbers of the mail tab's texts ("mailbox_NNNN" in the message table; CT_MailBox
/// uses 13 for "mail sent").
/// </summary>
public enum eSTRINGTABLE_mailbox
{
	eINDEX_FORM_TITLE = 1,
	eINDEX_SHOW_TITLE,
	eINDEX_SHOW_FORM,
	eINDEX_WRITE_TARGET,
	eINDEX_DEL,
	eINDEX_WRITE,
	eINDEX_REPLY,
	eINDEX_CLEAR,
	eINDEX_NONE,
	eINDEX_TOEMPTY,
	eINDEX_TITLEEMPTY,
	eINDEX_CONTENTEMPTY,
}
