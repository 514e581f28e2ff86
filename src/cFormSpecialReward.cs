/*
 * Shows a special-reward panel with four slots: slot 1 is the online reward, slot 2 the
 * open-server reward, slot 3 the daily-login reward and slot 4 the offline reward. OnReady hides
 * every slot and queues the four panels in arrayRewardItem. getMainTopReward then receives a type,
 * time and ID for each reward, shows the matching slot, and drops it from the queue when its time
 * is -1. It then calls setRect, which packs the remaining panels into a 2x2 grid. Slot 1's time
 * becomes a deadline against Time.realtimeSinceStartup, and OnPaint counts it down on every paint.
 * Clicking a slot opens a detail form or sends a server command.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class cFormSpecialReward : cGUIForm
{
    public cGUIPanel m_PanelRewardView;
    public cGUILabel m_TitleReward;
    public cGUIButton m_BtnExit;
    public cGUIPanel m_PanelReward1;
    public cGUIPanel m_PanelReward2;
    public cGUIPanel m_PanelReward3;
    public cGUIPanel m_PanelReward4;
    public cGUIPanel m_PanelTime;
    public cGUIPanel m_PanelTime1;
    public cGUILabel m_LabelTime;
    public cGUILabel m_LabelTime1;
    public cGUIPanel m_BGReward1;
    public cGUIPanel m_BGReward2;
    public cGUIPanel m_BGReward3;
    public cGUIPanel m_BGReward4;
    public cGUIButton m_BtnReward1;
    public cGUIButton m_BtnReward2;
    public cGUIButton m_BtnReward3;
    public cGUIButton m_BtnReward4;
    public cGUILabel m_TextReward1;
    public cGUILabel m_TextReward2;
    public cGUILabel m_TextReward3;
    public cGUILabel m_TextReward4;
    public cGUIPanel m_PanelRewardBG;

    /// <summary>
    /// Each reward's type, time and ID as passed to getMainTopReward. A time of 0 means claimable,
    /// -1 means no reward, and other values mean waiting. The online time is stored as a deadline
    /// in seconds since startup rather than as a remaining count.
    /// </summary>
    public int iOpenServerRewardType = 0;
    public int iOpenServerRewardTime = 0;
    public int iOpenServerRewardId = 0;
    public int iDailyLoginRewardType = 0;
    public int iDailyLoginRewardTime = 0;
    public int iDailyLoginRewardId = 0;
    public int iOfflineRewardType = 0;
    public int iOfflineRewardTime = 0;
    public int iOfflineRewardId = 0;
    public int iOnlineServerRewardType = 0;
    public int iOnlineServerRewardTime = 0;
    public int iOnlineServerRewardId = 0;
    public int iRewardItem = 0;
    /// <summary>
    /// Panels still to be laid out, in slot order. setRect puts entry j into grid cell j, so
    /// removing one entry moves every later panel one cell forward.
    /// </summary>
    public ArrayList arrayRewardItem = new ArrayList();

    /// <summary>
    /// BtnTag is the last clicked slot (1-4). IsBGReward1 becomes 1 once slot 1 is clicked, which
    /// stops OnPaint from showing slot 1's highlight when the countdown ends.
    /// </summary>
    public int BtnTag = 0;
    public int iTime = 0;
    public int IsBGReward1 = 0;

    public cGUIPanel m_PanelMask;

    /// <summary>
    /// "MaskPanel" and "RewardBGPanel" are tested on their own; the other IDs form one else-if
    /// chain. Each reward button is wired to its own click handler.
    /// </summary>
    public override void OnNewComponent(cGUIBase obj)
    {
        String Value = obj.m_ID;

        if (Value == "MaskPanel")
        {
            m_PanelMask = obj as cGUIPanel;
        }
        if (Value == "RewardBGPanel")
        {
            m_PanelRewardBG = obj as cGUIPanel;
        }
        if (Value == "RewardViewPanel")
        {
            m_PanelRewardView = obj as cGUIPanel;
        }
        else if (Value == "TitleLabel")
        {
            m_TitleReward = obj as cGUILabel;
        }
        else if (Value == "ExitBtn")
        {
            m_BtnExit = obj as cGUIButton;
            m_BtnExit.m_OnMouseClick = btn => OnExitBtnClick();
        }
        else if (Value == "RewardPanel1")
        {
            m_PanelReward1 = obj as cGUIPanel;
        }
        else if (Value == "RewardPanel2")
        {
            m_PanelReward2 = obj as cGUIPanel;
        }
        else if (Value == "RewardPanel3")
        {
            m_PanelReward3 = obj as cGUIPanel;
        }
        else if (Value == "RewardPanel4")
        {
            m_PanelReward4 = obj as cGUIPanel;
        }
        else if (Value == "TimePanel")
        {
            m_PanelTime = obj as cGUIPanel;
        }
        else if (Value == "TimeLabel")
        {
            m_LabelTime = obj as cGUILabel;
        }
        else if (Value == "TimePanel1")
        {
            m_PanelTime1 = obj as cGUIPanel;
        }
        else if (Value == "TimeLabel1")
        {
            m_LabelTime1 = obj as cGUILabel;
        }
        else if (Value == "RewardBG1")
        {
            m_BGReward1 = obj as cGUIPanel;
        }
        else if (Value == "RewardBG2")
        {
            m_BGReward2 = obj as cGUIPanel;
        }
        else if (Value == "RewardBG3")
        {
            m_BGReward3 = obj as cGUIPanel;
        }
        else if (Value == "RewardBG4")
        {
            m_BGReward4 = obj as cGUIPanel;
        }
        else if (Value == "RewardBtn1")
        {
            m_BtnReward1 = obj as cGUIButton;
            m_BtnReward1.m_OnMouseClick = OnReward1BtnClick;
        }
        else if (Value == "RewardBtn2")
        {
            m_BtnReward2 = obj as cGUIButton;
            m_BtnReward2.m_OnMouseClick = OnReward2BtnClick;
        }
        else if (Value == "RewardBtn3")
        {
            m_BtnReward3 = obj as cGUIButton;
            m_BtnReward3.m_OnMouseClick = OnReward3BtnClick;
        }
        else if (Value == "RewardBtn4")
        {
            m_BtnReward4 = obj as cGUIButton;
            m_BtnReward4.m_OnMouseClick = OnReward4BtnClick;
        }
        else if (Value == "RewardText1")
        {
            m_TextReward1 = obj as cGUILabel;
        }
        else if (Value == "RewardText2")
        {
            m_TextReward2 = obj as cGUILabel;
        }
        else if (Value == "RewardText3")
        {
            m_TextReward3 = obj as cGUILabel;
        }
        else if (Value == "RewardText4")
        {
            m_TextReward4 = obj as cGUILabel;
        }
    }

	/// <summary>
	/// Nothing is visible after this until getMainTopReward shows slots. The panels are queued as
	/// 1..4, so with no removals setRect places slot 1 top-left, slot 2 top-right, slot 3
	/// bottom-left and slot 4 bottom-right.
	/// </summary>
	public override void OnReady()
	{
        m_TitleReward.SetCaption(main.g_StringTable.GetMessage("UISpecialRewardTitleMessage_0001"));
        m_BtnExit.SetCaption("");
        m_TextReward1.SetCaption(main.g_StringTable.GetMessage("UISpecialRewardCaseMessage_0001"));
        m_TextReward2.SetCaption(main.g_StringTable.GetMessage("UISpecialRewardCaseMessage_0002"));
        m_TextReward3.SetCaption(main.g_StringTable.GetMessage("UISpecialRewardCaseMessage_0003"));
        m_TextReward4.SetCaption(main.g_StringTable.GetMessage("UISpecialRewardCaseMessage_0004"));

        m_PanelReward1.Hide();
        m_PanelReward2.Hide();
        m_PanelReward3.Hide();
        m_PanelReward4.Hide();

        m_BGReward1.Hide();
        m_BGReward2.Hide();
        m_BGReward3.Hide();
        m_BGReward4.Hide();

        iRewardItem = 0;
        BtnTag = 0;
        IsBGReward1 = 0;

        m_PanelTime.Hide();
        HideMask();
        m_PanelTime1.Hide();

        arrayRewardItem.Add(m_PanelReward1);
        arrayRewardItem.Add(m_PanelReward2);
        arrayRewardItem.Add(m_PanelReward3);
        arrayRewardItem.Add(m_PanelReward4);
	}

    public virtual void OnReward1BtnClick(cGUIBase obj)
    {
        // There is no time check here. The mask shown here is hidden again by OnExitBtnClick
        // before the method returns.
        ShowMask();

        BtnTag = 1;
        IsBGReward1 = 1;

        cFormRewardItemView RewardItemView = (main.g_DesktopGame.GetForm(typeof(cFormRewardItemView))) as cFormRewardItemView;
        // Passes the online reward ID with tag 1 to the item view form.
        RewardItemView.createData(iOnlineServerRewardId, BtnTag);
        RewardItemView.ShowToFront();

        OnExitBtnClick();
    }

    public virtual void OnReward2BtnClick(cGUIBase obj)
    {
        // Acts only when the open-server reward is claimable (time 0); otherwise the click does
        // nothing. It also removes slot 2's highlight before opening the item view.
        if (iOpenServerRewardTime == 0)
        {
            ShowMask();

            BtnTag = 2;

            m_BGReward2.Hide();

            cFormRewardItemView RewardItemView = (main.g_DesktopGame.GetForm(typeof(cFormRewardItemView))) as cFormRewardItemView;
            RewardItemView.createData(iOpenServerRewardId, BtnTag);
            RewardItemView.ShowToFront();

            OnExitBtnClick();
        }
    }

    public virtual void OnReward3BtnClick(cGUIBase obj)
    {
        // Acts only when the daily-login time is 0. Unlike slot 2, it opens cFormOnlineReward
        // without passing an ID.
        if (iDailyLoginRewardTime == 0)
        {
            ShowMask();

            BtnTag = 3;

            m_BGReward3.Hide();

            cFormOnlineReward OnlineReward = (main.g_DesktopGame.GetForm(typeof(cFormOnlineReward))) as cFormOnlineReward;

            OnlineReward.ShowToFront();
            OnExitBtnClick();
        }
    }

    public virtual void OnReward4BtnClick(cGUIBase obj)
    {
        // There is no time check and the panel stays open. Only the highlight is hidden before the
        // command is sent.
        BtnTag = 4;

        m_BGReward4.Hide();

        TcpSocket.MudServerMgr.SInput.SendData("special_reward get_offline_reward");
    }

    public virtual void OnExitBtnClick()
    {
        Hide();
        HideMask();
    }

    /// <summary>
    /// Maps reward types to slots: 0 is ignored, 1 goes to slot 1, 2 to slot 4, 3 to slot 3 and 5
    /// to slot 2. Type 4 is accepted but changes nothing. Each case stores the values, shows the
    /// panel and highlight, and then lets the slot's setter decide what stays visible.
    /// </summary>
    public virtual void getMainTopReward(int getType, int getTime, int getId)
    {
        if (getType != 0)
        {
            switch (getType)
            {
                case 1: //OnlineServerReward
                    m_BtnReward1.SetIcon("Assets/Resources/Interface/Texture/Btn095.tga");
                    iOnlineServerRewardType = getType;
                    iOnlineServerRewardTime = getTime;
                    iOnlineServerRewardId = getId;
                    if (iOnlineServerRewardTime == -1)
                    {
                        arrayRewardItem.Remove(m_PanelReward1);
                    }
                    // Converts the remaining seconds into a deadline. A getTime of 120 at realtime
                    // 35.6 stores (int)155.6 = 155. This happens before setOnlineServerRewardData,
                    // so that method compares the converted value.
                    if (iOnlineServerRewardTime != -1)
                    {
                        iOnlineServerRewardTime = (int)(iOnlineServerRewardTime + Time.realtimeSinceStartup);
                    }
                    m_PanelReward1.Show();
                    m_BGReward1.Show();
                    setOnlineServerRewardData();
                    break;

                case 2: //OfflineReward
                    m_BtnReward4.SetIcon("Assets/Resources/Interface/Texture/Btn095.tga");
                    iOfflineRewardType = getType;
                    iOfflineRewardTime = getTime;
                    iOfflineRewardId = getId;
                    if (iOfflineRewardTime == -1)
                    {
                        arrayRewardItem.Remove(m_PanelReward4);
                    }
                    m_PanelReward4.Show();
                    m_BGReward4.Show();
                    setOfflineRewardData();
                    break;
                case 3: //DailyLoginReward
                    m_BtnReward3.SetIcon("Assets/Resources/Interface/Texture/Btn093.tga");
                    iDailyLoginRewardType = getType;
                    iDailyLoginRewardTime = getTime;
                    iDailyLoginRewardId = getId;
                    if (iDailyLoginRewardTime == -1)
                    {
                        arrayRewardItem.Remove(m_PanelReward3);
                    }
                    m_PanelReward3.Show();
                    m_BGReward3.Show();
                    setDailyLoginRewardData();
                    break;

                case 4:
                    break;

                case 5: //OpenServerReward
                    m_BtnReward2.SetIcon("Assets/Resources/Interface/Texture/Btn093.tga");
                    iOpenServerRewardType = getType;
                    iOpenServerRewardTime = getTime;
                    iOpenServerRewardId = getId;
                    if (iOpenServerRewardTime == -1)
                    {
                        arrayRewardItem.Remove(m_PanelReward2);
                    }
                    m_PanelReward2.Show();
                    m_BGReward2.Show();
                    setOpenServerRewardData();
                    break;
            }
        }
    }

    /// <summary>
    /// For a waiting time the panel stays visible without a highlight, and setRect is not called,
    /// so the panel positions are left as they were.
    /// </summary>
    public virtual void setDailyLoginRewardData()
    {
        if (iDailyLoginRewardTime == 0)//can get
        {
            setRect(arrayRewardItem);
        }
        else if (iDailyLoginRewardTime == -1)//no reward
        {
            m_PanelReward3.Hide();
            m_BGReward3.Hide();
            setRect(arrayRewardItem);
        }
        else//don't reward time
        {
            m_PanelReward3.Show();
            m_BGReward3.Hide();
        }
    }

    public virtual void setOnlineServerRewardData()
    {
        if (iOnlineServerRewardTime == 0)//can get
        {
            setRect(arrayRewardItem);
        }
        else if (iOnlineServerRewardTime != 0 && iOnlineServerRewardTime != -1)//don't reward time
        {
            m_PanelReward1.Show();
            m_BGReward1.Hide();
        }
        else if (iOnlineServerRewardTime == -1)//no reward
        {
            m_PanelReward1.Hide();
            m_BGReward1.Hide();
            setRect(arrayRewardItem);
        }
    }

    /// <summary>
    /// The offline slot has no waiting state: any time other than -1 shows the panel. Both branches
    /// lay the grid out again, and the -1 branch also logs the queue.
    /// </summary>
    public virtual void setOfflineRewardData()
    {
        if (iOfflineRewardTime == -1)//no reward
        {
            for (int i = 0; i < arrayRewardItem.Count; i++)
            {
                Debug.Log("arrayRewardItem" + i + "=" + arrayRewardItem[i]);
            }

            m_PanelReward4.Hide();
            m_BGReward4.Hide();
            setRect(arrayRewardItem);
        }
        else//can get
        {
            m_PanelReward4.Show();
            m_BGReward4.Hide();
            setRect(arrayRewardItem);
        }
    }

    public virtual void setOpenServerRewardData()
    {
        if (iOpenServerRewardTime == 0)//can reward
        {
            setRect(arrayRewardItem);
        }
        else if (iOpenServerRewardTime == -1)//no reward
        {
            m_PanelReward2.Hide();
            m_BGReward2.Hide();
            setRect(arrayRewardItem);
        }
        else//don't reward time
        {
            m_PanelReward2.Show();
            m_BGReward2.Hide();
        }
    }

    /// <summary>
    /// Positions are relative to the background panel. For a background of x 100, y 80, width 400
    /// and height 240, the cells are (100,50), (300,50), (100,170) and (300,170). Entries past the
    /// fourth are not moved, and the title is reset to the origin.
    /// </summary>
    public virtual void setRect(ArrayList obj)
    {
        int aLength = obj.Count;

        cGUIPanel obj1 = null;

        int pX = (int)m_PanelRewardBG.m_Rect.x;
        // The grid starts above the background's top edge by an eighth of its height.
        int pY = (int)(m_PanelRewardBG.m_Rect.y - m_PanelRewardBG.m_Rect.height / 8);

        for (int j = 0; j < aLength; j++)
        {
            obj1 = obj[j] as cGUIPanel;
            switch (j)
            {
                case 0:
                    obj1.m_Rect.x = pX;
                    obj1.m_Rect.y = pY;
                    break;
                case 1:
                    obj1.m_Rect.x = pX + (m_PanelRewardBG.m_Rect.width / 2);
                    obj1.m_Rect.y = pY;
                    break;
                case 2:
                    obj1.m_Rect.x = pX;
                    obj1.m_Rect.y = pY + (m_PanelRewardBG.m_Rect.height / 2);
                    break;
                case 3:
                    obj1.m_Rect.x = pX + (m_PanelRewardBG.m_Rect.width / 2);
                    obj1.m_Rect.y = pY + (m_PanelRewardBG.m_Rect.height / 2);
                    break;

            }
        }

        m_TitleReward.m_Rect.x = 0;
        m_TitleReward.m_Rect.y = 0;
    }

    public override void OnPaint()
    {
        base.OnPaint();
		String Text = null;
        int iTimeHour = 0;
        int iTimeMin = 0;
        int iTimeSec = 0;
        iTime = iOnlineServerRewardTime;

        // The player property receives the absolute deadline, not the remaining seconds.
        main.g_PlayerProp.m_iRewardTime = iOnlineServerRewardTime;
        // A time of -1, or a past deadline, gives a negative value that is clamped to 0. Remaining
        // time 3660 is shown as "01:01:00", 75 as "01:15" and 9 as "00:09".
        iTime = (int)(iTime - Time.realtimeSinceStartup);
        if (iTime <= 0)
        {
            iTime = 0;
        }
        iTimeHour = iTime / 3600;
        iTimeMin = (iTime % 3600) / 60;
        iTimeSec = (iTime % 3600) % 60;
        if (iTimeHour > 0)
        {
            Text = Text + iTimeHour.ToString("00") + ":" + iTimeMin.ToString("00") + ":" + iTimeSec.ToString("00");
        }
        else if (iTimeMin > 0)
        {
            Text = Text + iTimeMin.ToString("00") + ":" + iTimeSec.ToString("00");
        }
        else
        {
            Text = Text + "00:" + iTimeSec.ToString("00");
        }
		m_LabelTime.SetCaption(Text);

        // When the countdown reaches zero, slot 1 is highlighted unless it has already been
        // clicked. The timer panel is shown only while time remains.
        if (iTime == 0 && IsBGReward1 == 0)
        {
            m_BGReward1.Show();
            m_PanelTime.Hide();
        }
        else if (iTime == 0 && IsBGReward1 == 1)
        {
            m_BGReward1.Hide();
            m_PanelTime.Hide();
        }
        else
        {
            m_PanelTime.Show();
        }
    }

    public virtual void ShowMask()
    {
        m_PanelMask.Show();
    }

    public virtual void HideMask()
    {
        m_PanelMask.Hide();
    }

    public override void OnShow()
    {}
}
