/*
 * Fills a read-only panel showing another player's profile from one nested MudDataMixedArray.
 * SetPlayerInfo splits that array and passes each item to a setter for the tab title, strength,
 * formation, heroes, pet and medals. SetHeroInfo runs before SetFormationMember, so the hero list
 * and equipment dictionary on main.g_PlayerProp are rebuilt before formation slots are filled.
 * Clicking a hero in the list loads its equipment into m_SelectEIArray and shows one slot's
 * details. Clicking a formation icon opens the hero info form for that hero.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class cFormPlayerInfo : cGUIForm
{
	public cGUITabControl m_Tab;

	public cGUILabel m_LblStrength;

	/// <summary>
	/// Nine formation slots, indexed by each component's m_iTag; SetFormationMember fills slot i
	/// from data item i+1.
	/// </summary>
	public cGUIPanel[] m_HeroIcon = new cGUIPanel[9];

	public cGUIPanel[] m_HeroArmy = new cGUIPanel[9];

	public cGUILabel m_LblFormation;

	public cGUILayout m_LayoutFormation;

	public cGUILabel m_LblNoGenie;

	public cGUIPanel m_PanelGenie;

	public cGUILabel m_LblGenieName;

	public cGUIPanel m_IconGenie;

	public cGUILabel m_LblGenieLv;

	public cGUILabel m_LblGenieAtk;

	public cGUILabel m_LblGenieDef;

	public cGUILabel m_LblGenieEin;

	public cGUILayout m_LayoutGenieBuff;

	/// <summary>
	/// The five medal arrays share one index, the component's m_iTag; SetMedalInfo writes data item
	/// i into slot i-1.
	/// </summary>
	public cGUIPanel[] m_IconMedal = new cGUIPanel[5];

	public cGUILabel[] m_LblMedal = new cGUILabel[5];

	public cGUILayout[] m_LayoutMedal = new cGUILayout[5];

	public cGUIHeroList m_HeroList;

	/// <summary>
	/// Seven equipment slots; an item whose 1-based m_iIndex is 3 is shown in slot 2.
	/// </summary>
	public cGUIPanel[] m_EquipIcon = new cGUIPanel[7];

	public cGUIPanel m_EquipFrame;

	public cGUILayout m_ezLayoutINFO;

	public cGUILayout m_ezLayoutName;

	public cGUIPanel m_ezPanelIcon;

	/// <summary>
	/// Hero ID per formation slot as last received. -1 and 0 are placeholder values with their own
	/// icons, and only positive values are opened by OnInfo.
	/// </summary>
	public int[] m_iFormationHero = new int[9];

	public cHero m_pSelectHero;

	/// <summary>
	/// Equipment of the hero last clicked in the list. When it is null, SelectEquip clears the
	/// detail area instead of showing an item.
	/// </summary>
	public cEquipItem[] m_SelectEIArray;

	/// <summary>
	/// Binds each child control by its m_ID while the form is built. Controls that share an ID are
	/// told apart by m_iTag, which indexes the fixed-size arrays, so a tag past an array's length
	/// throws. Labels and decorative panels get SetIgnoreMouse(true), so only hero icons, item
	/// icons, the hero list and the close button take clicks.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		switch (obj.m_ID)
		{
		case "tab":
			m_Tab = (obj as cGUITabControl);
			break;
		case "Close":
			(obj as cGUIButton).m_OnMouseClick = delegate { OnCloseButtonClick(); };
			break;
		case "Strength":
			m_LblStrength = (obj as cGUILabel);
			m_LblStrength.SetIgnoreMouse(true);
			break;
		case "army":
			m_HeroArmy[obj.m_iTag] = (obj as cGUIPanel);
			m_HeroArmy[obj.m_iTag].SetIgnoreMouse(true);
			break;
		case "heroicon":
			m_HeroIcon[obj.m_iTag] = (obj as cGUIPanel);
			m_HeroIcon[obj.m_iTag].m_OnMouseClick = OnInfo;
			break;
		case "Formation":
			m_LblFormation = (obj as cGUILabel);
			m_LblFormation.SetIgnoreMouse(true);
			break;
		case "FormationInfo":
			m_LayoutFormation = (obj as cGUILayout);
			break;
		case "GeniePanel":
			m_PanelGenie = (obj as cGUIPanel);
			m_PanelGenie.SetIgnoreMouse(true);
			break;
		case "GenieIcon":
			m_IconGenie = (obj as cGUIPanel);
			m_IconGenie.SetIgnoreMouse(true);
			break;
		case "NoGenie":
			m_LblNoGenie = (obj as cGUILabel);
			m_LblNoGenie.SetIgnoreMouse(true);
			break;
		case "GenieName":
			m_LblGenieName = (obj as cGUILabel);
			m_LblGenieName.SetIgnoreMouse(true);
			break;
		case "GenieLv":
			m_LblGenieLv = (obj as cGUILabel);
			m_LblGenieLv.SetIgnoreMouse(true);
			break;
		case "GenieAtk":
			m_LblGenieAtk = (obj as cGUILabel);
			m_LblGenieAtk.SetIgnoreMouse(true);
			break;
		case "GenieDef":
			m_LblGenieDef = (obj as cGUILabel);
			m_LblGenieDef.SetIgnoreMouse(true);
			break;
		case "GenieEin":
			m_LblGenieEin = (obj as cGUILabel);
			m_LblGenieEin.SetIgnoreMouse(true);
			break;
		case "GenieBuff":
			m_LayoutGenieBuff = (obj as cGUILayout);
			break;
		case "MedalIcon":
			m_IconMedal[obj.m_iTag] = (obj as cGUIPanel);
			m_IconMedal[obj.m_iTag].SetIgnoreMouse(true);
			break;
		case "MedalName":
			m_LblMedal[obj.m_iTag] = (obj as cGUILabel);
			m_LblMedal[obj.m_iTag].SetIgnoreMouse(true);
			break;
		case "MedalInfo":
			m_LayoutMedal[obj.m_iTag] = (obj as cGUILayout);
			m_LayoutMedal[obj.m_iTag].m_bAlignToVerticalCenter = true;
			break;
		case "heropanel":
			m_HeroList = (obj as cGUIHeroList);
			// Uses the ePlayerInfoHero source and routes hero clicks to OnHeroListClick, which
			// loads that hero's equipment.
			m_HeroList.m_iSourceType = cGUIHeroList.eHeroArray.ePlayerInfoHero;
			m_HeroList.m_OnHeroClick = OnHeroListClick;
			break;
		case "ItemIcon":
			m_EquipIcon[obj.m_iTag] = (obj as cGUIPanel);
			m_EquipIcon[obj.m_iTag].m_OnMouseClick = OnItemIConClick;
			break;
		case "EquipFrame":
			m_EquipFrame = (obj as cGUIPanel);
			m_EquipFrame.SetIgnoreMouse(true);
			break;
		case "ItemPanel":
			m_ezPanelIcon = (obj as cGUIPanel);
			break;
		case "LayoutItemName":
			m_ezLayoutName = (obj as cGUILayout);
			m_ezLayoutName.m_bAlignToCenter = false;
			break;
		case "LayoutInfo":
			m_ezLayoutINFO = (obj as cGUILayout);
			m_ezLayoutINFO.m_bAlignToCenter = false;
			break;
		}
	}

	public override void OnReady()
	{
		OnLanguage();
	}

	public override void OnLanguage()
	{
		// Only tab 1 has a fixed caption here; tab 0 is set per player by SetPlayerID.
		m_Tab.m_TabString[1] = main.g_StringTable.GetMessage("UIPlayerinfo_0002");
	}

	public override void OnCloseButtonClick()
	{
		Hide();
	}

	public virtual void SetPlayerID(string szTemp)
	{
		m_Tab.m_TabString[0] = szTemp + main.g_StringTable.GetMessage("ArmyTransfer_300");
	}

	public virtual void SetStrength(int iVal)
	{
		m_LblStrength.SetCaption(iVal.ToString());
	}

	/// <summary>
	/// iVal is the formation ID and iVal2 its level. The name comes from row 12601000+iVal and the
	/// bonus from row 10801000+iVal, computed as (attr_base + attr_diff*level)/10 with integer
	/// division. For example, base 50, diff 20 and level 3 give (50+60)/10 = 11, which replaces {0}
	/// in the message.
	/// </summary>
	public virtual void SetFormation(int iVal, int iVal2)
	{
		string message = main.g_StringTable.GetMessage("UIFormation", iVal);
		int num = iVal + 12601000;
		// iVal is overwritten only after GetMessage has already used the raw formation ID.
		iVal += 10801000;
		string @string = main.g_StringTable.GetString(num.ToString(), "form_name");
		m_LblFormation.SetCaption(@string + "   Lv. " + iVal2);
		int num2 = main.g_StringTable.GetInt(iVal.ToString(), "attr_base") + main.g_StringTable.GetInt(iVal.ToString(), "attr_diff") * iVal2;
		num2 /= 10;
		message = message.Replace("{0}", num2.ToString());
		m_LayoutFormation.ClearAll();
		m_LayoutFormation.ParseMsg(message);
	}

	/// <summary>
	/// Slot i reads data item i+1, so item 0 is skipped. -1 and 0 show fixed icons and hide the
	/// army badge. Any other value is a hero ID whose icon comes from the string table.
	/// </summary>
	public virtual void SetFormationMember(MudDataMixedArray mixArray)
	{
		string text = string.Empty;
		for (int i = 0; i < 9; i++)
		{
			m_iFormationHero[i] = mixArray.GetItem_INT(i + 1);
			if (m_iFormationHero[i] == -1)
			{
				text = "Assets/Resources/Interface/Texture/Icon014.tga";
				m_HeroIcon[i].SetIcon(text);
				m_HeroArmy[i].SetVisible(false);
				continue;
			}
			if (m_iFormationHero[i] == 0)
			{
				text = "Assets/Resources/Interface/Texture/Icon013.tga";
				m_HeroIcon[i].SetIcon(text);
				m_HeroArmy[i].SetVisible(false);
				continue;
			}
			text = main.g_StringTable.GetString(m_iFormationHero[i].ToString(), "icon");
			text = "Assets/Resources/Interface/Texture/" + text;
			m_HeroIcon[i].SetIcon(text);
			cHero playerInfoHero = main.g_PlayerProp.GetPlayerInfoHero(m_iFormationHero[i]);
			if (playerInfoHero != null)
			{
				m_HeroArmy[i].SetVisible(true);
				// The army badge uses the hero's army type at position iDefaultArmy.
				text = main.g_StringTable.GetString(playerInfoHero.m_iArmyType[playerInfoHero.iDefaultArmy].ToString(), "army_type");
				text = "Assets/Resources/Interface/Texture/" + text;
				m_HeroArmy[i].SetIcon(text);
			}
		}
	}

	/// <summary>
	/// Item 0 is a level code, where 0 means no pet, and item 1 is the pet ID. Stats are keyed by
	/// "16101" plus the code padded to three digits, so code 25 gives "16101025". The level caption
	/// splits the code into tens and units with a message after each: 25 shows "2", message 1, "5",
	/// message 2. The icon path is pet_pic with "02" appended.
	/// </summary>
	public virtual void SetPetInfo(MudDataMixedArray mixArray)
	{
		int item_INT = mixArray.GetItem_INT(0);
		if (item_INT == 0)
		{
			m_PanelGenie.Hide();
			m_LblNoGenie.Show();
			return;
		}
		m_PanelGenie.Show();
		m_LblNoGenie.Hide();
		int num = mixArray.GetItem_INT(1);
		m_LblGenieName.SetCaption(main.g_StringTable.GetString(num.ToString(), "pet_name"));
		m_LblGenieAtk.SetCaption(main.g_StringTable.GetString("16101" + item_INT.ToString("D3"), "pet_attack"));
		m_LblGenieDef.SetCaption(main.g_StringTable.GetString("16101" + item_INT.ToString("D3"), "pet_defend"));
		m_LblGenieEin.SetCaption(main.g_StringTable.GetString("16101" + item_INT.ToString("D3"), "pet_army"));
		m_LayoutGenieBuff.ClearAll();
		m_LayoutGenieBuff.ParseMsg(main.g_StringTable.GetString(num.ToString(), "pet_1_detail"));
		int num2 = item_INT / 10;
		int num3 = item_INT % 10;
		string caption = $"{num2}{main.g_StringTable.GetMessage("UIPetInfo_0001")}{num3}{main.g_StringTable.GetMessage("UIPetInfo_0002")}";
		m_LblGenieLv.SetCaption(caption);
		caption = main.g_StringTable.GetString(num.ToString(), "pet_pic");
		string icon = string.Empty;
		icon = "Assets/Resources/Interface/Texture/" + caption + "02";
		m_IconGenie.SetIcon(icon);
	}

	/// <summary>
	/// Data item 0 is skipped and item i goes to slot i-1, so items 1 to 5 fill the five slots.
	/// Each layout is cleared first. An ID of 0 shows an empty-medal icon and a blank name.
	/// </summary>
	public virtual void SetMedalInfo(MudDataMixedArray mixArray)
	{
		for (int i = 1; i < mixArray.GetCount(); i++)
		{
			m_LayoutMedal[i - 1].ClearAll();
			int item_INT = mixArray.GetItem_INT(i);
			if (item_INT == 0)
			{
				m_IconMedal[i - 1].SetIcon("Assets/Resources/Interface/Texture/Icon019");
				m_LblMedal[i - 1].SetCaption(string.Empty);
				continue;
			}
			string icon = "Assets/Resources/Interface/Texture/" + main.g_StringTable.GetString(item_INT.ToString(), "medal_icon");
			m_IconMedal[i - 1].SetIcon(icon);
			m_LblMedal[i - 1].SetCaption(main.g_StringTable.GetString(item_INT.ToString(), "medal_name"));
			m_LayoutMedal[i - 1].ParseMsg(main.g_StringTable.GetString(item_INT.ToString(), "medal_content"));
		}
	}

	/// <summary>
	/// Empties or creates both collections on main.g_PlayerProp, then parses one entry per hero.
	/// Entry items are: 0 ID, 1 default army, 2 an array of two army types, 3 level, 4 rebirth, 5
	/// army, 6 stunt, 7 stunt level, 8 equipment list. Null entries are skipped.
	/// </summary>
	public virtual void SetHeroInfo(MudDataMixedArray mixArray)
	{
		if (main.g_PlayerProp.m_PlayerInfoHero == null)
		{
			main.g_PlayerProp.m_PlayerInfoHero = new System.Collections.Generic.List<cHero>();
		}
		else
		{
			main.g_PlayerProp.m_PlayerInfoHero.Clear();
		}
		if (main.g_PlayerProp.m_PlayerInfoHeroEquipList == null)
		{
			main.g_PlayerProp.m_PlayerInfoHeroEquipList = new System.Collections.Generic.Dictionary<int, cEquipItem[]>();
		}
		else
		{
			main.g_PlayerProp.m_PlayerInfoHeroEquipList.Clear();
		}
		for (int i = 0; i < mixArray.GetCount(); i++)
		{
			cHero cHero = new cHero();
			MudDataMixedArray item_MIXEDARRAY = mixArray.GetItem_MIXEDARRAY(i);
			if (item_MIXEDARRAY == null)
			{
				continue;
			}
			cHero.m_iID = item_MIXEDARRAY.GetItem_INT(0);
			cHero.m_iArmyType[0] = item_MIXEDARRAY.GetItem_INT(1);
			cHero.iDefaultArmy = item_MIXEDARRAY.GetItem_INT(1);
			MudDataMixedArray item_MIXEDARRAY2 = item_MIXEDARRAY.GetItem_MIXEDARRAY(2);
			cHero.m_iArmyType[0] = item_MIXEDARRAY2.GetItem_INT(0);
			cHero.m_iArmyType[1] = item_MIXEDARRAY2.GetItem_INT(1);
			cHero.m_iLevel = item_MIXEDARRAY.GetItem_INT(3);
			cHero.m_iReBirth = item_MIXEDARRAY.GetItem_INT(4);
			cHero.m_iArmy = item_MIXEDARRAY.GetItem_INT(5);
			cHero.m_iStunt = item_MIXEDARRAY.GetItem_INT(6);
			cHero.m_iStuntLevel = item_MIXEDARRAY.GetItem_INT(7);
			// UpdateAbility is called only after every parsed field has been set on the hero.
			cHero.UpdateAbility();
			main.g_PlayerProp.m_PlayerInfoHero.Add(cHero);
			cEquipItem[] array = new cEquipItem[7];
			MudDataMixedArray item_MIXEDARRAY3 = item_MIXEDARRAY.GetItem_MIXEDARRAY(8);
			for (int j = 0; j < item_MIXEDARRAY3.GetCount(); j++)
			{
				MudDataMixedArray item_MIXEDARRAY4 = item_MIXEDARRAY3.GetItem_MIXEDARRAY(j);
				if (item_MIXEDARRAY4 == null)
				{
					continue;
				}
				cEquipItem cEquipItem = new cEquipItem();
				cEquipItem.m_iItemID = item_MIXEDARRAY4.GetItem_INT(0);
				cEquipItem.m_iIndex = item_MIXEDARRAY4.GetItem_INT(1);
				cEquipItem.m_iLevel = item_MIXEDARRAY4.GetItem_INT(2);
				cEquipItem.m_iCrit = item_MIXEDARRAY4.GetItem_INT(3);
				cEquipItem.m_iReboundHurt = item_MIXEDARRAY4.GetItem_INT(4);
				cEquipItem.m_iAntiHurt = item_MIXEDARRAY4.GetItem_INT(5);
				cEquipItem.m_iHaveHoleNum = item_MIXEDARRAY4.GetItem_INT(6);
				MudDataMixedArray item_MIXEDARRAY5 = item_MIXEDARRAY4.GetItem_MIXEDARRAY(7);
				// Sub-arrays 7, 8 and 9 each hold type, value and gem for hole 0, 1 and 2. An
				// absent one leaves that hole's fields as they were.
				if (item_MIXEDARRAY5 != null)
				{
					cEquipItem.m_iHoletype[0] = item_MIXEDARRAY5.GetItem_INT(0);
					cEquipItem.m_iHolevalue[0] = item_MIXEDARRAY5.GetItem_INT(1);
					cEquipItem.m_iHoleGem[0] = item_MIXEDARRAY5.GetItem_INT(2);
				}
				MudDataMixedArray item_MIXEDARRAY6 = item_MIXEDARRAY4.GetItem_MIXEDARRAY(8);
				if (item_MIXEDARRAY6 != null)
				{
					cEquipItem.m_iHoletype[1] = item_MIXEDARRAY6.GetItem_INT(0);
					cEquipItem.m_iHolevalue[1] = item_MIXEDARRAY6.GetItem_INT(1);
					cEquipItem.m_iHoleGem[1] = item_MIXEDARRAY6.GetItem_INT(2);
				}
				MudDataMixedArray item_MIXEDARRAY7 = item_MIXEDARRAY4.GetItem_MIXEDARRAY(9);
				if (item_MIXEDARRAY7 != null)
				{
					cEquipItem.m_iHoletype[2] = item_MIXEDARRAY7.GetItem_INT(0);
					cEquipItem.m_iHolevalue[2] = item_MIXEDARRAY7.GetItem_INT(1);
					cEquipItem.m_iHoleGem[2] = item_MIXEDARRAY7.GetItem_INT(2);
				}
				// m_iIndex is 1-based, so values 1 to 7 map to slots 0 to 6.
				array[cEquipItem.m_iIndex - 1] = cEquipItem;
			}
			// Dictionary.Add throws ArgumentException if two heroes share an ID.
			main.g_PlayerProp.m_PlayerInfoHeroEquipList.Add(cHero.m_iID, array);
		}
	}

	/// <summary>
	/// Item layout: 0 player name, 1 strength, 2 and 3 formation ID and level, 4 formation members,
	/// 5 pet, 6 medals, 7 heroes. Heroes are parsed before formation members so the hero collection
	/// is fresh when slots look heroes up. After refreshing the list, the first parsed hero is
	/// selected.
	/// </summary>
	public virtual void SetPlayerInfo(MudDataMixedArray mixArray)
	{
		SetPlayerID(mixArray.GetItem_STRING(0));
		SetStrength(mixArray.GetItem_INT(1));
		SetFormation(mixArray.GetItem_INT(2), mixArray.GetItem_INT(3));
		SetHeroInfo(mixArray.GetItem_MIXEDARRAY(7));
		SetFormationMember(mixArray.GetItem_MIXEDARRAY(4));
		SetPetInfo(mixArray.GetItem_MIXEDARRAY(5));
		SetMedalInfo(mixArray.GetItem_MIXEDARRAY(6));
		if (main.g_PlayerProp.m_PlayerInfoHero != null && main.g_PlayerProp.m_PlayerInfoHero.Count > 0)
		{
			cHero cHero = main.g_PlayerProp.m_PlayerInfoHero[0] as cHero;
			if (cHero != null)
			{
				m_HeroList.UpdateUI();
				m_HeroList.SelHero(cHero.m_iID, true);
			}
		}
		ShowToFront();
	}

	/// <summary>
	/// Copies the hero's equipment array into m_SelectEIArray and sets each of the seven icons,
	/// using null for an empty slot. It then picks a slot to detail with SelectOneEquip.
	/// </summary>
	public virtual void OnHeroListClick(cHero pHero)
	{
		m_pSelectHero = pHero;
		int iD = pHero.GetID();
		Debug.Log(iD);
		if (main.g_PlayerProp.m_PlayerInfoHeroEquipList.ContainsKey(iD))
		{
			cEquipItem[] value = null;
			if (main.g_PlayerProp.m_PlayerInfoHeroEquipList.TryGetValue(iD, out value))
			{
				m_SelectEIArray = value;
				for (int i = 0; i < 7; i++)
				{
					if (value[i] != null)
					{
						cEquipItem cEquipItem = value[i] as cEquipItem;
						m_EquipIcon[i].SetIcon("Assets/Resources/Interface/Texture/" + cEquipItem.GetItemIcon());
					}
					else
					{
						m_EquipIcon[i].SetIcon(null);
					}
				}
			}
			else
			{
				m_SelectEIArray = null;
			}
		}
		SelectOneEquip();
	}

	/// <summary>
	/// Selects the lowest filled slot. If all seven are empty it selects slot 0, which clears the
	/// details because that slot holds null.
	/// </summary>
	public virtual void SelectOneEquip()
	{
		if (m_SelectEIArray == null)
		{
			return;
		}
		for (int i = 0; i < 7; i++)
		{
			if (m_SelectEIArray[i] != null)
			{
				SelectEquip(i);
				return;
			}
		}
		SelectEquip(0);
	}

	public virtual void OnItemIConClick(cGUIBase obj)
	{
		SelectEquip(obj.m_iTag);
	}

	/// <summary>
	/// A null array clears the detail area, and an index outside 0–6 is ignored. Otherwise the
	/// highlight frame is moved onto the chosen icon's rectangle before the details are filled.
	/// </summary>
	public virtual void SelectEquip(int iIndex)
	{
		if (m_SelectEIArray == null)
		{
			m_ezLayoutName.ClearAll();
			m_ezLayoutINFO.ClearAll();
			m_ezPanelIcon.SetIcon(null);
			return;
		}
		if (iIndex < 0 || iIndex >= 7)
		{
			return;
		}
		m_EquipFrame.m_Rect = m_EquipIcon[iIndex].m_Rect;
		cEquipItem cEquipItem = m_SelectEIArray[iIndex] as cEquipItem;
		if (cEquipItem != null)
		{
			m_ezLayoutName.ClearAll();
			m_ezLayoutName.ParseMsg(cEquipItem.GetNameToolTip());
			string msg = null;
			m_ezLayoutINFO.ClearAll();
			msg = cEquipItem.GetToolTip();
			m_ezLayoutINFO.ParseMsg(msg);
			// The level tooltip goes into the same layout after the general tooltip, with no
			// ClearAll in between.
			msg = cEquipItem.GetLevelToolTip(0);
			m_ezLayoutINFO.ParseMsg(msg);
			m_ezPanelIcon.SetIcon("Assets/Resources/Interface/Texture/" + cEquipItem.GetItemIcon());
		}
		else
		{
			m_ezLayoutName.ClearAll();
			m_ezLayoutINFO.ClearAll();
			m_ezPanelIcon.SetIcon(null);
		}
	}

	/// <summary>
	/// Only positive IDs open the hero form; the placeholder values -1 and 0 do nothing.
	/// </summary>
	public virtual void OnInfo(cGUIBase obj)
	{
		if (m_iFormationHero[obj.m_iTag] > 0)
		{
			int num = m_iFormationHero[obj.m_iTag];
			cHero playerInfoHero = main.g_PlayerProp.GetPlayerInfoHero(num);
			// The (bool) cast uses Unity's Object conversion to check that main.g_DesktopGame
			// still exists before asking it for the form.
			if (playerInfoHero != null && (bool)main.g_DesktopGame && main.g_DesktopGame.GetForm(typeof(cFormHeroInfo)) is cFormHeroInfo cFormHeroInfo)
			{
				cFormHeroInfo.SetHero(playerInfoHero, 2);
				cFormHeroInfo.ShowToFront();
			}
		}
	}
}
