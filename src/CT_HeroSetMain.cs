/*
 * Records which hero the server made the main hero and refreshes the war challenge form's hero
 * data. An ID of 0 or below clears the main hero by storing the value as it is. The ID is stored
 * before the existence checks, so it is kept even when an error is logged because the hero is not
 * in m_Hero.
 */
using UnityEngine;

//設定主將 
[System.Serializable]
public class CT_HeroSetMain : NetPacketClient
{
	public DATA_LONG iHeroID;			//設定為主將的 英雄ID

    public CT_HeroSetMain(int id) : base(id)
    {
        iHeroID = new DATA_LONG(args);
    }

    public override void MsgUpdate()
    {
        Debug.Log("(CF038)CT_HeroSetMain ");
        int iHeroID = this.iHeroID.Value;

        if (iHeroID <= 0)// 解除主將
        {
            main.g_PlayerProp.m_iMainHeroID = iHeroID;
        }
        else if (null != main.g_PlayerProp)
        {
            main.g_PlayerProp.m_iMainHeroID = iHeroID;

            if (null == main.g_PlayerProp.m_Hero)
            {
                Debug.LogError("(CF038)CT_HeroSetMain要求設定不存在英雄為主將:" + iHeroID);
                return;
            }

            //若戰鬥中立即改變攻擊與捍衛数據
            cGUIForm pForm = ((cGUIDesktop)(main.g_DesktopGame)).GetForm(typeof(cFormWarChallenge64));
            // The refresh runs whenever the form object exists, whether or not it is visible, and
            // before the ID is checked against m_Hero.
            if (null != pForm)
            {
                ((cFormWarChallenge64)pForm).SetHeroData();
            }

            int iMax = main.g_PlayerProp.m_Hero.Count;
            for (int i = 0; i < iMax; i++)
            {
                if (main.g_PlayerProp.m_Hero[i].m_iID == iHeroID)
                    return;
            }

            Debug.LogError("(CF038)CT_HeroSetMain要求設定不存在英雄為主將:" + iHeroID);
        }
    }
}
