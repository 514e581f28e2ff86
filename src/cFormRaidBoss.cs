/*
 * Shows a raid boss's details, reward and attack count, and passes the player's attack, chat and
 * exit actions on. OnNewComponent stores each child control by ID and tag and hooks up the
 * buttons. OnReady then styles and captions those controls, so every control it touches must
 * already be registered. SetFormRaidBoss loads one raid's rows from the string table through
 * SetUiData, hides the raid list form and brings this form forward. ServerSetFirst fills the
 * first-clear labels from server data. The raid ID stored by SetUiData is read later by the attack
 * and exit handlers.
 */
using System;
using Boo.Lang.Builtins;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class cFormRaidBoss : cGUIForm
{
    public cGUIButton m_btnExit;

    public cGUIButton m_btnAtk;

    public cGUILabel[] m_labelCaption;

    public cGUILabel[] m_labelData;

    public cGUILabel m_labelTitle;

    public cGUIPanel[] m_panelIcon;

    public cGUILayout m_layoutInfo;

    public cGUILayout m_layoutItem;

    public int m_iRaidID;

    public cGUIButton m_ChatBtn;

    public cGUILabel m_labelfTitle;

    public cGUILabel m_labelfKD;

    public cGUILabel m_labelfAliance;

    public cFormRaidBoss()
    {
        // Sizes must match the tag ranges the layout uses: captions 0–6, data labels 0–7, icons
        // 0–1; a larger tag throws when registered.
        m_labelCaption = new cGUILabel[7];
        m_labelData = new cGUILabel[8];
        m_panelIcon = new cGUIPanel[2];
    }

    /// <summary>
    /// Called once for each child control; controls sharing an ID are told apart by m_iTag, which
    /// serves as the array index.
    /// </summary>
    public override void OnNewComponent(cGUIBase obj)
    {
        string mID = obj.m_ID;
        if (mID == "labealTitle")
        {
            m_labelTitle = (obj as cGUILabel);
        }
        else if (mID == "fTitle")
        {
            m_labelfTitle = (obj as cGUILabel);
        }
        else if (mID == "fKD")
        {
            m_labelfKD = (obj as cGUILabel);
        }
        else if (mID == "fAliance")
        {
            m_labelfAliance = (obj as cGUILabel);
        }
        else if (mID == "icon")
        {
            m_panelIcon[obj.m_iTag] = (obj as cGUIPanel);
        }
        else if (mID == "labelCaption")
        {
            m_labelCaption[obj.m_iTag] = (obj as cGUILabel);
        }
        else if (mID == "labelData")
        {
            m_labelData[obj.m_iTag] = (obj as cGUILabel);
        }
        else if (mID == "layout")
        {
            m_layoutInfo = (obj as cGUILayout);
        }
        else if (mID == "layoutItem")
        {
            m_layoutItem = (obj as cGUILayout);
        }
        else if (mID == "BtnAtk")
        {
            m_btnAtk = (obj as cGUIButton);
            // Attack and exit clicks go through the adapter to reach handlers that take a
            // cGUIButton, while the chat button takes a cGUIEventHandler directly.
            m_btnAtk.m_OnMouseClick = ButtonCallBackAdapter.Adapt(new ButtonCallBack(OnBtnAtkClick));
        }
        else if (mID == "btnExit")
        {
            m_btnExit = (obj as cGUIButton);
            m_btnExit.m_OnMouseClick = ButtonCallBackAdapter.Adapt(new ButtonCallBack(OnBtnClick));
        }
        else if (mID == "ChatBtn")
        {
            m_ChatBtn = (obj as cGUIButton);
            m_ChatBtn.m_OnMouseClick = new cGUIEventHandler(OnChatClick);
        }
    }

    public override void OnReady()
    {
        // Runs after all components are registered; any missing caption, data label, chat, attack
        // or first-title control would throw a null reference here.
        OnLanguage();
        SetIgnoreMouse(1);
        m_labelCaption[0].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
        m_labelCaption[1].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
        m_labelCaption[2].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
        m_labelCaption[3].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
        m_labelCaption[4].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
        m_labelCaption[5].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
        m_labelCaption[6].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
        m_labelCaption[0].SetCaption(main.g_StringTable.GetMessage("UIraidBoss_0001"));
        m_labelCaption[1].SetCaption(main.g_StringTable.GetMessage("UIraidBoss_0002"));
        m_labelCaption[2].SetCaption(main.g_StringTable.GetMessage("UIraidBoss_0003"));
        m_labelCaption[3].SetCaption(main.g_StringTable.GetMessage("UIraidBoss_0004"));
        m_labelCaption[4].SetCaption(main.g_StringTable.GetMessage("UIraidBoss_0005"));
        // Captions 5 and 6 take messages 0007 and 0008 because 0006 is used in SetUiData as the
        // format string for data label 4.
        m_labelCaption[5].SetCaption(main.g_StringTable.GetMessage("UIraidBoss_0007"));
        m_labelCaption[6].SetCaption(main.g_StringTable.GetMessage("UIraidBoss_0008"));
        m_labelData[0].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_labelData[1].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_labelData[2].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
        m_labelData[3].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
        m_labelData[4].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
        m_labelData[5].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_labelData[6].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
        m_labelData[7].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
        m_ChatBtn.SetCaption(main.g_StringTable.GetMessage("UIraidBoss_0012"));
        m_btnAtk.SetCaption(main.g_StringTable.GetMessage("UIraidBoss_0011"));
        m_labelfTitle.SetCaption(main.g_StringTable.GetMessage("UIFirstRaid_0005"));
    }

    public override void OnLanguage()
    {
    }

    public virtual void OnChatClick(cGUIBase obj)
    {
        // Brings the chat channel form to the front when it exists; nothing happens otherwise.
        cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormChannel));
        if (form != null)
        {
            (form as cFormChannel).ShowToFront();
        }
    }

    public override void OnShow()
    {
        // Records the player's area type on entry, then hides the top bar buttons and the bottom
        // bar while this form is open.
        main.g_PlayerProp.iAreaType = 7;
        (main.g_DesktopGame.GetForm(typeof(cFormMainTop)) as cFormMainTop).HideBtn();
        cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormMainBottom));
        if (form != null)
        {
            (form as cFormMainBottom).Hide();
        }
    }

    /// <summary>
    /// Element 0 is an index added to a base key for the string table, so 2 gives key "12701016";
    /// element 1 is shown as the alliance name.
    /// </summary>
    public virtual void ServerSetFirst(MudDataMixedArray mixArray)
    {
        if (mixArray.GetCount() > 0)
        {
            int num = 12701014 + mixArray.GetItem_INT(0);
            m_labelfKD.SetCaption(main.g_StringTable.GetString(num.ToString(), "string_content"));
            m_labelfAliance.SetCaption(mixArray.GetItem_STRING(1));
        }
        else
        {
            // An empty array shows a fallback message and clears the alliance label.
            m_labelfKD.SetCaption(main.g_StringTable.GetMessage("UIFirstRaid_0006"));
            m_labelfAliance.SetCaption(string.Empty);
        }
    }

    /// <summary>
    /// Data is filled before the form is shown, so it never appears with the previous raid's
    /// values.
    /// </summary>
    public virtual void SetFormRaidBoss(int iID, int iAtkNum)
    {
        SetUiData(iID, iAtkNum);
        cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormRaid01));
        if (form != null)
        {
            (form as cFormRaid01).Hide();
        }
        ShowToFront();
    }

    /// <summary>
    /// Nearly every value is a string table lookup keyed by the raid ID as text; the reward rows
    /// use a second key read from the raid's "rd_reward" column.
    /// </summary>
    public virtual void SetUiData(int iID, int iAtkNum)
    {
        string text = null;
        int iValue = default(int);
        int iValue2 = default(int);
        // Stored for the attack and exit handlers, which build a server command and a boss index
        // from it.
        m_iRaidID = iID;
        iValue = main.g_StringTable.GetInt(iID.ToString(), "rd_kingdom");
        // A value of 1 selects message 0010; any other value, including 0, selects 0009.
        if (iValue == 1)
        {
            m_labelData[0].SetCaption(main.g_StringTable.GetMessage("UIraidBoss_0010"));
        }
        else
        {
            m_labelData[0].SetCaption(main.g_StringTable.GetMessage("UIraidBoss_0009"));
        }
        iValue = main.g_StringTable.GetInt(iID.ToString(), "rd_mob_lv");
        m_labelData[1].SetCaption(iValue.ToString());
        iValue = main.g_StringTable.GetInt(iID.ToString(), "rd_victory");
        m_labelData[2].SetCaption(iValue.ToString());
        iValue = main.g_StringTable.GetInt(iID.ToString(), "rd_num");
        m_labelData[3].SetCaption(iValue.ToString());
        iValue = main.g_StringTable.GetInt(iID.ToString(), "rd_base");
        iValue2 = main.g_StringTable.GetInt(iID.ToString(), "rd_max_ppl");
        text = main.g_StringTable.GetMessage("UIraidBoss_0006");
        // The format string gets the base value as {0} and the maximum player count as {1}.
        text = string.Format(text, iValue, iValue2);
        m_labelData[4].SetCaption(text);
        text = main.g_StringTable.GetString(iID.ToString(), "raid_mob_name");
        m_labelTitle.SetCaption(text);
        text = main.g_StringTable.GetString(iID.ToString(), "rd_ui_msg");
        m_layoutInfo.ClearAll();
        m_layoutInfo.AppendMsg(text, GUILayoutPhraseType.MSG, null, m_layoutInfo.m_GUIStyle);
        text = main.g_StringTable.GetString(iID.ToString(), "rd_ui_icon");
        string iconPath = null;
        string texturePath = "Assets/Resources/Interface/Texture/";
        iconPath = texturePath + text;
        m_panelIcon[0].SetIcon(iconPath);
        // The reward row gives a group key, and that group's "group_id1" gives the item ID used to
        // build the icon and tooltip.
        iValue = main.g_StringTable.GetInt(iID.ToString(), "rd_reward");
        iValue2 = main.g_StringTable.GetInt(iValue.ToString(), "group_id1");
        cEquipItem item = new cEquipItem(iValue2);
        text = main.g_StringTable.GetString(iValue2.ToString(), "icon_num");
        texturePath = "Assets/Resources/Interface/Texture/";
        iconPath = texturePath + item.GetItemIcon();
        m_panelIcon[1].SetIcon(iconPath);
        m_layoutItem.ClearAll();
        m_layoutItem.ParseMsg(item.GetNameToolTip());
        iValue2 = main.g_StringTable.GetInt(iValue.ToString(), "reward1_min");
        m_labelData[5].SetCaption(iValue2.ToString());
        string rateText = null;
        int iRate = default(int);
        // Integer division drops the remainder, so a rate of 7650 becomes 76 and is shown with the
        // 75-and-above wording.
        iRate = main.g_StringTable.GetInt(iValue.ToString(), "group_rate1") / 100;
        rateText = main.g_StringTable.GetMessage("mobgroup_0010");
        // The first check is strictly greater than 90, so exactly 90 falls into the 75-and-above
        // bucket; anything under 10, including negatives, takes the last branch.
        if (iRate > 90)
        {
            rateText = RuntimeServices.op_Addition(rateText, main.g_StringTable.GetMessage("mobgroup_0012"));
        }
        else if (iRate >= 75)
        {
            rateText = RuntimeServices.op_Addition(rateText, main.g_StringTable.GetMessage("mobgroup_0013"));
        }
        else if (iRate >= 50)
        {
            rateText = RuntimeServices.op_Addition(rateText, main.g_StringTable.GetMessage("mobgroup_0014"));
        }
        else if (iRate >= 30)
        {
            rateText = RuntimeServices.op_Addition(rateText, main.g_StringTable.GetMessage("mobgroup_0015"));
        }
        else if (iRate >= 10)
        {
            rateText = RuntimeServices.op_Addition(rateText, main.g_StringTable.GetMessage("mobgroup_0016"));
        }
        else
        {
            rateText = RuntimeServices.op_Addition(rateText, main.g_StringTable.GetMessage("mobgroup_0017"));
        }
        m_labelData[6].SetCaption(rateText);
        iValue = main.g_StringTable.GetInt(iID.ToString(), "rd_times");
        // Shows attacks used against the allowed count, e.g. 2 and 5 give "2 / 5".
        text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(iAtkNum, " / "), iValue);
        m_labelData[7].SetCaption(text);
    }

    /// <summary>
    /// Only choice 0 acts; it needs at least 5 gold, otherwise the store prompt opens and no
    /// request is sent.
    /// </summary>
    public virtual void OnResultBuyAction(int iSel)
    {
        if (iSel == 0)
        {
            if (5 > main.g_PlayerProp.iResGold)
            {
                cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
                if (form != null)
                {
                    (form as cFormMultiUse).m_OnSelected = new IntCallBack(StoreCallBack);
                    (form as cFormMultiUse).SetContent(string.Empty, main.g_StringTable.GetMessage("multiuse", 3));
                    (form as cFormMultiUse).Popup();
                }
                return;
            }
            // Waits for the server reply before sending the token purchase command.
            cLoadingControl.WaitServerMsg();
            TcpSocket.MudServerMgr.SInput.SendData("buy_token 2");
        }
    }

    /// <summary>
    /// The button index is ignored; any answer passes on to the player's cash flow handling.
    /// </summary>
    public virtual void StoreCallBack(int btn)
    {
        main.g_PlayerProp.CashFlowControl();
    }

    public virtual void OnBtnAtkClick(cGUIButton obj)
    {
        // Needs a formation with at least one hero; otherwise a message box explains why and
        // nothing is sent.
        if (RuntimeServices.EqualityOperator(main.g_PlayerProp.m_Formation, null) || main.g_PlayerProp.GetNowFormationHeroCount() == 0)
        {
            cFormMultiUse formMultiUse = null;
            formMultiUse = (cFormMultiUse)main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
            if (formMultiUse != null)
            {
                formMultiUse.SetContent(main.g_StringTable.GetMessage("multiuse_0002"), main.g_StringTable.GetMessage("formationhero_0003"), 0);
                formMultiUse.Popup();
            }
        }
        else
        {
            // Sends "party 9 " followed by the raid ID, e.g. "party 9 1203005".
            TcpSocket.MudServerMgr.SInput.SendData(RuntimeServices.op_Addition("party 9 ", m_iRaidID));
        }
    }

    public virtual void OnBtnClick(cGUIButton obj)
    {
        int mITag = obj.m_iTag;
        // Only tag 202 acts; other tags are ignored.
        if (mITag == 202)
        {
            cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormRaid01));
            if (form != null)
            {
                (form as cFormRaid01).SetFourceBoss(m_iRaidID / 1000 % 100, true);
                (form as cFormRaid01).ShowToFront();
            }
            Hide();
        }
    }
}
