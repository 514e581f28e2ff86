/*
 * Holds one timed activity: SetActItemData reads its condition slots and reward slots from
 * main.g_StringTable, keyed by the activity ID. SetDataFromServer stores the start time, end time
 * and progress for each step. SetRewardData maps server reward entries onto reward slots through
 * CheckStep, which searches m_ActCondition1. It then refreshes two forms. SetActItemData must run
 * first, because the reward lookups index m_ActReward by slot number. The remaining getters build
 * tooltip, name and icon strings, and GetReduseTime gives the remaining time.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable()]
public class cLimitTimeActItem : object {
	/// <summary>
	/// The counts 10 and 5 used as literal loop bounds below match these values.
	/// </summary>
	[Serializable()]
	public enum eMax {
		eCondMax = 10,
		eRewardMax = 10,
		eRewardTypeMax = 5,
	}
	
	public int m_ActID;
	
	public cAtcData m_ActData;
	
	public bool m_MustShow;
	
	/// <summary>
	/// m_ActData is created up front so every Set method can write into it directly.
	/// </summary>
	public cLimitTimeActItem() {
		m_ActData = new cAtcData();
	}
	
	/// <summary>
	/// require_num selects how condition slots are read. Mode 0 numbers the slots 1 to 10 and shows
	/// all of them, mode 1 reads one threshold per slot, and mode 2 reads two. Any other value
	/// leaves the conditions untouched, but rewards are still loaded.
	/// </summary>
	public virtual void SetActItemData(int ActID ) {
		string strKeyName = null;
		m_ActID = ActID;
		m_ActData.m_ActCondNum = System.Convert.ToInt32( main.g_StringTable.GetInt( Convert.ToString( m_ActID ), "require_num" ) );
		int num_1 = m_ActData.m_ActCondNum;
		if ( 0 == num_1 ) {
			for ( int index_0 = 0; index_0 < 10; index_0++ ) {
				strKeyName = RuntimeServices.op_Addition( "req_content", index_0 );
				// In mode 0, slot 0 gets condition 1 and slot 9 gets condition 10, so CheckStep
				// can match server steps 1 to 10.
				m_ActData.m_ActCondition1[index_0] = index_0 + 1;
				m_ActData.m_ActConditionDesc[index_0] = System.Convert.ToString( main.g_StringTable.GetString( Convert.ToString( m_ActID ), strKeyName ) );
				m_ActData.m_ShowReard[index_0] = true;
			}
		} else if ( 1 == num_1 ) {
			for ( int index = 0; index < 10; index++ ) {
				// The key is built as "require" plus the index plus "_0", so index 3 reads
				// "require3_0".
				strKeyName = RuntimeServices.op_Addition( RuntimeServices.op_Addition( "require", index ), "_0" );
				m_ActData.m_ActCondition1[index] = System.Convert.ToInt32( main.g_StringTable.GetInt( Convert.ToString( m_ActID ), strKeyName ) );
				// A slot whose threshold is zero or negative is hidden, for example one left blank
				// in the table.
				if ( m_ActData.m_ActCondition1[index] <= 0 ) {
					m_ActData.m_ShowReard[index] = false;
				} else {
					m_ActData.m_ShowReard[index] = true;
				}
				strKeyName = RuntimeServices.op_Addition( "req_content", index );
				m_ActData.m_ActConditionDesc[index] = System.Convert.ToString( main.g_StringTable.GetString( Convert.ToString( m_ActID ), strKeyName ) );
			}
		} else if ( 2 == num_1 ) {
			for ( int index_1 = 0; index_1 < 10; index_1++ ) {
				strKeyName = RuntimeServices.op_Addition( RuntimeServices.op_Addition( "require", index_1 ), "_0" );
				m_ActData.m_ActCondition1[index_1] = System.Convert.ToInt32( main.g_StringTable.GetInt( Convert.ToString( m_ActID ), strKeyName ) );
				strKeyName = RuntimeServices.op_Addition( RuntimeServices.op_Addition( "require", index_1 ), "_1" );
				m_ActData.m_ActCondition2[index_1] = System.Convert.ToInt32( main.g_StringTable.GetInt( Convert.ToString( m_ActID ), strKeyName ) );
				if ( m_ActData.m_ActCondition1[index_1] <= 0 ) {
					m_ActData.m_ShowReard[index_1] = false;
				} else {
					m_ActData.m_ShowReard[index_1] = true;
				}
				strKeyName = RuntimeServices.op_Addition( "req_content", index_1 );
				m_ActData.m_ActConditionDesc[index_1] = System.Convert.ToString( main.g_StringTable.GetString( Convert.ToString( m_ActID ), strKeyName ) );
			}
		}
		// Ten entries are appended, each with five type and amount pairs from keys such as
		// "reward2_4" and "amount2_4". The i-th appended entry is the reward for condition slot i.
		for ( int index_2 = 0; index_2 < 10; index_2++ ) {
			cActRewrd reward = new cActRewrd();
			for ( int index_3 = 0; index_3 < 5; index_3++ ) {
				strKeyName = RuntimeServices.op_Addition( RuntimeServices.op_Addition( RuntimeServices.op_Addition( "reward", index_2 ), "_" ), index_3 );
				reward.m_ActRewardType[index_3] = System.Convert.ToInt32( main.g_StringTable.GetInt( Convert.ToString( m_ActID ), strKeyName ) );
				strKeyName = RuntimeServices.op_Addition( RuntimeServices.op_Addition( RuntimeServices.op_Addition( "amount", index_2 ), "_" ), index_3 );
				reward.m_RewardAmount[index_3] = System.Convert.ToInt32( main.g_StringTable.GetInt( Convert.ToString( m_ActID ), strKeyName ) );
			}
			m_ActData.m_ActReward.Add( reward );
		}
	}
	
	public virtual void SetDataFromServer(MudDataMixedArray pArray ) {
		// The local clock is recorded here so GetReduseTime can subtract the time that has passed
		// on the client since this data arrived.
		m_ActData.m_ClientStartTime = (int)Time.realtimeSinceStartup;
		m_ActData.m_StartTime = pArray.GetItem_INT(0);
		m_ActData.m_EndTime = pArray.GetItem_INT(1);
		int arrayCount = pArray.GetCount();
		int index = 0;
		// Items 0 and 1 are the start and end times, and after that come (step, value) pairs. For
		// example, a count of 6 fills slot 0 from items 2 and 3, and slot 1 from items 4 and 5.
		for ( int i = 2; i < arrayCount; i += 2 ) {
			int step = pArray.GetItem_INT(i);
			int currentValue = pArray.GetItem_INT(( i + 1 ));
			m_ActData.m_ActSumValue1[index] = currentValue;
			m_ActData.m_ActStep[index] = step;
			index++;
		}
	}
	
	/// <summary>
	/// Each entry is an array: item 0 is a step value and item 2 is a count, while item 1 is not
	/// read.
	/// </summary>
	public virtual void SetRewardData(MudDataMixedArray mixMapping ) {
		int rewardCount = mixMapping.GetCount();
		MudDataMixedArray ma = null;
		int iStep = default(int);
		int iCheckStep = default(int);
		object tempVar0;
		cActRewrd reward = default(cActRewrd);
		for ( int i = 0; i < rewardCount; i++ ) {
			ma = mixMapping.GetItem_MIXEDARRAY( i );
			iStep = ma.GetItem_INT(0);
			iCheckStep = CheckStep( iStep );
			// An unmatched step logs an error and returns before the forms refresh. Entries
			// applied earlier in the loop keep their changes.
			if ( iCheckStep < 0 ) {
				Debug.LogError( "LimitTime error" );
				return ;
			}
			tempVar0 = m_ActData.m_ActReward[iCheckStep];
			if ( !( tempVar0 is cActRewrd ) ) {
				tempVar0 = RuntimeServices.Coerce( tempVar0, typeof( cActRewrd ) );
			}
			reward = (cActRewrd)tempVar0;
			reward.m_Step = iStep;
			reward.m_GetNum = ma.GetItem_INT(2);
		}
		// The forms are refreshed only once, after every entry has been applied.
		cFormLimitTimeActReward rewardForm = (cFormLimitTimeActReward)( (cGUIDesktop)main.g_DesktopGame ).GetForm( typeof( cFormLimitTimeActReward ) );
		rewardForm.SetActInfoData( );
		cFormLimitTimeActInfo actui = (cFormLimitTimeActInfo)( (cGUIDesktop)main.g_DesktopGame ).GetForm( typeof( cFormLimitTimeActInfo ) );
		actui.SetActInfoData( );
	}
	
	/// <summary>
	/// Returns the first slot whose m_ActCondition1 equals iStep, or -1 if none does. For example,
	/// with conditions [100, 200, ...], a step of 200 gives 1. The comparison goes through
	/// RuntimeServices.EqualityOperator because the parameter is an object.
	/// </summary>
	public virtual int CheckStep(object iStep ) {
		int iCheckStep = -1;
		for ( int i = 0; i < 10; i++ ) {
			if ( RuntimeServices.EqualityOperator( iStep, m_ActData.m_ActCondition1[i] ) ) {
				iCheckStep = i;
				break;
			}
		}
		return iCheckStep;
	}
	
	public virtual string GetActTooltip() {
		return System.Convert.ToString( main.g_StringTable.GetString( Convert.ToString( m_ActID ), "ac_content" ) );
	}
	
	/// <summary>
	/// Adds one line for each slot with positive progress, filling the "req_progress0" template.
	/// Mode 1 fills it with the value, mode 2 with the value and the step, and mode 0 uses the
	/// template as it is. Since currentvaluestring starts as null, the result is null when no slot
	/// has progress.
	/// </summary>
	public virtual string GetActSumTooltip() {
		string currentvaluestring = null;
		for ( int i = 0; i < 10; i++ ) {
			if ( m_ActData.m_ActSumValue1[i] > 0 ) {
				string svaluestr = System.Convert.ToString( main.g_StringTable.GetString( Convert.ToString( m_ActID ), "req_progress0" ) );
				int num_0 = m_ActData.m_ActCondNum;
				if ( 0 == num_0 ) {
				} else if ( 1 == num_0 ) {
					svaluestr = System.Convert.ToString( string.Format( svaluestr, m_ActData.m_ActSumValue1[i] ) );
				} else if ( 2 == num_0 ) {
					svaluestr = System.Convert.ToString( string.Format( svaluestr, m_ActData.m_ActSumValue1[i], m_ActData.m_ActStep[i] ) );
				}
				currentvaluestring = RuntimeServices.op_Addition( RuntimeServices.op_Addition( currentvaluestring, svaluestr ), "\n" );
			}
		}
		return currentvaluestring;
	}
	
	public virtual string GetActName() {
		// The name is looked up by the activity ID alone, with no sub key.
		return System.Convert.ToString( main.g_StringTable.GetString( Convert.ToString( m_ActID ) ) );
	}
	
	/// <summary>
	/// Uses a two-level lookup: the activity's "rewardI_S" entry gives a key, and that key's
	/// "icon_num" gives the icon. For example, iIndex 2 and iStep 1 read "reward2_1".
	/// </summary>
	public virtual string GetIconID(int iIndex, int iStep ) {
		string iconID = RuntimeServices.op_Addition( RuntimeServices.op_Addition( RuntimeServices.op_Addition( "reward", iIndex ), "_" ), iStep );
		iconID = System.Convert.ToString( main.g_StringTable.GetString( Convert.ToString( m_ActID ), iconID ) );
		iconID = System.Convert.ToString( main.g_StringTable.GetString( iconID, "icon_num" ) );
		return iconID;
	}
	
	public virtual string GetfirstIconID(int iIndex ) {
		string iconID = RuntimeServices.op_Addition( RuntimeServices.op_Addition( RuntimeServices.op_Addition( "reward", iIndex ), "_" ), 0 );
		iconID = System.Convert.ToString( main.g_StringTable.GetString( Convert.ToString( m_ActID ), iconID ) );
		iconID = System.Convert.ToString( main.g_StringTable.GetString( iconID, "icon_num" ) );
		return iconID;
	}
	
	/// <summary>
	/// The remaining time is the server duration minus the local time elapsed, floored at 0. For
	/// example, if the end minus the start is 3600 and 600 seconds have passed locally, the result
	/// is 3000.
	/// </summary>
	public virtual int GetReduseTime() {
		int clientUseStime = (int)( Time.realtimeSinceStartup - m_ActData.m_ClientStartTime );
		int reducetime = m_ActData.m_EndTime - m_ActData.m_StartTime - clientUseStime;
		if ( reducetime < 0 ) {
			reducetime = 0;
		}
		return reducetime;
	}
	
	/// <summary>
	/// Returns true as soon as any of the first ten reward entries has a positive m_GetNum. This
	/// relies on the ten entries added by SetActItemData.
	/// </summary>
	public virtual bool CheckHaveReward() {
		bool bRetStat = false;
		for ( int i = 0; i < 10; i++ ) {
			object tempVar0;
			cActRewrd reward = default(cActRewrd);
			tempVar0 = m_ActData.m_ActReward[i];
			if ( !( tempVar0 is cActRewrd ) ) {
				tempVar0 = RuntimeServices.Coerce( tempVar0, typeof( cActRewrd ) );
			}
			reward = (cActRewrd)tempVar0;
			if ( reward.m_GetNum > 0 ) {
				bRetStat = true;
				break;
			}
		}
		return bRetStat;
	}
}
