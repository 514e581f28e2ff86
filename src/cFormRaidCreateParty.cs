/*
 * Creates a party for a raid with two settings the player can adjust, a party condition index and
 * a minimum level, and sends them to the server. OpenCreateParty stores the raid ID and shows the
 * form, and OnShow resets both settings to 0 each time. The condition buttons change the settings
 * and refresh their panels, and the function buttons or dialog callbacks send the "party 1"
 * command or close the form. OnCleanCD charges gold to clear a cooldown, scaled by the time left.
 */
using System;
using Boo.Lang.Builtins;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class cFormRaidCreateParty : cGUIForm
{
    public cGUIButton[] m_BynFunc;

    public cGUILabel[] m_labelCaption;

    public int m_iPartyCond;

    public int m_iLVCond;

    public cGUIPanel[] m_panelCond;

    public cGUIButton[] m_BynCond1;

    public cGUIButton[] m_BynCond2;

    public int m_iRaidID;

    public cFormRaidCreateParty()
    {
        // Every control array holds tags 0 and 1 only.
        m_BynFunc = new cGUIButton[2];
        m_labelCaption = new cGUILabel[2];
        m_panelCond = new cGUIPanel[2];
        m_BynCond1 = new cGUIButton[2];
        m_BynCond2 = new cGUIButton[2];
    }

    public override void OnNewComponent(cGUIBase obj)
    {
        string mID = obj.m_ID;
        if (mID == "panelCond")
        {
            m_panelCond[obj.m_iTag] = (obj as cGUIPanel);
        }
        else if (mID == "labelCaption")
        {
            m_labelCaption[obj.m_iTag] = (obj as cGUILabel);
        }
        else if (mID == "BtnFunc")
        {
            m_BynFunc[obj.m_iTag] = (obj as cGUIButton);
            m_BynFunc[obj.m_iTag].m_OnMouseClick = ButtonCallBackAdapter.Adapt(new ButtonCallBack(OnBtnFuncClick));
        }
        else if (mID == "btnCond1")
        {
            m_BynCond1[obj.m_iTag] = (obj as cGUIButton);
            m_BynCond1[obj.m_iTag].m_OnMouseClick = ButtonCallBackAdapter.Adapt(new ButtonCallBack(OnBtnCond1Click));
        }
        else if (mID == "btnCond2")
        {
            m_BynCond2[obj.m_iTag] = (obj as cGUIButton);
            m_BynCond2[obj.m_iTag].m_OnMouseClick = ButtonCallBackAdapter.Adapt(new ButtonCallBack(OnBtnCond2Click));
        }
    }

    public override void OnReady()
    {
        OnLanguage();
        m_BynFunc[0].SetCaption(main.g_StringTable.GetMessage("UIParty_0001"));
        m_BynFunc[1].SetCaption(main.g_StringTable.GetMessage("UIParty_0007"));
        m_labelCaption[0].SetCaption(main.g_StringTable.GetMessage("UIParty_0005"));
        m_labelCaption[1].SetCaption(main.g_StringTable.GetMessage("UIParty_0006"));
    }

    public override void OnLanguage()
    {
    }

    public override void OnShow()
    {
        InitFormCreateParty();
    }

    public virtual void OpenCreateParty(int iRaidID)
    {
        m_iRaidID = iRaidID;
        ShowToFront();
    }

    public virtual void InitFormCreateParty()
    {
        // Reset on every show, so settings never carry over from an earlier opening.
        m_iPartyCond = 0;
        m_iLVCond = 0;
        m_panelCond[0].SetCaption(main.g_StringTable.GetMessage("PartyCond", m_iPartyCond));
        m_panelCond[1].SetCaption(m_iLVCond.ToString());
    }

    public virtual void OnBtnFuncClick(cGUIButton obj)
    {
        int mITag = obj.m_iTag;
        if (mITag == 0)
        {
            // Builds "party 1 <raid> <level> <condition>", e.g. "party 1 1203005 30 2".
            TcpSocket.MudServerMgr.SInput.SendData(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("party 1 ", m_iRaidID), " "), m_iLVCond), " "), m_iPartyCond));
        }
        else if (mITag == 1)
        {
            Hide();
        }
    }

    public virtual void OnCleanCD(int iSel)
    {
        // Only choice 0 acts; if no cooldown of type 9 is found, nothing happens.
        if (iSel != 0)
        {
            return;
        }
        cPlayerProp.cCDown cdInfo = new cPlayerProp.cCDown();
        if (main.g_PlayerProp.GetCD(9, cdInfo))
        {
            float val = (float)cdInfo.iTime;
            // Costs one gold per started block of 600 time units, e.g. 1250 / 600 = 2.08, rounded
            // up to 3.
            int num = Mathf.CeilToInt(val / 600f);
            if (main.g_PlayerProp.iResGold < num)
            {
                cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
                if (form != null)
                {
                    (form as cFormMultiUse).m_OnSelected = new IntCallBack(StoreCallBack);
                    (form as cFormMultiUse).SetContent(string.Empty, main.g_StringTable.GetMessage("multiuse", 3));
                    (form as cFormMultiUse).Popup();
                }
            }
            else
            {
                int num2 = (int)CT_CoolDown.e.CD_COMBAT_CD_TYPE;
                string command = RuntimeServices.op_Addition("clean_cd ", num2.ToString());
                TcpSocket.MudServerMgr.SInput.SendData(command);
            }
        }
    }

    public virtual void StoreCallBack(int btn)
    {
        main.g_PlayerProp.CashFlowControl();
    }

    /// <summary>
    /// Choice 0 sends the same create command as the first function button; choice 1 closes this
    /// form and opens the enlist tab.
    /// </summary>
    public virtual void OnTroopClick(int iSel)
    {
        if (iSel == 0)
        {
            TcpSocket.MudServerMgr.SInput.SendData(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("party 1 ", m_iRaidID), " "), m_iLVCond), " "), m_iPartyCond));
        }
        if (iSel == 1)
        {
            Hide();
            cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormCommon));
            (form as cFormCommon).ShowTab(eFormCommonTab.eTabEnlist);
        }
    }

    public virtual void OnBtnCond1Click(cGUIButton obj)
    {
        int mITag = obj.m_iTag;
        if (mITag == 0)
        {
            // Cycles through 0, 1 and 2 in both directions, so decreasing from 0 wraps to 2 and
            // increasing from 2 wraps to 0.
            m_iPartyCond--;
            if (m_iPartyCond < 0)
            {
                m_iPartyCond = 2;
            }
        }
        else if (mITag == 1)
        {
            m_iPartyCond++;
            if (m_iPartyCond > 2)
            {
                m_iPartyCond = 0;
            }
        }
        m_panelCond[0].SetCaption(main.g_StringTable.GetMessage("PartyCond", m_iPartyCond));
    }

    public virtual void OnBtnCond2Click(cGUIButton obj)
    {
        int mITag = obj.m_iTag;
        if (mITag == 0)
        {
            // Steps by 10 and is clamped to the range 0–500, not wrapped.
            m_iLVCond -= 10;
            if (m_iLVCond < 0)
            {
                m_iLVCond = 0;
            }
        }
        else if (mITag == 1)
        {
            m_iLVCond += 10;
            if (m_iLVCond > 500)
            {
                m_iLVCond = 500;
            }
        }
        m_panelCond[1].SetCaption(m_iLVCond.ToString());
    }
}
