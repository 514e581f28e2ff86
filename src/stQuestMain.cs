/*
 * Serializable pair of quest ID and quest type that sorts by ascending ID.
 */
using System;
using Boo.Lang.Runtime;

[Serializable()]
public class stQuestMain : IComparable {
	public int m_iQuestID;
	
	public int m_iQuestType;
	
	private bool m_initialized;
	
	public stQuestMain() {
		if ( m_initialized ) {
			return ;
		}
		m_initialized = true;
	}
	
	public stQuestMain(int qid, int qtype ) {
		if ( m_initialized ) {
		} else {
			m_initialized = true;
		}
		m_iQuestID = (int)qid;
		m_iQuestType = (int)qtype;
	}
	
	/// <summary>
	/// The sign of the ID difference decides the order. If y is not a stQuestMain, ya is null and
	/// the access throws.
	/// </summary>
	public virtual int CompareTo(object y ) {
		stQuestMain ya = ( y as stQuestMain );
		return m_iQuestID - ya.m_iQuestID;
	}
}
