/*
 * Reads 2D map settings from the global string table main.g_StringTable, turning rows keyed by
 * base area, waypoint ID or animation ID into draw parameters, resource names, slot positions and
 * animation clip data. Column names come from a set of static key objects. Reads that need several
 * columns go through QueryComponents, which fills a result array in the same order as a query
 * array indexed by enum e. Each public query that reads the table first checks that it exists and
 * otherwise returns a failure value: false, 0, the failed message string or (-1,-1). The cell text
 * held in ms_FailedReturns is treated the same as a missing value.
 */
using UnityEngine;


public class c2DMapKOGD
{
/// <summary>
/// Two separate index sets share this enum, and both start at 0: one set for draw-parameter columns
/// and one for global animation columns. Each *_COUNT member sizes its query and result arrays, so
/// a new column must be placed before its COUNT member.
/// </summary>
public enum e
{
		QUERY_DRAWPARAM_START_X			= 0,
		QUERY_DRAWPARAM_START_Y			,
		QUERY_DRAWPARAM_DRAG			,
		QUERY_DRAWPARAM_ACENTER			,
		QUERY_DRAWPARAM_BGTEX_W			,
		QUERY_DRAWPARAM_BGTEX_H			,
		QUERY_DRAWPARAM_ICON_W			,
		QUERY_DRAWPARAM_ICON_H			,
		QUERY_DRAWPARAM_PAGE_W			,
		QUERY_DRAWPARAM_PAGE_H			,
		QUERY_DRAWPARAM_COUNT			,
		
		QUERY_GANIM_WIDTH				= 0	,
		QUERY_GANIM_HEIGHT				,
		QUERY_GANIM_FRAMECOUNT			,
		QUERY_GANIM_FPS					,
		QUERY_GANIM_MODE				,
		QUERY_GANIM_COUNT				
}

/// <summary>
/// Key objects that turn column constants into string-table column names; they are created once,
/// shared by every query and only read.
/// </summary>
static cMapKOGDKey_MapGeneral			ms_MapGeneral		= new cMapKOGDKey_MapGeneral();
static cMapKOGDKey_BaseAreaSlot			ms_KeyBaseAreaSlot	= new cMapKOGDKey_BaseAreaSlot();
static cMapKOGDKey_2DMapBGUnityRes		ms_KeyMapBGUnityRes	= new cMapKOGDKey_2DMapBGUnityRes();
static cMapKOGDKey_2DMapIconUnityRes	ms_KeyMapIconUnityRes= new cMapKOGDKey_2DMapIconUnityRes();
static cMapKOGDKey_WorldCastle			ms_KeyWorldCastle	= new cMapKOGDKey_WorldCastle();
static cMapKOGDKey_WorldRes				ms_KeyWorldRes		= new cMapKOGDKey_WorldRes();
static cMapKOGDKey_ResArea				ms_KeyResArea		= new cMapKOGDKey_ResArea();
static cMapKOGDKey_Arena				ms_KeyArena			= new cMapKOGDKey_Arena();
static cMapKOGDKey_GlobalAnimTrunk		ms_GAnimTrunk		= new cMapKOGDKey_GlobalAnimTrunk();

/// <summary>
/// The slot prefix starts slot row keys, the failed-returns text is what the table holds for an
/// empty cell, and the failed message is what name queries return on failure.
/// </summary>
static string ms_QuerySlotPrefix		= "SLT";
static string ms_FailedReturns			= "Null";
static string ms_FailedMsg				= "c2DMapKOGD Error";

static public string GetFailedString()
{
	return ms_FailedMsg;
}

/// <summary>
/// Fills outResultList[i] from row inMainKey and column inSubKeyList[i]. Both arrays must hold
/// exactly inCount entries, otherwise nothing is read and false is returned. A true result only
/// means the loop ran, so single cells may still be null or the failed-returns text.
/// </summary>
static public bool QueryComponents(string[] outResultList, string inMainKey, string[] inSubKeyList, int inCount)
{
	bool rtSuccessful = false;
	
	if( null == main.g_StringTable ) return rtSuccessful;
	if( null == outResultList || null == inSubKeyList ) return rtSuccessful;
	if( outResultList.Length != inCount || inSubKeyList.Length != inCount ) return rtSuccessful;

	for(int i=0;i<inCount;i++)		
	{
		// A blank column name leaves that result slot untouched, which is null in a freshly
		// allocated array.
		if( inSubKeyList[i].Length < 1 ) continue;
		outResultList[i] = main.g_StringTable.GetString(inMainKey, inSubKeyList[i]);						
	}

	rtSuccessful = true;
	return rtSuccessful;
}

/// <summary>
/// Picks the key object that matches the type derived from the waypoint ID. Monster resources and
/// any unlisted type give null, which QueryWaypointResName reports as failure, while both arena
/// subtypes share the arena key.
/// </summary>
static cMapKOGDKeyBase GetKeyManagerByWaypointID(int inID)
{
	cMapKOGDKeyBase rtKeyManager	= null;

	int iWaypointType = cMapHelper.CVT_MapWaypointType(inID);
	switch( iWaypointType )
	{
	case (int)cMapHelper.eMapIconType.MAP_RESOURCE_MONSTER:break;
	case (int)cMapHelper.eMapIconType.MAP_RESOURCE_EVENT:	rtKeyManager = ms_KeyResArea;	break;
	case (int)cMapHelper.eMapIconType.MAP_WORLD_RESOURCE:	rtKeyManager = ms_KeyWorldRes;	break;
	case (int)cMapHelper.eMapIconType.MAP_WORLD_CASTLE:		rtKeyManager = ms_KeyWorldCastle;break;
	case (int)cMapHelper.eMapIconType.SUBID_KXARENA_LEVEL_ALL:
	case (int)cMapHelper.eMapIconType.SUBID_KXARENA_LEVEL_ONLY:	rtKeyManager = ms_KeyArena;		break;
		
	}	
	
	return rtKeyManager;
}

/// <summary>
/// The row is the base area number as text; the count limits the index loop that callers run over
/// QueryBackgroundResName.
/// </summary>
static public int QueryBackgroundResCount(int inBaseArea)
{
	int rtCount				= 0;
	
	if( null == main.g_StringTable )	return rtCount;

	string kSubKey = inBaseArea.ToString();
	rtCount = main.g_StringTable.GetInt(kSubKey, ms_KeyMapBGUnityRes.GetKey(cMapKOGDKey_2DMapBGUnityRes.QUERY_COUNT));
	
	return rtCount;
}

/// <summary>
/// Reads ten columns of the base area row in one pass and writes them into outParam, which must not
/// be null.
/// </summary>
static public bool QueryDrawParam(int inBaseArea, c2DMapSet.cDrawParam outParam)
{		
	string[] result						= new string[(int)e.QUERY_DRAWPARAM_COUNT];
	string[] query						= new string[(int)e.QUERY_DRAWPARAM_COUNT];
	
	query[(int)e.QUERY_DRAWPARAM_START_X]	= ms_KeyMapBGUnityRes.GetKey(cMapKOGDKey_2DMapBGUnityRes.MAP_STARTPOINT_X);
	query[(int)e.QUERY_DRAWPARAM_START_Y]	= ms_KeyMapBGUnityRes.GetKey(cMapKOGDKey_2DMapBGUnityRes.MAP_STARTPOINT_Y);
	query[(int)e.QUERY_DRAWPARAM_DRAG]		= ms_KeyMapBGUnityRes.GetKey(cMapKOGDKey_2DMapBGUnityRes.MAP_DRAG);
	query[(int)e.QUERY_DRAWPARAM_ACENTER]	= ms_KeyMapBGUnityRes.GetKey(cMapKOGDKey_2DMapBGUnityRes.MAP_ALIGN_CENTER);
	query[(int)e.QUERY_DRAWPARAM_BGTEX_W]	= ms_KeyMapBGUnityRes.GetKey(cMapKOGDKey_2DMapBGUnityRes.MAP_TEXTURE_W);
	query[(int)e.QUERY_DRAWPARAM_BGTEX_H]	= ms_KeyMapBGUnityRes.GetKey(cMapKOGDKey_2DMapBGUnityRes.MAP_TEXTURE_H);
	query[(int)e.QUERY_DRAWPARAM_ICON_W]		= ms_KeyMapBGUnityRes.GetKey(cMapKOGDKey_2DMapBGUnityRes.MAP_ICON_W);
	query[(int)e.QUERY_DRAWPARAM_ICON_H]		= ms_KeyMapBGUnityRes.GetKey(cMapKOGDKey_2DMapBGUnityRes.MAP_ICON_H);
	query[(int)e.QUERY_DRAWPARAM_PAGE_W]		= ms_KeyMapBGUnityRes.GetKey(cMapKOGDKey_2DMapBGUnityRes.MAP_ICON_PAGE_W);
	query[(int)e.QUERY_DRAWPARAM_PAGE_H]		= ms_KeyMapBGUnityRes.GetKey(cMapKOGDKey_2DMapBGUnityRes.MAP_ICON_PAGE_H);
	
	bool rtSuccessful			= false;
	if( null == main.g_StringTable ) return rtSuccessful;
	
	string kMainKey	= inBaseArea.ToString();
	if( false == QueryComponents(result, kMainKey, query, (int)e.QUERY_DRAWPARAM_COUNT) ) return rtSuccessful;

	// Numeric cells go through float.Parse, so each of these columns must hold a parseable number.
	outParam.MapOrigin.x	= float.Parse(result[(int)e.QUERY_DRAWPARAM_START_X]);
	outParam.MapOrigin.y	= float.Parse(result[(int)e.QUERY_DRAWPARAM_START_Y]);
	// A flag is true only when its cell is exactly "1"; "true", "01" or a missing cell all give
	// false.
	outParam.bCanDrag		= (result[(int)e.QUERY_DRAWPARAM_DRAG]		== "1") ? true : false;
	outParam.bAlignCenter	= (result[(int)e.QUERY_DRAWPARAM_ACENTER]	== "1") ? true : false;
	
	outParam.BGTexSize.x	= float.Parse(result[(int)e.QUERY_DRAWPARAM_BGTEX_W]);
	outParam.BGTexSize.y	= float.Parse(result[(int)e.QUERY_DRAWPARAM_BGTEX_H]);
	outParam.IconSize.x		= float.Parse(result[(int)e.QUERY_DRAWPARAM_ICON_W]);
	outParam.IconSize.y		= float.Parse(result[(int)e.QUERY_DRAWPARAM_ICON_H]);

	outParam.MapPage.x		= float.Parse(result[(int)e.QUERY_DRAWPARAM_PAGE_W]);
	outParam.MapPage.y		= float.Parse(result[(int)e.QUERY_DRAWPARAM_PAGE_H]);
	
	rtSuccessful			= true;
	return rtSuccessful;
}

/// <summary>
/// The column name comes from the background index, so index i pairs with the i-th texture counted
/// by QueryBackgroundResCount. Callers detect failure by comparing against GetFailedString.
/// </summary>
static public string QueryBackgroundResName(int inIndex, int inBaseArea)
{	
	string rtName		= ms_FailedMsg;
	if( null == main.g_StringTable ) return rtName;
	
	string kSubKey		= inBaseArea.ToString();						
	string sTemp		= main.g_StringTable.GetString(kSubKey, ms_KeyMapBGUnityRes.GetKeyByResIndex(inIndex));
	if( (string)null != sTemp && ms_FailedReturns != sTemp )
	{
		rtName		= sTemp;
	}
	
	return rtName;
}

/// <summary>
/// Two-step lookup: the waypoint ID row gives a model ID in the column chosen by
/// GetKeyManagerByWaypointID, and that model ID then serves as the row key for the unique icon
/// resource column. A failure at either step returns the failed message.
/// </summary>
static public string QueryWaypointResName(int inID)
{
	string rtName			= ms_FailedMsg;
	if( null == main.g_StringTable ) return rtName;
	
	cMapKOGDKeyBase kKeyManager	= GetKeyManagerByWaypointID(inID);
	if( null == kKeyManager ) return rtName;
	
	string kSubKey			= kKeyManager.GetKey_ModelID();		
	string monsterKey		= main.g_StringTable.GetString(inID.ToString(), kKeyManager.GetKey_ModelID());	
	if( (string)null == monsterKey || ms_FailedReturns == monsterKey ) return rtName;

	string uniqueKey		= main.g_StringTable.GetString(monsterKey, ms_KeyMapIconUnityRes.GetUniqueResKey());
	if( (string)null != uniqueKey && ms_FailedReturns != uniqueKey )
	{
		rtName				= uniqueKey;
	}
	
	return rtName;
}

/// <summary>
/// Returns fixed text whatever the ID.
/// </summary>
static public string QueryWaypointText(int inID)
{
	string rtText		= "Hello I am waypoint!";
	return rtText;
}

/// <summary>
/// The row key is the prefix, the base area and the one-based slot padded to at least two digits.
/// For example, base area 3 with a slot that CVT_OneBase turns into 5 gives "SLT" + "3" + "05" =
/// "SLT305".
/// </summary>
static public Vector2 QueryWaypointPosition(int inBaseArea, int inSlotNum)
{
	// A Vector3 is built and converted implicitly to Vector2; (-1,-1) marks a missing position.
	Vector2 rtResult				= new Vector3(-1,-1);
	if( null == main.g_StringTable ) return rtResult;

	string kMainKey					= ms_QuerySlotPrefix + inBaseArea.ToString() + cMapHelper.CVT_OneBase(inSlotNum).ToString("0#");
	string kSubKey					= null;
	Vector2 kTempResult				= new Vector2();
	
	kSubKey = ms_KeyBaseAreaSlot.GetKey(cMapKOGDKey_BaseAreaSlot.POS_X);
	kSubKey = main.g_StringTable.GetString(kMainKey, kSubKey);
	if( null == kSubKey )			return rtResult;
	if( ms_FailedReturns == kSubKey )return rtResult;
	// Each coordinate is checked before parsing, so a missing X or Y returns (-1,-1) rather than a
	// half-filled vector.
	kTempResult.x					= float.Parse(kSubKey);
	
	kSubKey = ms_KeyBaseAreaSlot.GetKey(cMapKOGDKey_BaseAreaSlot.POS_Y);
	kSubKey = main.g_StringTable.GetString(kMainKey, kSubKey);
	if( null == kSubKey )			return rtResult;
	if( ms_FailedReturns == kSubKey )return rtResult;
	kTempResult.y					= float.Parse(kSubKey);
	
	rtResult						= kTempResult;
	return rtResult;
}

/// <summary>
/// Returns the frame count read from row inID, or 0 when it is absent. A null outResList asks for
/// the count alone.
/// </summary>
static public int QueryGlobalAnimResName(string inID, string[] outResList, int inCount)
{
	int rtRes						= 0;
	if( null == main.g_StringTable ) return rtRes;
	
	string sFrameKey				= ms_GAnimTrunk.GetKey(cMapKOGDKey_GlobalAnimTrunk.FRAME_COUNT);
	string sTemp					= main.g_StringTable.GetString(inID ,		sFrameKey);
	if( (string)null == sTemp || ms_FailedReturns == sTemp )return rtRes	;
	rtRes							= int.Parse(sTemp);

	if( null == outResList ) return rtRes;
	
	string sNameKey					= ms_GAnimTrunk.GetKey(cMapKOGDKey_GlobalAnimTrunk.RES_PREFIX);
	string sTemp2					= main.g_StringTable.GetString(inID ,		sNameKey);
	if( (string)null == sTemp2 || ms_FailedReturns == sTemp2 )return rtRes	;

	// Names are the prefix plus a three-digit frame index, for example prefix "fx" and 3 frames
	// give fx000, fx001 and fx002. Writing stops at the smaller of the frame count and inCount.
	for(int i=0;i<rtRes && i<inCount;i++)	outResList[i] = sTemp2 + i.ToString("00#");
	
	return rtRes;
}

static public bool QueryGlobalAnimClip(string inID, cMapAmimSetBase.cSet outData)
{		
	string[] result						= new string[(int)e.QUERY_GANIM_COUNT];
	string[] query						= new string[(int)e.QUERY_GANIM_COUNT];
	
	query[(int)e.QUERY_GANIM_WIDTH]			= ms_GAnimTrunk.GetKey(cMapKOGDKey_GlobalAnimTrunk.WIDTH);
	query[(int)e.QUERY_GANIM_HEIGHT]			= ms_GAnimTrunk.GetKey(cMapKOGDKey_GlobalAnimTrunk.HEIGHT);
	query[(int)e.QUERY_GANIM_FRAMECOUNT]		= ms_GAnimTrunk.GetKey(cMapKOGDKey_GlobalAnimTrunk.FRAME_COUNT);
	query[(int)e.QUERY_GANIM_FPS]			= ms_GAnimTrunk.GetKey(cMapKOGDKey_GlobalAnimTrunk.FPS);
	query[(int)e.QUERY_GANIM_MODE]			= ms_GAnimTrunk.GetKey(cMapKOGDKey_GlobalAnimTrunk.PLAY_MODE);
		
	bool rtSuccessful			= false;
	if( null == main.g_StringTable )	return rtSuccessful;
	if( null == outData )				return rtSuccessful;
	
	// Reset runs before the read, so a failed QueryComponents leaves outData at its defaults
	// instead of at stale values.
	outData.Reset();
	if( false == QueryComponents(result, inID, query, (int)e.QUERY_GANIM_COUNT) )	return rtSuccessful;
	
	outData.fBaseW			= float.Parse(result[(int)e.QUERY_GANIM_WIDTH	]);
	outData.fBaseH			= float.Parse(result[(int)e.QUERY_GANIM_HEIGHT	]);
	outData.iFrame			= int.Parse(result[(int)e.QUERY_GANIM_FRAMECOUNT	]);
	outData.iFPS			= int.Parse(result[(int)e.QUERY_GANIM_FPS		]);
	// Mode is parsed as a float and then truncated, so a cell of "2.0" or "2.7" becomes 2.
	outData.iMode			= (int) float.Parse(result[(int)e.QUERY_GANIM_MODE		]);
	
	rtSuccessful			= true;
	return rtSuccessful;
}
}
