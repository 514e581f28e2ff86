/// <summary>
/// Plain data pair holding a mob ID and an iWinLose value.
/// </summary>
[System.Serializable]
public class cOrdealWarList
{
	public int iMobID;

	public int iWinLose;
}
