/// <summary>
/// Pages of the mail tab (m_iNowPage; CT_MailBox refreshes the list on page 0).
/// </summary>
public enum ePAGE
{
	List,
	Read,
	Write,
}
