/*
 * Drives the raid party window: it binds its buttons, member panels and labels as the GUI system
 * creates them, fills a member list from server arrays, and turns clicks into text commands sent
 * through TcpSocket.MudServerMgr. SetFormRaidParty builds the list from scratch and decides
 * whether the local player is captain, after which AddFormRaidParty and DelFormRaidParty grow or
 * shrink that same list. Each of the three redraws the member captions and re-checks the start
 * button and the full-party label against the list count. Kick, dismiss and leave go through a
 * shared confirmation popup whose callback sends the command, and hiding the window or pressing
 * exit sends a dismiss or leave command depending on the player's role.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class cFormRaidParty : cGUIForm
{
    /// <summary>
    /// Five function buttons indexed by their GUI tag; tag 0 starts, 1 edits, 3 kicks, 4 dismisses
    /// or leaves, and tag 2 has no action.
    /// </summary>
    public cGUIButton[] m_BtnFunc;
    /// <summary>
    /// One panel per member slot, indexed by tag; slot i shows list entry i.
    /// </summary>
    public cGUIPanel[] m_panelInfo;
    public enum e
    {
        emMaxMember = 8,
    }
    public cGUIButton m_btnExit;
    /// <summary>
    /// cPartyData entries in server order; entry 0 is the captain, because SetFormRaidParty reads
    /// the captain name from the first pair.
    /// </summary>
    public ArrayList m_PartyDataList;
    public int m_iRaidID;
    public string m_szCaptain;
    
    public enum ePartyType
    {
        emCaptain = 1,
        emMember = 2,
    }
    /// <summary>
    /// Holds an ePartyType value, set by SetFormRaidParty; it picks dismiss versus leave commands
    /// and which buttons SetButtonShow shows.
    /// </summary>
    public int m_iPartyType;
    public cGUILabel m_labelTitle;
    public cGUILabel m_labelMember;
    public cGUILabel[] m_labelMsg;
    /// <summary>
    /// Index into m_PartyDataList set by OnPanelInfoClick and read by the kick button.
    /// </summary>
    public int m_iSelectMember;
    /// <summary>
    /// Name captured when the kick popup opens, so the confirm callback acts on that member even if
    /// the list changes meanwhile.
    /// </summary>
    private string m_szKickName;
	
	public cGUIButton m_ChatBtn;
	public cGUIButton m_AidBtn;
	public int m_iPartyMaxMemberNum;
	public int m_iPartyMinMemberNum;
	public int m_PartyCond;
	
	/// <summary>
	/// Realtime of the last aid message sent; it starts at 0, so a click within the first
	/// m_AidCdTime seconds after startup is also refused.
	/// </summary>
	public float m_ButtonCd;
	public float m_AidCdTime;
	
	
	/// <summary>
	/// Only sizes the arrays; their elements stay null until OnNewComponent fills them, so OnReady
	/// and the rest rely on that binding having happened first.
	/// </summary>
	public cFormRaidParty()
	{
		m_BtnFunc = new cGUIButton[5];
        m_panelInfo = new cGUIPanel[(int)e.emMaxMember];
		m_labelMsg = new cGUILabel[2];
	}
    public override void OnNewComponent(cGUIBase obj)
    {
        // Components are routed by their ID string and stored at their m_iTag, so each tag must
        // lie inside its array (0–4 buttons, 0–7 panels, 0–1 labels).
        String stringTemp = obj.m_ID;
        if (stringTemp == "BtnFunc")
        {
            m_BtnFunc[obj.m_iTag] = obj as cGUIButton;
			m_BtnFunc[obj.m_iTag].m_OnMouseClick = o => OnBtnFuncClick((cGUIButton)o);		
        }
        else if (stringTemp == "panelInfo")
        {
            m_panelInfo[obj.m_iTag] = obj as cGUIPanel;
            m_panelInfo[obj.m_iTag].m_OnMouseClick = o => OnPanelInfoClick((cGUIPanel)o);
        }
        else if (stringTemp == "labelCaption")
            m_labelTitle = obj as cGUILabel;
        else if(stringTemp == "BtnExit")
        {
            m_btnExit = obj as cGUIButton;
            m_btnExit.m_OnMouseClick = o => OnBtnExitClick((cGUIButton)o);
        }
        else if (stringTemp == "labMember")
            m_labelMember = obj as cGUILabel;
        else if (stringTemp == "labelMsg")
            m_labelMsg[obj.m_iTag] = obj as cGUILabel;
		else if(stringTemp == "ChatBtn")
		{
            m_ChatBtn = obj as cGUIButton;
			m_ChatBtn.m_OnMouseClick = OnChatClick;
		}
		else if(stringTemp == "AidBtn")
		{
            m_AidBtn = obj as cGUIButton;
			m_AidBtn.m_OnMouseClick = OnAidClick;
		}
    }
	
	public virtual  void OnAidClick (cGUIBase obj)
	{	
		// Cooldown check, for example with m_AidCdTime 30 and a last send at 100: a click at 120
		// gives 20 < 30 and only posts a notice to main chat, while a click at 131 sends.
		float nowTime =  Time.realtimeSinceStartup;
		if(nowTime - m_ButtonCd < m_AidCdTime)
		{
			String stringTemp = main.g_StringTable.GetMessage("UIParty_0034");
			cFormMainChat chatForm = (cFormMainChat)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainChat));
			if(this.IsVisible())
				chatForm.AddTextToMainChat(stringTemp,0);
			else
				chatForm.AddTextToMainChat(stringTemp,0);
			return ;		
		}
    	// The template's <PARTY> is replaced by the raid's mob name and <PEOPLE> by the current
    	// member count.
    	String stringSendTemp = main.g_StringTable.GetMessage("UIParty_0021");
		String mobIdName = main.g_StringTable.GetString(m_iRaidID.ToString(),"raid_mob_name");
		stringSendTemp =  stringSendTemp.Replace("<PARTY>",mobIdName);
		stringSendTemp =  stringSendTemp.Replace("<PEOPLE>",(m_PartyDataList.Count).ToString());
		// m_PartyCond picks the channel byte passed to SendData: 0 gives 5, 1 gives 4, 2 gives 3,
		// and any other value falls back to 5.
		switch(m_PartyCond)
		{
			case 0:
				TcpSocket.MudServerMgr.SChannel.SendData((byte)5,main.g_PlayerProp.PlayerID,stringSendTemp , "0");
			break;
			case 1:
				TcpSocket.MudServerMgr.SChannel.SendData((byte)4,main.g_PlayerProp.PlayerID,stringSendTemp , "0");
			break;
			case 2:
				TcpSocket.MudServerMgr.SChannel.SendData((byte)3,main.g_PlayerProp.PlayerID,stringSendTemp , "0");
			break;
			default:
				TcpSocket.MudServerMgr.SChannel.SendData((byte)5,main.g_PlayerProp.PlayerID,stringSendTemp , "0");
			break;
		}
		// The timestamp is stored only after a send, so refused clicks do not restart the
		// cooldown.
		m_ButtonCd = Time.realtimeSinceStartup;
	}
	
	public virtual  void OnChatClick (cGUIBase obj)
	{
		cGUIForm chatForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormChannel));
		if(chatForm != null)
			((cFormChannel)chatForm).ShowToFront();
	}
    public override void OnReady()
    {
        // Sets captions on buttons and labels bound in OnNewComponent, and reads the aid cooldown
        // length from the client values table.
        OnLanguage();
        SetIgnoreMouse(1);
		
        m_BtnFunc[0].SetCaption(main.g_StringTable.GetMessage("UIParty_0008"));
        m_BtnFunc[1].SetCaption(main.g_StringTable.GetMessage("UIParty_0009"));
        m_BtnFunc[2].SetCaption(main.g_StringTable.GetMessage("UIParty_0010"));
        m_BtnFunc[3].SetCaption(main.g_StringTable.GetMessage("UIParty_0011"));
        m_BtnFunc[4].SetCaption(main.g_StringTable.GetMessage("UIParty_0012"));
        m_labelMsg[0].SetCaption(main.g_StringTable.GetMessage("UIParty_0003"));
        m_labelMsg[1].SetCaption(main.g_StringTable.GetMessage("UIParty_0004"));
		
		m_AidBtn.SetCaption(main.g_StringTable.GetMessage("UIParty_0022"));
		m_ChatBtn.SetCaption(main.g_StringTable.GetMessage("UIParty_0023"));
		m_AidCdTime = main.g_StringTable.GetClinetValue("PartyAidCD");
    }

    public override void OnLanguage()
    {
    }

    public override void OnShow()
    {
        String stringTemp;

        // Every slot is reset to the unselected icon; OnPanelInfoClick later marks one with the
        // selected icon.
        for(int i=0; i<(int)e.emMaxMember; i++)
        {
            stringTemp = "Assets/Resources/Interface/Texture/Btn051.tag";
            m_panelInfo[i].SetIcon(stringTemp);
        }
        ((cFormMainBottom)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainBottom))).Hide();
    }
    public override void OnHide()
    {
        // While a party is loaded, hiding the window sends the same dismiss (captain) or leave
        // (member) command as the exit button.
        if (!string.IsNullOrEmpty(m_szCaptain))
        {
           if (m_iPartyType == (int)ePartyType.emCaptain)
                TcpSocket.MudServerMgr.SInput.SendData("party 8 " + m_iRaidID + " " + m_szCaptain);
            else
                TcpSocket.MudServerMgr.SInput.SendData("party 3 " + m_iRaidID + " " + m_szCaptain);
        }
    }
    public virtual  void OnBtnFuncClick(cGUIButton obj)
    {
        cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
        cFormMultiUse pForm = (cFormMultiUse)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));

        
        // Returns before any case when the message form is missing, even for cases that do not use
        // it.
        if (form == null)
            return;
        String stringTemp =null;

        switch (obj.m_iTag)
        {
            case 0:
                    // Starting needs at least the raid's rd_base member count; below it only a
                    // message is shown, otherwise the client waits for the server reply and sends
                    // party 4.
                    int maxNum = main.g_StringTable.GetInt(m_iRaidID.ToString(), "rd_base");
                    if (m_PartyDataList.Count < maxNum)
                    {
                        stringTemp = main.g_StringTable.GetMessage("UIParty_0017");
                        ((cFormSysVIM)form).Parse(stringTemp);
                        break;
                    }
                    cLoadingControl.WaitServerMsg();
                    TcpSocket.MudServerMgr.SInput.SendData("party 4 " + m_iRaidID + " " + m_szCaptain);
                break;
            //编辑
            case 1:
                    cGUIForm tempForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaidPartySet));
                    if (tempForm != null)
                        (tempForm as cFormRaidPartySet).OpenFormRaidPartySet(m_iRaidID, m_szCaptain, m_PartyDataList );
                break;
            case 2:
                break;
            case 3:
                    // Index 0 is excluded, so the captain can never be chosen for a kick, and the
                    // upper check ignores a selection left past the end after members were
                    // removed.
                    if (m_iSelectMember > 0 && m_iSelectMember < m_PartyDataList.Count)
                    {
                        if (pForm != null)
                        {
                            m_szKickName = ((cPartyData)m_PartyDataList[m_iSelectMember]).m_szName;
                            pForm.m_OnSelected = OnSureKick;
                            pForm.SetContent(main.g_StringTable.GetMessage("UIParty_0030"), main.g_StringTable.GetMessage("UIParty_0032"));
                            pForm.Popup();
                        }
                    }
                break;
            case 4:
                // The same button dismisses for a captain and leaves for a member; SetButtonShow
                // gives it the matching caption.
                if (m_iPartyType == (int)ePartyType.emCaptain)
                {
                    if (pForm != null)
                    {
                        pForm.m_OnSelected = OnSureDismiss;
                        pForm.SetContent(main.g_StringTable.GetMessage("UIParty_0030"), main.g_StringTable.GetMessage("UIParty_0031"));
                        pForm.Popup();
                    }
                }
                else
                {
                    if (pForm != null)
                    {
                        pForm.m_OnSelected = OnSureLeaveParty;
                        pForm.SetContent(main.g_StringTable.GetMessage("UIParty_0030"), main.g_StringTable.GetMessage("UIParty_0033"));
                        pForm.Popup();
                    }
                }
                    break;
            default:
                break;
        }
    }
    public virtual  void OnSureLeaveParty(int index)
    {
        // Popup callbacks treat choice 0 as confirmation; any other choice does nothing.
        if (index == 0)
        {
            TcpSocket.MudServerMgr.SInput.SendData("party 3 " + m_iRaidID + " " + m_szCaptain);
        }
    }
    public virtual  void OnSureKick(int index)
    {
        if (index == 0)
        {
            // The member named when the popup opened is kicked, if still in the list.
            cPartyData partydata = null;
            // Without a break, the last entry with that name wins; the empty-name check below
            // keeps a blank name from being sent.
            foreach (cPartyData temp in m_PartyDataList)
            {
                if (temp.m_szName == m_szKickName)
                    partydata = temp;
            }
            if (partydata != null && !string.IsNullOrEmpty(partydata.m_szName))
                TcpSocket.MudServerMgr.SInput.SendData("party 6 " + m_iRaidID + " " + m_szCaptain + " " + partydata.m_szName);
        }
    }
    public virtual  void OnSureDismiss(int index)
    {

        if (index == 0)
        {
            TcpSocket.MudServerMgr.SInput.SendData("party 8 " + m_iRaidID + " " + m_szCaptain);
        }
    }
    public virtual void SetFormRaidParty(int iID,MudDataMixedArray mixArray)
    {
        // An empty array returns at once and leaves the earlier party state untouched.
        if (mixArray.GetCount() == 0)
            return;
		
		m_iPartyMaxMemberNum =  main.g_StringTable.GetInt(iID.ToString(),"rd_max_ppl");
		m_iPartyMinMemberNum = main.g_StringTable.GetInt(iID.ToString(),"rd_base");
		
        // Every slot is blanked first so captions from a previous party do not linger past the new
        // member count.
        for (int i = 0; i < (int)e.emMaxMember; i++)
        {
            m_panelInfo[i].SetCaption(" ");
        }

        m_iRaidID = iID;
        m_PartyDataList = new ArrayList();

        // Item 0 is the condition used for aid messages, item 1 is not read, and members follow as
        // name/level pairs from item 2. For [1, x, "A", 30, "B", 25] this gives condition 1,
        // members A (30) and B (25), and captain "A".
        m_PartyCond = mixArray.GetItem_INT(0);
        for (int i = 2; i < mixArray.GetCount(); i = i + 2)
        {
            cPartyData partydata = new cPartyData();
            partydata.m_szName = mixArray.GetItem_STRING(i);
            partydata.m_iLevel = mixArray.GetItem_INT(i + 1);
            m_PartyDataList.Add(partydata);
        }

        m_szCaptain= mixArray.GetItem_STRING(2);
        if (main.g_PlayerProp.PlayerName == m_szCaptain)
            m_iPartyType = (int)ePartyType.emCaptain;
        else
            m_iPartyType = (int)ePartyType.emMember;

        for (int i = 0; i < m_PartyDataList.Count; i++)
        {
            cPartyData temp = (cPartyData)m_PartyDataList[i];
            String strTemp = null;
            int j = i + 1;
            // Caption text is the 1-based slot number, name and level, such as "1    A      30".
            strTemp = j + "    " + temp.m_szName + "      " + temp.m_iLevel;
            m_panelInfo[i].SetCaption(strTemp);
        }

        string title = null;
        title = main.g_StringTable.GetString(iID.ToString(), "raid_mob_name");
        m_labelTitle.SetCaption(title);

        // Slots past the raid's rd_max_ppl are hidden, so a smaller raid shows fewer panels.
        for(int i=0;i<(int)e.emMaxMember;i++)
        {
            if(i<m_iPartyMaxMemberNum)
                m_panelInfo[i].Show();
            else
                m_panelInfo[i].Hide();
        }
        // Buttons are shown or hidden first, then the start button is enabled only for a captain
        // whose party has reached the minimum count.
        SetButtonShow();
        if (m_iPartyType == (int)ePartyType.emCaptain)
        {
            if(m_PartyDataList.Count >= m_iPartyMinMemberNum)
                m_BtnFunc[0].SetEnabled(true);
            else
                m_BtnFunc[0].SetEnabled(false);
        }
        // The full-party label appears once the count reaches the maximum; the same check is
        // repeated in AddFormRaidParty and DelFormRaidParty.
        if(m_PartyDataList.Count >= m_iPartyMaxMemberNum)
            m_labelMsg[1].Show();
        else
            m_labelMsg[1].Hide();
        ShowToFront();
    }
    public virtual void AddFormRaidParty(MudDataMixedArray mixArray)
    {
        if (mixArray.GetCount() == 0)
            return;
        // Items are read as name/level pairs, one member per pair.
        for (int i = 0; i < mixArray.GetCount(); i=i+2)
        {
            cPartyData partydata = new cPartyData();
            partydata.m_szName= mixArray.GetItem_STRING(i);
            partydata.m_iLevel = mixArray.GetItem_INT(i + 1);
            m_PartyDataList.Add(partydata);
        }
        //刷新窗口

        for (int i = 0; i < m_PartyDataList.Count; i++)
        {
            cPartyData temp = (cPartyData)m_PartyDataList[i];
            string strTemp = null;
            int j = i + 1;
            strTemp = j + "    " + temp.m_szName + "      " + temp.m_iLevel;
            m_panelInfo[i].SetCaption(strTemp);
        }

        if (m_iPartyType == (int)ePartyType.emCaptain)
        {
		if(m_PartyDataList.Count >= m_iPartyMinMemberNum)
	        m_BtnFunc[0].SetEnabled(true);
        else
	        m_BtnFunc[0].SetEnabled(false);
        }
        if(m_PartyDataList.Count >= m_iPartyMaxMemberNum)
            m_labelMsg[1].Show();
        else
            m_labelMsg[1].Hide();
    }
    public virtual  void DelFormRaidParty(MudDataMixedArray mixArray)
    {
        if (mixArray.GetCount() == 0)
            return;
        // Slots are blanked first so the slot freed at the end is cleared; removing B from A, B, C
        // leaves "1 A", "2 C" and an empty third slot.
        for (int i = 0; i < (int)e.emMaxMember; i++)
        {
            m_panelInfo[i].SetCaption(" ");
        }
        string strTemp = mixArray.GetItem_STRING(0);
        // Only the first entry with the given name (item 0) is removed.
        for (int j = 0; j < m_PartyDataList.Count; j++)
        {
            cPartyData temp = (cPartyData)m_PartyDataList[j];
            if (temp.m_szName== strTemp)
            {
                m_PartyDataList.RemoveAt(j);
                break;
            }
        }
        for(int i=0;i < m_PartyDataList.Count ;i++)
        {
            cPartyData temp = (cPartyData)m_PartyDataList[i];
            string temp23 = null;
            temp23 = (i + 1) + "    " + temp.m_szName + "      " + temp.m_iLevel;
            m_panelInfo[i].SetCaption(temp23);
        }
        
        if (m_iPartyType == (int)ePartyType.emCaptain)
        {
			if(m_PartyDataList.Count >= m_iPartyMinMemberNum)
	        	m_BtnFunc[0].SetEnabled(true);
			else
	        	m_BtnFunc[0].SetEnabled(false);
        }
        if(m_PartyDataList.Count >= m_iPartyMaxMemberNum)
            m_labelMsg[1].Show();
        else
            m_labelMsg[1].Hide();
    }
    public virtual  void OnBtnExitClick(cGUIButton obj)
    {
        if (m_iPartyType == (int)ePartyType.emCaptain)
            TcpSocket.MudServerMgr.SInput.SendData("party 8 " + m_iRaidID + " " + m_szCaptain);
        else
            TcpSocket.MudServerMgr.SInput.SendData("party 3 " + m_iRaidID + " " + m_szCaptain);
    }
    public virtual void	CloseFormParty()
    {
        // Sends the close command with the raid ID only, without the captain name used by the
        // other commands.
        TcpSocket.MudServerMgr.SInput.SendData("party 9 " + m_iRaidID);
        // A party kept off the screen through a fight closes too: the fight's end does not put it back.
        if(IsVisible() || main.g_BattleSceneManager.m_KeptForms.Remove(this))
            Hide();
    }
    public virtual  void OnPanelInfoClick(cGUIPanel obj)
    {
        int membernum = m_PartyDataList.Count - 1;
        // Clicks on empty slots, whose tag is beyond the last member, change neither the highlight
        // nor the selection.
        if (obj.m_iTag> membernum)
            return;
        string stringTemp = null;
		for (int i = 0; i < (int)e.emMaxMember;i++ )
        {
            stringTemp = "Assets/Resources/Interface/Texture/Btn051.tag";
            m_panelInfo[i].SetIcon(stringTemp);
        }
        stringTemp = "Assets/Resources/Interface/Texture/Btn052.tag";
        m_panelInfo[obj.m_iTag].SetIcon(stringTemp);

        m_iSelectMember = obj.m_iTag;
    }

    public virtual  void SetButtonShow()
    {
        int iTemp = m_iPartyType;
        switch (iTemp)
        {
            // A captain sees start, edit and kick, while a member sees only button 4; button 2 is
            // hidden in both cases, and any other party type leaves the buttons as they were.
            case (int)ePartyType.emCaptain:
                m_BtnFunc[0].Show();
                m_BtnFunc[1].Show();
                m_BtnFunc[2].Hide();
                m_BtnFunc[3].Show();
                m_BtnFunc[4].SetCaption(main.g_StringTable.GetMessage("UIParty_0012"));
                break;
            case (int)ePartyType.emMember:
                m_BtnFunc[0].Hide();
                m_BtnFunc[1].Hide();
                m_BtnFunc[2].Hide();
                m_BtnFunc[3].Hide();
                m_BtnFunc[4].SetCaption(main.g_StringTable.GetMessage("UIParty_0014"));
                break;
        }
    }
}
