/// <summary>
/// Three ticket states; None is 0, so an unset field of this type reads None.
/// </summary>
public enum eTicketEvent
{
	None,
	CheckWait,
	BeginWait,
}
