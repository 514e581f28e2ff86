/*
 * Models a 2D map as one background entry plus a fixed array of waypoint entries, and drives their
 * drawing each frame. Each entry (c2DMapWaypointData) holds icon slots that load textures through
 * the resource manager's callback, hover textures, screen position with animation handles, a
 * property object, and an extended property object. The extended property type is picked by a
 * static factory from the waypoint type. c2DMapSet gives every entry its own map type and takes
 * its draw and control handles from two more static factories; when no factory is registered,
 * plain base objects are used. UpdateDrawParam pushes sizes, drag offset and zoom into the draw
 * handle and the animation manager, and DrawMap then calls the draw handle's Draw.
 */
using System;
using System.Text;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

/// <summary>
/// Extended waypoint data: fixed-size int, float and string slot arrays sized once at construction,
/// plus optional GUI pieces (name label, flag panel, bonus panel and label) built on demand.
/// Subclasses set the slot counts through their enums.
/// </summary>
[Serializable]
public class c2DMapWaypointExPropBase
{
	/// <summary>
	/// Each array stays null when its size is zero or negative, so the setters must go through the
	/// Check*Index guards.
	/// </summary>
	private int[] m_pIntList;
	private float[] m_pFloatList;
	private string[] m_pStringList;
	/// <summary>
	/// The sizes are kept apart from the arrays because an array may be null, and the bounds checks
	/// compare against these values rather than Length.
	/// </summary>
	private int m_iISize;
	private int m_iFSize;
	private int m_iSSize;
		//Labels Visual Setting
	public cGUILabel m_labName;
	public Texture2D m_pTexture;
		//Panels Setting
	public cGUIPanel m_PanelFlag;
	public cGUIRegionFlag m_RegionFlag;
	public bool m_bShowCastle = true;
		//Panels Setting for Property Display
	public cGUIPanel m_PanelPlus;
	public cGUILabel m_labPlus;
	
		
	/// <summary>
	/// Non-positive sizes leave the matching array null; for example (0,0,0) gives an object with
	/// no slots, whose setters all do nothing.
	/// </summary>
	public c2DMapWaypointExPropBase(int inISize, int inFSize, int inSSize)
	{
		m_iISize = inISize;
		m_iFSize = inFSize;
		m_iSSize = inSSize;
		m_pIntList = ((m_iISize <=0) ? null : new int[m_iISize]);
		m_pFloatList = ((m_iFSize <=0) ? null : new float[m_iFSize]);
		m_pStringList = ((m_iSSize <=0) ? null : new string[m_iSSize]);
		m_labName = null;
		m_PanelFlag = null;
		m_PanelPlus = null;
		m_labPlus = null;
		m_pTexture = null;
	}
	
	/// <summary>
	/// True only for 0 &lt;= i &lt; m_iISize, so with a size of 0 every index fails and SetInt
	/// never touches the null array.
	/// </summary>
	public virtual bool CheckIIndex(int i)
	{
		bool _ret_ = false;
		if(i >= 0)
		{
			if(i < m_iISize)
			{
				_ret_ = true;
			}
		}
		return _ret_;
	}
	
	public virtual bool CheckFIndex(int i)
	{
		bool _ret_ = false;
		if(i >= 0)
		{
			if(i < m_iFSize)
			{
				_ret_ = true;
			}
		}
		return _ret_;
	}
	
	public virtual bool CheckSIndex(int i)
	{
		bool _ret_ = false;
		if(i >= 0)
		{
			if(i < m_iSSize)
			{
				_ret_ = true;
			}
		}
		return _ret_;
	}
	
	public virtual void SetInt(int i, int inData)
	{
		if(CheckIIndex(i))
			m_pIntList[i] = inData;
	}
	
	public virtual void SetFloat(int i, float inData)
	{
		if(CheckFIndex(i))
			m_pFloatList[i] = inData;
	}
	
	public virtual void SetString(int i, string inData)
	{
		if(CheckSIndex(i))
			m_pStringList[i] = inData;
	}
	
	/// <summary>
	/// Reads directly without the range check that SetInt uses, so callers must pass an index below
	/// the int slot count.
	/// </summary>
	public virtual int GetInt(int i)
	{
		return m_pIntList[i];
	}
	
	public virtual float GetFloat(int i)
	{
		return m_pFloatList[i];
	}
	
	public virtual string GetString(int i)
	{
		return m_pStringList[i];
	}
	
	/// <summary>
	/// The base type has no slots to copy; subclasses override this to copy their own slots.
	/// </summary>
	public virtual void CopyFrom(c2DMapWaypointExPropBase inData)
	{
	}
	
	/// <summary>
	/// The texture is cleared only when a name label exists, and that label releases its font
	/// texture before it is dropped. The other GUI fields are just set to null.
	/// </summary>
	public virtual void Reset()
	{
		if(m_labName != null){
			m_pTexture = null;
			m_labName.ReleaseFontTexture();
			m_labName = null;
		}
		if(m_PanelFlag != null)
			m_PanelFlag = null;
		if(m_RegionFlag  != null)
			m_RegionFlag = null;
		if(m_PanelPlus != null)
			m_PanelPlus = null;
		if(m_labPlus != null)
			m_labPlus = null;
	}
	
	/// <summary>
	/// A positive value builds a 50x50 icon panel and a 192x26 label captioned with the value and a
	/// percent sign, e.g. 15 gives "15%". Each positive call replaces the previous pair, and zero
	/// or a negative value drops both.
	/// </summary>
	public virtual void SetBouns(int iValue)
	{
		if(iValue > 0){
			m_PanelPlus = new cGUIPanel();
			m_PanelPlus.m_GUIStyle = new GUIStyle();
			m_PanelPlus.m_Rect.width = 50;
			m_PanelPlus.m_Rect.height = 50;
			m_PanelPlus.SetIcon("Assets/Resources/Interface/Texture/Add023");
			m_labPlus = new cGUILabel();
			m_labPlus.m_GUIStyle = new GUIStyle();
			m_labPlus.m_GUIStyle.fontSize = 24;
			m_labPlus.m_Rect.width = 192;
			m_labPlus.m_Rect.height = 26;
			m_labPlus.SetCaption( (iValue.ToString() + "%"));
			m_labPlus.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
			m_labPlus.m_iShadowMode = 2;
		} else {
			if(m_PanelPlus != null)
				m_PanelPlus = null;
			if(m_labPlus != null)
				m_labPlus = null;
		}
	}
	
	/// <summary>
	/// Chooses the text color from iStatus by checking upper bounds in ascending order, and the
	/// first bound that holds wins: 105 fails &lt;=70 and &lt;=100 and then matches &lt;=110. Some
	/// adjacent bands share a color key. Above 99999 no branch matches and the new GUIStyle's
	/// default color stays.
	/// </summary>
	public virtual void CreateLabel(string inStr, int iStatus)
	{
		m_labName = new cGUILabel();
		m_labName.m_GUIStyle = new GUIStyle();
		m_labName.m_GUIStyle.fontSize = 24;
		m_labName.m_Rect.width = 192;
		m_labName.m_Rect.height = 26;
		if(iStatus <= 70)
			m_labName.m_GUIStyle.normal.textColor = cGUIDesktop.g_GUIColor["90701003"];
		else if(iStatus <= 100)
			m_labName.m_GUIStyle.normal.textColor = cGUIDesktop.g_GUIColor["90701001"];
		else if(iStatus <= 110)
			m_labName.m_GUIStyle.normal.textColor = cGUIDesktop.g_GUIColor["90701001"];
		else if(iStatus <= 120)
			m_labName.m_GUIStyle.normal.textColor = cGUIDesktop.g_GUIColor["90701011"];
		else if(iStatus <= 135)
			m_labName.m_GUIStyle.normal.textColor = cGUIDesktop.g_GUIColor["90701011"];
		else if(iStatus <= 150)
			m_labName.m_GUIStyle.normal.textColor = cGUIDesktop.g_GUIColor["90701012"];
		else if(iStatus <= 170)
			m_labName.m_GUIStyle.normal.textColor = cGUIDesktop.g_GUIColor["90701007"];
		else if(iStatus <= 200)
			m_labName.m_GUIStyle.normal.textColor = cGUIDesktop.g_GUIColor["90701005"];
		else if(iStatus <= 99999)
			m_labName.m_GUIStyle.normal.textColor = cGUIDesktop.g_GUIColor["90701032"];
		
		m_labName.SetCaption(inStr);
	}
	
	/// <summary>
	/// Flags below 1 return at once and leave any existing panel and region flag as they are.
	/// Otherwise a 40x40 panel is built, wrapped in a region flag, and given the flag value.
	/// </summary>
	public virtual void CreatePanelFlag(int iFlag)
	{
		if(iFlag < 1) return;
		
		m_PanelFlag = new cGUIPanel();
		m_PanelFlag.m_GUIStyle = new GUIStyle();
		m_PanelFlag.m_Rect.width = 40;
		m_PanelFlag.m_Rect.height = 40;
		m_RegionFlag = new cGUIRegionFlag(m_PanelFlag);
		m_RegionFlag.StoCFlag(iFlag);
	}
	
	/// <summary>
	/// Requires CreateLabel to have run first, since m_labName is null until then and after Reset.
	/// </summary>
	public virtual void SetLabelCaption(string inStr)
	{
		m_labName.SetCaption(inStr);
	}
	
	public virtual void SetLabelColor(Color inC)
	{
		m_labName.m_GUIStyle.normal.textColor = inC;
	}
	
	public virtual Texture2D GetLabelTexture(){
		return m_pTexture;
	}
}

/// <summary>
/// Extended data with a single int slot and no float or string slots.
/// </summary>
[Serializable]
public class c2DMapWaypointExPropArena : c2DMapWaypointExPropBase
{
	
	/// <summary>
	/// The three lists share one enum, so FLOAT_COUNT and STR_COUNT restart at 0, and INT_COUNT
	/// follows INT_RAIDSTATE and equals 1.
	/// </summary>
	public enum e
	{
		INT_RAIDSTATE = 0,
		
		INT_COUNT		,
		
		FLOAT_COUNT = 0,
		
		STR_COUNT = 0,
	};
	public c2DMapWaypointExPropArena() : base( (int)e.INT_COUNT, (int)e.FLOAT_COUNT, (int)e.STR_COUNT){}
	

	
	/// <summary>
	/// Copies only the int slots and leaves the GUI fields alone. If the input is not an arena, it
	/// logs the failed cast and leaves this object unchanged.
	/// </summary>
	public override void CopyFrom(c2DMapWaypointExPropBase inData)
	{	
		c2DMapWaypointExPropArena castData = inData as c2DMapWaypointExPropArena;	//Cast Object
		if(null == castData)
			cMapDebugMsg.Log("Dynamic-Cast failed: c2DMapWaypointExPropArena.CopyFrom()");
		else 
		{
			int i;
			for(i=0; i<((int)e.INT_COUNT);i++)
				base.SetInt(i, castData.GetInt(i));
		}
	}
}

/// <summary>
/// Extended data with eight int slots and two string slots, which all start at the FAILED_* values
/// so that unset entries can be told apart.
/// </summary>
[Serializable]
public class c2DMapWaypointExPropCastle : c2DMapWaypointExPropBase
{
	/// <summary>
	/// Placeholder values the constructor writes into every slot.
	/// </summary>
	public static int FAILED_INT_VALUE = -1;
	public static string FAILED_STR_VALUE = "FailedStringValue";
	
	/// <summary>
	/// INT_TYPE to INT_FLAG take indexes 0 to 7, so INT_COUNT is 8. STR_OWNER and STR_ALLIANCE are
	/// 0 and 1, so STR_COUNT is 2.
	/// </summary>
	public enum e
	{
		INT_TYPE = 0,
		INT_KINGDOM	,
		INT_STATE	,
		INT_PROTECT	,
		INT_ANI0	,
		INT_ANI1	,
		INT_ANI2	,
		INT_FLAG	,
		INT_COUNT		,
		
		FLOAT_COUNT = 0,
		
		STR_OWNER = 0,
		STR_ALLIANCE,
		STR_COUNT,
	};
	/// <summary>
	/// Runs after the base constructor has allocated the arrays, so the SetInt and SetString calls
	/// here land in real slots.
	/// </summary>
	public c2DMapWaypointExPropCastle() : base( (int)e.INT_COUNT, (int)e.FLOAT_COUNT, (int)e.STR_COUNT){
		int i;
		for(i=0; i<((int)e.INT_COUNT);i++)
			base.SetInt(i, FAILED_INT_VALUE);
		for(i=0; i<((int)e.STR_COUNT);i++)
			base.SetString(i, FAILED_STR_VALUE);
	}

	
	/// <summary>
	/// Copies all int and string slots plus the GUI fields and m_bShowCastle. If the input is not a
	/// castle, it logs the failed cast and leaves this object unchanged.
	/// </summary>
	public override void CopyFrom(c2DMapWaypointExPropBase inData)
	{	
		c2DMapWaypointExPropCastle castData = inData as c2DMapWaypointExPropCastle;	//Cast Object
		if(null == castData)
			cMapDebugMsg.Log("Dynamic-Cast failed: c2DMapWaypointExPropCastle.CopyFrom()");
		else {
			int i;
			for(i=0; i<((int)e.INT_COUNT);i++)
				base.SetInt(i, castData.GetInt(i));
			
			for(i=0; i<((int)e.STR_COUNT);i++)
				base.SetString(i, castData.GetString(i));
			
			// The name label goes through Clone, while the flag panel, region flag and plus panel
			// and label below are assigned as references, so both objects then refer to the same
			// instances.
			if(inData.m_labName != null)
				m_labName = inData.m_labName.Clone() as cGUILabel;
			else
				m_labName = null;
			if(inData.m_PanelFlag != null)
				m_PanelFlag = inData.m_PanelFlag;
			else
				m_PanelFlag = null;
			if(inData.m_RegionFlag != null)
				m_RegionFlag = inData.m_RegionFlag;
			else
				m_RegionFlag = null;
			if(inData.m_PanelPlus != null)
				m_PanelPlus = inData.m_PanelPlus;
			else
				m_PanelPlus = null;
			if(inData.m_labPlus!=null)
				m_labPlus = inData.m_labPlus;
			else
				m_labPlus = null;
			m_bShowCastle = inData.m_bShowCastle;
		}
	}
}

//NOTE: When adding new factory method, please config the .Create() method to create Derived-ExProp.
[Serializable]
public class c2DMapWaypointExPropFactoryBase
{
	public c2DMapWaypointExPropFactoryBase(){}
	/// <summary>
	/// Types 1, 2 and 4 give castle data and type 5 gives arena data. Any other value, such as 0 or
	/// 3, gives a base object with no slots.
	/// </summary>
	public virtual c2DMapWaypointExPropBase Create(int inType)
	{
		switch(inType)
		{
		case 1:
			return new c2DMapWaypointExPropCastle();
	    case 2:
	        return new c2DMapWaypointExPropCastle();
	    case 4:
	        return new c2DMapWaypointExPropCastle();
		case 5:
	        return new c2DMapWaypointExPropArena();
		}
		return new c2DMapWaypointExPropBase(0,0,0);
	}
	
}


/// <summary>
/// Screen rectangle of a waypoint plus one animation-manager handle for each animation type, where
/// -1 means that no animation is running.
/// </summary>
[Serializable]
public class c2DMapWaypointGUI
{
	public Vector2 Pos;
	public Vector2 Size;
	public int[] AnimTable;		//eAnimType-index based array[5],include a Anim-handle for each eAnimType
	public c2DMapWaypointGUI()
	{
		// Handles must be -1 before Reset runs, because Reset reads them to decide which tasks to
		// stop.
		AnimTable = new int[5]; 
		for(int i=0;i<5;i++)
			AnimTable[i] = -1;
		Reset();
	}
	
	/// <summary>
	/// Moves the waypoint to (-200,-200) with zero size, then stops each live animation and marks
	/// its slot -1. When no animation manager exists, the handles are kept unchanged.
	/// </summary>
	public virtual void Reset()
	{
		Pos = new Vector2(((-200)), ((-200)));
		Size = new Vector2(0, 0);

		if(null != main.g_MapAnimManager)
		{
			for(int i=0;i<5;i++)
			{
				int handle = AnimTable[i];
				if(-1 != handle)
				{
					main.g_MapAnimManager.StopPlayTask( handle );
					AnimTable[i] = -1;
				}
			}
		}
	}
	
	/// <summary>
	/// The enum value is used as an array index and must be 0 to 4. Any running task of that type
	/// is stopped before a new one is started, so each type keeps at most one handle.
	/// </summary>
	public virtual void StartAnim(cMapConstant.eAnimType inType)
	{
		if(null != main.g_MapAnimManager)
		{
			int handle = AnimTable[(int)inType];
			if(-1 != handle)
				main.g_MapAnimManager.StopPlayTask( handle );
			
			AnimTable[(int)inType] = main.g_MapAnimManager.StartAnimation( (int)inType, new Vector2(0,0), 1);
		}
	}
	
	/// <summary>
	/// Does nothing when no task of that type is running or when no animation manager exists.
	/// </summary>
	public virtual void StopAnim(cMapConstant.eAnimType inAnimType)
	{
		if(null != main.g_MapAnimManager)
		{
			int handle = AnimTable[(int)inAnimType];
			if(-1 != handle) {
				main.g_MapAnimManager.StopPlayTask( handle );
				AnimTable[(int)inAnimType] = -1;
			}
		}
	}
	
}

/// <summary>
/// Holds a texture that is filled in by the resource manager's LoadIcon callback. GetTexture
/// returns null until OnTextureEnd has run.
/// </summary>
[Serializable]
public class cMapTexture
{
	private Texture2D m_Texture;
	
	public cMapTexture()
	{
		
	}
	
	public virtual void SetTexture(string szIcon)	//SetDisplayTexture
	{
		if(szIcon == null)
			m_Texture = null;
		else
			main.g_ResourcesMgr.LoadIcon( ("Assets/Resources/" + szIcon), OnTextureEnd);
	}
	
	public virtual void OnTextureEnd(object obj)
	{
		// The cast yields null when the loaded object is not a Texture2D, which leaves the slot
		// empty.
		m_Texture = obj as Texture2D;
	}
	
	public virtual Texture2D GetTexture()
	{
		return m_Texture;
	}
	
	public virtual void Clear()
	{
		m_Texture = null;
	}
}

[Serializable]
public class c2DMapWaypointData
{
	
	/// <summary>
	/// Parallel arrays of m_iListSize entries, with index i of each belonging to the same icon
	/// slot.
	/// </summary>
	private cMapTexture[] m_ppIconList;
	private Texture2D[] m_ppHoverList;

	private int m_iListSize;
	
	private c2DMapWaypointGUI m_GUIData;
	private c2DMapWaypointProp m_Prop;
	private c2DMapWaypointExPropBase m_ExProp;
	private int m_iWPType;
	private int m_iAnimMode;

	/// <summary>
	/// Shared by every instance and read only in the constructor, so it must be registered before
	/// entries are built for them to get typed extended data.
	/// </summary>
	[NonSerialized] private static c2DMapWaypointExPropFactoryBase ms_ExpFactory = null;
	
	public enum e
	{
		IDX_REGULAR_TEXTURE	= 0,
		
		DISP_ANIM_NONE		= 0,
		DISP_ANIM_OVERLAY	= 2,
		DISP_ANIM_BACK		= 3,
		/// <summary>
		/// DISP_ANIM_DEFAULT equals 3, the same value as DISP_ANIM_BACK.
		/// </summary>
		DISP_ANIM_DEFAULT	= DISP_ANIM_BACK,
			
	};
	public c2DMapWaypointData(int inType, int inSize)
	{
		// A non-positive size becomes 1, so slot 0 (IDX_REGULAR_TEXTURE), which GetRegularTexture
		// reads, always exists.
		m_iListSize = ((inSize <= 0 ) ? 1 : inSize);
		
		m_ppIconList = new cMapTexture[m_iListSize];
		for(int i=0; i<m_iListSize; i++)
			m_ppIconList[i] = new cMapTexture();
		m_ppHoverList = new Texture2D[m_iListSize];
		for(int i=0; i<m_iListSize; i++)
			m_ppHoverList[i] = null;
		
		m_GUIData = new c2DMapWaypointGUI();
		m_Prop = new c2DMapWaypointProp();
		
		
		// Without a factory the entry gets a base object with no slots, whatever inType is.
		if(null != ms_ExpFactory)
			m_ExProp = ms_ExpFactory.Create(inType);
		else
			m_ExProp = new c2DMapWaypointExPropBase(0,0,0);
		m_iWPType = inType;
		m_iAnimMode = 0;
	}
	
	public static void SetExPropFactory( c2DMapWaypointExPropFactoryBase inObject)
	{
		ms_ExpFactory = inObject;
	}
	
	/// <summary>
	/// Unlike the constructor, this returns null instead of a base object when no factory is
	/// registered.
	/// </summary>
	public static c2DMapWaypointExPropBase CreateExPropByFactory(int inType)
	{
		return (null != ms_ExpFactory) ? ms_ExpFactory.Create(inType) : null;
	}
	
	public virtual bool CheckListIndex(int i)
	{
		bool _ret_ = false;
		if(i >= 0)
		{
			if(i < m_iListSize)
			{
				_ret_ = true;
			}
		}
		return _ret_;
	}
	
	public virtual int GetWaypointType()
	{
		return m_iWPType;
	}
	
	//***** Default Animation Settings *****//
	public virtual void SetAnimMode(int inMode)
	{
		m_iAnimMode = inMode;
	}
	
	public virtual int GetAnimMode()
	{
		return m_iAnimMode;
	}
	
	public virtual void EnableDefaultAnimMode()
	{
		SetAnimMode( (int)e.DISP_ANIM_DEFAULT );
	}
	
	public virtual void DisableAnimMode()
	{
		SetAnimMode( (int)e.DISP_ANIM_NONE );
	}
	
	//***** Property-Get *****//
	
	public virtual c2DMapWaypointProp GetProp()
	{
		return m_Prop;
	}
	
	public virtual c2DMapWaypointGUI GetGUI()
	{
		return m_GUIData;
	}
	
	public virtual c2DMapWaypointExPropBase GetExProp()
	{
		return m_ExProp;
	}
	
	public virtual int GetListSize()
	{
		return m_iListSize;
	}
	
	
	//***** Reset WP *****//
	
	public virtual void ResetWaypoint()
	{
		for(int i=0; i<m_ppIconList.Length; i++)
			m_ppIconList[i] = null;
		for(int i=0; i<m_ppHoverList.Length; i++)
			m_ppHoverList[i] = null;
		
		m_GUIData.Reset();
		m_Prop.Reset();
		m_ExProp.Reset();
	}
	
	//***** Draw-related functions *****//
	
	public virtual void SetTexture(int i, string szPath)
	{
		if(false == CheckListIndex(i))
			return;
		if(null==m_ppIconList[i])
			m_ppIconList[i] = new cMapTexture();
		(m_ppIconList[i] as cMapTexture).SetTexture(szPath);
	}
	
	public virtual void SetHover(int i, Texture2D inTex)
	{
		if(false == CheckListIndex(i))
			return;
		
		m_ppHoverList[i] = inTex;
	}
	
	public virtual Texture2D GetTexture(int i)
	{
		if(!(CheckListIndex(i)))
			return null;
		
		return ((null==m_ppIconList[i])?null:((m_ppIconList[i] as cMapTexture).GetTexture()));
	}
	
	/// <summary>
	/// Keeps the wrapper and drops only its texture, unlike ResetWaypoint.
	/// </summary>
	public virtual void ClearTexture(int i)
	{
		if(false == CheckListIndex(i))
			return;
		
		if(null != m_ppIconList[i])
			(m_ppIconList[i] as cMapTexture).Clear();
	}
	
	public virtual Texture2D GetHover(int i)
	{
		if(false == CheckListIndex(i))
			return null;
		return m_ppHoverList[i];
	}
	
	/// <summary>
	/// Reads slot 0 without an index check, which relies on every entry having at least one slot.
	/// </summary>
	public virtual Texture2D GetRegularTexture()
	{
		return ((null != m_ppIconList[(int)e.IDX_REGULAR_TEXTURE]) ? ((m_ppIconList[(int)e.IDX_REGULAR_TEXTURE] as cMapTexture).GetTexture()) : null );
	}
	
	public virtual Texture2D GetRegularHover()
	{
		return m_ppHoverList[(int)e.IDX_REGULAR_TEXTURE];
	}
	
}

[Serializable]
public class c2DMapSet
{
	private c2DMapWaypointData m_pBackground;
	private c2DMapWaypointData[] m_ppPointList;
	private int m_iPointCount;
	private int m_iMapType;
	
	/// <summary>
	/// Values that UpdateDrawParam pushes into the draw handle each time it runs.
	/// </summary>
	private c2DMapSet.cDrawParam m_DrawParam;
	private int m_iMapAreaID;
	private int m_iMapBaseArea;

	public c2DMapDrawInterface m_pDrawHandle;
	public c2DMapControlInterface m_pControlHandle;
	
	/// <summary>
	/// Read only by the constructor, so they must be registered before a map set is built.
	/// </summary>
	[NonSerialized] private static c2DMapDrawHandleFactoryBase ms_pDrawHandleFactory = null;
	[NonSerialized] private static c2DMapControlHandleFactoryBase ms_pControlHandleFactory = null;
	
	[Serializable]
	public class cDrawParam
	{
		public Vector2 MapOrigin;
		public Vector2 BGTexSize;
		public Vector2 IconSize;
		public Vector2 MapPage;
		public bool bCanDrag;
		public bool bAlignCenter;
		public bool bZooming;
		
		public cDrawParam()
		{
			MapOrigin = new Vector2(0,0);
			BGTexSize = new Vector2(0,0);
			IconSize = new Vector2(0,0);
			MapPage = new Vector2(0,0);
			bCanDrag = false;
			bAlignCenter = false;
			bZooming = false;
		}
	}
	
	/// <summary>
	/// Defaults for the draw parameters. The FAILED_* values are what the area ID and base area
	/// hold until SetMapID is called.
	/// </summary>
	public enum e
	{
		MAPPAGE_W = 1,
		MAPPAGE_H = 1,
		BGSIZE_W = 1024,
		BGSIZE_H = 1024,
		ICONSIZE_W = 192,
		ICONSIZE_H = 192,
		FAILED_AREAID = 0,
		FAILED_BASEAREA = 0,
		UIGROUP_UPPER = 0,
		UIGROUP_CENTER = 1,
	};
	
	/// <summary>
	/// A non-positive point count becomes 1. The background and every waypoint are given inMapType
	/// as their waypoint type, so with a factory registered, map type 5 gives each waypoint arena
	/// data.
	/// </summary>
	public c2DMapSet( int inMapType, int inPointCount, int inBGIconListSize, int inWPIconListSize)
	{
		m_iMapType = inMapType;
		m_pBackground = new c2DMapWaypointData( inMapType , inBGIconListSize );
		m_iPointCount = ((inPointCount <= 0) ? 1 : inPointCount);
		m_ppPointList = new c2DMapWaypointData[m_iPointCount];
		
		for(int i=0; i<m_iPointCount; i++)
			m_ppPointList[i] = new c2DMapWaypointData( inMapType, inWPIconListSize );
		
		m_DrawParam = new c2DMapSet.cDrawParam();
		m_DrawParam.BGTexSize = new Vector2((float)((int)e.BGSIZE_W), ((float)((int)e.BGSIZE_H)));
		m_DrawParam.IconSize = new Vector2((float)((int)e.ICONSIZE_W), ((float)((int)e.ICONSIZE_H)));
		m_DrawParam.MapPage = new Vector2((float)((int)e.MAPPAGE_W), ((float)((int)e.MAPPAGE_H)));
		m_iMapAreaID = ((int)e.FAILED_AREAID);
		m_iMapBaseArea = ((int)e.FAILED_BASEAREA);
		
		if(null != ms_pDrawHandleFactory)
			m_pDrawHandle = ms_pDrawHandleFactory.Create( inMapType, this );
		else
			m_pDrawHandle = new c2DMapDrawInterface();
		
		if(null != ms_pControlHandleFactory)
			m_pControlHandle = ms_pControlHandleFactory.Create( inMapType );
		else
			m_pControlHandle = new c2DMapControlInterface();
		
	}
	
	public static void SetDrawHandleFactory( c2DMapDrawHandleFactoryBase inFactory)
	{
		ms_pDrawHandleFactory = inFactory;
	}
	
	public static void SetControlHandleFactory( c2DMapControlHandleFactoryBase inFactory)
	{
		ms_pControlHandleFactory = inFactory;
	}
	
	public virtual bool CheckWaypointListIndex(int i)
	{
		bool _ret_ = false;
		if(i >= 0)
		{
			if(i < m_iPointCount)
			{
				_ret_ = true;
			}
		}
		return _ret_;
	}
	
	public virtual int GetWaypointCount()
	{
		return m_iPointCount;
	}
	
//***** Draw-related function *****//
	
	public virtual void SetMapOrigin(Vector2 inPos)
	{
		// The origin is scaled by the desktop scale rate and stored, and the draw handle gets its
		// negation. For example, (100,50) at scale 2 stores (200,100) and sets a start position of
		// (-200,-100).
		inPos *= ((cGUIDesktop)(main.g_DesktopGame)).GetScaleRate();
		m_DrawParam.MapOrigin = inPos;
		if(null!=m_pDrawHandle)
			m_pDrawHandle.SetStartPos(((-inPos)));
	}
	
	public virtual void SetCenterPos(Vector2 inPos)
	{
		// Unlike SetMapOrigin, the position is stored and passed on without scaling or negation.
		m_DrawParam.MapOrigin = inPos;
		if(null!=m_pDrawHandle)
			m_pDrawHandle.SetCenterPos(inPos);
	}
	
	public virtual void SetBackTexSize(Vector2 inSize)
	{
		m_DrawParam.BGTexSize = inSize;
	}
	
	public virtual void SetIconSize(Vector2 inSize)
	{
		m_DrawParam.IconSize = inSize;
	}
	
	public virtual void SetMapPage(Vector2 inPage)
	{
		m_DrawParam.MapPage = inPage;
	}
	
	public virtual void SetDrag(bool inEnabled)
	{
		m_DrawParam.bCanDrag = inEnabled;
	}
	
	public virtual void AlignToCenter(bool inEnabled)
	{
		m_DrawParam.bAlignCenter = inEnabled;
	}
	
	public virtual c2DMapSet.cDrawParam GetDrawParam()
	{
		return m_DrawParam;
	}

//***** Property setter/getter *****//
	
	public virtual void SetMapID(int inServerAreaID, int inServerBaseArea)
	{
		m_iMapAreaID = inServerAreaID;
		m_iMapBaseArea = inServerBaseArea;
	}
	
	public virtual int GetMapAreaID()
	{
		return m_iMapAreaID;
	}
	
	public virtual int GetMapBaseArea()
	{
		return m_iMapBaseArea;
	}
	
	public virtual int GetMapType()
	{
		return m_iMapType;
	}
	
//***** Public manage-related functions *****//
	
	public virtual bool LoadBackground(int inBGIndex, string inName)
	{
		if(false == m_pBackground.CheckListIndex(inBGIndex))
			return false;
		
		ClearBackground(inBGIndex);
		
		m_pBackground.SetTexture(inBGIndex, inName);
		return true;
	}
	
	public virtual void ClearBackground(int inIconIndex)
	{
		m_pBackground.ClearTexture( inIconIndex );
		// After the slot lets go of its texture, Unity's UnloadUnusedAssets frees assets that
		// nothing references any more.
		Resources.UnloadUnusedAssets();
	}
	
	public virtual c2DMapWaypointData GetBackground()
	{
		return m_pBackground;
	}


	/// <summary>
	/// Both indexes are validated first. Names containing "c2DMapKOGD" skip the icon load, but the
	/// hover texture is still loaded. The method returns false when the hover is not found, even
	/// though the icon load has already been requested.
	/// </summary>
	public virtual bool LoadWaypointIcon(int inPointIndex, int inIconIndex, string inName, string inhover)
	{
		if(!CheckWaypointListIndex(inPointIndex))
			return false;
		if( !m_ppPointList[inPointIndex].CheckListIndex( inIconIndex ) )
			return false;
		
		ClearWaypointIconOne( inPointIndex, inIconIndex );
		
		if(inName.IndexOf("c2DMapKOGD")==-1)
			m_ppPointList[inPointIndex].SetTexture( inIconIndex, inName );
		
		Texture2D _hover = (Texture2D)Resources.Load(inhover, typeof(Texture2D)) as Texture2D;
		if( null == _hover)
			return false;
		
		m_ppPointList[inPointIndex].SetHover(inIconIndex, _hover);
		
		return true;
	}
	
	/// <summary>
	/// Clears the slot only when it currently holds a loaded texture, by passing a null path to
	/// SetTexture.
	/// </summary>
	public virtual bool ClearWaypointIconOne(int inPointIndex, int inIconIndex)
	{
		if(!CheckWaypointListIndex(inPointIndex))
			return false;
		
		Texture2D _tex = m_ppPointList[inPointIndex].GetTexture(inIconIndex);
		if(null != _tex)
			m_ppPointList[inPointIndex].SetTexture(inIconIndex, null);
		return false;
	}
	
	/// <summary>
	/// Clears every icon slot of one waypoint, using that waypoint's own list size.
	/// </summary>
	public virtual bool ClearWaypointIconAll(int inPointIndex)
	{
		if(!CheckWaypointListIndex(inPointIndex))
			return false;
		
		int i;
		int s = m_ppPointList[inPointIndex].GetListSize();
		for(i=0; i<s; i++)
			m_ppPointList[inPointIndex].SetTexture(i , null);
		
		return false;
	}

	
	public virtual c2DMapWaypointData GetWaypoint(int inWPIndex)
	{
		if(!CheckWaypointListIndex(inWPIndex))
			return null;
		
		return m_ppPointList[inWPIndex];
	}
	
	/// <summary>
	/// Linear scan in which the first entry whose property object ID matches wins. Returns null
	/// when none matches.
	/// </summary>
	public virtual c2DMapWaypointData GetWaypointUseObjID( int inWPObjID)
	{
		foreach(c2DMapWaypointData x  in m_ppPointList)
			if( (x as c2DMapWaypointData).GetProp().iObjID == inWPObjID)
				return (x as c2DMapWaypointData);
		return null;
	}

	public virtual void ResetBackground()
	{
		m_pBackground.ResetWaypoint();
	}

	public virtual void ResetAllWaypoint()
	{
		foreach(c2DMapWaypointData x  in m_ppPointList)
		{
			c2DMapWaypointGUI gui = x.GetGUI();
			gui.Reset();
			x.ResetWaypoint();
		}
	}

//***** Draw-releated *****//
	
	public virtual void UpdateDrawParam(float inSkip,Vector2 inScreen)
	{
		if(null==m_pDrawHandle)
			return;
		
		if(null==m_pControlHandle)
			return;
		
		m_pDrawHandle.SetScreenSize(inScreen);
		m_pDrawHandle.SetBackTexSize(m_DrawParam.BGTexSize);
		m_pDrawHandle.SetGlobalIconSize(m_DrawParam.IconSize);
		if(m_DrawParam.bAlignCenter)
			m_pDrawHandle.AlignToCenter(m_DrawParam.MapPage);
		
		if( main.g_2DMapManager.m_bCanCtrl && m_DrawParam.bCanDrag && (null == ((cGUIDesktop)(main.g_DesktopGame)).GetFormNoobScript()) )		//Not allow drag if NoobScript exist
			m_pControlHandle.Update(inSkip);
		
		Vector2 _Ofs = m_pControlHandle.GetOffset();
		float _zoom = m_pControlHandle.GetZoomValue();
		
		m_pDrawHandle.UpdateControl( m_DrawParam.MapPage, _Ofs, _zoom );
				
		main.g_MapAnimManager.UpdateDrawParam( m_pDrawHandle.GetStartPos(), (m_pDrawHandle.GetScale()+0.2f));
		
	}
	
	public virtual void DrawMap(float inSkip)
	{
		if(null==m_pDrawHandle)
			return;
		
		m_pDrawHandle.Draw(inSkip);
	}
	
	/// <summary>
	/// Both hit-result methods pass the call to the draw handle with no null check, unlike DrawMap.
	/// </summary>
	public virtual void ResetAllHitResult()
	{
		m_pDrawHandle.ResetTopHitIndex();
	}
	
	public virtual int GetTopHitResult()
	{
		return m_pDrawHandle.GetTopHitIndex();
	}
	
}
