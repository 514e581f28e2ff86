using System;
using System.Collections;

/// <summary>
/// Events of one animation group. Each event waits for its start time (plus the group delay that fly
/// effects extend) and then runs every frame until it reports done; the group is done when all are.
/// </summary>
[Serializable]
public class cBatleEventGroup : object
{
	public ArrayList m_aDoEvent;
	public float m_fDelayTime;
	public cBatleEventGroup()
	{
		m_aDoEvent = new ArrayList();
	}
	public virtual void AddDelayTime(float fDelayTime)
	{
		m_fDelayTime += fDelayTime;
	}
	/// <summary>
	/// Finished events are destroyed and removed at once, so each one's Do returns true only once.
	/// </summary>
	public virtual bool Do(float fTimePass, float fdeltaTime)
	{
		int iCount = m_aDoEvent.Count;
		for (int i = 0; i < iCount; i++)
		{
			cBattleAnimationEvent e = m_aDoEvent[i] as cBattleAnimationEvent;
			e.SetGroup(this);
			if (!e.CheckStart(fTimePass))
				continue;
			if (e.Do(fdeltaTime))
			{
				e.Destroy();
				m_aDoEvent.RemoveAt(i);
				i--;
				iCount--;
			}
		}
		return m_aDoEvent.Count == 0;
	}
	public virtual void Destroy()
	{
		int iCount = m_aDoEvent.Count;
		for (int i = 0; i < iCount; i++)
			(m_aDoEvent[i] as cBattleAnimationEvent).Destroy();
		m_aDoEvent.Clear();
	}
}
