/*
 * Runs a debug chat console. Each typed line is either handled locally as a command or sent raw to
 * the server, and every sent line goes into a history that the up and down arrows recall. A button
 * shrinks the window to a small bar and back. The form stays hidden unless main.__define_qa__ is
 * set.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class cFormChat : cGUIForm
{
    private cGUILayout m_CompInfo;
    private cGUIPanel m_CompInfoPanel;
    private cGUIEdit m_CompInput;
    private cGUIButton m_CompSend;
    private cGUIButton m_CompClear;
    private cGUIButton m_CompMinBtn;
    private cGUIButton m_OutputBtn;
    public UnityScript.Lang.Array m_StringList;
    /// <summary>
    /// Position in m_StringList for arrow-key recall. Each send sets it past the end, so Up first
    /// shows the latest line.
    /// </summary>
    public int m_StringIndex;
    public UnityScript.Lang.Array m_OutputStringList;
    /// <summary>
    /// The full-size width and height; both stay zero until the first ToggleMini records them.
    /// </summary>
    private Vector2 m_OrigSize;

	public cFormChat()
    {
        m_StringList = new UnityScript.Lang.Array();
        m_OutputStringList = new UnityScript.Lang.Array();
        m_OrigSize = new Vector2((float)0, (float)0);
	}

    public override void OnNewComponent(cGUIBase obj)
    {
        switch(obj.m_ID) {
            case "1":
                m_CompInfo = (cGUILayout)obj;
                break;
            case "2":
                m_CompInput = (cGUIEdit)obj;
                break;
            case "3":
                m_CompSend = (cGUIButton)obj;
                break;
            case "4":
                m_CompClear = (cGUIButton)obj;
                break;
            case "5":
                m_CompMinBtn = (cGUIButton)obj;
                break;
            case "btn":
                m_OutputBtn = (cGUIButton)obj;
                m_OutputBtn.m_OnMouseClick = OnOutputBtnClick;
                break;
            case "6":
                m_CompInfoPanel = (cGUIPanel)obj;
                m_CompInfoPanel.SetIgnoreMouse(true);
                break;
            case "Close":
                (obj as cGUIButton).m_OnMouseClick = sender => OnCloseButtonClick();
                break;
        }
    }

    public override void OnReady()
    {
        // Send, Clear and the minimise button share OnBtnClick, which tells them apart by m_ID
        // "3", "4" and "5".
        m_CompInfo.m_iMaxLineCount = 100;
        m_CompInfo.m_bAlignToCenter = false;
        m_CompInput.m_iMaxLength = 128;
        m_CompSend.SetCaption("Send");
        m_CompSend.m_OnMouseClick = OnBtnClick;
        m_CompClear.SetCaption("Clear");
        m_CompClear.m_OnMouseClick = OnBtnClick;
        m_CompMinBtn.SetCaption("FormChat");
        m_CompMinBtn.m_OnMouseClick = OnBtnClick;
        m_OutputBtn.SetCaption("Save");
        m_CompInput.m_OnEnter = OnKeyEnter;
        m_CompInput.m_OnKeyDown = OnKeyDown;
    }

    public virtual void OnKeyEnter(cGUIBase obj)
    {
        OnBtnClick(m_CompSend);
    }

    public virtual void OnKeyDown(cGUIBase obj, KeyCode keycode)
    {
        if (keycode == KeyCode.UpArrow)
        {
            // After sending "a" into an empty history, the index is 1 and the list holds one line.
            // Up moves to 0 and shows "a"; Down stops at the last entry.
            if (m_StringIndex - 1 < 0)
                return;
            m_StringIndex--;
            m_CompInput.SetText(m_StringList[m_StringIndex] as string);
        }
        else if (keycode == KeyCode.DownArrow)
        {
            if (m_StringIndex + 1 >= m_StringList.length)
                return;
            m_StringIndex++;
            m_CompInput.SetText(m_StringList[m_StringIndex] as string);
        }
    }

    public virtual void ToggleMini()
    {
        // Both sizes below 1 means nothing has been recorded yet. The current size is saved and
        // the height raised by 1, so this first call falls into the minimise branch.
        if (!(m_OrigSize.x >= 1f) && !(m_OrigSize.y >= 1f))
        {
            m_OrigSize.x = m_Rect.width;
            m_OrigSize.y = m_Rect.height;
            m_Rect.height = m_Rect.height + 1;
        }
        // A height above the saved value means full size: with 300 saved and a height of 301 the
        // window shrinks to 120×40. Restoring sets the height back to 301, so the next call
        // minimises again.
        if (!(m_Rect.height <= m_OrigSize.y))
        {
            m_Rect.width = 120;
            m_Rect.height = 40;
            this.m_CompSend.Hide();
            this.m_CompClear.Hide();
            this.m_CompInfo.Hide();
            return;
        }
        else
        {
            m_Rect.width = m_OrigSize.x;
            m_Rect.height = m_OrigSize.y + 1;
            this.m_CompSend.Show();
            this.m_CompClear.Show();
            this.m_CompInfo.Show();
        }
    }

    public virtual void OnBtnClick(cGUIBase obj)
    {
        String key = obj.m_ID;
        if (key == "3")
        {
            string txt = m_CompInput.GetText();
            // Any text containing "noob" is a local command and is never sent. With exactly two
            // words, the second is "reset" or a script number, run only when that form isn't open,
            // and the window minimises either way.
            if (txt.IndexOf("noob") >= 0)
            {
                String[] subStrList = txt.Split(new char[]{" "[0]});
                if (subStrList.Length == 2)
                {
                    cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormNoobScript));
                    if (form != null && !form.IsVisible())
                    {
                        (form as cFormNoobScript).m_NowScriptType = 0;
                        if(subStrList[1] == "reset")
                            (form as cFormNoobScript).ResetAllFlag();
                        else
                        (form as cFormNoobScript).Run(UnityScript.Lang.UnityBuiltins.parseInt(subStrList[1]));
                    }

                    ToggleMini();
                }
            }
            else if (txt == "shut" && main.g_NetMgr == main.g_NetSlave)
            {
                main.g_NetMgr.Disconnect();
            }
            else if (txt == "rlogin")
            {
                main.ResetToDefault();
            }
            else if (txt.IndexOf("herotest") >= 0)
            {
                cFormHeroCardGet form = main.g_DesktopGame.GetForm(typeof(cFormHeroCardGet)) as cFormHeroCardGet;
                if (form != null)
                {
                    // Builds a level 1 hero with a fixed ID and hands it to cFormHeroCardGet.
                    cHero hero = new cHero();
                    hero.m_iID = 10103005;
                    hero.m_iLevel = 1;
                    hero.UpdateAbility();
                    form.GetHero(hero, true);
                }
            }
            else if (txt.IndexOf("playerinfo") >= 0)
            {
                cFormPlayerInfo form = main.g_DesktopGame.GetForm(typeof(cFormPlayerInfo)) as cFormPlayerInfo;
                if (form != null)
                {
                    form.ShowToFront();

                }
            }
            else if (TcpSocket.MudServerMgr != null)
                TcpSocket.MudServerMgr.SInput.SendData(m_CompInput.GetText());
            // Every Send, command or not, records the text and clears the input. The index is set
            // to the old length + 1, which equals the new length after the Add.
            m_StringIndex = m_StringList.length + 1;
            m_StringList.Add(m_CompInput.GetText());
            m_CompInput.SetText(string.Empty);
            return;
        }
        if (key == "4")
        {
            m_CompInfo.ClearAll();
            // Clear empties the view and replaces the output list with a new empty array.
            m_OutputStringList = new UnityScript.Lang.Array();
            return;
        }
        if (key == "5")
        {
            ToggleMini();
            return;
        }
    }

    /// <summary>
    /// 加入文字
    /// </summary>
    /// <param name="inText">文字</param>
    public virtual void AddTextToInfo(String inText)
    {
        m_CompInfo.ParseMsg(inText);
    }

    /// <summary>
    /// 關閉按下
    /// </summary>
    public override void OnCloseButtonClick()
    {
        this.Hide();
    }

    public override void OnShow()
    {
        // Without main.__define_qa__ the visible flag is cleared directly instead of calling
        // base.OnShow, so the form never appears.
        if(!main.__define_qa__)
            m_bVisible = false;
        else
            base.OnShow();
    }

    public virtual void OnOutputBtnClick(cGUIBase obj)
    {
    }

    public virtual void SaveAccount()
    {
        // Deletes the file at the parsed path if present, then writes every m_OutputStringList
        // entry, coerced to string, as one line of OutputSave.txt.
        String str = cStringTable.ParseFilePath("OutputSave.txt");
        if ((System.IO.File.Exists(str)))
        {
            System.IO.File.Delete(str);
        }
        System.IO.StreamWriter sw = System.IO.File.CreateText("OutputSave.txt");
        if (!RuntimeServices.EqualityOperator(sw, null))
        {
            for (int i = 0; i < m_OutputStringList.Count; i++)
            {
                object obj = m_OutputStringList[i];
                if (!(obj is String))
                    obj = RuntimeServices.Coerce(obj, typeof(String));
                String item = (String)obj;
                sw.WriteLine(item);
            }
            sw.Close();
        }
    }
}
