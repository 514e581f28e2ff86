/// <summary>
/// What a TcpSocket connect callback recorded for the next Update to act on.
/// </summary>
public enum eNetEvent
{
	eNoThing,
	eOnConnect,
	eOnSendTicket,
	eOnLoginError,
	eOnLoginSError,
}
