/*
 * Lists up to five selectable candidates plus a first ("f") and second ("s") entry, and sends raid
 * commands for the player's choice. OnNewComponent stores components by m_ID and m_iTag, OnReady
 * sets the texts and OnShow makes the form modal. ReSet hides and clears all rows, and SetBtn then
 * reveals and fills the rows it is given. ServerSetFirst fills the f and s entries, keeps their
 * SNOs and enables their buttons only when an entry exists. A row click sends "raid 6" and stays
 * open, while the f and s buttons send "raid 7" or "raid 8" and close. GuideIsOK hides the HUD and
 * raid forms, restores the area type when needed, and hides this form.
 */
using System;

[Serializable]
public class cFormGuideSelect : cGUIForm
{
    public cGUILabel m_LblTitle;

    public cGUIButton[] m_BtnSelect;

    public cGUILabel[] m_LblLv;

    public cGUILabel[] m_LblKingdom;

    public cGUILabel[] m_LblName;

    /// <summary>
    /// Each row's GUID is set by SetBtn. Empty entries, as ReSet leaves them, make a click on that
    /// row close the form.
    /// </summary>
    public string[] m_szGUID;

    public cGUIButton m_BtnExit;

    /// <summary>
    /// This is the first argument of every raid command here. No code in this class assigns it.
    /// </summary>
    public int m_iMobID;

    public cGUILabel m_LabelfKingdom;

    public cGUILabel m_LabelfLv;

    public cGUILabel m_LabelfPlayer;

    public cGUILabel m_LabelfTitle;

    public cGUILabel m_LabelsKingdom;

    public cGUILabel m_LabelsLv;

    public cGUILabel m_LabelsPlayer;

    public cGUILabel m_LabelsTitle;

    public cGUIButton m_Btnf;

    public cGUIButton m_Btns;

    /// <summary>
    /// ServerSetFirst captures the SNOs for the f and s entries. Each keeps its old value when a
    /// later update has no entry, but the matching button then ignores the mouse.
    /// </summary>
    public string m_szSNOf;

    public string m_szSNOs;

    public cFormGuideSelect()
    {
        // Five slots per row array means layout tags and SetBtn indices must be 0 to 4.
        m_BtnSelect = new cGUIButton[5];
        m_LblLv = new cGUILabel[5];
        m_LblKingdom = new cGUILabel[5];
        m_LblName = new cGUILabel[5];
        m_szGUID = new string[5];
        m_szSNOf = string.Empty;
        m_szSNOs = string.Empty;
    }
    /// <summary>
    /// Routes each layout component by m_ID. Row items go into the arrays at m_iTag, and unmatched
    /// IDs are not stored.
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
        else if (text == "sKD")
        {
            m_LabelsKingdom = obj as cGUILabel;
            m_LabelsKingdom.SetIgnoreMouse(ignore: true);
        }
        else if (text == "sLv")
        {
            m_LabelsLv = obj as cGUILabel;
            m_LabelsLv.SetIgnoreMouse(ignore: true);
        }
        else if (text == "sPlayer")
        {
            m_LabelsPlayer = obj as cGUILabel;
            m_LabelsPlayer.SetIgnoreMouse(ignore: true);
        }
        else if (text == "sTitle")
        {
            m_LabelsTitle = obj as cGUILabel;
            m_LabelsTitle.SetIgnoreMouse(ignore: true);
        }
        else if (text == "fBtn")
        {
            m_Btnf = obj as cGUIButton;
            m_Btnf.m_OnMouseClick = sender => OnfClick(sender as cGUIButton);
        }
        else if (text == "sBtn")
        {
            m_Btns = obj as cGUIButton;
            m_Btns.m_OnMouseClick = sender => OnsClick(sender as cGUIButton);
        }
        else if (text == "fPnl")
        {
            obj.SetIgnoreMouse(ignore: true);
        }
    }
    public override void OnReady()
    {
        m_OnMouseClick = OnClick;
        // OnLanguage dereferences the title, row, fTitle and sTitle labels, so the layout must
        // have supplied them by now.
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
        m_LabelsTitle.SetCaption(main.g_StringTable.GetMessage("UIFirstRaid_0003"));
    }
    public virtual void OnSelectClick(cGUIBase obj)
    {
        // A valid click only sends and leaves the form open. GuideIsOK is the method here that
        // hides it together with the HUD forms.
        if (m_szGUID[obj.m_iTag] == null || m_szGUID[obj.m_iTag].Length == 0)
        {
            Hide();
        }
        else if (TcpSocket.MudServerMgr != null)
        {
            // For example, mob 3001 with GUID "G1" sends "raid 6 3001 G1".
            TcpSocket.MudServerMgr.SInput.SendData("raid 6 " + m_iMobID + " " + m_szGUID[obj.m_iTag]);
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
        // Needs MudServerMgr to be non-null. The button takes mouse input only after
        // ServerSetFirst has found a first entry.
        TcpSocket.MudServerMgr.SInput.SendData("raid 7 " + m_iMobID + " " + m_szSNOf);
        Hide();
    }
    public virtual void OnsClick(cGUIButton obj)
    {
        // This mirrors OnfClick for the second entry, using command 8 and m_szSNOs.
        TcpSocket.MudServerMgr.SInput.SendData("raid 8 " + m_iMobID + " " + m_szSNOs);
        Hide();
    }
    /// <summary>
    /// SetBtn only reveals the indices it is given, so this must run before a new list is loaded;
    /// otherwise rows from an older list stay visible.
    /// </summary>
    public virtual void ReSet()
    {
        for (int i = 0; i < 5; i++)
        {
            m_BtnSelect[i].SetVisible(false);
            m_LblKingdom[i].SetVisible(false);
            m_LblLv[i].SetVisible(false);
            m_LblName[i].SetVisible(false);
            m_szGUID[i] = string.Empty;
        }
    }
    /// <summary>
    /// Items 0 and 1 of mixArray are sub-arrays for the f and s entries. Each is either empty or
    /// [SNO, kingdom value, level, name]. An entry gets the Btn190 icon and an active button, while
    /// an empty one gets a placeholder message, another icon and a button that ignores the mouse.
    /// </summary>
    public virtual void ServerSetFirst(MudDataMixedArray mixArray)
    {
        MudDataMixedArray item_MIXEDARRAY = mixArray.GetItem_MIXEDARRAY(0);
        int num;
        int item_INT;
        if (item_MIXEDARRAY.GetCount() > 0)
        {
            m_szSNOf = item_MIXEDARRAY.GetItem_STRING(0);
            // The string-table key is 12701014 plus the value, so a value of 3 looks up
            // "12701017".
            num = 12701014 + item_MIXEDARRAY.GetItem_INT(1);
            m_LabelfKingdom.SetCaption(main.g_StringTable.GetString(num.ToString(), "string_content"));
            item_INT = item_MIXEDARRAY.GetItem_INT(2);
            m_LabelfLv.SetCaption("Lv. " + item_INT);
            m_LabelfPlayer.SetCaption(item_MIXEDARRAY.GetItem_STRING(3));
            m_Btnf.SetIcon("Interface/Texture/Btn190");
            m_Btnf.SetIgnoreMouse(ignore: false);
        }
        else
        {
            // A missing first entry shows UIFirstRaid_0002, and a missing second entry shows
            // UIFirstRaid_0004.
            m_LabelfKingdom.SetCaption(main.g_StringTable.GetMessage("UIFirstRaid_0002"));
            m_LabelfLv.SetCaption(string.Empty);
            m_LabelfPlayer.SetCaption(string.Empty);
            m_Btnf.SetIcon("Interface/Texture/Base_ small004");
            m_Btnf.SetIgnoreMouse(ignore: true);
        }
        MudDataMixedArray item_MIXEDARRAY2 = mixArray.GetItem_MIXEDARRAY(1);
        if (item_MIXEDARRAY2.GetCount() > 0)
        {
            m_szSNOs = item_MIXEDARRAY2.GetItem_STRING(0);
            num = 12701014 + item_MIXEDARRAY2.GetItem_INT(1);
            m_LabelsKingdom.SetCaption(main.g_StringTable.GetString(num.ToString(), "string_content"));
            item_INT = item_MIXEDARRAY2.GetItem_INT(2);
            m_LabelsLv.SetCaption("Lv. " + item_INT);
            m_LabelsPlayer.SetCaption(item_MIXEDARRAY2.GetItem_STRING(3));
            m_Btns.SetIcon("Interface/Texture/Btn190");
            m_Btns.SetIgnoreMouse(ignore: false);
        }
        else
        {
            m_LabelsKingdom.SetCaption(main.g_StringTable.GetMessage("UIFirstRaid_0004"));
            m_LabelsLv.SetCaption(string.Empty);
            m_LabelsPlayer.SetCaption(string.Empty);
            m_Btns.SetIcon("Interface/Texture/Base_ small004");
            m_Btns.SetIgnoreMouse(ignore: true);
        }
    }
    /// <summary>
    /// iIndex must be 0 to 4. The level text is the guildselect_0001 message with "&lt;LV&gt;"
    /// replaced by the number, so level 40 puts "40" there.
    /// </summary>
    public virtual void SetBtn(int iIndex, string szGUID, int iKingdom, int iLevel, string szName)
    {
        m_BtnSelect[iIndex].SetVisible(true);
        m_LblLv[iIndex].SetVisible(true);
        m_LblKingdom[iIndex].SetVisible(true);
        m_LblName[iIndex].SetVisible(true);
        string message = main.g_StringTable.GetMessage("guildselect_0001");
        message = message.Replace("<LV>", iLevel.ToString());
        // The kingdom comes from the regionareainfo messages at 1000 plus iKingdom, so iKingdom 2
        // reads entry 1002. This differs from the string-table key used in ServerSetFirst.
        m_LblKingdom[iIndex].SetCaption(main.g_StringTable.GetMessage("regionareainfo", 1000 + iKingdom));
        m_LblLv[iIndex].SetCaption(message);
        m_LblName[iIndex].SetCaption(szName);
        m_szGUID[iIndex] = szGUID;
    }
    public override void OnShow()
    {
        main.g_DesktopGame.SetModal(this);
    }
    /// <summary>
    /// Each HUD or raid form is hidden only when GetForm finds it, and this form is hidden last.
    /// </summary>
    public virtual void GuideIsOK()
    {
        object obj = null;
        obj = main.g_DesktopGame.GetForm(typeof(cFormMainLB));
        if (obj != null)
        {
            (obj as cFormMainLB).Hide();
        }
        obj = main.g_DesktopGame.GetForm(typeof(cFormMainTop));
        if (obj != null)
        {
            (obj as cFormMainTop).Hide();
        }
        obj = main.g_DesktopGame.GetForm(typeof(cFormMainBubble));
        if (obj != null)
        {
            (obj as cFormMainBubble).Hide();
        }
        obj = main.g_DesktopGame.GetForm(typeof(cFormRaid02));
        if (obj != null)
        {
            (obj as cFormRaid02).Hide();
        }
        // The stage list's area and background go with it, as when the player leaves the campaign:
        // the fight comes back to the map the player is on.
        if (main.g_PlayerProp.iAreaType == (int)eAreaType.eAreaTypeMultiWorldRaid)
        {
            // The area type is recomputed from the current area ID. The background form's GetForm
            // result is used without a null check, so that form must exist whenever this branch
            // runs.
            main.g_PlayerProp.iAreaType = (int)cMapHelper.CVT_PlayerPropMapTypeByAreaID(main.g_PlayerProp.iAreaID);
            (main.g_DesktopGame.GetForm(typeof(cFormBackground)) as cFormBackground).SetBackGround(null);
        }
        obj = main.g_DesktopGame.GetForm(typeof(cFormRaid03));
        if (obj != null)
        {
            (obj as cFormRaid03).Hide();
        }
        Hide();
    }
}
