/*
 * Tab form that lists names sent by the server and shows details for the selected one.
 * OnNewComponent binds controls by ID, and OnReady then sets their captions, so binding must come
 * first. ServerSetRetainer stores the slot counts and names, then SetFormRetainer rebuilds one
 * clickable row per name. A click highlights that row and sends "region_area 15 <name>".
 * ServerSetRetainerPlayer fills the detail labels and records m_strSelectName, which the give-up
 * confirmation later sends back as "region_area 16 <name>".
 */
using UnityEngine;

[System.Serializable]
public class cFormRetainer : cFormCommonTab
{
    public cGUILabel[] m_pLblTitle = new cGUILabel[6];
    /// <summary>
    /// Indexes 0 to 4 show the selected entry's details; index 5 shows the "used/limit" slot count.
    /// </summary>
    public cGUILabel[] m_pLblInfo;
    /// <summary>
    /// Name strings in server order; each row's m_iTag is its index here, and MouseNameClick reads
    /// the name back through it.
    /// </summary>
    public System.Collections.ArrayList m_PlayerList;
    public int m_SlotLimit;
    public int m_SlotNum;
    public cGUIScrollPanel m_SP;
    public cGUILabel m_pLblName;
    public cGUILabel m_pLblLevel;
    /// <summary>
    /// Index 0 is the detail panel, shown once detail data arrives; index 1 is shown by OnReady.
    /// </summary>
    public cGUIPanel[] m_pInfoBase;
    public cGUIPanel m_pNoItemBase;
    public cGUIPanel m_pNOItem;
    public cGUIButton m_btnGiveup;
    /// <summary>
    /// Set only by ServerSetRetainerPlayer; null means nothing is selected, which lets
    /// SetFormRetainer pick the first row automatically.
    /// </summary>
    public string m_strSelectName;
    public cGUIPanel pPanelBase;
    public cGUILabel pLabelNameBase;
    public cGUILayout infoLayout;

    public cFormRetainer() {
        m_pLblTitle = new cGUILabel[6];
        m_pLblInfo = new cGUILabel[6];
        m_PlayerList = new System.Collections.ArrayList();
        m_pInfoBase = new cGUIPanel[2];
    }
	#region INIT:
    /// <summary>
    /// Array slots come from obj.m_iTag, so tags must be 0 to 5 for titles and info labels and 0 to
    /// 1 for info bases, or the assignment throws.
    /// </summary>
    public override void OnNewComponent(cGUIBase obj)
    {
        switch (obj.m_ID)
        {
            case "labelTitle": m_pLblTitle[obj.m_iTag] = obj as cGUILabel; break;
            case "labelInfo": m_pLblInfo[obj.m_iTag] = obj as cGUILabel; m_pLblInfo[obj.m_iTag].SetShadowMode(0); break;

            case "ScroolPanel": m_SP = obj as cGUIScrollPanel; break;

            case "labelName": m_pLblName = obj as cGUILabel; break;
            case "labelLevel": m_pLblLevel = obj as cGUILabel; break;

            case "NoItem": m_pNOItem = obj as cGUIPanel; break;
            case "NoItemBase": m_pNoItemBase = obj as cGUIPanel; break;

            case "infoBase": m_pInfoBase[obj.m_iTag] = obj as cGUIPanel; break;

            case "btnGiveup":
                m_btnGiveup = obj as cGUIButton;
                // The lambda casts the sender back to cGUIButton so OnGiveupClick gets a typed
                // argument.
                m_btnGiveup.m_OnMouseClick = pObj => OnGiveupClick(pObj as cGUIButton);
                break;

            case "pLabelNameBase": pLabelNameBase = obj as cGUILabel; break;
            case "pPanelBase": pPanelBase = obj as cGUIPanel; break;
            case "infoLayout": infoLayout = obj as cGUILayout; break;
        }
		
	}
	
	public override void OnReady()
    {
        m_pLblTitle[0].SetCaption(main.g_StringTable.GetMessage("UIRetainer_0001"));
        m_pLblTitle[1].SetCaption(main.g_StringTable.GetMessage("UIRetainer_0002"));
        m_pLblTitle[2].SetCaption(main.g_StringTable.GetMessage("UIRetainer_0003"));
        m_pLblTitle[3].SetCaption(main.g_StringTable.GetMessage("UIRetainer_0004"));
        m_pLblTitle[4].SetCaption(main.g_StringTable.GetMessage("UIRetainer_0005"));
        m_pLblTitle[5].SetCaption(main.g_StringTable.GetMessage("UIRetainer_0006"));

        m_pNOItem.SetCaption(main.g_StringTable.GetMessage("UIRetainer_0007"));

        m_btnGiveup.SetCaption(main.g_StringTable.GetMessage("UIRetainer_0008"));

        m_pInfoBase[0].Hide();
        m_pInfoBase[1].Show();

        // Clearing before parsing keeps a repeated OnReady from stacking layout content on top of
        // the old content.
        infoLayout.ClearAll();
        infoLayout.ParseMsg(main.g_StringTable.GetMessage("UIRetainer_0015"));
    }
	
	public override void OnLanguage()
    {
		
	}

    public override void OnShow(cFormCommon pFormCommon)
    {
        TcpSocket.MudServerMgr.SInput.SendData("region_area 2 0");

        pFormCommon.AddTab(eFormCommonTab.eTabMining);
        // Tabs depend on level: a level-20 player gets mining and official rank, and the retainer
        // tab is added only from level 28.
        if (main.g_PlayerProp.iLevel >= 17) pFormCommon.AddTab(eFormCommonTab.eTabOfficialRank);
		if(main.g_PlayerProp.iLevel >= 28) pFormCommon.AddTab(eFormCommonTab.eTabRetainer);
        pFormCommon.SetCurrentTab(eFormCommonTab.eTabRetainer);
    }

    public override void OnHide()
    {
        // Clearing the selection means the next list rebuild selects the first row again.
        m_strSelectName = null;
    }

    #endregion
	
	#region SERVER
	/// <summary>
	/// Expected layout: item 0 is the used slot count, item 1 the limit, and items 2 onward are
	/// names. For example, [2, 5, "A", "B"] gives the list A, B and the caption "2/5".
	/// </summary>
	public virtual void ServerSetRetainer(MudDataMixedArray mixArray)
    {
		int iCnt = mixArray.GetCount();

        // A fresh list each call drops names from the previous reply.
        m_PlayerList = new System.Collections.ArrayList();

		m_SlotNum = mixArray.GetItem_INT(0);
		m_SlotLimit = mixArray.GetItem_INT(1);
		
		// Names are read only when the slot count is nonzero; with zero, any trailing items are
		// ignored and the empty panel is shown.
		if(m_SlotNum != 0)
        {
            for (int I = 2; I < iCnt; ++I)
            {
                string strRetainerName = mixArray.GetItem_STRING(I);
                m_PlayerList.Add(strRetainerName);
            }
        }
        else
        {
            m_strSelectName = null;

            m_pNoItemBase.Show();
            m_pInfoBase[0].Hide();
        }


        if (m_SlotNum > 0)
            m_pNOItem.SetCaption(main.g_StringTable.GetMessage("UIRetainer_0007"));
        else
            m_pNOItem.SetCaption(main.g_StringTable.GetMessage("UIRetainer_0012"));

        SetFormRetainer();
    }

	// Test code
    public virtual void Test()
    {
        for (int I = 2; I < 10; ++I)
        {
            string strRetainerName = "ABCDEFG" + I;
            m_PlayerList.Add(strRetainerName);
        }
    }

    /// <summary>
    /// Rebuilds the scroll panel from m_PlayerList and then refreshes the slot caption.
    /// </summary>
    public virtual void SetFormRetainer()
    {
        int iSize = m_PlayerList.Count;
        string strName = null;
        // Replacing the child list discards rows from any earlier build.
        m_SP.m_ChildList = new UnityScript.Lang.Array();
        for (int I = 0; I < iSize; ++I)
        {
            strName = m_PlayerList[I] as string;

            cGUIPanel NewP = new cGUIPanel();
            NewP.m_GUIStyle = new GUIStyle();
            // Each row is a copy of the pPanelBase template, so that template must already be
            // bound.
            pPanelBase.CopyTo(NewP);
            NewP.SetVisible(true);

            NewP.m_OnMouseClick = pObj => this.MouseNameClick(pObj as cGUIPanel);
            NewP.m_iTag = I;

            int iX = 5;
            // Rows stack with a 2-pixel gap below a 4-pixel top margin; with a row height of 30,
            // row 2 lands at 4 + 2*32 = 68.
            int iY = (int)(4 + I * (NewP.m_Rect.height + 2));

            NewP.m_Rect.x = iX;
            NewP.m_Rect.y = iY;

            int iChildSize = NewP.m_ChildList.Count;
            for (int J = 0; J < iChildSize; ++J)
            {
                string strID = (NewP.m_ChildList[J] as cGUIBase).m_ID;
                switch (strID)
                {
                    // Only the child with ID pLabelNameBase gets the name. It ignores the mouse so
                    // clicks reach the row panel and its handler.
                    case "pLabelNameBase": 
                        (NewP.m_ChildList[J] as cGUILabel).SetCaption(strName);
                        (NewP.m_ChildList[J] as cGUILabel).SetIgnoreMouse(true);
                        break;
                }
            }

            m_SP.m_ChildList.Add(NewP);
        }

        m_SP.OnReady();

        string strCount = null;
        strCount = m_SlotNum + "/" + m_SlotLimit;
        m_pLblInfo[5].SetCaption(strCount);

        // An existing selection is kept across rebuilds; only with none does the first row get
        // clicked, which requests its details.
        if (m_strSelectName == null)
        {
            m_pNoItemBase.Show();
            m_pInfoBase[0].Hide();

            if (m_PlayerList.Count > 0)
                MouseNameClick(m_SP.m_ChildList[0] as cGUIPanel);
        }
    }

    /// <summary>
    /// Item layout: 0 name, 1 level, 2 rank offset, 3 text, 4 text to translate, 5 zero-based
    /// number, 6 number, 7 text where "0" shows a fixed message.
    /// </summary>
    public virtual void ServerSetRetainerPlayer(MudDataMixedArray mixArray)
    {
        string strInfo = null;

        m_pLblName.SetCaption(mixArray.GetItem_STRING(0));

        strInfo = main.g_StringTable.GetMessage("UIRetainer_0013") + mixArray.GetItem_INT(1).ToString();
        m_pLblLevel.SetCaption(strInfo);
        strInfo = mixArray.GetItem_INT(2).ToString();
        int iEXPNO = 12301000;
        // The string-table key is 12301000 plus item 2, so 4 looks up "12301004" in the crank_name
        // column.
        iEXPNO += mixArray.GetItem_INT(2);

        strInfo = main.g_StringTable.GetString(iEXPNO.ToString(), "crank_name");
        m_pLblInfo[0].SetCaption(strInfo);

        strInfo = mixArray.GetItem_STRING(3);
        // An empty string or "0" is shown as a blank label.
        if (strInfo == string.Empty || strInfo == "0")
        {
            strInfo = string.Empty;
        }

        m_pLblInfo[1].SetCaption(strInfo);

        string strRank = main.g_StringTable.GetMessage("UIRetainer_0014");
        // The format fills its placeholder with item 5 plus one, so 0 shows as 1.
        strRank = string.Format(strRank, mixArray.GetItem_INT(5) + 1);

        strInfo = main.g_StringTable.Translate(mixArray.GetItem_STRING(4)) + "(" + strRank + ")";

        m_pLblInfo[2].SetCaption(strInfo);
        strInfo = mixArray.GetItem_INT(6).ToString();
        m_pLblInfo[3].SetCaption(strInfo);
        if (mixArray.GetItem_STRING(7) == "0")
            m_pLblInfo[4].SetCaption(main.g_StringTable.GetMessage("UIRetainer_0012"));
        else
            m_pLblInfo[4].SetCaption(mixArray.GetItem_STRING(7));

        m_pInfoBase[0].Show();
        m_pNoItemBase.Hide();

        // Recording the name enables the give-up command for this entry.
        m_strSelectName = mixArray.GetItem_STRING(0);
    }

    /// <summary>
    /// Resets every row to the Btn051 icon, marks the clicked row with Btn052, then requests that
    /// row's details by name.
    /// </summary>
    public virtual void MouseNameClick(cGUIPanel obj)
    {
        string strIconPanel = null;

        for (int I = 0; I < m_SP.m_ChildList.Count; ++I)
        {
            cGUIPanel pPanel = m_SP.m_ChildList[I] as cGUIPanel;

            strIconPanel = "Assets/Resources/Interface/Texture/Btn051.tag";
            pPanel.SetIcon(strIconPanel);
        }

        strIconPanel = "Assets/Resources/Interface/Texture/Btn052.tag";
        obj.SetIcon(strIconPanel);

        string strServerCommand = null;
        // With m_PlayerList ["A", "B"], clicking tag 1 sends "region_area 15 B".
        strServerCommand = "region_area 15 " + m_PlayerList[obj.m_iTag];
        TcpSocket.MudServerMgr.SInput.SendData(strServerCommand);
    }

    public virtual void OnGiveupClick(cGUIButton obj)
    {
        if (!main.g_DesktopGame) return;
		
        // Reuses the shared cFormMultiUse popup. Its callback is replaced before Popup so the
        // answer goes to OnGiveupSelected.
        var pShop = main.g_DesktopGame.GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
		string strText = main.g_StringTable.GetMessage("UIRetainer_0010");
		// string.Format renders a null m_strSelectName as an empty string.
		strText = string.Format(strText, m_strSelectName);
		
		pShop.m_OnSelected = OnGiveupSelected;
		pShop.SetContent(main.g_StringTable.GetMessage("UIRetainer_0009"), strText);		
		pShop.Popup();
    }

    public virtual void OnGiveupSelected(int index)
    {
		// Only choice 0 sends the command; any other index closes with no request.
		if( index == 0 )
		{
            string strServerCommand = null;
            strServerCommand = "region_area 16 " + m_strSelectName;
            TcpSocket.MudServerMgr.SInput.SendData(strServerCommand);
		}
    }
    #endregion
}
