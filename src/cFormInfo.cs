/*
 * Shows another player's profile in a popup and lets the user mail or talk to that player.
 * OnNewComponent binds child widgets by ID as they are created, and OnReady fills the fixed
 * captions. setData then fills the player-specific captions and decides whether the mail and talk
 * buttons are visible. The mail and talk handlers read the name caption that setData wrote, hand
 * it to the mail tab or the channel form, and hide this form. CallFromRank sets bIsCallFromRank,
 * and OnReady and the exit handler clear it.
 */
using UnityEngine;
using System;

[System.Serializable]
public class cFormInfo : cGUIForm
{
    public cGUIPanel			m_PanelInfo;

    public cGUILabel 			m_TitleInfo;
	public cGUIButton 	m_BtnExit;
    public cGUIButton 	m_BtnMail;
    public cGUIButton 	m_BtnTalk;
    /// <summary>
    /// Slots are indexed by each component's m_iTag; OnReady captions tags 0 through 5, so a tag
    /// outside that range throws when the component is bound.
    /// </summary>
    public cGUILabel[]          m_Info = new cGUILabel[6];
    public cGUILabel 			m_NameInfo;
	public cGUILabel 			m_LevelInfo;
    public cGUILabel 			m_RankInfo;
    public cGUILabel 			m_ClanInfo;
    public cGUILabel 			m_ArenaInfo;
    /// <summary>
    /// Indexed by m_iTag: slot 0 takes the first region string and slot 1 takes the page text that
    /// setData builds.
    /// </summary>
    public cGUILabel[]          m_RegionInfo = new cGUILabel[2];



    public bool bIsCallFromRank = false;

    public override void OnNewComponent(cGUIBase obj)
    {
		 string id = obj.m_ID;
		 // IDs must match exactly; a component with an unknown ID is ignored, and the as casts
		 // leave a field null if the widget has a different type.
		 if(id=="InfoPanel")  	m_PanelInfo= obj as cGUIPanel;
	     else if(id=="InfoTitle")
		 {
			m_TitleInfo= obj as cGUILabel;
			m_TitleInfo.SetShadowMode(0);
		 }else if(id=="ExitBtn")
		 {
			 m_BtnExit= obj as cGUIButton;
			 m_BtnExit.m_OnMouseClick = OnExitBtnClick;
		 }else if(id=="MailBtn")
		 {
			 m_BtnMail= obj as cGUIButton;
			 m_BtnMail.m_OnMouseClick = OnMailBtnClick;
		 }else if(id=="TalkBtn")
		 {
			 m_BtnTalk= obj as cGUIButton;
			 m_BtnTalk.m_OnMouseClick = OnTalkBtnClick;
		 }
         else if (id == "Info") m_Info[obj.m_iTag]  = obj as cGUILabel;
         else if (id == "InfoName")     m_NameInfo = obj as cGUILabel;
         else if (id == "InfoLevel")    m_LevelInfo = obj as cGUILabel;
         else if (id == "InfoRank")     m_RankInfo = obj as cGUILabel;
         else if (id == "InfoClan")     m_ClanInfo = obj as cGUILabel;
         else if (id == "InfoArena")    m_ArenaInfo = obj as cGUILabel;
         else if (id == "InfoRegion")   m_RegionInfo[obj.m_iTag] = obj as cGUILabel;
    }

    public override void OnResize()
    {

    }

    public override  void OnReady()
    {
		m_TitleInfo.SetCaption( main.g_StringTable.GetMessage("UIPlayerInfoTitleMessage_0001") );
        m_BtnExit.SetCaption(string.Empty);
        m_BtnMail.SetCaption(main.g_StringTable.GetMessage("UIPlayerInfoButtonMessage_0002"));
        m_BtnTalk.SetCaption(main.g_StringTable.GetMessage("UIPlayerInfoButtonMessage_0001"));

        m_Info[0].SetCaption(main.g_StringTable.GetMessage("UIInfoMsg_001"));
        m_Info[1].SetCaption(main.g_StringTable.GetMessage("UIInfoMsg_002"));
        m_Info[2].SetCaption(main.g_StringTable.GetMessage("UIInfoMsg_003"));
        m_Info[3].SetCaption(main.g_StringTable.GetMessage("UIInfoMsg_004"));
        m_Info[4].SetCaption(main.g_StringTable.GetMessage("UIInfoMsg_005"));
        m_Info[5].SetCaption(main.g_StringTable.GetMessage("UIArena_0011"));

        m_NameInfo.SetCaption("m_NameInfo");
        m_LevelInfo.SetCaption("m_LevelInfo");
        m_RankInfo.SetCaption("m_RankInfo");
        m_ClanInfo.SetCaption("m_ClanInfo");
        m_RegionInfo[0].SetCaption("RegionInf");
        m_RegionInfo[1].SetCaption(" ");

        bIsCallFromRank = false;
    }

   public virtual void CallFromRank()
    {
        bIsCallFromRank = true;
    }
   
    public virtual void OnBtnClick(cGUIBase obj)
    {

    }


	public virtual void OnMailBtnClick(cGUIBase obj)
	{
        // Switches the common form to its mail tab and passes that tab's SendMail the name last
        // written by setData. It then raises the common form and hides this one.
        cFormCommon form_common =  main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;

        if (form_common != null)
            form_common.ShowTab(eFormCommonTab.eTabSysMail);


        cFormCommonTab tab = null;
        tab = form_common.GetTab(eFormCommonTab.eTabSysMail);
        (tab as cFormCommonTabMailBox).SendMail( m_NameInfo.m_strCaption );

        form_common.ShowToFront();
		Hide();
	}

	public virtual  void OnTalkBtnClick(cGUIBase obj)
	{
         // Passes the displayed player name to the channel form, then brings that form to the
         // front and hides this one.
         cFormChannel form_channel = main.g_DesktopGame.GetForm(typeof(cFormChannel)) as cFormChannel;
         if (form_channel != null)
             form_channel.RankToTalk(m_NameInfo.m_strCaption);

         form_channel.ShowToFront();
		 Hide();
	}
	
	public virtual void OnOkBtnClick(cGUIBase obj)
    {
        this.Hide();
    }

	public virtual  void OnExitBtnClick(cGUIBase obj)
    {
        bool isCallFromRank = true;
        Hide();
        if ( bIsCallFromRank == isCallFromRank)
        {
        }

        // Cleared after hiding, so a later opening by another route does not keep the flag.
        bIsCallFromRank = false;

    }

    public virtual void setData(String name, String level, String rank, String clan, String region0, String region1, int arena)
    {
        m_NameInfo.SetCaption(name);
        m_LevelInfo.SetCaption(level);
        // rank must be a decimal integer string, or Int32.Parse throws FormatException. For
        // example, rank "5" gives 12301005, and that text is the key looked up under crank_name.
        int r_index = Int32.Parse(rank);
        String tempRank = (12301000 + r_index).ToString();
        Debug.Log("rankStr= " + tempRank);
        m_RankInfo.SetCaption(main.g_StringTable.GetString(tempRank, "crank_name"));
        m_ClanInfo.SetCaption(clan);
        m_RegionInfo[0].SetCaption(region0);

        // Removes the <REGION> token and puts region1 in place of <PAGE>; with region1 "3", a
        // template such as "<REGION>page <PAGE>" becomes "page 3".
        String region_text = main.g_StringTable.GetMessage("commontab_alliance_member_0009");
        region_text = region_text.Replace("<REGION>" , "");
        region_text = region_text.Replace("<PAGE>" , region1);
        m_RegionInfo[1].SetCaption(region_text);

        // Mail and talk are hidden when the shown name equals the local player's name under an
        // exact, case-sensitive comparison; otherwise both are shown again.
        if (name == main.g_PlayerProp.PlayerName)
        {
            m_BtnMail.Hide();
            m_BtnTalk.Hide();
        }
        else
        {
            m_BtnMail.Show();
            m_BtnTalk.Show();
        }

        // An arena value of 0 shows a fixed message instead of the number.
        if (arena == 0)
            m_ArenaInfo.SetCaption(main.g_StringTable.GetMessage("UIArena_0013"));
        else
            m_ArenaInfo.SetCaption(arena.ToString());
    }	
	
}
