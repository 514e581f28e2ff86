/*
 * Supplies the pieces of frame-range animation: a clip with start, end and play mode, a timer, an
 * indexed texture list, and a list of copied animation settings. cMapAnimPlayback owns a fixed
 * pool of play tasks, each pairing a clip, a timer, a rectangle, a frame count and a frame rate. A
 * caller claims a slot with AddTask and advances it with Framemove on each update. It reads the
 * current frame with GetLocalFrame or GetGlobalFrame. A slot is freed when a non-looping task runs
 * out or StopTask is called.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

/// <summary>
/// Frame range and play mode of one animation. Only PLAYMODE_LOOP makes cMapAnimPlayback.Framemove
/// restart a finished task; any other value, including 0, ends it.
/// </summary>
[Serializable]
public class cMapAnimClip
{
    #region Structures
    [Serializable]
    public enum e
    {
        PLAYMODE_UNKNOWN = 0,
        PLAYMODE_LOOP,
        PLAYMODE_ONCE,
    }
    #endregion


    #region Constructor
    public cMapAnimClip()
    {

        iStart = 0;
        iEnd = 0;
        iPlayMode = 0;
    }
    #endregion


    #region Functions
    public virtual void CopyFrom( cMapAnimClip inClip )
    {
        iStart = inClip.iStart;
        iEnd = inClip.iEnd;
        iPlayMode = inClip.iPlayMode;
    }
    #endregion


    #region Attributes
    public int iStart = 0;
    public int iEnd = 0;
    public int iPlayMode = 0;
    #endregion
}

/// <summary>
/// Elapsed time of one play task. cMapAnimPlayback multiplies it by the task's FPS to get a frame
/// position, so its unit is whatever the FPS counts per.
/// </summary>
[Serializable]
public class cMapAnimTimeCtrl
{
    #region Constructor
    public cMapAnimTimeCtrl()
    {
        ;
    }
    #endregion


    #region Functions
    public virtual void IncTime( float inSkip ) { m_fTime += inSkip; }
    public virtual void ResetTime() { m_fTime = 0; }
    public virtual void SetTime(float inTime) { m_fTime = inTime; }
    public virtual float GetTime() { return m_fTime; }
    #endregion
    

    #region Attrubutes
    private float m_fTime = 0.0f;
    #endregion
}

[Serializable]
public class cMapAnimTexTrunk
{
    #region Constructor
    public cMapAnimTexTrunk()
    {
        m_TexList = new Array();
    }
    #endregion


    #region Functions
    public virtual bool CheckTexListIndex( int i )
    {
        bool bRet = i >= 0;
        if( true == bRet )
            bRet &= i < m_TexList.length;
        return bRet;
    }
    public virtual void AddTexture(Texture2D inTex)
    {
        if ( null == inTex )
            return;

        m_TexList.Push(inTex);
    }
    /// <summary>
    /// Only overwrites an existing slot and never grows the list. A null texture or an index
    /// outside 0 to count minus one leaves the list unchanged.
    /// </summary>
    public virtual void ReplaceTexture(int inIndex, Texture2D inTex)
    {
        if ( null == inTex )
            return;

        if ( false == CheckTexListIndex(inIndex) )
            return;

        m_TexList[inIndex] = inTex;
    }
    public virtual void ClearAllTexture()
    {
        m_TexList.Clear();
    }
    public virtual int GetTextureCount()
    {
        return m_TexList.length;
    }
    /// <summary>
    /// An index outside the list returns null rather than throwing.
    /// </summary>
    public virtual Texture2D GetTexture(int inIndex)
    {
        bool bRet = CheckTexListIndex(inIndex);

        return true == bRet ? (m_TexList[inIndex] as Texture2D) : null;
    }
    #endregion


    #region Attributes
    private Array m_TexList = null;
    #endregion
}

[Serializable]
public class cMapAnimPlayback
{
    #region Constants
    [System.NonSerialized]
    public static int FAILED_FRAME = -1;
    [System.NonSerialized]
    public static int FAILED_PLAY = -1;
    [Serializable]
    public enum e
    {
        DEFAULT_FPS = 6,
    }
    /// <summary>
    /// One pool slot. bEnabled marks it in use, and fFrame holds the clip's number of frames, not a
    /// position.
    /// </summary>
    [Serializable]
    public class cPlayTask
    {
        #region Variables
        public cMapAnimClip Clip = null;
        public cMapAnimTimeCtrl Time = null;
        public Rect Panel;
        public float fFrame = 0;
        public float fFPS = 0.0f;
        public bool bEnabled = false;
        #endregion


        #region Constructor
        public cPlayTask()
        {
            Clip = new cMapAnimClip();
            Time = new cMapAnimTimeCtrl();
            Panel = new Rect(0,0,0,0);
            fFrame = 0;
            fFPS = (float)e.DEFAULT_FPS;
            bEnabled = false;
        }
        #endregion
    }
    #endregion



    #region Constructor
    /// <summary>
    /// The capacity is fixed here, and zero or negative sizes become 1. Every slot is pre-filled
    /// with a disabled task, so lookups never meet null.
    /// </summary>
    public cMapAnimPlayback(int inPlayListSize)
    {
        int i = 0;
        m_iPlayListSize = inPlayListSize <= 0 ? 1 : inPlayListSize;
        m_ppPlayList = new cPlayTask[m_iPlayListSize];
        for ( i = 0; i < m_iPlayListSize; ++i )
            m_ppPlayList[i] = new cPlayTask();


    }
    #endregion



    #region Functions
    public virtual bool CheckPlayListIndex( int i )
    {
        bool bRet = i >= 0;
        if( true == bRet )
            bRet &= i < m_iPlayListSize;
        return bRet;
    }

    public virtual int GetPlayListCap()
    {
        return m_iPlayListSize;
    }

    /// <summary>
    /// Claims the first disabled slot and returns its index. It returns FAILED_PLAY for a negative
    /// start or end, a start after the end, or an FPS below 1; the FPS check also keeps fFrame/fFPS
    /// from dividing by zero. For start 3, end 8 and FPS 6, fFrame is 6 and the task lasts 6/6 =
    /// 1.0 time unit. The play mode is stored unchecked.
    /// </summary>
    public virtual int AddTask( Rect inPanel, int inStart, int inEnd, int inPlayMode, float inFPS )
    {
        int iRetIndex = (int)cMapAnimPlayback.FAILED_PLAY;
        if ( inStart < 0 || inEnd < 0 )
            goto lbl_return;
        if ( inStart > inEnd )
            goto lbl_return;
        if ( inFPS < 1.0f )
            goto lbl_return;
        
        int i = 0;

        for ( i=0; i<m_iPlayListSize; ++i )
        {
            if ( true == m_ppPlayList[i].bEnabled )
                continue;

            m_ppPlayList[i].Clip.iStart = inStart;
            m_ppPlayList[i].Clip.iEnd = inEnd;
            m_ppPlayList[i].Clip.iPlayMode = inPlayMode;
            m_ppPlayList[i].Time.ResetTime();
            m_ppPlayList[i].Panel = inPanel;
            m_ppPlayList[i].fFrame = UnityBuiltins.parseFloat(inEnd-inStart+1);
            m_ppPlayList[i].fFPS = inFPS;
            m_ppPlayList[i].bEnabled = true;
            iRetIndex = i;

            goto lbl_return;
        }
        // Reached only when every slot is enabled, so the pool is full.
        iRetIndex = (int)cMapAnimPlayback.FAILED_PLAY;

    lbl_return:

        return iRetIndex;
    }

    /// <summary>
    /// Only clears the flag, so AddTask can hand the slot out again with a reset timer. Invalid
    /// indexes are ignored.
    /// </summary>
    public virtual void StopTask( int inPlayIndex )
    {
        if ( false == CheckPlayListIndex( inPlayIndex ) )
            return;

        m_ppPlayList[inPlayIndex].bEnabled = false;
    }

    /// <summary>
    /// The index is not range-checked here, so it must be a valid slot. The end test runs before
    /// time is added. While the task is running, time grows by inSkip. At the end, a looping task
    /// subtracts one full duration and keeps the overshoot: with fFrame 6 and FPS 6, time 1.1
    /// becomes 0.1. Any other mode disables the slot. The call that detects the end adds no time.
    /// </summary>
    public virtual void Framemove( int inIndex, float inSkip )
    {
        cPlayTask ptr = m_ppPlayList[inIndex];

        if ( false == ptr.bEnabled )
            return;

        if ( false == IsEnd( inIndex ) )
            ptr.Time.IncTime( inSkip );
        else if ( (int)cMapAnimClip.e.PLAYMODE_LOOP == ptr.Clip.iPlayMode )
        {
            float f = ptr.Time.GetTime() - ptr.fFrame/ptr.fFPS;
            ptr.Time.SetTime( f );
        }
        else
            ptr.bEnabled = false;
       
    }

    /// <summary>
    /// Also returns true for an invalid index or a disabled task, so the result alone does not tell
    /// these cases from a finished task.
    /// </summary>
    public virtual bool IsEnd( int inIndex )
    {
        bool bRet = true;

        if ( false == CheckPlayListIndex( inIndex ) )
            goto lbl_return;

        if ( true == m_ppPlayList[inIndex].bEnabled )
        {
            cPlayTask ptr = m_ppPlayList[inIndex];
            float fCurFrame = ptr.Time.GetTime() * ptr.fFPS;
            if ( fCurFrame < ptr.fFrame )
                bRet = false;
        }

    lbl_return:

        return bRet;
    }

    /// <summary>
    /// Returns FAILED_FRAME for an invalid index, a disabled task, or a time at or past the end.
    /// The last case holds between the Framemove call that pushes time past the end and the next
    /// call, which wraps or disables the task. At time 0.5 and FPS 6 the frame position is 3.0,
    /// still below an fFrame of 6.
    /// </summary>
    public virtual int GetLocalFrame( int inIndex )
    {
        int iRetVal = (int)cMapAnimPlayback.FAILED_FRAME;
        if ( false == CheckPlayListIndex( inIndex ) )
            goto lbl_return;

        if ( true == m_ppPlayList[inIndex].bEnabled )
        {
            cPlayTask ptr = m_ppPlayList[inIndex];
            float fCurFrame = ptr.Time.GetTime() * ptr.fFPS;
            if ( fCurFrame < ptr.fFrame )
                iRetVal = UnityBuiltins.parseInt(fCurFrame);
        }

    lbl_return:

        return iRetVal;
    }

    /// <summary>
    /// Adds the clip start to the local frame, so iStart 10 with local frame 3 gives 13.
    /// FAILED_FRAME passes through unchanged.
    /// </summary>
    public virtual int GetGlobalFrame( int inIndex )
    {
        int iTmpID = GetLocalFrame(inIndex);
        return (int)cMapAnimPlayback.FAILED_FRAME != iTmpID ? m_ppPlayList[inIndex].Clip.iStart + iTmpID : (int)cMapAnimPlayback.FAILED_FRAME;
    }

    public virtual Rect GetPanel( int inIndex )
    {
        return true == CheckPlayListIndex( inIndex ) ? m_ppPlayList[inIndex].Panel : new Rect(0,0,0,0);
    }

    /// <summary>
    /// Returns the live slot, so changes made through it act on playback directly.
    /// </summary>
    public virtual cPlayTask GetPlayTask( int inIndex )
    {
        return true == CheckPlayListIndex( inIndex ) ? m_ppPlayList[inIndex] : null;
    }

    #endregion


    #region Attributes
    private cPlayTask[] m_ppPlayList = null;
    private int m_iPlayListSize = 0;
    #endregion
}

/// <summary>
/// Growable list of animation settings that copies values in and out, so callers never hold a
/// stored entry.
/// </summary>
[Serializable]
public class cMapAmimSetBase
{
    #region Constructor
    public cMapAmimSetBase()
    {
        m_pSetList = new Array();
    }
    #endregion


    #region Functions
    public virtual bool CheckSetIndex( int i )
    {
        bool bRet = i >= 0;
        if( true == bRet )
            bRet &= i < m_pSetList.length;
        return bRet;
    }


    public virtual int GetCount()
    {
        return m_pSetList.length;
    }

    /// <summary>
    /// Stores a new copy, so the caller may reuse inData afterwards; inData must not be null.
    /// </summary>
    public virtual void AddSet( cSet inData )
    {
        cSet pNewSet = new cSet();
        pNewSet.CopyFrom(inData);
        m_pSetList.Push(pNewSet);
    }

    public virtual void ClearAllSet()
    {
        m_pSetList.Clear();
    }

    /// <summary>
    /// Fills the caller's object and returns true. It returns false and changes nothing when outSet
    /// is null or the index is out of range.
    /// </summary>
    public virtual bool GetSet( int inIndex, cSet outSet )
    {
        bool bRet = false;
        if ( null == outSet )
            goto lbl_return;
        if ( false == CheckSetIndex(inIndex) )
            goto lbl_return;

        outSet.CopyFrom(m_pSetList[inIndex] as cSet);
        bRet = true;

    lbl_return:

        return bRet;
    }
    #endregion


    #region Inner Classes
    [Serializable]
    public class cSet
    {
        #region Constructor
        /// <summary>
        /// Reset sets fScale to 1.0, overriding the field's 0.0 initializer, so a new set starts at
        /// unit scale.
        /// </summary>
        public cSet()
        {
            Reset();
        }
        #endregion

        #region Functions
        public virtual void Reset()
        {
            fBaseW = 0;
            fBaseH = 0;
            fScale = 1.0f;
            iFrame = 0;
            iStart = 0;
            iEnd = 0;
            iMode = 0;
            iFPS = 0;
        }

        public virtual void CopyFrom( cSet inData )
        {
            fBaseW = inData.fBaseW;
            fBaseH = inData.fBaseH;
            fScale = inData.fScale;
            iFrame = inData.iFrame;
            iStart = inData.iStart;
            iEnd = inData.iEnd;
            iMode = inData.iMode;
            iFPS = inData.iFPS;
        }
        #endregion


        #region Attributes
        public float fBaseW = 0.0f;
        public float fBaseH = 0.0f;
        public float fScale = 0.0f;
        public int iFrame = 0;
        public int iStart = 0;
        public int iEnd = 0;
        public int iMode = 0;
        public int iFPS = 0;
        #endregion
    }
    #endregion

    
    #region Attribute
    private Array m_pSetList = null;
    #endregion
}
