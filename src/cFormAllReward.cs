/*
 * Keeps a list of timed rewards and shows them as cards in a two-column scroll panel. Each reward
 * is one index across four parallel lists: type, kind, seconds left, and a deadline on Unity's
 * real-time clock. Server updates arrive through SetUnit, which adds, updates or removes entries;
 * a call with type 0 rebuilds the cards with InitialUnit and sets their look with ShowUnit.
 * OnUpdate and OnPaint count each entry down, ask the server for fresh reward info when it
 * expires, and make its card clickable. A click opens the matching form or sends a claim, gives
 * back the camera control OnShow took, and hides the window.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class cFormAllReward : cGUIForm
{
    //用來show出道具資訊總計
    public List<int> RewardType = new List<int>();
    public List<int> RewardKind = new List<int>();
    /// <summary>
    /// Seconds left as sent by the server: above 0 means counting down, 0 means ready to claim, and
    /// OnUpdate or OnPaint drop it to 0 once the deadline passes.
    /// </summary>
    public List<int> RewardTime = new List<int>();
    /// <summary>
    /// Absolute deadline, lefttime plus Time.realtimeSinceStartup truncated to int; for example, 90
    /// seconds received at real time 1000.4 stores 1090.
    /// </summary>
    public List<int> RewardUnityTime = new List<int>();
    public int X_offset = 5; //控制排列的方式 x位置的Offset
    public int Y_offset = 5; //控制排列的方式 y位置的Offset

    //Panel中可能出現的變數，為了避免覆蓋，在嵌套的時候，要重新更改他的屬性設定
    public UnityScript.Lang.Array m_RewardIcon = new UnityScript.Lang.Array();
    public UnityScript.Lang.Array m_RewardName = new UnityScript.Lang.Array();
    public UnityScript.Lang.Array m_RewardUnit = new UnityScript.Lang.Array();
    public UnityScript.Lang.Array m_RewardBox = new UnityScript.Lang.Array();
    public UnityScript.Lang.Array m_TimeIcon = new UnityScript.Lang.Array();
    public UnityScript.Lang.Array m_TimeLabel = new UnityScript.Lang.Array();
    public UnityScript.Lang.Array m_TimePanel = new UnityScript.Lang.Array();

    //主要的Group 元件
    public cGUIScrollPanel m_ScrollPanel;
    public cGUILabel m_TitleLabel;
    public cGUIButton m_ExitBtn;

    //模板
    public cGUIButton t_RewardIcon;
    public cGUIPanel t_RewardName;
    public cGUIPanel t_RewardUnit;
    public cGUIPanel t_RewardBox;
    public cGUIPanel t_TimeIcon;
    public cGUILabel t_TimeLabel;
    public cGUIPanel t_TimePanel;

    //用來紀錄視窗建造是否完成
    public bool _canShow;

    //用來紀錄目前顯示的數量
    public int AllCount = 5;

    //********* 重載元件form方法 ****************///
    public cFormAllReward() { }
    /// <summary>
    /// Stores each child component whose m_ID matches a case below and wires the exit button to
    /// OnExitClick; any other id is ignored.
    /// </summary>
    public override void OnNewComponent(cGUIBase obj)
    {
        switch (obj.m_ID)
        {
            //主視窗
            case "ScrollPanel": m_ScrollPanel = obj as cGUIScrollPanel; break;
            //模板
            case "t_RewardIcon": t_RewardIcon = obj as cGUIButton; break;
            case "t_RewardName": t_RewardName = obj as cGUIPanel; break;
            case "t_RewardUnit": t_RewardUnit = obj as cGUIPanel; break;
            case "t_RewardBox": t_RewardBox = obj as cGUIPanel; break;
            case "t_TimeIcon": t_TimeIcon = obj as cGUIPanel; break;
            case "t_TimeLabel": t_TimeLabel = obj as cGUILabel; break;
            case "t_TimePanel": t_TimePanel = obj as cGUIPanel; break;
            //--------------------

            case "TitleLabel":
                m_TitleLabel = obj as cGUILabel;
                m_TitleLabel.SetShadowMode(0);
                break;

            case "ExitBtn":
                m_ExitBtn = obj as cGUIButton;
                m_ExitBtn.m_OnMouseClick = OnExitClick;
                break;

        };

    }

    //*********** 各元件方法 ********************//
    public virtual void OnExitClick(cGUIBase obj)
    {
        // OnHide is empty, so the camera and map control that OnShow switched off must be restored
        // here before hiding.
        CameraSettingToTrue();
        this.Hide();
    }

    public virtual void InitialUnit()
    {
        // Both the scroll panel's children and every role array are emptied, so a rebuild starts
        // again at index 0 and stays aligned with the current lists.
        m_ScrollPanel.m_ChildList.Clear();

        m_RewardIcon.Clear();
        m_RewardName.Clear();
        m_RewardUnit.Clear();
        m_RewardBox.Clear();
        m_TimeIcon.Clear();
        m_TimeLabel.Clear();
        m_TimePanel.Clear();
        //根據儲存的資料有幾筆來進行複製並且連結起來
        for (var i = 0; i < this.RewardType.Count; i++)
        {
            /* 複製新的元件，並重新定義屬性*/
            var newParent = new cGUIPanel();
            newParent.m_GUIStyle = new GUIStyle();
            this.t_RewardUnit.CopyTo(newParent);
            newParent.SetVisible(true);
            //開始設定 Offset 對齊時會用到
            int setX = (int)(this.X_offset + ((int)i % 2) * (newParent.m_Rect.width + this.X_offset));
            int setY = (int)(this.Y_offset + ((int)i / 2 * (newParent.m_Rect.height + this.Y_offset)));
            //改變他的位置，有問題先忽略掉，先讓她排列對齊
            newParent.m_Rect.x = setX;
            newParent.m_Rect.y = setY;

            //加入ScrollPanel中
            m_ScrollPanel.m_ChildList.Add(newParent);

            //由於是使用Page的viewport 無法即時更新，這邊要手動藉由抓Panel底下的child元件來使用。
            int newChildCount = newParent.m_ChildList.Count;


            this.m_RewardUnit.Add(newParent);
            (this.m_RewardUnit[i] as cGUIPanel).m_iTag = i;

            for (var j = 0; j < newChildCount; j++)
            {
                var name = (newParent.m_ChildList[j] as cGUIBase).m_ID;
                //用來初始化子Child 用來連結點擊的判斷
                switch (name)
                {
                    case "t_RewardIcon":
                        // The icon's tag is the reward index that OnRewardClick uses to read
                        // RewardType and RewardKind; indexing m_RewardIcon[i] right after the Add
                        // assumes every earlier card added exactly one icon.
                        m_RewardIcon.Add(newParent.m_ChildList[j] as cGUIButton);
                        (this.m_RewardIcon[i] as cGUIButton).m_iTag = i;
                        (this.m_RewardIcon[i] as cGUIButton).m_OnMouseClick = OnRewardClick;
                        //如果是一次性的重設圖片 使用叉叉叉
                        if (RewardType[i] == 5 || RewardType[i] == 3)
                        {
                            (this.m_RewardIcon[i] as cGUIButton).SetIcon("Assets/Resources/Interface/Texture/Btn093.tga");
                        }
                        break;

                    case "t_RewardName": m_RewardName.Add(newParent.m_ChildList[j] as cGUIPanel); break;
                    case "t_RewardBox": m_RewardBox.Add(newParent.m_ChildList[j] as cGUIPanel); break;
                    case "t_TimeIcon": m_TimeIcon.Add(newParent.m_ChildList[j] as cGUIPanel); break;
                    case "t_TimeLabel": m_TimeLabel.Add(newParent.m_ChildList[j] as cGUILabel); break;
                    case "t_TimePanel": m_TimePanel.Add(newParent.m_ChildList[j] as cGUIPanel); break;
                }
            }

        }

        // Runs only after every card has been added to the child list.
        m_ScrollPanel.OnReady();
    }

    /// <summary>
    /// Categories 1, 5 and 7 open cFormRewardItemView through createData(kind, 1, 2 or 7); 3 opens
    /// cFormOnlineReward; 2 sends the offline-reward claim; 6 opens cFormGiftList. Each of these
    /// restores camera control and hides this window, while any other category leaves the window
    /// open and does nothing.
    /// </summary>
    public virtual void OnRewardClick(cGUIBase obj)
    {
        var category = -1;
        var kind = -1;
        var rewarview = main.g_DesktopGame.GetForm(typeof(cFormRewardItemView)) as cFormRewardItemView;
        //0代表沒有，故要紀錄-值
        category = RewardType[obj.m_iTag] == 0 ? -1 : RewardType[obj.m_iTag];
        kind = RewardKind[obj.m_iTag] == 0 ? -1 : RewardKind[obj.m_iTag];

        switch (category)
        {
            //點了道具單次型的 =無限積分卡
            case 1:
                CameraSettingToTrue();
                rewarview.createData(kind, 1);
                rewarview.ShowToFront();

                Hide();
                break;
            //點了道具奉獻型 =福袋(七日)
            case 5:
                CameraSettingToTrue();
                rewarview.createData(kind, 2);
                rewarview.ShowToFront();

                Hide();
                break;
            //點了禮盒型 =貴族禮盒
            case 3:
                CameraSettingToTrue();
                var presentList = main.g_DesktopGame.GetForm(typeof(cFormOnlineReward)) as cFormOnlineReward;
                presentList.ShowToFront();
                Hide();
                break;
            //離線領獎勵
            case 2:
                CameraSettingToTrue();
                TcpSocket.MudServerMgr.SInput.SendData("special_reward get_offline_reward");
                this.Hide();
                break;

            //需要按鈕型 為七日禮物
            case 6:
                CameraSettingToTrue();
                var sevencheck = main.g_DesktopGame.GetForm(typeof(cFormGiftList)) as cFormGiftList;
                // The gift list form is shown only if GetForm returns it, but this window hides
                // either way.
                if (sevencheck != null)
                    sevencheck.ShowToFront();
                Hide();
                break;
            //7 大小藥水
            case 7:
                CameraSettingToTrue();
                rewarview.createData(kind, 7);
                rewarview.ShowToFront();

                Hide();
                break;
        };
    }
    /// <summary>
    /// Undoes OnShow by switching camera toggles 2 and 3 back on and allowing 2D map control again.
    /// </summary>
    public virtual void CameraSettingToTrue()
    {
        //ToggleControl(true)，這邊是恢復正常操作視角
        cCityCameraSetting.ToggleControl(2, true); //MapMove 
        cCityCameraSetting.ToggleControl(3, true); //Drag
        //開啟元件點擊的權限
        main.g_2DMapManager.m_bCanCtrl = true;
    }
    /// <summary>
    /// Cases are checked in order: type 0 rebuilds the cards from the current lists; lefttime -1
    /// removes the first entry of that type; anything else overwrites the entry of that type or
    /// appends a new one. Only the type-0 path touches the cards, so list changes reach the role
    /// arrays only on the next type-0 call.
    /// </summary>
    public virtual void SetUnit(int type, int lefttime, int ID)
    {
        var IfInt = false; //判斷是否有重複新增
        if (type == 0) //表示更新全部 type清空
        {
            // type is 0 on this path, so AllCount becomes 0.
            AllCount = type;
            this.InitialUnit();
            this.ShowUnit();
        }
        else if (lefttime == -1) //表示刪除傳送過來的那個type資料 從list中刪除資料
        {
            Debug.Log("hello");
            for (var i = 0; i < this.RewardType.Count; i++)
            {
                Debug.Log("printf delete data " + i + " type:" + RewardType[i]);
                // RemoveAt shifts later entries down by one in all four lists. Because adds
                // through SetUnit overwrite an existing type instead of appending it, a type
                // appears at most once, and breaking after the first match is enough.
                if (RewardType[i] == type)
                {
                    Debug.Log("delete!:" + RewardType[i] + "type");
                    this.RewardTime.RemoveAt(i);
                    this.RewardType.RemoveAt(i);
                    this.RewardKind.RemoveAt(i);
                    this.RewardUnityTime.RemoveAt(i);
                    break; //更新完可以離開迴圈
                }
            }
        }
        else if (this.RewardType.Count == 0) //如果第一次新增則不用判斷是否重複
        {
            this.RewardType.Add(type);
            this.RewardTime.Add(lefttime);
            this.RewardKind.Add(ID);
            this.RewardUnityTime.Add((int)(lefttime + Time.realtimeSinceStartup));
        }
        else
        {
            //檢查是否重複
            for (var j = 0; j < this.RewardType.Count; j++)
            {
                if (RewardType[j] == type)
                {
                    this.RewardTime[j] = lefttime;
                    this.RewardKind[j] = ID;
                    this.RewardUnityTime[j] = (int)(lefttime + Time.realtimeSinceStartup);
                    IfInt = true;
                    break; //找到後離開迴圈
                }
            }//找完後檢查是否沒有重複 
            if (!IfInt)//沒找到
            {
                //如果是新的就新增。
                this.RewardType.Add(type);
                this.RewardTime.Add(lefttime);
                this.RewardKind.Add(ID);
                this.RewardUnityTime.Add((int)(lefttime + Time.realtimeSinceStartup));
            }

        }

    }
    /// <summary>
    /// Needs role arrays built by InitialUnit for the current lists. Times above 0 show the icon
    /// with mouse input ignored and show the timer; a time of 0 makes the icon clickable, shows the
    /// box and hides the timer; negative times match neither branch and keep their current look.
    /// </summary>
    public virtual void ShowUnit()
    {
        for (int i = 0; i < this.RewardType.Count; i++)
        {
            //如果時間大於0 表示還沒好
            if (RewardTime[i] > 0)
            {
                (m_RewardIcon[i] as cGUIButton).Show();
                (m_RewardIcon[i] as cGUIButton).SetIgnoreMouse(true);
                (m_RewardBox[i] as cGUIPanel).Hide();
                (m_TimeLabel[i] as cGUILabel).Show();
                (m_TimeIcon[i] as cGUIPanel).Show();

            }
            else if (RewardTime[i] == 0)
            {
                (m_RewardIcon[i] as cGUIButton).Show();
                (m_RewardIcon[i] as cGUIButton).SetIgnoreMouse(false);
                (m_RewardBox[i] as cGUIPanel).Show();
                (m_TimeLabel[i] as cGUILabel).Hide();
                (m_TimeIcon[i] as cGUIPanel).Hide();

            }
            // The key is the prefix followed by the type number, so type 5 reads
            // UISpecialRewardCaseMessage_0005 and type 12 reads UISpecialRewardCaseMessage_00012.
            var str = main.g_StringTable.GetMessage("UISpecialRewardCaseMessage_000" + RewardType[i].ToString());
            (m_RewardName[i] as cGUIPanel).SetCaption(str);
        }

    }
    /////////
    //重載FORM方法
    /////////
    public override void OnReady()
    {
        this.m_TitleLabel.SetCaption(main.g_StringTable.GetMessage("UISpecialRewardTitleMessage_0001"));
    }

    /// <summary>
    /// Takes camera movement, dragging and 2D map input away while the window is open;
    /// CameraSettingToTrue gives them back.
    /// </summary>
    public override void OnShow()
    {
        //關閉控制
        cCityCameraSetting.ToggleControl(2, false);
        cCityCameraSetting.ToggleControl(3, false);
        //禁止2DMapManager Class 裡面的操作。
        main.g_2DMapManager.m_bCanCtrl = false;
    }
    public override void OnHide()
    {

    }
    public override void OnUpdate()
    {
        base.OnUpdate();
        var lasttime = 0;
        for (var i = 0; i < RewardType.Count; i++)
        {
            if (RewardTime[i] > 0)
            {
                lasttime = (int)(RewardUnityTime[i] - Time.realtimeSinceStartup);
                // Zero or less triggers the refresh, and the check repeats in OnPaint.
                if (lasttime <= 0)
                {
                    // Setting the time to 0 moves the entry out of the countdown branch, so the
                    // info request goes out once per expiry rather than every frame.
                    RewardTime[i] = 0;
                    TcpSocket.MudServerMgr.SInput.SendData("special_reward get_reward_info");
                }
            }
        }

    }

    /// <summary>
    /// Each frame shows the remaining time for counting entries and reapplies, for ready entries,
    /// the clickable look that ShowUnit sets for a time of 0.
    /// </summary>
    public override void OnPaint()
    {
        base.OnPaint();
        var time = "";
        var hours = 0;
        var mins = 0;
        var secs = 0;
        var a = 0;
        for (var i = 0; i < RewardType.Count; i++)
        {
            time = "";
            if (RewardTime[i] > 0)
            { //有物品且時間未到，更新時間
                a = (int)(RewardUnityTime[i] - Time.realtimeSinceStartup);
                if (a <= 0)
                {
                    RewardTime[i] = 0;
                    TcpSocket.MudServerMgr.SInput.SendData("special_reward get_reward_info");
                }
                else
                {
                    // The remaining seconds are split into hours, minutes and seconds: 3725 gives
                    // 1, 2, 5 and shows 01:02:05, 125 shows 02:05, and 9 shows 00:09, so anything
                    // under an hour reads as mm:ss.
                    hours = (int)(a / 3600);
                    mins = (int)((a % 3600) / 60);
                    secs = (int)((a % 3600) % 60);
                    if (hours > 0)
                    {
                        time += hours.ToString("00") + ":" + mins.ToString("00") + ":" + secs.ToString("00");

                    }
                    else if (mins > 0)
                    {
                        time += mins.ToString("00") + ":" + secs.ToString("00");
                    }
                    else
                    {
                        time += "00:" + secs.ToString("00");
                    }
                    (m_TimeLabel[i] as cGUILabel).SetCaption(time);
                }

            }
            else if (RewardTime[i] == 0)
            {
                //不符合時間長度的設定
                (m_RewardIcon[i] as cGUIButton).Show();
                (m_RewardIcon[i] as cGUIButton).SetIgnoreMouse(false);
                (m_RewardBox[i] as cGUIPanel).Show();
                (m_TimeLabel[i] as cGUILabel).Hide();
                (m_TimeIcon[i] as cGUIPanel).Hide();


            }
        }



    }
}
