/*
 * Three battle events, one each for a skill board, a name board and a crit board, that show a
 * board over a target character. Each builds its board in the constructor, so the board exists
 * from the moment the event is created, even though nothing is shown until the first Do. Do calls
 * Start on the board once and then passes each frame's delta to the board's Update. Do returns
 * Update's result, so the board's own timing decides when the event reports it is finished.
 * Destroy is passed on to the board.
 */
using System;

[Serializable]
public class cBattleEventShowSkill : cBattleAnimationEvent
{
	private cBattleCharacter m_pTarget;

	private string m_szName;

	private cBattleSkillBoard m_board;

	private bool m_bStart;

	public cBattleEventShowSkill(
		cBattleCharacter pTarget,
		string szName)
	{
		m_pTarget = pTarget;
		m_szName = szName;
		m_board = new cBattleSkillBoard(pTarget, szName);
		m_bStart = false;
	}

	public override void Destroy()
	{
		m_board.Destroy();
	}

	public override bool Do(float fdeltaTime)
	{
		// Start runs only on the first Do, before the first Update, and the flag stops later calls
		// from restarting the board.
		if (!m_bStart)
		{
			m_board.Start();
			m_bStart = true;
		}
		return m_board.Update(fdeltaTime);
	}
}

[Serializable]
public class cBattleEventShowName : cBattleAnimationEvent
{
	private cBattleCharacter m_pTarget;

	private cBattleNameBoard m_board;

	private bool m_bStart;

	public cBattleEventShowName(cBattleCharacter pTarget)
	{
		m_pTarget = pTarget;
		m_board = new cBattleNameBoard(pTarget);
		m_bStart = false;
	}

	public override void Destroy()
	{
		m_board.Destroy();
	}

	public override bool Do(float fdeltaTime)
	{
		if (!m_bStart)
		{
			m_board.Start();
			m_bStart = true;
		}
		return m_board.Update(fdeltaTime);
	}
}

[Serializable]
public class cBattleEventShowCrit : cBattleAnimationEvent
{
	private cBattleCharacter m_pTarget;

	private cBattleCritBoard m_board;

	private bool m_bStart;

	public cBattleEventShowCrit(cBattleCharacter pTarget)
	{
		m_pTarget = pTarget;
		m_board = new cBattleCritBoard(pTarget);
		m_bStart = false;
	}

	public override void Destroy()
	{
		m_board.Destroy();
	}

	public override bool Do(float fdeltaTime)
	{
		if (!m_bStart)
		{
			m_board.Start();
			m_bStart = true;
		}
		return m_board.Update(fdeltaTime);
	}
}
