/*
 * Shows system messages as a banner through a chat layout that is hidden, always on top and
 * ignores the mouse. OnNewComponent must bind the "vim" layout before OnReady or CalcSize run,
 * because both use m_ChatForm without a null check. Both Parse overloads add a color tag, push the
 * text into the layout, show it, raise the form and pass the same string to
 * g_PlayerProp.AddSystem. The mapping overload first substitutes keyed values through the string
 * table, and WelcomeMsg feeds a greeting with the player's name into the plain overload.
 */
using UnityEngine;
using System;
[System.Serializable()]
public class cFormSysVIM : cGUIForm
{
	public cGUILayout m_ChatForm;
	public cFormSysVIM()
	{
	}
	public override void OnNewComponent(cGUIBase obj)
	{
		string strID = obj.m_ID;
		if (strID == "vim")
			m_ChatForm = obj as cGUILayout;
	}

	public override void OnReady()
	{
		m_ChatForm.SetIcon("Assets/Resources/Interface/Texture/TM_title004");
		m_ChatForm.SetVIMMode(true);
		m_ChatForm.SetIgnoreMouse(true);
		this.SetIgnoreMouse(true);
		m_ChatForm.m_iMaxLineCount = 3;
		m_ChatForm.m_ScrollBarWidth = 0;
		m_ChatForm.m_bAlignToVerticalCenter = true;
		m_bAlwaysTop = true;
		m_bVisible = false;
	}
	public override void CalcSize(Vector2 scale, float rate)
	{
		base.CalcSize(scale, rate);
		// Height is one sample line's height times 2.5, times the desktop scale rate. Width is 70%
		// of the form, centered: a 1000-wide form gives a 700-wide layout at x 150.
		Vector2 chatSize = m_ChatForm.m_GUIStyle.CalcSize(new GUIContent("企畫說要顯示這個多個字沒錯就是要二十個字"));
		chatSize.y *= 2.5f;
		chatSize.y *= main.g_DesktopGame.GetScaleRate();
		// The banner sits 30 above the vertical center, and 120 higher again on screens 1280 or
		// more tall.
		float heightPos = (m_Rect.height - chatSize.y) * 0.5f - 30f;
		if (main.g_DesktopGame && main.g_DesktopGame.m_ScreenHeight >= 1280)
			heightPos -= 120;
		int lWidth = (int)(m_Rect.width * 0.7f);
		int lOffset = (int)((m_Rect.width - lWidth) / 2.0f);
		m_ChatForm.m_Rect = new Rect(lOffset, heightPos, lWidth, chatSize.y);
		m_ChatForm.AlignToCenter();
	}
	public virtual void OnLinkClick(System.Object data)
	{
		Debug.Log(data as string);
	}
	public virtual void Parse(int color, string str, MudDataMixedMapping info)
	{
		// Clearing before and after Translate keeps substitution pairs from other messages out of
		// this one. Entries that are neither int nor string are skipped.
		main.g_StringTable.RemoveAllChangeInfo();
		for (int i = 0; i < info.GetCount(); i++)//visit array
		{
			byte bType = info.GetItem_Type(i);
			string sKey = info.GetKey_STRING(i);
			if (bType == DefineType.MIXED_TYPE_INT)
			{
				int iValue = info.GetItem_INT(i);
				main.g_StringTable.AddChangeInfo(sKey, iValue.ToString());
			}
			else if (bType == DefineType.MIXED_TYPE_STRING)
			{
				string sValue = info.GetItem_STRING(i);
				main.g_StringTable.AddChangeInfo(sKey, sValue);
			}
		}
		string strminus = main.g_StringTable.Translate(str);
		main.g_StringTable.RemoveAllChangeInfo();
		strminus = string.Format("<color:90701006>{0}", strminus);
		m_ChatForm.ParseMsg(strminus);
		m_ChatForm.Show();
		ShowToFront();
		main.g_PlayerProp.AddSystem(strminus);
	}
	public virtual void Parse(string str)
	{
		string strminus = "<color:90701006>" + str;
		m_ChatForm.ParseMsg(strminus);
		main.g_PlayerProp.AddSystem(strminus);
		m_ChatForm.Show();
		ShowToFront();
	}
	public virtual void WelcomeMsg()
	{
		string strminus = main.g_StringTable.GetString("12724001");
		strminus = strminus.Replace("<UID>", main.g_PlayerProp.PlayerName);
		strminus = main.g_StringTable.Translate(strminus);
		Parse(strminus);
	}



}
