/// <summary>
/// Offers four choices. A click sends the chosen tag plus one to the war-spirit tab's SetSpend when
/// the common form and that tab exist, and then the form always hides.
/// </summary>
[System.Serializable]
public class cFormSpiritSelect : cGUIForm
{
	public cGUIButton[]			m_pButton; 
	
	public cFormSpiritSelect()
	{
		m_pButton = new cGUIButton[4];
	}
	
	public override void OnNewComponent(cGUIBase obj)
	{
		string Value = obj.m_ID;
		
		if( Value == "BtnExit" )
		{
			cGUIButton pButton = obj as cGUIButton;
			pButton.m_OnMouseClick = OnExitClick;
		}else if( Value == "Button" )
		{
			// The tag is the array index, so it must be 0-3; tag 2 gives SetSpend(3).
			m_pButton[obj.m_iTag] = obj as cGUIButton;
			m_pButton[obj.m_iTag].m_OnMouseClick = OnBtnClick;
		}
	}
	
	public virtual void OnBtnClick( cGUIBase obj )
	{
		if(main.g_DesktopGame)
		{ 
			cFormCommon pCom = (main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon);
			if( pCom != null )
			{
				cFormCommonTabWarSpirit pTab = pCom.GetTab(eFormCommonTab.eTabWarSpirit) as cFormCommonTabWarSpirit;
				if( pTab != null )
				{
					pTab.SetSpend( obj.m_iTag+1 );
				}
			}
		}
		
		Hide();
	}
	public virtual void OnExitClick( cGUIBase obj )
	{
		Hide();
	}
	
	public override void OnShow()
	{}
	public override void OnHide()
	{}
}
