/*
 * Runs the formation tab of a common form. It shows the selected formation's name, tech level and
 * description, its nine-slot grid and five hero labels, and sends text commands to the server to
 * activate a formation or to move heroes between slots. OnNewComponent stores each widget and
 * hooks its handlers. OnReady and OnLanguage set layout and captions, and OnShow selects the
 * current formation and calls UpdateUI. A drag starts in OnHeroIconLongDown, follows the touch in
 * OnPaint, and ends in OnHeroIconMouseup or in OnPaint's restore step; m_TempHeroIcon and
 * m_clearFlag carry that state between these calls. In each formation's m_iCondition, -1 marks a
 * locked slot, 0 an empty slot, and a positive value is a hero id used as a string-table key.
 */
using System;
using Boo.Lang;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class cFormCommonTabFormation : cFormCommonTab
{
/// <summary>
/// Formation buttons, indexed by the m_iTag of each "formaticon" component; the tag also becomes
/// m_iSel when the button is clicked.
/// </summary>
public cGUIPanel[] m_PanFormat;

/// <summary>
/// Grey overlays, one per formation button; UpdateUI shows one unless that formation's tech exists
/// with a level above 0.
/// </summary>
public cGUIPanel[] m_PanFormatEnable;

public cGUILabel m_LblTitle;

public cGUILabel m_LblLvTitle;

public cGUILabel m_LblLv;

public cGUILayout m_Info;

public cGUIButton m_Btn;

public cGUIButton m_BtnUpdate;

/// <summary>
/// Grid slot icons; each one's tag is also its index into m_iCondition and into m_HeroArmy.
/// </summary>
public cGUIPanel[] m_HeroIcon;

public cGUIPanel[] m_HeroArmy;

public cGUILabel[] m_LblNum;

public cGUILabel[] m_LblHero;

// 选中效果panel

public cGUIPanel m_PanMask;

/// <summary>
/// The origin of this panel is subtracted when the drag icon is placed, so the icon is positioned
/// relative to it.
/// </summary>
public cGUIPanel m_PanelCenter;

public cGUIPanel m_DragIcon;

public cGUIPanel m_DragArmy;

/// <summary>
/// Set only while a hero drag is active; hero icon clicks are ignored and OnPaint tracks the drag
/// while it is non-null.
/// </summary>
public cGUIPanel m_TempHeroIcon;

public cGUIPanel m_TempHeroArmy;

/// <summary>
/// Zero-based index into m_Formation; the server commands send m_iSel + 1.
/// </summary>
public int m_iSel;

// index: hero`s order, value: slot in the formation, -1 if none. Computed during updating UI
public int[] m_mapHeroToPos;

/// <summary>
/// Set by OnPaint when no touches remain during a drag; the next visible OnPaint restores the slot
/// and clears it, and hero icon clicks are ignored while it is set.
/// </summary>
public bool m_clearFlag;

public cFormCommonTabFormation() : base()
{
// The array sizes must match the tags the components carry and the fixed loops: 10 in OnReady, 9
// slots and 5 labels in UpdateUI and OnLanguage.
m_PanFormat = new cGUIPanel[10];
m_PanFormatEnable = new cGUIPanel[10];
m_HeroIcon = new cGUIPanel[9];
m_HeroArmy = new cGUIPanel[9];
m_LblNum = new cGUILabel[5];
m_LblHero = new cGUILabel[5];
m_mapHeroToPos = new int[5];
}

/// <summary>
/// Matches on the component ID and stores the component in a field, or in an array slot given by
/// its m_iTag. IDs not listed are ignored, and a repeated ID or tag replaces the earlier component.
/// </summary>
public override void OnNewComponent(cGUIBase obj)
{
  string id = obj.m_ID;
  if (id == "formaticon")
    {
      m_PanFormat[obj.m_iTag] = obj as cGUIPanel;
      m_PanFormat[obj.m_iTag].m_OnMouseClick = OnFormatClick;
    }
    else if (id == "enable")
    {
      m_PanFormatEnable[obj.m_iTag] = obj as cGUIPanel;
    }
    else if (id == "title")
    {
      m_LblTitle = obj as cGUILabel;
    }
    else if (id == "lvtitle")
    {
      m_LblLvTitle = obj as cGUILabel;
    }
    else if (id == "lv")
    {
      m_LblLv = obj as cGUILabel;
    }
    else if (id == "info")
    {
      m_Info = obj as cGUILayout;
    }
    else if (id == "btn")
    {
      m_Btn = obj as cGUIButton;
      m_Btn.m_OnMouseClick = OnBtn;
    }
    else if (id == "btn2")
    {
      m_BtnUpdate = obj as cGUIButton;
      m_BtnUpdate.m_OnMouseClick = OnBtnUpdate;
    }
    else if (id == "army")
    {
      // 兵种选项
      m_HeroArmy[obj.m_iTag] = obj as cGUIPanel;
      // Army overlays are set to ignore the mouse, which leaves input to the hero icon handlers.
      m_HeroArmy[obj.m_iTag].SetIgnoreMouse(true);
    }
    else if (id == "heroicon")
    {
      m_HeroIcon[obj.m_iTag] = obj as cGUIPanel;
      // A click opens the hero picker, a long press starts a drag, and mouse-up drops the dragged
      // hero.
      m_HeroIcon[obj.m_iTag].m_OnMouseClick = OnHeroIconClick;
      m_HeroIcon[obj.m_iTag].m_OnMouseLongDown = OnHeroIconLongDown;
      m_HeroIcon[obj.m_iTag].m_OnMouseUp = OnHeroIconMouseup;
    }
    else if (id == "hero")
    {
      m_LblHero[obj.m_iTag] = obj as cGUILabel;
      m_LblHero[obj.m_iTag].m_OnMouseClick = OnHeroClick;
    }
    else if (id == "mask")
    {
      m_PanMask = obj as cGUIPanel;
    }
    else if (id == "num")
    {
      m_LblNum[obj.m_iTag] = obj as cGUILabel;
    }
    else if (id == "DragIcon")
    {
      m_DragIcon = obj as cGUIPanel;
    }
    else if (id == "DragArmy")
    {
      m_DragArmy = obj as cGUIPanel;
      m_DragArmy.SetIgnoreMouse(true);
    }
    else if (id == "PnlCenter")
    {
      m_PanelCenter = obj as cGUIPanel;
    }
}

public virtual void OnBtn(cGUIBase obj)
{
  // Asks the server to activate the selected formation; for example, m_iSel 2 sends "form 3 3".
  var cmd = ("form 3 " + (m_iSel + 1));
  TcpSocket.MudServerMgr.SInput.SendData(cmd);
}

public virtual void OnBtnUpdate(cGUIBase obj)
{
  var parentForm
    = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon);
  if (null != (parentForm))
    {
      // Looks up the selected formation's tech. Only when the tech exists does it switch to the
      // tech tab and preselect that tech.
      cTechnology tech = main.g_PlayerProp.GetTech(main.g_PlayerProp.m_Formation[m_iSel].m_iTechID); // 搜得玩家关联的科技
      if (tech != null)
        {
          (parentForm as cFormCommon).ShowTab(eFormCommonTab.eTabFormTech);	// 显示科技标签

          // 默认选择该标签
          cFormTechnology technologyForm = null;
          technologyForm
            = (parentForm.GetTab(eFormCommonTab.eTabFormTech)
              as cFormTechnology);
          technologyForm.ClientSelectTech(tech.m_TechnologyID);
        }
    }
}

// 选择指挥
public virtual void OnFormatClick(cGUIBase obj)
{
  if (null == main.g_PlayerProp.m_Formation
    || main.g_PlayerProp.m_Formation.Count == 0)
    {
      return;
    }

  // The clicked tag becomes the selection, but UpdateUI moves it to another formation if this one
  // has no tech.
  m_iSel = obj.m_iTag;

  UpdateUI();
}

public virtual void OnHeroIconClick(cGUIBase obj)
{
  // Ignores clicks while a drag is active or waiting to be cleared.
  if (m_clearFlag)
    {
      return;
    }
  // 是否正在拖拽
  if (m_TempHeroIcon != null)
    {
      return;
    }

  if (null == main.g_PlayerProp.m_Formation
    || main.g_PlayerProp.m_Formation.Count == 0)
    {
      return;
    }

  int pos = obj.m_iTag;

  // Only empty slots open the picker, so the value passed to SetDefaultHero and SelHero below is
  // always 0.
  if (0 != main.g_PlayerProp.m_Formation[m_iSel].m_iCondition[pos])
    {
      return;
    }

  if ((Object)main.g_DesktopGame)
    {
      cGUIForm formationHeroForm
        =
          ((cGUIDesktop)main.g_DesktopGame).GetForm(
            typeof(cFormFormationHero));
      if (null != (formationHeroForm))
        {
          (formationHeroForm as cFormFormationHero).UpdateUI();

          (formationHeroForm as cFormFormationHero).SetDefaultHero
            (
            main.g_PlayerProp.m_Formation[m_iSel].m_iCondition[pos],
            m_iSel,
            pos);

          (formationHeroForm as
              cFormFormationHero).SelHero(
                  main.g_PlayerProp.m_Formation[m_iSel].m_iCondition[pos]);

          formationHeroForm.ShowToFront();
        }
    }
}

public virtual void OnHeroClick(cGUIBase obj)
{
  if (null == main.g_PlayerProp.m_Formation
    || main.g_PlayerProp.m_Formation.Count == 0)
    {
      return;
    }

  int iHeroPropIndex = obj.m_iTag;
  // m_mapHeroToPos is filled by UpdateUI. Labels without a hero map to -1, and a hero in slot 0
  // maps to 0; both cases return here.
  int posIndex = m_mapHeroToPos[iHeroPropIndex];
  // 无位置信息或者为主角
  if (posIndex <= 0)
    {
      return;
    }

  // 若位置上对应的英雄的信息id为负则返回
  if (0 > main.g_PlayerProp.m_Formation[m_iSel].m_iCondition[posIndex])
    {
      return;
    }

  if ((Object)main.g_DesktopGame)
    {
      cGUIForm formationHeroForm
        =
          ((cGUIDesktop)main.g_DesktopGame).GetForm(
            typeof(cFormFormationHero));
      if (null != (formationHeroForm))
        {
          (formationHeroForm as cFormFormationHero).UpdateUI();

          (formationHeroForm as cFormFormationHero).SetDefaultHero
            (
            main.g_PlayerProp.m_Formation[m_iSel].m_iCondition[posIndex],
            m_iSel,
            posIndex);

          (formationHeroForm as
              cFormFormationHero).SelHero(
                  main.g_PlayerProp.m_Formation[m_iSel].m_iCondition[posIndex]);

          formationHeroForm.ShowToFront();
        }
    }
}

public override void OnReady()
{
  // 图标对齐
  m_Info.m_bAlignToCenter = false;

  // 根据选中恢复相应panel
  m_PanMask.m_Rect = m_PanFormat[m_iSel].m_Rect;

  // 图标变灰
  for (int i = 0; i < 10; i++)
    {
      // Places each grey overlay exactly over its formation button.
      m_PanFormatEnable[i].m_Rect = m_PanFormat[i].m_Rect;
    }

  // The drag icon stays hidden and ignores the mouse until a long press shows it.
  m_DragIcon.SetIgnoreMouse(true);

  m_DragIcon.Hide();

  OnLanguage();
}

public override void OnLanguage()
{
  // The title and level start blank; UpdateUI fills them once a formation is selected.
  m_LblTitle.SetCaption(string.Empty);
  m_LblTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);

  m_LblLvTitle.SetCaption(
      main.g_StringTable.GetMessage("commontab_formation_0002"));
  m_LblLvTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);

  m_LblLv.SetCaption(string.Empty);
  m_LblLv.SetTextColor(cGUIDesktop.g_GUIColor["90701009"]);

  m_Info.ClearAll();
  m_Info.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);

  m_Btn.SetCaption(
      main.g_StringTable.GetMessage("commontab_formation_0000"));
  m_Btn.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);

  m_BtnUpdate.SetCaption(
      main.g_StringTable.GetMessage("cityupd_0002"));
  m_BtnUpdate.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);

  for (int i = 0; i < 5; i++)
    {
      m_LblHero[i].SetCaption(
          main.g_StringTable.GetMessage("commontab_formation_0001"));
      m_LblHero[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);

      // Number labels read "1." through "5.".
      m_LblNum[i].SetCaption((i + 1) + ".");
      m_LblNum[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
    }
}

public override void OnPaint(bool bVisible)
{
  if (!bVisible)
    {
      return;
    }

  base.OnPaint(bVisible);

  // Everything after this runs only during a drag.
  if (m_TempHeroIcon == null)
    {
      return;
    }

  // Restore step: the slot icon gets back the hero texture held by the drag icon, and its army
  // overlay takes the drag army texture and is shown again. The drag state is then dropped.
  if (m_clearFlag)
    {
      m_DragIcon.Hide();

      m_TempHeroIcon.m_GUIStyle.normal.background
        = m_DragIcon.m_GUIStyle.normal.background;

      int pos = m_TempHeroIcon.m_iTag;

      m_HeroArmy[pos].m_GUIStyle.normal.background
        = m_DragArmy.m_GUIStyle.normal.background;
      m_HeroArmy[pos].SetVisible(true);

      m_TempHeroIcon = null;
      m_TempHeroArmy = null;

      m_clearFlag = false;
    }

  // With no touches, the drag is marked for restore on the next paint. Otherwise the drag icon is
  // centred on the last pointer position relative to m_PanelCenter and lifted by 69 times the
  // desktop scale rate.
  if (Input.touchCount == 0)
    {
      if (m_TempHeroIcon == null)
        {
          return;
        }
      m_clearFlag = true;
    }
  else
    {
      var pos = cGUIDesktop.g_LastMousePos;

      m_DragIcon.m_Rect.x = pos.x - (m_DragIcon.m_Rect.width / 2)
        - m_PanelCenter.m_Rect.x;
      m_DragIcon.m_Rect.y = pos.y - (m_DragIcon.m_Rect.height / 2)
        - m_PanelCenter.m_Rect.y - (((cGUIDesktop)main.g_DesktopGame).GetScaleRate() * 69);
    }
}

public virtual void OnHeroIconLongDown(cGUIBase obj)
{
  int pos = obj.m_iTag;

  // Only occupied slots start a drag.
  if (main.g_PlayerProp.m_Formation[m_iSel].m_iCondition[pos] <= 0)
    {
      return;
    }

  m_TempHeroIcon = obj as cGUIPanel;
  m_TempHeroArmy = m_HeroArmy[pos];

  // While the hero travels in the drag icon, the source slot shows the empty-slot texture and its
  // army overlay is hidden.
  m_TempHeroIcon.SetIcon("Assets/Resources/Interface/Texture/Icon013.tga");
  m_HeroArmy[pos].SetVisible(false);

  // The drag icon's texture comes from the hero id's "icon" entry, and the army texture from the
  // hero's default army type. If the icon string is empty, both keep their previous textures.
  string icon
    =
      main.g_StringTable.GetString(
          main.g_PlayerProp.m_Formation[m_iSel].m_iCondition[pos].ToString(),
          "icon");
  if (!string.IsNullOrEmpty(icon))
    {
      string path
        =
          ("Assets/Resources/Interface/Texture/" + icon);

      m_DragIcon.SetIcon(path);

      cHero playerHero = main.g_PlayerProp.GetHero(
          main.g_PlayerProp.m_Formation[m_iSel].m_iCondition[pos]);

      // 兵种图标显示
      if (null != playerHero)
        {
          icon =
            main.g_StringTable.GetString(
              playerHero.m_iArmyType[playerHero.iDefaultArmy].ToString(),
              "army_type");
          path
            = "Assets/Resources/Interface/Texture/" + icon;

          m_DragArmy.SetIcon(path);
        }
    }

  // Uses the same placement as OnPaint, so the icon appears under the finger at once.
  var pos2 = cGUIDesktop.g_LastMousePos;

  m_DragIcon.m_Rect.x = pos2.x - (m_DragIcon.m_Rect.width / 2)
    - m_PanelCenter.m_Rect.x;
  m_DragIcon.m_Rect.y = pos2.y - (m_DragIcon.m_Rect.height / 2)
    - m_PanelCenter.m_Rect.y - (((cGUIDesktop)main.g_DesktopGame).GetScaleRate() * 69);

  m_DragIcon.Show();
}

public virtual void OnHeroIconMouseup(cGUIBase obj)
{
  if (m_TempHeroIcon == null)
    {
      return;
    }

  // The drop target is the slot under mouse-up. On a locked slot it returns and leaves the drag
  // state for OnPaint to restore.
  int tempTag = obj.m_iTag;

  int condition = main.g_PlayerProp.m_Formation[m_iSel].m_iCondition[tempTag];
  if (condition < 0)
    {
      return;
    }

  string cmd = null;

  int tempIconTag = m_TempHeroIcon.m_iTag;
  // 空 -> 有英雄
  if (condition == 0)
    {
      // Empty target: one command puts the dragged hero in the target slot, with both indices
      // one-based. For example, m_iSel 0 and hero 1203 dragged onto slot 2 sends "form 1 1 3
      // 1203".
      cmd =
        string.Format("form 1 {0} {1} {2}", m_iSel + 1, tempTag + 1,
            main.g_PlayerProp.m_Formation[m_iSel].m_iCondition[tempIconTag]);
      TcpSocket.MudServerMgr.SInput.SendData(cmd);
    }
  else if (condition > 0)
    {
      // Occupied target: two commands swap the heroes, the first putting the dragged hero in the
      // target and the second putting the target's hero in the source slot.
      cmd =
        string.Format("form 1 {0} {1} {2}", m_iSel + 1, tempTag + 1,
            main.g_PlayerProp.m_Formation[m_iSel].m_iCondition[tempIconTag]);
      string cmd2
        = string.Format("form 1 {0} {1} {2}", m_iSel + 1, tempIconTag + 1,
            main.g_PlayerProp.m_Formation[m_iSel].m_iCondition[tempTag]);
      TcpSocket.MudServerMgr.SInput.SendData(cmd);
      TcpSocket.MudServerMgr.SInput.SendData(cmd2);
    }

  m_DragIcon.Hide();

  // Gives the source slot back the hero texture. The local grid otherwise stays as it was; no
  // UpdateUI is called here.
  m_TempHeroIcon.m_GUIStyle.normal.background
    = m_DragIcon.m_GUIStyle.normal.background;

  m_TempHeroIcon = null;
  m_clearFlag = false;
}

public virtual void UpdateUI()
{
  if (main.g_PlayerProp != null)
    {
      if (null == main.g_PlayerProp.m_Formation
        || main.g_PlayerProp.m_Formation.Count == 0)
        {
          return;
        }

      if (main.g_PlayerProp.m_Formation.Count == 0)
        {
          return;
        }

      // Setup the enable state of formations
      // 拿到当前科技等级
      int curTechLv = -1;
      cTechnology tempTech = null;

      // For every formation, the grey overlay is hidden only if its tech exists with a level above
      // 0, and the button icon is "Btn" plus the formation id. The selected formation's tech level
      // is saved in curTechLv, which stays -1 if that tech is missing.
      for (int i = 0; i < main.g_PlayerProp.m_Formation.Count; ++i)
        {
          tempTech
            = main.g_PlayerProp.GetTech(
                main.g_PlayerProp.m_Formation[i].m_iTechID);
          if (tempTech != null)
            {
              if (m_iSel == i)
                {
                  curTechLv = tempTech.m_TechnologyLV;
                }
              // 根据科德等级，开放新的阵型图标
              if (tempTech.m_TechnologyLV > 0)
                {
                  m_PanFormatEnable[i].SetVisible(false);
                }
              else
                {
                  m_PanFormatEnable[i].SetVisible(true);
                }
            }
          else
            {
              m_PanFormatEnable[i].SetVisible(true);
            }

          var formatIcon
            =
              "Assets/Resources/Interface/Texture/Btn" +
                main.g_PlayerProp.m_Formation[i].m_iID + ".tga";

          m_PanFormat[i].SetIcon(formatIcon);
        }

      // 未开放状态不可点击
      var curIndex = 0;
      // If the selection is out of range or its tech is missing, the first formation with a tech
      // level above 0 is selected instead. If none has one, the method returns and leaves the grid
      // as it was. A selected formation whose tech level is 0 keeps its selection.
      if (m_iSel < 0 || m_iSel >= main.g_PlayerProp.m_Formation.Count
        || curTechLv < 0)
        {
          while (true)
            {
              if (curIndex >= main.g_PlayerProp.m_Formation.Count)
                {
                  return;
                }

              tempTech
                = main.g_PlayerProp.GetTech(
                    main.g_PlayerProp.m_Formation[curIndex].m_iTechID);
              if (tempTech != null && 0 < tempTech.m_TechnologyLV)
                {
                  m_iSel = curIndex;
                  curTechLv = tempTech.m_TechnologyLV;
                  break;
                }

              ++curIndex;
            }
        }

      if (m_iSel < 0 || m_iSel >= main.g_PlayerProp.m_Formation.Count
        || curTechLv < 0)
        {
          return;
        }

      cFormation formation = main.g_PlayerProp.m_Formation[m_iSel];

      // Set formation info to UI
      m_PanMask.m_Rect = m_PanFormat[m_iSel].m_Rect;
      // The activate button is disabled and greyed when the selected formation is already the
      // current one.
      if (main.g_PlayerProp.m_iCurrentFormation == m_iSel)
        {
          m_Btn.m_bEnabled = false;
          m_Btn.SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
        }
      else
        {
          m_Btn.m_bEnabled = true;
          m_Btn.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        }

      m_LblTitle.SetCaption(formation.m_szName);
      tempTech
        =
          main.g_PlayerProp.GetTech(
              formation.m_iTechID);
      if (tempTech != null)
        {
          m_LblLv.SetCaption(tempTech.m_TechnologyLV.ToString());
        }
      else
        {
          m_LblLv.SetCaption(string.Empty);
        }

      // 阵型描述
      m_Info.ClearAll();
      m_Info.ParseMsg(formation.m_szInfo);

      // 英雄
      int heroIndex = 0;
      // 空位
      int emptyIndex = 0;

      string icon = null;
      // Builds the nine grid slots. Locked slots get the lock texture, and empty slots get the
      // empty texture and are counted. Each hero slot gets its icon, an army overlay only if the
      // player owns that hero, and the next name label. That label is coloured by hero_type 0 to 3
      // and keeps its old colour for any other value. m_mapHeroToPos links the label to the slot.
      for (int i = 0; i < 9; ++i)
        {
          if (formation.m_iCondition[i] == -1)
            {
              icon = "Assets/Resources/Interface/Texture/Icon014.tga";
              m_HeroIcon[i].SetIcon(icon);
              m_HeroArmy[i].SetVisible(false);
              continue;
            }

          if (formation.m_iCondition[i] == 0)
            {
              // 拖拽栏位底板图片变换
              icon = "Assets/Resources/Interface/Texture/Icon013.tga";
              m_HeroIcon[i].SetIcon(icon);
              m_HeroArmy[i].SetVisible(false);
              ++emptyIndex;
              continue;
            }

          cHero playerHero = null;
          icon
            =
              main.g_StringTable.GetString(
                  formation.m_iCondition[i].ToString(),
                  "icon");
          icon
            =
              "Assets/Resources/Interface/Texture/" + icon;

          m_HeroIcon[i].SetIcon(icon);

          playerHero
            = main.g_PlayerProp.GetHero(
                formation.m_iCondition[i]);
          if (playerHero != null)
            {
              m_HeroArmy[i].SetVisible(true);
              icon
                =
                  main.g_StringTable.GetString(
                      playerHero.m_iArmyType[playerHero.iDefaultArmy].ToString(),
                      "army_type");
              icon
                =
                  "Assets/Resources/Interface/Texture/" + icon;

              m_HeroArmy[i].SetIcon(icon);
            }

          // 英雄名字
          m_LblHero[heroIndex].SetCaption(
              main.g_StringTable.GetString(
                  formation.m_iCondition[i].ToString(),
                  "hero_name"));

          switch (main.g_StringTable.GetInt(
              formation.m_iCondition[i].ToString(),
              "hero_type"))
            {
              case 3:
                m_LblHero[heroIndex].SetTextColor(
                    cGUIDesktop.g_GUIColor["90701007"]);
                break;

              case 2:
                m_LblHero[heroIndex].SetTextColor(
                    cGUIDesktop.g_GUIColor["90701012"]);
                break;

              case 1:
                m_LblHero[heroIndex].SetTextColor(
                    cGUIDesktop.g_GUIColor["90701011"]);
                break;

              case 0:
                m_LblHero[heroIndex].SetTextColor(
                    cGUIDesktop.g_GUIColor["90701001"]);
                break;
            }

          m_mapHeroToPos[heroIndex] = i;

          ++heroIndex;
        }

      // The labels left after the heroes first get the empty-slot caption, one per empty slot. The
      // rest get a numbered greyed message, and all of them map to -1. For example, with 2 heroes
      // and 1 empty slot, lender is 2; label 2 reads empty, label 3 uses 4 - 2 + 3 = 5, and label
      // 4 uses 6.
      var lender = (5 - heroIndex - emptyIndex);
      for (var i = heroIndex; i < 5; ++i)
        {
          if (i < (emptyIndex + heroIndex))
            {
              m_LblHero[i].SetCaption(
                  main.g_StringTable.GetMessage("commontab_formation_0001"));
              m_LblHero[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
            }
          else   // 灰色的“[花钱解锁第%d个英雄位置]”
            {
              m_LblHero[i].SetCaption(
                  main.g_StringTable.GetMessage(
                      "formationhero",
                      4 - lender + 3));
              m_LblHero[i].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
              --lender;
            }

          m_mapHeroToPos[i] = -1;
        }
    }
}

/// <summary>
/// Selects the player's current formation and refreshes the view when player data exists. It then
/// registers the five hero-related tabs and makes this tab the current one.
/// </summary>
public override void OnShow(cFormCommon pFormCommon)
{
  if (main.g_PlayerProp != null)
    {
      m_iSel = main.g_PlayerProp.m_iCurrentFormation;

      UpdateUI();
    }

  pFormCommon.AddTab(eFormCommonTab.eTabHero);
  pFormCommon.AddTab(eFormCommonTab.eTabHeroTrain);
  pFormCommon.AddTab(eFormCommonTab.eTabHeroArmy);
  pFormCommon.AddTab(eFormCommonTab.eTabFormation);
  pFormCommon.AddTab(eFormCommonTab.eTabHeroRecruit);

  pFormCommon.SetCurrentTab(eFormCommonTab.eTabFormation);
}

}
