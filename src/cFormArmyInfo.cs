/*
 * Shows one army's details: SetArmy looks up two icons, a name and a tip text in the string table
 * by army ID and fills the form's panels and labels. The close button hides the form, and
 * components are bound by ID as the GUI system reports them.
 */
using System;
using UnityEngine;

[Serializable]
public class cFormArmyInfo : cGUIForm
{
	public cGUILayout m_pInfo;
	public cGUIPanel m_pPanalArmy;
	public cGUIPanel m_pPanalArmyType;
	public cGUIButton m_pBtnClose;
	public cGUILabel m_pLblName;
	public cGUILabel m_pLblTitle;
	public override void OnNewComponent(cGUIBase obj)
	{
		string m_ID = obj.m_ID;
		if (m_ID == "close")
		{
			this.m_pBtnClose = (obj as cGUIButton);
		    this.m_pBtnClose.m_OnMouseClick = this.OnClose;
		}
		else if (m_ID == "army")
		{
			this.m_pPanalArmy = (obj as cGUIPanel);
		}
		else if (m_ID == "info")
		{
			this.m_pInfo = (obj as cGUILayout);
		}
		else if (m_ID == "armytype")
		{
			this.m_pPanalArmyType = (obj as cGUIPanel);
		}
		else if (m_ID == "name")
		{
			this.m_pLblName = (obj as cGUILabel);
		}
		else if (m_ID == "title")
		{
			this.m_pLblTitle = (obj as cGUILabel);
		}
	}
	public override void OnReady()
	{
		this.OnLanguage();
	}
	/// <summary>
	/// Colors are set here as well as captions, so they are applied again on every language change.
	/// </summary>
	public override void OnLanguage()
	{
		this.m_pLblName.SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
		this.m_pLblTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		this.m_pInfo.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		this.m_pLblTitle.SetCaption(main.g_StringTable.GetMessage("formArmyinfo_0000"));
	}
	public virtual void SetArmy(int iArmy)
	{
		// The "army_icon" entry goes to m_pPanalArmyType, while "army_type" below goes to
		// m_pPanalArmy.
		string @string = main.g_StringTable.GetString(iArmy.ToString(), "army_icon");
        var str = "Assets/Resources/Interface/Texture/" + @string;
		this.m_pPanalArmyType.SetIcon(str);
		@string = main.g_StringTable.GetString(iArmy.ToString(), "army_type");
        str = "Assets/Resources/Interface/Texture/" + @string;
		this.m_pPanalArmy.SetIcon(str);
		this.m_pLblName.SetCaption(main.g_StringTable.GetString(iArmy.ToString(), "army_name"));
		// Cleared before parsing so the previous army's tip is not kept.
		this.m_pInfo.ClearAll();
		this.m_pInfo.ParseMsg(main.g_StringTable.GetString(iArmy.ToString(), "army_tip"));
	}
	public virtual void OnClose(cGUIBase obj)
	{
		this.Hide();
	}
}
