/*
 * Runs the chat window: it sends typed text and item links to the server, turns incoming server
 * messages into coloured lines tagged with their channel, and keeps a short history per channel so
 * it can redraw them. Incoming text goes through ServerSandMsg, which loads the string table's
 * change info, masks filter words, builds the title, stores the line with SaveMsgList and draws it
 * if the viewed tab allows. Two numbers steer the form: m_iSpeakType is the channel that outgoing
 * text uses, set by SetChannel, and m_iLookType is the tab shown, set by OnSelectLook.
 * OnNewComponent must wire the components before OnReady, OnShow or any send uses them.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class cFormChannel : cGUIForm
{
    /// <summary>
    /// Its values line up with the plain int channel numbers the code passes around, such as
    /// m_iSpeakType, the channel argument of ServerSandMsg and the message-key suffix (2 gives
    /// "channelType_0002").
    /// </summary>
    [Serializable]
    public enum eChannel
    {
        eSys = 0,
        eTell,
        eArea,
        eFamily,
        eKingdom,
        eWorld
    }
	
	[Serializable]
	public enum eLinkType
	{
		eEquipLink = 0,
		eWar = 1,
	}

    public cGUIEdit m_CompInput;
    public cGUIEdit m_NameInput;
    public cGUIButton m_CompSend;
    public bool m_NewAdd;
    public bool m_UpdateNextFream;
    public cGUIPanel m_enterBase;
    public cGUILayout m_layoutChat;
    public cGUIButton btnSelectChannel;
    public cGUIPanel m_panelNameBase;
    public cGUIPanel m_panelChatEditBase;
    public cGUIButton[] m_btnLookSelect;
    /// <summary>
    /// The channel that outgoing chat and links use; it also picks the caption key
    /// "channelType_000" plus this value. It starts at 2, the eArea value.
    /// </summary>
    public int m_iSpeakType;
    /// <summary>
    /// The tab drawn in m_layoutChat: 0 is system, 1 to 4 are the tell, area, family and kingdom
    /// lists, and 5 replays m_ALLStringList. It starts at 5.
    /// </summary>
    public int m_iLookType;
	
	/// <summary>
	/// One stored history line. m_iType is the flag later passed to AddTextAA, so 0 redraws through
	/// ParseMsg and 1 through ParseMsgForChannel.
	/// </summary>
	[Serializable]
	public class cChannel
	{
		public int m_iType;

		public string m_strMsg;
	}

    /// <summary>
    /// OnSelectLook replays these histories. Every saved line goes into m_ALLStringList and, for
    /// channels 1 to 4, also into that channel's own list. System notices from AddSystem go only
    /// into m_SystemStringList.
    /// </summary>
    public UnityScript.Lang.Array m_ALLStringList;
    public UnityScript.Lang.Array m_KingdomStringList;
    public UnityScript.Lang.Array m_FamilyStringList;
    public UnityScript.Lang.Array m_AreaStringList;
    public UnityScript.Lang.Array m_TellStringList;
    public UnityScript.Lang.Array m_SystemStringList;
    /// <summary>
    /// Not filled: LoadFile puts its lines into main.g_MsgFilter, which FilterMsg reads.
    /// </summary>
    public ArrayList m_FliterArray;
    public bool m_IsCommon;
    public cGUIForm m_TheBackGroundForm;
    /// <summary>
    /// True when OnShow hid cFormMainBottom, so OnHide knows to bring it back.
    /// </summary>
    public bool m_IsMainLbShow;

	public cFormChannel()
	{
		// The six tab buttons; OnNewComponent fills each slot at the index given by the button's
		// m_iTag.
		m_btnLookSelect = new cGUIButton[6];
		m_iSpeakType = 2;
		m_iLookType = 5;
		m_ALLStringList = new UnityScript.Lang.Array();
		m_KingdomStringList = new UnityScript.Lang.Array();
		m_FamilyStringList = new UnityScript.Lang.Array();
		m_AreaStringList = new UnityScript.Lang.Array();
		m_TellStringList = new UnityScript.Lang.Array();
		m_SystemStringList = new UnityScript.Lang.Array();
		m_FliterArray = new ArrayList();
	}

    public override void OnNewComponent(cGUIBase obj)
    {
        // Components are matched by m_ID and unknown IDs are ignored. OnReady dereferences
        // btnSelectChannel, m_panelNameBase, m_CompSend and all six look buttons without null
        // checks.
        string key = obj.m_ID;
        if (key == "BtnSend")
        {
            m_CompSend = obj as cGUIButton;
            m_CompSend.m_OnMouseClick = OnBtnClick;
        }
        else if (key == "BtnExit")
        {
            cGUIButton comp = obj as cGUIButton;
            comp.m_OnMouseClick = OnExitClick;
            return;
        }
        else if (key == "enterBase")
            m_enterBase = obj as cGUIPanel;
        else if (key == "layout")
        {
            m_layoutChat = obj as cGUILayout;
            m_layoutChat.m_OnLinkClick = OnLinkClick;
            // The layout keeps at most 200 lines, while each history list keeps up to 101 entries.
            m_layoutChat.m_iMaxLineCount = 200;
        }
        else if (key == "EditChat")
        {
            m_CompInput = obj as cGUIEdit;
            m_CompInput.SetMaxLength(50);
            // Enter goes through OnKeyEnter to OnBtnClick, so pressing Enter and clicking Send
            // behave the same.
            m_CompInput.m_OnEnter = OnKeyEnter;
        }
        else if (key == "EditName")
            m_NameInput = obj as cGUIEdit;
        else if (key == "nameBase")
            m_panelNameBase = obj as cGUIPanel;
        else if (key == "editBase")
            m_panelChatEditBase = obj as cGUIPanel;
        else if (key == "btnSelect")
        {
            btnSelectChannel = obj as cGUIButton;
            btnSelectChannel.m_OnMouseClick = this.OnSelectChannelClick;
        }
        else if (key == "btnlookSelect")
        {
            // m_iTag must be 0 to 5 here, or the array index throws.
            m_btnLookSelect[obj.m_iTag] = obj as cGUIButton;
            m_btnLookSelect[obj.m_iTag].m_OnMouseClick = this.OnSelectLookClick;
        }
    }

    public override void OnLanguage()
    {
    }

    public override void OnReady()
    {
        // Appends the filter words to main.g_MsgFilter. Each call appends, so a second OnReady
        // would duplicate the entries.
        LoadFile();
        this.Hide();
        // The caption key is "channelType_000" plus the channel number; for example, 2 gives
        // "channelType_0002".
        String key = RuntimeServices.op_Addition("channelType_000", m_iSpeakType);
        key = main.g_StringTable.GetMessage(key);
        btnSelectChannel.SetCaption(key);
        this.m_panelNameBase.Hide();
        // Tabs 0 to 4 use keys 0000 to 0004. Tab 5 is the all-messages tab and takes its caption
        // from key 0006.
        m_btnLookSelect[0].SetCaption(main.g_StringTable.GetMessage("channelType_0000"));
        m_btnLookSelect[1].SetCaption(main.g_StringTable.GetMessage("channelType_0001"));
        m_btnLookSelect[2].SetCaption(main.g_StringTable.GetMessage("channelType_0002"));
        m_btnLookSelect[3].SetCaption(main.g_StringTable.GetMessage("channelType_0003"));
        m_btnLookSelect[4].SetCaption(main.g_StringTable.GetMessage("channelType_0004"));
        m_btnLookSelect[5].SetCaption(main.g_StringTable.GetMessage("channelType_0006"));
        this.m_CompSend.SetCaption(main.g_StringTable.GetMessage("UIChannel_0001"));
    }

    public override void OnShow()
    {
        string icon = null;
        // Sets every tab to the unselected icon and marks the current one. OnSelectLook at the end
        // repeats this and redraws the history.
        for (int i = 0; i < 6; i++)
        {
            icon = "Assets/Resources/Interface/Texture/Tab_Btn003.tag";
            m_btnLookSelect[i].SetIcon(icon);
        }
        icon = "Assets/Resources/Interface/Texture/Tab_Btn002.tag";
        m_btnLookSelect[m_iLookType].SetIcon(icon);
        cGUIForm form = null;
        // The bottom bar is hidden while chat is open. m_IsMainLbShow records whether it was
        // visible, so OnHide restores it only in that case.
        form = main.g_DesktopGame.GetForm(typeof(cFormMainBottom));
        if (form != null && form.IsVisible())
        {
            (form as cFormMainBottom).Hide();
            m_IsMainLbShow = true;
        }
        else
            m_IsMainLbShow = false;
        OnSelectLook(m_iLookType);
    }

    public override void OnHide()
    {
        // Nothing is restored when there is no player data, in area type 0 or during battle.
        // m_IsMainLbShow stays as set until the next OnShow overwrites it.
        if (main.g_PlayerProp == null || main.g_PlayerProp.iAreaType == 0)
            return;

        if (main.g_PlayerProp != null && main.g_PlayerProp.m_bBattling)
            return;

        cGUIForm form = null;
        form = main.g_DesktopGame.GetForm(typeof(cFormMainBottom));
        if (form != null && m_IsMainLbShow)
            (form as cFormMainBottom).Show();
    }

    public virtual void OnExitClick(cGUIBase obj)
    {
        this.Hide();
    }

    /// <summary>
    /// 讀取過濾字詞檔
    /// </summary>
    public virtual void LoadFile()
    {
        // Reads the filter file line by line until ReadLine returns null and appends every line,
        // empty ones included, to main.g_MsgFilter. A missing file adds nothing.
        String path = cStringTable.ParseFilePath("/Resources/KOGD/Message/GB/Filter.txt");
        if (System.IO.File.Exists(path))
        {
            System.IO.StreamReader sr = new System.IO.StreamReader(path);
            if (!RuntimeServices.EqualityOperator(sr, null))
            {
                while (true)
                {
                    String line = sr.ReadLine();
                    if ((String)null == line)
                    {
                        break;
                    }
                    main.g_MsgFilter.Add(line);
                }
                sr.Close();
            }
        }
    }

    /// <summary>
    /// 加入文字
    /// </summary>
    /// <param name="str">文字</param>
    public virtual void AddTextAA(string str)
    {
        // Scrolls before parsing. This overload always uses channel parsing, which is what flag 1
        // selects in the other overload.
        m_layoutChat.ScrollToBottom();
        m_layoutChat.ParseMsgForChannel(str);
    }
    

    public virtual void AddTextAA(string str, int flag)
    {
        m_layoutChat.ScrollToBottom();
        int num = flag;
        // Flag 0 uses ParseMsg and flag 1 uses ParseMsgForChannel; any other value only scrolls
        // and adds no text.
        if (num == 0)
        {
            m_layoutChat.ParseMsg(str);
        }
        else
        {
            if (num == 1)
            {
                m_layoutChat.ParseMsgForChannel(str);
            }
        }
    }

    /// <summary>
    /// 接收Server送來的訊息
    /// </summary>
    public virtual void ServerSandMsg(int iChannelType, String sender, string msg, string buffer, int flag, MudDataMixedMapping info)
    {
        // Clears leftover change info, then copies each info entry into it: int entries as decimal
        // text, string entries as they are, other types skipped.
        main.g_StringTable.RemoveAllChangeInfo();
        for (int i = 0; i < info.GetCount(); i++)
        {
            byte type = ((MudDataMixedArray)info).GetItem_Type(i);
            string key = info.GetKey_STRING(i);
            if (type == DefineType.MIXED_TYPE_INT)
            {
                int tmp = ((MudDataMixedArray)info).GetItem_INT(i);
                main.g_StringTable.AddChangeInfo(key, tmp.ToString());
            }
            else if (type == DefineType.MIXED_TYPE_STRING)
            {
                String tmp = ((MudDataMixedArray)info).GetItem_STRING(i);
                main.g_StringTable.AddChangeInfo(key, tmp);
            }
        }
        // Filter words are masked on the raw message, and Translate then runs while the change
        // info is loaded. The change info is cleared again straight after.
        msg = FilterMsg(msg);
        String afterMsg = main.g_StringTable.Translate(msg);
        main.g_StringTable.RemoveAllChangeInfo();
        string title = null;
        // The title is "[" plus the localised channel name plus "] ", prefixed with a colour tag
        // chosen for channels 0 to 5. Any other channel number gets no colour tag.
        title = RuntimeServices.op_Addition("channelType_000", iChannelType);
        title = RuntimeServices.op_Addition(RuntimeServices.op_Addition("[", main.g_StringTable.GetMessage(title)), "] ");
        switch (iChannelType)
        {
            case 0:
                title = RuntimeServices.op_Addition("<color:90701012>", title);
                break;
            case 1:
                title = RuntimeServices.op_Addition("<color:90701015>", title);
                break;
            case 2:
                title = RuntimeServices.op_Addition("<color:90701001>", title);
                break;
            case 3:
                title = RuntimeServices.op_Addition("<color:90701010>", title);
                break;
            case 4:
                title = RuntimeServices.op_Addition("<color:90701008>", title);
                break;
            case 5:
                title = RuntimeServices.op_Addition("<color:90701007>", title);
                break;
        }
        // With a sender, a player link follows the title. For example, channel 3, sender P and
        // text hi give the family colour tag, then "[family name] <player:P>: hi". With an empty
        // sender the text follows the title directly.
        if (sender != string.Empty)
            title = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(title, "<player:"), sender), ">: ");
        title = RuntimeServices.op_Addition(title, afterMsg);
        // Every line is saved to history but drawn only when its channel is the viewed tab, when
        // the all tab (5) is viewed, or when it is a system line (0), which shows on any tab.
        SaveMsgList(iChannelType, title, flag);
        if (iChannelType == m_iLookType || m_iLookType == 5 || iChannelType == 0)
            AddTextAA(title, flag);

        // cFormMainChat receives every line, whatever tab is viewed.
        cFormMainChat form = (main.g_DesktopGame.GetForm(typeof(cFormMainChat)) as cFormMainChat);
        if (!this.IsVisible())
            form.AddTextToMainChat(title, 0);  // save it 
        else
            form.AddTextToMainChat(title, 1);  // add message 
    }

    public virtual string FilterMsg(String Msg)
    {
        String str = null;
        // Each filter word, in list order, is replaced by "***" wherever it occurs; non-string
        // entries are coerced to string first. With an empty filter list the message comes back
        // unchanged.
        for (int i = 0; i < main.g_MsgFilter.Count; i++)
        {
            object obj = main.g_MsgFilter[i];
            if (!(obj is String))
                obj = RuntimeServices.Coerce(obj, typeof(String));
            str = (String)obj;
            Msg = Msg.Replace(str, "***");
        }
        return Msg;
    }

    /// <summary>
    /// 加入到系統提示欄
    /// </summary>
    /// <param name="Msg"></param>
    public virtual void AddSystem(String Msg)
    {
        // A system notice carries the player's server time in brackets: time 1200 and text X give
        // the colour tag, then "[1200]X". It is stored with flag 0 and never enters
        // m_ALLStringList, so the all tab doesn't show it.
        String item = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("<color:90701001>[", main.g_PlayerProp.iServerTime.ToString()), "]"), Msg);
        cChannel msgInfo = new cChannel();
        msgInfo.m_iType = 0;
        msgInfo.m_strMsg = item;
        // The check Count > 100 runs before the add, so a list grows to 101 entries and then stays
        // there: at 101 the oldest entry is removed and the new one added.
        if (m_SystemStringList.Count > 100)
            m_SystemStringList.RemoveAt(0);
        this.m_SystemStringList.Add(msgInfo);
        if (this.IsVisible() && m_iLookType == 0)
            OnSelectLook(m_iLookType);
    }

    /// <param name="iFlag">0 可滾動， 1是超連結不能滾動</param>
    public virtual void SaveMsgList(int iChannelType, String Msg, int iFlag)
    {
        // The same cChannel object is shared by m_ALLStringList and the channel's own list.
        cChannel msgInfo = new cChannel();
        msgInfo.m_iType = iFlag;
        msgInfo.m_strMsg = Msg;
        if (m_ALLStringList.Count > 100)
            m_ALLStringList.RemoveAt(0);
        m_ALLStringList.Add(msgInfo);
        // World (5) and system (0) lines have no list of their own here and live only in
        // m_ALLStringList.
        switch (iChannelType)
        {
            case 1:
                if (m_TellStringList.Count > 100)
                    m_TellStringList.RemoveAt(0);
                m_TellStringList.Add(msgInfo);
                break;
            case 2:
                if (m_AreaStringList.Count > 100)
                    m_AreaStringList.RemoveAt(0);
                m_AreaStringList.Add(msgInfo);
                break;
            case 3:
                if (m_FamilyStringList.Count > 100)
                    m_FamilyStringList.RemoveAt(0);
                m_FamilyStringList.Add(msgInfo);
                break;
            case 4:
                if (m_KingdomStringList.Count > 100)
                    m_KingdomStringList.RemoveAt(0);
                m_KingdomStringList.Add(msgInfo);
                break;
        }
    }

    public virtual void OnKeyEnter(cGUIBase obj)
    {
        OnBtnClick(this.m_CompSend);
    }

    /// <summary>
    /// 按下送出
    /// </summary>
    public virtual void OnBtnClick(cGUIBase obj)
    {
        String chatText = m_CompInput.GetText();
        String name = m_NameInput.GetText();
        String no = null;
        // World chat (5) is refused below level 20 when __define_Brirovo__ is set, and the input
        // is cleared.
        if (main.__define_Brirovo__ && m_iSpeakType == 5 && main.g_PlayerProp.iLevel < 20)
        {
            no = main.g_StringTable.GetMessage("UIChannel_0006");
            AddTextAA(no);
            m_CompInput.SetText(string.Empty);
            return;
        }
        // A tell (1) needs a target name. An empty name gives the UIChannel_0003 prompt, the
        // player's own ID gives UIChannel_0004, and in both cases nothing is sent. The input is
        // cleared either way.
        if (m_iSpeakType == 1 && name == string.Empty)
        {
            no = main.g_StringTable.GetMessage("UIChannel_0003");
            AddTextAA(no);
        }
        else if (m_iSpeakType == 1 && name != string.Empty)// 密语不为空
        {
            if (name == main.g_PlayerProp.PlayerID) 
            {
                no = main.g_StringTable.GetMessage("UIChannel_0004");
                AddTextAA(no);
            }
            else
            {
                // The tell is sent and then echoed locally: UIChannel_0002 is formatted with
                // "<player:name> ", given the tell colour tag, followed by the text, and saved
                // under channel 1 with flag 0.
                if (main.g_PlayerProp != null)
                    TcpSocket.MudServerMgr.SChannel.SendData((byte)m_iSpeakType, name, chatText, "0");
                no = main.g_StringTable.GetMessage("UIChannel_0002");
                name = RuntimeServices.op_Addition(RuntimeServices.op_Addition("<player:", name), "> ");
                no = String.Format(no, name);
                no = RuntimeServices.op_Addition(RuntimeServices.op_Addition("<color:90701015>", no), chatText);
                AddTextAA(no);
                SaveMsgList(m_iSpeakType, no, 0);
            }
        }
        else
        {
            // Other channels send the name field, or "0" when it is null. Without player data the
            // server call is skipped, but the input is still cleared.
            if (name == null)
                name = "0";
            
            if (main.g_PlayerProp != null)
                TcpSocket.MudServerMgr.SChannel.SendData((byte)m_iSpeakType, name, chatText, "0");
        }
        m_CompInput.SetText(string.Empty);
    }

    /// <summary>
    /// 超連結按下
    /// </summary>
    /// <param name="data"></param>
    public virtual void OnLinkClick(object data)
    {
        // Link data is comma-separated. "item,id,level,crit,rebound,anti", such as
        // "item,1001,5,2,0,0", opens equipment info in mode 1 for a new item built from those
        // values. "player,name" switches to tell with the name filled in. Other kinds are ignored.
        string[] sList = (data as string).Split(new char[]{char.Parse(",")});
        if (sList[0] == "item")
        {
            cFormEquipInfo form = (main.g_DesktopGame.GetForm(typeof(cFormEquipInfo)) as cFormEquipInfo);
            cEquipItem item = new cEquipItem(UnityScript.Lang.UnityBuiltins.parseInt(sList[1]));
            item.m_iLevel = UnityScript.Lang.UnityBuiltins.parseInt(sList[2]);
            item.m_iCrit =  UnityScript.Lang.UnityBuiltins.parseInt(sList[3]);
            item.m_iReboundHurt =  UnityScript.Lang.UnityBuiltins.parseInt(sList[4]);
            item.m_iAntiHurt =  UnityScript.Lang.UnityBuiltins.parseInt(sList[5]);
            form.ShowInfo(item, 1);// 1 秀装备连结
        }
        else if (sList[0] == "player")
        {
            SetChannel(1); // 密语频道
            m_NameInput.SetText(sList[1]);
        }
    }
    /// <summary>
    /// 对排行榜的玩家用密语讲话
    /// </summary>
    /// <param name="name"></param>
    public virtual void RankToTalk(String name)
    {
        // Same as clicking a player link: it switches to tell and fills in the target.
        SetChannel(1); // 密语频道
        m_NameInput.SetText(name);
    }

    /// <summary>
    /// 開啟聊天頻道選單
    /// </summary>
    public virtual void OnSelectChannelClick(cGUIBase obj)
    {
        // Toggles the channel selector, bringing it to the front when it is hidden; it does
        // nothing if the form isn't found.
        cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormChannelSelect));
        if (form != null)
        {
            if (!form.IsVisible())
                form.ShowToFront();
            else
                form.Hide();
        }
    }

    public virtual void SetChannel(int iChannel)
    {
        this.m_iSpeakType = iChannel;
        String key = RuntimeServices.op_Addition("channelType_000", m_iSpeakType);
        key = main.g_StringTable.GetMessage(key);
        btnSelectChannel.SetCaption(key);
        // Tell shows the name panel, puts the edit panel 5 units to its right and makes it half of
        // m_enterBase's width. Other channels hide the name panel, move the edit panel to its x
        // and use 70%. The input takes 96% of the edit panel: an m_enterBase 400 wide gives 200
        // and 192 for tell, and 280 and 268.8 otherwise.
        if (this.m_iSpeakType == 1/*密语频道*/)
        {
            this.m_panelNameBase.Show();
            m_panelChatEditBase.m_Rect.x = m_panelNameBase.m_Rect.x + m_panelNameBase.m_Rect.width + 5;
            m_panelChatEditBase.m_Rect.width = m_enterBase.m_Rect.width * 0.5f;
            m_CompInput.m_Rect.width = m_panelChatEditBase.m_Rect.width * 0.96f;
        }
        else
        {
            this.m_panelNameBase.Hide();
            m_panelChatEditBase.m_Rect.x = m_panelNameBase.m_Rect.x;
            m_panelChatEditBase.m_Rect.width = m_enterBase.m_Rect.width * 0.7f;
            m_CompInput.m_Rect.width = m_panelChatEditBase.m_Rect.width  * 0.96f;
        }
    }
    /// <summary>
    /// 切換顯示的頻道
    /// </summary>
    /// <param name="index"></param>
	public virtual void OnSelectLook(int index)
	{
		// index must be 0 to 5 because it indexes m_btnLookSelect. The layout is cleared and the
		// matching history replayed with each entry's stored flag. m_iLookType is set last, so
		// ServerSandMsg follows the new tab from then on.
		string iconName = null;
		int i = 0;
		for (; i < 6; i++)
		{
			iconName = "Assets/Resources/Interface/Texture/Tab_Btn003.tag";
			m_btnLookSelect[i].SetIcon(iconName);
		}
		iconName = "Assets/Resources/Interface/Texture/Tab_Btn002.tag";
		m_btnLookSelect[index].SetIcon(iconName);
		m_layoutChat.ClearAll();
		cChannel tmpChannel = null;
		switch (index)
		{
			case 5:
				i = 0;
				for (; i < m_ALLStringList.Count; i++)
				{
					tmpChannel = (m_ALLStringList[i] as cChannel);
					AddTextAA(tmpChannel.m_strMsg, tmpChannel.m_iType);
				}
				break;
			case 1:
				i = 0;
				for (; i < m_TellStringList.Count; i++)
				{
					tmpChannel = (m_TellStringList[i] as cChannel);
					AddTextAA(tmpChannel.m_strMsg, tmpChannel.m_iType);
				}
				break;
			case 2:
				i = 0;
				for (; i < m_AreaStringList.Count; i++)
				{
					tmpChannel = (m_AreaStringList[i] as cChannel);
					AddTextAA(tmpChannel.m_strMsg, tmpChannel.m_iType);
				}
				break;
			case 3:
				i = 0;
				for (; i < m_FamilyStringList.Count; i++)
				{
					tmpChannel = (m_FamilyStringList[i] as cChannel);
					AddTextAA(tmpChannel.m_strMsg, tmpChannel.m_iType);
				}
				break;
			case 4:
				i = 0;
				for (; i < m_KingdomStringList.Count; i++)
				{
					tmpChannel = (m_KingdomStringList[i] as cChannel);
					AddTextAA(tmpChannel.m_strMsg, tmpChannel.m_iType);
				}
				break;
			case 0:
				i = 0;
				for (; i < m_SystemStringList.Count; i++)
				{
					tmpChannel = (m_SystemStringList[i] as cChannel);
					AddTextAA(tmpChannel.m_strMsg, tmpChannel.m_iType);
				}
				break;
		}
		m_iLookType = index;
	}

    public virtual void OnSelectLookClick(cGUIBase obj)
    {
        this.OnSelectLook(obj.m_iTag);
        // The system tab can't be spoken on, so it changes only the view. Any other tab also sets
        // the speaking channel to the same number, so the all tab (5) selects world chat.
        if (obj.m_iTag == 0)
            return;
        SetChannel(obj.m_iTag);
    }
    /// <summary>
    /// 發送連結
    /// </summary>
    public virtual void PostLink(cEquipItem pEI, int iType)
    {
        String str = null, chatText = null;
        // Only iType 0 (equipment link) does anything; other types are ignored.
        if (iType == 0) // 装备连结
        {
            String name = m_NameInput.GetText();
            // The same tell checks as in OnBtnClick, except that the own-ID warning is also passed
            // to cFormMainChat.
            if (m_iSpeakType == 1 && name == string.Empty)
            {
                chatText = main.g_StringTable.GetMessage("UIChannel_0003");
                AddTextAA(chatText);
            }
            else if (m_iSpeakType == 1 && name != string.Empty) // 密语不为空
            {
                if (name == main.g_PlayerProp.PlayerID)
                {
                    chatText = main.g_StringTable.GetMessage("UIChannel_0004");
                    AddTextAA(chatText);
                    cFormMainChat form = (main.g_DesktopGame.GetForm(typeof(cFormMainChat)) as cFormMainChat);
                    if (!this.IsVisible())
                        form.AddTextToMainChat(chatText, 0);  // save it 
                    else
                        form.AddTextToMainChat(chatText, 1);  // add message 
                }
                else
                {
                    // The link goes as the text command "post_link 1 channel name GUID" through
                    // SInput, not SChannel. The local echo adds UIChannel_0005 formatted with the
                    // item's link word and is saved with flag 1, so it redraws as a link.
                    str = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("post_link 1 ", m_iSpeakType), " "), name), " "), pEI.m_strGUID);
                    TcpSocket.MudServerMgr.SInput.SendData(str);
                    chatText = main.g_StringTable.GetMessage("UIChannel_0002");
                    name = RuntimeServices.op_Addition(RuntimeServices.op_Addition("<player:", name), ">: ");
                    chatText = String.Format(chatText, name);
                    str = main.g_StringTable.GetMessage("UIChannel_0005");
                    str = String.Format(str, pEI.GetLinkWord());
                    chatText = RuntimeServices.op_Addition(RuntimeServices.op_Addition("<color:90701015>", chatText), str);
                    AddTextAA(chatText);
                    SaveMsgList(m_iSpeakType, chatText, 1);
                }
            }
            else // 不是私密频道
            {
                if (name == null)
                    name = "0";
                // Other channels send "0" in the name slot, so channel 2 and GUID G give
                // "post_link 1 2 0 G". There is no local echo.
                str = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("post_link 1 ", m_iSpeakType), " 0 "), pEI.m_strGUID);
                TcpSocket.MudServerMgr.SInput.SendData(str);
            }
        }
    }
}
