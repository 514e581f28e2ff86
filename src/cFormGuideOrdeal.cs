/*
 * Shows up to five selectable entries from the server plus one "first" entry, and sends an ordeal
 * command when the player picks one. OnNewComponent stores each layout component by its m_ID and,
 * for row items, at index m_iTag. OnReady sets the captions and colors, and OnShow makes the form
 * modal. OpenGuideOrdeal fills the rows and ServerSetFirst fills the first entry. A row click
 * sends "ordeal 15" with the row's SNO, and the fBtn click sends "ordeal 13". Either send then
 * hides the HUD, raid and common forms, hides this form and sets m_bOrdealGuide.
 */
using System;

[Serializable]
public class cFormGuideOrdeal : cGUIForm
{
    public cGUILabel m_LblTitle;

    /// <summary>
    /// Indexed by m_iTag from 0 to 4. The same index ties a button to its level, kingdom and name
    /// labels and to its m_szSNO entry.
    /// </summary>
    public cGUIButton[] m_BtnSelect;

    public cGUILabel[] m_LblLv;

    public cGUILabel[] m_LblKingdom;

    public cGUILabel[] m_LblName;

    /// <summary>
    /// This is the string sent for each row. When it is null or empty, a click on that row only
    /// closes the form.
    /// </summary>
    public string[] m_szSNO;

    public cGUIButton m_BtnExit;

    public int m_iMobID;

    public cGUILabel m_LabelfKingdom;

    public cGUILabel m_LabelfLv;

    public cGUILabel m_LabelfPlayer;

    public cGUILabel m_LabelfTitle;

    public cGUILabel m_LabelsLv;

    public cGUILabel m_LabelsPlayer;

    public cGUILabel m_LabelsTitle;

    public cGUIButton m_Btnf;

    /// <summary>
    /// This is the first argument of both ordeal commands. Nothing in this class assigns it, so it
    /// must be set before any click.
    /// </summary>
    public int m_iSelectOrdealNum;

    public cFormGuideOrdeal()
    {
        // Every row array has five slots to match the fixed loops in OnLanguage and
        // OpenGuideOrdeal, so layout tags must be 0 to 4.
        m_BtnSelect = new cGUIButton[5];
        m_LblLv = new cGUILabel[5];
        m_LblKingdom = new cGUILabel[5];
        m_LblName = new cGUILabel[5];
        m_szSNO = new string[5];
    }
    /// <summary>
    /// Runs once for each layout component and routes it by m_ID. Row items are stored at their
    /// m_iTag so later loops can reach them by index. Unmatched IDs are not stored.
    /// </summary>
    public override void OnNewComponent(cGUIBase obj)
    {
        string text = obj.m_ID;
        if (text == "title")
        {
            m_LblTitle = obj as cGUILabel;
        }
        else if (text == "btn")
        {
            // All row buttons share OnSelectClick, which reads the tag back to find its row.
            m_BtnSelect[obj.m_iTag] = obj as cGUIButton;
            m_BtnSelect[obj.m_iTag].m_OnMouseClick = OnSelectClick;
        }
        else if (text == "lv")
        {
            m_LblLv[obj.m_iTag] = obj as cGUILabel;
            m_LblLv[obj.m_iTag].SetIgnoreMouse(ignore: true);
        }
        else if (text == "kg")
        {
            m_LblKingdom[obj.m_iTag] = obj as cGUILabel;
            m_LblKingdom[obj.m_iTag].SetIgnoreMouse(ignore: true);
        }
        else if (text == "name")
        {
            m_LblName[obj.m_iTag] = obj as cGUILabel;
            m_LblName[obj.m_iTag].SetIgnoreMouse(ignore: true);
        }
        else if (text == "exit")
        {
            m_BtnExit = obj as cGUIButton;
            m_BtnExit.m_OnMouseClick = sender => OnExitClick(sender as cGUIButton);
        }
        else if (text == "fKD")
        {
            m_LabelfKingdom = obj as cGUILabel;
            m_LabelfKingdom.SetIgnoreMouse(ignore: true);
        }
        else if (text == "fLv")
        {
            m_LabelfLv = obj as cGUILabel;
            m_LabelfLv.SetIgnoreMouse(ignore: true);
        }
        else if (text == "fPlayer")
        {
            m_LabelfPlayer = obj as cGUILabel;
            m_LabelfPlayer.SetIgnoreMouse(ignore: true);
        }
        else if (text == "fTitle")
        {
            m_LabelfTitle = obj as cGUILabel;
            m_LabelfTitle.SetIgnoreMouse(ignore: true);
        }
        else if (text == "fBtn")
        {
            m_Btnf = obj as cGUIButton;
            m_Btnf.m_OnMouseClick = sender => OnfClick(sender as cGUIButton);
        }
        else if (text == "fPnl")
        {
            // The panel is not kept; it is only made to ignore the mouse.
            obj.SetIgnoreMouse(ignore: true);
        }
    }
    public override void OnReady()
    {
        // A click on the form itself closes it.
        m_OnMouseClick = OnClick;
        // OnLanguage dereferences the stored title, row and fTitle labels, so the layout must have
        // supplied all of them by this point.
        OnLanguage();
    }
    public override void OnLanguage()
    {
        m_LblTitle.SetCaption(main.g_StringTable.GetMessage("guildselect_0000"));
        m_LblTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
        for (int i = 0; i < 5; i++)
        {
            m_LblLv[i].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
            m_LblKingdom[i].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
            m_LblName[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        }
        m_LabelfTitle.SetCaption(main.g_StringTable.GetMessage("UIFirstRaid_0001"));
    }
    public virtual void OnSelectClick(cGUIBase obj)
    {
        // Rows blanked by OpenGuideOrdeal land here and just close the form.
        if (m_szSNO[obj.m_iTag] == null || m_szSNO[obj.m_iTag].Length == 0)
        {
            Hide();
        }
        else if (TcpSocket.MudServerMgr != null)
        {
            object obj2 = null;
            // The command is "ordeal 15 <ordeal number> <row SNO>". For example, ordeal 7 with SNO
            // "A12" sends "ordeal 15 7 A12".
            TcpSocket.MudServerMgr.SInput.SendData("ordeal 15 " + m_iSelectOrdealNum + " " + m_szSNO[obj.m_iTag]);
            // Each form is hidden only if GetForm finds it; a null result skips that form.
            obj2 = main.g_DesktopGame.GetForm(typeof(cFormMainBottom));
            if (obj2 != null)
            {
                (obj2 as cFormMainBottom).Hide();
            }
            obj2 = main.g_DesktopGame.GetForm(typeof(cFormMainTop));
            if (obj2 != null)
            {
                (obj2 as cFormMainTop).Hide();
            }
            obj2 = main.g_DesktopGame.GetForm(typeof(cFormMainBubble));
            if (obj2 != null)
            {
                (obj2 as cFormMainBubble).Hide();
            }
            obj2 = main.g_DesktopGame.GetForm(typeof(cFormRaid02));
            if (obj2 != null)
            {
                (obj2 as cFormRaid02).Hide();
            }
            obj2 = main.g_DesktopGame.GetForm(typeof(cFormRaid03));
            if (obj2 != null)
            {
                (obj2 as cFormRaid03).Hide();
            }
            obj2 = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
            if (obj2 != null)
            {
                (obj2 as cFormCommon).Hide();
            }
            Hide();
            // The flag is set only after a send. If MudServerMgr is null, nothing is sent or
            // hidden and the form stays open.
            main.g_PlayerProp.m_bOrdealGuide = true;
        }
    }
    public virtual void OnClick(cGUIBase obj)
    {
        Hide();
    }
    public virtual void OnExitClick(cGUIButton obj)
    {
        Hide();
    }
    public virtual void OnfClick(cGUIButton obj)
    {
        // Needs TcpSocket.MudServerMgr to be non-null. It sends "ordeal 13 <ordeal number>" with
        // no row string and then hides the same forms as a row click.
        TcpSocket.MudServerMgr.SInput.SendData("ordeal 13 " + m_iSelectOrdealNum);
        object obj2 = null;
        obj2 = main.g_DesktopGame.GetForm(typeof(cFormMainBottom));
        if (obj2 != null)
        {
            (obj2 as cFormMainBottom).Hide();
        }
        obj2 = main.g_DesktopGame.GetForm(typeof(cFormMainTop));
        if (obj2 != null)
        {
            (obj2 as cFormMainTop).Hide();
        }
        obj2 = main.g_DesktopGame.GetForm(typeof(cFormMainBubble));
        if (obj2 != null)
        {
            (obj2 as cFormMainBubble).Hide();
        }
        obj2 = main.g_DesktopGame.GetForm(typeof(cFormRaid02));
        if (obj2 != null)
        {
            (obj2 as cFormRaid02).Hide();
        }
        obj2 = main.g_DesktopGame.GetForm(typeof(cFormRaid03));
        if (obj2 != null)
        {
            (obj2 as cFormRaid03).Hide();
        }
        obj2 = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
        if (obj2 != null)
        {
            (obj2 as cFormCommon).Hide();
        }
        Hide();
        main.g_PlayerProp.m_bOrdealGuide = true;
    }
    /// <summary>
    /// mixArray holds one sub-array per row in the form [SNO string, kingdom value, level, name].
    /// Rows at or beyond GetCount are hidden and cleared, so entries from an earlier fill do not
    /// stay clickable.
    /// </summary>
    public virtual void OpenGuideOrdeal(MudDataMixedArray mixArray)
    {
        int count = mixArray.GetCount();
        for (int i = 0; i < 5; i++)
        {
            MudDataMixedArray item_MIXEDARRAY = mixArray.GetItem_MIXEDARRAY(i);
            if (i < count)
            {
                m_BtnSelect[i].Show();
                m_szSNO[i] = item_MIXEDARRAY.GetItem_STRING(0);
                // The kingdom name is read from the string table at key 12701014 plus the row's
                // value. A value of 2 gives key "12701016".
                int num = 12701014 + item_MIXEDARRAY.GetItem_INT(1);
                m_LblKingdom[i].SetCaption(main.g_StringTable.GetString(num.ToString(), "string_content"));
                int item_INT = item_MIXEDARRAY.GetItem_INT(2);
                // A level of 35 shows as "Lv. 35".
                m_LblLv[i].SetCaption("Lv. " + item_INT);
                m_LblName[i].SetCaption(item_MIXEDARRAY.GetItem_STRING(3));
            }
            else
            {
                m_BtnSelect[i].Hide();
                // Clearing the SNO also makes OnSelectClick close the form for this row.
                m_szSNO[i] = string.Empty;
                m_LblKingdom[i].SetCaption(string.Empty);
                m_LblLv[i].SetCaption(string.Empty);
                m_LblName[i].SetCaption(string.Empty);
            }
        }
    }
    public override void OnShow()
    {
        main.g_DesktopGame.SetModal(this);
    }
    /// <summary>
    /// The array is flat: [kingdom value, level, name]. A -1 in the first slot means there is no
    /// first entry, so the UIFirstRaid_0002 message shows and the level and player are blanked.
    /// </summary>
    public virtual void ServerSetFirst(MudDataMixedArray mixArray)
    {
        if (mixArray.GetItem_INT(0) == -1)
        {
            m_LabelfKingdom.SetCaption(main.g_StringTable.GetMessage("UIFirstRaid_0002"));
            m_LabelfLv.SetCaption(string.Empty);
            m_LabelfPlayer.SetCaption(string.Empty);
        }
        else
        {
            int num = 12701014 + mixArray.GetItem_INT(0);
            // The key is derived the same way as in OpenGuideOrdeal, 12701014 plus the value.
            m_LabelfKingdom.SetCaption(main.g_StringTable.GetString(num.ToString(), "string_content"));
            int item_INT = mixArray.GetItem_INT(1);
            m_LabelfLv.SetCaption("Lv. " + item_INT);
            m_LabelfPlayer.SetCaption(mixArray.GetItem_STRING(2));
        }
    }
}
