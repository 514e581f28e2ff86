/*
 * A handbook tab lists illustrations on the left and shows the selected entry's details, nine slot
 * icons and a reward on the right. SetMax gets the highest entry id and builds m_DataList from the
 * string table, filtered by the player's kingdom. ServerData then loads the owned symbols and the
 * already-claimed ids. OnShow works out each entry's status, rebuilds the scroll rows and fills
 * the right panel for m_iIdex. Rows are cloned from Sample and keep the same order as m_DataList,
 * so a row's tag, a node's m_iIndex and a list index all refer to the same entry.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Tab版插画
/// </summary>
[System.Serializable]
public class cFormCommonTabHeroIllustration : cFormCommonTab
{
    /// <summary>
    /// Entry states stored in cDataNode.m_iStatus as their implicit values 0, 1 and 2.
    /// AddDataListNode, SetScrollIndex and CheckIllustration all compare against these casts.
    /// </summary>
    [System.Serializable]
    public enum status
    {
        /// <summary>
        /// Not every required hero or symbol is owned, so the entry cannot be claimed yet.
        /// </summary>
        none,
        /// <summary>
        /// The reward has been claimed. CheckIllustration never recomputes an entry in this state.
        /// </summary>
        finish,
        /// <summary>
        /// Every required hero or symbol is owned and the reward can be claimed.
        /// </summary>
        had
    }


    /// <summary>
    /// One handbook entry read from the string table. m_iType and m_iItemID are parallel arrays of
    /// nine slots: slot j says what kind of item is needed (default, general or symbol) and which
    /// id.
    /// </summary>
    [System.Serializable]
    public class cDataNode
    {
        /// <summary>
        /// String-table row id of the entry. Initailize sets it from 14101001 upward, and it is the
        /// id sent with "hero 16" and matched in GetReward and ServerData.
        /// </summary>
        public int m_iId;

        /// <summary>
        /// 插画名称
        /// </summary>
        public string m_szName;

        /// <summary>
        /// 描述
        /// </summary>
        public string m_szContent;

        /// <summary>
        /// 关联
        /// </summary>
        public int[] m_iType;

        /// <summary>
        /// 索引id
        /// </summary>
        public int[] m_iItemID;

        /// <summary>
        /// 0没有，1武将，2装备
        /// </summary>
        public int m_iRewardType;

        /// <summary>
        /// 索引id
        /// </summary>
        public int m_iRewrdID;

        /// <summary>
        /// 0 未完成 1已领取 2可领取
        /// </summary>
        public int m_iStatus;

        /// <summary>
        /// 位置索引
        /// </summary>
        public int m_iIndex;

        /// <summary>
        /// The flag is false on every new instance, so both constructors allocate the strings and
        /// the nine-slot arrays before anything is written into them.
        /// </summary>
        private bool _m_CloningInitialized;

        /// <summary>
        /// Builds an empty node whose slots are all zero, which CheckIllustration and
        /// SetScrollIndex treat as the default kind, meaning no requirement.
        /// </summary>
        public cDataNode()
        {
            if (!_m_CloningInitialized)
            {
                m_szName = string.Empty;
                m_szContent = string.Empty;
                this.m_iType = new int[9];
                this.m_iItemID = new int[9];
            }

            _m_CloningInitialized = true;

            // Zero-fills the slot arrays. Only indexes 0 to 8 are valid, the same range the
            // right-hand icon panels use.
            int i = 0;
            for (i = 0; i < 9; i++)
            {
                m_iType[i] = 0;
                m_iItemID[i] = 0;
            }

        }

        /// <summary>
        /// Copy constructor: it allocates its own arrays first, because CopyFrom writes element by
        /// element into existing arrays.
        /// </summary>
        public cDataNode(cDataNode obj)
        {
            if (!_m_CloningInitialized)
            {
                m_szName = string.Empty;
                m_szContent = string.Empty;
                this.m_iType = new int[9];
                this.m_iItemID = new int[9];
            }

            _m_CloningInitialized = true;
            // Throws if obj is null or its arrays hold fewer than nine elements.
            CopyFrom(obj);
        }

        /// <summary>
        /// Copies values into this node's arrays instead of sharing the source arrays, so later
        /// edits to either node do not affect the other. Both nodes must already have arrays of at
        /// least nine elements.
        /// </summary>
        public virtual void CopyFrom(cDataNode node)
        {
            this.m_iId = node.m_iId;
            this.m_szName = node.m_szName;
            this.m_szContent = node.m_szContent;
            this.m_iRewardType = node.m_iRewardType;
            this.m_iRewrdID = node.m_iRewrdID;
            this.m_iStatus = node.m_iStatus;
            this.m_iIndex = node.m_iIndex;
            int i = 0;
            for (i = 0; i < 9; i++)
            {
                this.m_iType[i] = node.m_iType[i];
                this.m_iItemID[i] = node.m_iItemID[i];
            }
        }
    }

    //英雄碎片数据结构
    [System.Serializable]
    public class cSymbol
    {
        /// <summary>
        /// Symbol id kept as text, and compared by string equality with an entry slot's item id
        /// converted through ToString.
        /// </summary>
        public string m_szID;
        public string m_szName;
        public string m_szIcon;

        /// <summary>
        /// Missing names and icons stay empty; AddSymbol and ServerData only overwrite them when
        /// the table does not return "Null".
        /// </summary>
        public cSymbol()
        {
            m_szID = string.Empty;
            m_szName = string.Empty;
            m_szIcon = string.Empty;
        }
    }



    /// <summary>
    /// 插画显示数据
    /// </summary>
    public cGUIPanel[] m_PanelIcon = new cGUIPanel[9];

    /// <summary>
    /// 选中状态框
    /// </summary>
    public cGUIPanel m_PanelFocus;

    /// <summary>
    /// 插画名称
    /// </summary>
    public cGUILabel m_LblName;

    /// <summary>
    /// 描述
    /// </summary>
    public cGUILayout m_LayoutDescription;

    /// <summary>
    /// 初始名称
    /// </summary>
    public cGUILabel m_LblRewardTitle;

    /// <summary>
    /// 奖品名称
    /// </summary>
    public cGUILabel m_LblReward;

    /// <summary>
    /// 领取奖励按钮
    /// </summary>
    public cGUIButton m_BtnGet;

    /// <summary>
    /// 插画武将的名称
    /// </summary>
    public cGUILabel m_LblHero;

    /// <summary>
    /// 插画武将的附加属性
    /// </summary>
    public cGUILayout m_LayoutHero;

    /// <summary>
    /// 插画目录列表
    /// </summary>
    public cGUIScrollPanel m_ScrollPanel;

    /// <summary>
    /// 右侧面板上的道具icon
    /// </summary>
    public cGUIPanel m_PanelGetIcon;

    //Sample插画武将的组件

    [System.Serializable]
    public class NodeIllustration
    {
        /// <summary>
        /// Clickable row background. Its m_ChildList holds the label at index 0 and the status icon
        /// at index 1, and UpdateScroll and GetReward read the children by those positions.
        /// </summary>
        public cGUIPanel m_Panel;
        public cGUILabel m_LabelName;
        public cGUIPanel m_Icon;
        public NodeIllustration() { }
        /// <summary>
        /// Builds one scroll row as a copy of the template. obj and its three controls must be
        /// non-null, which OnNewComponent ensures for Sample.
        /// </summary>
        public NodeIllustration(NodeIllustration obj)
        {
            CopyFrom(obj);
        }
        public virtual void CopyFrom(NodeIllustration obj)
        {
            // Each row gets new controls and its own GUIStyle copies. Per-row changes, such as
            // clearing the icon background in AddDataListNode, therefore leave the template alone.
            m_Panel = new cGUIPanel();
            this.m_Panel.m_Rect = obj.m_Panel.m_Rect;
            this.m_Panel.m_GUIStyle = new GUIStyle(obj.m_Panel.m_GUIStyle);
            // The click handler is shared, so every row calls OnIllustration, and the row's m_iTag
            // tells the handler which one was clicked.
            this.m_Panel.m_OnMouseClick = obj.m_Panel.m_OnMouseClick;
            // The child order built here, label then icon, is the index contract relied on
            // elsewhere.
            UnityScript.Lang.Array arr = new UnityScript.Lang.Array();

            m_LabelName = new cGUILabel();
            this.m_LabelName.m_Rect = obj.m_LabelName.m_Rect;
            this.m_LabelName.m_GUIStyle = new GUIStyle(obj.m_LabelName.m_GUIStyle);
            // The label and icon ignore the mouse so clicks reach the row panel beneath them.
            m_LabelName.SetIgnoreMouse(true);
            arr.Add(m_LabelName);

            m_Icon = new cGUIPanel();
            this.m_Icon.m_Rect = obj.m_Icon.m_Rect;
            this.m_Icon.m_GUIStyle = new GUIStyle(obj.m_Icon.m_GUIStyle);
            m_Icon.SetIgnoreMouse(true);
            arr.Add(m_Icon);

            this.m_Panel.m_ChildList = arr;
        }
    }

    /// <summary>
    /// Template row filled in by OnNewComponent from the "Pnl", "have" and "nameL" controls.
    /// AddDataListNode clones it for every entry and reads its rect height for the spacing.
    /// </summary>
    public NodeIllustration Sample = new NodeIllustration();

    //每一条目Y轴的步长
    public int SampleStepY = 7;

    /// <summary>
    /// 最大插画数量
    /// </summary>
    public int m_iMax;

    /// <summary>
    /// 插画数据集合
    /// </summary>
    public UnityScript.Lang.Array m_DataList = new UnityScript.Lang.Array();

    /// <summary>
    /// 碎片集合
    /// </summary>
    public UnityScript.Lang.Array m_SymbolList = new UnityScript.Lang.Array();

    /// <summary>
    /// 当前选中的插画下标
    /// </summary>
    public int m_iIdex;

    /// <summary>
    /// Binds each loaded control to a field by its m_ID and attaches click handlers. It must run
    /// for all controls before OnReady or OnShow, since those dereference the fields without null
    /// checks.
    /// </summary>
    public override void OnNewComponent(cGUIBase obj)
    {
        string a = obj.m_ID;
        if (a == "ScrollPnl")
        {
            m_ScrollPanel = obj as cGUIScrollPanel;
        }
        else if (a == "Pnl")
        {
            Sample.m_Panel = obj as cGUIPanel;
            Sample.m_Panel.m_OnMouseClick = new cGUIEventHandler(this.OnIllustration);
        }
        else if (a == "have")
        {
            Sample.m_Icon = obj as cGUIPanel;
            Sample.m_Icon.SetIgnoreMouse(true);
        }
        else if (a == "nameL")
        {
            Sample.m_LabelName = obj as cGUILabel;
            Sample.m_LabelName.SetIgnoreMouse(true);
        }
        else if (a == "Icon")
        {
            // The control's m_iTag is its slot number and must lie between 0 and 8 for the
            // nine-element array. OnSelect passes the same tag to SetHeroSelect.
            m_PanelIcon[obj.m_iTag] = obj as cGUIPanel;
            m_PanelIcon[obj.m_iTag].m_OnMouseClick = new cGUIEventHandler(this.OnSelect);
        }
        else if (a == "Focus")
        {
            m_PanelFocus = obj as cGUIPanel;
            m_PanelFocus.SetIgnoreMouse(true);
        }
        else if (a == "name")
        {
            m_LblName = obj as cGUILabel;
        }
        else if (a == "layout")
        {
            m_LayoutDescription = obj as cGUILayout;
        }
        else if (a == "rewardTitle")
        {
            m_LblRewardTitle = obj as cGUILabel;
        }
        else if (a == "reward")
        {
            m_LblReward = obj as cGUILabel;
        }
        else if (a == "getbtn")
        {
            m_BtnGet = obj as cGUIButton;
            m_BtnGet.m_OnMouseClick = new cGUIEventHandler(this.OnGetBtn);
        }
        else if (a == "hero")
        {
            m_LblHero = obj as cGUILabel;
        }
        else if (a == "layout2")
        {
            m_LayoutHero = obj as cGUILayout;
        }
        else if (a == "GetIcon")
        {
            m_PanelGetIcon = obj as cGUIPanel;
            m_PanelGetIcon.m_OnMouseClick = new cGUIEventHandler(this.OnReward);
        }
    }

    /// <summary>
    /// Applies captions and colours once the controls have been bound.
    /// </summary>
    public override void OnReady()
    {
        OnLanguage();
    }

    /// <summary>
    /// Sets fixed colours by colour-table key and localised captions on the right-hand controls and
    /// the Sample label. Rows cloned later copy that label's style, including its colour.
    /// </summary>
    public override void OnLanguage()
    {
        m_LblName.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
        m_LblRewardTitle.SetCaption(main.g_StringTable.GetMessage("HeroHandbook_0002"));
        m_LblRewardTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
        m_LblReward.SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
        m_LblHero.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
        m_LayoutHero.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_BtnGet.SetCaption(main.g_StringTable.GetMessage("HeroHandbook_0003"));

        Sample.m_LabelName.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
    }

    /// <summary>
    /// Every time the tab is shown, entry statuses are recomputed from the current heroes and
    /// symbols and the row list is rebuilt, so changes made while the tab was hidden are picked up.
    /// </summary>
    public override void OnShow(cFormCommon pFormCommon)
    {
        //添加tab
        pFormCommon.AddTab(eFormCommonTab.eTabAchievement);
        pFormCommon.AddTab(eFormCommonTab.eTabHeroIllustration);
        pFormCommon.AddTab(eFormCommonTab.eTabMedal);

        // The rank tab is added only at player level 22 or above.
        if (main.g_PlayerProp.iLevel >= 22)
            pFormCommon.AddTab(eFormCommonTab.eTabNewRank);

        pFormCommon.SetCurrentTab(eFormCommonTab.eTabHeroIllustration);

        // Status must be computed before RebuildInterface, because the row icons are chosen from
        // m_iStatus while the rows are created.
        CheckIllustration();
        RebuildInterface();
        UpdateScroll(m_iIdex);
        SetFirstHero();
    }

    public override void OnHide()
    {
    }

    /// <summary>
    /// Server reply carrying the highest entry id as item 0. It rebuilds the entry list for the
    /// player's kingdom, then requests "hero 15".
    /// </summary>
    public virtual void SetMax(MudDataMixedArray mixArray)
    {
        m_iMax = mixArray.GetItem_INT(0);
        Initailize(main.g_PlayerProp.PlayerKD);

        //请求插画数据
        TcpSocket.MudServerMgr.SInput.SendData("hero 15");
    }

    public virtual void Initailize(int iKD)
    {
        // A new list drops every earlier status. Claimed states set by ServerData only last if
        // they arrive after this rebuild. Ids run from 14101001 to m_iMax inclusive, so a smaller
        // m_iMax leaves the list empty.
        m_DataList = new UnityScript.Lang.Array();

        //表中的序列id是从14101001开始，所以起始id写死
        for (int i = 14101001; i <= m_iMax; i++)
        {
            // Ids with no handbook name ("Null") are skipped, so gaps in the numbering are
            // allowed.
            string szName = main.g_StringTable.GetString((i.ToString()), "handbook_name");
            if (szName == "Null")
            {
                continue;
            }

            // The kingdom field is parsed without a "Null" check, so every named row must hold a
            // number there.
            int iKind = int.Parse(main.g_StringTable.GetString((i.ToString()), "handbook_kingdom"));
            // Kingdom filter. A player with no kingdom sees only entries with no kingdom. Any
            // other player sees kingdom-less entries plus those of their own kingdom; for example,
            // entries of kingdoms None and 2 are kept for a player of kingdom 2, and kingdom 3 is
            // dropped.
            if (iKD == (int)eKingdom.eKingdom_None)
            {
                if (iKind != (int)eKingdom.eKingdom_None)
                {
                    continue;
                }
            }
            else
            {
                if (iKind != (int)eKingdom.eKingdom_None && iKD != iKind)
                {
                    continue;
                }
            }

            cDataNode tempNode = new cDataNode();
            tempNode.m_iId = i;
            tempNode.m_szName = szName;
            string szContent = main.g_StringTable.GetString((i.ToString()), "handbook_content");
            if (szContent != "Null")
                tempNode.m_szContent = szContent;

            int j = 0;
            // Columns handbook_type_1..9 and handbook_hero_1..9 fill slots 0..8. A "Null" column
            // leaves the slot at 0.
            for (j = 0; j < 9; j++)
            {
                //英雄或碎片类型
                string szType = string.Format("handbook_type_{0}", j + 1);
                string type = main.g_StringTable.GetString((i.ToString()), szType);
                if (type != "Null")
                    tempNode.m_iType[j] = int.Parse(type);

                //指向英雄或者符号id
                string szId = string.Format("handbook_hero_{0}", j + 1);
                string id = main.g_StringTable.GetString((i.ToString()), szId);
                if (id != "Null")
                    tempNode.m_iItemID[j] = int.Parse(id);
            }

            // Both reward fields default to 0 when missing, and 0 matches neither the general nor
            // the equipment branch in SetScrollIndex and OnReward.
            string rtype = main.g_StringTable.GetString((i.ToString()), "reward_type");
            if (rtype != "Null")
                tempNode.m_iRewardType = int.Parse(rtype);

            string rid = main.g_StringTable.GetString(i.ToString(), "reward_id");
            if (rid != "Null")
                tempNode.m_iRewrdID = int.Parse(rid);

            // Entries are appended in id order, and that order becomes the order of the rows.
            m_DataList.Add(tempNode);
        }
    }

    public virtual void RebuildInterface()
    {
        // Emptying the children first makes the count in AddDataListNode start at 0, so row i
        // lines up with m_DataList[i].
        m_ScrollPanel.m_ChildList = new UnityScript.Lang.Array(); //重构UI之前先清除之前的子控件

        foreach (cDataNode iter in m_DataList)
        {
            AddDataListNode(iter);
        }
        // Called only after every row has been added.
        m_ScrollPanel.OnReady();
    }

    /// <summary>
    /// Appends one row for pNode at the next free position and records that position in
    /// pNode.m_iIndex.
    /// </summary>
    public virtual void AddDataListNode(cDataNode pNode)
    {
        NodeIllustration pNodeIllustration = new NodeIllustration(Sample);
        // The current child count becomes this row's index.
        int iIndex = (int)m_ScrollPanel.m_ChildList.length;
        UnityEngine.Rect rect = Sample.m_Panel.m_Rect;
        // Rows are stacked with a gap of SampleStepY before each one. With SampleStepY 7 and a row
        // height of 40, row 2 gets y = 7 + 40*2 + 7*2 = 101.
        pNodeIllustration.m_Panel.m_Rect.y = SampleStepY + rect.height * iIndex + SampleStepY * iIndex;
        pNodeIllustration.m_Panel.m_iTag = iIndex;

        // GetReward later finds this entry's row through m_iIndex.
        pNode.m_iIndex = iIndex;
        pNodeIllustration.m_LabelName.SetCaption(pNode.m_szName);
        // The row icon shows the status. A none entry clears the background on the row's own
        // copied style, so it shows no icon.
        if (pNode.m_iStatus == (int)status.finish)
            pNodeIllustration.m_Icon.SetIcon("Assets/Resources/Interface/Texture/add044.tga");
        else if (pNode.m_iStatus == (int)status.had)
            pNodeIllustration.m_Icon.SetIcon("Assets/Resources/Interface/Texture/add026.tga");
        else if (pNode.m_iStatus == (int)status.none)
            pNodeIllustration.m_Icon.m_GUIStyle.normal.background = null;

        m_ScrollPanel.m_ChildList.Add(pNodeIllustration.m_Panel);
    }

    /// <summary>
    /// 左侧插画按钮点击回调
    /// </summary>
    public virtual void OnIllustration(cGUIBase obj)
    {
        // The row tag equals the entry's index in m_DataList, so it becomes the current selection
        // directly.
        m_iIdex = (int)obj.m_iTag;
        UpdateScroll(m_iIdex);
    }

    /// <summary>
    /// 右侧插画武将及符号按钮点击回调
    /// </summary>
    public virtual void OnSelect(cGUIBase obj)
    {
        // obj.m_iTag is the slot number given in OnNewComponent.
        SetHeroSelect(obj.m_iTag);
    }

    /// <summary>
    /// 领取按钮点击回调
    /// </summary>
    public virtual void OnGetBtn(cGUIBase obj)
    {
        // The button is enabled only for the had state in SetScrollIndex, so a request is sent
        // only for a claimable entry.
        cDataNode tempNode = m_DataList[m_iIdex] as cDataNode;
        if (tempNode == null)
            return;
        //请求存储领取的插画数据
        string cmd = string.Format("hero 16 {0}", tempNode.m_iId);
        // The outcome is not applied here; GetReward processes the server reply.
        TcpSocket.MudServerMgr.SInput.SendData(cmd);
    }

    /// <summary>
    /// Server reply to a claim, with the entry id as item 0. It shows what was granted, marks the
    /// entry finished, then refreshes the right panel.
    /// </summary>
    public virtual void GetReward(MudDataMixedArray mixArray)
    {
        int id = mixArray.GetItem_INT(0);
        string szRType = main.g_StringTable.GetString(id.ToString(), "reward_type");
        if (szRType != "Null")
        {
            string szRid = main.g_StringTable.GetString(id.ToString(), "reward_id");

            if (szRid != "Null")
            {
                // A general reward is shown as a new level-1 hero in the card form. Any other
                // reward type is looked up among the items the player holds in the back equipment
                // list.
                if (int.Parse(szRType) == (int)em_GoodsType.eCard_General)
                {
                    //显示奖励的武将信息
                    cGUIForm pForm = main.g_DesktopGame.GetForm(typeof(cFormHeroCardGet));
                    if (pForm != null)
                    {
                        cHero pHero = new cHero();
                        pHero.m_iID = int.Parse(szRid);
                        pHero.m_iLevel = 1;           // 全部同意只给1级武将
                        pHero.UpdateAbility();      // 是武将就先增加属性

                        (pForm as cFormHeroCardGet).GetHero(pHero, true);
                    }
                }
                else if (main.g_PlayerProp != null)
                {
                    cEquipItem imPItem = null;
                    // Only the first held item whose item id equals the reward id is shown.
                    // Nothing is shown if none matches.
                    int count = main.g_PlayerProp.m_BackEquipList.Count;
                    int i;
                    for (i = 0; i < count; i++)
                    {
                        imPItem = main.g_PlayerProp.m_BackEquipList[i] as cEquipItem;
                        if (imPItem != null && imPItem.m_iItemID == int.Parse(szRid))
                        {
                            cFormEquipInfo pEquipInfo = main.g_DesktopGame.GetForm(typeof(cFormEquipInfo)) as cFormEquipInfo;
                            pEquipInfo.ShowInfo(imPItem, (int)eEquipPlace.BACK);
                            break;
                        }
                    }
                }
            }
        }

        //更改已完成状态
        foreach (cDataNode iter in m_DataList)
        {
            // Ids are unique within m_DataList, so the loop stops at the first match.
            if (iter.m_iId == id)
            {
                iter.m_iStatus = (int)status.finish;
                // m_iIndex maps the entry to its row, and child 1 of a row is the status icon.
                cGUIPanel pan = m_ScrollPanel.m_ChildList[iter.m_iIndex] as cGUIPanel;
                if (pan != null)
                {
                    cGUIPanel icon = pan.m_ChildList[1] as cGUIPanel;
                    if (icon != null)
                        icon.SetIcon("Assets/Resources/Interface/Texture/add044.tga");
                }
                break;
            }
        }

        //卡片右侧的文字提示与左侧的卡片状态不同步，所以另外更新右侧文字
        UpdateScroll(m_iIdex);
    }

    /// <summary>
    /// 右侧Icon点击回调
    /// </summary>
    public virtual void OnReward(cGUIBase obj)
    {
        // Shows a preview of the current entry's reward, either a level-1 hero or a new equipment
        // item built from the reward id.
        cDataNode tempNode = m_DataList[m_iIdex] as cDataNode;

        if (tempNode == null)
            return;
        if (tempNode.m_iRewardType == (int)em_GoodsType.eCard_General)
        {
            cFormHeroInfo pForm = (cFormHeroInfo)main.g_DesktopGame.GetForm(typeof(cFormHeroInfo));
            if (pForm != null)
            {
                cHero pHero = new cHero();
                pHero.m_iID = tempNode.m_iRewrdID;
                pHero.m_iLevel = 1;          // 全部统一只给1级武将
                pHero.UpdateAbility();     // 是武将就先增加属性

                //判断武将兵种类型，配置情况
                string sz = main.g_StringTable.GetString(pHero.m_iID.ToString(), "hero_class");
                // The hero's class row gives up to two army kinds. Each known role maps to a fixed
                // soldier id in m_iArmyType[0] and [1]; unmatched values leave the slot unchanged.
                int iIndex0 = main.g_StringTable.GetInt(sz, "class_army1");
                switch (iIndex0)
                {
                    case (int)eRoleType.eRoleTypeArcher:
                        //弓箭兵
                        pHero.m_iArmyType[0] = 10301101;
                        break;
                    case (int)eRoleType.eRoleTypeFootSoldier:
                        //步兵
                        pHero.m_iArmyType[0] = 10302101;
                        break;
                    case (int)eRoleType.eRoleTypeGun:
                        //枪兵
                        pHero.m_iArmyType[0] = 10303101;
                        break;
                    case (int)eRoleType.eRoleTypeHalberdier:
                        //戟兵
                        pHero.m_iArmyType[0] = 10304101;
                        break;
                    case (int)eRoleType.eRoleTypeKnight:
                        //骑兵
                        pHero.m_iArmyType[0] = 10305101;
                        break;
                }
                // The same mapping is applied for the second army slot.
                int iIndex1 = main.g_StringTable.GetInt(sz, "class_army2");
                switch (iIndex1)
                {
                    case (int)eRoleType.eRoleTypeArcher:
                        //弓箭兵
                        pHero.m_iArmyType[1] = 10301101;
                        break;
                    case (int)eRoleType.eRoleTypeFootSoldier:
                        //步兵
                        pHero.m_iArmyType[1] = 10302101;
                        break;
                    case (int)eRoleType.eRoleTypeGun:
                        //枪兵
                        pHero.m_iArmyType[1] = 10303101;
                        break;
                    case (int)eRoleType.eRoleTypeHalberdier:
                        //戟兵
                        pHero.m_iArmyType[1] = 10304101;
                        break;
                    case (int)eRoleType.eRoleTypeKnight:
                        //骑兵
                        pHero.m_iArmyType[1] = 10305101;
                        break;
                }

                (pForm as cFormHeroInfo).SetHero(pHero);
                pForm.ShowToFront();
            }
        }
        else if (tempNode.m_iRewardType == (int)em_GoodsType.eEquip)
        {
            // Equipment is shown from a newly built item for the reward id, not from the player's
            // inventory, unlike in GetReward.
            cFormEquipInfo pEquipInfo = main.g_DesktopGame.GetForm(typeof(cFormEquipInfo)) as cFormEquipInfo;
            cEquipItem equipItem = new cEquipItem(tempNode.m_iRewrdID);
            pEquipInfo.ShowInfo(equipItem, (int)eEquipPlace.LIST);
        }
    }

    /// <summary>
    /// 根据索引选中左侧滚动条目，改变文字颜色
    /// </summary>
    public virtual void UpdateScroll(int iIdex)
    {
        // Marks the row at iIdex as selected with its own button image and label colour, resets
        // all other rows, then fills the right panel for that entry.
        var Count = m_ScrollPanel.m_ChildList.length;
        for (var j = 0; j < Count; j++)
        {

            cGUIPanel pan = m_ScrollPanel.m_ChildList[j] as cGUIPanel;
            cGUILabel lab = pan.m_ChildList[0] as cGUILabel;
            if (pan != null)
            {
                // Row j and entry j are the same entry because RebuildInterface builds rows in
                // list order.
                if (iIdex == j)
                {
                    pan.SetIcon("Assets/Resources/Interface/Texture/Btn002.tga");

                    if (lab != null)
                        lab.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
                }
                else
                {
                    pan.SetIcon("Assets/Resources/Interface/Texture/Btn001.tga");

                    if (lab != null)
                        lab.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
                }
            }
        }
        //滚动条变化，需要退选
        SetScrollIndex(iIdex);
    }

    /// <summary>
    /// 根据滚动条目下标设置内容
    /// </summary>
    public virtual void SetScrollIndex(int iIndex)
    {
        // iIndex must be a valid index in m_DataList. Empty names or descriptions leave the
        // previous text on screen.
        cDataNode tempNode = m_DataList[iIndex] as cDataNode;

        if (tempNode == null)
            return;
        //设置插画内容
        if (!string.IsNullOrEmpty(tempNode.m_szName))
            m_LblName.SetCaption(tempNode.m_szName);

        string Sz;
        // The description is prefixed with a colour tag and parsed into the layout, which is
        // cleared first so text does not pile up.
        if (!string.IsNullOrEmpty(tempNode.m_szContent))
        {
            Sz = string.Empty;
            Sz = string.Format("<color:90701001>{0}", tempNode.m_szContent);
            m_LayoutDescription.ClearAll();
            m_LayoutDescription.ParseMsg(Sz);
        }

        //设置奖励的类型
        string name = string.Empty;
        string icon = string.Empty;
        // Reward label and icon come from hero columns for a general reward and from equipment
        // columns for an equipment reward. For any other type the icon path stays empty and the
        // label keeps its earlier text.
        if (tempNode.m_iRewardType == (int)em_GoodsType.eCard_General)
        {
            name = main.g_StringTable.GetString(tempNode.m_iRewrdID.ToString(), "hero_name");
            if (!string.IsNullOrEmpty(name))
            {
                m_LblReward.SetCaption(name);
                string sztype = main.g_StringTable.GetString((tempNode.m_iRewrdID.ToString()), "hero_type");
                if (sztype != "Null")
                {
                    int itype = int.Parse(sztype);
                    // Hero quality picks the label colour. Unknown qualities fall back to the
                    // default colour, and a "Null" quality leaves the colour unchanged.
                    if (itype == (int)eHERO_QUALITY.eHeroQuality_General)
                        m_LblReward.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
                    else if (itype == (int)eHERO_QUALITY.eHeroQuality_Excellent)
                        m_LblReward.SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
                    else if (itype == (int)eHERO_QUALITY.eHeroQuality_VeryFine)
                        m_LblReward.SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
                    else if (itype == (int)eHERO_QUALITY.eHeroQuality_Orange)
                        m_LblReward.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
                    else
                        m_LblReward.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
                }
            }

            //设置奖励的icon
            icon = "Assets/Resources/Interface/Texture/" + main.g_StringTable.GetString(tempNode.m_iRewrdID.ToString(), "icon");

        }
        else if (tempNode.m_iRewardType == (int)em_GoodsType.eEquip)
        {
            name = main.g_StringTable.GetString(tempNode.m_iRewrdID.ToString(), "equip_name");
            if (!string.IsNullOrEmpty(name))
            {
                m_LblReward.SetCaption(name);
                cEquipItem tempEquip = new cEquipItem(tempNode.m_iRewrdID);
                m_LblReward.SetTextColor(cGUIDesktop.g_GUIColor[tempEquip.GetQualityColor()]);
            }

            icon = "Assets/Resources/Interface/Texture/" + main.g_StringTable.GetString(tempNode.m_iRewrdID.ToString(), "icon_num");
        }

        //设置右侧装备icon
        m_PanelGetIcon.SetIcon(icon);

        //设置领取按钮的状态
        if (tempNode.m_iStatus == (int)status.finish)
        {
            // A claimed entry disables the button and shows a claimed caption.
            m_BtnGet.m_bEnabled = false;
            m_BtnGet.SetCaption(main.g_StringTable.GetMessage("UIOfficalRank_0011"));
            m_BtnGet.SetIcon("Assets/Resources/Interface/Texture/btn084.tga");
        }
        else if (tempNode.m_iStatus == (int)status.had)
        {
            // Only the had state enables the claim button.
            m_BtnGet.m_bEnabled = true;
            m_BtnGet.SetCaption(main.g_StringTable.GetMessage("HeroHandbook_0004"));
            m_BtnGet.SetIcon("Assets/Resources/Interface/Texture/btn059.tga");
        }
        else if (tempNode.m_iStatus == (int)status.none)
        {
            m_BtnGet.m_bEnabled = false;
            m_BtnGet.SetCaption(main.g_StringTable.GetMessage("HeroHandbook_0003"));
            m_BtnGet.SetIcon("Assets/Resources/Interface/Texture/btn059.tga");
        }

        //根据索引，设置亮灰的图标
        bool fl = true;
        int j = 0;
        for (j = 0; j < 9; j++)
        {
            string szIcon = string.Empty;//武将icon
            string str1 = string.Empty;
            // Default slots are hidden. Slots whose table icon is empty are left as the previous
            // selection drew them.
            if (tempNode.m_iType[j] == (int)eIllustrationType.eIllustrationType_Default)
            {
                m_PanelIcon[j].Hide();
            }
            else if (tempNode.m_iType[j] == (int)eIllustrationType.eIllustrationType_General)
            {
                // A general slot is drawn normally when the hero is found by GetHero or
                // GetIdleHero, and greyed otherwise.
                str1 = main.g_StringTable.GetString((tempNode.m_iItemID[j].ToString()), "icon");

                if (!string.IsNullOrEmpty(str1))
                {
                    szIcon = string.Format("Assets/Resources/Interface/Texture/{0}", str1);

                    //设置icon
                    if (!string.IsNullOrEmpty(szIcon))
                    {
                        bool flag = false;
                        // 武将在不在背包和兵营中
                        if (main.g_PlayerProp.GetHero(tempNode.m_iItemID[j]) != null)
                            flag = true;
                        else if (main.g_PlayerProp.GetIdleHero(tempNode.m_iItemID[j]) != null)
                            flag = true;

                        if (flag)
                            m_PanelIcon[j].m_bGray = false;
                        else
                            m_PanelIcon[j].m_bGray = true;

                        m_PanelIcon[j].SetIcon(szIcon);
                        m_PanelIcon[j].Show();
                    }
                }
            }
            else if (tempNode.m_iType[j] == (int)eIllustrationType.eIllustrationType_Symbol)
            {
                // A symbol slot is drawn normally only when its id appears in m_SymbolList.
                str1 = main.g_StringTable.GetString((tempNode.m_iItemID[j].ToString()), "symbol_icon");

                if (!string.IsNullOrEmpty(str1))
                {
                    szIcon = string.Format("Assets/Resources/Interface/Texture/{0}", str1);

                    //设置icon
                    if (!string.IsNullOrEmpty(szIcon))
                    {
                        bool flag = false;

                        foreach (cSymbol iter in m_SymbolList)
                        {
                            // 符号在不在自己的背包中
                            if (tempNode.m_iItemID[j].ToString() == iter.m_szID)
                            {
                                flag = true;
                                break;
                            }
                        }

                        // fl is always true, so this is the same as testing flag: owned shows
                        // normally, missing shows grey.
                        if (flag == fl)
                            m_PanelIcon[j].m_bGray = false;
                        else
                            m_PanelIcon[j].m_bGray = true;

                        m_PanelIcon[j].SetIcon(szIcon);
                        m_PanelIcon[j].Show();
                    }
                }
            }
        }
        //将武将举居中选中框进行默认选中第一个
        SetFirstHero();
    }

    /// <summary>
    /// Moves the focus to the first slot of the current entry that is not default. If all nine are
    /// default, the previous focus and hero text stay.
    /// </summary>
    public virtual void SetFirstHero()
    {
        cDataNode tempNode = m_DataList[m_iIdex] as cDataNode;
        if (tempNode == null)
            return;
        int i = 0;
        for (i = 0; i < 9; i++)
        {
            // Slots are scanned from 0 upward, so slot 0 wins whenever it holds a requirement.
            if (tempNode.m_iType[i] != (int)eIllustrationType.eIllustrationType_Default)
            {
                SetHeroSelect(i);
                break;
            }
        }
    }

    //设置右侧具体武将或支援事件的选中效果
    public virtual void SetHeroSelect(int iIndex)
    {
        // Shows the name and how-to-get text for slot iIndex of the current entry. A default slot
        // produces an empty title and an empty layout.
        cDataNode tempNode = m_DataList[m_iIdex] as cDataNode;
        string szTitle = string.Empty;
        string szContent = string.Empty;
        // Hero quality sets the title colour; a quality outside the four listed keeps the previous
        // colour.
        if (tempNode.m_iType[iIndex] == (int)eIllustrationType.eIllustrationType_General)
        {
            szTitle = main.g_StringTable.GetString((tempNode.m_iItemID[iIndex].ToString()), "hero_name");
            szContent = main.g_StringTable.GetString((tempNode.m_iItemID[iIndex].ToString()), "hero_get");

            string sztype = main.g_StringTable.GetString((tempNode.m_iItemID[iIndex].ToString()), "hero_type");
            if (sztype != "Null")
            {
                int itype = int.Parse(sztype);
                if (itype == (int)eHERO_QUALITY.eHeroQuality_General)
                    m_LblHero.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
                else if (itype == (int)eHERO_QUALITY.eHeroQuality_Excellent)
                    m_LblHero.SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
                else if (itype == (int)eHERO_QUALITY.eHeroQuality_VeryFine)
                    m_LblHero.SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
                else if (itype == (int)eHERO_QUALITY.eHeroQuality_Orange)
                    m_LblHero.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
            }
        }
        else if (tempNode.m_iType[iIndex] == (int)eIllustrationType.eIllustrationType_Symbol)
        {
            m_LblHero.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
            // The symbol name column is read as "sumbol_name", the same key used by AddSymbol and
            // ServerData.
            szTitle = main.g_StringTable.GetString((tempNode.m_iItemID[iIndex].ToString()), "sumbol_name");
            szContent = main.g_StringTable.GetString((tempNode.m_iItemID[iIndex].ToString()), "symbol_get");
        }

        // The layout is cleared before parsing so the new text replaces the old.
        m_LblHero.SetCaption(szTitle);
        m_LayoutHero.ClearAll();
        m_LayoutHero.ParseMsg(szContent);

        //设置选中框进行定位
        m_PanelFocus.m_Rect = m_PanelIcon[iIndex].m_Rect;
    }

    /// <summary>
    /// Appends one newly gained symbol id to m_SymbolList without checking for an existing entry.
    /// The change shows up when CheckIllustration next runs.
    /// </summary>
    public virtual void AddSymbol(MudDataMixedArray mixArray)
    {
        int ID = mixArray.GetItem_INT(0);
        cSymbol tempNode = new cSymbol();
        tempNode.m_szID = ID.ToString();

        string sname = main.g_StringTable.GetString((tempNode.m_szID), "sumbol_name");
        if (sname != "Null")
            tempNode.m_szName = sname;

        string sicon = main.g_StringTable.GetString((tempNode.m_szID), "symbol_icon");
        if (sicon != "Null")
            tempNode.m_szIcon = sicon;

        // The list is only extended here; ServerData is the place that replaces it.
        m_SymbolList.Add(tempNode);
    }

    /// <summary>
    /// Item 0 is the full list of owned symbol ids, which replaces m_SymbolList. Item 1 lists
    /// claimed entry ids, and each is marked finished in m_DataList.
    /// </summary>
    public virtual void ServerData(MudDataMixedArray mixArray)
    {
        //清空碎片
        m_SymbolList = new UnityScript.Lang.Array();
        // Names and icons left as "Null" by the table stay empty strings.
        MudDataMixedArray mixSymbolID = mixArray.GetItem_MIXEDARRAY(0);
        int count = mixSymbolID.GetCount();
        int i;
        for (i = 0; i < count; i++)
        {
            int ID = mixSymbolID.GetItem_INT(i);
            cSymbol tempNode = new cSymbol();
            tempNode.m_szID = ID.ToString();

            string sname = main.g_StringTable.GetString((tempNode.m_szID), "sumbol_name");
            if (sname != "Null")
                tempNode.m_szName = sname;

            string sicon = main.g_StringTable.GetString((tempNode.m_szID), "symbol_icon");
            if (sicon != "Null")
                tempNode.m_szIcon = sicon;

            m_SymbolList.Add(tempNode);
        }

        // Ids not found in m_DataList are ignored, so this must run after Initailize has built the
        // list for the claims to stick.
        MudDataMixedArray mixRewardID = mixArray.GetItem_MIXEDARRAY(1);
        int iRewardIDCount = mixRewardID.GetCount();
        for (int j = 0; j < iRewardIDCount; j++)
        {
            foreach (cDataNode iter in m_DataList)
            {
                if (iter.m_iId == mixRewardID.GetItem_INT(j))
                {
                    iter.m_iStatus = (int)status.finish;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 图鉴的插画状态-现有可领取-不可领取（默认值）-领取
    /// </summary>
    public virtual void CheckIllustration()
    {
        // Recomputes every unclaimed entry. iCount counts the general and symbol slots, and iHave
        // counts those the player owns. Finished entries are left alone.
        foreach (cDataNode node in m_DataList)
        {
            if (node.m_iStatus != (int)status.finish)
            {
                int iCount = 0;
                int iHave = 0;
                int j = 0;
                // A general slot counts as owned when the hero is held or idle. A symbol slot
                // counts as owned when its id appears in m_SymbolList.
                for (j = 0; j < 9; j++)
                {
                    if (node.m_iType[j] == (int)eIllustrationType.eIllustrationType_General)
                    {
                        iCount++;
                        // 武将在不在背包和兵营中
                        if (main.g_PlayerProp.GetHero(node.m_iItemID[j]) != null)
                            iHave++;
                        else if (main.g_PlayerProp.GetIdleHero(node.m_iItemID[j]) != null)
                            iHave++;
                    }
                    else if (node.m_iType[j] == (int)eIllustrationType.eIllustrationType_Symbol)
                    {
                        iCount++;
                        foreach (cSymbol iter in m_SymbolList)
                        {
                            // 符号在不在自己的背包中
                            if (node.m_iItemID[j].ToString() == iter.m_szID)
                            {
                                iHave++;
                                break;
                            }
                        }
                    }
                }

                // One missing item keeps the entry at none. For example, with 3 required and 2
                // owned, 3 > 2 gives none. An entry with no required slots has 0 > 0 false and so
                // becomes had.
                if (iCount > iHave)
                {
                    node.m_iStatus = (int)status.none;
                }
                else
                {
                    node.m_iStatus = (int)status.had;
                }
            }
        }

    }
}
