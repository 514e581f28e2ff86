using System;

/// <summary>
/// One battle playback (normal, hero duel or alliance battle) as the scene manager drives it: round
/// data in, Update every frame, OnGUI for touches, ShowEnd to skip to the result, Repeat to replay.
/// </summary>
[Serializable]
public class cBattleFlowBase
{
	public cBattleFlowBase()
	{
	}
	public virtual void Destroy()
	{
	}
	public virtual void OnGetServerRoundData(cCombatRoundData pData)
	{
	}
	public virtual void Repeat()
	{
	}
	public virtual cBattleTeam GetTeam(int iIndex)
	{
		return null;
	}
	public virtual void Update(float fdeltaTime)
	{
	}
	public virtual void ShowEnd()
	{
	}
	public virtual void OnGUI()
	{
	}
}
