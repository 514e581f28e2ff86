/*
 * Keeps a list of timed activity items, each identified by m_ActID. Server mappings keyed by
 * activity ID either update a matching item or create one, load its table data and add it. Reward
 * updates touch only items that already exist. Every lookup is a linear scan of the list.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable()]
public class cLimitTimeActManger : object {
	public ArrayList m_LTItemList;
	
	public cLimitTimeActManger() {
		m_LTItemList = new ArrayList();
	}
	
	/// <summary>
	/// For each key, an existing item only has its server data reapplied. A new item first loads
	/// its table data and then the server data before it is added to the list.
	/// </summary>
	public virtual void ServerIntiLTitem(MudDataMixedMapping mixMapping ) {
		cLimitTimeActItem actitem = null;
		int nID = default(int);
		cLimitTimeActItem litem = null;
		MudDataMixedArray ma = null;
		int i = mixMapping.GetCount();
		for ( int j = 0; j < i; j++ ) {
			actitem = null;
			nID = mixMapping.GetKey_INT(j);
			ma = mixMapping.GetItem_MIXEDARRAY(j);
			for ( int m = 0; m < m_LTItemList.Count; m++ ) {
				object tempVar0;
				tempVar0 = m_LTItemList[m];
				if ( !( tempVar0 is cLimitTimeActItem ) ) {
					tempVar0 = RuntimeServices.Coerce( tempVar0, typeof( cLimitTimeActItem ) );
				}
				litem = (cLimitTimeActItem)tempVar0;
				if ( litem.m_ActID == nID ) {
					actitem = litem;
					actitem.SetDataFromServer( ma );
					break;
				}
			}
			if ( RuntimeServices.EqualityOperator( actitem, null ) ) {
				actitem = new cLimitTimeActItem();
				actitem.SetActItemData( nID );
				actitem.SetDataFromServer( ma );
				m_LTItemList.Add( actitem );
			}
		}
	}
	
	/// <summary>
	/// Adds an item with table data only, and no server data, when no item has this ID. An existing
	/// item is left unchanged.
	/// </summary>
	public virtual void ServerIntiLTitem(int itemid ) {
		cLimitTimeActItem actitem = null;
		object tempVar0;
		cLimitTimeActItem lmd = default(cLimitTimeActItem);
		for ( int i = 0; i < m_LTItemList.Count; i++ ) {
			tempVar0 = m_LTItemList[i];
			if ( !( tempVar0 is cLimitTimeActItem ) ) {
				tempVar0 = RuntimeServices.Coerce( tempVar0, typeof( cLimitTimeActItem ) );
			}
			lmd = (cLimitTimeActItem)tempVar0;
			if ( lmd.m_ActID == itemid ) {
				actitem = lmd;
			}
		}
		if ( RuntimeServices.EqualityOperator( actitem, null ) ) {
			actitem = new cLimitTimeActItem();
			actitem.SetActItemData( itemid );
			m_LTItemList.Add( actitem );
		}
	}
	
	/// <summary>
	/// Entries whose ID matches no item in the list are skipped silently, with no logging.
	/// </summary>
	public virtual void ServerSetReward(MudDataMixedMapping mixMapping ) {
		cLimitTimeActItem actitem = null;
		int nID = default(int);
		cLimitTimeActItem litem = null;
		MudDataMixedArray ma = null;
		int i = mixMapping.GetCount();
		for ( int j = 0; j < i; j++ ) {
			actitem = null;
			nID = mixMapping.GetKey_INT(j);
			ma = mixMapping.GetItem_MIXEDARRAY(j);
			for ( int m = 0; m < m_LTItemList.Count; m++ ) {
				object tempVar0;
				tempVar0 = m_LTItemList[m];
				if ( !( tempVar0 is cLimitTimeActItem ) ) {
					tempVar0 = RuntimeServices.Coerce( tempVar0, typeof( cLimitTimeActItem ) );
				}
				litem = (cLimitTimeActItem)tempVar0;
				if ( litem.m_ActID == nID ) {
					actitem = litem;
					actitem.SetRewardData( ma );
					break;
				}
			}
		}
	}
	
	public virtual void ClearActData() {
		// A new list replaces the old one, so anyone holding the old list still sees the old
		// items.
		m_LTItemList = new ArrayList();
	}
	
	public virtual int GetCount() {
		int nCount = m_LTItemList.Count;
		return nCount;
	}
	
	/// <summary>
	/// Scans the whole list without breaking, so it returns the last match, or null if none
	/// matches.
	/// </summary>
	public virtual cLimitTimeActItem GetLTItem(int ActID ) {
		cLimitTimeActItem retitem = null;
		object tempVar0;
		cLimitTimeActItem lmd = default(cLimitTimeActItem);
		for ( int i = 0; i < m_LTItemList.Count; i++ ) {
			tempVar0 = m_LTItemList[i];
			if ( !( tempVar0 is cLimitTimeActItem ) ) {
				tempVar0 = RuntimeServices.Coerce( tempVar0, typeof( cLimitTimeActItem ) );
			}
			lmd = (cLimitTimeActItem)tempVar0;
			if ( lmd.m_ActID == ActID ) {
				retitem = lmd;
			}
		}
		return retitem;
	}
}
