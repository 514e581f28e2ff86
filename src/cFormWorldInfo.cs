/*
 * Drives a world-map popup that shows either a castle, on two tabs, or a resource point. Server
 * data arrives through one of the two ServerUpdate overloads. Each copies the data into
 * m_CastleData or m_ResourceData, looks up the waypoint props from a 1-based position, and calls
 * SetShowType to fill the shared labels and buttons for PAGE1, PAGE2 or RESOURCE. SetShowType
 * stores the mode last in m_ShowType, and that mode then decides what the info labels, tab icons
 * and action buttons do when clicked. OnNewComponent has to run for every child widget first,
 * because all other methods index the arrays it fills. While the form is shown, OnUpdate refreshes
 * two cooldown displays about once a second through UpdateCD.
 */
using UnityEngine;

[System.Serializable]
public class cFormWorldInfo : cGUIForm
{
    #region 子類別
    [System.Serializable]
    public enum eShowType {
        PAGE1 = 0,
        PAGE2,
        RESOURCE,
        COUNT,
    }
    [System.Serializable]
    public class cCastleInfoData
    {
        public int iPos;
        public int iState;
        public int iDevelope;
        public int iManager;
        public int iAttack;
        public int iBusiness;
        public int iTrading;
        public int iMine;
        public int iMana;
        public int iMilitary;
    }
    [System.Serializable]
    public class cResourceInfoData
    {
        public int iPos;
        public int iManager;
        public int iAttack;
        public int iNowTimes;
        public int iMaxTimes;
    }
    #endregion

    #region 變數
    /// <summary>
    /// Created with the form, so the null checks on it in SetShowType only matter if something
    /// later assigns null.
    /// </summary>
    public cCastleInfoData m_CastleData = new cCastleInfoData();
    public cResourceInfoData m_ResourceData = new cResourceInfoData();
    public cGUILabel m_labTitle;
    /// <summary>
    /// Slot 0 closes the form. Slots 1 to 4 are the action buttons whose meaning depends on
    /// m_ShowType. Widget tags must stay below each array's length, or OnNewComponent throws when
    /// it indexes the array.
    /// </summary>
    public cGUIButton[] m_btn = new cGUIButton[5];
    /// <summary>
    /// Six info rows. m_labTex holds the clickable captions and m_labVal the matching values,
    /// paired by index.
    /// </summary>
    public cGUILabel[] m_labTex = new cGUILabel[6];
    public cGUIPanel[] m_labTexBG = new cGUIPanel[2];
    public cGUILabel[] m_labVal = new cGUILabel[6];
    /// <summary>
    /// The two tab buttons. Tag 0 selects PAGE1 and tag 1 selects PAGE2.
    /// </summary>
    public cGUIButton[] m_labIcon = new cGUIButton[2];
    public cGUILabel[] m_labText = new cGUILabel[2];
    public cGUIPanel m_panel;
    /// <summary>
    /// Only updated at the end of a completed SetShowType. Click handlers read it to tell castle
    /// pages from resource mode.
    /// </summary>
    public cFormWorldInfo.eShowType m_ShowType = cFormWorldInfo.eShowType.PAGE1;
    /// <summary>
    /// Both props are re-queried on each ServerUpdate from the same position index. All castle or
    /// resource lookups read m_wpProp.iObjID as the string-table key.
    /// </summary>
    public c2DMapWaypointProp m_wpProp;
    public c2DMapWaypointExPropBase m_expProp;
    public cGUIPanel m_panelMsg;
    public cGUILayout m_LayoutMsg;
    public cGUILayout m_LayoutMsg2;
    /// <summary>
    /// Index 0 shows the cooldown with id 16, tied to button 2. Index 1 shows the cooldown with id
    /// 20, tied to button 3.
    /// </summary>
    public cGUILabel[] m_TimeBack = new cGUILabel[2];
    public cGUIPanel[] m_TimeIcon = new cGUIPanel[2];
    /// <summary>
    /// Seconds accumulated since the last UpdateCD call.
    /// </summary>
    public float m_fUpdateTime = 0f;
    [System.NonSerialized]
    public static float s_fUpdateTime = 1f;
    #endregion

    #region Override 基礎元件

    /// <summary>
    /// Binds each child widget to a field by its ID string and uses m_iTag as the array slot.
    /// Clickable widgets get their handlers attached here, so clicks reach OnInfoClick, OnIconCheck
    /// and OnBtnClickBase only after this has run for them.
    /// </summary>
    public override void OnNewComponent(cGUIBase obj)
    {
        int iTag = obj.m_iTag;
        string id = obj.m_ID;
        if (id == "basePanel")
        {
            m_panel = obj as cGUIPanel;
        }
        else if (id == "msgPnl")
        {
            m_panelMsg = obj as cGUIPanel;
        }
        else if (id == "msg")
        {
            m_LayoutMsg = obj as cGUILayout;
        }
        else if (id == "msg2")
        {
            m_LayoutMsg2 = obj as cGUILayout;
        }
        else if (id == "lbTx")
        {
            m_labTex[iTag] = obj as cGUILabel;
            m_labTex[iTag].m_OnMouseClick = OnInfoClick;
        }
        else if (id == "lbTxBG")
        {
            m_labTexBG[iTag] = obj as cGUIPanel;
        }
        else if (id == "lbVl")
        {
            m_labVal[iTag] = obj as cGUILabel;
        }
        else if (id == "lbIcon")
        {
            m_labIcon[iTag] = obj as cGUIButton;
            m_labIcon[iTag].m_OnMouseClick = OnIconCheck;
        }
        else if( id == "labTitle")
        {
            m_labTitle = obj as cGUILabel;
        }
        else if (id == "btn")
        {
            m_btn[iTag] = obj as cGUIButton;
            m_btn[iTag].m_OnMouseClick = OnBtnClickBase;
        }
        else if (id == "text")
        {
            m_labText[iTag] = obj as cGUILabel;
        }
        // These two checks sit outside the else-if chain. Because the IDs differ from all earlier
        // ones, the result is the same as if they were chained.
        if (id == "TimeBack")
        {
            m_TimeBack[iTag] = obj as cGUILabel;
        }
        if (id == "TimeIcon")
        {
            m_TimeIcon[iTag] = obj as cGUIPanel;
        }



    }

    /// <summary>
    /// Shows an explanation for the clicked info row in the cFormMultiCastleInfo form. The text
    /// depends on the page. In RESOURCE mode no case matches and nothing is shown.
    /// </summary>
    public virtual  void OnInfoClick(cGUIBase obj)
    {
        string s = null;
        cFormMultiCastleInfo form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiCastleInfo)) as cFormMultiCastleInfo;
        Debug.Log("m_showtype is "+m_ShowType);
        switch (m_ShowType)
        {
            case eShowType.PAGE1:
                {
                    // On PAGE1 only the row tagged 1 responds. The castle's "feature" number is
                    // appended to the key, so feature 2 reads "UICastleInfo_012".
                    if(obj.m_iTag == 1)
                    {
                        string k = this.m_wpProp.iObjID.ToString();
                        int num = main.g_StringTable.GetInt(k, "feature");
                        if (form != null)
                        {
                            s = main.g_StringTable.GetMessage("UICastleInfo_01"+num);
                            form.ShowData(s, 1);
                        }
                    }
                }
                break;

            case eShowType.PAGE2:
                {
                    if (form != null)
                    {
                        int per;
                        per = 0;
                        // Converts the raw value of the clicked row into the number that replaces
                        // <VALUE>. Tags outside 0 to 4 leave per at 0.
                        switch (obj.m_iTag)
                        {
                            case 0:
                                // Example: iBusiness 250000 gives 250000*100/100000 = 250.
                                per = (this.m_CastleData.iBusiness * 100) / 100000;
                                break;
                            case 1:
                                // Example: iTrading 300000 gives (200000*5)/100000 + 100 = 110.
                                // Values below 100000 give results under 100.
                                per = (this.m_CastleData.iTrading - 100000) * 5 / 100000 + 100;
                                break;
                            case 2:
                                // Example: iMine 140000 gives (40000*25)/100000 + 100 = 110. Row 3
                                // uses the same formula on iMana.
                                per = (this.m_CastleData.iMine - 100000) * 25 / 100000 + 100;
                                break;
                            case 3:
                                per = (this.m_CastleData.iMana - 100000) * 25 / 100000 + 100;
                                break;
                            case 4:
                                // Example: iMilitary 135000 gives 35000/10000 = 3, since integer
                                // division truncates. Values at or below 100000 are clamped to 0
                                // below.
                                per = (this.m_CastleData.iMilitary - 100000) / 10000;
                                if (per <= 0)
                                {
                                    per = 0;
                                }
                                break;
                            default:
                                break;
                        }
                        // The key is built from the row tag, so row 4 reads "UICastleInfo_024".
                        s = main.g_StringTable.GetMessage("UICastleInfo_02"+obj.m_iTag);
                        s = s.Replace("<VALUE>", per.ToString());
                        form.ShowData(s, 1);
                    }
                }
                break;
        }
    }
	
	/// <summary>
	/// Fills the language-dependent texts once the form is ready. This assumes OnNewComponent has
	/// already filled m_labText and both layouts.
	/// </summary>
	public override void OnReady()
	{
		OnLanguage();
	}
	
	public override void OnLanguage()
	{
        // The first caption takes "develop" entry 1 and the second takes entry 0.
        this.m_labText[0].SetCaption(main.g_StringTable.GetMessage("develop",1));
        this.m_labText[1].SetCaption(main.g_StringTable.GetMessage("develop",0));
        this.m_LayoutMsg.ParseMsg(main.g_StringTable.GetString("12771028", "string_content"));
        this.m_LayoutMsg2.ParseMsg(main.g_StringTable.GetMessage("UICastleInfo_025"));
	}

    /// <summary>
    /// Refreshes the cooldowns right away instead of waiting for the first OnUpdate tick, and stops
    /// map input while the popup is open. If the war list form is visible, the popup hides itself
    /// at once.
    /// </summary>
    public override void OnShow()
    {
        this.UpdateCD();
        main.g_2DMapManager.m_bCanCtrl = false;
        if (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormWarList)).IsVisible())
        {
            this.Hide();
        }
    }
	
	public override void OnHide()
	{		
	}
	
	/// <summary>
	/// Only defers to the base painter.
	/// </summary>
	public override void OnPaint()
	{
        base.OnPaint();
	}

    //盯那個按下了
    public virtual void OnIconCheck(cGUIBase obj)
    {
        int iTag;//標籤
        iTag = obj.m_iTag;
        switch (iTag)
        {
            case 0:
                this.SetShowType(eShowType.PAGE1);
                break;
            case 1:
                this.SetShowType(eShowType.PAGE2);
                break;
        }
    }
    //分RESOURCE與CASTLE作用
    public virtual void OnBtnClickBase(cGUIBase obj)
    {
        int iTag;
        int id;
        string key;
        id = default(int);
        iTag = obj.m_iTag;
        switch (iTag)
        {
            case 0:
                main.g_2DMapManager.m_bCanCtrl = true;
                this.Hide();
                break;
            case 1:
                if (this.m_ShowType != eShowType.RESOURCE)
                {
                    // The castle's "region_area_id" is sent with packet 11802 after WaitServerMsg,
                    // so the loading wait starts before the request goes out.
                    id = main.g_StringTable.GetInt(this.m_wpProp.iObjID.ToString(), "region_area_id");
                    cLoadingControl.WaitServerMsg();
                    TcpSocket.MudServerMgr.SRecall.SendData(11802, id, 1);
                    main.g_2DMapManager.m_bCanCtrl = true;
                    this.Hide();
                }
                else
                {
                    // A collect request is sent only while uses remain. Example: max 3, now 3
                    // gives 0, so nothing is sent and the form stays open.
                    if (this.m_ResourceData.iMaxTimes - this.m_ResourceData.iNowTimes > 0)
                    {
                        key = "world_resource 1 " + this.m_wpProp.GUID;
                        TcpSocket.MudServerMgr.SInput.SendData(key);
                    }
                }
                break;
            case 2:
                if (this.m_ShowType != eShowType.RESOURCE)
                {
                    // Runs a chain of guards before a move. Each failing guard shows a message
                    // through cFormSysVIM and returns. Every guard also requires sys, so if the
                    // form cannot be found the guards are passed over.
                    cFormSysVIM sys = null;
                    sys = (cFormSysVIM)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
                    cPlayerProp.cCDown cCDown = new cPlayerProp.cCDown();
                    // A running cooldown 16 blocks the move. This is the same timer that UpdateCD
                    // shows in m_TimeBack[0].
                    if (main.g_PlayerProp.GetCD(16, cCDown) && cCDown.iTime != 0 && sys != null)
                    {
                        sys.Parse(main.g_StringTable.GetString("12718005", "string_content"));
                        return;
                    }
                    if (this.m_CastleData.iState == 0 && sys != null)
                    {
                        sys.Parse(main.g_StringTable.GetString("12718002", "string_content"));
                        return;
                    }
                    id = this.m_wpProp.iObjID;
                    if (main.g_PlayerProp.iMyCastleID == id && sys != null)
                    {
                        sys.Parse(main.g_StringTable.GetString("12718001", "string_content"));
                        return;
                    }
                    // Compares the "level_limit" of the player's own castle with the target's. A
                    // target with a lower limit is refused.
                    int num11 = main.g_StringTable.GetInt(main.g_PlayerProp.iMyCastleID.ToString(), "level_limit");
                    int num12 = main.g_StringTable.GetInt(this.m_wpProp.iObjID.ToString(), "level_limit");
                    if (num12 < num11 && sys != null)
                    {
                        sys.Parse(main.g_StringTable.GetString("12718003", "string_content"));
                        return;
                    }
                    // Integer 1 of the extended prop is compared with the player's KD. A different
                    // value is refused unless the target's feature is 3.
                    int num19 = this.m_expProp.GetInt(1);
                    int num13 = main.g_StringTable.GetInt(id.ToString(), "feature");
                    int playerKD = main.g_PlayerProp.PlayerKD;
                    if (num19 != playerKD && num13 != 3 && sys != null)
                    {
                        sys.Parse(main.g_StringTable.GetString("12718004", "string_content"));
                        return;
                    }
                    // When moving from a limit-40 castle to a limit-60 castle with enough chapters
                    // and the reward flag still false, a pending second resource list is
                    // downloaded first and the move is abandoned. The next block does the same for
                    // 80 to 100 with the third list.
                    if (num11 == 40 && num12 == 60 && main.g_PlayerProp.iChapter_Max >= 5 && main.g_PlayerProp.m_bDownloadReward == false)
                    {
                        //測試下載
                        if (main.g_ResourceDownload.Check2ndListNeedDownload())
                        {
                            main.g_ResourceDownload.Download2ndList();
                            return;
                        }
                    }
                    if (num11 == 80 && num12 == 100 && main.g_PlayerProp.iChapter_Max >= 13 && main.g_PlayerProp.m_bDownloadReward2 == false)
                    {
                        //測試下載
                        if (main.g_ResourceDownload.Check3thListNeedDownload())
                        {
                            main.g_ResourceDownload.Download3thList();
                            return;
                        }
                    }
                    // The same lookup as num12. Targets under 60 move at once. Others first ask
                    // for confirmation, and the dialog calls OnSureMigrate with the chosen index.
                    int num14 = main.g_StringTable.GetInt(id.ToString(), "level_limit");
                    if (num14 < 60)
                    {
                        OnSureMigrate(0);
                    }
                    else
                    {
                        cFormMultiUse use = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
                        if (use != null)
                        {
                            string info = main.g_StringTable.GetMessage("UIResourceWar_0021");
                            info = info.Replace("<KINGDOM>", main.g_StringTable.GetString(m_wpProp.iObjID.ToString(), "castle_name"));
                            ((object)use as cFormMultiUse).m_OnSelected = OnSureMigrate;
                            ((object)use as cFormMultiUse).SetContent(main.g_StringTable.GetMessage("UIResourceWar_0020"), info);
                            ((object)use as cFormMultiUse).Popup();
                        }
                    }
                    this.Hide();
                }
                else
                {
                    // Resource mode asks for confirmation. CallBack sends the request only if the
                    // player chooses index 0.
                    cFormMultiUse use2 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
                    if (use2 != null)
                    {
                        use2.m_OnSelected = CallBack;
                        use2.SetContent(main.g_StringTable.GetMessage("UIResourceWar_0018"), main.g_StringTable.GetMessage("UIResourceWar_0019"));
                        use2.Popup();
                    }
                    this.Hide();
                }
                main.g_2DMapManager.m_bCanCtrl = true;
                break;
            case 3:
                {
                    // Opens the develop form for this waypoint's GUID. If that form is not found,
                    // this form stays open and map control stays off.
                    cFormDevelop develop = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormDevelop)) as cFormDevelop;
                    if (develop != null)
                    {
                        this.Hide();
                        develop.SetCastleGUID(this.m_wpProp.GUID);
                        develop.ShowToFront();
                        main.g_2DMapManager.m_bCanCtrl = true;
                    }
                }
                break;
            case 4:
                if (this.m_ShowType != eShowType.RESOURCE)
                {
                    if (this.m_CastleData != null)
                    {
                        // Chooses the same action that SetShowType captioned on button 4. Attack
                        // takes priority, and otherwise a manager toggles the command by iState: 1
                        // sends 4 and anything else sends 3. The manager path leaves the form
                        // open.
                        if (this.m_CastleData.iAttack == 1)
                        {
                            key = "world_castle 9 " + this.m_wpProp.GUID;
                            TcpSocket.MudServerMgr.SInput.SendData(key);
                            main.g_2DMapManager.m_bCanCtrl = true;
                            this.Hide();
                        }
                        else if (this.m_CastleData.iManager == 1)
                        {
                            if (this.m_CastleData.iState == 1)
                            {
                                key = "world_castle 4 " + this.m_wpProp.GUID;
                            }
                            else
                            {
                                key = "world_castle 3 " + this.m_wpProp.GUID;
                            }
                            TcpSocket.MudServerMgr.SInput.SendData(key);
                        }
                    }
                }
                else
                {
                    // The attack command is sent only when iAttack is nonzero, but the form closes
                    // in either case.
                    if (this.m_ResourceData.iAttack != 0)
                    {
                        key = "world_resource 3 " + this.m_wpProp.GUID;
                        TcpSocket.MudServerMgr.SInput.SendData(key);
                    }
                    main.g_2DMapManager.m_bCanCtrl = true;
                    this.Hide();
                }
                break;
        }
    }
    /// <summary>
    /// Confirmation result for a castle move. Only index 0 sends the move command, and any other
    /// index does nothing.
    /// </summary>
    public virtual void OnSureMigrate(int index)
    {
        if (index == 0)
        {
            //send移動封包
            TcpSocket.MudServerMgr.SInput.SendData("world_castle 2 " + this.m_wpProp.GUID);

        }
    }
    /// <summary>
    /// Confirmation result for the resource action on button 2. It sends only for index 0 and only
    /// while iManager is nonzero.
    /// </summary>
    public virtual void CallBack(int btn)
    {
        if (btn == 0)
        {
            if (this.m_ResourceData.iManager != 0)
            {
                string key = "world_resource 2 " + this.m_wpProp.GUID;
                TcpSocket.MudServerMgr.SInput.SendData(key);
            }
        }
    }
    /// <summary>
    /// Makes both tabs visible and sets their icons for the page. In RESOURCE mode it hides both
    /// tab icons and their texts again.
    /// </summary>
    public virtual void SetIconType(eShowType inType)
    {
        this.m_labIcon[0].SetVisible(true);
        this.m_labIcon[1].SetVisible(true);
        this.m_labText[0].SetVisible(true);
        this.m_labText[1].SetVisible(true);
        switch (inType)
        {
            case eShowType.PAGE1:
                this.m_labIcon[0].SetIcon("Assets/Resources/Interface/Texture/Btn040.tga");
                this.m_labIcon[1].SetIcon("Assets/Resources/Interface/Texture/Btn043.tga");
                break;
            case eShowType.PAGE2:
                this.m_labIcon[0].SetIcon("Assets/Resources/Interface/Texture/Btn039.tga");
                this.m_labIcon[1].SetIcon("Assets/Resources/Interface/Texture/Btn044.tga");
                break;
            case eShowType.RESOURCE:
                this.m_labIcon[0].SetVisible(false);
                this.m_labIcon[1].SetVisible(false);
                this.m_labText[0].SetVisible(false);
                this.m_labText[1].SetVisible(false);
                break;
        }
    }
    /// <summary>
    /// Rebuilds all rows and buttons for one mode. It first resets all six rows and buttons 1 to 4
    /// to visible with default colors, then each case hides or captions what it needs. If the data
    /// for the mode is null the method returns early, before SetIconType and before m_ShowType are
    /// updated.
    /// </summary>
    public virtual void SetShowType(eShowType inType)
    {
        int i = 0;
        string s = null;
        int num2 = 0;
        string strs = null;
        cPlayerProp.cCDown cCDown = new cPlayerProp.cCDown();
        int num4;
        num4 = 0;
        for (i = 0; i < 6; i++)
        {
            this.m_labVal[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
            this.m_labVal[i].SetVisible(true);
            this.m_labTex[i].SetVisible(true);
        }
        for (i = 1; i < 5; i++)
        {
            this.m_btn[i].SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
            this.m_btn[i].SetVisible(true);
        }
        Debug.Log("etype is :"+inType);
        switch (inType)
        {
            case eShowType.PAGE1:
                this.m_LayoutMsg2.Hide();
                this.m_labTexBG[0].Show();
                this.m_labTexBG[1].Show();
                this.m_panelMsg.Hide();
                this.m_btn[1].m_bEnabled = true;
                this.m_btn[1].SetIcon("Assets/Resources/Interface/Texture/Btn003.tga");
                if (this.m_CastleData == null)
                {
                    return;
                }
                for (i = 0; i < 6; i++)
                {
                    // Row captions are "worldinfo" entries 0 to 5. The first three action buttons
                    // use entries 100 to 102.
                    this.m_labTex[i].SetCaption(main.g_StringTable.GetMessage("worldinfo", i));
                }
                this.m_btn[3].SetVisible(false);
                this.m_TimeBack[1].Hide();
                this.m_TimeIcon[1].Hide();
                this.m_btn[4].SetVisible(false);
                for (i = 0; i < 3; i++)
                {
                    this.m_btn[i + 1].SetCaption(main.g_StringTable.GetMessage("worldinfo", 100 + i));
                }
                // Button 3 appears only when iDevelope is 1. Its timer is shown only while
                // cooldown 20 has time left, and UpdateCD keeps that timer up to date afterwards.
                if (this.m_CastleData.iDevelope == 1)
                {
                    this.m_btn[3].SetVisible(true);
                    //檢查是否在cd時間中
                    if (main.g_PlayerProp.GetCD(20, cCDown))
                    {
                        num4 = cCDown.iTime;
                        if (num4 > 0)
                        {
                            this.m_TimeBack[1].Show();
                            this.m_TimeIcon[1].Show();
                        }
                        else
                        {
                            this.m_TimeBack[1].Hide();
                            this.m_TimeIcon[1].Hide();
                        }
                    }
                }
                s = this.m_wpProp.iObjID.ToString();
                int num;
                num = this.m_expProp.GetInt(1);
                strs = this.m_expProp.GetString(0);
                // An empty name in the extended prop falls back to "regionareainfo" at 1000 plus
                // integer 1. Example: 7 reads entry 1007.
                if (strs.Length < 1)
                    strs = main.g_StringTable.GetMessage("regionareainfo", num + 1000);
                this.m_labVal[0].SetCaption(strs);
                this.m_labTitle.SetCaption(main.g_StringTable.GetString(s, "castle_name"));
                string Strss;
                Strss = main.g_StringTable.GetString(s, "feature");
                Debug.Log("StrSS is :" + Strss);
                // Feature is shifted down by one for the key, so feature 1 reads "worldinfo_0030".
                int kingdom = main.g_StringTable.GetInt(s, "feature") - 1;
                this.m_labVal[1].SetCaption(main.g_StringTable.GetMessage("worldinfo_003"+kingdom));
                this.m_labVal[2].SetCaption(main.g_StringTable.GetString(s, "level_limit"));
                this.m_labVal[3].SetCaption(main.g_StringTable.GetString(s, "soldier_lose") + "%");
                // The state text is "worldinfo" 400 + iState. For example, state 1 reads entry
                // 401.
                this.m_labVal[4].SetCaption(main.g_StringTable.GetMessage("worldinfo", 400 + this.m_CastleData.iState));
                this.m_labVal[5].SetCaption(main.g_StringTable.GetString(s, "move_in_desc"));

                this.m_btn[4].SetVisible(false);
                // Button 4 shows an attack caption (112) when attack is allowed. Otherwise a
                // manager sees 114 when iState is 1 or 113 when it is not. OnBtnClickBase follows
                // the same order for this button.
                if (this.m_CastleData.iAttack == 1)
                {
                    this.m_btn[4].SetVisible(true);
                    this.m_btn[4].SetCaption(main.g_StringTable.GetMessage("worldinfo", 112));
                }
                else if (this.m_CastleData.iManager == 1)
                {
                    if (this.m_CastleData.iState == 1)
                    {
                        this.m_btn[4].SetVisible(true);
                        this.m_btn[4].SetCaption(main.g_StringTable.GetMessage("worldinfo", 114));
                    }
                    else
                    {
                        this.m_btn[4].SetVisible(true);
                        this.m_btn[4].SetCaption(main.g_StringTable.GetMessage("worldinfo", 113));
                    }
                }
                break;
            case eShowType.PAGE2:
                this.m_LayoutMsg2.Show();
                this.m_labTexBG[0].Hide();
                this.m_labTexBG[1].Show();
                this.m_panelMsg.Hide();
                this.m_btn[1].m_bEnabled = true;
                this.m_btn[1].SetIcon("Assets/Resources/Interface/Texture/Btn003.tga");
                if (this.m_CastleData == null)
                {
                    return;
                }
                // PAGE2 has five rows captioned "worldinfo" 10 to 14.
                for (i = 0; i < 5; i++)
                {
                    this.m_labTex[i].SetCaption(main.g_StringTable.GetMessage("worldinfo", 10 + i));
                }
                // After the loop i is 5, so these two lines hide the sixth row.
                this.m_labVal[i].SetVisible(false);
                this.m_labTex[i].SetVisible(false);
                this.m_btn[3].SetVisible(false);
                this.m_btn[4].SetVisible(false);
                if (this.m_CastleData.iDevelope == 1)
                {
                    this.m_btn[3].SetVisible(true);
                    //檢查是否在cd時間中
                    if (main.g_PlayerProp.GetCD(20, cCDown))
                    {
                        num4 = cCDown.iTime;
                        if (num4 > 0)
                        {
                            this.m_TimeBack[1].Show();
                            this.m_TimeIcon[1].Show();
                        }
                        else
                        {
                            this.m_TimeBack[1].Hide();
                            this.m_TimeIcon[1].Hide();
                        }
                    }
                }
                for (i = 0; i < 3; i++)
                {
                    this.m_btn[i + 1].SetCaption(main.g_StringTable.GetMessage("worldinfo", 100 + i));
                }
                string key = null;
                s = this.m_wpProp.iObjID.ToString();
                this.m_labTitle.SetCaption(main.g_StringTable.GetString(s, "castle_name"));
                // Each economic row reads current/max, with the maximum from the castle's
                // string-table columns. Example: "250000/300000".
                key = string.Format("{0:D}/{1:D}", this.m_CastleData.iBusiness, main.g_StringTable.GetInt(s, "commerce_max"));
                this.m_labVal[0].SetCaption(key);
                key = string.Format("{0:D}/{1:D}", this.m_CastleData.iTrading, main.g_StringTable.GetInt(s, "trade_max"));
                this.m_labVal[1].SetCaption(key);
                key = string.Format("{0:D}/{1:D}", this.m_CastleData.iMine, main.g_StringTable.GetInt(s, "mine_max"));
                this.m_labVal[2].SetCaption(key);
                key = string.Format("{0:D}/{1:D}", this.m_CastleData.iMana, main.g_StringTable.GetInt(s, "farm_max"));
                this.m_labVal[3].SetCaption(key);
                key = string.Format("{0:D}/{1:D}", this.m_CastleData.iMilitary, main.g_StringTable.GetInt(s, "military_max"));
                this.m_labVal[4].SetCaption(key);

                this.m_btn[4].SetVisible(false);
                if (this.m_CastleData.iAttack == 1)
                {
                    this.m_btn[4].SetVisible(true);
                    this.m_btn[4].SetCaption(main.g_StringTable.GetMessage("worldinfo", 112));
                }
                else if (this.m_CastleData.iManager == 1)
                {
                    if (this.m_CastleData.iState == 1)
                    {
                        this.m_btn[4].SetVisible(true);
                        this.m_btn[4].SetCaption(main.g_StringTable.GetMessage("worldinfo", 114));
                    }
                    else
                    {
                        this.m_btn[4].SetVisible(true);
                        this.m_btn[4].SetCaption(main.g_StringTable.GetMessage("worldinfo", 113));
                    }
                }
                break;
            case eShowType.RESOURCE:
                this.m_labTexBG[0].Hide();
                this.m_labTexBG[1].Hide();
                this.m_panelMsg.Show();
                // Resource mode shows three fixed rows, "worldinfo" 20 to 22. Row 3 returns only
                // when iMaxTimes is nonzero.
                if (this.m_ResourceData == null)
                {
                    return;
                }
                for (i = 0; i < 3; i++)
                {
                    this.m_labTex[i].SetCaption(main.g_StringTable.GetMessage("worldinfo", 20 + i));
                    this.m_labTex[i + 3].SetVisible(false);
                    this.m_labVal[i + 3].SetVisible(false);
                }
                this.m_btn[3].SetVisible(false);
                this.m_TimeBack[1].Hide();
                this.m_TimeIcon[1].Hide();
                this.m_btn[1].SetCaption(main.g_StringTable.GetMessage("worldinfo", 110));
                if (this.m_ResourceData.iManager == 1)
                {
                    this.m_btn[2].SetVisible(true);
                    this.m_btn[2].SetCaption(main.g_StringTable.GetMessage("worldinfo", 111));
                }
                else
                {
                    this.m_btn[2].SetVisible(false);
                }
                if (this.m_ResourceData.iAttack == 1)
                {
                    this.m_btn[4].SetVisible(true);
                    this.m_btn[4].SetCaption(main.g_StringTable.GetMessage("worldinfo", 112));
                }
                else
                {
                    this.m_btn[4].SetVisible(false);
                }
                s = this.m_wpProp.iObjID.ToString();
                this.m_labTitle.SetCaption(main.g_StringTable.GetString(s, "castle_name"));
                num2 = m_expProp.GetInt(1);
                string resourShow = null;
                // The display name comes from the waypoint at iPos - 1. If that name is missing or
                // empty, the "regionareainfo" fallback keyed by integer 1 of m_expProp is used.
                c2DMapWaypointExPropBase resourceInfo = main.g_2DMapManager.QueryCurrentMapWaypointExProp(this.m_ResourceData.iPos - 1);
                if (resourceInfo != null)
                    resourShow = resourceInfo.GetString(1);
                if (!string.IsNullOrEmpty(resourShow))
                    this.m_labVal[0].SetCaption(resourShow);
                else
                {
                    strs = main.g_StringTable.GetMessage("regionareainfo", num2 + 1000);
                    this.m_labVal[0].SetCaption(strs);
                }
                this.m_labVal[1].SetCaption(string.Format("{0:D}", main.g_StringTable.GetString(s, "amount")));
                this.m_labVal[2].SetCaption(main.g_StringTable.GetString(s, "move_in_desc"));
                if (this.m_ResourceData.iMaxTimes != 0)
                {
                    this.m_labTex[3].SetVisible(true);
                    this.m_labVal[3].SetVisible(true);
                    this.m_labTex[3].SetCaption(main.g_StringTable.GetMessage("worldinfo", 23));
                    // Shows remaining/max. Example: max 5, now 2 reads "3/5". Button 1 is disabled
                    // and its icon swapped when none remain, or when there is no limit at all.
                    this.m_labVal[3].SetCaption(string.Format("{0}/{1}", this.m_ResourceData.iMaxTimes - this.m_ResourceData.iNowTimes, this.m_ResourceData.iMaxTimes));
                    if ((this.m_ResourceData.iMaxTimes - this.m_ResourceData.iNowTimes) == 0)
                    {
                        this.m_btn[1].m_bEnabled = false;
                        this.m_btn[1].SetIcon("Assets/Resources/Interface/Texture/Btn084.tga");
                    }
                    else
                    {
                        this.m_btn[1].m_bEnabled = true;
                        this.m_btn[1].SetIcon("Assets/Resources/Interface/Texture/Btn003.tga");
                    }
                }
                else
                {
                    this.m_btn[1].m_bEnabled = false;
                    this.m_btn[1].SetIcon("Assets/Resources/Interface/Texture/Btn084.tga");
                }
                break;
        }
        // These run only when no early return happened, so m_ShowType always matches the last
        // layout that was fully built.
        this.SetIconType(inType);
        this.m_ShowType = inType;
    }
    
    /// <summary>
    /// Refreshes the two cooldown timers. Cooldown 20 drives m_TimeBack[1] and button 3, and
    /// cooldown 16 drives m_TimeBack[0] and button 2. Resource mode clears both. A cooldown that
    /// GetCD does not return leaves its widgets as they are.
    /// </summary>
    public virtual void UpdateCD()
    {
        if (this.m_ShowType == eShowType.RESOURCE)
        {
            //資源地 不倒數
            this.m_TimeBack[0].SetCaption(string.Empty);
            this.m_TimeBack[1].SetCaption(string.Empty);
            this.m_TimeIcon[0].Hide();
            this.m_TimeIcon[1].Hide();            
        }
        else
        {
            cPlayerProp.cCDown cCDown = new cPlayerProp.cCDown();
            int num;
            // While cooldown 20 runs, only the caption and the button state change here. The icon
            // is shown by SetShowType, and this method hides it once the cooldown ends.
            if (main.g_PlayerProp.GetCD(20, cCDown))
            {
                num = cCDown.iTime;
                if (num > 0)
                {
                    this.m_TimeBack[1].SetCaption(cCDown.GetCDTimeString());                    
                    m_btn[3].m_bEnabled = false;
                }
                else
                {
                    this.m_TimeBack[1].SetCaption(string.Empty);
                    this.m_TimeIcon[1].Hide();                    
                    m_btn[3].m_bEnabled = true;
                }
            }
            // The same cCDown object is reused and refilled by this second query.
            if (main.g_PlayerProp.GetCD(16, cCDown))
            {
                num = cCDown.iTime;
                if (num > 0)
                {
                    this.m_TimeBack[0].SetCaption(cCDown.GetCDTimeString());
                    this.m_TimeIcon[0].Show();
                    m_btn[2].m_bEnabled = false;
                }
                else
                {
                    this.m_TimeBack[0].SetCaption(string.Empty);
                    this.m_TimeIcon[0].Hide();
                    m_btn[2].m_bEnabled = true;
                }
            }
        }
        
    }

    /// <summary>
    /// Calls UpdateCD about once per s_fUpdateTime. Dividing deltaTime by timeScale counts real
    /// time, so slowed or sped-up game time does not change the refresh rate.
    /// </summary>
    public override void OnUpdate()
    {        
        base.OnUpdate();
        //update cd
        this.m_fUpdateTime += (UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale);
        if (this.m_fUpdateTime >= s_fUpdateTime)
        {
            this.UpdateCD();
            // The timer is reset to zero, not reduced by the interval, so any overshoot is
            // dropped.
            this.m_fUpdateTime = 0;
        }
    }

    #endregion

    // 客戶端資料更新
    public virtual void ServerUpdate(CT_WorldCastleInfo inData)
    {
        this.m_CastleData.iPos = inData.iPos.Value;
        this.m_CastleData.iState = inData.iState.Value;
        this.m_CastleData.iDevelope = inData.iDevelope.Value;
        this.m_CastleData.iManager = inData.iManager.Value;
        this.m_CastleData.iAttack = inData.iAttack.Value;
        this.m_CastleData.iBusiness = inData.iBusiness.Value;
        this.m_CastleData.iTrading = inData.iTrading.Value;
        this.m_CastleData.iMine = inData.iMine.Value;
        this.m_CastleData.iMana = inData.iMana.Value;
        this.m_CastleData.iMilitary = inData.iMilitary.Value;
        this.m_wpProp = main.g_2DMapManager.QueryCurrentMapWaypointProp(inData.iPos.Value - 1);
        this.m_expProp = main.g_2DMapManager.QueryCurrentMapWaypointExProp(inData.iPos.Value - 1);

        SetShowType(eShowType.PAGE1);
    }

    // 客戶端資料更新
    public virtual void ServerUpdate(CT_WorldResourceInfo inData)
    {
        this.m_ResourceData.iPos = inData.iPos.Value;
        this.m_ResourceData.iManager = inData.iManager.Value;
        this.m_ResourceData.iAttack = inData.iAttack.Value;
        this.m_ResourceData.iNowTimes = inData.iNowTimes.Value;
        this.m_ResourceData.iMaxTimes = inData.iMaxTimes.Value;
        this.m_wpProp = main.g_2DMapManager.QueryCurrentMapWaypointProp(inData.iPos.Value - 1);
        this.m_expProp = main.g_2DMapManager.QueryCurrentMapWaypointExProp(inData.iPos.Value - 1);
        this.SetShowType(eShowType.RESOURCE);
    }

    /// <summary>
    /// Returns the live object, not a copy, so changes made by the caller are seen by this form.
    /// </summary>
    public virtual cFormWorldInfo.cCastleInfoData GetCastleData()
    {
        return this.m_CastleData;
    }
}
