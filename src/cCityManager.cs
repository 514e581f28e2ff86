/*
 * Manages a city view made of a fixed array of terrain sets, of which at most one is current, plus
 * an orbit object carrying the main camera, a selection camera, a UI control dispatcher and an FX
 * manager. Land and lightmaps for a base area, and buildings for numbered slots, are loaded into a
 * terrain set. Their resource names are queried by id, and the path strings they are joined with
 * must be set beforehand. While the display is on, Framemove clears last frame's highlight,
 * raycasts the mouse against the current set's dynamic objects, highlights the first hit and
 * notifies the registered hit handler. SwitchDisplay flips camera tag, culling, lights, labels,
 * selection and the city form together.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;

[System.Serializable]
public class cCityManager 
{
    /// <summary>
    /// One enum holds counts, layer values, UI slot indices, resource sub-path indices and building
    /// ids. Values repeat across groups (LANDOBJ_COUNT and BUILDING_MARKET are both 8), so each
    /// member only means something through its (int) cast where it is used.
    /// </summary>
    [System.Serializable] public enum e : int
    {
        TERSET_COUNT = 1, 
        LANDOBJ_COUNT = 8, 
        DYOBJ_COUNT = 20, 
        FX_COUNT = 16, 

        SLIGHT_LAYER_NONE = 0, 
        /// <summary>
        /// Layer number given to the hovered dynamic object. SLIGHT_LAYER_BIT 256 is 1 &lt;&lt; 8,
        /// the mask bit for this same layer, and is the mask the selection camera is built with.
        /// </summary>
        SLIGHT_LAYER_SELECTED = 8, 
        SLIGHT_LAYER_BIT = 256, 
        SLIGHT_COUNT = 5, 
        SELECT_NONE = 777, 

        UICTRL_FORM = 0, 
        UICTRL_CAM = 1, 
        UICTRL_CLICK = 2, 
        UICTRL_COUNT = 3, 

        /// <summary>
        /// Indices into m_pPrefebSubPath. RES_SUBPATH is the array length, so RES_LAND, RES_DOBJ
        /// and RES_FX are the only valid slots.
        /// </summary>
        RES_LAND = 0, 
        RES_DOBJ = 1, 
        RES_FX = 2, 
        RES_SUBPATH = 3, 

        BUILDING_UNKNOWN = 0, 
        BUILDING_CITYHALL = 1, 
        BUILDING_HOUSE = 2, 
        BUILDING_HERO = 3, 
        BUILDING_ALTAR = 4, 
        BUILDING_BOOK = 5, 
        BUILDING_FORGE = 6, 
        BUILDING_FOUNTAIN = 7, 
        BUILDING_MARKET = 8, 
        BUILDING_VAULT = 9, 
        BUILDING_MINE = 10, 
        BUILDING_FACTORY = 11, 
        BUILDING_BLACKSMITH = 12, 
        BUILDING_ALCHEMY = 13, 
        BUILDING_MERCHANT = 14, 
        BUILDING_CIRCLE = 15, 
        BUILDING_TOWER = 16, 

        BUILDING_TYPECOUNT = 17, 
    }
    private cCityTerrainSet[] m_ppTerSetList = null;
    private int m_iTerSetCount = 0;
    public cCityTerrainSet m_pTerSetMain = null;
    /// <summary>
    /// Index of the current set in m_ppTerSetList, or FAILED_TERRAIN (-1) when none is current. The
    /// ...InCurrentTerrain methods pass it on and fail when it is -1.
    /// </summary>
    private int m_pCurTerSetIndex = 0;
    private UnityEngine.GameObject m_pCamOrbit = null;
    private UnityEngine.Camera m_pMainCam = null;
    /// <summary>
    /// Orbit controller component, null until SetCameraOrbitScript attaches one. ResetCameraParam,
    /// BackupCameraParam and the hover test in Framemove depend on it.
    /// </summary>
    private System.Object m_pCamOrbitScript = null;
    private UnityEngine.GameObject m_pCamOrbitBK = null;
    public bool m_bCamEnabled = false;
    private cCitySelManager m_pSelManager = null;
    /// <summary>
    /// Slot picked by the last successful raycast. Framemove puts it back to layer 0 at the start
    /// of the next frame.
    /// </summary>
    private int m_iLastSelected = FAILED_SELECT;
    private cCityFXManager m_CityFX = null;
    /// <summary>
    /// Handler notified with the picked slot in iArg0. Hover picking in Framemove is skipped while
    /// it is null.
    /// </summary>
    private cCityBuildingEventBase m_pEventDObjHit = null;
    [NonSerialized]
    private static int FAILED_TERRAIN = -1;
    [NonSerialized]
    public static int FAILED_SELECT = -1;
    private cMapUICtrlBase m_pUIManager = null;
    /// <summary>
    /// Path pieces are joined by plain concatenation (prefab path + sub-path + name), so each must
    /// carry its own separators. A null piece concatenates as empty.
    /// </summary>
    private string m_PrefebPath = null;
    private string[] m_pPrefebSubPath = null;
    private string m_ShaderPath = null;
    private string m_TexturePath = null;
    /// <summary>
    /// Creates inTerSetSize terrain sets (0 or negative gives 1), each sized by the land and
    /// dynamic-object counts. No set is current until SetCurrentTerrain succeeds.
    /// </summary>
    public cCityManager(int inTerSetSize, int inTerLandCount, int inTerDyObjCount)
    {
        int i = 0;

        m_iTerSetCount = ((inTerSetSize <= 0) ? 1 : inTerSetSize);
        m_ppTerSetList = new cCityTerrainSet[m_iTerSetCount];

        for (i = 0; i < m_iTerSetCount; ++i)
        {
            m_ppTerSetList[i] = new cCityTerrainSet(inTerLandCount, inTerDyObjCount);
        }
        SetFailedCurrentTerrain();

        m_pCamOrbit = new UnityEngine.GameObject("cCityManager_CamOrbit");

        UnityEngine.GameObject camera = new UnityEngine.GameObject("cCityManager_CamMain");
        camera.AddComponent(typeof(UnityEngine.GUILayer));
        camera.AddComponent(typeof(HighlightingEffect));
        m_pCamOrbitScript = null;

        m_pMainCam = (UnityEngine.Camera)(camera.GetComponent(typeof(UnityEngine.Camera)));
        m_pMainCam.renderingPath = UnityEngine.RenderingPath.Forward;
        // Clears to transparent black and clips between 1.2 and 200 units. Parenting to the orbit
        // object means moving the orbit moves the view.
        m_pMainCam.clearFlags = UnityEngine.CameraClearFlags.SolidColor;
        m_pMainCam.backgroundColor = new UnityEngine.Color(0, 0, 0, 0);
        m_pMainCam.farClipPlane = 200;
        m_pMainCam.nearClipPlane = 1.2f;
        m_pMainCam.transform.parent = m_pCamOrbit.transform;

        // Highlighting starts disabled; SetHightLight turns it on and off.
        HighlightingEffect effect = (HighlightingEffect)(m_pMainCam.GetComponent(typeof(HighlightingEffect)));
        effect.iterations = 1;
        effect.blurMinSpread = 0.85f;
        effect.blurSpread = 0f;
        effect._blurIntensity = 0.85f;
        effect.enabled = false;

        // Sent by name with DontRequireReceiver, so this is a no-op until an orbit script that
        // handles ResetCamera is attached.
        ResetCamera();
        // Mask 256 limits the selection camera to layer 8, the layer Framemove gives the hovered
        // object.
        m_pSelManager = new cCitySelManager("cCityManager", 256);
        m_iLastSelected = FAILED_SELECT;
        m_pUIManager = new cMapUICtrlBase((int)e.UICTRL_COUNT);
        m_CityFX = new cCityFXManager((int)e.FX_COUNT);
        m_pEventDObjHit = null;
        m_pPrefebSubPath = new string[(int)e.RES_SUBPATH];

        // Starts hidden: the camera culls everything and selection is off, while the orbit
        // hierarchy itself stays active.
        SwitchDisplay(false);
        m_pCamOrbit.SetActiveRecursively(true);           
    }

   
    public virtual UnityEngine.Camera GetCamera()
    {
        return (m_pMainCam);
    }

    public virtual void SetHightLight(bool bIndex)
    {
        HighlightingEffect effect = (HighlightingEffect)(m_pMainCam.GetComponent(typeof(HighlightingEffect)));

        if (bIndex)
            effect.enabled = true;
        else
            effect.enabled = false;
    
    }

    public virtual UnityEngine.GameObject GetCamOrbit()
    {
        return (m_pCamOrbit);
    }

    /// <summary>
    /// Both camera-parameter calls require an orbit script of type Script_CameraOrbit to be
    /// attached first. Otherwise the 'as' cast yields null and the call throws.
    /// </summary>
    public virtual void ResetCameraParam()
    {
        Script_CameraOrbit cam = (m_pCamOrbitScript as Script_CameraOrbit);
        cam.ResetCameraParam();
    }

    public virtual void BackupCameraParam()
    {
        Script_CameraOrbit cam = (m_pCamOrbitScript as Script_CameraOrbit);
        cam.BackupCameraParam();
    }

    public virtual void ClearTerrainSet()
    {
        for (int i = 0; i < m_iTerSetCount; ++i)
        {
            m_ppTerSetList[i].ClearAllTerrainData(0);
        }
    }

    public virtual void SetPrefebPath(string inPath)
    {
        m_PrefebPath = inPath;
    }

    /// <summary>
    /// Out-of-range types are ignored without error.
    /// </summary>
    public virtual void SetPrefebSubPath(int inType, string inPath)
    {
        if (inType >= 0 && inType < (int)e.RES_SUBPATH)
        {
            m_pPrefebSubPath[inType] = inPath;
        }
    }

    public virtual void SetShaderPath(string inPath)
    {
        m_ShaderPath = inPath;
    }
    public virtual void SetTexturePath(string inPath)
    {
        m_TexturePath = inPath;
    }

    public virtual void SetEventDObjHit(cCityBuildingEventBase inHandle)
    {
        m_pEventDObjHit = inHandle;
    }
    
    public virtual bool CheckTerSetIndex(int inIndex)
    {
        return (inIndex >= 0 && inIndex < m_iTerSetCount);
    }

    [NonSerialized]
    private static UnityEngine.GameObject ms_pUpdater = null;
    /// <summary>
    /// Creates the global updater object once; later calls return early. If AddComponent returns
    /// null, the field stays null and a later call tries again.
    /// </summary>
    public static void SetUpdater(System.Type inScript)
    {
        if (ms_pUpdater != null)
        {
            return;
        }
        UnityEngine.GameObject updater = new UnityEngine.GameObject("cCityManager_Updater");
        UnityEngine.Component compScript = updater.AddComponent(inScript);
        if (null == compScript)
        {
            return;
        }

        ms_pUpdater = updater; 
    }

    /// <summary>
    /// Sends form action 2 when enabling and 3 when disabling to the UICTRL_FORM control.
    /// </summary>
    public virtual void SwitchForm(bool inEnabled)
    {
        int iAction;

        if(inEnabled)
        {
            iAction = 2;
        }
        else
        {
            iAction = 3;
        }
        m_pUIManager.Action((int)e.UICTRL_FORM, iAction, null, null);
    }

    /// <summary>
    /// Only the first attached script is kept. A successful attach also registers the main camera
    /// with cCityCameraSetting.
    /// </summary>
    public virtual void SetCameraOrbitScript(System.Type inType)
    {
        if (null != m_pCamOrbitScript)
            return;

        m_pCamOrbitScript = m_pCamOrbit.AddComponent(inType);

        if (null != m_pCamOrbitScript)
        {
            cCityCameraSetting.SetGlobalCamera(m_pMainCam);
        }
    }

    public virtual void ResetCamera()
    {
        m_pCamOrbit.SendMessage("ResetCamera", UnityEngine.SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Turning on tags the camera MainCamera, lights the current set, applies the player's label
    /// settings and enables selection. Turning off clears the tag, sets culling mask 0 so nothing
    /// renders, turns lights and labels off and disables selection. Either way the city form
    /// follows through SwitchForm. The settings form is touched only when a desktop exists.
    /// </summary>
    public virtual void SwitchDisplay(bool inEnabled)
    {
        cFormGameSettings game_setting = null;

        if (main.g_DesktopGame)
            game_setting = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormGameSettings)) as cFormGameSettings;

        if (inEnabled)
        {
            m_pMainCam.tag = "MainCamera";
            m_bCamEnabled = inEnabled;
            m_pMainCam.cullingMask = UnityEngine.LayerMask.NameToLayer("Everything");

            if (null != m_pTerSetMain)
            {
                m_pTerSetMain.TurnAllLandLight(true);             
            }

            // These are global RenderSettings, so they apply to every camera, not just this view.
            UnityEngine.RenderSettings.fog = false;
            UnityEngine.RenderSettings.ambientLight = UnityEngine.Color.black;

            if (m_pTerSetMain != null)
            {
                m_pTerSetMain.SetAllDynamicObjectLabel(main.g_PlayerProp.bBuildingName, main.g_PlayerProp.bBuildingLabel);
            }

            ToggleDObjSelection(true);

            if(game_setting!=null)
                game_setting.ResetBuildingIconAndLabel();
        }
        else
        {
            m_pMainCam.tag = System.String.Empty;
            m_bCamEnabled = inEnabled;
            m_pMainCam.cullingMask = (int)e.SLIGHT_LAYER_NONE;
            if (null != m_pTerSetMain)
            {
                m_pTerSetMain.TurnAllLandLight(false);
                m_pTerSetMain.SetAllDynamicObjectLabel(false, false);
            }

            ToggleDObjSelection(false);

            if(game_setting!=null)
                game_setting.CloseBuildingIconAndLabel();
        }

        SwitchForm(inEnabled);
    }
        
    public virtual int SelectObject(UnityEngine.Vector2 inPos)
    {
        if (null != m_pTerSetMain)
        {
            return SelectObjectNoSorting(inPos);
        }
        return (FAILED_SELECT);
    }

    /// <summary>
    /// Returns the lowest slot index whose collider the mouse ray hits, not the nearest one. If
    /// slots 3 and 7 are both under the cursor, 3 wins even when 7 is in front. Slots with a null
    /// collider are skipped, and nothing is picked while the camera is disabled.
    /// </summary>
    public virtual int SelectObjectNoSorting(UnityEngine.Vector2 inPos)
    {
        int iRetIndex = FAILED_SELECT;

        if (!m_bCamEnabled)
            return iRetIndex;
        

        if (null != m_pTerSetMain)
        {
            UnityEngine.Ray camRay = m_pMainCam.ScreenPointToRay(inPos);
            UnityEngine.RaycastHit rayHit = default(UnityEngine.RaycastHit);

            int i = 0;
            for (i = 0; i < m_pTerSetMain.GetDynamicListSize(); ++i)
            {
                UnityEngine.Collider dobjCollider = m_pTerSetMain.GetDynamicObjectCollider(i);
                if (null == dobjCollider)
                    continue;

                if (!dobjCollider.Raycast(camRay, out rayHit, System.Single.PositiveInfinity))
                    continue;
                // Remembered so the next Framemove can reset this slot's layer.
                m_iLastSelected = i;
                iRetIndex = i;
                break;
            }
        }

        return (iRetIndex);
    }

    /// <summary>
    /// Runs only while the display is on and no modal desktop dialog is open. FX still advance when
    /// no terrain is current.
    /// </summary>
    public virtual void Framemove(float inSkip)
    {            
        if (!m_bCamEnabled)
            return;

        if (main.g_DesktopGame && ((cGUIDesktop)main.g_DesktopGame).IsModal())
            return;

        // Camera control 0 follows the UI veto from IsCameraEnabled every frame.
        cCityCameraSetting.ToggleControl(0, IsCameraEnabled());

        if (null == m_pTerSetMain)
        {
            m_iLastSelected = FAILED_SELECT;
            m_CityFX.Framemove(inSkip);
            return;
        }
        
        // A highlight lasts one frame. The previous pick is reset to layer 0 here and is set again
        // below only if the cursor still hits it.
        m_pTerSetMain.SetDynamicObjectLayer(m_iLastSelected, (int)e.SLIGHT_LAYER_NONE);
        m_iLastSelected = FAILED_SELECT;

        if (null != m_pEventDObjHit && null != m_pCamOrbitScript)
        {
            UnityEngine.Vector3 inputPos = UnityEngine.Input.mousePosition;
            // Half-open range checks: x equal to ClipRect.x + width, or y equal to ClipRect.y +
            // height, counts as outside.
            if ((inputPos.x >= cGUIDesktop.ClipRect.x) && (inputPos.x < (cGUIDesktop.ClipRect.x + cGUIDesktop.ClipRect.width)))
            {
                if ((inputPos.y >= cGUIDesktop.ClipRect.y) && (inputPos.y < (cGUIDesktop.ClipRect.y + cGUIDesktop.ClipRect.height)))
                {
                    m_pEventDObjHit.iArg0 = SelectObject(inputPos);

                    if (FAILED_SELECT == m_pEventDObjHit.iArg0)
                    {
                        // A miss turns the selection camera and panel off, and the handler is not
                        // notified.
                        ToggleDObjSelection(false);
                    }
                    else
                    {
                        // On a hit the slot gets layer 8, so the selection camera draws it, and
                        // then the handler runs with the slot in iArg0.
                        m_pTerSetMain.SetDynamicObjectLayer(m_pEventDObjHit.iArg0, (int)e.SLIGHT_LAYER_SELECTED);

                        m_pEventDObjHit.Notify();
                    }
                }
            }
        }

        m_CityFX.Framemove(inSkip);
    }

    /// <summary>
    /// Enabling first resyncs the selection camera to the main camera's parent, pose, aspect and
    /// field of view, then shows it.
    /// </summary>
    public virtual void ToggleDObjSelection(bool inEnabled)
    {
        if (inEnabled)
        {
            m_pSelManager.UpdateCameraParam(m_pCamOrbit, m_pMainCam.gameObject, m_pMainCam);
            m_pSelManager.Toggle(true);
        }
        else
            m_pSelManager.Toggle(false);
    }
    /// <summary>
    /// The current set is cleared first, so an invalid index leaves no current terrain rather than
    /// keeping the old one.
    /// </summary>
    public virtual void SetCurrentTerrain(int inTerIndex)
    {
        SetFailedCurrentTerrain();

        if (CheckTerSetIndex(inTerIndex))
        {
            m_pTerSetMain = m_ppTerSetList[inTerIndex];
            m_pCurTerSetIndex = inTerIndex;
        }
    }
    public virtual void SetFailedCurrentTerrain()
    {
        m_pTerSetMain = null;
        m_pCurTerSetIndex = FAILED_TERRAIN;
    }

    public virtual cCityTerrainSet GetCurrectTerrain()
    {
        return (m_pTerSetMain);
    }

    public virtual bool UpdateLandInCurrentTerrain(int inServerAreaID, int inServerBaseArea)
    {
        return (UpdateLandInAnyTerrain(m_pCurTerSetIndex, inServerAreaID, inServerBaseArea));
    }

    /// <summary>
    /// Returns false only for an invalid index. Land pieces load in order and stop at the first
    /// failed LoadLand, yet lightmaps are still rebuilt and true is returned. Lightmap indices 0 to
    /// 31 are tried and empty names are skipped. Finally the set records the area and base area
    /// ids.
    /// </summary>
    public virtual bool UpdateLandInAnyTerrain(int inTerIndex, int inServerAreaID, int inServerBaseArea)
    {
        bool bRet = false;

        if (CheckTerSetIndex(inTerIndex))
        {
            cCityTerrainSet pTerSet = m_ppTerSetList[inTerIndex];

            int SubCount = cCityKOGD.QueryLandResCount(inServerBaseArea);
            int i = 0;
            for (i = 0; i < SubCount; ++i)
            {
                string pName = cCityKOGD.QueryLandResName(i, inServerBaseArea);
                if (!pTerSet.LoadLand(i, pName, m_PrefebPath + m_pPrefebSubPath[(int)e.RES_LAND]))
                {
                    break;
                }
            }

            pTerSet.ResetLightmap();
            for (i = 0; i < 32; ++i)
            {
                string sz = cCityKOGD.QueryLightmapName(i, inServerBaseArea);

                if (sz.Length < 1)
                {
                    continue;
                }
                pTerSet.LoadLightmap(i, sz, m_TexturePath);
            }

            pTerSet.ApplyTerrainLightmap();

            pTerSet.SetLandID(inServerAreaID, inServerBaseArea);

            bRet = true;
        }

        return (bRet);
    }

    public virtual bool UpdateBuildingInCurrentTerrain(int inSlot, int inID, string inGUID, int inLevel)
    {
        return (UpdateBuildingInAnyTerrain(m_pCurTerSetIndex, inSlot, inID, inGUID, inLevel));
    }

    /// <summary>
    /// Fails for a bad index, an id with no resource name, or a failed load. Otherwise it fills the
    /// slot's data (GUID, level, id, name, server type and converted building type), moves the
    /// geometry to the slot position for the set's base area and places its panels. Level 3 gives
    /// the caption Lv3.
    /// </summary>
    public virtual bool UpdateBuildingInAnyTerrain(int inTerIndex, int inSlot, int inID, string inGUID, int inLevel)
    {
        if (!CheckTerSetIndex(inTerIndex))
            return false;
        cCityTerrainSet pTerSet = m_ppTerSetList[inTerIndex];

        string pName = cCityKOGD.QueryDObjectResName(inID);

        if (pName.Length < 1)
        {
            return false;
        }

        string sz = m_PrefebPath + m_pPrefebSubPath[(int)e.RES_DOBJ] + pName;
        if (!pTerSet.LoadDynamicObject(inSlot, sz, 0))
        {
            return false;
        }

        cCityObjSet pSet = pTerSet.GetDynamicObjectSet(inSlot);
        cCityObjData pData = pTerSet.GetDynamicObjectData(inSlot);

        pData.GUID = inGUID;
        pData.iLevel = inLevel;
        if (pSet.LevelPanel)
        {
            pSet.LevelPanel.SetCaption("Lv" + inLevel);
            pSet.LevelPanel.m_Value = pData;
        }


        pData.iBuildingID = inID;
        pData.Name = cCityKOGD.QueryDObjectName(inID);
        pData.iServerType = cCityKOGD.QueryDObjectType(inID);
        pData.iType = cMapHelper.CVT_CityBuildingType(pData.iServerType);

        int iAreaID = pTerSet.GetLandBaseArea();
        UnityEngine.GameObject pGameGeo = pTerSet.GetDynamicObjectGeoBase(inSlot);
        UnityEngine.Vector3 posInSlot = cCityKOGD.QuerySlotPosition(iAreaID, inSlot);
        pGameGeo.transform.position = new UnityEngine.Vector3(posInSlot.x, posInSlot.y, posInSlot.z);

        if (pSet.LevelPanel)
            pSet.LevelPanel.SetPanelOffset(cCityKOGD.QuerySlotPanelOffset(iAreaID, inSlot));

        if (pSet.IconPanel)
        {
            pSet.IconPanel.SetIconPanelOffset(cCityKOGD.QuerySlotIconOffset(iAreaID, inSlot));

            // Icon keys use a one-based, two-digit slot: slot 4 in area 12 gives t = 5 and the key
            // SLT1205.
            int t = inSlot + 1;
            string index = "SLT" + iAreaID + t.ToString("0#");
            pSet.IconLevel = main.g_StringTable.GetInt(index, "event_lv");

            index = main.g_StringTable.GetString(index, "event_icon");
            // A positive event_lv sets the icon image, unless its name is "0", and leaves the icon
            // panel hidden.
            if (pSet.IconLevel > 0)
            {           
                string sz_img = "Assets/Resources/Interface/Texture/"+index;
                if (index != "0")
                    pSet.IconPanel.SetBackgroundImage(sz_img);
                pSet.IconPanel.Hide();
            }
        }
        return (true);
    }

    public virtual bool GetBuildingData(int inSlot, cCityObjData outData)
    {
        return (GetDObjectData(inSlot, outData));
    }

    /// <summary>
    /// Copies the current set's slot data into the caller's object. It needs a current terrain and
    /// returns false for a null outData or an empty slot.
    /// </summary>
    public virtual bool GetDObjectData(int inSlot, cCityObjData outData)
    {
        if (null == outData)
            return false;

        cCityObjData pData = m_pTerSetMain.GetDynamicObjectData(inSlot);
        if (null == pData)
            return false;
        outData.CopyFrom(pData);
        return (true);
    }

    public virtual cCityObjData[] GetBuildingDataByServerType(int inServerType)
    {
        return (GetDObjectDataByServerType(inServerType));            
    }

    /// <summary>
    /// Scans the fixed DYOBJ_COUNT (20) slots of the current set and returns copies of those whose
    /// server type matches. Returns null, not an empty array, when none match.
    /// </summary>
    public virtual cCityObjData[] GetDObjectDataByServerType(int inServerType)
    {
        int i;

        cCityObjData pData = null;
        List<cCityObjData> vecRetBuilding = new List<cCityObjData>();

        for (i = 0; i < (int)e.DYOBJ_COUNT; ++i)
        {
            pData = m_pTerSetMain.GetDynamicObjectData(i);
            if (null == pData)
            {
                continue;
            }
            if (pData.iServerType != inServerType)
            {
                continue;
            }
            var pNewData = new cCityObjData();
            pNewData.CopyFrom(pData);
            vecRetBuilding.Add(pNewData);
        }

        int iCount = vecRetBuilding.Count;
        if (iCount < 1)
        {
            return null;
        }

        cCityObjData[] ppData = new cCityObjData[iCount];

        for (i = 0; i < iCount; ++i)
            ppData[i] = vecRetBuilding[i] as cCityObjData;

        return (ppData);
    }

    public virtual void AddUICtrlBase(int inType, cGUIBase inUI)
    {
        m_pUIManager.Register(inType, inUI);
    }
    
    public virtual void AddUICtrlCam(cGUIBase inUI)
    {
        AddUICtrlBase((int)e.UICTRL_CAM, inUI);
    }
    
    public virtual void AddUICtrlClick(cGUIBase inUI)
    {
        AddUICtrlBase((int)e.UICTRL_CLICK, inUI);
    }
    
    public virtual void AddUICtrlCityForm(cGUIBase inUI)
    {
        AddUICtrlBase((int)e.UICTRL_FORM, inUI);
    }

    /// <summary>
    /// The camera is usable only when the UICTRL_CAM control handles action 0 and leaves RtBoolean0
    /// false. A false Action result also counts as disabled.
    /// </summary>
    public virtual bool IsCameraEnabled()
    {
        bool bRet = true;
        cMapUICtrlBase.cResult pResult = new cMapUICtrlBase.cResult();

        bRet = m_pUIManager.Action((int)e.UICTRL_CAM, 0, null, pResult);
        return (bRet && !pResult.RtBoolean0);
    }

    /// <summary>
    /// Same rule, applied to the UICTRL_CLICK control.
    /// </summary>
    public virtual bool IsCameraClickable()
    {
        bool bRet = true;
        cMapUICtrlBase.cResult pResult = new cMapUICtrlBase.cResult();

        bRet = m_pUIManager.Action((int)e.UICTRL_CLICK, 0, null, pResult);
        return (bRet && !pResult.RtBoolean0);
    }

    /// <summary>
    /// Loads from prefab path + FX sub-path + name into FX slot inFXIndex.
    /// </summary>
    public virtual bool LoadFX(int inFXIndex, string inName, float inTime)
    {
        string sz = m_PrefebPath + m_pPrefebSubPath[(int)e.RES_FX] + inName;

        return (m_CityFX.LoadFX(inFXIndex, sz, inTime));
    }

    /// <summary>
    /// Plays the effect at the slot's geometry base position; an empty slot plays nothing.
    /// </summary>
    public virtual void PlayDObjectFX(int inIndex, int inFX)
    {
        UnityEngine.GameObject dobject = m_pTerSetMain.GetDynamicObjectGeoBase(inIndex);
        if (null == dobject)
            return;

        m_CityFX.PlayFX(inFX, dobject.transform.position);
    }

    public virtual void PlayFX(int inFXIndex, UnityEngine.Vector3 inPos)
    {
        m_CityFX.PlayFX(inFXIndex, inPos);
    }

    /// <summary>
    /// Calls PreloadRefreshStart(1) until it returns false, so all pending land preloading finishes
    /// before this returns.
    /// </summary>
    public virtual void PostLoadLandResource()
    {
        if (null == m_pTerSetMain)
            return;
        int iCounter = 0;
        while( m_pTerSetMain.PreloadRefreshStart( 1 ) )
        {
            iCounter++;
        }
    }

    /// <summary>
    /// Same loop with argument 3, then reapplies the terrain lightmaps so the preloaded ones take
    /// effect.
    /// </summary>
    public virtual void PostLoadLightmapResource()
    {
        if (null == m_pTerSetMain)
            return;
        int iCounter = 0;
        while( m_pTerSetMain.PreloadRefreshStart( 3 ) )
        {
            iCounter++;
        }
        m_pTerSetMain.ApplyTerrainLightmap();        
    }

    public virtual void PostLoadDObjResource()
    {
    }
}
