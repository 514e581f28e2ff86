/*
 * Runs the alliance-creation dialog: the player picks a flag pattern, a logo colour and a flag
 * colour from three rows of five slots, types a name, and the choice is sent to the server as a
 * text command. OnNewComponent wires up the widgets by ID, then OnReady starts the asynchronous
 * texture loads, which fill the pattern and flag-colour lists through the LoadEnd callbacks.
 * Clicks and paging only change the first-visible and selected indices; UpdateUI turns those
 * indices into slot visibility, highlight positions and the preview flag. Picking a pattern can
 * swap which logo and flag colours are offered, through UpdateLogoType.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class cFormCreateAlliance : cGUIForm
{
	/// <summary>
	/// Row titles, indexed by the component's m_iTag (0..2).
	/// </summary>
	public cGUILabel[] m_LblTitle = new cGUILabel[3];
	/// <summary>
	/// Index 0 pages the pattern row, 1 the logo-colour row and 2 the flag-colour row. OnLeft and
	/// OnRight switch on the same tag.
	/// </summary>
	public cGUIButton[] m_BtnR = new cGUIButton[3];
	public cGUIButton[] m_BtnL = new cGUIButton[3];
	/// <summary>
	/// Five visible slots of the pattern row; each slot's m_iTag is its position 0..4 within the
	/// current page.
	/// </summary>
	public cGUIPanel[] m_PanLogo = new cGUIPanel[5];
	/// <summary>
	/// Five slots of the logo-colour row; they are drawn by OnFlagDraw rather than by a background
	/// texture.
	/// </summary>
	public cGUIPanel[] m_PanLogo1 = new cGUIPanel[5];
	/// <summary>
	/// Five slots of the flag-colour row; UpdateUI assigns their background textures directly.
	/// </summary>
	public cGUIPanel[] m_PanLogo2 = new cGUIPanel[5];
	public cGUIPanel m_PanIcon;
	public cGUIEdit m_Edit;
	public cGUILabel m_LblTitleEdit;
	public cGUILabel m_LblTitleCost;
	public cGUILabel m_LblCost;
	public cGUIButton m_BtnCreate;
	public cGUIButton m_BtnBack;
	/// <summary>
	/// Selection highlights, one per row. UpdateUI moves each onto the rect of the selected slot.
	/// </summary>
	public cGUIPanel[] m_PanSel = new cGUIPanel[3];
	public List<Texture2D> m_AllLogoPattern = new List<Texture2D>();
	/// <summary>
	/// Colour keys into cGUIDesktop.g_GUIColor, not textures; UpdateLogoType filters this list by
	/// the numeric value of the key.
	/// </summary>
	public List<string> m_AllLogoColor = new List<string>();
	public List<Texture2D> m_AllFlagColor = new List<Texture2D>();
	public cGUIAllianFlag m_Flag;
	/// <summary>
	/// Texture tinted by OnFlagDraw in every logo-colour slot; UpdateUI sets it to the selected
	/// pattern texture.
	/// </summary>
	public Texture2D m_FlagColorBase;
	/// <summary>
	/// Each row keeps an absolute index for its first visible item and for its selected item. First
	/// indices move in steps of s_iPicMoveCount from 0, so they stay multiples of 5.
	/// </summary>
	public int m_iFirstPatternIndex = 0;
	public int m_iSelPatternIndex = 0;
	public int m_iFirstLogoIndex = 0;
	public int m_iSelLogoIndex = 0;
	public int m_iFirstFlagIndex = 0;
	public int m_iSelFlagIndex = 0;
	[NonSerialized] public static int s_iPicMoveCount = 5;
	public bool m_bLogoBackgoundType = false;

	public cFormCreateAlliance() : base()
	{
	}

	/// <summary>
	/// Called once per child widget. The widget's m_ID picks the field it is stored in and the
	/// click handler it gets. Array-backed IDs use m_iTag as the index, so tags must stay below the
	/// array sizes.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		string strID;
		strID = obj.m_ID;
		if (strID == "title")
		{
			m_LblTitle[obj.m_iTag] = obj as cGUILabel;
		}
		else
		{
			if (strID == "btnl")
			{
				m_BtnL[obj.m_iTag] = obj as cGUIButton;
				m_BtnL[obj.m_iTag].m_OnMouseClick = OnLeft;
			}
			else
			{
				if (strID == "btnr")
				{
					m_BtnR[obj.m_iTag] = obj as cGUIButton;
					m_BtnR[obj.m_iTag].m_OnMouseClick = OnRight;
				}
				else
				{
					if (strID == "logo")
					{
						m_PanLogo[obj.m_iTag] = obj as cGUIPanel;
						m_PanLogo[obj.m_iTag].m_OnMouseClick = OnPattern;
						// The background is cleared so that only the texture painted by the draw
						// callback appears in the slot.
						m_PanLogo[obj.m_iTag].m_GUIStyle.normal.background = null as Texture2D;
					}
					else
					{
						if (strID == "logo1")
						{
							m_PanLogo1[obj.m_iTag] = obj as cGUIPanel;
							m_PanLogo1[obj.m_iTag].m_OnMouseClick = OnLogo;
							m_PanLogo1[obj.m_iTag].m_GUIStyle.normal.background = null as Texture2D;
						}
						else
						{
							if (strID == "logo2")
							{
								m_PanLogo2[obj.m_iTag] = obj as cGUIPanel;
								m_PanLogo2[obj.m_iTag].m_OnMouseClick = OnFlag;
							}
							else
							{
								if (strID == "icon")
								{
									m_PanIcon = obj as cGUIPanel;
									m_Flag = new cGUIAllianFlag(m_PanIcon);
								}
								else
								{
									if (strID == "titleedit")
									{
										m_LblTitleEdit = obj as cGUILabel;
									}
									else
									{
										if (strID == "edit")
										{
											m_Edit = obj as cGUIEdit;
										}
										else
										{
											if (strID == "titlecost")
											{
												m_LblTitleCost = obj as cGUILabel;
											}
											else
											{
												if (strID == "cost")
												{
													m_LblCost = obj as cGUILabel;
												}
												else
												{
													if (strID == "btnmain")
													{
														m_BtnCreate = obj as cGUIButton;
														m_BtnCreate.m_OnMouseClick = OnCreate;
													}
													else
													{
														if (strID == "back")
														{
															m_BtnBack = obj as cGUIButton;
															m_BtnBack.m_OnMouseClick = OnBack;
														}
														else
														{
															if (strID == "sel")
															{
																m_PanSel[obj.m_iTag] = obj as cGUIPanel;
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns true if the name contains, as a substring, any entry from a fixed range of
	/// string-table IDs; the loop stops at the first match.
	/// </summary>
	public virtual bool IsBadWord(string str)
	{
		int idx;
		string str2;
		for (idx = 13901001; idx <= 13902703; idx++)
		{
			str2 = main.g_StringTable.GetString(idx.ToString());
			if (str.IndexOf(str2) >= 0)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Returns 0 if the name is valid, 1 for a length error and 2 for a character error. OnCreate
	/// maps these codes to messages.
	/// </summary>
	public virtual int CheckName(string name)
	{
		if (name == string.Empty)
		{
			return 1;
		}

		int i;
		int iLen;
		char c;
		iLen = 0;
		c = '\0';
		char[] array;
		array = name.ToCharArray();
		// Weighted length: ASCII characters count 1 and others count 2. For example, "abc" weighs
		// 3 and is rejected, while three non-ASCII characters weigh 6 and are accepted. The
		// allowed range is 4 to 14.
		for (i = 0; i < array.Length; i++)
		{
			c = array[i];
			if (c <= 127)
			{
				iLen++;
			}
			else
			{
				iLen += 2;
			}
		}

		if (iLen < 4 || iLen > 14)
		{
			return 1;
		}

		for (i = 0; i < name.Length; i++)
		{
			c = name[i];
			// Rejects every printable ASCII character that is not a digit or a letter, together
			// with control characters and space. Characters above 127 are not checked here.
			if (c <= '/' || (c >= ':' && c <= '@') || (c >= '[' && c <= '`') || (c >= '{' && c <= '~'))
			{
				return 2;
			}
		}

		return 0;
	}

	public virtual void OnCreate(cGUIBase obj)
	{
		cGUIForm form;
		string name;
		string str;
		string flagColorIndex;
		string flagPatternIndex;
		string logoColorIndex;
		cFormMultiUse multiuse;
		// Creation does nothing at all unless the cFormSysVIM form exists, because it is used to
		// show one of the errors.
		form = main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
		if (form == null)
		{
			return;
		}

		str = null;
		name = m_Edit.GetText();
		int check;
		check = CheckName(name);
		// A word-list hit is reported with the same code as a character error.
		if (check == 0 && IsBadWord(name))
		{
			check = 2;
		}

		if (check != 0)
		{
			multiuse = (cFormMultiUse)main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
			if (multiuse != null)
			{
				// The message argument is 5 plus the code, so it is 6 for a length error and 7 for
				// a character or word error.
				multiuse.SetContent(main.g_StringTable.GetMessage("multiuse_0002"), main.g_StringTable.GetMessage("alliancepost", 5 + check), 1);
				multiuse.Popup();
			}

			return;
		}

		if (name.IndexOf(" ") >= 0)
		{
			str = main.g_StringTable.GetMessage("alliancepost_0007");
			(form as cFormSysVIM).Parse(str);
			return;
		}

		// This threshold matches the "2000" that OnLanguage writes into the cost label. When the
		// player has too few crystals, the dialog closes after AskLevy.
		if (main.g_PlayerProp.iResCrystal < 2000)
		{
			main.g_PlayerProp.AskLevy();
			Hide();
			return;
		}

		if (name.Length > 0)
		{
			flagColorIndex = m_Flag.GetFlagColorIndex();
			flagPatternIndex = m_Flag.GetFlagPatternIndex();
			logoColorIndex = m_Flag.GetLogoColorIndex();
			// The name goes last, after three space-separated indices taken from the preview flag.
			TcpSocket.MudServerMgr.SInput.SendData("alliance 10 " + flagColorIndex + " " + flagPatternIndex + " " + logoColorIndex + " " + name);
			Hide();
		}
	}

	public virtual void OnPattern(cGUIBase obj)
	{
		// Converts the clicked slot into an absolute index. For example, slot 2 with first index 5
		// selects item 7.
		m_iSelPatternIndex = obj.m_iTag + m_iFirstPatternIndex;
		UpdateUI();
	}

	public virtual void OnLogo(cGUIBase obj)
	{
		m_iSelLogoIndex = obj.m_iTag + m_iFirstLogoIndex;
		UpdateUI();
	}

	public virtual void OnFlag(cGUIBase obj)
	{
		m_iSelFlagIndex = obj.m_iTag + m_iFirstFlagIndex;
		UpdateUI();
	}

	public virtual void OnBack(cGUIBase obj)
	{
		Hide();
	}

	/// <summary>
	/// Tag 0, 1 or 2 picks the row, and the row scrolls back one page. Bounds are not checked here;
	/// UpdateUI hides the arrow buttons at the ends.
	/// </summary>
	public virtual void OnLeft(cGUIBase obj)
	{
		switch (obj.m_iTag)
		{
			case 0:
				m_iFirstPatternIndex -= s_iPicMoveCount;
				break;

			case 1:
				m_iFirstLogoIndex -= s_iPicMoveCount;
				break;

			case 2:
				m_iFirstFlagIndex -= s_iPicMoveCount;
				break;
		}

		UpdateUI();
	}

	public virtual void OnRight(cGUIBase obj)
	{
		switch (obj.m_iTag)
		{
			case 0:
				m_iFirstPatternIndex += s_iPicMoveCount;
				break;

			case 1:
				m_iFirstLogoIndex += s_iPicMoveCount;
				break;

			case 2:
				m_iFirstFlagIndex += s_iPicMoveCount;
				break;
		}

		UpdateUI();
	}

	/// <summary>
	/// Resets every row to page 0 with item 0 selected and clears the name. OnShow calls it before
	/// UpdateUI.
	/// </summary>
	public virtual void SetDefault()
	{
		m_iFirstPatternIndex = 0;
		m_iSelPatternIndex = 0;
		m_iFirstLogoIndex = 0;
		m_iSelLogoIndex = 0;
		m_iFirstFlagIndex = 0;
		m_iSelFlagIndex = 0;
		m_Edit.SetText(string.Empty);
	}

	public override void OnReady()
	{
		int i;
		List<string> list;
		int iCount;
		string strPath;
		OnLanguage();
		// Textures arrive later through LoadEndPattern and LoadEndFlagColor, in completion order.
		// Logo colours are plain keys and are copied at once.
		list = cAllianceFlagTable.GetAllFlagPattern();
		iCount = list.Count;
		for (i = 0; i < iCount; i++)
		{
			strPath = "Assets/Resources/Interface/Texture/" + list[i];
			main.g_ResourcesMgr.LoadIcon(strPath, LoadEndPattern);
		}

		list = cAllianceFlagTable.GetAllFlagColor();
		iCount = list.Count;
		for (i = 0; i < iCount; i++)
		{
			strPath = "Assets/Resources/Interface/Texture/" + list[i];
			main.g_ResourcesMgr.LoadIcon(strPath, LoadEndFlagColor);
		}

		list = cAllianceFlagTable.GetAllLogoColor();
		iCount = list.Count;
		for (i = 0; i < iCount; i++)
		{
			m_AllLogoColor.Add(list[i]);
		}

		for (i = 0; i < 5; i++)
		{
			m_PanLogo[i].m_OnDrawEvent = OnPatternDraw;
			m_PanLogo1[i].m_OnDrawEvent = OnFlagDraw;
		}

		// The pattern loads may not have finished yet, so this is often skipped; UpdateUI sets the
		// field again later.
		if (m_AllLogoPattern.Count > 0)
		{
			m_FlagColorBase = m_AllLogoPattern[0];
		}

		m_Edit.SetMaxLength(15);
	}

	public virtual void LoadEndPattern(object obj)
	{
		// Textures named "loading" are left out, so the lists contain only textures whose name is
		// not "loading".
		if ((obj as Texture2D).name != "loading")
		{
			m_AllLogoPattern.Add(obj as Texture2D);
		}
	}

	public virtual void LoadEndFlagColor(object obj)
	{
		if ((obj as Texture2D).name != "loading")
		{
			m_AllFlagColor.Add(obj as Texture2D);
		}
	}

	public override void OnLanguage()
	{
		m_LblTitle[0].SetCaption(main.g_StringTable.GetMessage("createalliance_0000"));
		m_LblTitle[0].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		m_LblTitle[1].SetCaption(main.g_StringTable.GetMessage("createalliance_0001"));
		m_LblTitle[1].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		m_LblTitle[2].SetCaption(main.g_StringTable.GetMessage("createalliance_0002"));
		m_LblTitle[2].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		m_Edit.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblTitleEdit.SetCaption(main.g_StringTable.GetMessage("createalliance_0003"));
		m_LblTitleEdit.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		m_LblTitleCost.SetCaption(main.g_StringTable.GetMessage("createalliance_0004"));
		m_LblTitleCost.SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		m_LblCost.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblCost.SetCaption("2000");
		m_BtnCreate.SetCaption(main.g_StringTable.GetMessage("createalliance_0005"));
		m_BtnCreate.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
	}

	/// <summary>
	/// Hides the search edit on the alliance tab of the common form while this dialog is open;
	/// OnHide shows it again. The cast test uses Unity's object check, which also catches a
	/// destroyed desktop.
	/// </summary>
	public override void OnShow()
	{
		SetDefault();
		UpdateUI();
		if (!(UnityEngine.Object)main.g_DesktopGame) return;
		var form = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
		if (form != null) {
			var tab = form.GetTab(eFormCommonTab.eTabAllianceAll) as cFormCommonTabAllianceAll;
			tab.m_EditFind.SetVisible(false);
		}
	}

	public override void OnHide()
	{
		if (!(UnityEngine.Object)main.g_DesktopGame) return;
		var form = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
		if (form != null) {
			var tab = form.GetTab(eFormCommonTab.eTabAllianceAll) as cFormCommonTabAllianceAll;
			tab.m_EditFind.SetVisible(true);
		}
	}

	/// <summary>
	/// Enables the create button and recolours it on every frame, based only on whether the name is
	/// non-empty. All other validation waits for OnCreate.
	/// </summary>
	public override void OnUpdate()
	{
		base.OnUpdate();
		if (IsVisible())
		{
			string str;
			str = m_Edit.GetText();
			if (str.Length > 0)
			{
				m_BtnCreate.m_bEnabled = true;
				m_BtnCreate.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			}
			else
			{
				m_BtnCreate.m_bEnabled = false;
				m_BtnCreate.SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
			}
		}
	}

	/// <summary>
	/// Runs only when the background type changes. It resets the logo and flag selections to 0 and
	/// rebuilds both colour lists for the new type.
	/// </summary>
	public virtual void UpdateLogoType(bool bLogoBackgoundType)
	{
		if (bLogoBackgoundType != m_bLogoBackgoundType)
		{
			m_bLogoBackgoundType = bLogoBackgoundType;
			m_iFirstFlagIndex = 0;
			m_iSelFlagIndex = 0;
			m_iFirstLogoIndex = 0;
			m_iSelLogoIndex = 0;
			List<string> allFlagColorStr = cAllianceFlagTable.GetAllFlagColor();
			List<string> allLogoColor = cAllianceFlagTable.GetAllLogoColor();
			int iCount = allFlagColorStr.Count;
			m_AllFlagColor.Clear();
			m_AllLogoColor.Clear();
			for (int i = 0; i < iCount; i++)
			{
				// Flag-colour entries are chosen by the character at index 5 of their path string:
				// '1' for one type and '0' for the other. An entry shorter than six characters
				// would throw.
				if ((m_bLogoBackgoundType && allFlagColorStr[i][5] == '1') || (!m_bLogoBackgoundType && allFlagColorStr[i][5] == '0'))
				{
					string strPath = "Assets/Resources/Interface/Texture/" + allFlagColorStr[i];
					main.g_ResourcesMgr.LoadIcon(strPath, LoadEndFlagColor);
				}
			}

			iCount = allLogoColor.Count;
			for (int i = 0; i < iCount; i++)
			{
				int num = int.Parse(allLogoColor[i]);
				// Logo-colour keys are split at a fixed numeric boundary: values below it go to
				// one type, and values at or above it go to the other.
				if ((m_bLogoBackgoundType && num < 90701024) || (!m_bLogoBackgoundType && num >= 90701024))
				{
					m_AllLogoColor.Add(allLogoColor[i]);
				}
			}
		}
	}

	/// <summary>
	/// Returns without change until all three lists have at least one entry. The rows are then
	/// handled in order: pattern, then logo colour, then flag colour. The pattern comes first
	/// because its selection decides which colours are offered.
	/// </summary>
	public virtual void UpdateUI()
	{
		if (m_AllLogoPattern.Count <= 0 || m_AllLogoColor.Count <= 0 || m_AllFlagColor.Count <= 0)
		{
			return;
		}

		int i;
		bool bLogoBackgoundType = false;

		int idx;
		for (i = 0; i < 5; i++)
		{
			idx = m_iFirstPatternIndex + i;
			if (idx < m_AllLogoPattern.Count)
			{
				m_PanLogo[i].SetVisible(true);
			}
			else
			{
				m_PanLogo[i].SetVisible(false);
			}
		}

		if (m_iSelPatternIndex >= m_AllLogoPattern.Count)
		{
			// The selection is clamped to the last loaded item, because the lists can be shorter
			// than a saved selection, for example while loads are still arriving.
			m_iSelPatternIndex = m_AllLogoPattern.Count - 1;
		}

		m_FlagColorBase = m_AllLogoPattern[m_iSelPatternIndex];
		m_Flag.SetPattern(m_AllLogoPattern[m_iSelPatternIndex].name);
		if (m_iSelPatternIndex >= m_iFirstPatternIndex && m_iSelPatternIndex < m_iFirstPatternIndex + 5)
		{
			// Modulo 5 finds the slot because the first indices are always multiples of 5. For
			// example, selection 7 on the page starting at 5 lands on slot 2.
			m_PanSel[0].m_Rect = m_PanLogo[m_iSelPatternIndex % 5].m_Rect;
			m_PanSel[0].SetVisible(true);
		}
		else
		{
			m_PanSel[0].SetVisible(false);
		}

		// Pattern texture names must parse as integers. Names up to a fixed value select one
		// background type, and larger names select the other.
		if (int.Parse(m_AllLogoPattern[m_iSelPatternIndex].name) <= 90310208)
		{
			bLogoBackgoundType = true;
		}
		else
		{
			bLogoBackgoundType = false;
		}

		// This may clear m_AllFlagColor and start async reloads, so the flag list can be empty
		// right after it; the flag row is then left out until the next update.
		UpdateLogoType(bLogoBackgoundType);
		for (i = 0; i < 5; i++)
		{
			idx = m_iFirstLogoIndex + i;
			if (idx < m_AllLogoColor.Count)
			{
				m_PanLogo1[i].SetVisible(true);
			}
			else
			{
				m_PanLogo1[i].SetVisible(false);
			}
		}

		if (m_iSelLogoIndex >= m_AllLogoColor.Count)
		{
			m_iSelLogoIndex = m_AllLogoColor.Count - 1;
		}

		m_Flag.SetColor(m_AllLogoColor[m_iSelLogoIndex]);
		if (m_iSelLogoIndex >= m_iFirstLogoIndex && m_iSelLogoIndex < m_iFirstLogoIndex + 5)
		{
			m_PanSel[1].m_Rect = m_PanLogo1[m_iSelLogoIndex % 5].m_Rect;
			m_PanSel[1].SetVisible(true);
		}
		else
		{
			m_PanSel[1].SetVisible(false);
		}

		for (i = 0; i < 5; i++)
		{
			idx = m_iFirstFlagIndex + i;
			if (idx < m_AllFlagColor.Count)
			{
				m_PanLogo2[i].m_GUIStyle.normal.background = m_AllFlagColor[idx];
				m_PanLogo2[i].SetVisible(true);
			}
			else
			{
				m_PanLogo2[i].SetVisible(false);
			}
		}

		if (m_AllFlagColor.Count <= 0)
		{
			return;
		}

		// The flag selection is clamped the same way as the other rows, after the empty-list
		// return above has made the count at least 1.
		if (m_iSelFlagIndex >= m_AllFlagColor.Count)
		{
			m_iSelFlagIndex = m_AllFlagColor.Count - 1;
		}

		m_Flag.SetFlag(m_AllFlagColor[m_iSelFlagIndex].name);
		if (m_iSelFlagIndex >= m_iFirstFlagIndex && m_iSelFlagIndex < m_iFirstFlagIndex + 5)
		{
			m_PanSel[2].m_Rect = m_PanLogo2[m_iSelFlagIndex % 5].m_Rect;
			m_PanSel[2].SetVisible(true);
		}
		else
		{
			m_PanSel[2].SetVisible(false);
		}

		for (i = 0; i < 3; i++)
		{
			m_BtnL[i].SetVisible(true);
			m_BtnR[i].SetVisible(true);
		}

		// The left arrow is hidden on the first page. Otherwise the right arrow is hidden when the
		// first index is greater than count minus 6. For example, with 12 items, first index 5
		// shows both arrows and first index 10 hides the right one.
		if (m_iFirstPatternIndex < s_iPicMoveCount)
		{
			m_BtnL[0].SetVisible(false);
		}
		else if (m_iFirstPatternIndex > m_AllLogoPattern.Count - s_iPicMoveCount - 1)
		{
			m_BtnR[0].SetVisible(false);
		}

		if (m_iFirstLogoIndex < s_iPicMoveCount)
		{
			m_BtnL[1].SetVisible(false);
		}
		else if (m_iFirstLogoIndex > m_AllLogoColor.Count - s_iPicMoveCount - 1)
		{
			m_BtnR[1].SetVisible(false);
		}

		if (m_iFirstFlagIndex < s_iPicMoveCount)
		{
			m_BtnL[2].SetVisible(false);
		}
		else if (m_iFirstFlagIndex > m_AllFlagColor.Count - s_iPicMoveCount - 1)
		{
			m_BtnR[2].SetVisible(false);
		}
	}

	/// <summary>
	/// Paints the pattern texture for the slot's absolute index, and nothing for slots past the end
	/// of the list.
	/// </summary>
	public virtual void OnPatternDraw(cGUIBase obj, Rect rect)
	{
		if (m_AllLogoPattern.Count > obj.m_iTag + m_iFirstPatternIndex)
		{
			GUI.DrawTexture(rect, m_AllLogoPattern[obj.m_iTag + m_iFirstPatternIndex]);
		}
	}

	/// <summary>
	/// Tints the shared base texture with the slot's colour key. GUI.color is then restored, so
	/// later GUI drawing is not tinted.
	/// </summary>
	public virtual void OnFlagDraw(cGUIBase obj, Rect rect)
	{
		if (m_AllLogoColor.Count > obj.m_iTag + m_iFirstLogoIndex)
		{
			Color color = GUI.color;
			GUI.color = cGUIDesktop.g_GUIColor[m_AllLogoColor[obj.m_iTag + m_iFirstLogoIndex]];
			if ((UnityEngine.Object)m_FlagColorBase)
			{
				GUI.DrawTexture(rect, m_FlagColorBase);
			}

			GUI.color = color;
		}
	}
}
