/*
 * Runs a modal two-button confirmation dialog that can also show a "do not remind again" check
 * box. A caller sets m_OnSelected, can put a server command in a button's m_Value, and can call
 * SetSpendCheck, and then calls Popup. OnBtnClick stores the check box state, calls the callback
 * with the button tag, sends that button's command, clears this state and hides the form. OnHide
 * resets the reminder settings, so SetSpendCheck has to be called again before each popup.
 * ShowCleanCD builds a price prompt for clearing a cooldown.
 */
using UnityEngine;

[System.Serializable]
public class cFormAskSpend : cGUIForm
{
	public cGUIPanel        title;
	public cGUILayout       info;
	/// <summary>
	/// SetContent shows buttons 0 and 1 and hides button 2.
	/// </summary>
	public cGUIButton[]     button = new cGUIButton[3];
	
	//不再提醒
	public cGUICheckBox		m_CheckBox;
	public cGUILabel		m_LabelText;
	
	public CBFunc    m_OnSelected;
	
	/// <summary>
	/// m_bNoRemine decides in OnShow whether the check box is shown. An m_iSpendIdx of -1 means
	/// there is no spend flag to store.
	/// </summary>
	public bool	 m_bNoRemine;
	public int	 m_iSpendIdx = -1;

	public override void OnNewComponent (cGUIBase obj)
	{
		switch (obj.m_ID)
		{
		case "title":
			title = obj as cGUIPanel;
			obj.m_iCenterType = CenterType.X;
			break;

		case "Info":
			info = obj as cGUILayout;
			break;
		
		case "Button":
			button[obj.m_iTag] = obj as cGUIButton;
			button[obj.m_iTag].m_OnMouseClick = this.OnBtnClick;
			break;			//command Button
		
		case "Check":
			m_CheckBox = obj as cGUICheckBox;
			break;
		case "Text":
			m_LabelText = obj as cGUILabel;
			break;
		}
	}
	

	public override void OnReady()
	{
		OnLanguage();
		
		button[0].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		button[1].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		button[2].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		title   .SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		
		info.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		
        // A button's m_Value holds a command string that OnBtnClick sends. Clearing it here keeps
        // a stale command from being sent.
        button[0].m_Value = null;
        button[1].m_Value = null;
     
        info.m_bAlignToVerticalCenter = true;
	}

	public override void OnLanguage()
	{
		button[0].SetCaption(main.g_StringTable.GetMessage("multiuse_0000"));
		button[1].SetCaption(main.g_StringTable.GetMessage("multiuse_0001"));
		button[2].SetCaption(main.g_StringTable.GetMessage("multiuse_0000"));
		
		m_LabelText.SetCaption(main.g_StringTable.GetMessage("UIAccountSettingMsg_008"));
	}

	public virtual void SetContent (string szInfo)
	{
		title.SetCaption(main.g_StringTable.GetMessage("UIAccountSettingMsg_003"));
		
		// Literal backslash-n sequences in the message become real line breaks before the layout
		// parses it.
		szInfo = szInfo.Replace("\\n" , "\n");
		
		info.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		info.ClearAll();
		info.ParseMsg(szInfo);
		
		button[1].SetCaption(main.g_StringTable.GetMessage("multiuse_0001"));
		
		button[0].Show();
        button[1].Show();
        button[2].Hide();
	}

	public virtual void OnBtnClick(cGUIBase obj)
	{
		// The remember choice is saved only on button 0 and only when a spend index is set, in
		// RemindSetting.txt as the settings form keeps the same flags.
		if( obj.m_iTag == 0 && m_iSpendIdx >= 0 )
		{
			main.g_PlayerProp.m_bSpendFlag[ m_iSpendIdx ] = m_CheckBox.m_bDown;
			(main.g_DesktopGame.GetForm(typeof(cFormGameSettings)) as cFormGameSettings).SaveSpendStatus();
		}
		
		// The callback receives the clicked button's tag. It runs before the button's command is
		// sent.
		if (m_OnSelected != null)
			m_OnSelected(obj.m_iTag);

		//clean form
		object value = button[obj.m_iTag].m_Value;

		if (value != null && TcpSocket.MudServerMgr != null)
		{
			TcpSocket.MudServerMgr.SInput.SendData( value.ToString() );
		}
		
		// Both commands and the callback are cleared, so the next popup starts with no leftovers
		// from this one.
		button[0].m_Value =
		button[1].m_Value = null;
		m_OnSelected = null;
		
		Hide();
	}

	/// <summary>
	/// The pending server message is confirmed first, then the dialog is brought to the front and
	/// made modal.
	/// </summary>
	public virtual void Popup()
	{
		cVIMControl.ConfirmServerMsg();
		
		this.ShowToFront();
		(main.g_DesktopGame as cGUIDesktop).SetModal(this);
	}


	public override void OnShow()
	{
		AlignToCenter();
		
		// Each time the form opens, the check box starts unchecked.
		if( m_bNoRemine )
		{
			m_CheckBox.m_bDown = false;
			m_CheckBox.m_bVisible = true;
			m_LabelText.m_bVisible = true;
		}
		else
		{
			m_CheckBox.m_bVisible = false;
			m_LabelText.m_bVisible = false;
		}
	}

	public override void OnHide()
	{
		m_bNoRemine = false;
		m_iSpendIdx = -1;
	}
	
	public virtual void SetSpendCheck( int iIdx )
	{
		m_bNoRemine = true;
		m_iSpendIdx = iIdx;
	}
	
	public virtual void StoreCallBack( int btn )
	{
		if( btn == 0 )
			main.g_PlayerProp.CashFlowControl();
	}
	
	/// <summary>
	/// This does nothing unless GetCD finds the cooldown. The price is the remaining time divided
	/// by a per-cooldown value from the table, rounded up. For example, a time of 125 divided by 60
	/// is about 2.08, which becomes 3. If the player's gold is below the price, a different message
	/// is shown and StoreCallBack replaces the caller's callback.
	/// </summary>
	public virtual void ShowCleanCD( int iCDIndex , CBFunc pCallBack)
	{
		cPlayerProp.cCDown cd = new cPlayerProp.cCDown();
		
		if( main.g_PlayerProp.GetCD( iCDIndex , cd ) )
		{
			string sz = main.g_StringTable.GetMessage("dolist_0400");
			float fTime = cd.iTime;
			int   iPrice;
			
	        switch (iCDIndex)		//build building order, attack
	        {
	        case 21:
	            iPrice = Mathf.CeilToInt(fTime / main.g_StringTable.GetInt("CDLEVELUP", "value"));
	            break;
	        case 24:
	            iPrice = Mathf.CeilToInt(fTime / main.g_StringTable.GetInt("CDALCHEMY", "value"));
	            break;
	        case 22:
	            iPrice = Mathf.CeilToInt(fTime / main.g_StringTable.GetInt("CDEXPLOER", "value"));
	            break;
	        case 9:
	            iPrice = Mathf.CeilToInt(fTime / main.g_StringTable.GetInt("CDBATTLE", "value"));
	            break;
	        case 0:
	        case 1:
	        case 2:
	        case 3:
	        case 4:
	        case 5:
	        case 6:
	        case 7:
	        case 8:
	            iPrice = Mathf.CeilToInt(fTime / main.g_StringTable.GetInt("CDBUILDING", "value"));
	            break;
	        default:
	            iPrice = Mathf.CeilToInt(fTime / main.g_StringTable.GetInt("CDdefault", "value"));
	            break;
	        }
	        if (main.g_PlayerProp.iResGold < iPrice)
	        {
				cGUIForm form = (main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormVIM));
				
				sz = main.g_StringTable.GetMessage("multiuse",3);
				
				m_OnSelected	= StoreCallBack;
				m_bNoRemine 	= false;
				m_iSpendIdx 	= -1;

	        }
	        else
			{
				// The <NUM> placeholder in the message is replaced with the computed price.
				sz = sz.Replace("<NUM>",iPrice.ToString());
				m_OnSelected = pCallBack;
			}

			SetContent(sz);
			Popup();
		}
	}
}
