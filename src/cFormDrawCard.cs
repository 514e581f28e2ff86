/*
 * Runs a card-drawing form: showing it asks the server for draw state, `ServerSetData` stores the
 * reply, and the labels, progress bar and five hero icons are then refreshed from that state.
 * `OnNewComponent` files each widget into a field or array slot by id and tag, and `OnReady`
 * relies on those slots already being filled. Each of the three paid draw buttons either sends its
 * draw command at once or first opens a spend-confirmation popup whose callback sends it.
 * `OnUpdate` counts the cooldowns down each frame and asks the server again when one runs out,
 * using `m_bWaitServer` so that one request is pending at a time.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;
using cGUIInputBox = cGUIEdit;

[Serializable]
public class cFormDrawCard : cGUIForm
{
    [Serializable]
    public enum eMax
    {
        /// <summary>
        /// Matches the five hero slots, although `m_HeroIcon` and `m_HeroData` are sized with a
        /// literal 5 in the constructor.
        /// </summary>
        eMaxHero = 5,
    }

    public cGUIButton m_btnExit;
    public cGUIButton m_btnInfo;
    /// <summary>
    /// Tags 0 to 2 are the three paid draws and pick a confirmation path, while tag 3 sends
    /// `draw_card 3` directly.
    /// </summary>
    public cGUIButton[] m_btnDraw;
    public cGUIPanel[] m_HeroIcon;
    public cGUIPanel[] m_FirstDrawIcon;
    public cGUIProgressBar m_bar;
    public cGUIPanel[] m_pMoneyIcon;
    public cGUILabel[] m_labelMoney;
    public cGUILabel[] m_labelTimes;
    public cGUILabel[] m_labelCD;
    public cGUILayout m_LayoutInfo;
    public cGUILabel m_labelprogress;
    /// <summary>
    /// Slot arrays indexed 0 to 2, in the same order as draw buttons 0 to 2 and the three triples
    /// in the server reply.
    /// </summary>
    public int[] m_iTimes;
    /// <summary>
    /// Holds an absolute deadline on the `Time.realtimeSinceStartup` clock, not the seconds left.
    /// For example, 90 seconds received at realtime 1000.4 is stored as 1090.
    /// </summary>
    public int[] m_iCDTime;
    public int[] m_iFirstDraw;
    public int[] m_HeroData;
    /// <summary>
    /// True for a slot whose raw cooldown from the server was 0. A slot that is true counts as free
    /// and has no countdown label.
    /// </summary>
    public bool[] m_ServerGiveZero;
    /// <summary>
    /// Set when a `draw_card 1` state request is sent and cleared when `ServerSetData` arrives.
    /// </summary>
    public bool m_bWaitServer;
    public int m_Bonus;
    public int m_useBonus;
    /// <summary>
    /// Realtime of the last handled draw click, used to ignore clicks less than one second apart.
    /// </summary>
    public float m_ButtonCd;

    public cFormDrawCard()
    {
        m_btnDraw = new cGUIButton[4];
        m_HeroIcon = new cGUIPanel[5];
        m_FirstDrawIcon = new cGUIPanel[2];
        m_pMoneyIcon = new cGUIPanel[3];
        m_labelMoney = new cGUILabel[3];
        m_labelTimes = new cGUILabel[3];
        m_labelCD = new cGUILabel[3];
        m_iTimes = new int[3];
        m_iCDTime = new int[3];
        m_iFirstDraw = new int[3];
        m_HeroData = new int[5];
        m_ServerGiveZero = new bool[3];
    }

    public override void OnNewComponent(cGUIBase obj)
    {
        // The widget's tag is used directly as the array index, so tags must stay within each
        // array's size.
        var id = obj.m_ID;
        if (id == "btnInfo")
        {
            m_btnInfo = obj as cGUIButton;
            m_btnInfo.m_OnMouseClick = OnBtnInfoClick;
        }
        else if (id == "firstDraw")
        {
            m_FirstDrawIcon[obj.m_iTag] = obj as cGUIPanel;
        }
        else if (id == "labelCd")
        {
            m_labelCD[obj.m_iTag] = obj as cGUILabel;
            m_labelCD[obj.m_iTag].m_iShadowMode = 1;
        }
        else if (id == "labelTimes")
        {
            m_labelTimes[obj.m_iTag] = obj as cGUILabel;
        }
        else if (id == "barValue")
        {
            m_labelprogress = obj as cGUILabel;
        }
        else if (id == "message")
        {
            m_LayoutInfo = obj as cGUILayout;
        }
        else if (id == "moneyIcon")
        {
            m_pMoneyIcon[obj.m_iTag] = obj as cGUIPanel;
        }
        else if (id == "money")
        {
            m_labelMoney[obj.m_iTag] = obj as cGUILabel;
        }
        else if (id == "bar")
        {
            m_bar = obj as cGUIProgressBar;
        }
        else if (id == "HeroIcon")
        {
            m_HeroIcon[obj.m_iTag] = obj as cGUIPanel;
            // All hero icons share one handler, and the handler uses the icon's tag to pick the
            // hero.
            m_HeroIcon[obj.m_iTag].m_OnMouseClick = HeroIconClick;
        }
        else if (id == "btnDraw")
        {
            m_btnDraw[obj.m_iTag] = obj as cGUIButton;
            // All four draw buttons share `BtnDrawClick`, which branches on the tag.
            m_btnDraw[obj.m_iTag].m_OnMouseClick = BtnDrawClick;
        }
        else if (id == "exit")
        {
            m_btnExit = obj as cGUIButton;
            m_btnExit.m_OnMouseClick = OnBtnExitClick;
        }
    }

    public override void OnReady()
    {
        // Costs come from string-table keys `DrawCard1` to `DrawCard3`. The same values are
        // formatted into the confirmation text in `BtnDrawClick`.
        m_labelMoney[0].SetCaption(main.g_StringTable.GetInt("DrawCard1", "value").ToString());
        m_labelMoney[1].SetCaption(main.g_StringTable.GetInt("DrawCard2", "value").ToString());
        m_labelMoney[2].SetCaption(main.g_StringTable.GetInt("DrawCard3", "value").ToString());
        m_LayoutInfo.ClearAll();
        m_LayoutInfo.ParseMsg(main.g_StringTable.GetMessage("formBuyHero_0014"));
        // Seeding the throttle here means draw clicks in the first second after `OnReady` are
        // ignored.
        m_ButtonCd = Time.realtimeSinceStartup;
    }

    public override void OnShow()
    {
        // Requests the current draw state; the reply is delivered through `ServerSetData`.
        TcpSocket.MudServerMgr.SInput.SendData("draw_card 1");
        m_bWaitServer = true;
    }

    public virtual void OnBtnInfoClick(cGUIBase obj)
    {
        var form = (cFormAllInfo)main.g_DesktopGame.GetForm(typeof(cFormAllInfo));
        form.OpenInfo(0);
    }

    public virtual void OnBtnExitClick(cGUIBase obj)
    {
        Hide();
    }

    public virtual void BtnDrawClick(cGUIBase obj)
    {
        const bool r = true;
        // Early returns skip the reset at the end, so only handled clicks restart the one-second
        // window. A click at 10.0 is handled, one at 10.6 is ignored, and one at 11.2 is handled.
        if (!(Time.realtimeSinceStartup - m_ButtonCd >= 1f)) return;
        int index = obj.m_iTag;
        if (index == 0)
        {
            // `&&` binds tighter than `||`. The draw goes through without asking when spend flag 2
            // is set, or when the slot has draws left and had no cooldown at the last server
            // update.
            if (main.g_PlayerProp.m_bSpendFlag[2] == r || m_iTimes[0] > 0 && m_ServerGiveZero[0] == r)
                OnBuySelected1(0);
            else
            {
                // If the popup form cannot be obtained, nothing is sent, but the throttle still
                // restarts below.
                var form = main.g_DesktopGame.GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
                if (form != null)
                {
                    form.SetSpendCheck(2);
                    form.SetContent(String.Format(main.g_StringTable.GetMessage("formBuyHero_0015"),
                                                  main.g_StringTable.GetInt("DrawCard1", "value")));
                    // The popup calls back with the chosen index, and `OnBuySelected1` sends only
                    // for index 0.
                    form.m_OnSelected = OnBuySelected1;
                    form.Popup();
                }
            }
        }
        else if (index == 1)
        {
            if (main.g_PlayerProp.m_bSpendFlag[2] == r || m_iTimes[1] > 0 && m_ServerGiveZero[1] == r)
                OnBuySelected2(0);
            else
            {
                var form = main.g_DesktopGame.GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
                if (form != null)
                {
                    form.SetSpendCheck(2);
                    form.SetContent(String.Format(main.g_StringTable.GetMessage("formBuyHero_0015"),
                                                  main.g_StringTable.GetInt("DrawCard2", "value")));
                    form.m_OnSelected = OnBuySelected2;
                    form.Popup();
                }
            }
        }
        else if (index == 2)
        {
            if (main.g_PlayerProp.m_bSpendFlag[2] == r || m_iTimes[2] > 0 && m_ServerGiveZero[2] == r)
                OnBuySelected3(0);
            else
            {
                var form = main.g_DesktopGame.GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
                if (form != null)
                {
                    form.SetSpendCheck(2);
                    form.SetContent(String.Format(main.g_StringTable.GetMessage("formBuyHero_0015"),
                                                  main.g_StringTable.GetInt("DrawCard3", "value")));
                    form.m_OnSelected = OnBuySelected3;
                    form.Popup();
                }
            }
        }
        else if (index == 3)
            TcpSocket.MudServerMgr.SInput.SendData("draw_card 3");
        // Reached by every handled click, including the popup path and tags outside 0 to 3.
        m_ButtonCd = Time.realtimeSinceStartup;
    }

    public virtual void OnBuySelected1(int index)
    {
        // Index 0 is the confirming choice; `BtnDrawClick` also passes 0 when it skips the popup.
        if (index == 0)
            TcpSocket.MudServerMgr.SInput.SendData("draw_card 2 1");
    }

    public virtual void OnBuySelected2(int index)
    {
        if (index == 0)
            TcpSocket.MudServerMgr.SInput.SendData("draw_card 2 2");
    }

    public virtual void OnBuySelected3(int index)
    {
        if (index == 0)
            TcpSocket.MudServerMgr.SInput.SendData("draw_card 2 3");
    }

    /// <summary>
    /// `pCard` holds nine ints as three triples (draws left, cooldown seconds, first-draw flag),
    /// one per slot. For example, 2, 0, 1 at the start gives slot 0 two draws left, no cooldown and
    /// first-draw flag 1.
    /// </summary>
    public virtual void ServerSetData(MudDataMixedArray pCard, MudDataMixedArray pHero, int pBonus, int pUseBonus)
    {
        m_iTimes[0] = pCard.GetItem_INT(0);
        // Turns the remaining seconds into a deadline; the cast drops the fraction.
        m_iCDTime[0] = (int)(pCard.GetItem_INT(1) + Time.realtimeSinceStartup);
        m_iFirstDraw[0] = pCard.GetItem_INT(2);
        m_iTimes[1] = pCard.GetItem_INT(3);
        m_iCDTime[1] = (int)(pCard.GetItem_INT(4) + Time.realtimeSinceStartup);
        m_iFirstDraw[1] = pCard.GetItem_INT(5);
        m_iTimes[2] = pCard.GetItem_INT(6);
        m_iCDTime[2] = (int)(pCard.GetItem_INT(7) + Time.realtimeSinceStartup);
        m_iFirstDraw[2] = pCard.GetItem_INT(8);

        int i;
        // Reads the raw cooldowns at offsets 1, 4 and 7 rather than `m_iCDTime`, which by now
        // includes the current time.
        for (i = 0; i < 3; i++)
            if (pCard.GetItem_INT(i * 3 + 1) == 0)
                m_ServerGiveZero[i] = true;
            else
                m_ServerGiveZero[i] = false;
        // Entries past `pHero`'s count keep their earlier ids, and `SetSPHero` still reads all
        // five.
        for (i = 0; i < pHero.GetCount(); i++)
            m_HeroData[i] = pHero.GetItem_INT(i);
        m_Bonus = pBonus;
        m_useBonus = pUseBonus;
        // Clearing the flag lets `OnUpdate` send a new request when the next cooldown expires.
        m_bWaitServer = false;
        SetUI();
        SetSPHero();
    }

    public virtual void SetUI()
    {
        const bool r = true;
        float percent = 0;
        // A ratio guarded against division by zero. A bonus of 30 out of 60 gives 0.5, and the
        // clamp below only changes ratios above 100.
        if (m_useBonus > 0)
            percent = m_Bonus*1f/m_useBonus*1f;
        if (!(percent <= 100f))
            percent = 100f;
        m_bar.SetPercent(percent);
        string strTmp = null;
        // Builds the text through the Boo runtime's `+`, for example "30/60".
        strTmp = RuntimeServices.op_Addition(RuntimeServices.op_Addition(m_Bonus, "/"), m_useBonus);
        m_labelprogress.SetCaption(strTmp);
        for (int i = 0; i < 3; i++)
        {
            m_labelTimes[i].SetCaption(m_iTimes[i].ToString());

            // The countdown label shows only for slots that had a running cooldown.
            if (m_ServerGiveZero[i] == r)
                m_labelCD[i].Hide();
            else
                m_labelCD[i].Show();

            // Cost is shown whenever the draw would not count as free by `BtnDrawClick`'s test.
            // With 2 draws left and no cooldown it is hidden; with 0 draws left it is shown.
            if (m_iTimes[i] == 0 || !m_ServerGiveZero[i])
            {
                m_pMoneyIcon[i].Show();
                m_labelMoney[i].Show();
            }
            else
            {
                m_pMoneyIcon[i].Hide();
                m_labelMoney[i].Hide();
            }
        }
        // There are only two first-draw icons: icon 0 follows slot 1 and icon 1 follows slot 2.
        // Each shows while its flag is 0.
        if (m_iFirstDraw[1] == 0)
            m_FirstDrawIcon[0].Show();
        else
            m_FirstDrawIcon[0].Hide();

        if (m_iFirstDraw[2] == 0)
            m_FirstDrawIcon[1].Show();
        else
            m_FirstDrawIcon[1].Hide();
    }

    public virtual void SetSPHero()
    {
        for (int i = 0; i < 5; i++)
        {
            // The hero id, as a string, is the string-table key for its icon number.
            int num = main.g_StringTable.GetInt(m_HeroData[i].ToString(), "icon");
            string pImageFile = null;
            // The icon number is appended to the folder path, so icon 123 gives ".../Texture/123".
            pImageFile = RuntimeServices.op_Addition("Assets/Resources/Interface/Texture/", num);
            m_HeroIcon[i].SetIcon(pImageFile);
        }
    }

    public virtual void HeroIconClick(cGUIBase obj)
    {
        var form = (cFormHeroInfo)main.g_DesktopGame.GetForm(typeof(cFormHeroInfo));
        if (form != null)
        {
            var data = new cHero();
            // The clicked icon's tag picks the hero id stored by `ServerSetData`.
            data.m_iID = m_HeroData[obj.m_iTag];
            int num = main.g_StringTable.GetInt(data.m_iID.ToString(), "hero_class");
            // Each army type is this base plus the class's army value times 1000. A `class_army1`
            // of 2 gives 10302101.
            const int common = 10300101;
            data.m_iArmyType[0] = common +
                                  main.g_StringTable.GetInt(num.ToString(), "class_army1")*1000;
            data.m_iArmyType[1] = common +
                                  main.g_StringTable.GetInt(num.ToString(), "class_army2")*1000;
            // Called after both army types are set.
            data.UpdateAbility();

            form.SetHero(data, 1);
            form.ShowToFront();
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        // Countdowns and expiry requests run only while the form is visible.
        if (!m_bVisible) return;
        for (int i = 0; i < 3; i++)
        {
            if (!m_ServerGiveZero[i])
            {
                string strFormat = "{0:00}";
                int t = m_iCDTime[i];
                int hour;
                int min;
                int sec;

                // Seconds left are the deadline minus the current realtime, truncated to an int.
                t = (int)(t - Time.realtimeSinceStartup);
                // Once expired, the deadline becomes 0, so later frames also land here and show
                // 00:00 until the server replies. `m_bWaitServer` stops a resend on every frame.
                if (t < 0)
                {
                    t = 0;
                    m_iCDTime[i] = 0;
                    if (!m_bWaitServer)
                    {
                        TcpSocket.MudServerMgr.SInput.SendData("draw_card 1");
                        m_bWaitServer = true;
                    }
                }
                // Splits the seconds into parts. 3725 gives "01:02:05"; below an hour the hour
                // part is dropped, so 125 gives "02:05".
                hour = t/3600;
                min = (t%3600)/60;
                sec = (t%3600)%60;
                string strTmp = string.Empty;

                string s = null;
                if (hour > 0)
                {
                    s = String.Format(strFormat, hour);
                    strTmp = RuntimeServices.op_Addition(strTmp, RuntimeServices.op_Addition(s, ":"));
                }
                s = String.Format(strFormat, min);
                strTmp = RuntimeServices.op_Addition(strTmp, RuntimeServices.op_Addition(s, ":"));
                s = String.Format(strFormat, sec);
                strTmp = RuntimeServices.op_Addition(strTmp, s);
                m_labelCD[i].SetCaption(strTmp);
            }
        }
    }

    public virtual void SetWaitCard()
    {
    }
}
