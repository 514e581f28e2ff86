/*
 * Holds city building data and the click handling for buildings. cCityObjData, cCityObjGeo and
 * cCityObjSet bundle a building's identity, scene objects and UI panels, and cCityLandSet holds
 * the land object and its component list. cCityBuildingEventClick.Notify reads iArg0 as a building
 * index and turns single-finger touch phases into a click. A press records the finger and the
 * index, a release then opens the cFormCityUpgrade form for that building through DoClick, and a
 * move or multi-touch drops the pending click. Each call also tells the manager whether a held,
 * non-dragging touch is in progress.
 */
using System;
using UnityEngine;

[System.Serializable]public class cCityObjData
{
    public string Name              ;
    public string GUID              ;
    public int    iType             ;
    public int    iServerType       ;
    public int    iBuildingID       ;
    public int    iLevel            ;

    [System.NonSerialized]
    public static int FAILED_TYPE       = -1;
    public cCityObjData ()
    {
        Name         = String.Empty ;
        GUID         = String.Empty ;
        iType        = FAILED_TYPE;
        iServerType  = FAILED_TYPE;
        iLevel       = 0;
        iBuildingID  = 0;
    }
    /// <summary>
    /// Copies every field one by one; inData must not be null.
    /// </summary>
    public virtual void CopyFrom ( cCityObjData inData )
    {
        this.Name        = inData.Name ;
        this.GUID        = inData.GUID ;
        this.iLevel      = inData.iLevel;
        this.iBuildingID = inData.iBuildingID;
        this.iType       = inData.iType;
        this.iServerType = inData.iServerType;
    }
}

[System.Serializable]
public class cCityObjGeo
{
    public GameObject pBase         ;
    public Collider   pBShape0      ;
    /// <summary>
    /// Paired with iSubMeshCount, which the constructor sets to 0 while this array is null.
    /// </summary>
    public Component[] ppSubMesh    ;   
    public int    iSubMeshCount     ;
    public cCityObjGeo ()
    {
        pBase           = null      ;
        pBShape0        = null      ;
        ppSubMesh       = null      ;
        iSubMeshCount   = 0         ;
    }
}

[System.Serializable]
public class cCityObjSet 
{
    public cCityObjData  Data       ;
    public cCityObjGeo   Geo        ;
    public cGGPanel      LevelPanel = null;
    public cGGPanel      IconPanel  = null;
    public int           IconLevel=0;
    public HighlightableObject HighLight = null;
    public cCityObjSet ()
    {
        Data       = new cCityObjData();
        Geo        = new cCityObjGeo ();
        LevelPanel = null            ;
        IconPanel  = null            ;
        HighLight  = null            ;
    }
}

[System.Serializable]
public class cCityLandSet 
{
    public GameObject pLandObj      ;
    public Component [] ppLgtList   ;
    
    public cCityLandSet ()
    {
        pLandObj = null;
        ppLgtList=null;
    }
}

[System.Serializable]
public class cCityBuildingEventBase
{
    /// <summary>
    /// Argument read by subclasses; cCityBuildingEventClick takes it as the index of the building
    /// being touched.
    /// </summary>
    public int iArg0;
    
    public cCityBuildingEventBase() {}
    public virtual void Notify() {}
}

[System.Serializable]
public class cCityBuildingEventClick : cCityBuildingEventBase
{
    private int FAILED_FID           ;
    private int FAILED_OBJECT        ;
    
    private float TOUCH_FAILED_DEADZONE ; 

    private int m_iMDownIndex        ;
    private bool m_bDownStart        ;
    
    /// <summary>
    /// Finger id and building index of the touch being tracked; both hold their FAILED value when
    /// nothing is tracked, and they are set and cleared together.
    /// </summary>
    private int m_iTouchID           ;
    private int m_iTouchObjIndex     ;
    /// <summary>
    /// Set when the tracked finger moves and cleared only on a release, so it can outlive the
    /// tracked touch.
    /// </summary>
    private bool m_bTouchDrag          ;
    cCityManager m_pManager;

    public cCityBuildingEventClick(cCityManager inMgr):base()
    {
        FAILED_FID          = -1;
        FAILED_OBJECT       = -1;
        TOUCH_FAILED_DEADZONE = 10.0f;

        m_iMDownIndex       = cCityManager.FAILED_SELECT;
        m_bDownStart        = false;
        m_iTouchID          = FAILED_FID;
        m_iTouchObjIndex    = FAILED_OBJECT;
        m_pManager          = inMgr;
    }

    public override void Notify() 
    {
        bool bMouseDrag         = true;
        bool bDoClick           = false;
        int  iSelectedIndex     = 0;
        bool bTouchOn           = false;
        int  iTouchCount        = Input.touchCount;
        Touch iTouch            = new Touch();
        // If the camera is not clickable or two or more fingers are down, nothing sets bTouchOn,
        // so tracking is dropped below and no click fires.
        if(m_pManager.IsCameraClickable() && iTouchCount <= 1)
        {
            if(iTouchCount == 1)
                iTouch          = Input.GetTouch(0);
            // Release path: a tracked touch ends, or no finger remains. Example: Began with iArg0
            // = 5 records the finger and index 5; on the next call the Ended phase reaches here
            // and DoClick(5) runs.
            if(m_iTouchObjIndex != FAILED_OBJECT
             &&(iTouchCount == 0 || iTouch.phase == TouchPhase.Ended))
            {
                m_bTouchDrag    = false;
                if(FAILED_FID != m_iTouchID)
                {
                    iSelectedIndex  = m_iTouchObjIndex;
                    bDoClick        = true;
                    m_iTouchObjIndex= FAILED_OBJECT;
                }
            }
            else if(iTouchCount != 0)
            {
                int iTouchID    = iTouch.fingerId; 
                // Began or Stationary starts or restarts tracking on this finger with the current
                // building index.
                if(iTouch.phase == TouchPhase.Began
                 ||iTouch.phase == TouchPhase.Stationary)
                {
                    m_iTouchID          = iTouchID;
                    m_iTouchObjIndex    = this.iArg0;
                    bTouchOn            = true; 
                }
                else
                {

                    // Only the tracked finger counts. A Moved phase sets the drag flag but leaves
                    // bTouchOn false, so the pending click is cleared below.
                    if(m_iTouchID == iTouchID)
                    {
                        if(iTouch.phase != TouchPhase.Moved)
                        {
                            bTouchOn            = true;
                        }
                        else
                        {
                            m_bTouchDrag = true;
                        }
                    }
                } 
            } 
        }

        if(!bTouchOn)
        {
            m_iTouchID          = FAILED_FID;
            m_iTouchObjIndex    = FAILED_OBJECT;
        }

        // bMouseDrag ends true only while a finger is tracked and not dragging; a drag, or no
        // tracked touch, gives false.
        if(bMouseDrag == this.m_bTouchDrag)
            bMouseDrag = false;
        else
        {
            if(FAILED_FID == this.m_iTouchID)
                bMouseDrag = false;
            else
                bMouseDrag = true;
        } 
        
        if(null != m_pManager)m_pManager.ToggleDObjSelection(bMouseDrag);

        if(bDoClick)
        {
            DoClick(iSelectedIndex);
        }
    }
    /// <summary>
    /// Uses main.g_CityManager rather than m_pManager, and stops if it is null, if the index has no
    /// building data, or if the upgrade form is missing.
    /// </summary>
    public virtual void DoClick (int inIndex)
    {
        if(null == main.g_CityManager)return;
        cCityObjData pData = new cCityObjData();

        if(!main.g_CityManager.GetBuildingData(inIndex,pData))
            return;

        cFormCityUpgrade pCityUpg = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCityUpgrade)) as cFormCityUpgrade;
        if(null == pCityUpg)
            return;
        // The form is hidden first, then pointed at the slot and the building's iType, refreshed,
        // and brought to the front.
        pCityUpg.Hide();
        pCityUpg.SetSelectedSlotIndex(inIndex);
        pCityUpg.SetEventIndex(pData.iType);
        pCityUpg.UpdateComponent();
        pCityUpg.ShowToFront();
    }
}
