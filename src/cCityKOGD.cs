/*
 * Static lookups that turn city building IDs, base-area numbers and slot numbers into string-table
 * values: resource and prefab names, display name and description, object type, slot positions and
 * offsets, and upgrade cost and time. Every query reads main.g_StringTable and returns a fixed
 * fallback when the table is missing. Most queries also return that fallback when a lookup gives
 * null or a failure marker. Column names come from the static key objects, each picked by a
 * numeric index. Slot queries build their row key from the area and slot number. The upgrade cost
 * combines two building columns with the BuildingBaseMoney table.
 */
using UnityEngine;


// 而城池不同的地方在於 每個城池的內容不同
[System.Serializable]
public class cCityKOGD
{
	//-----------------------------------------------
	//
	//-----------------------------------------------
	[System.NonSerialized]
	private static cMapKOGDKey_MapGeneral		ms_MapGeneral = new cMapKOGDKey_MapGeneral();
	[System.NonSerialized]
	private static cMapKOGDKey_CityBuilding		ms_KeyBuilding = new cMapKOGDKey_CityBuilding();
	[System.NonSerialized]
	private static cMapKOGDKey_CityUnityRes		ms_KeyCityUnityRes = new cMapKOGDKey_CityUnityRes();
	[System.NonSerialized]
	private static cMapKOGDKey_BaseAreaSlot		ms_KeyBaseAreaSlot = new cMapKOGDKey_BaseAreaSlot();
	//-----------------------------------------------
	//
	//-----------------------------------------------
	[System.NonSerialized]
	private static string 				ms_QuerySlotPrefix 		= "SLT";
	/// <summary>
	/// String-table value that marks a lookup as failed.
	/// </summary>
	[System.NonSerialized]
	private static string				ms_FailedReturns = "Null";
	/// <summary>
	/// Fallback text returned by the string queries when a lookup fails.
	/// </summary>
	[System.NonSerialized]
	private static string				ms_FailedMsg = "cCityKOGD Error";
	/// <summary>
	/// Negative result returned by both upgrade queries on bad input.
	/// </summary>
	[System.NonSerialized]
	private static int					ms_iFailedUpgradeValue = -1;
	
	/// <summary>
	/// Per-level base amount for QueryUpgradeCostCrystal, indexed by the current level minus one.
	/// Its 200 entries cover levels 1 to 200.
	/// </summary>
	[System.NonSerialized]
	private static int[]					BuildingBaseMoney = {
		     13,   18,   25,   33,   43,   55,   69,   84,  100,  119
		,   138,  159,  181,  205,  230,  257,  284,  313,  343,  374
		,   406,  440,  474,  510,  546,  584,  622,  661,  702,  743
		,   785,  828,  872,  917,  962, 1009, 1056, 1104, 1152, 1202
		,  1252, 1303, 1354, 1406, 1459, 1512, 1566, 1621, 1676, 1732
		,  1788, 1845, 1903, 1961, 2020, 2079, 2139, 2199, 2260, 2321
		,  2382, 2444, 2507, 2570, 2634, 2698, 2762, 2827, 2892, 2957
		,  3023, 3090, 3157, 3224, 3291, 3359, 3427, 3496, 3565, 3634
		,  3704, 3774, 3844, 3915, 3986, 4057, 4129, 4201, 4273, 4345
		,  4418, 4491, 4564, 4638, 4712, 4786, 4860, 4935, 5010, 5085
		,  5162, 5240, 5318, 5396, 5475, 5554, 5634, 5714, 5795, 5876
		,  5957, 6039, 6122, 6205, 6288, 6372, 6457, 6542, 6627, 6713
		,  6800, 6887, 6975, 7064, 7153, 7242, 7333, 7424, 7516, 7608
		,  7701, 7795, 7890, 7985, 8081, 8178, 8276, 8375, 8474, 8574
		,  8675, 8778, 8881, 8985, 9089, 9195, 9302, 9410, 9519, 9629
		,  9741, 9853, 9966,10081,10197,10314,10432,10552,10673,10795
		, 10918,11043,11170,11297,11427,11557,11690,11823,11959,12096
		, 12234,12374,12516,12660,12805,12953,13102,13253,13405,13560
		, 13717,13875,14036,14199,14364,14530,14700,14871,15044,15220
		, 15398,15579,15762,15947,16135,16325,16518,16713,16911,17112
	};

	[System.Serializable]
	public enum e : int{
		 FAILED_ID 		= 0
	};
	//===============================================
	//	
	//===============================================
	public static int QueryLandResCount( int inBaseArea ){
		if( null == main.g_StringTable ) return 0;
		// Returns whatever the string table gives for the area row, and 0 when the table is
		// absent.
		int iValue = main.g_StringTable.GetInt( inBaseArea.ToString(),ms_KeyCityUnityRes.GetKey( 1 ) );
		return iValue;
	}
	//-----------------------------------------------
	//	傳入城池編號 傳出目前城池 Landscape 特殊 CS 名稱
	//-----------------------------------------------
	public static string QueryLandResName( int inIndex, int inBaseArea ) {
		string 	stReturns = ms_FailedMsg;
		if( null == main.g_StringTable ) return stReturns;
		// 多抓 index 來比較
		string	stName = main.g_StringTable.GetString( inBaseArea.ToString(),ms_KeyCityUnityRes.GetKeyByResIndex( inIndex ));
		if( null != stName && ms_FailedReturns != stName ) stReturns = stName;
		return stReturns;
	}
	//-----------------------------------------------
	//	傳入 城池內物件資料表 ID 傳出 Prefab 名稱
	//-----------------------------------------------
	public static string QueryDObjectResName( int inID ) {
		string 	stReturns = ms_FailedMsg;
		if( null == main.g_StringTable ) return stReturns;
		// Two-step lookup: the building row gives a key, and that key is itself a row whose unique
		// resource column holds the prefab name. If the first step fails, the fallback text is
		// returned without the second lookup.
		string	stObjectKey = main.g_StringTable.GetString( inID.ToString(),ms_KeyBuilding.GetKey( 2 ) );
		if( null == stObjectKey || ms_FailedReturns == stObjectKey ) return stReturns;
		// 多抓 index 來比較
		string	stName = main.g_StringTable.GetString( stObjectKey,ms_KeyCityUnityRes.GetUniqueResKey());
		if( null != stName && ms_FailedReturns != stName ) stReturns = stName;
		return stReturns;
	}
	//-----------------------------------------------
	// 取得城池中 格子佔位物件的 Icon 顯示修正位置 （本地 2D 座標） 
	// 使用取回的值加到產生的物件本身之 3D 座標軸即可
	//-----------------------------------------------
	public static Vector3 QuerySlotIconOffset( int inBaseArea, int inSlotNum ){
		Vector3		vTmp = new Vector3( 0, 0, 0 );
		if( null == main.g_StringTable ) return vTmp;

		string		stValue = null;
		// The row key is the prefix, the area number and the CVT_OneBase slot value padded to two
		// digits. For area 12 and a converted value of 5, the key is SLT1205.
		string		stKeySlot = ms_QuerySlotPrefix + inBaseArea.ToString() + cMapHelper.CVT_OneBase(inSlotNum).ToString("0#");
		Vector3		vOutput;
		// Columns 8, 9 and 10 hold x, y and z. Any missing or failed component returns the zero
		// vector, so a partly filled result is never returned.
		stValue = main.g_StringTable.GetString( stKeySlot, ms_KeyBaseAreaSlot.GetKey( 8 ) );
		if( null == stValue ||  "Null" == stValue ) return vTmp;
		if( ms_FailedReturns == stValue ) return	vTmp;
		vOutput.x = UnityScript.Lang.UnityBuiltins.parseFloat( stValue );
		stValue = main.g_StringTable.GetString( stKeySlot, ms_KeyBaseAreaSlot.GetKey( 9 ) );
		if( null == stValue ||  "Null" == stValue ) return vTmp;
		if( ms_FailedReturns == stValue ) return	vTmp;
		vOutput.y = UnityScript.Lang.UnityBuiltins.parseFloat( stValue );
		stValue = main.g_StringTable.GetString( stKeySlot, ms_KeyBaseAreaSlot.GetKey( 10 ) );
		if( null == stValue ||  "Null" == stValue ) return vTmp;
		if( ms_FailedReturns == stValue ) return	vTmp;
		vOutput.z = UnityScript.Lang.UnityBuiltins.parseFloat( stValue );
		return vOutput;
	}
	//-----------------------------------------------
	// 取得城池中 panel 視窗的 Icon 顯示修正位置 （本地 2D 座標）
	// 使用取回的值加到產生的物件本身之 3D 座標軸即可
	//-----------------------------------------------
	public static Vector3 QuerySlotPanelOffset( int inBaseArea, int inSlotNum ){
		Vector3		vTmp = new Vector3( 0, 0, 0 );
		if( null == main.g_StringTable ) return vTmp;

		string		stValue = null;
		string		stKeySlot = ms_QuerySlotPrefix + inBaseArea.ToString() + cMapHelper.CVT_OneBase(inSlotNum).ToString("0#");
		Vector3		vOutput;
		// Uses the same row key as the icon offset, but columns 5, 6 and 7 for x, y and z, with
		// the same all-or-zero rule.
		stValue = main.g_StringTable.GetString( stKeySlot, ms_KeyBaseAreaSlot.GetKey( 5 ) );
		if( null == stValue || "Null" == stValue ) return vTmp;
		if( ms_FailedReturns == stValue ) return	vTmp;
		vOutput.x = UnityScript.Lang.UnityBuiltins.parseFloat( stValue );
		stValue = main.g_StringTable.GetString( stKeySlot, ms_KeyBaseAreaSlot.GetKey( 6 ) );
		if( null == stValue || "Null" == stValue ) return vTmp;
		if( ms_FailedReturns == stValue ) return	vTmp;
		vOutput.y = UnityScript.Lang.UnityBuiltins.parseFloat( stValue );
		stValue = main.g_StringTable.GetString( stKeySlot, ms_KeyBaseAreaSlot.GetKey( 7 ) );
		if( null == stValue || "Null" == stValue ) return vTmp;
		if( ms_FailedReturns == stValue ) return	vTmp;
		vOutput.z = UnityScript.Lang.UnityBuiltins.parseFloat( stValue );
		return vOutput;
	}
	//-----------------------------------------------
	// 取得城池中 格子位置
	//-----------------------------------------------
	public static Vector3 QuerySlotPosition( int inBaseArea, int inSlotNum ){
		// Failure returns (-1, -1, -1) here, unlike the zero vector of the two offset queries.
		// Positions come from columns 2, 3 and 4.
		Vector3		vTmp = new Vector3( -1, -1, -1 );
		if( null == main.g_StringTable ) return vTmp;
		string		stValue = null;
		string		stKeySlot = ms_QuerySlotPrefix + inBaseArea.ToString() + cMapHelper.CVT_OneBase(inSlotNum).ToString("0#");
		Vector3		vOutput;
		stValue = main.g_StringTable.GetString( stKeySlot, ms_KeyBaseAreaSlot.GetKey( 2 ) );
		if( null == stValue || "Null" == stValue ) return vTmp;
		if( ms_FailedReturns == stValue ) return	vTmp;
		vOutput.x = UnityScript.Lang.UnityBuiltins.parseFloat( stValue );
		stValue = main.g_StringTable.GetString( stKeySlot, ms_KeyBaseAreaSlot.GetKey( 3 ) );
		if( null == stValue || "Null" == stValue ) return vTmp;
		if( ms_FailedReturns == stValue ) return	vTmp;
		vOutput.y = UnityScript.Lang.UnityBuiltins.parseFloat( stValue );
		stValue = main.g_StringTable.GetString( stKeySlot, ms_KeyBaseAreaSlot.GetKey( 4 ) );
		if( null == stValue || "Null" == stValue ) return vTmp;
		if( ms_FailedReturns == stValue ) return	vTmp;
		vOutput.z = UnityScript.Lang.UnityBuiltins.parseFloat( stValue );
		return vOutput;
	}
	//===============================================
	//
	//===============================================
	public static string QueryDObjectBase( int inID, string inKey ) {
		// Returns null when the string table is absent; otherwise returns the raw string and
		// leaves any failure check to the caller.
		if( null == main.g_StringTable ) return null;
		return main.g_StringTable.GetString( inID.ToString(), inKey );
	}
	//-----------------------------------------------
	// 傳入城池內物件資料表中的 ID 
	// 傳回該物件的名稱文字～ 用來顯示時候用 => 多國語系寫在 strtable 裡面了
	//-----------------------------------------------
	public static string QueryDObjectName( int inID ) {
		string stValue = QueryDObjectBase( inID, ms_KeyBuilding.GetKey( 1 ) );
		// A null result, or the literal compared here, is replaced by the fallback error text.
		return ( null == stValue || stValue == "null") ? ms_FailedMsg : stValue;
	}
	//-----------------------------------------------
	// 傳入城池內物件資料表中的 ID 
	// 傳回該物件的描述文字～ 用來顯示時候用 => 多國語系寫在 strtable 裡面了
	//-----------------------------------------------
	public static string QueryDObjectDesc( int inID ) {
		string stValue = QueryDObjectBase( inID, ms_KeyBuilding.GetKey( 11 ) );
		return ( null == stValue || stValue == "null") ? ms_FailedMsg : stValue;
	}
	//-----------------------------------------------
	// 傳入城池內物件資料表中的 ID 
	// 傳回該類別的 ID 為何？cCityObjClass 再來製作行為 => 只能抓 0 1 兩種～
	//-----------------------------------------------
	public static int QueryDObjectType( int inID ) {
		string stValue = QueryDObjectBase( inID, ms_KeyBuilding.GetKey( 3 ) );
		// A missing value gives cCityObjData.FAILED_TYPE; anything else is parsed as an integer.
		return ( null == stValue || stValue == "Null" ) ? cCityObjData.FAILED_TYPE : UnityScript.Lang.UnityBuiltins.parseInt( stValue );
	}
	//-----------------------------------------------
	// 傳入城池內物件資料表中的 ID 與傳入目前等級
	// 預覽下一級需要花費的水晶
	//-----------------------------------------------
	public static int QueryUpgradeCostCrystal( int inID, int inCurLevel ) {
		int iReturns = ms_iFailedUpgradeValue;
		// Levels start at 1, so 0 or below returns -1. A negative base money or speed column also
		// returns -1.
		if( inCurLevel <= 0 ) return iReturns;
		// 回傳負數就是失敗
		int inBaseMoney = UnityScript.Lang.UnityBuiltins.parseInt( QueryDObjectBase( inID, ms_KeyBuilding.GetKey( 7 ) ) );
		if( inBaseMoney < 0 ) return iReturns;
		int inBaseSpeed = UnityScript.Lang.UnityBuiltins.parseInt( QueryDObjectBase( inID, ms_KeyBuilding.GetKey( 8 ) ) );
		if( inBaseSpeed < 0 ) return iReturns;
		// 等級從 1 跳起 計算時候要把等級減 1 比較保險
		iReturns = BuildingBaseMoney[inCurLevel-1];
		// The multiplications run before the division by 10, which truncates. Example: level 2
		// reads entry 18; with base money 100 and speed 5, the cost is 100 + 18 * 5 * 2 / 10 =
		// 118.
		iReturns = inBaseMoney + iReturns * inBaseSpeed * inCurLevel / 10;
		return iReturns;
	}	
	//-----------------------------------------------
	// 傳入城池內物件資料表中的 ID 與傳入目前等級
	// 預覽下一級需要花費的時間
	//-----------------------------------------------
	public static int QueryUpgradeTime( int inID, int inCurLevel ) {
		int iReturns = ms_iFailedUpgradeValue;
		if( inCurLevel <= 0 ) return iReturns;
		// 回傳負數就是失敗
		int inBaseTime = UnityScript.Lang.UnityBuiltins.parseInt( QueryDObjectBase( inID, ms_KeyBuilding.GetKey( 9 ) ) );
		if( inBaseTime < 0 ) return iReturns;
		int inBaseRate = UnityScript.Lang.UnityBuiltins.parseInt( QueryDObjectBase( inID, ms_KeyBuilding.GetKey( 10 ) ) );
		if( inBaseRate < 0 ) return iReturns;
		// The time is linear in level: base time 60 and rate 30 at level 3 give 60 + 30 * 3 = 150.
		// Negative columns, or a level of 0 or below, give -1.
		iReturns = inBaseTime + inBaseRate * inCurLevel;
		return iReturns;
	}
	//===============================================
	//
	//===============================================
	public static string QueryLightmapName( int inIndex, int inBaseArea ) {
		if( null == main.g_StringTable ) return "";
		string stName = "LightmapFar-";
		// The name depends only on the index padded to two digits, so index 3 gives
		// LightmapFar-03. An absent string table gives an empty string.
		return stName + inIndex.ToString("0#");
	}
	//===============================================
	//
	//===============================================
	public virtual void Main () {
   }
}
