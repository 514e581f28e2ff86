/*
 * Holds a string ID, an unread flag, a time, a sender and a title. Its constructors set defaults,
 * and CopyFrom overwrites all five fields from another node.
 */
using System;
using Boo.Lang.Runtime;

[Serializable()]
public class cMailNode : object {
	public string m_id;
	
	public int m_unread;
	
	public int m_time;
	
	public string m_sender;
	
	public string m_title;
	
	private bool m_initialized;
	
	public cMailNode() {
		// m_initialized is always false when a constructor starts, so the default assignments
		// always run.
		if ( m_initialized ) {
			return ;
		}
		m_id = string.Empty;
		// A new node defaults to unread = 1.
		m_unread = 1;
		m_sender = string.Empty;
		m_title = string.Empty;
		m_initialized = true;
	}
	
	public cMailNode(string id, int unread, int time, string sender, string title ) {
		if ( m_initialized ) {
		} else {
			m_id = string.Empty;
			m_unread = 1;
			m_sender = string.Empty;
			m_title = string.Empty;
			m_initialized = true;
		}
		m_id = System.Convert.ToString( id );
		m_unread = System.Convert.ToInt32( unread );
		m_time = System.Convert.ToInt32( time );
		m_sender = System.Convert.ToString( sender );
		m_title = System.Convert.ToString( title );
	}
	
	/// <summary>
	/// All five fields are copied. A null node throws a NullReferenceException on the first field
	/// access.
	/// </summary>
	public virtual void CopyFrom(cMailNode node ) {
		m_id = System.Convert.ToString( node.m_id );
		m_unread = System.Convert.ToInt32( node.m_unread );
		m_time = System.Convert.ToInt32( node.m_time );
		m_sender = System.Convert.ToString( node.m_sender );
		m_title = System.Convert.ToString( node.m_title );
	}
}
