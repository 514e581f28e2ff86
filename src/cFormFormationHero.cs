/*
 * Runs the screen where the player chooses a hero for one formation slot, shows that hero's
 * details, and sends the choice to the server as a text command. OnNewComponent binds child
 * widgets by ID and wires their callbacks. SetDefaultHero records the slot's current hero,
 * formation and position. Clicking a hero in the list fills the card, labels and submit caption
 * through OnHeroClick and stores the selection. OnSubmit compares that selection with the recorded
 * hero, sends a "form 1" or "form 2" command and hides the form, while OnShow rebuilds the list
 * and reselects its current hero.
 */
using System;
using Boo;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class cFormFormationHero : cGUIForm
{
	public cGUIButton m_BtnSubmit;

	public cGUIButton m_BtnInfo;

	public cGUIButton m_BtnBack;

	public cGUIHeroCard m_PanelHero;

	public cGUILabel m_LblHero;

	public cGUILabel m_LblLvTitle;

	public cGUILabel m_LblLv;

	/// <summary>
	/// Seven rows indexed by each component's m_iTag; a tag outside 0–6 throws in OnNewComponent.
	/// </summary>
	public cGUILabel[] m_LblAbTitle = new cGUILabel[7];

	public cGUILabel[] m_LblAbility = new cGUILabel[7];

	public cGUIHeroList m_PanHeroList;

	/// <summary>
	/// Zero-based here; OnSubmit adds 1 before sending it.
	/// </summary>
	public int m_iDefaultHeroFormation;

	public int m_iDefaultHeroPosition;

	/// <summary>
	/// Hero already in the slot; compared with m_iSelHeroID to pick the submit caption and command.
	/// </summary>
	public int m_iDefaultHeroID;

	/// <summary>
	/// Stays -1 until OnHeroClick runs, and OnInfo passes it on as is.
	/// </summary>
	public int m_iSelHeroID = -1;

	public cFormFormationHero()
	{
	}

	public override void OnNewComponent(cGUIBase obj)
	{
		// Widgets are matched by their m_ID string; IDs not listed here are ignored.
		string m_ID = obj.m_ID;
		if (m_ID == "panhero")
		{
			m_PanelHero = obj as cGUIHeroCard;
		}
		else if (m_ID == "btnback")
		{
			m_BtnBack = obj as cGUIButton;
			m_BtnBack.m_OnMouseClick = OnBack;
		}
		else if (m_ID == "lblhero")
		{
			m_LblHero = obj as cGUILabel;
		}
		else if (m_ID == "lvtitle")
		{
			m_LblLvTitle = obj as cGUILabel;
		}
		else if (m_ID == "lbllv")
		{
			m_LblLv = obj as cGUILabel;
		}
		else if (m_ID == "abtitle")
		{
			m_LblAbTitle[obj.m_iTag] = obj as cGUILabel;
		}
		else if (m_ID == "lblability")
		{
			m_LblAbility[obj.m_iTag] = obj as cGUILabel;
		}
		else if (m_ID == "btninfo")
		{
			m_BtnInfo = obj as cGUIButton;
			m_BtnInfo.m_OnMouseClick = OnInfo;
		}
		else if (m_ID == "btnmain")
		{
			m_BtnSubmit = obj as cGUIButton;
			m_BtnSubmit.m_OnMouseClick = OnSubmit;
		}
		else if (m_ID == "heropanel")
		{
			m_PanHeroList = obj as cGUIHeroList;
			m_PanHeroList.m_OnHeroClick = OnHeroClick;
		}
	}

	public override void OnReady()
	{
		OnLanguage();
		// Enables formation marking in the list; the formation index to mark comes from
		// SetDefaultHero.
		m_PanHeroList.m_bMarkHeroFormation = true;
	}

	public override void OnLanguage()
	{
		// Every label and button used here must already be bound by OnNewComponent, or these calls
		// hit null.
		m_LblLvTitle.SetCaption(main.g_StringTable.GetMessage("formationhero_0000"));
		m_LblAbTitle[0].SetCaption(main.g_StringTable.GetMessage("heroprop0000"));
		m_LblAbTitle[0].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		m_LblAbTitle[1].SetCaption(main.g_StringTable.GetMessage("heroprop0001"));
		m_LblAbTitle[1].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		m_LblAbTitle[2].SetCaption(main.g_StringTable.GetMessage("heroprop0002"));
		m_LblAbTitle[2].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		m_LblAbTitle[3].SetCaption(main.g_StringTable.GetMessage("heroprop0003"));
		m_LblAbTitle[3].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		m_LblAbTitle[4].SetCaption(main.g_StringTable.GetMessage("heroprop0004"));
		m_LblAbTitle[4].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		m_LblAbTitle[5].SetCaption(main.g_StringTable.GetMessage("heroprop0005"));
		m_LblAbTitle[5].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		// Row 6 is the stunt row that OnHeroClick fills with the stunt name and level.
		m_LblAbTitle[6].SetCaption(main.g_StringTable.GetMessage("heroprop0010"));
		m_BtnInfo.SetCaption(main.g_StringTable.GetMessage("UIAllinfo_000"));
		m_LblAbTitle[6].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		m_LblAbility[0].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblAbility[1].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblAbility[2].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblAbility[3].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblAbility[4].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblAbility[5].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblAbility[6].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblHero.SetTextColor(cGUIDesktop.g_GUIColor["90701010"]);
		m_LblLvTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblLv.SetTextColor(cGUIDesktop.g_GUIColor["90701009"]);
		m_BtnSubmit.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
	}

	public virtual void SelHero(int iHeroID)
	{
		m_PanHeroList.SelHero(iHeroID, true);
	}

	public virtual void SetDefaultHero(int iHeroID, int iFormation, int m_iPosition)
	{
		m_iDefaultHeroID = iHeroID;
		m_iDefaultHeroFormation = iFormation;
		m_iDefaultHeroPosition = m_iPosition;
		// Hands the formation index to the list so it knows which formation to mark.
		m_PanHeroList.m_iMarkFormationIndex = m_iDefaultHeroFormation;
	}

	public virtual void OnHeroClick(cHero pHero)
	{
		m_PanelHero.SetHero(pHero);
		m_LblHero.SetCaption(pHero.m_szName);
		// Hero type picks the name colour; a type outside 0–3 keeps the label's previous colour.
		switch (pHero.m_iType)
		{
			case 3:
				m_LblHero.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
				break;
			case 2:
				m_LblHero.SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
				break;
			case 1:
				m_LblHero.SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
				break;
			case 0:
				m_LblHero.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
				break;
		}
		m_LblLv.SetCaption(pHero.m_iLevel.ToString());
		// Divided by 100 with integer division, so a leadership of 1250 shows as 12.
		m_LblAbility[0].SetCaption((pHero.m_iLeaderShip / 100).ToString());
		m_LblAbility[1].SetCaption((pHero.m_iTactics / 100).ToString());
		m_LblAbility[2].SetCaption((pHero.m_iMagic / 100).ToString());
		m_LblAbility[3].SetCaption(pHero.m_iArmy.ToString());
		// Class and skill names are looked up in the string table with the numeric ID as the key.
		m_LblAbility[4].SetCaption(main.g_StringTable.GetString(pHero.m_iClass.ToString(), "class_name"));
		string skillName = main.g_StringTable.GetString(pHero.m_iSkill.ToString(), "skill_name");
		m_LblAbility[5].SetCaption(skillName);
		int m_iStuntLevel = pHero.m_iStuntLevel;
		// Stunt level 0 shows the heroprop0011 message in the default colour; otherwise the rank
		// from the string table picks the colour, and a rank other than 1–3 keeps the previous
		// one.
		if (m_iStuntLevel != 0)
		{
			string stuntName = main.g_StringTable.GetString(pHero.m_iStunt.ToString(), "hero_sp_name");
			int iSpRank = main.g_StringTable.GetInt(pHero.m_iStunt.ToString(), "sp_skill_rank");
			if (iSpRank == 1)
			{
				m_LblAbility[6].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			}
			else if (iSpRank == 2)
			{
				m_LblAbility[6].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
			}
			else if (iSpRank == 3)
			{
				m_LblAbility[6].SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
			}
			// For example, a level-3 stunt shows as its name followed by " Lv.3".
			m_LblAbility[6].SetCaption(stuntName + " Lv." + m_iStuntLevel.ToString());
		}
		else
		{
			m_LblAbility[6].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			m_LblAbility[6].SetCaption(main.g_StringTable.GetMessage("heroprop0011"));
		}
		// Stored for OnSubmit and OnInfo, which act on the last clicked hero.
		m_iSelHeroID = pHero.m_iID;
		if (pHero.m_iID == m_iDefaultHeroID)
		{
			m_BtnSubmit.SetCaption(main.g_StringTable.GetMessage("formationhero_0002"));
		}
		else
		{
			m_BtnSubmit.SetCaption(main.g_StringTable.GetMessage("formationhero_0001"));
		}
	}

	public virtual void OnSubmit(cGUIBase obj)
	{
		string formatStr;
		string newValue;
		// A different hero sends "form 1" and the slot's own hero sends "form 2"; formation 0,
		// position 2 and hero 57 give "form 1 1 3 57".
		if (m_iSelHeroID != m_iDefaultHeroID)
		{
			formatStr = "form 1 {0} {1} {2}";
			newValue = string.Format(formatStr, m_iDefaultHeroFormation + 1, m_iDefaultHeroPosition + 1, m_iSelHeroID);
			TcpSocket.MudServerMgr.SInput.SendData(newValue);
			main.g_SoundManger.Play3DEffectSound("90905015", null, true);
		}
		else
		{
			formatStr = "form 2 {0} {1} {2}";
			newValue = string.Format(formatStr, m_iDefaultHeroFormation + 1, m_iDefaultHeroPosition + 1, m_iSelHeroID);
			TcpSocket.MudServerMgr.SInput.SendData(newValue);
			main.g_SoundManger.Play3DEffectSound("90905016", null, true);
		}
		// The form closes right after sending, without waiting for any reply.
		Hide();
	}

	public virtual void OnInfo(cGUIBase obj)
	{
		if ((bool)main.g_DesktopGame)
		{
			cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormHeroInfo));
			if (form != null)
			{
				(form as cFormHeroInfo).SetHero(m_iSelHeroID);
				form.ShowToFront();
			}
		}
	}

	public virtual void OnBack(cGUIBase obj)
	{
		Hide();
	}

	public virtual void UpdateUI()
	{
		m_PanHeroList.UpdateUI();
		// Reapplies the list's own selection after the rebuild.
		m_PanHeroList.SelHero(m_PanHeroList.m_iSelHeroID, true);
	}

	public override void OnShow()
	{
		// The list is refreshed every time the form is shown.
		UpdateUI();
	}

	public override void OnPaint()
	{
		base.OnPaint();
	}
}
