/// <summary>
/// Hero training rate; 1..5 are the choices, stepped with ++/-- and sent to the server as numbers.
/// </summary>
public enum eHeroTrainType
{
	eNone,
	eTrainPrecent100,
	eTrainPrecent120,
	eTrainPrecent150,
	eTrainPrecent200,
	eTrainPrecent300,
}
