/// <summary>
/// A serializable record holding a string id, an int type, a run value, and a button list that the
/// constructor creates empty. A nested enum names the codes 1 to 16.
/// </summary>
[System.Serializable]
public class cNoobScript
{
	[System.Serializable]
	public enum e
	{
		newentry = 1,
		buildup = 2,
		winteam = 3,
		kindom = 4,
		medal_get = 5,
		chkflag = 6,
		formhero = 7,
		medal_equip = 8,
		reward = 9,
		castle = 10,
		equest = 11,
		tax = 12,
		chgequip = 13,
		addhero = 14,
		training = 15,
		loseteam = 16
	}

	public string id;

	public int type;

	public int run;

	public UnityScript.Lang.Array btnlist;

	public cNoobScript()
	{
		btnlist = new UnityScript.Lang.Array();
	}
}
