/// <summary>
/// Shows the hero list as a picker. Clicking a hero with a positive ID sends one server command and
/// closes the form, while the exit button closes it without sending.
/// </summary>
[System.Serializable()]
public class cFormHeroFunctionList : cGUIForm {
    public cGUIHeroList m_HeroList;
    public cHero m_cSelectHero;
    public override void OnNewComponent(cGUIBase obj) {
        string strComponentID = obj.m_ID;
        do {
            if (strComponentID == "heropanel") {
                m_HeroList = (obj as cGUIHeroList);
                m_HeroList.m_OnHeroClick = ( OnHeroListClick);
                break;
            }
            if (strComponentID == "BtnExit") {
                cGUIButton btn = (obj as cGUIButton);
                btn.m_OnMouseClick = ( OnExitClick);
                break;
            }
        } while (false);
    }
    public virtual void OnExitClick(cGUIBase obj) {
        Hide();
    }
    public override void OnShow() {
        m_HeroList.UpdateUI();
    }
    public override void OnHide() {
        // The selection is dropped on every hide, so a reopened picker starts without a hero.
        m_cSelectHero = null;
    }
    public virtual void OnHeroListClick(cHero pHero) {
        // Heroes with an ID of zero or less only close the form. For ID 5 the sent text is "hero 8
        // 5".
        if(pHero.m_iID > 0) {
            TcpSocket.MudServerMgr.SInput.SendData(("hero 8 " + pHero.m_iID));
        }
        m_HeroList.UpdateUI();
        Hide();
    }
}
