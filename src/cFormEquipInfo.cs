/*
 * Shows one equipment item's icon, name, tooltip text and price, with buttons whose captions and
 * visibility depend on where it was opened from. ShowInfo fills the panels and records the source
 * mode, which OnBtnFuncClick later reads. ShowMateril shows a material looked up by ID in the
 * string table, with only the exit button visible. Selling sends "shop 3" plus the item's GUID. A
 * sale is refused when it would overflow crystal storage, and items of quality 3 or above need
 * confirmation in a popup. OnHide resets the icon and clears the selection.
 */
using System;
using System.Text;

[Serializable]
public class cFormEquipInfo : cGUIForm
{
  [Serializable]
  public enum EquipInfoType {  // 先知道是從哪裡點出來的
    /// <summary>
    /// These values are passed to ShowInfo as iType and stored in m_iFromType.
    /// </summary>
    eExplore = 0,
    eChat,
    eExploreExchange,
  }

  public cGUILayout m_ezLayoutINFO;
  public cGUILayout m_ezLayoutName;
  public cGUIPanel m_ezPanelIcon;
   
  public cGUILabel m_LabelPrice;
  /// <summary>
  /// Indexed by each "BtnFunc" component's m_iTag. The constructor sizes the array to two, so the
  /// tags must be 0 or 1.
  /// </summary>
  public cGUIButton[] m_btnFunc;
  public cEquipItem m_cSelectEquip;
  public cGUIButton m_btnExit;
  public int m_iFromType;

  public cFormEquipInfo()
  {
    m_btnFunc = new cGUIButton[2];
  }
  public override void OnNewComponent(cGUIBase obj)
  {
    string id = obj.m_ID;
    if (id == "ItemPanel")
      m_ezPanelIcon = obj as cGUIPanel;
    else if (id == "LayoutItemName")
    {
      m_ezLayoutName = obj as cGUILayout;
      m_ezLayoutName.m_bAlignToCenter = false;
    }
    else if (id == "LayoutInfo")
    {
      m_ezLayoutINFO = obj as cGUILayout;
      m_ezLayoutINFO.m_bAlignToCenter = false;
    }
    else if (id == "LabelPrice")
      m_LabelPrice = obj as cGUILabel;
    else if (id == "BtnFunc")
    {
      m_btnFunc[obj.m_iTag] = obj as cGUIButton;
      m_btnFunc[obj.m_iTag].m_OnMouseClick = OnBtnFuncClick;
    }
    else if (id == "exit")
    {
      m_btnExit = obj as cGUIButton;
      m_btnExit.m_OnMouseClick = OnBtnExitClick;
    }
  }

  public override void OnReady()
  {
    // These are only the initial captions; ShowInfo sets them again per mode, because exchange
    // mode replaces them.
    m_btnFunc[0].SetCaption(main.g_StringTable.GetMessage("UIEquipInfo_0001"));
    m_btnFunc[1].SetCaption(main.g_StringTable.GetMessage("UIEquipInfo_0002"));
  }

  public override void OnLanguage()
  {
  }

  public override void OnShow()
  {
  }

  public override void OnHide()
  {
    string szFileName = null;
    // The icon is reset to a fixed texture and the selection dropped. A later button 0 click with
    // no item therefore returns early.
    szFileName = "Assets/Resources/Interface/Texture/" + "Icon014.tga";
    m_ezPanelIcon.SetIcon(szFileName);

    m_cSelectEquip = null;
  }

  public virtual void ShowInfo(cEquipItem pEI, int iType)//0 = 探索 1 = 顯示資訊 2 = 交換裝備
  {
    if (pEI == null)
      return;
    
    string szFileName = null;
    int iIcon = pEI.GetItemIcon();
    // The numeric icon ID is appended with no extension; for example, 12 gives ".../Texture/12".
    szFileName = "Assets/Resources/Interface/Texture/" + iIcon;
    m_ezPanelIcon.SetIcon(szFileName);

    m_ezLayoutName.ClearAll();
    m_ezLayoutName.ParseMsg(pEI.GetNameToolTip());

    string szTip = null;
    m_ezLayoutINFO.ClearAll();
    szTip = pEI.GetToolTip();
    m_ezLayoutINFO.ParseMsg(szTip);
    // Only the first ParseMsg follows ClearAll, so the level tooltip is appended below the general
    // tooltip.
    szTip = pEI.GetLevelToolTip(0);
    m_ezLayoutINFO.ParseMsg(szTip);
    m_LabelPrice.SetCaption(pEI.GetItemPrice().ToString());
    m_cSelectEquip = pEI;

    // An iType outside 0..2 keeps the previous m_iFromType and button states, but the form is
    // still shown.
    switch (iType)
    {
      case (int)EquipInfoType.eExplore:   // 探索
        m_iFromType = (int)EquipInfoType.eExplore;
        m_btnFunc[0].SetCaption(main.g_StringTable.GetMessage("UIEquipInfo_0001"));
        m_btnFunc[1].SetCaption(main.g_StringTable.GetMessage("UIEquipInfo_0002"));
        m_btnFunc[0].Show();
        m_btnFunc[1].Show();
        m_btnExit.Hide();
        break;
      case (int)EquipInfoType.eChat:   // 聊天室
        m_iFromType = (int)EquipInfoType.eChat;
        m_btnFunc[0].Hide();
        m_btnFunc[1].Hide();
        m_btnExit.Show();
        break;
      case (int)EquipInfoType.eExploreExchange:  // 探索
        m_iFromType = (int)EquipInfoType.eExploreExchange;
        m_btnFunc[0].SetCaption(main.g_StringTable.GetMessage("UIEquipInfo_0004"));
        m_btnFunc[1].SetCaption(main.g_StringTable.GetMessage("UIEquipInfo_0005"));
        m_btnFunc[0].Show();
        m_btnFunc[1].Show();
        m_btnExit.Hide();
        break;
    }

    ShowToFront();
  }

  public virtual void ShowMateril(string szGID)//顯示材料
  {
    string szFileName = null;
    // Icon, name and "v_item_get" text all come from the string table keyed by szGID. The price is
    // fixed at "0", and m_cSelectEquip and m_iFromType are left untouched.
    string strIcon = main.g_StringTable.GetString(szGID, "v_item_icon");
    szFileName = "Assets/Resources/Interface/Texture/" + strIcon;
    m_ezPanelIcon.SetIcon(szFileName);

    string strname = main.g_StringTable.GetString(szGID, "v_item_name");
    m_ezLayoutName.ClearAll();
    m_ezLayoutName.ParseMsg("<color:90701001>" + strname);

    string szTip = null;
    m_ezLayoutINFO.ClearAll();
    szTip = main.g_StringTable.GetString(szGID, "v_item_get");
    m_ezLayoutINFO.ParseMsg("<color:90701001>" + szTip);
    m_btnFunc[0].Hide();
    m_btnFunc[1].Hide();
    m_btnExit.Show();
    m_LabelPrice.SetCaption("0");
    ShowToFront();
  }
  public virtual void AutoSellEquip(cEquipItem pEI)
  {
    // This runs the same sell path as button 0, but without the exchange branch and without
    // showing the form. pEI is stored even when it is null.
    m_cSelectEquip = pEI;
    if (m_cSelectEquip == null)
      return;

    cGUIForm SysForm = main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
    if (SysForm == null)
      return;

    string strContent = null;
    int iGoldValue = m_cSelectEquip.GetItemPrice();
    int iQuality = m_cSelectEquip.GetItemQuality();

    // The sale is refused when the price exceeds the remaining room. For example, with max 1000
    // and current 950, a price of 60 exceeds 50, so a notice is shown and the form hides; a price
    // of exactly 50 passes.
    if (iGoldValue > main.g_PlayerProp.iResCrystalMax - main.g_PlayerProp.iResCrystal)
    {
      strContent = main.g_StringTable.GetString("12701004"); //"系統公告" 水晶已滿
      (SysForm as cFormSysVIM).Parse(strContent);
      Hide();
    }
    else if (iQuality >= 3)
    {
      // Quality 3 and above waits for the popup's answer in EnsureSellHighQuality, and this form
      // stays open. If there is no multi-use form, nothing happens.
      cGUIForm ui = main.g_DesktopGame.GetForm(typeof(cFormMultiUse));

      if (ui != null)
      {
        (ui as cFormMultiUse).m_OnSelected = EnsureSellHighQuality;
        (ui as cFormMultiUse).SetContent(string.Empty, main.g_StringTable.GetMessage("UIEquipInfo_0003"));
        (ui as cFormMultiUse).Popup();
      }
    }
    else
    {
      string szSend = null;
      // szSend starts as null, and += treats null as empty, so the result is "shop 3 " followed by
      // the GUID.
      szSend += "shop 3 ";
      szSend += m_cSelectEquip.m_strGUID;
      TcpSocket.MudServerMgr.SInput.SendData(szSend);
      Hide();
    }
  }

  public virtual void OnBtnFuncClick(cGUIBase obj)
  {
    int iTag = obj.m_iTag;
    switch (iTag)
    {
      case 0:
        {
          if (m_cSelectEquip == null)
            return;

          cGUIForm SysForm = main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
          if (SysForm == null)
            return;

          string strContent = null;
          int iGoldValue = m_cSelectEquip.GetItemPrice();
          int iQuality = m_cSelectEquip.GetItemQuality();
          // In exchange mode, button 0 confirms the exchange on the explore tab instead of
          // selling, and skips the crystal and quality checks.
          if (m_iFromType == (int)EquipInfoType.eExploreExchange)
          {
            cFormCommon ezCommon = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
            cFormExplore ezExplore = ezCommon.GetTab(eFormCommonTab.eTabExplore) as cFormExplore;
            ezExplore.EnsureExchange();
            Hide();
          }
          else if (iGoldValue > main.g_PlayerProp.iResCrystalMax - main.g_PlayerProp.iResCrystal)
          {
            strContent = main.g_StringTable.GetString("12701004"); //"系統公告" 水晶已滿
            (SysForm as cFormSysVIM).Parse(strContent);
            Hide();
          }
          else if (iQuality >= 3)
          {
            cGUIForm ui = main.g_DesktopGame.GetForm(typeof(cFormMultiUse));

            if (ui != null)
            {
              (ui as cFormMultiUse).m_OnSelected = EnsureSellHighQuality;
              (ui as cFormMultiUse).SetContent(string.Empty, main.g_StringTable.GetMessage("UIEquipInfo_0003"));
              (ui as cFormMultiUse).Popup();
            }
          }
          else
          {
            string szSend = null;
            szSend += "shop 3 ";
            szSend += m_cSelectEquip.m_strGUID;
            TcpSocket.MudServerMgr.SInput.SendData(szSend);
            Hide();
          }
        }
        break;
      case 1: //取消
        Hide();
        break;
    }
  }

  public virtual void OnBtnExitClick(cGUIBase obj)
  {
    Hide();
  }

  public virtual void EnsureSellHighQuality(int index)
  {
    // Only choice 0 sends the sale and hides the form. Other choices leave the form open and keep
    // the selection that was set when the popup opened.
    if (index == 0)
    {
      string szSend = null;
      szSend += "shop 3 ";
      szSend += m_cSelectEquip.m_strGUID;
      TcpSocket.MudServerMgr.SInput.SendData(szSend);
      Hide();
    }
  }
}
