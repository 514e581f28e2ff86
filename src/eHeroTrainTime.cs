/// <summary>
/// Hero training length; 1..5 are the choices, stepped with ++/-- and sent to the server as
/// numbers.
/// </summary>
public enum eHeroTrainTime
{
	eNone,
	eTrain1H,
	eTrain4H,
	eTrain8H,
	eTrain24H,
	eTrain72H,
}
