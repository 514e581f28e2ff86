/*
 * Shows a timed activity in a tab: its image, name and description, the player's own rank and
 * reward, a scrolling top list, and a countdown. OnNewComponent binds the named child widgets as
 * the layout loads, and OnShow adds the sibling tabs and sends "animate 8 " to ask for data.
 * ReceiveActivity takes the reply array (item 0 activity ID, 1 seconds left, 2 to 5 own rank data,
 * 6 rank list), builds ten rows from the RankScrollList template and fills them. OnPaint refreshes
 * the countdown every UpdateTime_f seconds, and the claim button sends "animate 9 " only while
 * My_Status is 1.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

// 节日活动
[System.Serializable]
public class cFormCommonTabActivity : cFormCommonTab
{
    public MudDataMixedArray data_list; //所有活动信息
    /// <summary>
    /// Holds item 6 of the last reply, a list of name and points entries ordered by rank.
    /// </summary>
    public MudDataMixedArray rank_list; //排名信息

    // 基本信息
    public cGUIPanel m_ActivityImage;
    public cGUILabel m_ActivityTitle, m_ActivityName, m_ActivityRewardLabel, m_ActivityReward, m_LeftTime;
    public cGUILayout m_ActivityContent;
    public cGUIButton m_ActivityBtn; //领取按钮

    // 排名信息
    public cGUILabel[] m_RankTitle = new cGUILabel[3]; //1.名次 2.名字 3.参与度
    public cGUILabel[] m_MyRank = new cGUILabel[3];
    public cGUIScrollPanel m_RankScrollPanel;
    public cGUIPanel m_RankScrollList;
    public cGUILabel[] m_RankName = new cGUILabel[3];
    //滚动排名列表
    public cGUIPanel[] PanelList = new cGUIPanel[100];
    public cGUILabel[] RankList = new cGUILabel[100];
    public cGUILabel[] NameList = new cGUILabel[100];
    public cGUILabel[] AccumulationList = new cGUILabel[100];

    /// <summary>
    /// Set by ReceiveActivity; while false, OnPaint does not refresh the countdown.
    /// </summary>
    public bool CapableTime = false;
    public float AccumulateTime_f = 0f;
    /// <summary>
    /// With 2 seconds, the countdown label changes once every two seconds, not every second.
    /// </summary>
    public float UpdateTime_f = 2f;
    /// <summary>
    /// Absolute end of the activity on the Time.realtimeSinceStartup clock, not a duration.
    /// </summary>
    public float End_Time = 0;
    public float Str_Time = 0;
    public float Str_TimeTemp = 0;
    //领取标识
    public int My_Status = 0;

    /// <summary>
    /// Called once for each widget as it is created, keyed by its m_ID; the casts use "as", so a
    /// widget of another type leaves the field null.
    /// </summary>
    public override void OnNewComponent(cGUIBase obj)
    {
        switch (obj.m_ID)
        {
            case "ActivityImage":
                m_ActivityImage = obj as cGUIPanel;
                break;
            case "ActivityTitle":
                m_ActivityTitle = obj as cGUILabel;
                break;
            case "ActivityName":
                m_ActivityName = obj as cGUILabel;
                break;
            case "ActivityContent":
                m_ActivityContent = obj as cGUILayout;
                break;
            case "ActivityRewardLabel":
                m_ActivityRewardLabel = obj as cGUILabel;
                break;
            case "ActivityReward":
                m_ActivityReward = obj as cGUILabel;
                break;
            case "ActivityBtn":
                m_ActivityBtn = obj as cGUIButton;
                // Hooks the claim click here, so the handler exists as soon as the button does.
                m_ActivityBtn.m_OnMouseClick = OnRewardBtnClick;
                break;
            case "RankTitle":
                m_RankTitle[obj.m_iTag] = obj as cGUILabel;
                break;
            case "MyRank":
                m_MyRank[obj.m_iTag] = obj as cGUILabel;
                break;
            case "RankName":
                {
                    m_RankName[obj.m_iTag] = obj as cGUILabel;
                    break;
                }
            case "RankScrollPanel":
                {
                    m_RankScrollPanel = obj as cGUIScrollPanel;
                    break;
                }
            case "RankScrollList":
                {
                    m_RankScrollList = obj as cGUIPanel;
                    break;
                }
            case "LeftTime":
                {
                    m_LeftTime = obj as cGUILabel;
                    m_LeftTime.SetShadowMode(eShadowMode.NONE);
                    break;
                }
        }
    }


    /// <summary>
    /// The rank column titles use keys Activity_001 to Activity_003, built as "Activity_00" plus i
    /// + 1.
    /// </summary>
    public virtual void initialtext()
    {
        m_ActivityTitle.SetCaption(main.g_StringTable.GetMessage("Activity_000"));
        for (int i = 0; i < 3; i++)
        {
            m_RankTitle[i].SetCaption(main.g_StringTable.GetMessage("Activity_00" + (i + 1).ToString()));
        }
        m_ActivityBtn.SetCaption(main.g_StringTable.GetMessage("Activity_004"));
        m_ActivityRewardLabel.SetCaption(main.g_StringTable.GetMessage("Activity_005"));
    }

    /// <summary>
    /// Maps My_Status to the button's enabled state, icons, text color and caption; any status
    /// other than 0, 1 or -1 leaves the button as it was.
    /// </summary>
    public virtual void BtnChangeText()
    {
        string str = "Assets/Resources/Interface/Texture/Btn059.tga";
        string str2 = "Assets/Resources/Interface/Texture/Btn060.tga";
        switch (My_Status)
        {
            case 0:
                m_ActivityBtn.m_bEnabled = false;
                m_ActivityBtn.SetIcon(str);
                m_ActivityBtn.SetHoverIcon(str);
                m_ActivityBtn.m_GUIStyle.normal.textColor = cGUIDesktop.g_GUIColor["90701003"];
                m_ActivityBtn.m_GUIStyle.hover.textColor = cGUIDesktop.g_GUIColor["90701003"];
                m_ActivityBtn.SetCaption(main.g_StringTable.GetMessage("Activity_008"));
                break;
            case 1:
                m_ActivityBtn.m_bEnabled = true;
                m_ActivityBtn.SetIcon(str);
                // Only the claimable state gets a different hover icon, so hovering shows feedback
                // only when clicking does something.
                m_ActivityBtn.SetHoverIcon(str2);
                m_ActivityBtn.m_GUIStyle.normal.textColor = cGUIDesktop.g_GUIColor["90701001"];
                m_ActivityBtn.SetCaption(main.g_StringTable.GetMessage("Activity_004"));
                break;
            case -1:
                m_ActivityBtn.m_bEnabled = false;
                m_ActivityBtn.SetIcon(str);
                m_ActivityBtn.SetHoverIcon(str);
                m_ActivityBtn.m_GUIStyle.normal.textColor = cGUIDesktop.g_GUIColor["90701003"];
                m_ActivityBtn.m_GUIStyle.hover.textColor = cGUIDesktop.g_GUIColor["90701003"];
                m_ActivityBtn.SetCaption(main.g_StringTable.GetMessage("Activity_007"));
                break;
        }
    }

    public virtual void OnRewardBtnClick(cGUIBase obj)
    {
        // The server request goes out only while claimable; clicks in other states do nothing.
        if (My_Status == 1)
        {
            TcpSocket.MudServerMgr.SInput.SendData("animate 9 ");
        }
    }


    #region 界面操作
    public override void OnLanguage()
    {
        initialtext();
    }

    public override void OnReady()
    {
        OnLanguage();
    }

    public override void OnShow(cFormCommon pFormCommon)
    {
        bool Isparen = true;
        // The time-limited tab is added every time, the activity tab only from level 22, and the
        // holiday tab only while m_bHoliday is true.
        pFormCommon.AddTab(eFormCommonTab.eTabLimitTimeAct);
        if (main.g_PlayerProp.iLevel >= 22)
        {
            pFormCommon.AddTab(eFormCommonTab.eTabActivity);
        }
        if (main.g_PlayerProp.m_bHoliday == Isparen)
        {
            pFormCommon.AddTab(eFormCommonTab.eTabHoliday);
        }

        pFormCommon.SetCurrentTab(eFormCommonTab.eTabActivity);
        // Asks the server for activity data; UpdateCD sends the same request once the countdown
        // runs out.
        TcpSocket.MudServerMgr.SInput.SendData("animate 8 ");
        // The template row and countdown stay hidden until ReceiveActivity fills real rows and
        // shows the time.
        m_RankScrollList.Hide();
        m_LeftTime.Hide();
        pFormCommon.SetCurrentTab(eFormCommonTab.eTabActivity);
        m_RankScrollPanel.OnReady();
    }

    public virtual void setActivity(MudDataMixedArray arr)
    {
        // The activity ID is the row key into the string table for the icon file name, the name
        // and the content text.
        int activityID = arr.GetItem_INT(0);
        Debug.Log("activityID is " + activityID);
        string imagename = main.g_StringTable.GetString(activityID.ToString(), "activity_icon");
        string iconName = "Assets/Resources/Interface/Texture/" + imagename;
        m_ActivityImage.SetIcon(iconName);

        string actname = main.g_StringTable.GetString(activityID.ToString(), "activity_name");
        m_ActivityName.SetCaption(actname);

        // Cleared first so each refresh replaces the content instead of adding to it.
        m_ActivityContent.ClearAll();
        m_ActivityContent.ParseMsg(main.g_StringTable.GetString(activityID.ToString(), "activity_content"));
    }

    public virtual void CreateRankList()
    {
        // Clearing the child list keeps repeated replies from stacking new rows on top of old
        // ones.
        m_RankScrollPanel.m_ChildList.Clear();

        for (int i = 0; i < 10;i++ )
        {
            cGUIPanel panels = new cGUIPanel();
            panels.m_GUIStyle = new GUIStyle();
            m_RankScrollList.CopyTo(panels);
            panels.SetVisible(true);

            int x = 0;
            // Rows stack with a 2-pixel gap: with a template height of 30, rows sit at y 0, 32, 64
            // and so on.
            int y = (int)(i * (panels.m_Rect.height+2));

            panels.m_Rect.x = x;
            panels.m_Rect.y = y;

            panels.m_iTag = i;
            m_RankScrollPanel.m_ChildList.Add( panels );

            // The copied children come from the template; RankName labels are sorted into columns
            // by tag, 0 for rank, 1 for name and 2 for points.
            int nCount = panels.m_ChildList.Count;
            PanelList[i] = panels as cGUIPanel;
            // Rows stay hidden until SetRankList gives them data, so unused rows never show.
            PanelList[i].Hide();
            for (int j = 0; j < nCount; ++j)
			{
				string cId = (panels.m_ChildList[j] as cGUIBase).m_ID;
				int iTag = (panels.m_ChildList[j] as cGUIBase).m_iTag;

				if(cId == "RankName"){
					switch(iTag){
						case 0:
                            RankList[i] = panels.m_ChildList[j] as cGUILabel;
							break;
						case 1:
                            {
                                NameList[i] = panels.m_ChildList[j] as cGUILabel;
                                break;
                            }
                        case 2:
                            {
                                AccumulationList[i] = panels.m_ChildList[j] as cGUILabel;
                                break;
                            }
                    }
                }
            }
        }
        m_RankScrollPanel.OnReady();
        m_RankScrollList.Hide();
    }

    public virtual void SetMyRank(MudDataMixedArray arr)
    {
        // Item 2 is the player's rank, item 3 the activity points, item 4 the reward points and
        // item 5 the claim status.
        byte rank = (byte)arr.GetItem_INT(2);
        string strRank = null;
        long activity_point = arr.GetItem_INT(3);
        long reward_point = arr.GetItem_INT(4);
        My_Status = arr.GetItem_INT(5);
        Debug.Log("my status is " + My_Status);
        // The button is restyled as soon as the status arrives, before the labels are filled.
        BtnChangeText();
        // 0 and ranks above 100 show as "-": rank 57 shows "57", rank 0 shows "-".
        if (rank > 100 || rank == 0)
        {
            strRank = "-";
        }
        else
        {
            strRank = rank.ToString();
        }

        m_MyRank[0].SetCaption(strRank);
        m_MyRank[1].SetCaption(main.g_PlayerProp.PlayerName);
        m_MyRank[2].SetCaption(activity_point.ToString());

        m_ActivityReward.SetCaption(reward_point.ToString());
    }

    public virtual void SetRankList(MudDataMixedArray arr)
    {
        rank_list = arr.GetItem_MIXEDARRAY(6);

        int count = rank_list.GetCount();
        Debug.Log("count is " + count);
        MudDataMixedArray rank_list2 = null;
        // Stops at the end of the list, at the first row slot with no panel, or at a null entry.
        for (int i = 0; i < count && PanelList[i] != null; i++)
        {
            rank_list2 = rank_list.GetItem_MIXEDARRAY(i);
            if ( rank_list2 == null )
            {
                Debug.Log("list null!");
                break;
            }

            // The rank shown is the position in the list plus one, not a value from the entry.
            RankList[i].SetCaption((i + 1).ToString());
            NameList[i].SetCaption(rank_list2.GetItem_STRING(0));
            AccumulationList[i].SetCaption(rank_list2.GetItem_INT(1).ToString());

            // The top three rows get one color; the player's own row is checked next, so its color
            // wins even inside the top three.
            if ( i < 3 )
            {
                RankList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
                NameList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
                AccumulationList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
            }

            if (NameList[i].m_strCaption == main.g_PlayerProp.PlayerName)
            {
                RankList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
                NameList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
                AccumulationList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
            }

            PanelList[i].Show();
        }
    }



    public virtual void ReceiveActivity(MudDataMixedArray array)
    {
        // Item 1 is seconds remaining, made absolute: 3600 received at realtime 100 gives an
        // End_Time of 3700.
        End_Time = array.GetItem_INT(1) + Time.realtimeSinceStartup;

        CapableTime = true;
        // Run once now so the label is correct before the first two-second tick in OnPaint.
        UpdateCD();
        
        m_LeftTime.Show();
        // Rows are rebuilt before setActivity, SetMyRank and SetRankList, because SetRankList
        // writes into the rows made here.
        CreateRankList();
        setActivity(array);

        SetMyRank(array);
        SetRankList(array);
    }

    public virtual void UpdateCD()
    {
        float s1 = End_Time;
        s1 -= Time.realtimeSinceStartup;
        // While the time left is negative, the request is sent again on each refresh.
        if (s1 < 0)
        {
            TcpSocket.MudServerMgr.SInput.SendData("animate 8 ");
        }

        float s2 = s1;
        // Splits seconds into parts: 93784 gives 1 day, then 7384 gives 2 hours, 184 gives 3
        // minutes, leaving 4 seconds, shown as the day count and word, then "02:03:04".
        int day = (int)(s2 / (3600 * 24));
        s2 -= day * 24 * 3600;
        int hour = (int)(s2 / 3600);
        s2 -= hour * 3600;
        int minute = (int)(s2 / 60);
        s2 -= minute * 60;
        int second = (int)(s2);

        string format = "{0:00}";
        string DayTime = string.Empty;
        // The day part appears only when at least one full day remains; otherwise only hh:mm:ss
        // shows.
        if (day > 0)
        {
            DayTime = day.ToString() + main.g_StringTable.GetMessage("Activity_006") + " ";
        }

        DayTime += string.Format(format, hour) + ":";
        DayTime += string.Format(format, minute) + ":";
        DayTime += string.Format(format, second);

        m_LeftTime.SetCaption(DayTime);
    }

    /// <summary>
    /// Marks the reward as claimed: the button is disabled and shows the Activity_007 caption.
    /// </summary>
    public virtual void GetReward()
    {
        My_Status = -1;
        BtnChangeText();
    }
    public override void OnPaint(bool bVisible)
    {
        if (CapableTime)
        {
            // Dividing by timeScale turns scaled frame time back into real seconds, so the refresh
            // rate does not depend on game speed.
            AccumulateTime_f += Time.deltaTime / Time.timeScale;
            if ( AccumulateTime_f >= UpdateTime_f )
            {
                UpdateCD();
                // Reset to zero rather than reduced by the interval, so any time past two seconds
                // is dropped and refreshes can drift slightly later.
                AccumulateTime_f = 0;
            }
        }
    }
    #endregion
}
