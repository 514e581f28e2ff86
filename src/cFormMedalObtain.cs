/*
 * Shows a medal-award notice. f_ObtainMedal moves a medal id out of the player's pending-medal
 * lists and into the obtained list. ShowMedal then fills the icon, name, description and
 * congratulation text from string-table rows keyed by that id. If the shared common form is
 * visible on its medal tab, that tab is refreshed. Both buttons close the notice, and OpenMedal
 * first switches the common form to its medal tab.
 */
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class cFormMedalObtain : cGUIForm
{
	public cGUIPanel m_Title;

	public cGUIPanel m_Image;

	public cGUILabel m_ObtainLabel;

	public cGUIButton m_Btn;

	public cGUILayout m_CongratulationLayout;

	public cGUILayout m_InfoLayout;

	public cGUILabel m_ObtainTitle;

	public cGUILayout m_ObtainInfo;

	public cGUIButton m_OpenMedal;

	public override void OnNewComponent(cGUIBase obj)
	{
		switch (obj.m_ID)
		{
		case "Title":
			m_Title = obj as cGUIPanel;
			break;
		case "Image":
			m_Image = obj as cGUIPanel;
			break;
		case "ObtainLabel":
			m_ObtainLabel = obj as cGUILabel;
			break;
		case "Btn":
			m_Btn = obj as cGUIButton;
			m_Btn.m_OnMouseClick = OnBtnClick;
			break;
		case "CongratulationLayout":
			m_CongratulationLayout = obj as cGUILayout;
			break;
		case "InfoLayout":
			m_InfoLayout = obj as cGUILayout;
			break;
		case "ObtainTitle":
			m_ObtainTitle = obj as cGUILabel;
			break;
		case "ObtainInfo":
			m_ObtainInfo = obj as cGUILayout;
			break;
		case "OpenMedal":
			m_OpenMedal = obj as cGUIButton;
			m_OpenMedal.m_OnMouseClick = OnOpenMedalClick;
			break;
		}
	}

	public virtual void OnOpenMedalClick(cGUIBase obj)
	{
		// The form may be missing, and in that case the notice still closes.
		cFormCommon cFormCommon2 = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
		if (cFormCommon2 != null)
		{
			cFormCommon2.ShowTab(eFormCommonTab.eTabMedal);
		}
		Hide();
	}

	public virtual void OnBtnClick(cGUIBase obj)
	{
		Hide();
	}

	public override void OnReady()
	{
		OnLanguage();
	}

	public override void OnLanguage()
	{
		m_Title.SetCaption(main.g_StringTable.GetMessage("UIMedalObtain_000"));
		m_ObtainTitle.SetCaption(main.g_StringTable.GetMessage("UIMedalObtain_001"));
		m_InfoLayout.ClearAll();
		m_InfoLayout.ParseMsg(main.g_StringTable.GetMessage("UIMedalObtain_003"));
		m_OpenMedal.SetCaption(main.g_StringTable.GetMessage("UIMedalObtain_004"));
	}

	public override void OnShow()
	{
	}

	public virtual void f_ObtainMedal(int Medal_id)
	{
		// num starts at the pending count as a "not found" marker. With 5 pending medals and an id
		// absent from the list, num stays 5 and nothing is removed.
		int num = main.g_PlayerProp.C_NotGetMedal;
		for (int i = 0; i < main.g_PlayerProp.C_NotGetMedal; i++)
		{
			if (RuntimeServices.EqualityOperator(Medal_id, main.g_PlayerProp.NUM_NotGetMedal[i]))
			{
				num = i;
				break;
			}
		}
		if (num != main.g_PlayerProp.C_NotGetMedal)
		{
			// NUM_NotGetMedal and VALUE_NotGetMedal are parallel lists, so both lose the same
			// index to stay aligned.
			main.g_PlayerProp.NUM_NotGetMedal.RemoveAt(num);
			main.g_PlayerProp.VALUE_NotGetMedal.RemoveAt(num);
			main.g_PlayerProp.C_NotGetMedal--;
		}
		// This runs whether or not the id was found among the pending medals.
		main.g_PlayerProp.C_GetMedal++;
		main.g_PlayerProp.NUM_GetMedal.Add(Medal_id);
		// Keeps the obtained ids in ascending order after each insert.
		main.g_PlayerProp.NUM_GetMedal.Sort();
		ShowMedal(Medal_id);
	}

	public virtual void ShowMedal(int Medal_id)
	{
		string text = null;
		string fname = null;
		string text2 = null;
		text = main.g_StringTable.GetString(Medal_id.ToString(), "medal_icon");
		// The icon name from the medal_icon column is appended to the fixed texture folder.
		fname = "Assets/Resources/Interface/Texture/" + text;
		m_Image.SetIcon(fname);
		m_ObtainLabel.SetCaption(main.g_StringTable.GetString(Medal_id.ToString(), "medal_name"));
		m_ObtainInfo.ClearAll();
		m_ObtainInfo.ParseMsg(main.g_StringTable.GetString(Medal_id.ToString(), "medal_manual"));
		text2 = main.g_StringTable.GetMessage("UIMedalObtain_002");
		// Puts the medal's display name in place of the <MEDAL> placeholder in the congratulation
		// template.
		text2 = text2.Replace("<MEDAL>", main.g_StringTable.GetString(Medal_id.ToString(), "medal_name"));
		m_CongratulationLayout.ClearAll();
		m_CongratulationLayout.ParseMsg(text2);
		cFormCommon cFormCommon2 = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
		cFormCommonTab cFormCommonTab2 = null;
		cFormCommonTab currentTab = null;
		// currentTab stays null unless the common form is visible. The medal tab only matches it,
		// and gets refreshed, when that form is open on the medal tab.
		if (cFormCommon2.IsVisible())
		{
			currentTab = cFormCommon2.GetCurrentTab();
		}
		cFormCommonTab2 = cFormCommon2.GetTab(eFormCommonTab.eTabMedal);
		if (cFormCommonTab2 == currentTab)
		{
			(currentTab as cFormCommonTabMedal).SubOnShow();
			cFormCommon2.SetCurrentTab(eFormCommonTab.eTabMedal);
		}
	}
}
