/*
 * Drives the war-spirit tab of a common form: it binds its widgets by ID, shows the current
 * spirit's model, level, stats and experience, and sends "pet" text commands to the server for
 * training. Server packets arrive through SpiritInit, SpiritUpdate, SpiritChange, SpiritAdd and
 * SpiritRemove, which store the level and spirit ID and then refresh the display through SetLv,
 * SetExp and SetSpirit. SetSpirit in turn rebuilds the model via SetPet and recomputes the cost
 * via SetSpend. The training mode in m_iSelect decides which cost is shown, whether the train
 * button is enabled and which command the button sends. Holding the train button in mode 1 makes
 * OnUpdate repeat the feed command on a timer until release, exit or hide, and the spirit list
 * form is shared state that supplies per-spirit counts.
 */
using UnityEngine;

[System.Serializable]
public class cFormCommonTabWarSpirit : cFormCommonTab
{
    private cGUILabel m_LblName;
    private cGUILabel m_LblLv;
    private cGUIPanel m_PnlView;
    private cGUIButton m_BtnTurn;

    /// <summary>
    /// Filled by OnNewComponent using each widget's m_iTag as the index, so "Txt" tags must be 0 to
    /// 4; a larger tag throws IndexOutOfRangeException.
    /// </summary>
    private cGUILabel[] m_LblTxt = new cGUILabel[5];
    /// <summary>
    /// Indexes 0 to 2 show the current level's attack, defend and army values, and 3 to 5 show the
    /// next level's, so "Value" tags must be 0 to 5.
    /// </summary>
    private cGUILabel[] m_LblValue = new cGUILabel[6];

    private cGUILayout m_LayoutAbility;
    private cGUILayout m_LayoutExplain;
    private cGUILayout m_LayoutExplain2;

    private cGUIButton m_BtnSelect;

    private cGUILabel m_LblTrain;
    private cGUILabel m_LblSpend;
    private cGUILabel m_LblAmount;

    private cGUIPanel m_PnlSpend;
    private cGUIButton m_BtnTrain;

    private cGUIProgressBar m_BarProgress;


    private cGUILabel m_LblStar;

    private cGUILayout m_LayoutLimit;

    private cGUIPanel m_PnlMax;
    private cGUIPanel m_PnlTurnUp;
    private cGUIPanel m_PnlSmallEXP;
    private cGUIPanel m_PnlLargeExp;
    private cGUIPanel m_PnlStarUp;

    private cGUILabel m_LblExp;

    private cGUILabel m_LblTimes;

    //server data
    private int m_iLv = 0;
    /// <summary>
    /// Both are derived from m_iLv in SetLv; they start at 0 so the level-up effects are not played
    /// on the first load.
    /// </summary>
    private int m_iTurnLv = 0;
    private int m_iStarLv = 0;
    private int m_iNowSpirit = 0;
    private int m_iSelect = 0;//1.太粉乳 2.小小烈 3.寶石 4.黃金
    /// <summary>
    /// Read from the string table in OnReady; SetSpirit and SetExp treat a level at or above it as
    /// the maximum.
    /// </summary>
    private int m_iMaxlv = 0;
    private int m_iPetMagic = 0;//戰靈的魔力

    /// <summary>
    /// Owned here: SetPet destroys the previous instance before creating the next one.
    /// </summary>
    private cPetCharacter m_pPetCharacter = null;
    private int m_iPetID = 0;

    /// <summary>
    /// Cleared after the first OnShow, so the initialisation command goes out once per instance of
    /// this tab.
    /// </summary>
    private bool m_bFirst = true;

    /// <summary>
    /// Set only by a long press in mode 1 and cleared on mouse up, mouse exit and OnHide; OnUpdate
    /// polls it.
    /// </summary>
    public bool m_KeepFeed = false;

    [System.NonSerialized]
    public static float s_UpdateTime = 0.5f;// 更新時間
    /// <summary>
    /// Accumulates seconds while m_KeepFeed is set; release does not reset it, so time left from
    /// one hold carries into the next.
    /// </summary>
    public float f_timer = 0;

    /// <summary>
    /// Called once per child widget; the widget's m_ID picks the field it is stored in, and buttons
    /// and the view panel get their event handlers attached here. An ID not listed is ignored.
    /// </summary>
    public override void OnNewComponent(cGUIBase obj)
    {
        switch (obj.m_ID)
        {
            case "Name":
                m_LblName = obj as cGUILabel;
                break;
            case "Lv":
                m_LblLv = obj as cGUILabel;
                break;
            case "View":
                m_PnlView = obj as cGUIPanel;
                m_PnlView.m_OnDrawEvent = OnPetPnlDraw;
                break;
            case "Turn":
                m_BtnTurn = obj as cGUIButton;
                m_BtnTurn.m_OnMouseClick = OnBtnTurn;
                break;
            case "Txt":
                // Txt and Value share one ID each and are told apart by m_iTag.
                m_LblTxt[obj.m_iTag] = obj as cGUILabel;
                break;
            case "Value":
                m_LblValue[obj.m_iTag] = obj as cGUILabel;
                break;
            case "Ability":
                m_LayoutAbility = obj as cGUILayout;
                break;
            case "Explain":
                m_LayoutExplain = obj as cGUILayout;
                break;
            case "Explain2":
                m_LayoutExplain2 = obj as cGUILayout;
                break;
            case "Train":
                m_LblTrain = obj as cGUILabel;
                break;
            case "Spend":
                m_LblSpend = obj as cGUILabel;
                break;
            case "Amount":
                m_LblAmount = obj as cGUILabel;
                break;
            case "PnlSpend":
                m_PnlSpend = obj as cGUIPanel;
                break;
            case "Select":
                m_BtnSelect = obj as cGUIButton;
                m_BtnSelect.m_OnMouseClick = OnBtnSelect;
                break;
            case "BtnTrain":
                m_BtnTrain = obj as cGUIButton;
                m_BtnTrain.m_OnMouseClick = OnBtnTrain;

                // A press can raise the click handler and also the long-down handler; only
                // long-down starts the repeated feeding that OnUpdate performs.
                m_BtnTrain.m_OnMouseLongDown = OnBtnTrainLongDown;
                m_BtnTrain.m_OnMouseUp = OnBtnTrainMouseUp;
                m_BtnTrain.m_OnMouseExit = OnBtnTrainExit;
                break;
            case "prog":
                m_BarProgress = obj as cGUIProgressBar;
                break;
            case "Star":
                m_LblStar = obj as cGUILabel;
                break;
            case "Limit":
                m_LayoutLimit = obj as cGUILayout;
                break;
            case "Max":
                m_PnlMax = obj as cGUIPanel;
                break;
            case "TurnUp":
                m_PnlTurnUp = obj as cGUIPanel;
                break;
            case "SEXP":
                m_PnlSmallEXP = obj as cGUIPanel;
                break;
            case "LEXP":
                m_PnlLargeExp = obj as cGUIPanel;
                break;
            case "StarUp":
                m_PnlStarUp = obj as cGUIPanel;
                break;
            case "EXP":
                m_LblExp = obj as cGUILabel;
                break;
            case "Times":
                m_LblTimes = obj as cGUILabel;
                break;
        }
    }

    /// <summary>
    /// OnLanguage runs first because it sets captions and parses the explanation layouts; the later
    /// steps only set state, hide panels and prepare the two level-up effects.
    /// </summary>
    public override void OnReady()
    {
        OnLanguage();
        m_iSelect = 1; //太粉乳
        m_iMaxlv = main.g_StringTable.GetInt("20001001", "value");
        m_PnlTurnUp.SetVisible(false);
        m_PnlSmallEXP.SetVisible(false);

        // Both effect panels play their icon list once, a frame every 0.2 seconds, start hidden
        // and ignore the mouse; SpiritUpdate and SetStarLv start them with SetAnimate and Show.
        m_PnlLargeExp.AddIconList("Fx_a070", 1, 5);
        m_PnlLargeExp.m_eAnimeMode = cGUIPanel.eAnimMode.once;
        m_PnlLargeExp.m_iImageIndex = 0;
        m_PnlLargeExp.Hide();
        m_PnlLargeExp.m_fDeltaTime = 0.2f;
        m_PnlLargeExp.SetIgnoreMouse(true);

        m_PnlStarUp.AddIconList("Fx_a060", 1, 5);
        m_PnlStarUp.m_eAnimeMode = cGUIPanel.eAnimMode.once;
        m_PnlStarUp.m_iImageIndex = 0;
        m_PnlStarUp.Hide();
        m_PnlStarUp.m_fDeltaTime = 0.2f;
        m_PnlStarUp.SetIgnoreMouse(true);
    }

    /// <summary>
    /// Reapplies colours and localised captions to every static label; it can run again on a
    /// language switch.
    /// </summary>
    public override void OnLanguage()
    {
        m_LblName.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_LblLv.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_BtnTurn.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_BtnTurn.SetCaption(main.g_StringTable.GetMessage("UIPetBtn_0001"));

        m_LblTxt[0].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
        m_LblTxt[0].SetCaption(main.g_StringTable.GetMessage("UIPetInfo_0006"));
        
        m_LblTxt[1].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
        m_LblTxt[1].SetCaption(main.g_StringTable.GetMessage("UIPetInfo_0003"));
        
        m_LblTxt[2].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
        m_LblTxt[2].SetCaption(main.g_StringTable.GetMessage("UIPetInfo_0004"));
        
        m_LblTxt[3].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
        m_LblTxt[3].SetCaption(main.g_StringTable.GetMessage("UIPetInfo_0005"));
        
        m_LblTxt[4].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
        m_LblTxt[4].SetCaption(main.g_StringTable.GetMessage("UIPetInfo_0007"));
        
        m_LblValue[0].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_LblValue[1].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_LblValue[2].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_LblValue[3].SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
        m_LblValue[4].SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
        m_LblValue[5].SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
        
        m_LayoutAbility.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_LayoutExplain.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        // The layouts are cleared before parsing so that calling OnLanguage again replaces the
        // text rather than appending to it.
        m_LayoutExplain.ClearAll();
        m_LayoutExplain.ParseMsg(main.g_StringTable.GetMessage("UIPetInfo_0008"));

        m_LayoutExplain2.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);

        m_LblSpend.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_LblSpend.SetCaption(main.g_StringTable.GetMessage("UIPetInfo_0009"));
        m_LblAmount.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        
        m_BtnTrain.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_BtnTrain.SetCaption(main.g_StringTable.GetMessage("UIPetBtn_0002"));

        m_LblStar.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);

        m_LayoutLimit.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_LayoutLimit.ClearAll();
        m_LayoutLimit.ParseMsg(main.g_StringTable.GetMessage("UIPetInfo_0011"));
    }

    #region Btn事件

    /// <summary>
    /// Only mode 1 supports repeated feeding; in other modes a long press does nothing extra.
    /// </summary>
    public virtual void OnBtnTrainLongDown(cGUIBase obj)// 長壓鈕按下時決定餵食寶物
    {
        if (m_iSelect == 1)
            m_KeepFeed = true;
    }

    public virtual void OnBtnTrainMouseUp(cGUIBase obj)// 長壓鈕滑鼠放開時設定無法餵食
    {
        m_KeepFeed = false;
    }

    public virtual void OnBtnTrainExit(cGUIBase obj)// 長壓鈕滑鼠離開按鈕時設定無法餵食
    {
        m_KeepFeed = false;
    }

    // 戰靈View
    public virtual void OnPetPnlDraw(cGUIBase obj, Rect rc)
    {
        // Each draw copies the pet camera's texture into the panel rectangle; with no camera or no
        // texture the panel stays empty.
        if (main.g_PetCamera != null)
        {
            // 將寵物的畫面Render在寵物的框框中
            if(main.g_PetCamera.GetTexture() != null)
                GUI.DrawTexture(rc, main.g_PetCamera.GetTexture());
        }
    }

    // 設定戰靈ID並產生戰靈
    public virtual void SetPet(int iVal)
    {
        // Skips the rebuild when the same spirit is already loaded, which matters because
        // SetSpirit calls this on every refresh.
        if (m_iPetID == iVal && m_pPetCharacter != null)
            return;
        string model = main.g_StringTable.GetString(iVal.ToString(), "pet_model");

        // The old model is destroyed before the new one is made so that only one character exists
        // at a time.
        if (m_pPetCharacter != null)
        {
            m_pPetCharacter.Destroy();
            m_pPetCharacter = null;
        }
        m_pPetCharacter = new cPetCharacter(model);
        m_iPetID = iVal;
        if (main.g_PetCamera != null)
        {
            // 設定戰靈攝影機高度及遠近, 從資料表中讀取
            float fVal = (float)main.g_StringTable.GetInt(m_iPetID.ToString(), "pos_y");
            // The table stores positions in thousandths: a pos_y of 1500 becomes a camera height
            // of 1.5.
            fVal = fVal / 1000;
            float zVal = (float)main.g_StringTable.GetInt(m_iPetID.ToString(), "pos_z");
            zVal = zVal / 1000;
            main.g_PetCamera.SetPos(fVal, zVal);
            main.g_PetCamera.Toggle(true);
        }
    }

    // 設定戰靈體內魔力
    public virtual void SetPetMagic(int iVal)
    {
        // Only mode 2's cost display depends on magic, so the button state is recomputed just in
        // that mode.
        m_iPetMagic = iVal;
        if (m_iSelect == 2)
            SetSpend(m_iSelect);
    }


    // 點擊更換戰靈 開啟戰靈列表
    public virtual void OnBtnTurn(cGUIBase obj)
    {
        if (main.g_DesktopGame)
        {
            cFormWarSpiritList ui = main.g_DesktopGame.GetForm(typeof(cFormWarSpiritList)) as cFormWarSpiritList;
            if (ui != null)
            {
                // The list form is told which spirit is current before it is brought to front.
                ui.SetNowSpirit(m_iNowSpirit);
                ui.ShowToFront();
            }
        }
    }

    // 點擊戰靈顏色是否稀有 開啟稀有度說明
    public virtual void OnBtnSelect(cGUIBase obj)
    {
        cFormSpiritSelect ui = main.g_DesktopGame.GetForm(typeof(cFormSpiritSelect)) as cFormSpiritSelect;
        ui.ShowToFront();
    }

    // 訓練戰靈與檢查消耗物件
    public virtual void OnBtnTrain(cGUIBase obj)
    {
        // Modes 1 and 2 send their command at once; modes 3 and 4 first confirm the spend unless
        // the player's flag for that spend is already set.
        bool flag = true;
        if (m_iSelect == 1)
        {
            TcpSocket.MudServerMgr.SInput.SendData("pet 3"); //餵寵物食品
        }
        else if (m_iSelect == 2)
        {
            TcpSocket.MudServerMgr.SInput.SendData("pet 6"); //萃取戰靈之魔力
        }
        else if (m_iSelect == 3)
        {
            // When spend flag 22 is set the confirmation popup is skipped and the check runs
            // directly with button 0, the same as choosing confirm.
            if (main.g_PlayerProp.m_bSpendFlag[22] == flag)//防呆
            {
                OnGemCulture(0);
            }
            else
            {
                // The popup shows the cost message formatted with the mode's cost and calls
                // OnGemCulture with the chosen button; SetSpendCheck passes the flag index to the
                // popup.
                cFormAskSpend ui = main.g_DesktopGame.GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
                if (ui != null)
                {
                    ui.SetSpendCheck(22);
                    string s = null;
                    s = main.g_StringTable.GetMessage("UIPetInfo", 12);
                    s = System.String.Format(s, main.g_StringTable.GetMessage("UIPetTrainModeCost_0002"));
                    ui.SetContent(s);
                    ui.m_OnSelected = OnGemCulture;
                    ui.Popup();
                }
            }
        }
        else if (m_iSelect == 4)
        {
            if (main.g_PlayerProp.m_bSpendFlag[23] == flag)//防呆
            {
                OnGoldCulture(0);
            }
            else
            {
                cFormAskSpend ui = main.g_DesktopGame.GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
                if (ui != null)
                {
                    ui.SetSpendCheck(23);
                    string s = null;
                    s = main.g_StringTable.GetMessage("UIPetInfo", 12);
                    s = System.String.Format(s, main.g_StringTable.GetMessage("UIPetTrainModeCost_0003"));
                    ui.SetContent(s);
                    ui.m_OnSelected = OnGoldCulture;
                    ui.Popup();
                }
            }
        }
    }

    /// <summary>
    /// Button 0 is the confirming choice; any other value does nothing.
    /// </summary>
    public virtual void OnGemCulture(int btn)//檢查寶石是否足夠
    {
        if (btn == 0)
        {
            string s_cost = main.g_StringTable.GetMessage("UIPetTrainModeCost_0002");
            // The cost is kept as a message string, so it must be a plain integer or int.Parse
            // throws.
            int cost = int.Parse(s_cost);

            // When the cost exceeds the player's iResGold a purchase prompt opens instead of
            // sending the command; StoreCallBack handles its answer.
            if (cost > main.g_PlayerProp.iResGold)
            {
                cGUIForm ui = main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
                if (ui != null)
                {
                    (ui as cFormMultiUse).m_OnSelected = StoreCallBack;
                    (ui as cFormMultiUse).SetContent(main.g_StringTable.GetMessage("UIAccountSettingMsg_003"), main.g_StringTable.GetMessage("multiuse", 3));
                    (ui as cFormMultiUse).Popup();
                }
            }
            else
                TcpSocket.MudServerMgr.SInput.SendData("pet 4");// 淬鍊戰靈
        }
    }

    /// <summary>
    /// Same flow as OnGemCulture, but with the mode 4 cost and the "pet 5" command.
    /// </summary>
    public virtual void OnGoldCulture(int btn)//檢查金幣是否足夠
    {
        if (btn == 0)
        {
            string s_cost = main.g_StringTable.GetMessage("UIPetTrainModeCost_0003");
            int cost = int.Parse(s_cost);

            if (cost > main.g_PlayerProp.iResGold)
            {
                cGUIForm ui = main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
                if (ui != null)
                {
                    (ui as cFormMultiUse).m_OnSelected = StoreCallBack;
                    (ui as cFormMultiUse).SetContent(main.g_StringTable.GetMessage("UIAccountSettingMsg_003"), main.g_StringTable.GetMessage("multiuse", 3));
                    (ui as cFormMultiUse).Popup();
                }
            }
            else
                TcpSocket.MudServerMgr.SInput.SendData("pet 5");// 淬鍊戰靈
        }
    }

    /// <summary>
    /// Button 0 hands over to the player's CashFlowControl; other answers close without action.
    /// </summary>
    public virtual void StoreCallBack(int btn)
    {
        if (btn == 0)
            main.g_PlayerProp.CashFlowControl();
    }


    #endregion

    // 判斷是否有足夠的物件讓戰靈訓練升級
    public virtual void CheckSpend()
    {
        SetSpend(m_iSelect);
    }

    // 設定戰靈要消耗的道具
    public virtual void SetSpend(int iVal)
    {
        // Stores the mode first, because the text keys and cost rules below all read m_iSelect.
        m_iSelect = iVal;
        m_LayoutExplain2.ClearAll();
        // The key is built by appending the mode: mode 3 gives "UIPetTrainModeText_0003"; a mode
        // of 10 or more would yield a five-digit suffix.
        m_LayoutExplain2.ParseMsg(main.g_StringTable.GetMessage(("UIPetTrainModeText_000" + m_iSelect.ToString())));
        m_BtnSelect.SetCaption(main.g_StringTable.GetMessage(("UIPetTrainMode_000" + m_iSelect.ToString())));
        // The button starts enabled and each mode may disable it; a mode outside 1 to 4 updates
        // only the texts and leaves it enabled.
        m_BtnTrain.SetEnabled(true);
        int cost = 0;
        string str = string.Empty;
        
        if (m_iSelect == 1)
        {
            // The feed cost grows with the square of the level: at level 12 it is (4999 + 144) *
            // 10 = 51430, compared with the player's iResMagic.
            cost = (4999 + (m_iLv * m_iLv)) * 10;
            m_LblAmount.SetCaption(cost.ToString());
            m_PnlSpend.SetIcon("Interface/Texture/In_icon003");
            if (cost > main.g_PlayerProp.iResMagic)
                m_BtnTrain.SetEnabled(false);
        }
        else if (m_iSelect == 2)
        {
            str = main.g_StringTable.GetMessage("UIPetTrainModeCost_0001");
            m_LblAmount.SetCaption(str);
            // The displayed string is also parsed as the cost, so it must be numeric.
            cost = int.Parse(str);
            m_PnlSpend.SetIcon("Interface/Texture/In_icon065");
            if (cost > main.g_PlayerProp.m_iPetMagic)
                m_BtnTrain.SetEnabled(false);
        }
        else if (m_iSelect == 3)
        {
            // Mode 3 never disables the button here; the gold check happens later in OnGemCulture.
            str = main.g_StringTable.GetMessage("UIPetTrainModeCost_0002");
            m_LblAmount.SetCaption(str);
            m_PnlSpend.SetIcon("Interface/Texture/In_icon001");
        }
        else if (m_iSelect == 4)
        {
            str = main.g_StringTable.GetMessage("UIPetTrainModeCost_0003");
            m_LblAmount.SetCaption(str);
            m_PnlSpend.SetIcon("Interface/Texture/In_icon001");
            // Mode 4 is enabled only at VIP level 5 or higher; the gold check is left to
            // OnGoldCulture.
            if (main.g_PlayerProp.iVIPLevel < 5)
                m_BtnTrain.SetEnabled(false);
        }
    }

    #region FormCommon相關

    public override void OnShow(cFormCommon pFormCommon)
    {
        bool flag = true;
        // The initialisation request is sent only on the first show; later packets keep the data
        // current.
        if(m_bFirst == flag)
        {
            TcpSocket.MudServerMgr.SInput.SendData("pet 1");// 戰靈初始化
            m_bFirst = false;
        }

        // The tech tab is always added, the enlist tab from player level 14 and this tab from
        // level 21, before this tab is selected.
        pFormCommon.AddTab(eFormCommonTab.eTabFormTech);
        if (main.g_PlayerProp.iLevel >= 14)
            pFormCommon.AddTab(eFormCommonTab.eTabEnlist);
        if (main.g_PlayerProp.iLevel >= 21)
            pFormCommon.AddTab(eFormCommonTab.eTabWarSpirit);

        pFormCommon.SetCurrentTab(eFormCommonTab.eTabWarSpirit);

        SetSpend(m_iSelect);

        // OnHide turns the camera off, so a loaded spirit needs the camera placed and enabled
        // again; with no spirit yet, SetPet does it when the first one arrives.
        if (main.g_PetCamera != null && m_iPetID > 0)
        {
            float fVal = (float)main.g_StringTable.GetInt(m_iPetID.ToString(), "pos_y");
            fVal = fVal / 1000;
            float zVal = (float)main.g_StringTable.GetInt(m_iPetID.ToString(), "pos_z");
            zVal = zVal / 1000;
            main.g_PetCamera.SetPos(fVal, zVal);
            main.g_PetCamera.Toggle(true);
        }
    }

    /// <summary>
    /// Turning off the camera and feeding here stops rendering and repeated commands while the tab
    /// is not shown.
    /// </summary>
    public override void OnHide()
    {
        if (main.g_PetCamera != null)
            main.g_PetCamera.Toggle(false);
        m_KeepFeed = false;
    
    }

    #endregion

    #region 戰靈更新

    /// <summary>
    /// Level is set before experience because SetExp reads m_iLv, and the list form is filled
    /// before SetSpirit because SetSpirit reads the spirit's count from that list.
    /// </summary>
    public virtual void SpiritInit(MudDataMixedArray mixArray)
    {
        SetLv(mixArray.GetItem_INT(0));
        SetExp(mixArray.GetItem_INT(1));

        // Item 3 is the spirit collection; item 2 is the current spirit's ID.
        cFormWarSpiritList ui = main.g_DesktopGame.GetForm(typeof(cFormWarSpiritList)) as cFormWarSpiritList;
        if (ui != null)
            ui.SetSpirit(mixArray.GetItem_MIXEDARRAY(3));
        SetSpirit(mixArray.GetItem_INT(2));
    }

    /// <summary>
    /// SetSpirit is called with the stored spirit so its stats and costs follow the new level; item
    /// 2 picks the experience effect, 1 for the small flash and 2 for the large animation, and
    /// other values show none.
    /// </summary>
    public virtual void SpiritUpdate(MudDataMixedArray mixArray)
    {
        SetLv(mixArray.GetItem_INT(0));
        SetSpirit(m_iNowSpirit);
        SetExp(mixArray.GetItem_INT(1));
        if (mixArray.GetItem_INT(2) == 1)
            m_PnlSmallEXP.FadeInAndFadeOut(0.2f, 1.0f, 0.5f);
        else if (mixArray.GetItem_INT(2) == 2)
        {
            m_PnlLargeExp.SetAnimate(true);
            m_PnlLargeExp.Show();
        }
    }


    public virtual void SpiritChange(MudDataMixedArray mixArray)
    {
        SetSpirit(mixArray.GetItem_INT(0));
    }

    public virtual void SpiritRemove(MudDataMixedArray mixArray)
    {
        // Each element of the packet is one spirit's sub-array, passed as is to the list form.
        cFormWarSpiritList ui = main.g_DesktopGame.GetForm(typeof(cFormWarSpiritList)) as cFormWarSpiritList;
        if (ui != null)
        {
            for (int i = 0; i < mixArray.GetCount(); i++)
                ui.RemoveSpirit(mixArray.GetItem_MIXEDARRAY(i));
        }
    }

    public virtual void SpiritAdd(MudDataMixedArray mixArray)
    {
        cFormWarSpiritList ui = main.g_DesktopGame.GetForm(typeof(cFormWarSpiritList)) as cFormWarSpiritList;
        if (ui != null)
        {
            for (int i = 0; i < mixArray.GetCount(); i++)
                ui.AddSpirit(mixArray.GetItem_MIXEDARRAY(i));
        }
        // Refreshes the current spirit so its displayed count reflects the added entries.
        SetSpirit(m_iNowSpirit);
    }

    #endregion

    #region 設定戰靈數值後更新顯示

    // 戰靈等級
    public virtual void SetLv(int val)
    {
        // A zero or negative level only blanks the labels; m_iLv keeps its previous value.
        if (val <= 0)
        {
            m_LblLv.SetCaption(string.Empty);
            m_LblStar.SetCaption(string.Empty);
        }
        else
        {
            m_iLv = val;
            // Level encodes two digits: level 23 gives turn 2 and star 3, shown as "2", the first
            // message, "3", the second message.
            int turn = val / 10;// 轉生等級
            SetTurnLv(turn);
            int star = val % 10;// 星數
            SetStarLv(star);
            string str = string.Format("{0}{1}{2}{3}", turn, main.g_StringTable.GetMessage("UIPetInfo_0001"),
                star, main.g_StringTable.GetMessage("UIPetInfo_0002"));

            m_LblLv.SetCaption(str);

            m_LblStar.SetCaption(star.ToString());
        }
    }

    // 設定戰靈轉生次數
    public virtual void SetTurnLv(int val)
    {
        // The effect plays only when a previous turn was known and the new one is larger; going
        // from level 9 to 10 plays none because the stored turn was still 0.
        if (m_iTurnLv != 0 && val > m_iTurnLv)
            m_PnlTurnUp.FadeInAndFadeOut(0.2f, 1.0f, 0.5f);
        
        m_iTurnLv = val;
    }

    // 設定戰靈星星數
    public virtual void SetStarLv(int val)
    {
        // The star effect needs a known, larger star count; from level 19 to 20 the star drops
        // from 9 to 0, so only the turn effect can play.
        if (m_iStarLv != 0 && val > m_iStarLv)
        {
            m_PnlStarUp.SetAnimate(true);
            m_PnlStarUp.Show();
        }
        
        m_iStarLv = val;
    }

    public virtual void SetSpirit(int val)
    {
        // IDs of zero or below are ignored so SpiritUpdate and SpiritAdd can call this before any
        // spirit is known.
        if (val <= 0)
            return;
        m_iNowSpirit = val;
        m_LblName.SetCaption(main.g_StringTable.GetString(m_iNowSpirit.ToString(), "pet_name"));

        // The count comes from the list form; with no form or a count of 0 the label is blanked.
        int times = 0;
        cFormWarSpiritList ui = main.g_DesktopGame.GetForm(typeof(cFormWarSpiritList)) as cFormWarSpiritList;
        if (ui != null)
            times = ui.GetTimes(m_iNowSpirit);
        
        if (times > 0)
        {
            string str = System.String.Format(main.g_StringTable.GetMessage("UIPetInfo_0016"), times);
            m_LblTimes.SetCaption(str);
        }
        else
            m_LblTimes.SetCaption(string.Empty);


        m_LayoutAbility.ClearAll();
        m_LayoutAbility.ParseMsg(main.g_StringTable.GetString(m_iNowSpirit.ToString(), "pet_1_detail"));

        // Stat rows are keyed by "16101" plus the level padded to three digits: level 23 reads row
        // "16101023".
        m_LblValue[0].SetCaption(main.g_StringTable.GetString("16101" + m_iLv.ToString("D3"), "pet_attack"));
        m_LblValue[1].SetCaption(main.g_StringTable.GetString("16101" + m_iLv.ToString("D3"), "pet_defend"));
        m_LblValue[2].SetCaption(main.g_StringTable.GetString("16101" + m_iLv.ToString("D3"), "pet_army"));

        // At or above the maximum level the next-level column is emptied and the limit note shown;
        // otherwise the next level's row fills columns 3 to 5.
        if (m_iLv >= m_iMaxlv)
        {
            m_PnlMax.SetVisible(false);
            m_LblTrain.SetVisible(false);
            m_LblValue[3].SetCaption(string.Empty);
            m_LblValue[4].SetCaption(string.Empty);
            m_LblValue[5].SetCaption(string.Empty);
            m_LblTxt[0].SetCaption(string.Empty);
            m_LayoutLimit.SetVisible(true);
        }
        else
        {
            m_PnlMax.SetVisible(true);
            m_LblTrain.SetVisible(true);

            // With level 23 the next-level values come from row "16101024".
            int tmpV = m_iLv+1;
            m_LblValue[3].SetCaption(main.g_StringTable.GetString("16101" + tmpV.ToString("D3"), "pet_attack"));
            m_LblValue[4].SetCaption(main.g_StringTable.GetString("16101" + tmpV.ToString("D3"), "pet_defend"));
            m_LblValue[5].SetCaption(main.g_StringTable.GetString("16101" + tmpV.ToString("D3"), "pet_army"));
            m_LblTxt[0].SetCaption(main.g_StringTable.GetMessage("UIPetInfo_0006"));
            m_LayoutLimit.SetVisible(false);
        }
        
        // The model and cost are refreshed last, after the stats for the stored level are in
        // place.
        SetPet(m_iNowSpirit);

        CheckSpend();
    }


    public virtual void SetExp(int iVal)
    {
        int max = 0;
        int j = 0;
        // At the maximum level the previous level's requirement is used and the bar is shown full,
        // since j equals max.
        if (m_iLv == m_iMaxlv)
        {
            max = main.g_StringTable.GetInt("16101" + (m_iLv - 1).ToString("D3"), "request_exp");
            j = max;
        }
        else
        {
            max = main.g_StringTable.GetInt("16101" + m_iLv.ToString("D3"), "request_exp");
            // The bar shows max minus the given value: a requirement of 1000 and an input of 250
            // gives 750/1000 and a ratio of 0.75.
            j = max - iVal;
        }
                 
        // Both values are cast to float so the ratio is not truncated by integer division.
        float valA = (float)j;
        float valB = (float)max;
        float val = valA / valB;
       
        m_BarProgress.SetPercent(val);
        m_LblExp.SetCaption((j.ToString() + "/" + max.ToString()));
    }
    #endregion

    /// <summary>
    /// Runs each frame; nothing happens while the tab is hidden.
    /// </summary>
    public override void OnUpdate(bool bVisible)
    {
        bool keepFeed = true;
        if (!bVisible)
            return;

        //  算CD
        if (m_KeepFeed == keepFeed)
        {
            // Dividing by the time scale makes the interval follow real seconds when the game time
            // scale changes.
            f_timer += Time.deltaTime / Time.timeScale;
            if (f_timer > s_UpdateTime)
            {
                TcpSocket.MudServerMgr.SInput.SendData("pet 3"); //餵寵物食品
                // The timer is reset to 0 rather than reduced by the interval, so any time past
                // 0.5 seconds is discarded and the feed goes out at most once per frame.
                f_timer = 0; //歸零
            }
        }
    }
}
