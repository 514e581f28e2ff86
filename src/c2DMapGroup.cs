/*
 * Keeps one lazily created group of 2D map sets per map type, indexed by the values of
 * c2DMapGroup.e, each with its own UI control manager. CreateSetGroup must run for a type first.
 * Until then GetMapFromGroup returns null, UICtrlActionBase returns false, and AddUICtrlBase does
 * nothing. UI registrations and actions go to the group's manager, or to the static global one on
 * cMapUICtrlBase when inGlobal is set.
 */
using System;
using UnityScript.Lang;

[Serializable]
public class c2DMapGroup
{
    #region Constants
    [Serializable]
    public enum e
    {
        TYPE_UNKNOWN = 0,
        TYPE_WORLD = 1,
        TYPE_REGION = 2,
        TYPE_FIELD = 3,
        TYPE_RESAREA = 4,
        TYPE_ARENA = 5,

        TYPE_COUNT,
    }
    #endregion


    #region Constructor
        public c2DMapGroup()
    {
        int i = 0;

        // One slot per type from TYPE_UNKNOWN through TYPE_ARENA, six in all, each null until
        // CreateSetGroup fills it.
        m_ppGroup = new cSetGroup[(int)c2DMapGroup.e.TYPE_COUNT];
        for ( i = 0; i < (int)c2DMapGroup.e.TYPE_COUNT; ++i )
            m_ppGroup[i] = null;
    }
    #endregion


    #region Functions
    /// <summary>
    /// Accepts 0 through TYPE_COUNT minus one, so TYPE_UNKNOWN counts as a valid type.
    /// </summary>
    public static bool CheckMapType( int inType )
    {
        bool bRet = inType >= 0;
        if( true == bRet )
            bRet &= inType < (int)c2DMapGroup.e.TYPE_COUNT;
        return bRet;
    }

    public virtual bool CheckMapIndex( int inMapType, int inMapIndex )
    {
        return true == c2DMapGroup.CheckMapType(inMapType) ? ( null != m_ppGroup[inMapType] ? m_ppGroup[inMapType].CheckIndex(inMapIndex) : false ) : false;
    }

    /// <summary>
    /// A group is created only once per type. A later call for the same type is ignored even with
    /// different sizes, and so is an invalid type.
    /// </summary>
    public virtual void CreateSetGroup( int inMapType, int inListSize, int inPointCount, int inBGIconListSize, int inWPIconListSize )
    {
        if ( false == c2DMapGroup.CheckMapType(inMapType) )
            return;
        if ( null != m_ppGroup[inMapType] )
            return;

        m_ppGroup[inMapType] = new cSetGroup();
        m_ppGroup[inMapType].CreateList( inMapType, inListSize, inPointCount, inBGIconListSize, inWPIconListSize );
    }

    public virtual c2DMapSet GetMapFromGroup( int inMapType, int inMapIndex )
    {
        bool bRet = false;

        bRet = CheckMapIndex( inMapType, inMapIndex );

        return true == bRet ? m_ppGroup[inMapType].GetMap(inMapIndex) : null;
    }

    /// <summary>
    /// Even a global registration needs the type's group to exist; otherwise the form is registered
    /// nowhere.
    /// </summary>
    public virtual void AddUICtrlBase( int inMapType, int inGroup, cGUIBase inForm, bool inGlobal )
    {
        if ( false == c2DMapGroup.CheckMapType(inMapType) )
            return;
        if ( null == m_ppGroup[inMapType] )
            return;

        if ( false == inGlobal )
            m_ppGroup[inMapType].GetUIManager().Register(inGroup, inForm);
        else
            cMapUICtrlBase.GlobalRegister(inGroup, inForm);
    }

    /// <summary>
    /// Returns false for an invalid type or a group not yet created. Otherwise it returns whatever
    /// the chosen manager reports.
    /// </summary>
    public virtual bool UICtrlActionBase( int inMapType, int inGroup, int inAction, cMapUICtrlBase.cArgument inArgs, cMapUICtrlBase.cResult outResult, bool inGlobal )
    {
        bool bRet = false;

        if ( false == c2DMapGroup.CheckMapType(inMapType) )
            goto lbl_return;

        if ( null == m_ppGroup[inMapType] )
            goto lbl_return;

        if ( false == inGlobal )
            bRet = m_ppGroup[inMapType].GetUIManager().Action(inGroup, inAction, inArgs, outResult);
        else
            bRet = cMapUICtrlBase.GlobalAction(inGroup, inAction, inArgs, outResult);

    lbl_return:

        return bRet;
    }
    #endregion


    #region Attributes
    private cSetGroup[] m_ppGroup = null;
    private int m_iGSize = 0;
    #endregion



    #region Inner classes
    /// <summary>
    /// Fixed list of map sets for one map type, plus a UI manager created with UICTRL_COUNT (two)
    /// control groups.
    /// </summary>
    [Serializable]
    private class cSetGroup
    {
        #region Constants
        [Serializable]
        public enum e
        {
            UICTRL_FORM = 0,
            UICTRL_CLICK = 1,

            UICTRL_COUNT,
        }
        #endregion


        #region Constructor
        public cSetGroup()
        {
            m_ppList = null;
            m_iListSize = 0;
            m_pUIManager = new cMapUICtrlBase( (int)cSetGroup.e.UICTRL_COUNT );
        }
        #endregion


        #region Functions
        public virtual bool CheckIndex( int i )
        {
            bool bRet = i >= 0;
            if( true == bRet )
                bRet &= i < m_iListSize;
            return bRet;
        }
        /// <summary>
        /// Runs once per group. A negative size becomes 1, but a size of 0 is kept and gives an
        /// empty list where every index check fails. Every set is built with the same type, point
        /// count and icon list sizes.
        /// </summary>
        public virtual void CreateList( int inMapType, int inListSize, int inPointCount, int inBGIconListSize, int inWPIconListSize )
        {
            if ( null != m_ppList )
                return;

            int i = 0;
            m_iListSize = inListSize < 0 ? 1 : inListSize;
            m_ppList = new c2DMapSet[m_iListSize];
            for ( i = 0; i < m_iListSize; ++i )
                m_ppList[i] = new c2DMapSet( inMapType, inPointCount, inBGIconListSize, inWPIconListSize );
        }
        public virtual c2DMapSet GetMap( int inIndex )
        {
            bool bRet=false;
            bRet = CheckIndex(inIndex);
            return true == bRet ? m_ppList[ inIndex ] : null;
        }
        public virtual cMapUICtrlBase GetUIManager()
        {
            return m_pUIManager;
        }
        #endregion


        #region Attributes
        private c2DMapSet[] m_ppList = null;
        private int m_iListSize = 0;
        private cMapUICtrlBase m_pUIManager = null;
        #endregion

    }
    #endregion
}
