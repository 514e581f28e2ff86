/*
 * Lets the player pick a hero from a list, then acts on that choice according to the mode set in
 * SetFormChangeHero. In mode 1 it sends a server command to swap equipment between the stored hero
 * and the clicked one. In mode 2 it passes the clicked hero to the change-equipment form and the
 * hero-equipment tab. SetFormChangeHero must run first to store the source hero. OnHide clears
 * that hero.
 */
using System;

[Serializable]
public class cFormEquipExchange : cGUIForm
{
  [Serializable]
  public enum eType {
    eExchangeEquip = 1,
    eChangeHero,
  }
  public cGUIHeroList m_HeroList;
  public cHero m_cSelectHero;
  public int m_iOpenType;

  /// <summary>
  /// Wires components by ID as they are created: the hero list and the exit button get this form's
  /// handlers, and other IDs are ignored.
  /// </summary>
  public override void OnNewComponent(cGUIBase obj)
  {
    string id = obj.m_ID;
    if (id == "heropanel")
    {
      m_HeroList = obj as cGUIHeroList;
      m_HeroList.m_OnHeroClick = OnHeroListClick;
    }
    else if (id == "BtnExit")
    {
      cGUIButton ezButton = obj as cGUIButton;
      ezButton.m_OnMouseClick = OnExitClick;
    }
  }

  public virtual void OnExitClick(cGUIBase obj)
  {
    Hide();
  }

  public override void OnShow()
  {
    m_HeroList.UpdateUI();
  }

  public override void OnHide()
  {
    m_cSelectHero = null;
  }

  public virtual void OnHeroListClick(cHero pHero)
  {
    // Any mode other than 1 or 2, including the default 0, only refreshes the list and hides the
    // form.
    int type = m_iOpenType;
    if (type == (int)eType.eExchangeEquip)
    {
      if (pHero != m_cSelectHero)
      {
        string szSend = null;
        // The command is "equip 3 ", then the stored hero's ID, then the clicked hero's ID,
        // separated by spaces; for example, IDs 5 and 9 give "equip 3 5 9".
        szSend = "equip 3 ";
        szSend += m_cSelectHero.GetID() + " ";
        szSend += pHero.GetID();
        TcpSocket.MudServerMgr.SInput.SendData(szSend);
      }
      else
      {
        UnityEngine.Debug.Log("同一隻");
      }
    }
    else if (type == (int)eType.eChangeHero)
    {
      cFormChangeEquip ezChange = ((cGUIForm)main.g_DesktopGame.GetForm(typeof(cFormChangeEquip))) as cFormChangeEquip;
      // The change-equipment form is hidden before it receives the new hero, and the common form's
      // hero-equipment tab gets the same hero.
      ezChange.Hide();
      ezChange.SetFormChangeHero(pHero);
      cFormHeroEquip ezHeroEquip = null;
      cFormCommon ezCommon = ((cGUIForm)main.g_DesktopGame.GetForm(typeof(cFormCommon))) as cFormCommon;
      ezHeroEquip = ezCommon.GetTab(eFormCommonTab.eTabHeroEquip) as cFormHeroEquip;
      ezHeroEquip.SetFormChangeHero(pHero);
    }
    m_HeroList.UpdateUI();
    Hide();
  }

  public virtual void SetFormChangeHero(cHero pHero, int iType)
  {
    // With a null hero the form is not shown and the stored hero and mode stay as they were.
    if (pHero == null)
      return;
    m_cSelectHero = pHero;
    ShowToFront();
    m_iOpenType = iType;
  }
}
