/*
 * Runs a short timed shuffle that flashes randomly chosen icons and captions on a GUI panel and
 * label, then settles on a chosen final icon and caption. Icons arrive asynchronously through
 * LoadEnd after AddIcon, and captions are added directly with AddString. StartRandom sets the
 * targets, resets the timers, locks the desktop buttons and requests the final icon. Update must
 * then run every frame: it ticks at intervals that double each time, counting down a one-second
 * budget. When the budget is used up, it shows the final result, unlocks the buttons and invokes
 * the callback with true.
 */
using UnityEngine;

[System.Serializable]
public class cRandomSystem
{
    /// <summary>
    /// Icons and strings are read by the same index during the shuffle, so the string at position n
    /// is shown with the icon at position n; an index past either list yields null.
    /// </summary>
    UnityScript.Lang.Array m_IconList = new UnityScript.Lang.Array();     //圖清單
    UnityScript.Lang.Array m_StringList = new UnityScript.Lang.Array();   //字串清單

    cGUIPanel   m_Panel;//圖示面板
    cGUILabel   m_Label;//標籤        
    bool        m_bChange = false;//開始轉換
    float       m_fDeltaTime = 0;//暫存時間(轉換遞增)
    /// <summary>
    /// Remaining shuffle budget in seconds; each tick subtracts the time gathered since the
    /// previous tick, and the shuffle finishes once it is zero or below.
    /// </summary>
    float       m_fElapsedTime = 1f;//持續時間 
    /// <summary>
    /// Wait before the next tick, doubled after every tick so the shuffle slows down; from
    /// StartRandom's 0.005 the waits run 0.005, 0.01, 0.02 up to 0.64, whose running total first
    /// passes one second on the eighth tick.
    /// </summary>
    float       m_fGapTime = 0.01f;//轉換時間間隔(遞增)
    /// <summary>
    /// Index shown on the previous tick, compared against each new pick to allow one retry on a
    /// repeat.
    /// </summary>
    int         m_iTemp;//暫存
    tRandonEnd  m_FunctionOnRandonEnd;//隨機結束函式
    Texture2D       m_Texture2D;//最終結果圖示
    string      m_szString;//最終結果字串

    void SetFinalIcon(string name)
    {
        string pathname = "Assets/Resources/Interface/Texture/" + name;
        main.g_ResourcesMgr.LoadIcon(pathname, FinalIconLoadEnd);
    }
    public virtual void FinalIconLoadEnd(object obj)
    {
        this.m_Texture2D = obj as Texture2D;
    }
    void SetFinalString(string szStr)
    {
        m_szString = szStr;
    }

    public virtual void AddIcon(string name)
    {
        string pathname = "Assets/Resources/Interface/Texture/" + name;
        main.g_ResourcesMgr.LoadIcon(pathname, LoadEnd);
    }

    public virtual void LoadEnd(object obj)
    {
        if (obj == null)
        {
            return;
        }
        Texture2D icon = obj as Texture2D;
        string name = icon.name;

        // A texture whose name is loading is skipped, so it never takes part in the shuffle.
        if (name != "loading")
            m_IconList.Add(icon);
    }
    public virtual void AddString(string szStr)
    {
        m_StringList.Add(szStr);
    }
    Texture2D GetIcon(int index)
    {
        if (index >= 0 && index < m_IconList.length)
        {
            return m_IconList[index] as Texture2D;
        }
        return null;
    }

    string GetString(int index)
    {
        if (index >= 0 && index < m_StringList.length)
        {
            return m_StringList[index] as string;
        }
        return null;
    }

    int GetIconCount()
    {
        return m_IconList.Count;
    }
    public virtual void ClearAll()
    {
        m_IconList.Clear();
        m_StringList.Clear();
    }

    public virtual void Update()
    {
        if (!m_bChange) return;

        //結束
        if (m_fElapsedTime <= 0)
        {
            if (null != m_Panel)
            {
                m_Panel.m_GUIStyle.normal.background = this.m_Texture2D;
            }
            if (null != m_Label)
            {
                m_Label.SetCaption(this.m_szString);
            }
            m_bChange = false;
            ((cGUIDesktop)(main.g_DesktopGame)).SetLockButton(false);

            //callback
            if (null != m_FunctionOnRandonEnd)
            {
                m_FunctionOnRandonEnd(true);
            }
        }

        // Dividing by timeScale turns the scaled frame time back into real seconds, so with
        // timeScale 0.5 the shuffle still lasts about one real second.
        m_fDeltaTime += Time.deltaTime / Time.timeScale;
        if (m_fDeltaTime >= m_fGapTime)
        {
            m_fElapsedTime -= m_fDeltaTime;
            m_fGapTime += m_fGapTime;
            m_fDeltaTime = 0;

            int index;
            // With one icon or none the index stays 0; for an empty list GetIcon then returns null
            // and the panel background is cleared.
            if (this.GetIconCount() > 1)
            {
                // Reseeding from the frame count and, on a repeat, from the time in milliseconds
                // gives just one retry, so the same index can still come up twice in a row.
                Random.seed = Time.renderedFrameCount;
                index = Random.Range(0, this.GetIconCount());
                if (m_iTemp == index)
                {
                    Random.seed = (int)(Time.time * 1000);
                    index = Random.Range(0, this.GetIconCount());
                }
                if (Time.renderedFrameCount == 0)
                {
                    index = 0;
                }
            }
            else
            {
                index = 0;
            }

            if (null != m_Panel) m_Panel.m_GUIStyle.normal.background = this.GetIcon(index);
            if (null != m_Label) m_Label.SetCaption(this.GetString(index));
            m_iTemp = index;
        }

    }//Update
    public virtual void StartRandom(cGUIPanel pPanel, cGUILabel pLabel, string szIcon, string szString)
    {
        StartRandom(pPanel, pLabel, szIcon, szString, null);
    }

    public virtual void StartRandom(cGUIPanel pPanel, cGUILabel pLabel, string szIcon, string szString, tRandonEnd OnRandonEnd)
    {

        m_Panel = pPanel;
        m_Label = pLabel;

        m_bChange = true;
        m_fDeltaTime = 0;
        m_fElapsedTime = 1f;
        m_fGapTime = 0.005f;

        ((cGUIDesktop)(main.g_DesktopGame)).SetLockButton(true, false);

        m_FunctionOnRandonEnd = OnRandonEnd;

        // The final icon loads asynchronously; the panel receives whatever m_Texture2D holds when
        // the budget runs out.
        this.SetFinalIcon(szIcon);
        this.SetFinalString(szString);
    }
}
