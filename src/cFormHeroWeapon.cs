/*
 * A tab form that lets the player manage one item type held in main.g_PlayerProp. Items can be
 * placed into three hero slots, or two of them can be combined in a merge area, and the outcome is
 * sent as "hero_weapon" text commands through MudServerMgr.SInput. OnNewComponent binds child
 * controls by m_ID and installs their mouse handlers. OnShow calls ReFresh, which resets the
 * selection and merge slots, rebuilds the candidate list from m_BackEquipList, fills the hero
 * icons and attribute totals, and focuses a slot. Clicks, long presses and drags all share
 * m_cSelectEquip, m_MouseDownTime, the slot indexes, m_MergeArray and m_FormHeroWeaponList. Moving
 * an item into a merge slot removes it from the list and sets m_iItemSite to 99; moving it back
 * sets m_iItemSite to 0 again. OnUpdate advances the merge through eStage and sends the final
 * merge command.
 */
using System;
using System.Collections;
using UnityEngine;
using static TcpSocket;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class cFormHeroWeapon : cFormCommonTab
{
	/// <summary>
	/// Merge progress polled by OnUpdate. OnBtnMergrClick sets eMergeStart while the effect plays,
	/// OnUpdate moves to eFinish once the effect is no longer visible, and it returns to eNone
	/// after the merge command is sent.
	/// </summary>
	[Serializable]
	public enum eStage
	{
		eNone,
		eMergeStart,
		eFinish
	}

	public cGUIScrollPanel m_SP;

	public cGUITabControl m_Tab;

	/// <summary>
	/// The item the details pane shows and the action buttons act on. It can come from the list, a
	/// hero slot or a merge slot, and a second quick click on the same item acts on it.
	/// </summary>
	public cEquipItem m_cSelectEquip;

	public cGUILayout m_ezLayoutINFO;

	public cGUILayout m_ezLayoutName;

	public cGUIPanel m_ezPanelIcon;

	public cGUIPanel m_DragPanelIcon;

	public cGUIPanel m_pItemNameBase;

	public cGUIPanel m_pItemInfoBase;

	/// <summary>
	/// Index 0 is shown when the list is empty; index 1 is shown whenever nothing is selected (see
	/// SetItemInfo).
	/// </summary>
	public cGUIPanel[] m_pNoItemBase;

	public cGUIButton m_btnShowEquip;

	public cGUIButton m_btnFunc;

	public cGUIButton m_btnMerge;

	/// <summary>
	/// Three equipped-slot icons indexed by m_iTag, which lines up with m_PersonalEquipArray
	/// positions.
	/// </summary>
	public cGUIItemIcon[] m_HeroIcon;

	/// <summary>
	/// Two merge-slot icons kept in step with m_MergeArray[0] and [1] by SetMergeIcon.
	/// </summary>
	public cGUIItemIcon[] m_MergeIcon;

	public cGUIItemIcon m_FinalIcon;

	public cGUILabel[] m_labCaption;

	public cGUILabel m_labTip;

	public cGUIButton m_btnQuickMerge;

	/// <summary>
	/// Candidate items shown in m_SP. After every rebuild, each item's m_iIndex and its icon's
	/// m_iTag equal its position here, and RemoveAt(m_cSelectEquip.m_iIndex) depends on that.
	/// </summary>
	public ArrayList m_FormHeroWeaponList;

	/// <summary>
	/// Items placed for merging. ClearFormHeroEquip, SetMergeIcon and OnBtnMergrClick touch only
	/// slots 0 and 1.
	/// </summary>
	public cEquipItem[] m_MergeArray;

	public cGUIPanel m_EffectlIcon;

	public int m_iShowEquipType;

	/// <summary>
	/// Set by SetItemInfo: 1 when the selection has m_iItemSite 0, 2 otherwise. It becomes the
	/// first argument of hero_weapon commands, and value 2 triggers the bag-full check.
	/// </summary>
	public int m_iTradType;

	/// <summary>
	/// Time of the first click on an item. A second click on the same item acts only if it comes
	/// within 0.3 s (list) or 0.5 s (hero and merge slots); a slower click restarts the timer.
	/// </summary>
	public float m_MouseDownTime;

	/// <summary>
	/// Hero slot index sent as the second argument of hero_weapon commands.
	/// </summary>
	public int m_iEquipIconIndex;

	/// <summary>
	/// Merge slot that list clicks and the function button fill. It is updated by merge-slot clicks
	/// and long presses.
	/// </summary>
	public int m_iMergeIconIndex;

	public eStage m_iMergeStage;

	/// <summary>
	/// Running totals of main_attr_base for main types 801, 802 and 803, shown in captions 3 to 5.
	/// </summary>
	public int[] m_iItemValue;

	/// <summary>
	/// A single drag icon shared by all drag sources. Its m_EndMouseUp is reassigned on each long
	/// press so the right handler runs when the drag ends.
	/// </summary>
	public cGUIDragIcon m_DragPanel;

	/// <summary>
	/// These array sizes fix how many tagged controls OnNewComponent can store: 2 placeholders, 3
	/// hero icons, 2 merge icons and 6 captions. A tag outside these bounds would throw.
	/// </summary>
	public cFormHeroWeapon()
	{
		this.m_pNoItemBase = new cGUIPanel[2];
		this.m_HeroIcon = new cGUIItemIcon[3];
		this.m_MergeIcon = new cGUIItemIcon[2];
		this.m_labCaption = new cGUILabel[6];
		this.m_FormHeroWeaponList = new ArrayList();
		this.m_MergeArray = new cEquipItem[3];
		this.m_iMergeStage = eStage.eNone;
		this.m_iItemValue = new int[3];
	}

	/// <summary>
	/// Called once per child control. Controls are matched by m_ID, and repeated controls are
	/// stored at their m_iTag. Each lambda casts the sender back to its control type before
	/// forwarding it to the handler.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		switch (obj.m_ID)
		{
		case "ScrollPanel":
			this.m_SP = (cGUIScrollPanel)obj;
			break;
		case "tab":
			this.m_Tab = (cGUITabControl)obj;
			break;
		case "ItemPanel":
			this.m_ezPanelIcon = (cGUIPanel)obj;
			break;
		case "ItemNameBase":
			this.m_pItemNameBase = (cGUIPanel)obj;
			break;
		case "InfoBase":
			this.m_pItemInfoBase = (cGUIPanel)obj;
			break;
		case "LayoutItemName":
			this.m_ezLayoutName = (cGUILayout)obj;
			// Both text layouts are left-aligned rather than centred.
			this.m_ezLayoutName.m_bAlignToCenter = false;
			break;
		case "LayoutInfo":
			this.m_ezLayoutINFO = (cGUILayout)obj;
			this.m_ezLayoutINFO.m_bAlignToCenter = false;
			break;
		case "NoItembase":
			this.m_pNoItemBase[obj.m_iTag] = (cGUIPanel)obj;
			break;
		case "Btnshow":
			this.m_btnShowEquip = (cGUIButton)obj;
			this.m_btnShowEquip.m_OnMouseClick = sender => OnShowEquipClick(sender as cGUIButton);
			break;
		case "ItemIcon":
			this.m_HeroIcon[obj.m_iTag] = (cGUIItemIcon)obj;
			this.m_HeroIcon[obj.m_iTag].m_OnMouseClick = sender => OnHeroEquipItemIconClick(sender as cGUIItemIcon);
			this.m_HeroIcon[obj.m_iTag].m_OnMouseLongDown = sender => OnHeroEquipItemIconLongDown(sender as cGUIItemIcon);
			this.m_HeroIcon[obj.m_iTag].m_OnMouseUp = sender => OnHeroEquipItemIconMouseUp(sender as cGUIItemIcon);
			break;
		case "MergeIcon":
			this.m_MergeIcon[obj.m_iTag] = (cGUIItemIcon)obj;
			this.m_MergeIcon[obj.m_iTag].m_OnMouseClick = sender => OnMergeEquipItemIconClick(sender as cGUIItemIcon);
			this.m_MergeIcon[obj.m_iTag].m_OnMouseLongDown = sender => OnMergeEquipItemIconLongDown(sender as cGUIItemIcon);
			this.m_MergeIcon[obj.m_iTag].m_OnMouseUp = sender => OnMergeEquipItemIconMouseUp(sender as cGUIItemIcon);
			break;
		case "BtnFunc":
			this.m_btnFunc = (cGUIButton)obj;
			this.m_btnFunc.m_OnMouseClick = OnBtnFuncClick;
			break;
		case "btnMerge":
			this.m_btnMerge = (cGUIButton)obj;
			this.m_btnMerge.m_OnMouseClick = OnBtnMergrClick;
			break;
		case "EffectIcon":
			this.m_EffectlIcon = (cGUIPanel)obj;
			break;
		case "finalIcon":
			this.m_FinalIcon = (cGUIItemIcon)obj;
			break;
		case "labInfo":
			this.m_labCaption[obj.m_iTag] = (cGUILabel)obj;
			break;
		case "labelTip":
			this.m_labTip = (cGUILabel)obj;
			break;
		case "btnQuick":
			this.m_btnQuickMerge = (cGUIButton)obj;
			this.m_btnQuickMerge.m_OnMouseClick = OnQuickMergrClick;
			break;
		}
	}

	/// <summary>
	/// Runs after the controls are bound. The effect panel gets an 8-entry icon list played once at
	/// 0.1 s per entry and stays hidden until a merge starts. The final icon starts fully
	/// transparent. The drag icon is created here, added as a child of this form, and kept
	/// invisible and mouse-ignoring until a long press gives it an item.
	/// </summary>
	public override void OnReady()
	{
		OnLanguage();
		m_EffectlIcon.AddIconList(90818000, 8);
		m_EffectlIcon.m_eAnimeMode = cGUIPanel.eAnimMode.once;
		m_EffectlIcon.Hide();
		m_FinalIcon.m_ItemIcon.m_fAlpha = 0f;
		m_EffectlIcon.m_fDeltaTime = 0.1f;
		m_EffectlIcon.SetIgnoreMouse(true);
		m_DragPanel = new cGUIDragIcon();
		m_DragPanel.m_GUIStyle = new GUIStyle();
		m_DragPanel.SetVisible(false);
		m_DragPanel.SetIgnoreMouse(true);
		m_ChildList.Add(m_DragPanel);
	}

	/// <summary>
	/// Captions 0 to 2 are fixed labels here; captions 3 to 5 hold the numeric totals that ReFresh
	/// writes.
	/// </summary>
	public override void OnLanguage()
	{
		m_Tab.m_TabString[0] = main.g_StringTable.GetMessage("UIHeroWeapon_0001");
		m_Tab.m_TabString[1] = main.g_StringTable.GetMessage("UIHeroWeapon_0002");
		m_pNoItemBase[0].SetCaption(main.g_StringTable.GetMessage("UIHeroEquip_0009"));
		m_pNoItemBase[1].SetCaption(main.g_StringTable.GetMessage("UIHeroEquip_0008"));
		m_btnMerge.SetCaption(main.g_StringTable.GetMessage("UIHeroWeapon_0002"));
		m_labCaption[0].SetCaption(main.g_StringTable.GetMessage("UIHeroWeapon_0003"));
		m_labCaption[1].SetCaption(main.g_StringTable.GetMessage("UIHeroWeapon_0004"));
		m_labCaption[2].SetCaption(main.g_StringTable.GetMessage("UIHeroWeapon_0005"));
		m_labTip.SetCaption(main.g_StringTable.GetMessage("UIHeroWeapon_0006"));
		m_btnQuickMerge.SetCaption(main.g_StringTable.GetMessage("UIHeroWeapon_0016"));
	}

	public override void OnShow(cFormCommon pFormCommon)
	{
		// Both tabs use the same level threshold of 60, so below it neither tab is added.
		if (main.g_PlayerProp.iLevel >= 60)
		{
			pFormCommon.AddTab(eFormCommonTab.eTabBanquet);
		}
		if (main.g_PlayerProp.iLevel >= 60)
		{
			pFormCommon.AddTab(eFormCommonTab.eTabHeroWeapon);
		}
		// Making this the current tab before ReFresh means SetSelectIconPlace sees the right tab
		// state when it picks a slot to focus.
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabHeroWeapon);
		ReFresh();
	}

	/// <summary>
	/// Rebuilds the candidate list from the player's data. It filters m_BackEquipList to entries
	/// with m_iItemSite 0 and item type 10208, sorts them with the items' own comparison, then
	/// creates one icon per item in a two-column grid inside m_SP.
	/// </summary>
	public virtual void SetFormEquipItem()
	{
		if (main.g_PlayerProp == null)
		{
			return;
		}
		// Old icons are released before m_SP.m_ChildList is replaced, because the replaced array
		// is no longer reachable afterwards.
		ReleaseListIconTextures();
		m_FormHeroWeaponList = new ArrayList();
		m_SP.m_ChildList = new UnityScript.Lang.Array();
		int iconCount = 0;
		int weaponIndex = 0;
		for (int j = 0; j < main.g_PlayerProp.m_BackEquipList.Count; j++)
		{
			cEquipItem cEquipItem = null;
			object obj = main.g_PlayerProp.m_BackEquipList[j];
			if (!(obj is cEquipItem))
			{
				// Entries that are not already cEquipItem are converted through the Boo runtime
				// before the cast.
				obj = RuntimeServices.Coerce(obj, typeof(cEquipItem));
			}
			cEquipItem = (cEquipItem)obj;
			int itemType = cEquipItem.GetItemType();
			if (cEquipItem.m_iItemSite == 0 && itemType == 10208)
			{
				cEquipItem.m_iIndex = weaponIndex;
				m_FormHeroWeaponList.Add(cEquipItem);
				weaponIndex++;
			}
		}
		// m_iIndex is renumbered below after sorting, so it matches the sorted list position and
		// the icon tag.
		m_FormHeroWeaponList.Sort();
		for (int k = 0; k < m_FormHeroWeaponList.Count; k++)
		{
			cEquipItem weapon = null;
			object entry = m_FormHeroWeaponList[k];
			if (!(entry is cEquipItem))
			{
				entry = RuntimeServices.Coerce(entry, typeof(cEquipItem));
			}
			weapon = (cEquipItem)entry;
			weapon.m_iIndex = k;
			cGUIItemIcon itemIcon = new cGUIItemIcon();
			itemIcon.SetEquipItem(weapon);
			itemIcon.m_iTag = k;
			// Two columns on a 105-unit pitch before scaling. For example, iconCount 3 gives x =
			// 10 + 1*105 = 115 and y = 10 + 1*105 = 115.
			Rect mRect = new Rect(10 + iconCount % 2 * 105, 10 + iconCount / 2 * 105, 100f, 100f);
			mRect = main.g_DesktopGame.GetScaleRect(mRect);
			itemIcon.m_Rect = mRect;
			itemIcon.m_GUIStyle = new GUIStyle();
			itemIcon.m_OnMouseClick = sender => OnItemIConClick(sender as cGUIItemIcon);
			itemIcon.m_OnMouseLongDown = sender => OnItemListLongDown(sender as cGUIItemIcon);
			m_SP.m_ChildList.Add(itemIcon);
			iconCount++;
		}
		// Called after all children are added, so the scroll panel lays out the complete set.
		m_SP.OnReady();
		if (m_FormHeroWeaponList.Count <= 0)
		{
			m_pNoItemBase[0].Show();
			m_pNoItemBase[1].Show();
		}
		else
		{
			// Placeholder 1 is left alone here because SetItemInfo controls it based on the
			// selection.
			m_pNoItemBase[0].Hide();
		}
	}

	/// <summary>
	/// Drop target for a dragged item released on a hero slot. After each search loop, iTag is the
	/// found position, or the array length when the item is not found. Nothing is sent when the
	/// item already sits in this slot or in another slot; both of those cases clear the drag. An
	/// item taken from the list sends "hero_weapon 1 &lt;slot&gt; &lt;GUID&gt;".
	/// </summary>
	public virtual void OnHeroEquipItemIconMouseUp(cGUIItemIcon obj)
	{
		if (main.g_PlayerProp == null)
		{
			return;
		}
		object equipItem = m_DragPanel.GetEquipItem();
		cEquipItem cEquipItem = equipItem as cEquipItem;
		if (cEquipItem != null)
		{
			int iTag;
			for (iTag = 0; iTag < main.g_PlayerProp.m_PersonalEquipArray.Length; iTag++)
			{
				if (cEquipItem == main.g_PlayerProp.m_PersonalEquipArray[iTag])
				{
					break;
				}
			}
			if (obj.m_iTag == iTag)
			{
				Debug.Log("nothing to do");
				return;
			}
			// The item is worn in a different slot. Both branches below clear the drag and return
			// without sending anything.
			if (iTag < main.g_PlayerProp.m_PersonalEquipArray.Length)
			{
				if (main.g_PlayerProp.m_PersonalEquipArray[obj.m_iTag] != cEquipItem)
				{
					Debug.Log("not support swap");
					m_DragPanel.SetObj(null);
					return;
				}
				Debug.Log("doesn't know !");
				m_DragPanel.SetObj(null);
				return;
			}
			for (iTag = 0; iTag < m_FormHeroWeaponList.Count; iTag++)
			{
				if (cEquipItem == m_FormHeroWeaponList[iTag])
				{
					break;
				}
			}
			if (iTag < m_FormHeroWeaponList.Count)
			{
				m_cSelectEquip = cEquipItem;
				m_iShowEquipType = obj.m_iTag;
				m_iEquipIconIndex = obj.m_iTag;
				string msg = "hero_weapon " + "1" + " " + m_iEquipIconIndex + " " + m_cSelectEquip.m_strGUID;
				MudServerMgr.SInput.SendData(msg);
				m_DragPanel.SetObj(null);
			}
		}
		SetItemInfo();
	}

	/// <summary>
	/// Starts a drag from a hero slot. The pressed icon is highlighted with ShowSelect(0) and the
	/// others are cleared with ShowSelect(1). The drag is anchored at the top-left of cFormCommon's
	/// tab rect and ends in OnDragPanelMouseUp.
	/// </summary>
	public virtual void OnHeroEquipItemIconLongDown(cGUIItemIcon obj)
	{
		if (main.g_PlayerProp == null)
		{
			return;
		}
		for (int i = 0; i < 3; i++)
		{
			m_HeroIcon[i].ShowSelect(1);
		}
		obj.ShowSelect(0);
		if (main.g_PlayerProp.m_PersonalEquipArray[obj.m_iTag] != null)
		{
			m_cSelectEquip = main.g_PlayerProp.m_PersonalEquipArray[obj.m_iTag];
			cFormCommon cFormCommon = (object)main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
			m_DragPanel.m_EndMouseUp = OnDragPanelMouseUp;
			m_DragPanel.SetEquipItem(m_cSelectEquip, obj.m_iTag, new Rect(cFormCommon.m_Tab.m_Rect.x, cFormCommon.m_Tab.m_Rect.y, 0f, 0f));
		}
		else if (m_cSelectEquip != null)
		{
			// The pressed slot is empty, so this assignment sets the selection to null when the
			// previous selection had m_iItemSite 2.
			if (m_cSelectEquip.m_iItemSite == 2)
			{
				m_cSelectEquip = main.g_PlayerProp.m_PersonalEquipArray[obj.m_iTag];
			}
		}
		m_iShowEquipType = obj.m_iTag;
		m_iEquipIconIndex = obj.m_iTag;
	}

	/// <summary>
	/// End handler for drags started from the list. It only logs. Placing the item is done by the
	/// hero or merge icon MouseUp handlers, which read the item from m_DragPanel.
	/// </summary>
	public virtual void OnDragPanelFromListMouseUp(object pIE)
	{
		Debug.Log("OnDragListMouseUp");
		if (main.g_PlayerProp == null)
		{
			return;
		}
		cEquipItem cEquipItem = pIE as cEquipItem;
		if (cEquipItem != null)
		{
			Debug.Log("from list without wearing it");
		}
		else
		{
			Debug.Log("already get data to another listener");
		}
	}

	/// <summary>
	/// End handler for drags started from a hero slot. If the dragged item is still equipped, it
	/// sends "hero_weapon 2" with the slot recorded at long press and the item's GUID. It then
	/// moves the slot indexes to where the item was found.
	/// </summary>
	public virtual void OnDragPanelMouseUp(object pIE)
	{
		Debug.Log("OnDragPanelMouseUp");
		if (main.g_PlayerProp == null)
		{
			return;
		}
		cEquipItem cEquipItem = pIE as cEquipItem;
		if (cEquipItem != null)
		{
			int iTag;
			for (iTag = 0; iTag < main.g_PlayerProp.m_PersonalEquipArray.Length; iTag++)
			{
				if (cEquipItem == main.g_PlayerProp.m_PersonalEquipArray[iTag])
				{
					break;
				}
			}
			if (iTag < main.g_PlayerProp.m_PersonalEquipArray.Length)
			{
				cGUIForm cGUIForm = main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
				if (cGUIForm == null)
				{
					return;
				}
				// With m_iTradType 2 and a full bag, message 12701001 is shown through cFormSysVIM
				// and no command is sent.
				if (m_iTradType == 2 && main.g_PlayerProp.GetEquipItemNum() >= main.g_PlayerProp.iMaxBagSize)
				{
					string text = null;
					text = main.g_StringTable.GetString("12701001");
					((cFormSysVIM)cGUIForm).Parse(text);
					return;
				}
				string msg = null;
				msg = "hero_weapon 2 " + m_iEquipIconIndex + " " + main.g_PlayerProp.m_PersonalEquipArray[iTag].m_strGUID;
				MudServerMgr.SInput.SendData(msg);
				m_iShowEquipType = iTag;
				m_iEquipIconIndex = iTag;
			}
			else
			{
				Debug.Log("drag some list weapon and mouse up without wearing it");
			}
		}
		SetItemInfo();
	}

	/// <summary>
	/// Starts a drag from a list icon after highlighting it. m_cSelectEquip was just read from the
	/// same list position, so the first branch runs whenever that entry is non-null. Both tabs set
	/// up the same drag, which ends in OnDragPanelFromListMouseUp.
	/// </summary>
	public virtual void OnItemListLongDown(cGUIItemIcon obj)
	{
		if (main.g_PlayerProp == null)
		{
			return;
		}
		for (int i = 0; i < m_SP.m_ChildList.length; i++)
		{
			cGUIItemIcon cGUIItemIcon = (cGUIItemIcon)m_SP.m_ChildList[i];
			cGUIItemIcon.ShowSelect(1);
		}
		object selected = m_FormHeroWeaponList[obj.m_iTag];
		if (!(selected is cEquipItem))
		{
			selected = RuntimeServices.Coerce(selected, typeof(cEquipItem));
		}
		m_cSelectEquip = (cEquipItem)selected;
		obj.ShowSelect(0);
		cFormCommon cFormCommon = (object)main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
		if (m_cSelectEquip != null && RuntimeServices.EqualityOperator(m_FormHeroWeaponList[obj.m_iTag], m_cSelectEquip))
		{
			switch (m_Tab.m_TabIndex)
			{
			case 0:
				m_DragPanel.m_EndMouseUp = OnDragPanelFromListMouseUp;
				m_DragPanel.SetEquipItem(m_cSelectEquip, obj.m_iTag, new Rect(cFormCommon.m_Tab.m_Rect.x, cFormCommon.m_Tab.m_Rect.y, 0f, 0f));
				break;
			case 1:
				m_DragPanel.m_EndMouseUp = OnDragPanelFromListMouseUp;
				m_DragPanel.SetEquipItem(m_cSelectEquip, obj.m_iTag, new Rect(cFormCommon.m_Tab.m_Rect.x, cFormCommon.m_Tab.m_Rect.y, 0f, 0f));
				break;
			}
		}
		else
		{
			object backItem = main.g_PlayerProp.m_BackEquipList[obj.m_iTag];
			if (!(backItem is cEquipItem))
			{
				backItem = RuntimeServices.Coerce(backItem, typeof(cEquipItem));
			}
			m_cSelectEquip = (cEquipItem)backItem;
		}
	}

	/// <summary>
	/// Rebuilds only the icons from the current m_FormHeroWeaponList, without reloading from player
	/// data or sorting. It is used after local moves between the list and the merge slots.
	/// Renumbering m_iIndex here keeps RemoveAt(m_cSelectEquip.m_iIndex) pointing at the right
	/// entry.
	/// </summary>
	public virtual void SetFormEquipItemFake()
	{
		int iconCount = 0;
		if (main.g_PlayerProp == null)
		{
			return;
		}
		ReleaseListIconTextures();
		m_SP.m_ChildList = new UnityScript.Lang.Array();
		for (int i = 0; i < m_FormHeroWeaponList.Count; i++)
		{
			cEquipItem cEquipItem = null;
			object obj = m_FormHeroWeaponList[i];
			if (!(obj is cEquipItem))
			{
				obj = RuntimeServices.Coerce(obj, typeof(cEquipItem));
			}
			cEquipItem = (cEquipItem)obj;
			// A null entry ends the rebuild immediately, skipping m_SP.OnReady and the placeholder
			// update.
			if (cEquipItem == null)
			{
				return;
			}
			cEquipItem.m_iIndex = i;
			cGUIItemIcon cGUIItemIcon = new cGUIItemIcon();
			cGUIItemIcon.SetEquipItem(cEquipItem);
			cGUIItemIcon.m_iTag = i;
			// Same grid as SetFormEquipItem but with a 110-unit pitch. For example, iconCount 2
			// gives x = 10 and y = 10 + 1*110 = 120.
			Rect mRect = new Rect(10 + iconCount % 2 * 110, 10 + iconCount / 2 * 110, 100f, 100f);
			mRect = main.g_DesktopGame.GetScaleRect(mRect);
			cGUIItemIcon.m_Rect = mRect;
			cGUIItemIcon.m_GUIStyle = new GUIStyle();
			cGUIItemIcon.m_OnMouseClick = sender => OnItemIConClick(sender as cGUIItemIcon);
			cGUIItemIcon.m_OnMouseLongDown = sender => OnItemListLongDown(sender as cGUIItemIcon);
			m_SP.m_ChildList.Add(cGUIItemIcon);
			iconCount++;
		}
		m_SP.OnReady();
		if (m_FormHeroWeaponList.Count <= 0)
		{
			m_pNoItemBase[0].Show();
			m_pNoItemBase[1].Show();
		}
		else
		{
			m_pNoItemBase[0].Hide();
		}
	}

	/// <summary>
	/// Fills the details pane from m_cSelectEquip and derives m_iTradType from m_iItemSite. For
	/// example, an item sitting in a merge slot has site 99, so it gets type 2 and caption
	/// UIHeroWeapon_0010. With no selection, the pane is cleared and placeholder 1 is shown.
	/// </summary>
	public virtual void SetItemInfo()
	{
		if (m_cSelectEquip != null)
		{
			string msg = null;
			int iconId = m_cSelectEquip.GetItemIcon();
			// The icon path is built from a fixed resource folder plus the item's numeric icon id.
			msg = "Assets/Resources/Interface/Texture/" + iconId;
			m_ezPanelIcon.SetIcon(msg);
			m_btnShowEquip.Show();
			m_ezLayoutName.ClearAll();
			m_ezLayoutName.ParseMsg(m_cSelectEquip.GetNameToolTip());
			string toolTip = null;
			m_ezLayoutINFO.ClearAll();
			toolTip = m_cSelectEquip.GetToolTip();
			m_ezLayoutINFO.ParseMsg(toolTip);
			int itemSite = m_cSelectEquip.m_iItemSite;
			if (itemSite == 0)
			{
				m_iTradType = 1;
				if (m_Tab.m_TabIndex == 0)
				{
					m_btnFunc.SetCaption(main.g_StringTable.GetMessage("UIHeroWeapon_0011"));
				}
				else
				{
					m_btnFunc.SetCaption(main.g_StringTable.GetMessage("UIHeroWeapon_0012"));
				}
			}
			else
			{
				m_btnFunc.SetCaption(main.g_StringTable.GetMessage("UIHeroWeapon_0010"));
				m_iTradType = 2;
			}
			m_btnFunc.Show();
			m_pNoItemBase[1].Hide();
		}
		else
		{
			m_ezLayoutINFO.ClearAll();
			m_ezLayoutName.ClearAll();
			m_ezPanelIcon.SetIcon(null);
			m_btnShowEquip.Hide();
			m_btnFunc.Hide();
			m_pNoItemBase[1].Show();
		}
	}

	/// <summary>
	/// Posts the selected item into the chat channel form. Nothing happens when no item is
	/// selected.
	/// </summary>
	public virtual void OnShowEquipClick(cGUIButton obj)
	{
		if (m_cSelectEquip != null)
		{
			cFormChannel cFormChannel = (object)main.g_DesktopGame.GetForm(typeof(cFormChannel)) as cFormChannel;
			cFormChannel.PostLink(m_cSelectEquip, 0);
		}
	}

	/// <summary>
	/// List click. The first click selects the item and records the time. A second click on the
	/// same entry within 0.3 s acts: tab 0 sends hero_weapon, and tab 1 moves the item into the
	/// current merge slot. For example, clicks at 10.0 s and 10.2 s act, while a second click at
	/// 10.4 s only restarts the timer.
	/// </summary>
	public virtual void OnItemIConClick(cGUIItemIcon cbtn)
	{
		if (main.g_PlayerProp == null)
		{
			return;
		}
		for (int i = 0; i < m_SP.m_ChildList.length; i++)
		{
			cGUIItemIcon cGUIItemIcon = (cGUIItemIcon)m_SP.m_ChildList[i];
			cGUIItemIcon.ShowSelect(1);
		}
		object selected = m_FormHeroWeaponList[cbtn.m_iTag];
		if (!(selected is cEquipItem))
		{
			selected = RuntimeServices.Coerce(selected, typeof(cEquipItem));
		}
		// The previous selection is kept because m_cSelectEquip is overwritten on the next line,
		// and the double-click test needs the old value.
		cEquipItem previousSelect = m_cSelectEquip;
		m_cSelectEquip = (cEquipItem)selected;
		cbtn.ShowSelect(0);
		if (previousSelect != null && RuntimeServices.EqualityOperator(m_FormHeroWeaponList[cbtn.m_iTag], previousSelect))
		{
			float elapsed = 0f;
			elapsed = Time.realtimeSinceStartup - m_MouseDownTime;
			if (!(elapsed >= 0.3f))
			{
				switch (m_Tab.m_TabIndex)
				{
				case 0:
				{
					string msg = null;
					msg = "hero_weapon " + m_iTradType + " " + m_iEquipIconIndex + " " + m_cSelectEquip.m_strGUID;
					MudServerMgr.SInput.SendData(msg);
					break;
				}
				case 1:
					if (RuntimeServices.EqualityOperator(m_MergeArray[m_iMergeIconIndex], null))
					{
						cEquipItem[] mergeArray = m_MergeArray;
						int mergeIndex = m_iMergeIconIndex;
						object listItem = m_FormHeroWeaponList[cbtn.m_iTag];
						if (!(listItem is cEquipItem))
						{
							listItem = RuntimeServices.Coerce(listItem, typeof(cEquipItem));
						}
						// Moving into an empty merge slot: the item is marked with site 99, taken
						// out of the list, and the icons are rebuilt so the remaining tags are
						// renumbered.
						mergeArray[mergeIndex] = (cEquipItem)listItem;
						m_MergeArray[m_iMergeIconIndex].m_iItemSite = 99;
						m_FormHeroWeaponList.RemoveAt(cbtn.m_iTag);
						m_cSelectEquip = null;
						SetMergeIcon();
						SetFormEquipItemFake();
						// Moves focus to the other merge slot if it is empty, so the next
						// double-click fills it. OnMergeEquipItemIconClick sets m_iMergeIconIndex
						// accordingly.
						if (m_iMergeIconIndex == 1 && RuntimeServices.EqualityOperator(m_MergeArray[0], null))
						{
							OnMergeEquipItemIconClick(m_MergeIcon[0]);
						}
						else if (m_iMergeIconIndex == 0 && RuntimeServices.EqualityOperator(m_MergeArray[1], null))
						{
							OnMergeEquipItemIconClick(m_MergeIcon[1]);
						}
					}
					else
					{
						m_MergeArray[m_iMergeIconIndex].m_iItemSite = 0;
						// The displaced merge item is appended to the end of the list, so
						// cbtn.m_iTag still indexes the clicked entry on the next line.
						m_FormHeroWeaponList.Add(m_MergeArray[m_iMergeIconIndex]);
						cEquipItem[] mergeArray2 = m_MergeArray;
						int mergeIndex2 = m_iMergeIconIndex;
						object listItem2 = m_FormHeroWeaponList[cbtn.m_iTag];
						if (!(listItem2 is cEquipItem))
						{
							listItem2 = RuntimeServices.Coerce(listItem2, typeof(cEquipItem));
						}
						mergeArray2[mergeIndex2] = (cEquipItem)listItem2;
						m_MergeArray[m_iMergeIconIndex].m_iItemSite = 99;
						m_FormHeroWeaponList.RemoveAt(cbtn.m_iTag);
						m_cSelectEquip = null;
						SetMergeIcon();
						SetFormEquipItemFake();
					}
					break;
				}
			}
			else
			{
				m_MouseDownTime = Time.realtimeSinceStartup;
				SetMergeIcon();
			}
		}
		else
		{
			object backItem = m_FormHeroWeaponList[cbtn.m_iTag];
			if (!(backItem is cEquipItem))
			{
				backItem = RuntimeServices.Coerce(backItem, typeof(cEquipItem));
			}
			m_cSelectEquip = (cEquipItem)backItem;
			m_MouseDownTime = Time.realtimeSinceStartup;
		}
		SetItemInfo();
	}

	/// <summary>
	/// Merge-slot click. The first click on a filled slot selects its item. A second click within
	/// 0.5 s returns the item to the end of the list with site 0 and empties the slot. Clicking an
	/// empty slot clears the selection. This slot always becomes m_iMergeIconIndex, the target for
	/// later list clicks.
	/// </summary>
	public virtual void OnMergeEquipItemIconClick(cGUIItemIcon cbtn)
	{
		if (main.g_PlayerProp == null)
		{
			return;
		}
		for (int i = 0; i < 2; i++)
		{
			m_MergeIcon[i].ShowSelect(1);
		}
		cbtn.ShowSelect(0);
		if (m_MergeArray[cbtn.m_iTag] != null)
		{
			if (m_cSelectEquip != null && RuntimeServices.EqualityOperator(m_MergeArray[cbtn.m_iTag], m_cSelectEquip))
			{
				float elapsed = 0f;
				elapsed = Time.realtimeSinceStartup - m_MouseDownTime;
				if (!(elapsed >= 0.5f))
				{
					if (m_MergeArray[cbtn.m_iTag] != null)
					{
						m_MergeArray[cbtn.m_iTag].m_iItemSite = 0;
						m_FormHeroWeaponList.Add(m_MergeArray[cbtn.m_iTag]);
						m_MergeArray[cbtn.m_iTag] = null;
					}
					SetFormEquipItemFake();
				}
				else
				{
					m_MouseDownTime = Time.realtimeSinceStartup;
				}
			}
			else
			{
				m_cSelectEquip = m_MergeArray[cbtn.m_iTag];
				m_MouseDownTime = Time.realtimeSinceStartup;
			}
		}
		else
		{
			m_cSelectEquip = null;
		}
		SetItemInfo();
		SetMergeIcon();
		m_iMergeIconIndex = cbtn.m_iTag;
	}

	/// <summary>
	/// Hero-slot click. The first click selects the equipped item, and a second click within 0.5 s
	/// sends "hero_weapon &lt;m_iTradType&gt; &lt;slot&gt; &lt;GUID&gt;". The slot indexes are
	/// updated only at the end, but on the second click they already equal this slot from the first
	/// click.
	/// </summary>
	public virtual void OnHeroEquipItemIconClick(cGUIItemIcon cbtn)
	{
		if (main.g_PlayerProp == null)
		{
			return;
		}
		for (int i = 0; i < 3; i++)
		{
			m_HeroIcon[i].ShowSelect(1);
		}
		cbtn.ShowSelect(0);
		if (main.g_PlayerProp.m_PersonalEquipArray[cbtn.m_iTag] != null)
		{
			if (m_cSelectEquip != null && RuntimeServices.EqualityOperator(main.g_PlayerProp.m_PersonalEquipArray[cbtn.m_iTag], m_cSelectEquip))
			{
				float elapsed = 0f;
				elapsed = Time.realtimeSinceStartup - m_MouseDownTime;
				if (!(elapsed >= 0.5f))
				{
					cGUIForm cGUIForm = main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
					if (cGUIForm == null)
					{
						return;
					}
					// Same bag-full guard as in OnDragPanelMouseUp. The early returns also skip
					// the slot index updates at the end of this method.
					if (m_iTradType == 2 && main.g_PlayerProp.GetEquipItemNum() >= main.g_PlayerProp.iMaxBagSize)
					{
						string text = null;
						text = main.g_StringTable.GetString("12701001");
						((cFormSysVIM)cGUIForm).Parse(text);
						return;
					}
					string msg = null;
					msg = "hero_weapon " + m_iTradType + " " + m_iEquipIconIndex + " " + m_cSelectEquip.m_strGUID;
					MudServerMgr.SInput.SendData(msg);
				}
				else
				{
					m_MouseDownTime = Time.realtimeSinceStartup;
				}
			}
			else
			{
				m_cSelectEquip = main.g_PlayerProp.m_PersonalEquipArray[cbtn.m_iTag];
				m_MouseDownTime = Time.realtimeSinceStartup;
			}
		}
		else if (m_cSelectEquip != null)
		{
			if (m_cSelectEquip.m_iItemSite == 2)
			{
				m_cSelectEquip = main.g_PlayerProp.m_PersonalEquipArray[cbtn.m_iTag];
			}
		}
		SetItemInfo();
		m_iShowEquipType = cbtn.m_iTag;
		m_iEquipIconIndex = cbtn.m_iTag;
	}

	/// <summary>
	/// Validates the two merge slots and starts the merge animation. Both slots must be filled with
	/// the same m_iItemID, and both levels must be below 20. For example, levels 5 and 7 proceed,
	/// while levels 20 and 3 show UIHeroWeapon_0013. The preview uses the next_id looked up for
	/// slot 0's item, and OnUpdate sends the actual command.
	/// </summary>
	public virtual void OnBtnMergrClick(cGUIBase obj)
	{
		cGUIForm cGUIForm = main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
		if (cGUIForm == null)
		{
			return;
		}
		string text = null;
		if (m_MergeArray[0] != null && m_MergeArray[1] != null)
		{
			if (m_MergeArray[0].m_iItemID != m_MergeArray[1].m_iItemID)
			{
				text = main.g_StringTable.GetMessage("UIHeroWeapon_0007");
				((cFormSysVIM)cGUIForm).Parse(text);
			}
			else if (m_MergeArray[0].m_iLevel >= 20 || m_MergeArray[1].m_iLevel >= 20)
			{
				text = main.g_StringTable.GetMessage("UIHeroWeapon_0013");
				((cFormSysVIM)cGUIForm).Parse(text);
			}
			else
			{
				int nextId = main.g_StringTable.GetInt(m_MergeArray[0].m_iItemID.ToString(), "next_id");
				cEquipItem nextItem = new cEquipItem(nextId);
				m_FinalIcon.SetEquipItem(nextItem);
				m_iMergeStage = eStage.eMergeStart;
				m_FinalIcon.ShowHideIcon(1);
				m_MergeIcon[0].ShowHideIcon(-1);
				m_MergeIcon[1].ShowHideIcon(-1);
				m_EffectlIcon.SetAnimate(true);
				m_EffectlIcon.Show();
			}
		}
		else
		{
			text = main.g_StringTable.GetMessage("UIHeroWeapon_0007");
			((cFormSysVIM)cGUIForm).Parse(text);
		}
	}

	/// <summary>
	/// Asks for confirmation through cFormMultiUse before a quick merge. The answer comes back in
	/// OnQuickClick.
	/// </summary>
	public virtual void OnQuickMergrClick(cGUIBase obj)
	{
		cFormMultiUse cFormMultiUse = (object)main.g_DesktopGame.GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
		cFormMultiUse.m_OnSelected = OnQuickClick;
		cFormMultiUse.SetContent(main.g_StringTable.GetMessage("UIHeroWeapon_0014"), main.g_StringTable.GetMessage("UIHeroWeapon_0015"));
		cFormMultiUse.Popup();
	}

	/// <summary>
	/// Only choice 0 sends "hero_weapon 4"; any other index does nothing.
	/// </summary>
	public virtual void OnQuickClick(int index)
	{
		if (index == 0)
		{
			MudServerMgr.SInput.SendData("hero_weapon 4");
		}
	}

	/// <summary>
	/// Drop target for a dragged item released on a merge slot. An item found in the list fills the
	/// slot. If the slot was occupied, its old item is first appended back to the list. The list
	/// entry is located through m_cSelectEquip.m_iIndex, which the list long press set to the
	/// dragged item.
	/// </summary>
	public virtual void OnMergeEquipItemIconMouseUp(cGUIItemIcon obj)
	{
		if (main.g_PlayerProp == null)
		{
			return;
		}
		object equipItem = m_DragPanel.GetEquipItem();
		cEquipItem cEquipItem = equipItem as cEquipItem;
		if (cEquipItem != null)
		{
			int iTag;
			for (iTag = 0; iTag < m_MergeIcon.Length; iTag++)
			{
				if (RuntimeServices.EqualityOperator(cEquipItem, m_MergeIcon[iTag]))
				{
					break;
				}
			}
			if (obj.m_iTag == iTag)
			{
				Debug.Log("nothing to do");
				return;
			}
			if (iTag < m_MergeIcon.Length)
			{
				if (!RuntimeServices.EqualityOperator(m_MergeIcon[obj.m_iTag], cEquipItem))
				{
					Debug.Log("not support swap");
					m_DragPanel.SetObj(null);
					return;
				}
				Debug.Log("doesn't know !");
				m_DragPanel.SetObj(null);
				return;
			}
			for (iTag = 0; iTag < m_FormHeroWeaponList.Count; iTag++)
			{
				if (cEquipItem == m_FormHeroWeaponList[iTag])
				{
					break;
				}
			}
			if (iTag < m_FormHeroWeaponList.Count)
			{
				if (m_MergeArray[obj.m_iTag] != null)
				{
					m_MergeArray[obj.m_iTag].m_iItemSite = 0;
					// Appending before the removal keeps m_cSelectEquip.m_iIndex valid, because
					// positions before the end of the list do not shift.
					m_FormHeroWeaponList.Add(m_MergeArray[obj.m_iTag]);
					cEquipItem[] mergeArray = m_MergeArray;
					int mergeIndex = obj.m_iTag;
					object listItem = m_FormHeroWeaponList[m_cSelectEquip.m_iIndex];
					if (!(listItem is cEquipItem))
					{
						listItem = RuntimeServices.Coerce(listItem, typeof(cEquipItem));
					}
					mergeArray[mergeIndex] = (cEquipItem)listItem;
					m_cSelectEquip.m_iItemSite = 99;
					m_FormHeroWeaponList.RemoveAt(m_cSelectEquip.m_iIndex);
					m_cSelectEquip = null;
					SetMergeIcon();
					SetFormEquipItemFake();
				}
				else
				{
					cEquipItem[] mergeArray2 = m_MergeArray;
					int mergeIndex2 = obj.m_iTag;
					object listItem2 = m_FormHeroWeaponList[m_cSelectEquip.m_iIndex];
					if (!(listItem2 is cEquipItem))
					{
						listItem2 = RuntimeServices.Coerce(listItem2, typeof(cEquipItem));
					}
					mergeArray2[mergeIndex2] = (cEquipItem)listItem2;
					m_MergeArray[obj.m_iTag].m_iItemSite = 99;
					m_FormHeroWeaponList.RemoveAt(m_cSelectEquip.m_iIndex);
					m_DragPanel.SetObj(null);
					m_cSelectEquip = null;
					SetMergeIcon();
					SetFormEquipItemFake();
				}
			}
		}
		m_iShowEquipType = obj.m_iTag;
		m_iEquipIconIndex = obj.m_iTag;
		SetItemInfo();
	}

	/// <summary>
	/// End handler for drags started from a merge slot. If the dragged item is still in a merge
	/// slot when the drag ends, it is returned to the list with site 0 and the slot is emptied.
	/// </summary>
	public virtual void OnMergeDragPanelMouseUp(object pIE)
	{
		if (main.g_PlayerProp == null)
		{
			return;
		}
		cEquipItem cEquipItem = pIE as cEquipItem;
		if (cEquipItem != null)
		{
			int iTag;
			for (iTag = 0; iTag < m_MergeArray.Length; iTag++)
			{
				if (cEquipItem == m_MergeArray[iTag])
				{
					break;
				}
			}
			if (iTag < m_MergeArray.Length)
			{
				// m_cSelectEquip is the same item here, because OnMergeEquipItemIconLongDown set
				// it before the drag began.
				m_cSelectEquip.m_iItemSite = 0;
				m_FormHeroWeaponList.Add(cEquipItem);
				m_MergeArray[iTag] = null;
				m_cSelectEquip = null;
				SetMergeIcon();
				SetFormEquipItemFake();
			}
			else
			{
				Debug.Log("drag some list weapon and mouse up without wearing it");
			}
		}
		SetItemInfo();
	}

	/// <summary>
	/// Starts a drag from a filled merge slot, ending in OnMergeDragPanelMouseUp. Whether or not
	/// the slot is filled, the pressed slot becomes m_iMergeIconIndex.
	/// </summary>
	public virtual void OnMergeEquipItemIconLongDown(cGUIItemIcon cbtn)
	{
		if (main.g_PlayerProp == null)
		{
			return;
		}
		for (int i = 0; i < m_MergeIcon.Length; i++)
		{
			if (!RuntimeServices.EqualityOperator(m_MergeIcon[i], null))
			{
				m_MergeIcon[i].ShowSelect(1);
			}
		}
		cbtn.ShowSelect(0);
		if (m_MergeArray[cbtn.m_iTag] != null)
		{
			m_cSelectEquip = m_MergeArray[cbtn.m_iTag];
			cFormCommon cFormCommon = (object)main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
			m_DragPanel.m_EndMouseUp = OnMergeDragPanelMouseUp;
			m_DragPanel.SetEquipItem(m_cSelectEquip, cbtn.m_iTag, new Rect(cFormCommon.m_Tab.m_Rect.x, cFormCommon.m_Tab.m_Rect.y, 0f, 0f));
		}
		SetMergeIcon();
		m_iMergeIconIndex = cbtn.m_iTag;
	}

	/// <summary>
	/// The function button acts on m_cSelectEquip, which is dereferenced in both tabs, so a
	/// selection has to exist. SetItemInfo hides the button when there is none. Tab 0 sends
	/// hero_weapon. Tab 1 fills the current merge slot, returns a site-99 selection to the list, or
	/// swaps the selection with the slot's item. Afterwards, focus moves to the next empty slot.
	/// </summary>
	public virtual void OnBtnFuncClick(cGUIBase obj)
	{
		cGUIForm cGUIForm = main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
		if (cGUIForm == null)
		{
			return;
		}
		string text = null;
		// The bag-full guard applies only on tab 0; merge moves on tab 1 never check it.
		if (m_Tab.m_TabIndex == 0 && m_iTradType == 2 && main.g_PlayerProp.GetEquipItemNum() >= main.g_PlayerProp.iMaxBagSize)
		{
			text = main.g_StringTable.GetString("12701001");
			((cFormSysVIM)cGUIForm).Parse(text);
		}
		else
		{
			switch (m_Tab.m_TabIndex)
			{
			case 0:
			{
				string msg = null;
				msg = "hero_weapon " + m_iTradType + " " + m_iEquipIconIndex + " " + m_cSelectEquip.m_strGUID;
				MudServerMgr.SInput.SendData(msg);
				break;
			}
			case 1:
				if (RuntimeServices.EqualityOperator(m_MergeArray[m_iMergeIconIndex], null))
				{
					cEquipItem[] mergeArray = m_MergeArray;
					int mergeIndex = m_iMergeIconIndex;
					object listItem = m_FormHeroWeaponList[m_cSelectEquip.m_iIndex];
					if (!(listItem is cEquipItem))
					{
						listItem = RuntimeServices.Coerce(listItem, typeof(cEquipItem));
					}
					mergeArray[mergeIndex] = (cEquipItem)listItem;
					m_MergeArray[m_iMergeIconIndex].m_iItemSite = 99;
					m_FormHeroWeaponList.RemoveAt(m_cSelectEquip.m_iIndex);
					m_cSelectEquip = null;
					SetMergeIcon();
					SetFormEquipItemFake();
				}
				else if (m_cSelectEquip.m_iItemSite == 99)
				{
					m_cSelectEquip.m_iItemSite = 0;
					m_FormHeroWeaponList.Add(m_cSelectEquip);
					m_MergeArray[m_iMergeIconIndex] = null;
					m_cSelectEquip = null;
					SetMergeIcon();
					SetFormEquipItemFake();
				}
				else
				{
					m_MergeArray[m_iMergeIconIndex].m_iItemSite = 0;
					m_FormHeroWeaponList.Add(m_MergeArray[m_iMergeIconIndex]);
					cEquipItem[] mergeArray2 = m_MergeArray;
					int mergeIndex2 = m_iMergeIconIndex;
					object listItem2 = m_FormHeroWeaponList[m_cSelectEquip.m_iIndex];
					if (!(listItem2 is cEquipItem))
					{
						listItem2 = RuntimeServices.Coerce(listItem2, typeof(cEquipItem));
					}
					mergeArray2[mergeIndex2] = (cEquipItem)listItem2;
					m_cSelectEquip.m_iItemSite = 99;
					m_FormHeroWeaponList.RemoveAt(m_cSelectEquip.m_iIndex);
					m_cSelectEquip = null;
					SetMergeIcon();
					SetFormEquipItemFake();
				}
				break;
			}
			SetItemInfo();
			SetSelectIconPlace();
		}
	}

	/// <summary>
	/// Drives the merge stages each frame. eMergeStart becomes eFinish once the effect panel is no
	/// longer visible. eFinish waits until m_FinalIcon.m_fAlpha reaches 1 and both slots are
	/// filled, then sends "hero_weapon 3 &lt;GUID0&gt; &lt;GUID1&gt;" and returns to eNone. It
	/// stays in eFinish while either slot is empty.
	/// </summary>
	public override void OnUpdate(bool type)
	{
		base.OnUpdate(false);
		switch (m_iMergeStage)
		{
		case eStage.eMergeStart:
			if (!m_EffectlIcon.IsVisible())
			{
				m_iMergeStage = eStage.eFinish;
			}
			break;
		case eStage.eFinish:
		{
			if (m_FinalIcon.m_fAlpha < 1f || m_MergeArray[0] == null || m_MergeArray[1] == null)
			{
				break;
			}
			string msg = null;
			msg = "hero_weapon " + 3 + " " + m_MergeArray[0].m_strGUID + " " + m_MergeArray[1].m_strGUID;
			m_iMergeStage = eStage.eMergeStart;
			MudServerMgr.SInput.SendData(msg);
			m_iMergeStage = eStage.eNone;
			break;
		}
		}
	}

	/// <summary>
	/// Full reset from player data. ClearFormHeroEquip runs before SetFormEquipItem because it sets
	/// merged items back to site 0, which lets the list filter include them again. The hero icons
	/// are then cleared and refilled, and the totals are recomputed from scratch.
	/// </summary>
	public virtual void ReFresh()
	{
		if (main.g_PlayerProp == null)
		{
			return;
		}
		ReleaseListIconTextures();
		m_SP.m_ChildList = new UnityScript.Lang.Array();
		ClearFormHeroEquip();
		SetFormEquipItem();
		for (int i = 0; i < 3; i++)
		{
			m_HeroIcon[i].SetEquipItem(null);
			m_iItemValue[i] = 0;
		}
		cEquipItem cEquipItem = null;
		int attrBase = 0;
		for (int j = 0; j < 3; j++)
		{
			cEquipItem = main.g_PlayerProp.m_PersonalEquipArray[j];
			if (cEquipItem != null)
			{
				// Each equipped item is placed by its own m_iIndex rather than by the loop
				// position, so that value has to be 0 to 2.
				m_HeroIcon[cEquipItem.m_iIndex].SetEquipItem(cEquipItem);
				int itemMainType = cEquipItem.GetItemMainType();
				// For example, two equipped items of main type 801 with main_attr_base 30 and 45
				// make caption 3 show 75. Other main types add nothing.
				switch (itemMainType)
				{
				case 801:
					attrBase = main.g_StringTable.GetInt(cEquipItem.m_iItemID.ToString(), "main_attr_base");
					m_iItemValue[0] += attrBase;
					break;
				case 802:
					attrBase = main.g_StringTable.GetInt(cEquipItem.m_iItemID.ToString(), "main_attr_base");
					m_iItemValue[1] += attrBase;
					break;
				case 803:
					attrBase = main.g_StringTable.GetInt(cEquipItem.m_iItemID.ToString(), "main_attr_base");
					m_iItemValue[2] += attrBase;
					break;
				}
			}
		}
		m_labCaption[3].SetCaption(m_iItemValue[0].ToString());
		m_labCaption[4].SetCaption(m_iItemValue[1].ToString());
		m_labCaption[5].SetCaption(m_iItemValue[2].ToString());
		SetSelectIconPlace();
	}

	/// <summary>
	/// Focuses the first empty slot. On tab 0, each filled slot s adds (s+1)², giving 1, 4 and 9,
	/// so every combination has a unique sum. For example, 5 means slots 0 and 1 are filled, so
	/// slot 2 is clicked, and 13 means slots 1 and 2 are filled, so slot 0 is clicked. A sum of 14
	/// (all filled) matches no case and clicks nothing. On tab 1, the first empty merge slot is
	/// clicked, if any.
	/// </summary>
	public virtual void SetSelectIconPlace()
	{
		cEquipItem cEquipItem = null;
		int slot;
		slot = 0;
		int indexSum = 0;
		switch (m_Tab.m_TabIndex)
		{
		case 0:
			slot = 0;
			while (slot < 3)
			{
				cEquipItem = main.g_PlayerProp.m_PersonalEquipArray[slot];
				if (cEquipItem != null)
				{
					indexSum += (cEquipItem.m_iIndex + 1) * (cEquipItem.m_iIndex + 1);
				}
				slot++;
			}
			switch (indexSum)
			{
			case 5:
				OnHeroEquipItemIconClick(m_HeroIcon[2]);
				break;
			case 10:
				OnHeroEquipItemIconClick(m_HeroIcon[1]);
				break;
			case 1:
				OnHeroEquipItemIconClick(m_HeroIcon[1]);
				break;
			case 13:
				OnHeroEquipItemIconClick(m_HeroIcon[0]);
				break;
			case 4:
				OnHeroEquipItemIconClick(m_HeroIcon[0]);
				break;
			case 9:
				OnHeroEquipItemIconClick(m_HeroIcon[0]);
				break;
			case 0:
				OnHeroEquipItemIconClick(m_HeroIcon[0]);
				break;
			}
			break;
		case 1:
			if (RuntimeServices.EqualityOperator(m_MergeArray[0], null))
			{
				OnMergeEquipItemIconClick(m_MergeIcon[0]);
			}
			else if (RuntimeServices.EqualityOperator(m_MergeArray[1], null))
			{
				OnMergeEquipItemIconClick(m_MergeIcon[1]);
			}
			break;
		}
	}

	/// <summary>
	/// Clears the selection, the details pane and both merge slots. Merge items are reset to site 0
	/// and the merge icons are returned to full alpha. The final preview is made transparent again,
	/// ready for the next merge.
	/// </summary>
	public virtual void ClearFormHeroEquip()
	{
		m_ezLayoutINFO.ClearAll();
		m_ezLayoutName.ClearAll();
		m_ezPanelIcon.SetIcon(null);
		m_btnShowEquip.Hide();
		m_btnFunc.Hide();
		m_cSelectEquip = null;
		m_iEquipIconIndex = 0;
		m_iMergeIconIndex = 0;
		for (int i = 0; i < 3; i++)
		{
			m_HeroIcon[i].ShowSelect(1);
		}
		m_pNoItemBase[1].Show();
		for (int j = 0; j < 2; j++)
		{
			if (m_MergeArray[j] != null)
			{
				m_MergeArray[j].m_iItemSite = 0;
			}
			m_MergeArray[j] = null;
			m_MergeIcon[j].SetEquipItem(null);
			m_MergeIcon[j].m_ItemIcon.m_fAlpha = 1f;
			m_MergeIcon[j].ShowSelect(1);
		}
		m_FinalIcon.SetEquipItem(null);
		m_FinalIcon.m_ItemIcon.m_fAlpha = 0f;
	}

	/// <summary>
	/// Casts every child of m_SP to cGUIItemIcon, which holds for the icons that the rebuild
	/// methods add.
	/// </summary>
	private void ReleaseListIconTextures()
	{
		for (int i = 0; i < m_SP.m_ChildList.length; i++)
		{
			((cGUIItemIcon)m_SP.m_ChildList[i]).ReleaseFontTexture();
		}
	}

	/// <summary>
	/// Redraws both merge icons from m_MergeArray. Clearing both first ensures that an emptied slot
	/// shows no item.
	/// </summary>
	public virtual void SetMergeIcon()
	{
		for (int i = 0; i < 2; i++)
		{
			m_MergeIcon[i].SetEquipItem(null);
		}
		cEquipItem cEquipItem = null;
		for (int j = 0; j < 2; j++)
		{
			cEquipItem = m_MergeArray[j];
			if (cEquipItem != null)
			{
				m_MergeIcon[j].SetEquipItem(cEquipItem);
			}
		}
	}
}
