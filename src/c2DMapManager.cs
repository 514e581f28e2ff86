using UnityEngine;
using System;

/// <summary>
/// Owns every map set (world, region, resource area, arena), the current map selection, and a
/// private GUI camera used when the scene has no main camera.
/// </summary>
public class c2DMapManager
{
public enum e
{
	/// <summary>
	/// Each group is created with a fixed number of maps and waypoint slots. Indices outside these
	/// counts are refused by the map group.
	/// </summary>
	WAYPOINT_COUNT							= 10,
	MAP_IDX_DEFAULT							= 0,
	
	MAP_WORLD_COUNT							= 8,
	MAP_REGION_COUNT						= 50,
	MAP_RESAREA_COUNT						= 50,
	MAP_ARENA_COUNT							= 50,	
	
	MAP_WORLD_WPCOUNT						= 40,
	MAP_REGION_WPCOUNT						= 40,
	MAP_RESAREA_WPCOUNT						= 40,
	MAP_ARENA_WPCOUNT						= 20,	
	
	BG_TEX_COUNT							= 8,
	WP_TEX_COUNT							= 1,	
	
	ICON_FIRST								= 0,
	
	GUICAM_CULLING_NONE						= 0,
	UI_SHOW									= 1,
	UI_HIDE									= 0,
	
	ALL_MAP									= 0,
	CURRENT_MAP								= 1
}

c2DMapGroup			m_MapGroup;

c2DMapSet			m_pMapMain;

int					m_iCurMapType;
int					m_iCurMapIndex;

GameObject			m_pGUICam			= null;	
c2DMapClickBase		m_pEventIconClick	= null;

string				m_BGResPath;
string				m_WPResPath;
string				m_AnimResPath;
string				m_SysResPath;

bool				m_bUIEnabled	= false;
public bool			m_bCanCtrl		= true;
static GameObject	ms_pGUIPainter	= null;
public c2DMapManager()
{
	// The factories must be registered before the groups are created, in case map sets or
	// waypoints are built through them.
	c2DMapSet.SetDrawHandleFactory(new c2DMapDrawHandleFactoryBase());
	c2DMapSet.SetControlHandleFactory(new c2DMapControlHandleFactoryBase());
	c2DMapWaypointData.SetExPropFactory( new c2DMapWaypointExPropFactoryBase() );
	
	m_MapGroup			= new c2DMapGroup();	
	m_MapGroup.CreateSetGroup(	(int)cMapHelper.eMapID.ID_WORLD,
								(int)e.MAP_WORLD_COUNT,	(int)e.MAP_WORLD_WPCOUNT,	
								(int)e.BG_TEX_COUNT,	(int)e.WP_TEX_COUNT	);
	
	m_MapGroup.CreateSetGroup(	(int)cMapHelper.eMapID.ID_REGION,
								(int)e.MAP_REGION_COUNT,(int)e.MAP_REGION_WPCOUNT,
								(int)e.BG_TEX_COUNT,	(int)e.WP_TEX_COUNT	);

	m_MapGroup.CreateSetGroup(	(int)cMapHelper.eMapID.ID_RESAREA,
								(int)e.MAP_RESAREA_COUNT,(int)e.MAP_RESAREA_WPCOUNT,
								(int)e.BG_TEX_COUNT,	(int)e.WP_TEX_COUNT	);

	m_MapGroup.CreateSetGroup(	(int)cMapHelper.eMapID.ID_ARENA,
								(int)e.MAP_ARENA_COUNT, (int)e.MAP_ARENA_WPCOUNT,
								(int)e.BG_TEX_COUNT,	(int)e.WP_TEX_COUNT	);
	
	//. 2DWorldMap을 카메라에 고정하는 부분
	m_pGUICam			= new GameObject("c2DMapManager_GUICam");
	m_pGUICam.AddComponent(typeof(GUILayer));
	m_pGUICam.tag		= string.Empty;

	Camera camMain		= m_pGUICam.GetComponent(typeof(Camera)) as Camera;
	
	// The clip range is 0.01 wide and the clear colour is transparent, so this camera renders
	// almost no geometry and exists mainly to host the GUILayer.
	camMain.farClipPlane= camMain.nearClipPlane + 0.01f;
	camMain.clearFlags	= CameraClearFlags.SolidColor;
	camMain.backgroundColor= Color.clear;

	m_pEventIconClick	= null;

	m_BGResPath			= string.Empty;
	m_WPResPath			= string.Empty;
	m_AnimResPath		= string.Empty;
	m_SysResPath		= string.Empty;
	
	// Initial state: no current map and display hidden. This calls virtual methods from the
	// constructor.
	SetFailedCurrentMap();
	
	DisableMapDisplay();
}

// Before call these funcs following funcs, please prepare the classes (ex. c2DWorldMapPaint, c2DWorldMapIconCtrl)
// These classes might be worked with OnGui()
// SetGUIPainter   ; Avoidance MonoBehaviour messup, Must be">" Beginning of the script, In order to prevent drawing color conflicts
// These circumstances are needed for GUI.matrix and GUI.color save, load, reset
static int MAP_IDX_FAILED= -1;

public 
static
void SetGUIPainter( Type inScript )
{
	// Only the first painter is ever created; later calls, including ones with another script
	// type, do nothing.
	if( null != ms_pGUIPainter ) return;
	
	GameObject	kRoot	= new GameObject("c2DMapManager_GUIPainter");	
	Component	kScript = kRoot.AddComponent(inScript);
	if( null == kScript ) return;
	
	ms_pGUIPainter		= kRoot;
}

public virtual bool CheckMapTypeAndIndex(int inMapType, int inIndex)			{return m_MapGroup.CheckMapIndex(inMapType, inIndex);}

//. A comprehensive path between WorldData, ResourceArea_Data, MonsterPopupIcon_Data
public virtual void SetBackgroundResPath(	string		inPath)			{ m_BGResPath		= inPath;}
public virtual void SetWaypointResPath(		string		inPath)			{ m_WPResPath		= inPath;}
public virtual void SetAnimClipResPath(		string		inPath)			{ m_AnimResPath		= inPath;}
public virtual string GetAnimClipResPath(									){ return m_AnimResPath;}
public virtual void SetSystemResPath(		string		inPath)			{ m_SysResPath		= inPath;}

public virtual void SetEventIconClick(		c2DMapClickBase inHandle)	{ m_pEventIconClick = inHandle;}

public virtual void Cleanup()
{
	if(null != m_pMapMain )
	{
		m_pMapMain.ResetBackground	();
		m_pMapMain.ResetAllWaypoint	();

		Resources.UnloadUnusedAssets();
	}
}

public virtual c2DMapSet GetCurrentMap()
{
	return		m_pMapMain;
}

/// <summary>
/// The old map's resources are released before switching. On failure or ALL_MAP the manager stays
/// at ALL_MAP with index -1 and m_pMapMain null.
/// </summary>
public virtual void			SetCurrentMap(int inMapType, int inMapIndex)
{
	Cleanup();
	
	m_pMapMain			= null;
	
	m_iCurMapType		= (int)e.ALL_MAP;
	m_iCurMapIndex		= MAP_IDX_FAILED;
		
	//. 전체장면을 나타내라는 시그널은 이곳에서 처리하자!
	if( (int)e.ALL_MAP	== inMapType )	return;
	
	m_pMapMain			= m_MapGroup.GetMapFromGroup( inMapType, inMapIndex);
	if( null == m_pMapMain)			return;
	
	m_iCurMapType		= inMapType;
	m_iCurMapIndex		= inMapIndex;
}

public virtual void SetFailedCurrentMap()
{
	SetCurrentMap(	(int)(e.ALL_MAP), MAP_IDX_FAILED );
}

public virtual void SwitchMapDisplay(bool inEnabled)
{	
	// Every group's form is turned off first, so only the requested type's form can end up
	// enabled.
	DisableMapDisplay();
	
	m_bUIEnabled		= inEnabled;
	
	m_pGUICam.SetActiveRecursively( inEnabled );
	
	SwitchForm(				m_iCurMapType, inEnabled );
}

public virtual void DisableMapDisplay()
{	
	m_bUIEnabled		= false;
	
	m_pGUICam.SetActiveRecursively(		false );
		
	for(int i=(int)cMapHelper.eMapNum.GROUP_START;i<(int)cMapHelper.eMapNum.GROUP_COUNT;i++)
		SwitchForm( i,	false );
}

public virtual bool IsMapDisplaying()
{
	return		m_bUIEnabled;
}

public virtual void SwitchForm(int inMapType, bool inEnabled)
{
	int			iAction;
	if( inEnabled )	iAction	= cMapUICtrlBase.UICTRL_ENABLE;
	else			iAction	= cMapUICtrlBase.UICTRL_DISABLE;
	
	m_MapGroup.UICtrlActionBase(	inMapType, 
									(int)c2DMapSet.e.UIGROUP_UPPER, iAction, 
									null, null, false);
}

public virtual void SwitchCurrentForm(bool inEnabled)
{
	SwitchForm( m_iCurMapType, inEnabled );
}

//.-- for my curruent logics ( I just want to make it work ASAP )
public virtual void AddMapUIBase(int inMapType, int inGroup, cGUIBase inForm, bool inGlobal)
{
	m_MapGroup.AddUICtrlBase(	inMapType,	inGroup, inForm, inGlobal );
}

public virtual void AddMapUIArena(	cGUIBase inForm)
{
	AddMapUIBase(	(int)cMapHelper.eMapNum.GROUP_ARENA,
					(int)c2DMapSet.e.UIGROUP_UPPER,	inForm, false);
}

public virtual void AddMapUIWorld(	cGUIBase inForm)
{
	AddMapUIBase(	(int)cMapHelper.eMapNum.GROUP_WORLD,
					(int)c2DMapSet.e.UIGROUP_UPPER,	inForm, false);
}

public virtual void AddMapUIRegion(	cGUIBase inForm)
{
	AddMapUIBase(	(int)cMapHelper.eMapNum.GROUP_REGION,
					(int)c2DMapSet.e.UIGROUP_UPPER,	inForm, false);
}
public virtual void AddMapUIResArea(	cGUIBase inForm)
{					
	AddMapUIBase(	(int)cMapHelper.eMapNum.GROUP_RESAREA,
					(int)c2DMapSet.e.UIGROUP_UPPER,	inForm, false);
}		
public virtual void AddMapUIWorldC(	cGUIBase inForm)
{
	AddMapUIBase(	(int)cMapHelper.eMapNum.GROUP_WORLD,
					(int)c2DMapSet.e.UIGROUP_CENTER,	inForm, false);
}
public virtual void AddMapUIRegionC(	cGUIBase inForm)
{
	AddMapUIBase(	(int)cMapHelper.eMapNum.GROUP_REGION,
					(int)c2DMapSet.e.UIGROUP_CENTER,	inForm, false);
}
public virtual void AddMapUIResAreaC(	cGUIBase inForm)
{					
	AddMapUIBase(	(int)cMapHelper.eMapNum.GROUP_RESAREA,
					(int)c2DMapSet.e.UIGROUP_CENTER,	inForm, false);
}	

public virtual bool IsMapIconClickable( int inMapType )
{
	bool rtClickable		= false;
	bool UICtrlWorking;
	
	cMapUICtrlBase.cResult pResult= new cMapUICtrlBase.cResult();
	UICtrlWorking			=
	m_MapGroup.UICtrlActionBase(	inMapType,
									(int)c2DMapSet.e.UIGROUP_CENTER,
									cMapUICtrlBase.UICTRL_IS_CLICK_ALLOW,
									null,
									pResult,
									false);
	if( false == UICtrlWorking ) return rtClickable;
	// A false return from the group means no control answered, and the map is treated as not
	// clickable.
	if( false == rtClickable ) rtClickable = pResult.RtBoolean0;
	return rtClickable;
}
public virtual void Framemove(float inSkip)
{
	DrawMap( inSkip );
	
	RunIconEvent();
}

public virtual Vector2 AlignCurrentMapToWayPoint(int inSlot)
{
	Vector2 rtOffset	= new Vector2(0,0);
	if( null == m_pMapMain ) return rtOffset;

	c2DMapWaypointData	kData					= QueryCurrentMapWaypointData( inSlot );
	if( null != kData)
	{
		c2DMapWaypointGUI	kGUI		= kData.GetGUI();
		// The waypoint centre is position plus half its size, scaled to the desktop. A 40x40 icon
		// at (100,60) with scale 1 gives (120,80).
		rtOffset						= kGUI.Pos + (kGUI.Size * 0.5f);
		
		rtOffset						*= ((cGUIDesktop)(main.g_DesktopGame)).GetScaleRate();
		m_pMapMain.SetCenterPos			( rtOffset );
		m_pMapMain.SetMapOrigin			( rtOffset );
	}
	
	return rtOffset;
}

//. Called from FrameMove, please make sure updating to be called every frame
public virtual void DrawMap(float inSkip)
{
	//. Create another camera to Map's layout information is not ruined 
	if( false == m_bUIEnabled ) return;
	if( null == Camera.main )
	{
		// When the scene has no main camera, this GUI camera takes the MainCamera tag. It gives
		// the tag back as soon as another camera is main.
		m_pGUICam.SetActiveRecursively( true );
		m_pGUICam.tag	= "MainCamera";
	}
	else if( (Camera)m_pGUICam.GetComponent(typeof(Camera)) != Camera.main )												
	{
		m_pGUICam.SetActiveRecursively( false );
		m_pGUICam.tag	= string.Empty;
	}

	//. Get skip time maximum 60fps
	float fSkip			= inSkip;
	// The frame step is capped at 0.0167 s, so after a long stall the map animates at most one 60
	// fps step per frame.
	if	( fSkip <= 0.0167f ) {}
	else				fSkip	= 0.0167f;	
	
	//. No Map to paint?
	if( null == m_pMapMain ) return;
	
	//. Update variables related with current legerdemain
	if( (bool) main.g_DesktopGame ) m_pMapMain.UpdateDrawParam(	fSkip, new Vector2(cGUIDesktop.ClipRect.width, cGUIDesktop.ClipRect.height) );

	//. Paint 2d worldmap
	m_pMapMain.DrawMap( fSkip );
}

public virtual void RunIconEvent()
{
	if( false == m_bUIEnabled ) return;
	
	//. No Map to calculate?
	if( null == m_pMapMain) return;
	
	int iResult	= m_pMapMain.GetTopHitResult();
	
	//. If the QUERY doesn't hit any icon, then immediately banish this frame func
	if( c2DMapDrawInterface.FAILED_HIT == iResult ) return;
	
	//. Must be the top of the UI overlapping or
	if( null != m_pEventIconClick )
	{
		m_pEventIconClick.iArg0	= iResult;
		m_pEventIconClick.Notify();
	}
	
	// Hit results are cleared only after a hit, so one click is delivered to the handler exactly
	// once.
	m_pMapMain.ResetAllHitResult();
}

//.-- The part of base about consituting common informations
//. Very high level funcs, need the information for a freshly<->easy built the game world! 
//. NOTE ; unit access using only slot number,,,
public virtual bool UpdateCurrentMap(int inAreaID, int inBaseArea)			{	return UpdateAnyMap(	m_iCurMapType,	
																							m_iCurMapIndex,
																							inAreaID,
																							inBaseArea);}
public virtual bool UpdateAnyMap(int inMapType, int inMapIndex, 
								 int inAreaID, int inBaseArea)
{
	//. Get target group
	c2DMapSet			kMapTarget	= m_MapGroup.GetMapFromGroup( inMapType, inMapIndex);
	if( null == kMapTarget)	return		false;
	
	//. Ready for new setup ( because of Memory Cleanup)
	kMapTarget.ResetBackground();
	kMapTarget.ResetAllWaypoint	();
	//. Load Background Resources
	int				i;

	int				iResTesize			= c2DMapKOGD.QueryBackgroundResCount(		inBaseArea );
	for(i=0;i<iResTesize;i++)
	{						
		//. If the resources center unable to sweep then banish this resource
		string kName				= c2DMapKOGD.QueryBackgroundResName(		i, inBaseArea );
		// Missing or empty resource names are skipped, leaving that background index empty.
		if( c2DMapKOGD.GetFailedString() == kName || "" == kName ) continue;
		if( false == kMapTarget.LoadBackground(i, m_BGResPath + kName ) ) {}
	}

	//. Update Alignment information
	c2DMapSet.cDrawParam	kParam	= new c2DMapSet.cDrawParam();
	// The return value is ignored; if the lookup fails, kParam keeps its default-constructed
	// values.
	c2DMapKOGD.QueryDrawParam(	inBaseArea, kParam);
	kMapTarget.SetMapOrigin(				kParam.MapOrigin);
	kMapTarget.SetDrag(						kParam.bCanDrag);
	kMapTarget.AlignToCenter(				kParam.bAlignCenter);
	
	kMapTarget.SetBackTexSize(				kParam.BGTexSize);
	kMapTarget.SetIconSize(					kParam.IconSize);
	kMapTarget.SetMapPage(					kParam.MapPage);
	
	//. For track down waypoints, need to inject the resource identification
	kMapTarget.SetMapID(					inAreaID, inBaseArea);
	
	return		true;
}

//.-- Waypoint information, the information is consist of HUD we used to access
public virtual bool UpdateWaypointBaseDataToCurrentMap(	int inSlot, 
														string inGUID, 
														int	inID)
{
	return UpdateWaypointBaseDataToAnyMap(	m_iCurMapType,
											m_iCurMapIndex,
											inSlot,
											inGUID,
											inID
											);
}
public virtual bool UpdateWaypointBaseDataToAnyMap(	int inMapType, 
													int inMapIndex,
													int inSlot,
													string inGUID,
													int inID)
{
	//. Get target group
	c2DMapSet			kMapTarget	= m_MapGroup.GetMapFromGroup( inMapType, inMapIndex);
	if( null == kMapTarget)	return		false;
	if(!kMapTarget.CheckWaypointListIndex(	inSlot	))	return		false;
	
	//. Ready for new setup
	//.+ Remove previous icon
	kMapTarget.ClearWaypointIconAll(		inSlot);
	
	//.+ Load the icon from unity
	string		sIDKey		= c2DMapKOGD.QueryWaypointResName(		inID);
	string		sIDKey_On	= string.Empty;
	
	//.+ There is no 'mark-on icon' in the database, derive it from the base icon id
	if( c2DMapKOGD.GetFailedString() != sIDKey )
	{
		long longID;
		if( long.TryParse(sIDKey, out longID) )
		{//. Those kind of string 'NULL' results are fail.
			// The highlighted icon's resource ID is the base ID + 200, for example "1050" gives
			// "1250". A non-numeric name leaves the highlight path as the bare resource folder.
			longID	+= 200;
			sIDKey_On= longID.ToString();
		}
	}
	
	kMapTarget.LoadWaypointIcon	(	inSlot, 
									(int)e.ICON_FIRST, 
									m_WPResPath + sIDKey,
									m_WPResPath + sIDKey_On
								);
	
	//.+ Extracting the information from database
	int				iBaseArea	= kMapTarget.GetMapBaseArea();			// To find informations
	c2DMapWaypointData	kDataTarget	= kMapTarget.GetWaypoint(    inSlot );
	c2DMapWaypointProp	kProp		= kDataTarget.GetProp();
	kProp.GUID						= inGUID;
	kProp.iObjID					= inID;
	
	c2DMapWaypointGUI	kGUI		= kDataTarget.GetGUI();
	Texture2D			pTex		= kDataTarget.GetTexture( (int)e.ICON_FIRST );
	kGUI.Reset();
	kGUI.Pos						= c2DMapKOGD.QueryWaypointPosition( iBaseArea, inSlot );
	// The icon size comes from the loaded texture; if the texture failed to load, the size is
	// zero.
	kGUI.Size.x						= (null != pTex) ? pTex.width : 0;
	kGUI.Size.y						= (null != pTex) ? pTex.height : 0;
	
	return true;
}

public virtual bool UpdateWaypointExDataToCurrentMap(	int inSlot,
														c2DMapWaypointExPropBase inData)
{
	// This returns the update result.
	return UpdateWaypointExDataToAnyMap(	m_iCurMapType, m_iCurMapIndex, inSlot, inData	);
}
public virtual bool UpdateWaypointExDataToAnyMap(	int inMapType,
													int inMapIndex,
													int inSlot,
													c2DMapWaypointExPropBase inData)
{
	//. Get target group
	c2DMapSet			kMapTarget	= m_MapGroup.GetMapFromGroup( inMapType, inMapIndex);
	if( null == kMapTarget)	return		false;
	
	//.- Waypoint Data, access
	c2DMapWaypointData	kTarget		= kMapTarget.GetWaypoint( inSlot );
	if( null == kTarget)			return		false;
	
	//.- Extension Data, access
	c2DMapWaypointExPropBase kExTarget= kTarget.GetExProp();
	//.- Extension Data, update
	kExTarget.CopyFrom( inData );
	
	return true;
}
#region ; Meta interface

public virtual c2DMapSet GetUsingMap( int inMapType, int inMapIndex	)
{
	return ( null == m_MapGroup ) ? null : m_MapGroup.GetMapFromGroup( inMapType, inMapIndex );
}

public virtual c2DMapWaypointData QueryCurrentMapWaypointData( int inSlot)
{
	if( null == m_pMapMain ) return null;

	return m_pMapMain.GetWaypoint(	inSlot );
}

public virtual string QueryWaypointGUID( object inSlot )
{
	return QueryCurrentMapWaypointGUID( (int)inSlot );
}

public virtual string QueryCurrentMapWaypointGUID( int inSlot )
{
	if( null == m_pMapMain ) return string.Empty;

	c2DMapWaypointData	kData;
	kData				= m_pMapMain.GetWaypoint( inSlot );
	return				(null != kData) ? kData.GetProp().GUID : string.Empty;
}

//. Waypoint App for handling
public virtual c2DMapWaypointProp QueryCurrentMapWaypointProp( int inSlot )
{
	c2DMapWaypointProp rtProp= null;
	if( null == m_pMapMain ) return rtProp;

	c2DMapWaypointData	kData;
	kData				= m_pMapMain.GetWaypoint( inSlot );
	if( null == kData ) return rtProp;

	// Returns a copy, so editing the result does not change the stored waypoint.
	rtProp				= new c2DMapWaypointProp();
	rtProp.CopyFrom(	kData.GetProp() );
	return rtProp;
}

//. Waypoint App for handling
public virtual c2DMapWaypointExPropBase QueryCurrentMapWaypointExProp( int inSlot )
{
	c2DMapWaypointExPropBase rtProp= null;
	if( null == m_pMapMain ) return rtProp;

	c2DMapWaypointData	kData;
	kData				= m_pMapMain.GetWaypoint( inSlot );
	if( null == kData ) return rtProp;

	int iType			= kData.GetWaypointType();
	// The copy is built by the factory for the waypoint's type, so it matches the stored
	// extension's type.
	rtProp				= c2DMapWaypointData.CreateExPropByFactory( iType );
	if( null == rtProp ) return rtProp;

	rtProp.CopyFrom(	kData.GetExProp() );
	return rtProp;
}

#endregion

};
