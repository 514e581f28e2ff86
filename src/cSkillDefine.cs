/*
 * Loads skill animation scripts into a process-wide table and hands out copies of them. A single
 * private instance is built before the class is first used, and it parses the "SkillDefine" script
 * at once; LoadSkill and LoadTest clear the table and parse again. Parse finds the text, strips //
 * comments, and cuts it into brace-balanced Skill blocks with GetBlock. ParseSkill cuts each Skill
 * into Group and Event blocks, GetSkillComponent turns each line inside an Event's braces into a
 * cSkillComponent, and leftover key=value lines set Tag and Delay. GetSkill returns a deep clone,
 * so callers can consume parameter queues without touching the stored definition.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

[System.Serializable]
public class cSkillComponent : IComparable
{
    /// <summary>
    /// Zero-based index of the Group block this command came from, in script order.
    /// </summary>
    public int      m_iGroup            ;
    /// <summary>
    /// Seconds; scripts give milliseconds, e.g. Event 250 becomes 0.25.
    /// </summary>
    public float    m_fStartTime        ;
    public string   m_szCommand         ;
    /// <summary>
    /// Parameter strings in script order, with surrounding quotes already removed.
    /// </summary>
    public Queue    m_aStringParameter  ;

    public cSkillComponent()
    {
        m_aStringParameter = new Queue();
    }

    public virtual cSkillComponent Clone()
    {
        cSkillComponent pClone      = new cSkillComponent();
        pClone.m_iGroup             = m_iGroup;
        pClone.m_fStartTime         = m_fStartTime;
        pClone.m_szCommand          = m_szCommand;
        // The queue itself is copied, so dequeuing from the clone leaves the original's parameters
        // in place; the strings are shared.
        pClone.m_aStringParameter   = m_aStringParameter.Clone() as Queue;
        return pClone;
    }

    /// <summary>
    /// Orders by start time: the difference in seconds is scaled to milliseconds and truncated,
    /// e.g. 0.5 against 0.25 gives 250. Times less than 1 ms apart compare equal, and obj must be a
    /// cSkillComponent.
    /// </summary>
    public virtual int CompareTo(object obj)
    {
        return (int)((m_fStartTime - (obj as cSkillComponent).m_fStartTime) * 1000);
    }
}

[System.Serializable]
public class cSkillAnimation
{
    public string       m_szSkillID         ;
    /// <summary>
    /// Equals the number of Group blocks parsed for this skill.
    /// </summary>
    public int          m_iGroupCount       ;
    public string       m_szTag             ;
    /// <summary>
    /// Seconds, converted from the script's Delay value in milliseconds.
    /// </summary>
    public float        m_fDelay            ;
    /// <summary>
    /// cSkillComponent entries in parse order (by group, then event, then line); they are not
    /// sorted by time here.
    /// </summary>
    public ArrayList    m_aSkillComponent   ;

    public cSkillAnimation()
    {
        m_szTag             = string.Empty;
        m_aSkillComponent   = new ArrayList();
    }

    public virtual cSkillAnimation Clone()
    {
        cSkillAnimation pClone  = new cSkillAnimation();
        pClone.m_szSkillID      = m_szSkillID;
        pClone.m_iGroupCount    = m_iGroupCount;
        pClone.m_szTag          = m_szTag;
        pClone.m_fDelay         = m_fDelay;
        int iCount = m_aSkillComponent.Count;
        for(int i = 0; i < iCount; i++)
            pClone.m_aSkillComponent.Add((m_aSkillComponent[i] as cSkillComponent).Clone());
        return pClone;
    }
}

[System.Serializable]
public class cSkillDefine
{
    private Hashtable m_aAllSkill;

    /// <summary>
    /// Runs once, from the static field initialiser, and parses the default script straight away.
    /// </summary>
    private cSkillDefine()
    {
        m_aAllSkill = new Hashtable();
        reLoad();
    }

    [System.NonSerialized]
    private static cSkillDefine m_SkillDB = new cSkillDefine();

    public static void LoadSkill()
    {
        m_SkillDB.reLoad();
    }

    public static void LoadTest(string szReadFileName)
    {
        m_SkillDB.reLoadTest(szReadFileName);
    }

    public static Hashtable GetAllSkill()
    {
        return m_SkillDB.m_aAllSkill;
    }

    public static bool HasSkill(string szSkillID)
    {
        return m_SkillDB.m_aAllSkill.ContainsKey(szSkillID);
    }

    public static cSkillAnimation GetSkill(string szSkillID)
    {
        // An unknown ID is reported to the log and, when the chat form exists, to its info text;
        // the caller gets null.
        if(!m_SkillDB.m_aAllSkill.ContainsKey(szSkillID))
        {
            Debug.LogError("要求使用不存在技能: " + szSkillID);
            if(main.g_DesktopGame != null)
            {
                cGUIForm pForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormChat));
                if(pForm != null)
                    (pForm as cFormChat).AddTextToInfo("要求使用不存在技能: " + szSkillID);
            }
            return null;
        }
        cSkillAnimation pSkill = m_SkillDB.m_aAllSkill[szSkillID] as cSkillAnimation;
        // A clone, so changes made by the caller never reach the stored definition.
        return pSkill.Clone();
    }

    public virtual void reLoad()
    {
        // Clearing first drops skills that are gone from the script; Hashtable.Add would otherwise
        // throw when an existing ID is added again.
        m_aAllSkill.Clear();
        Parse("SkillDefine");
    }

    public virtual void reLoadTest(string szReadFileName)
    {
        m_aAllSkill.Clear();
        Parse(szReadFileName);
    }

    private bool Parse(string szFile)
    {
        string szText = string.Empty;
        // Lookup order: a loose .txt under Application.dataPath, then "KOGD/<name>" from
        // main.kogdasset, then the same name from Resources, then <name> from Resources. The first
        // non-empty text wins.
        string szPath = Application.dataPath + "/" + szFile + ".txt";
        if(File.Exists(szPath))
            szText = File.ReadAllText(szPath);

        if(szText.Length == 0)
        {
            string szAssetName = "KOGD/" + szFile;
            TextAsset pAsset = null;
            if(main.kogdasset != null)
            {
                pAsset = main.kogdasset.Load(szAssetName) as TextAsset;
                if(pAsset == null)
                    Debug.Log(szAssetName + " not  downloadable");
                else
                    szText = pAsset.text;
            }
            if(szText.Length == 0)
            {
                pAsset = Resources.Load(szAssetName, typeof(TextAsset)) as TextAsset;
                if(null != pAsset)
                    szText = pAsset.text;
            }
            if(szText.Length == 0)
            {
                pAsset = Resources.Load(szFile, typeof(TextAsset)) as TextAsset;
                if(null != pAsset)
                    szText = pAsset.text;
            }
            if(szText.Length == 0)
            {
                Debug.Log(szAssetName + " not found or not readable");
                return false;
            }
        }

        // The trailing newline gives a comment on the last line an end to stop at; without it
        // IndexOf would return -1 and Remove would throw.
        szText = szText + "\n";
        while(true)
        {
            // Each pass removes one // comment up to, but not including, its newline, so the line
            // structure survives for the parsers below.
            int iCommentStart = szText.IndexOf("//");
            if(iCommentStart < 0)
                break;
            int iLineEnd = szText.IndexOf("\n", iCommentStart);
            szText = szText.Remove(iCommentStart, iLineEnd - iCommentStart);
        }

        while(true)
        {
            // GetBlock removes the first Skill block from the text and returns it, and an empty
            // block means none is left. A repeated skill ID makes Hashtable.Add throw.
            string[] aBlock = GetBlock(szText, "Skill ");
            szText = aBlock[0];
            if(aBlock[1].Length <= 0)
                break;
            cSkillAnimation pSkill = ParseSkill(aBlock[1]);
            m_aAllSkill.Add(pSkill.m_szSkillID, pSkill);
        }
        return false;
    }

    private cSkillAnimation ParseSkill(string szScript)
    {
        // The ID is the rest of the header line with spaces, tabs and carriage returns stripped,
        // e.g. "Skill  Fire01" gives "Fire01". The header is removed, but its newline is kept.
        int iLineEnd = szScript.IndexOf("\n");
        int iKeyLength = "Skill ".Length;
        string szSkillID = szScript.Substring(iKeyLength, iLineEnd - iKeyLength);
        szSkillID = szSkillID.Replace(" ", string.Empty);
        szSkillID = szSkillID.Replace("\r", string.Empty);
        szSkillID = szSkillID.Replace("\t", string.Empty);
        szScript = szScript.Remove(0, iLineEnd);

        cSkillAnimation pSkill = new cSkillAnimation();
        pSkill.m_szSkillID = szSkillID;

        // Group blocks are numbered 0, 1, ... in the order GetBlock takes them, and every Event
        // inside a group inherits that number.
        int iGroup = 0;
        while(true)
        {
            string[] aGroup = GetBlock(szScript, "Group ");
            szScript = aGroup[0];
            if(aGroup[1].Length <= 0)
                break;
            while(true)
            {
                string[] aEvent = GetBlock(aGroup[1], "Event ");
                aGroup[1] = aEvent[0];
                if(aEvent[1].Length <= 0)
                    break;
                int iEventLineEnd = aEvent[1].IndexOf("\n");
                int iEventKeyLength = "Event ".Length;
                // The Event header holds milliseconds, e.g. "Event 250" gives 0.25 s.
                float fTime = float.Parse(aEvent[1].Substring(iEventKeyLength, iEventLineEnd - iEventKeyLength));
                fTime *= 0.001f;
                // The number is cut out so that GetSkillComponent sees only the keyword and the
                // braces that follow.
                aEvent[1] = aEvent[1].Remove(iEventKeyLength, iEventLineEnd - iEventKeyLength);
                Queue aComponent = GetSkillComponent(iGroup, fTime, aEvent[1]);
                while(aComponent.Count > 0)
                    pSkill.m_aSkillComponent.Add(aComponent.Dequeue() as cSkillComponent);
            }
            iGroup++;
        }

        // Group blocks are gone by now, so only lines outside them remain. Any line with "="
        // becomes a skill parameter once all whitespace is removed, e.g. "Delay = 300" gives Delay
        // and 300.
        string[] aLines = szScript.Split(new char[]{'\n'});
        int iLineCount = aLines.Length;
        for(int i = 0; i < iLineCount; i++)
        {
            string szLine = aLines[i];
            int iEqual = szLine.IndexOf("=");
            if(iEqual < 0)
                continue;
            szLine = szLine.Replace("\r", string.Empty);
            szLine = szLine.Replace("\t", string.Empty);
            szLine = szLine.Replace("\n", string.Empty);
            szLine = szLine.Replace(" ", string.Empty);
            iEqual = szLine.IndexOf("=");
            string szCommand = szLine.Substring(0, iEqual);
            iEqual++;
            string szValue = szLine.Substring(iEqual, szLine.Length - iEqual);
            ParseSkillParameter(pSkill, szCommand, szValue);
        }
        pSkill.m_iGroupCount = iGroup;
        return pSkill;
    }

    /// <summary>
    /// Only Tag and Delay are recognised, and other commands are ignored; Delay is converted from
    /// milliseconds to seconds.
    /// </summary>
    private void ParseSkillParameter(cSkillAnimation pSkill, string szCommand, string szValue)
    {
        if(szCommand == "Tag")
            pSkill.m_szTag = szValue;
        else if(szCommand == "Delay")
            pSkill.m_fDelay = float.Parse(szValue) * 0.001f;
    }

    /// <summary>
    /// Reads only the text between the first "{" and the next "}". Each line holding both "(" and
    /// ")" becomes one component carrying iGroup and fTime, and lines without them are skipped.
    /// </summary>
    private Queue GetSkillComponent(int iGroup, float fTime, string szScript)
    {
        Queue aResult = new Queue();
        int iBrace = szScript.IndexOf("{");
        szScript = szScript.Remove(0, iBrace + 1);
        iBrace = szScript.IndexOf("}");
        szScript = szScript.Remove(iBrace, szScript.Length - iBrace);

        string[] aLines = szScript.Split(new char[]{'\n'});
        int iLineCount = aLines.Length;
        for(int i = 0; i < iLineCount; i++)
        {
            string szLine = aLines[i];
            szLine = szLine.Replace("\r", string.Empty);
            szLine = szLine.Replace("\t", string.Empty);
            szLine = szLine.Replace("\n", string.Empty);
            if(szLine.Length <= 0)
                continue;

            cSkillComponent pComponent = new cSkillComponent();
            pComponent.m_iGroup     = iGroup;
            pComponent.m_fStartTime = fTime;
            int iOpen = szLine.IndexOf("(");
            if(iOpen < 0)
                continue;
            pComponent.m_szCommand = szLine.Substring(0, iOpen);
            pComponent.m_szCommand = pComponent.m_szCommand.Replace(" ", string.Empty);
            int iClose = szLine.IndexOf(")");
            if(iClose < 0)
                continue;
            iOpen++;
            // Arguments are split at every comma. Unquoted ones lose all spaces, while a quoted
            // one keeps only what lies between its quotes, spaces included. Example: Play("Hit 1",
            // 2) gives command Play and parameters "Hit 1" and "2".
            string[] aParams = szLine.Substring(iOpen, iClose - iOpen).Split(new char[]{','});
            int iParamCount = aParams.Length;
            for(int p = 0; p < iParamCount; p++)
            {
                int iQuote = aParams[p].IndexOf("\"");
                if(iQuote < 0)
                {
                    aParams[p] = aParams[p].Replace(" ", string.Empty);
                    pComponent.m_aStringParameter.Enqueue(aParams[p]);
                }
                else
                {
                    int iQuoteEnd = aParams[p].IndexOf("\"", iQuote + 1);
                    if(iQuoteEnd > 0)
                    {
                        aParams[p] = aParams[p].Remove(0, iQuote + 1);
                        iQuoteEnd = aParams[p].IndexOf("\"");
                        if(iQuoteEnd >= 0)
                        {
                            aParams[p] = aParams[p].Remove(iQuoteEnd, aParams[p].Length - iQuoteEnd);
                            pComponent.m_aStringParameter.Enqueue(aParams[p]);
                        }
                    }
                    else
                    {
                        // With no closing quote, the argument is kept with its spaces removed and
                        // its quote mark included.
                        aParams[p] = aParams[p].Replace(" ", string.Empty);
                        pComponent.m_aStringParameter.Enqueue(aParams[p]);
                    }
                }
            }
            aResult.Enqueue(pComponent);
        }
        return aResult;
    }

    /// <summary>
    /// Returns the text with the block removed, then the block itself, which runs from the first
    /// szKeyWord through its matching "}". When the keyword is absent, the block is empty and the
    /// text is unchanged.
    /// </summary>
    private string[] GetBlock(string szScript, string szKeyWord)
    {
        string[] aResult = new string[2];
        aResult[0] = szScript;
        aResult[1] = string.Empty;
        int iStart = szScript.IndexOf(szKeyWord);
        if(iStart >= 0)
        {
            int iOpenCount  = 0;
            int iCloseCount = 0;
            // Both searches start at the keyword, so braces before it are not counted.
            int iLastOpen   = iStart - 1;
            int iLastClose  = iStart - 1;
            while(true)
            {
                int iOpen  = szScript.IndexOf("{", iLastOpen + 1);
                int iClose = szScript.IndexOf("}", iLastClose + 1);
                // With unbalanced braces, the failure is logged and the block stays empty, which
                // ends the caller's loop.
                if(iClose < 0)
                {
                    Debug.Log("SkillDefine解析失敗! { 與 } 數量不相符 KeyWord = " + szKeyWord + "\n szScript = " + szScript);
                    if(iLastClose >= iStart)
                        szScript = szScript.Remove(iStart, iLastClose - iStart);
                    break;
                }
                // Whichever brace comes first is counted. Example: in "K{a{b}c}" the opens at 1
                // and 3 are counted, then the closes at 5 and 7; the counts match at 7, and the
                // block is the whole "K{a{b}c}".
                if(iOpen > iClose || iOpen < 0)
                {
                    iCloseCount++;
                    iLastClose = iClose;
                }
                else
                {
                    iOpenCount++;
                    iLastOpen = iOpen;
                }
                if(iOpenCount == iCloseCount)
                {
                    iLastClose++;
                    aResult[1] = szScript.Substring(iStart, iLastClose - iStart);
                    aResult[0] = szScript.Remove(iStart, iLastClose - iStart);
                    break;
                }
            }
        }
        return aResult;
    }
}
