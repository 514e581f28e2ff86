/*
 * Loading screen with a progress bar, a status line, a file label, a random tip and an animated
 * marker that follows the bar's filled end. OnShow picks a tip from the string table and, during a
 * boss war, hides the world-boss form. ShowBar, ShowContent and ShowFile are called from elsewhere
 * to update the screen while loading runs.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;


[Serializable]
public class cFormLoading : cGUIForm
{
    public cGUIProgressBar m_bar;

    public cGUILabel m_content;

    public cGUILayout m_Tip;

    public cGUILabel m_file;

    public cGUIPanel m_PnlAni;

    public override void OnNewComponent(cGUIBase obj)
    {
        string a = obj.m_ID;
        if (a == "bar")
        {
            m_bar = (cGUIProgressBar) obj;
            // The bar begins at 0.1, the same floor that ShowBar enforces.
            m_bar.SetPercent(0.1f);
        }
        else if (a == "content")
        {
            m_content = (cGUILabel) obj;
        }
        else
        {
            if (a == "Tip")
            {
                m_Tip = (cGUILayout) obj;
                m_file = obj as cGUILabel;
                return;
            }
            else if (a == "file")
            {
                m_file = (cGUILabel) obj;
                return;
            }
            if (a == "ani")
            {
                m_PnlAni = (cGUIPanel) obj;
            }
        }
    }

    public override void OnShow()
    {
        bool flag = true;
        int num = main.g_StringTable.GetInt("LoadTipNum");
        Debug.Log("tipnumber is :" + num);
        // A missing or non-positive LoadTipNum falls back to 30 tips.
        if (RuntimeServices.EqualityOperator(num, null) || num <= 0)
        {
            Debug.Log("tip number is null");
            num = 30;
        }
        Random.seed = Time.renderedFrameCount;
        // Random.Range with int bounds excludes the upper bound, so the index runs from 0 to num -
        // 1. The key is padded to three digits: 7 gives UILoadingTip_007 and 23 gives
        // UILoadingTip_023, while 100 and above give four digits. A lookup that returns null falls
        // back to tip 000.
        int index = Random.Range(0, num);
        string text = null;
        if (index < 10)
        {
            text = main.g_StringTable.GetMessage("UILoadingTip_00" + index);
        }
        else
        {
            text = main.g_StringTable.GetMessage("UILoadingTip_0" + index);
        }
        if (text == null)
        {
            text = main.g_StringTable.GetMessage("UILoadingTip_000");
        }
        m_Tip.ClearAll();
        m_Tip.ParseMsg(text);
        // In a boss war, the world-boss form's start button is re-enabled and that form is hidden.
        if (main.g_PlayerProp.m_bBossWar == flag)
        {
            cFormWorldBoss cFormWorldBoss = (object) main.g_DesktopGame.GetForm(typeof (cFormWorldBoss)) as cFormWorldBoss;
            if (cFormWorldBoss != null)
            {
                cFormWorldBoss.m_BtnStart.SetEnabled(true);
                cFormWorldBoss.Hide();
            }
        }
    }

    public override void OnHide()
    {
        m_Tip.ClearAll();
    }

    public virtual void ShowBar(float fPret)
    {
        if (fPret < 0.1f)
            fPret = 0.1f;
        m_bar.SetPercent(fPret);
        // Places the marker 32 units left of the fill edge. Example: bar x 100, width 400 and
        // fPret 0.5 give 100 + 200 - 32 = 268.
        m_PnlAni.m_Rect.x = m_bar.m_Rect.x + m_bar.m_Rect.width*fPret - 32;
    }

    public virtual void ShowContent(string szStr)
    {
        m_content.SetCaption(szStr);
    }

    public virtual void ShowFile(string szStr)
    {
        m_file.SetCaption(szStr);
    }

    public override void OnReady()
    {
        m_PnlAni.AddImage("Fx_a0901");
        m_PnlAni.AddImage("Fx_a0902");
        m_PnlAni.AddImage("Fx_a0903");
        m_PnlAni.AddImage("Fx_a0904");
        m_PnlAni.AddImage("Fx_a0905");
        m_PnlAni.AddImage("Fx_a0906");
        m_PnlAni.AddImage("Fx_a0907");
        m_PnlAni.AddImage("Fx_a0908");
        m_PnlAni.m_eAnimeMode = cGUIPanel.eAnimMode.loop;
        m_PnlAni.m_fDeltaTime = 0.12f;
        m_PnlAni.SetAnimate(true);
    }
}
