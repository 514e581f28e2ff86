/*
 * Builds a collect tab that lists formulas read from the string table, shows the selected
 * formula's nine material slots and six product slots, and animates a collect result. Initial
 * loads cFormulaData records into m_DataList, RebuildInterface clones the Sample row once per
 * record, and UpdateScroll fills the detail controls for the formula at m_iIdex. Server data
 * reaches SetMateril and SetMaterilOne, which pass owned amounts to SetAmount; SetAmount marks
 * reached materials and completion, then refreshes the row icon and the detail view. OnGetBtn
 * sends a collect command; SetResult places the material panels on a circle, OnUpdate pulls them
 * to the centre, and FadeInAndFadeOutEnd puts them back. OnNewComponent must bind the controls
 * before OnReady and OnShow use them.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;


[Serializable]
public class cFormCommonTabCollect : cFormCommonTab
{
 /// <summary>
 /// One product slot of a formula. An m_szID of "0" marks the slot as empty in Initial and
 /// UpdateScroll, and m_iType 3 selects item columns rather than equipment columns for icons and
 /// for OnSelect.
 /// </summary>
 [Serializable]
 public class cCompositeData
 {
     public string m_szID;
     public string m_szIcon;
     public int m_iType;

     public cCompositeData()
     {
         m_szID = string.Empty;
         m_szIcon = string.Empty;
     }
 }

 /// <summary>
 /// One owned-amount pair taken from server data; SetMateril and SetMaterilOne keep these in
 /// m_pMaterilAmountList.
 /// </summary>
 [Serializable]
 public class cNowMaterilData
 {
     public int m_iID;
     public int m_iAmount;
     public cNowMaterilData() { }
 }

 /// <summary>
 /// One material slot. An m_iID of 0 marks the slot as unused; SetAmount sets m_bReached when
 /// m_iAmount is at least m_iNeedAmount.
 /// </summary>
 [Serializable]
 public class cMaterilData
 {
     public int m_iID;
     public string m_szName;
     public string m_szDescribe;
     public int m_iAmount;
     public int m_iNeedAmount;
     public bool m_bReached;
     public string m_szIcon;
     public cMaterilData()
     {
         m_szName = string.Empty;
         m_szDescribe = string.Empty;
         m_szIcon = string.Empty;
     }
 }

 /// <summary>
 /// One formula with nine material slots and six product slots; these sizes match the fixed loops
 /// in Initial, UpdateScroll and SetAmount.
 /// </summary>
 [Serializable]
 public class cFormulaData
 {
     public int m_iId;
     public string m_szName;
     public cFormCommonTabCollect.cMaterilData[] m_pMaterilList;
     public cFormCommonTabCollect.cCompositeData[] m_pCompositeList;
     public bool m_bCompelet;
     public int m_iIndex;
     bool cm;

     /// <summary>
     /// Each slot is filled with a new object so that Initial can write into the fields without
     /// null checks.
     /// </summary>
     public cFormulaData()
     {
         if (!cm)
         {
             m_szName = string.Empty;
             m_pMaterilList = new cMaterilData[9];
             m_pCompositeList = new cCompositeData[6];
             cm = true;
         }
         for (int i = 0; i < 9; i++)
             m_pMaterilList[i] = new cMaterilData();
         for (int i = 0; i < 6; i++)
             m_pCompositeList[i] = new cCompositeData();
     }

     public cFormulaData(cFormulaData obj)
     {
         if (!cm)
         {
             m_szName = string.Empty;
             m_pMaterilList = new cMaterilData[9];
             m_pCompositeList = new cCompositeData[6];
             cm = true;
         }
         CopyFrom(obj);
     }

     /// <summary>
     /// Copies the slot references rather than cloning them, so the copy and node share the same
     /// material and product objects; node's arrays need at least nine and six entries.
     /// </summary>
     public virtual void CopyFrom(cFormulaData node)
     {
         m_iId = node.m_iId;
         m_szName = node.m_szName;
         m_bCompelet = node.m_bCompelet;
         m_iIndex = node.m_iIndex;
         for (int i = 0; i < 9; i++)
             m_pMaterilList[i] = node.m_pMaterilList[i];
         for (int i = 0; i < 6; i++)
             m_pCompositeList[i] = node.m_pCompositeList[i];
     }
 }

 /// <summary>
 /// The three controls of one scroll-list row. Sample holds the row bound from the layout, and each
 /// list row is built from it through the copy constructor.
 /// </summary>
 [Serializable]
 public class NodeFormula
 {
     public cGUIPanel m_Panel;
     public cGUILabel m_LabelName;
     public cGUIPanel m_Icon;
     public NodeFormula() { }

     public NodeFormula(NodeFormula obj)
     {
         CopyFrom(obj);
     }

     /// <summary>
     /// Builds new controls and clones each GUIStyle, so clearing one row's icon background later
     /// leaves Sample and the other rows unchanged. The label is added first, which UpdateScroll
     /// relies on when it reads ChildList[0]; the click handler is shared with Sample.
     /// </summary>
     public virtual void CopyFrom(NodeFormula obj)
     {
         m_Panel = new cGUIPanel() as cGUIPanel;
         m_Panel.m_Rect = obj.m_Panel.m_Rect;
         m_Panel.m_GUIStyle = new GUIStyle(obj.m_Panel.m_GUIStyle);
         m_Panel.m_OnMouseClick = obj.m_Panel.m_OnMouseClick;
         UnityScript.Lang.Array AttachList = new UnityScript.Lang.Array();
         m_LabelName = new cGUILabel() as cGUILabel;
         m_LabelName.m_Rect = obj.m_LabelName.m_Rect;
         m_LabelName.m_GUIStyle = new GUIStyle(obj.m_LabelName.m_GUIStyle);
         if (main.__define_eng__)
             m_LabelName.m_GUIStyle.wordWrap = true;
         m_LabelName.SetIgnoreMouse(true);
         AttachList.Add(m_LabelName);
         m_Icon = new cGUIPanel() as cGUIPanel;
         m_Icon.m_Rect = obj.m_Icon.m_Rect;
         m_Icon.m_GUIStyle = new GUIStyle(obj.m_Icon.m_GUIStyle);
         m_Icon.SetIgnoreMouse(true);
         AttachList.Add(m_Icon);
         m_Panel.m_ChildList = AttachList;
     }
 }

 [Serializable]
 public enum status
 {
     None,
     Shrink,
     had
 }

 /// <summary>
 /// Indexed by each control's m_iTag in OnNewComponent; material slot i always uses
 /// m_PnlMateril[i], m_PnlMask[i] and m_LblAmount[i].
 /// </summary>
 public cGUIPanel[] m_PnlMateril;
 public cGUIPanel[] m_PnlMask;
 public cGUILabel[] m_LblAmount;
 public cGUIPanel[] m_PnlComposite;
 public cGUILabel m_LblMaterilTitle;
 public cGUILabel m_LblMaterilName;
 public cGUILayout m_LayoutDescribe;
 public cGUILabel m_LblCompositeText;
 public cGUIButton m_BtnGet;
 public cGUIPanel m_Mask;
 public cGUIPanel m_EffectlIcon;
 public cGUIPanel m_ShowIcon;
 public cGUIPanel m_PanelFocus;
 public cGUIScrollPanel m_ScrollPanel;
 public NodeFormula Sample;
 /// <summary>
 /// Gap in pixels above the first row and between rows, used by AddDataListNode.
 /// </summary>
 public int SampleStepY = 6;
 /// <summary>
 /// Last formula id that Initial scans; OnReady sets it to the base id plus the table's
 /// CollectMaterialNum value.
 /// </summary>
 public int m_iMax;

 /// <summary>
 /// Formulas in table order. A record's list position equals its row's m_iTag and its m_iIndex,
 /// because RebuildInterface adds the rows in the same order.
 /// </summary>
 public UnityScript.Lang.Array m_DataList;
 /// <summary>
 /// Last known owned amount for each item id, replaced as a whole by SetMateril and updated one
 /// entry at a time by SetMaterilOne.
 /// </summary>
 public UnityScript.Lang.Array m_pMaterilAmountList;

 /// <summary>
 /// Home positions of the nine material panels, saved in OnShow and restored in FadeInAndFadeOutEnd
 /// after the animation has moved them.
 /// </summary>
 public Vector2[] m_iPnlXY;
 /// <summary>
 /// Visible material panels of the selected formula, rebuilt by UpdateScroll; these are the panels
 /// SetResult and OnUpdate animate.
 /// </summary>
 public UnityScript.Lang.Array m_PnlList;

 /// <summary>
 /// Result message built in SetResult and passed on by ShowVIM.
 /// </summary>
 public string m_szVim;
 /// <summary>
 /// Index of the selected formula in m_DataList; it is kept between shows.
 /// </summary>
 public int m_iIdex;
 public int m_iMaterilIdex;

 /// <summary>
 /// Centre of the animation, taken from material slot 4, the middle of the nine.
 /// </summary>
 public float m_fCenterX;
 public float m_fCenterY;
 /// <summary>
 /// Circle radius and the distance moved per tick. A quarter of the radius brings a panel from the
 /// circle to the centre in four 0.1 s ticks; at a scale rate of 1 that is 180 and 45.
 /// </summary>
 public float m_fDis;
 public float m_fDisStep;
 /// <summary>
 /// 1 while the collect animation runs in OnUpdate, otherwise 0.
 /// </summary>
 public int m_iUpdateStep = 0;
 public float m_fUpdateTime;
 /// <summary>
 /// True from SetResult until FadeInAndFadeOutEnd has finished.
 /// </summary>
 public bool m_bAction;

 public cFormCommonTabCollect()
 {
     m_PnlMateril = new cGUIPanel[9];
     m_PnlMask = new cGUIPanel[9];
     m_LblAmount = new cGUILabel[9];
     m_PnlComposite = new cGUIPanel[9];
     Sample = new NodeFormula();

     m_DataList = new UnityScript.Lang.Array();
     m_pMaterilAmountList = new UnityScript.Lang.Array();
     m_PnlList = new UnityScript.Lang.Array();

     m_szVim = string.Empty;
     m_iPnlXY = new Vector2[9];
 }

 /// <summary>
 /// Binds each layout control by its m_ID. Tagged controls are stored by m_iTag, so Materil, Mask
 /// and Amount tags must lie in 0 to 8 and Get tags in 0 to 5 to match the loops. Pnl, have and
 /// nameL become the Sample template rather than live rows.
 /// </summary>
 public override void OnNewComponent(cGUIBase obj)
 {
     switch (obj.m_ID)
     {
         case "ScrollPnl":
             m_ScrollPanel = obj as cGUIScrollPanel;
             break;
         case "Pnl":
             Sample.m_Panel = obj as cGUIPanel;
             // Every cloned row inherits this handler and identifies its formula by its m_iTag.
             Sample.m_Panel.m_OnMouseClick = OnFormula;
             break;
         case "have":
             Sample.m_Icon = obj as cGUIPanel;
             Sample.m_Icon.SetIgnoreMouse(true);
             break;
         case "nameL":
             Sample.m_LabelName = obj as cGUILabel;
             Sample.m_LabelName.SetIgnoreMouse(true);
             break;

         case "Materil":
             m_PnlMateril[obj.m_iTag] = obj as cGUIPanel;
             m_PnlMateril[obj.m_iTag].m_OnMouseClick = OnMateril;
             break;
         case "Mask":
             m_PnlMask[obj.m_iTag] = obj as cGUIPanel;
             m_PnlMask[obj.m_iTag].SetIgnoreMouse(true);
             break;
         case "Amount":
             m_LblAmount[obj.m_iTag] = obj as cGUILabel;
             m_LblAmount[obj.m_iTag].SetIgnoreMouse(true);
             break;
         case "Focus":
             m_PanelFocus = obj as cGUIPanel;
             m_PanelFocus.SetIgnoreMouse(true);
             break;
         case "Get":
             m_PnlComposite[obj.m_iTag] = obj as cGUIPanel;
             m_PnlComposite[obj.m_iTag].m_OnMouseClick = OnSelect;
             break;
         case "MaterilTitle":
             m_LblMaterilTitle = obj as cGUILabel;
             m_LblMaterilTitle.SetShadowMode(cGUIText.eShadowMode.eSRM_None);
             m_LblMaterilTitle.SetIgnoreMouse(true);
             break;
         case "MaterilName":
             m_LblMaterilName = obj as cGUILabel;
             m_LblMaterilName.SetIgnoreMouse(true);
             break;
         case "describe":
             m_LayoutDescribe = obj as cGUILayout;
             m_LayoutDescribe.SetIgnoreMouse(true);
             break;
         case "GetText":
             m_LblCompositeText = obj as cGUILabel;
             m_LblCompositeText.SetIgnoreMouse(true);
             break;
         case "GetBtn":
             m_BtnGet = obj as cGUIButton;
             m_BtnGet.m_OnMouseClick = OnGetBtn;
             break;
         case "EffectIcon":
             m_EffectlIcon = obj as cGUIPanel;
             break;
         case "Show":
             m_ShowIcon = obj as cGUIPanel;
             break;
         case "mask2":
             m_Mask = obj as cGUIPanel;
             break;
     }
 }

 /// <summary>
 /// Captions, m_iMax and the data load come first. The effect icon is then set to play once at 0.1
 /// s per frame and stays hidden until OnUpdate finishes the animation; the mask stays hidden until
 /// OnGetBtn.
 /// </summary>
 public override void OnReady()
 {
     OnLanguage();
     // If CollectMaterialNum is 5, Initial scans ids 16701001 through 16701005.
     m_iMax = 16701000 + main.g_StringTable.GetInt("CollectMaterialNum", "value");
     Initial();
     m_EffectlIcon.AddIconList(90818000, 8);
     m_EffectlIcon.m_eAnimeMode = cGUIPanel.eAnimMode.once;
     m_EffectlIcon.Hide();
     m_EffectlIcon.m_fDeltaTime = 0.1f;
     m_EffectlIcon.SetIgnoreMouse(true);
     m_Mask.Hide();
 }

 public override void OnLanguage()
 {
     m_LblMaterilTitle.SetCaption(main.g_StringTable.GetMessage("UICollectMateral_0001"));
     m_LblCompositeText.SetCaption(main.g_StringTable.GetMessage("UICollectMateral_0004"));
     m_BtnGet.SetCaption(main.g_StringTable.GetMessage("UICollectMateral_0005"));
 }

 /// <summary>
 /// Rebuilds m_DataList from the string table and skips any id whose collect_name is "Null", so
 /// skipped ids leave no gap in the list. Material slots read the columns material1 to material9
 /// and need1 to need9; product slots read product1 to product6 and type1 to type6.
 /// </summary>
 public virtual void Initial()
 {
     m_DataList = new UnityScript.Lang.Array();
     for (int i = 16701001; i <= m_iMax; i++)
     {
         string szName = main.g_StringTable.GetString(i.ToString(), "collect_name");
         if (szName == "Null")
         {
             continue;
         }
         cFormulaData pFormulaData = new cFormulaData();
         pFormulaData.m_iId = i;
         pFormulaData.m_szName = szName;
         // b is the 1-based column suffix, so slot a = 0 reads "material1" and "need1".
         int b = 0;
         for (int a = 0; a < 9; a++)
         {
             b = a + 1;
             pFormulaData.m_pMaterilList[a].m_iID = main.g_StringTable.GetInt(i.ToString(), "material" + b.ToString());
             // An id of 0 means the slot is unused; its fields are cleared so that UpdateScroll
             // hides the slot and SetAmount skips it.
             if (pFormulaData.m_pMaterilList[a].m_iID == 0)
             {
                 pFormulaData.m_pMaterilList[a].m_iNeedAmount = 0;
                 pFormulaData.m_pMaterilList[a].m_szName = string.Empty;
                 pFormulaData.m_pMaterilList[a].m_szDescribe = string.Empty;
                 pFormulaData.m_pMaterilList[a].m_szIcon = string.Empty;
             }
             else
             {
                 // Name, description and icon come from the material item's own row, looked up by
                 // its id.
                 pFormulaData.m_pMaterilList[a].m_iNeedAmount = main.g_StringTable.GetInt(i.ToString(), "need" + b.ToString());
                 pFormulaData.m_pMaterilList[a].m_szName = main.g_StringTable.GetString(pFormulaData.m_pMaterilList[a].m_iID.ToString(), "v_item_name");
                 pFormulaData.m_pMaterilList[a].m_szDescribe = main.g_StringTable.GetString(pFormulaData.m_pMaterilList[a].m_iID.ToString(), "v_item_get");
                 pFormulaData.m_pMaterilList[a].m_szIcon = main.g_StringTable.GetString(pFormulaData.m_pMaterilList[a].m_iID.ToString(), "v_item_icon");
             }
         }
         
         for (int a = 0; a < 6; a++)
         {
             b = a + 1;
             pFormulaData.m_pCompositeList[a].m_szID = main.g_StringTable.GetString(i.ToString(), "product" + b.ToString());
             if (pFormulaData.m_pCompositeList[a].m_szID == "0")
             {
                 pFormulaData.m_pCompositeList[a].m_iType = 0;
                 pFormulaData.m_pCompositeList[a].m_szIcon = string.Empty;
             }
             else
             {
                 pFormulaData.m_pCompositeList[a].m_iType = main.g_StringTable.GetInt(i.ToString(), "type" + b.ToString());
                 // Type 3 products take their icon from v_item_icon and other types from icon_num;
                 // SetResult uses the same split.
                 if (pFormulaData.m_pCompositeList[a].m_iType == 3)
                     pFormulaData.m_pCompositeList[a].m_szIcon = main.g_StringTable.GetString(pFormulaData.m_pCompositeList[a].m_szID.ToString(), "v_item_icon");
                 else
                     pFormulaData.m_pCompositeList[a].m_szIcon = main.g_StringTable.GetString(pFormulaData.m_pCompositeList[a].m_szID.ToString(), "icon_num");
             }
         }
         m_DataList.Add(pFormulaData);
     }
 }

 /// <summary>
 /// The alchemy tab is always added, while the collect tab is added only at or above the
 /// CollectMaterialLv level. The list is rebuilt and the previous selection highlighted. Home
 /// positions are saved here, so OnShow must run before SetResult moves any panel.
 /// </summary>
 public override void OnShow(cFormCommon pFormCommon)
 {
     pFormCommon.AddTab(eFormCommonTab.eTabAlchemy);

     int iLevel = main.g_StringTable.GetInt("CollectMaterialLv", "value");
     if (main.g_PlayerProp.iLevel >= iLevel)
         pFormCommon.AddTab(eFormCommonTab.eTabCollect);
     pFormCommon.SetCurrentTab(eFormCommonTab.eTabCollect);
     RebuildInterface();
     UpdateScroll(m_iIdex);
     m_ShowIcon.Hide();

     for (int i = 0; i < 9; i++)
     {
         m_iPnlXY[i].x = m_PnlMateril[i].m_Rect.x;
         m_iPnlXY[i].y = m_PnlMateril[i].m_Rect.y;
     }

     // Slot 4's position after the rebuild becomes the target that every animated panel moves
     // toward.
     m_fCenterX = m_PnlMateril[4].m_Rect.x;
     m_fCenterY = m_PnlMateril[4].m_Rect.y;
     m_fDis = 180 * main.g_DesktopGame.GetScaleRate();
     m_fDisStep = m_fDis / 4;   
 }

 public override void OnHide()
 {

 }
 
 /// <summary>
 /// Replacing the child list restarts row numbering at 0, so each formula's m_iIndex is rewritten
 /// in data order before the scroll panel lays itself out.
 /// </summary>
 public virtual void RebuildInterface()
 {
     m_ScrollPanel.m_ChildList = new UnityScript.Lang.Array();
     foreach (cFormulaData pNode in m_DataList)
     {
         AddDataListNode(pNode as cFormulaData);
     }
     m_ScrollPanel.OnReady();
 }

 /// <summary>
 /// The row index is the current child count, and y equals step + count × (height + step); with a
 /// height of 40 and a step of 6, rows 0, 1 and 2 sit at 6, 52 and 98. The index is stored both in
 /// the row's tag and in pNode.m_iIndex, which UpdateCompelet uses to find the row again.
 /// </summary>
 public virtual void AddDataListNode(cFormulaData pNode)
 {
     bool bHad = true;
     NodeFormula pPnlData = new NodeFormula(Sample);
     int iCount = m_ScrollPanel.m_ChildList.length;
     Rect oRect = Sample.m_Panel.m_Rect;
     pPnlData.m_Panel.m_Rect.y = SampleStepY + oRect.height * iCount + SampleStepY * iCount;
     pPnlData.m_Panel.m_iTag = iCount;
     pNode.m_iIndex = iCount;
     pPnlData.m_LabelName.SetCaption(pNode.m_szName);
     // A completed formula shows the tick icon; otherwise the background is cleared on this row's
     // own cloned style.
     if (pNode.m_bCompelet == bHad)
         pPnlData.m_Icon.SetIcon("Assets/Resources/Interface/Texture/add026.tga");
     else
         pPnlData.m_Icon.m_GUIStyle.normal.background = null;
     // UpdateCompelet searches a row's children for this id.
     pPnlData.m_Icon.m_ID = "have";
     m_ScrollPanel.m_ChildList.Add(pPnlData.m_Panel);
 }

 public virtual void OnFormula(cGUIBase obj)
 {
     m_iIdex = obj.m_iTag;
     UpdateScroll(m_iIdex);
 }

 /// <summary>
 /// Highlights row iIdex and resets the others, then fills the detail view from
 /// m_DataList[m_iIdex]. It reads the field rather than the parameter, so callers set m_iIdex
 /// first. The Get button is enabled only for a completed formula.
 /// </summary>
 public virtual void UpdateScroll(int iIdex)
 {
     int iCount = m_ScrollPanel.m_ChildList.length;
     for (int i = 0; i < iCount; i++)
     {
         cGUIPanel pPanel = m_ScrollPanel.m_ChildList[i] as cGUIPanel;
         cGUILabel pLabel = pPanel.m_ChildList[0] as cGUILabel;
         if (pPanel != null)
         {
             if (iIdex == i)
             {
                 pPanel.SetIcon("Assets/Resources/Interface/Texture/Btn002.tga");
                 if (pLabel != null) pLabel.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
             }
             else
             {
                 pPanel.SetIcon("Assets/Resources/Interface/Texture/Btn001.tga");
                 if (pLabel != null) pLabel.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
             }
         }
     }

     cFormulaData pdData = m_DataList[m_iIdex] as cFormulaData;

     if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(pdData, null))
         return;
     if (pdData.m_bCompelet)
         m_BtnGet.SetEnabled(true);
     else
         m_BtnGet.SetEnabled(false);
     // Rebuilt from the used slots only, so the animation moves exactly the panels that are
     // visible.
     m_PnlList = new UnityScript.Lang.Array();
     for (int i = 0; i < 9; i++)
         if (pdData.m_pMaterilList[i].m_iID !=0)
         {
             m_PnlMateril[i].SetVisible(true);
             m_PnlList.Add(m_PnlMateril[i]);
             string szIcon = string.Format("Assets/Resources/Interface/Texture/" + pdData.m_pMaterilList[i].m_szIcon);
             m_PnlMateril[i].SetIcon(szIcon);
             // A mask covers each unreached material, and the amount reads "have/need", e.g.
             // "3/5".
             if (pdData.m_pMaterilList[i].m_bReached)
             {
                 m_PnlMask[i].SetVisible(false);
                 m_LblAmount[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
             }
             else
             {
                 m_PnlMask[i].SetVisible(true);
                 m_LblAmount[i].SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
             }
             string szAmount = pdData.m_pMaterilList[i].m_iAmount.ToString() + "/" + pdData.m_pMaterilList[i].m_iNeedAmount.ToString();
             m_LblAmount[i].SetCaption(szAmount);
         }
         else
         {
             m_PnlMateril[i].SetVisible(false);
         }

     for (int i = 0; i < 6; i++)
         if (pdData.m_pCompositeList[i].m_szID != "0")
         {
             m_PnlComposite[i].SetVisible(true);
             string szIcon = string.Format("Assets/Resources/Interface/Texture/" + pdData.m_pCompositeList[i].m_szIcon);
             m_PnlComposite[i].SetIcon(szIcon);
         }
         else
         {
             m_PnlComposite[i].SetVisible(false);
         }
     // The focus moves to the first used slot; if no slot is used, the name and description keep
     // their previous text.
     for (int i = 0; i < 9; i++)
     {
         if (pdData.m_pMaterilList[i].m_iID != 0)
         {
             UpdateMateril(i);
             break;
         }
     }
 }

 public virtual void OnMateril(cGUIBase obj)
 {
     m_iMaterilIdex = obj.m_iTag;
     UpdateMateril(m_iMaterilIdex);
 }

 /// <summary>
 /// Shows the name and description of material slot iIdex of the selected formula and moves the
 /// focus frame onto that slot. Rect is a struct, so the frame receives a copy of the position
 /// rather than following the panel.
 /// </summary>
 public virtual void UpdateMateril(int iIdex)
 {
     m_iMaterilIdex = iIdex;
     cFormulaData pdData = m_DataList[m_iIdex] as cFormulaData;

     if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(pdData, null))
         return;
     string szName = pdData.m_pMaterilList[m_iMaterilIdex].m_szName;
     m_LblMaterilName.SetCaption(szName);

     string szDescribe = pdData.m_pMaterilList[m_iMaterilIdex].m_szDescribe;
     m_LayoutDescribe.ClearAll();
     m_LayoutDescribe.ParseMsg(szDescribe);

     m_PanelFocus.m_Rect = m_PnlMateril[m_iMaterilIdex].m_Rect;
 }

 /// <summary>
 /// The tag is the product slot index. Non-type-3 products are parsed to an equipment id and shown
 /// in chat info mode; type 3 products are shown by their id string. Nothing happens if the info
 /// form is missing.
 /// </summary>
 public virtual void OnSelect(cGUIBase obj)
 {
     cFormulaData pdData = m_DataList[m_iIdex] as cFormulaData;
     if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(pdData, null))
         return;
     cFormEquipInfo pForm = (main.g_DesktopGame.GetForm(typeof(cFormEquipInfo)) as cFormEquipInfo);
     if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(pForm, null))
         return;
     if (pdData.m_pCompositeList[obj.m_iTag].m_iType != 3)
     {
         cEquipItem pItem = new cEquipItem(UnityScript.Lang.UnityBuiltins.parseInt(pdData.m_pCompositeList[obj.m_iTag].m_szID));
         pForm.ShowInfo(pItem, (int)cFormEquipInfo.EquipInfoType.eChat);
     }
     else
         pForm.ShowMateril(pdData.m_pCompositeList[obj.m_iTag].m_szID);
 }

 /// <summary>
 /// Dividing by timeScale keeps the animation speed independent of the game's time scale. Each 0.1
 /// s tick moves every panel up to m_fDisStep toward the centre; MoveTowards does not overshoot, so
 /// the distance reaches exactly 0. Only one tick runs per frame, and any remaining time carries
 /// over.
 /// </summary>
 public override void OnUpdate(bool bVisible)
 {
     if (m_iUpdateStep == 1)
     {
         m_fUpdateTime += Time.deltaTime / Time.timeScale;
         if (m_fUpdateTime >= 0.1f)
         {
             int iFinish = 0;
             for (int i = 0; i < m_PnlList.Count; i++)
             {
                 cGUIPanel pPnl = m_PnlList[i] as cGUIPanel;
                 if (pPnl != null)
                 {
                     Vector2 vPnlXY = new Vector2(pPnl.m_Rect.x, pPnl.m_Rect.y);
                     Vector2 vCenXY = new Vector2(m_fCenterX, m_fCenterY);

                     if (Vector2.Distance(vPnlXY, vCenXY) == 0)
                     {
                         iFinish++;
                     }
                     else
                     {
                         Vector2 v3 = Vector2.MoveTowards(vPnlXY, vCenXY, m_fDisStep);
                         pPnl.m_Rect.x = v3.x;
                         pPnl.m_Rect.y = v3.y;
                     }
                 }
             }
             m_fUpdateTime -= 0.1f;
             // Once every panel has reached the centre, stepping stops, the effect plays, and the
             // result icon fades with FadeInAndFadeOutEnd as its callback. With an empty m_PnlList
             // this happens on the first tick.
             if (iFinish >= m_PnlList.Count)
             {
                 m_iUpdateStep = 0;
                 m_EffectlIcon.SetAnimate(true);
                 m_EffectlIcon.Show();
                 m_ShowIcon.FadeInAndFadeOut(0.2f, 1.0f, 0.5f, FadeInAndFadeOutEnd);
             }
         }
     }
 }

 /// <summary>
 /// Runs after the result fade. It hides the mask shown by OnGetBtn, shows the focus again, returns
 /// all nine panels to their saved positions, refreshes the detail view, posts the message and
 /// clears m_bAction.
 /// </summary>
 public virtual void FadeInAndFadeOutEnd()
 {         
     m_Mask.Hide();
     m_PanelFocus.Show();
     for (int i = 0; i < 9; i++)
     {
         m_PnlMateril[i].m_Rect.x = m_iPnlXY[i].x;
         m_PnlMateril[i].m_Rect.y = m_iPnlXY[i].y;
     }
     UpdateScroll(m_iIdex);
     ShowVIM();
     m_bAction = false;
 }

 /// <summary>
 /// The mask and focus are hidden before the request is sent and come back in FadeInAndFadeOutEnd.
 /// The request is the text command "collect 1 " followed by the formula id.
 /// </summary>
 public virtual void OnGetBtn(cGUIBase obj)
 {
     m_Mask.Show();
     m_PanelFocus.Hide();
     cFormulaData pdData = m_DataList[m_iIdex] as cFormulaData;

     if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(pdData, null))
         return;
     TcpSocket.MudServerMgr.SInput.SendData("collect 1 " + pdData.m_iId.ToString());
 }

 /// <summary>
 /// The array holds id and amount pairs, and integer division drops any odd trailing item; six
 /// items give pairs at 0/1, 2/3 and 4/5. The cache is replaced, and each pair runs SetAmount
 /// across every formula.
 /// </summary>
 public virtual void SetMateril(MudDataMixedArray mixArray)
 {
     m_pMaterilAmountList = new UnityScript.Lang.Array();
     int iCount = mixArray.GetCount() / 2;
     int iIdex = 0;
     for (int i = 0; i < iCount; i++)
     {
         iIdex = i * 2;
         cNowMaterilData pNowMateril = new cNowMaterilData();
         pNowMateril.m_iID = mixArray.GetItem_INT(iIdex);
         pNowMateril.m_iAmount = mixArray.GetItem_INT(iIdex + 1);
         m_pMaterilAmountList.Add(pNowMateril);
         SetAmount(pNowMateril);
     }
 }

 /// <summary>
 /// For each formula, the slots that match the id take the new amount and recompute m_bReached. The
 /// formula is complete only if every used slot is reached: matching slots are judged by the new
 /// amount and other slots by their stored flag. For example, a need of 5 with an amount of 3
 /// leaves the formula incomplete. The row icon is then refreshed, and the detail view as well when
 /// this is the selected formula.
 /// </summary>
 public virtual void SetAmount(cNowMaterilData pNowMateril)
 {
     int iCount = m_DataList.Count;
     for (int j = 0; j < iCount; j++)
     {
         cFormulaData pFormulaData = m_DataList[j] as cFormulaData;
         if (pFormulaData != null)
         {
             bool iTmp = true;
             for (int i = 0; i < 9; i++)
             {
                 if (pFormulaData.m_pMaterilList[i].m_iID != 0)
                 {
                     if (pFormulaData.m_pMaterilList[i].m_iID == pNowMateril.m_iID)
                     {
                         pFormulaData.m_pMaterilList[i].m_iAmount = pNowMateril.m_iAmount;
                         if (pFormulaData.m_pMaterilList[i].m_iAmount >= pFormulaData.m_pMaterilList[i].m_iNeedAmount)
                             pFormulaData.m_pMaterilList[i].m_bReached = true;
                         else
                         {
                             pFormulaData.m_pMaterilList[i].m_bReached = false;
                             iTmp = false;
                         }
                     }
                     else
                     {
                         if (!pFormulaData.m_pMaterilList[i].m_bReached)
                             iTmp = false;
                     }
                 }
             }
             pFormulaData.m_bCompelet = iTmp;
             UpdateCompelet(pFormulaData);
         }
         if (pFormulaData.m_iIndex == m_iIdex)
             UpdateScroll(m_iIdex);
     }
 }

 /// <summary>
 /// Finds the row by m_iIndex and updates the first child whose id is "have", showing the tick icon
 /// when the formula is complete and clearing the background otherwise.
 /// </summary>
 public virtual void UpdateCompelet(cFormulaData pData)
 {
     bool bHad = true;
     if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(pData, null))
         return;
     cGUIPanel pGuiPanel = m_ScrollPanel.m_ChildList[pData.m_iIndex] as cGUIPanel;
     for (int i = 0; i < pGuiPanel.m_ChildList.length; i++)
     {
         if (Boo.Lang.Runtime.RuntimeServices.ToBool(pGuiPanel.m_ChildList[i]))
         {
             if((pGuiPanel.m_ChildList[i] as cGUIBase).m_ID == "have")
             {
                 if (pData.m_bCompelet == bHad)
                     (pGuiPanel.m_ChildList[i] as cGUIBase).SetIcon("Assets/Resources/Interface/Texture/add026.tga");
                 else
                     (pGuiPanel.m_ChildList[i] as cGUIBase).m_GUIStyle.normal.background = null;
                 break;
             }
         }
     }
 }

 /// <summary>
 /// Takes one id and amount from items 0 and 1. An existing cache entry for that id is updated;
 /// otherwise a new entry is appended. SetAmount then runs with it.
 /// </summary>
 public virtual void SetMaterilOne(MudDataMixedArray mixArray)
 {
     int itemID = mixArray.GetItem_INT(0);
     int value = mixArray.GetItem_INT(1);
     int iCount = m_pMaterilAmountList.Count;
     for (int i = 0; i < iCount; i++)
     {
         cNowMaterilData pMateril = m_pMaterilAmountList[i] as cNowMaterilData;
         if (pMateril != null && pMateril.m_iID == itemID)
         {
             pMateril.m_iAmount = value;
             SetAmount(pMateril);
             return;
         }
     }
     cNowMaterilData pNowMateril = new cNowMaterilData();
     pNowMateril.m_iID = itemID;
     pNowMateril.m_iAmount = value;
     m_pMaterilAmountList.Add(pNowMateril);
     SetAmount(pNowMateril);
 }

 /// <summary>
 /// Items 0, 1 and 2 are the result type, the result id and the formula id. The formula name fills
 /// {0} and the result name fills {1} of the UICollectMateral_0007 message.
 /// </summary>
 public virtual void SetResult(MudDataMixedArray mixArray)
 {
     m_bAction = true;
     int iType = mixArray.GetItem_INT(0);
     int iID = mixArray.GetItem_INT(1);
     int iItemId = mixArray.GetItem_INT(2);
     string szName = string.Empty;
     string szIcon = string.Empty;
     if (iType == 3)
     {
         szName = main.g_StringTable.GetString(iID.ToString(), "v_item_name");
         szIcon = main.g_StringTable.GetString(iID.ToString(), "v_item_icon");
         szIcon = string.Format("Assets/Resources/Interface/Texture/" + szIcon);
     }
     else
     {
         szName = main.g_StringTable.GetString(iID.ToString(), "equip_name");
         szIcon = main.g_StringTable.GetString(iID.ToString(), "icon_num");
         szIcon = string.Format("Assets/Resources/Interface/Texture/" + szIcon);
     }
     
     m_ShowIcon.SetIcon(szIcon);
     string szResult = main.g_StringTable.GetString(iItemId.ToString(), "collect_name");

     m_szVim = string.Format(main.g_StringTable.GetMessage("UICollectMateral_0007"), szResult, szName);

     // Spaces the panels evenly on a circle of radius m_fDis around the centre; with four panels
     // the step is 90°, so panel 0 sits at the centre plus (m_fDis, 0) and panel 1 at the centre
     // plus (0, m_fDis). Setting m_iUpdateStep last starts OnUpdate.
     int iCount = m_PnlList.Count;
     float fStep = 360.0f / iCount * Mathf.Deg2Rad;
     for (int i = 0; i < iCount; i++)
     {
         cGUIPanel pPnl = m_PnlList[i] as cGUIPanel;
         if (pPnl != null)
         {
             pPnl.m_Rect.x = m_fCenterX + Mathf.Cos(i * fStep) * m_fDis;
             pPnl.m_Rect.y = m_fCenterY + Mathf.Sin(i * fStep) * m_fDis;
         }
     }
     m_fUpdateTime = 0;
     m_iUpdateStep = 1;
 }

 /// <summary>
 /// Passes m_szVim to the cFormSysVIM form; if the desktop or the form is missing, the message is
 /// not shown.
 /// </summary>
 public virtual void ShowVIM()
 {
     if (main.g_DesktopGame)
     {
         cGUIForm pForm = main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
         if (pForm != null)
         {
                 (pForm as cFormSysVIM).Parse(m_szVim);
         }
     }
 }
}
