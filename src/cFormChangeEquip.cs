/*
 * Shows a hero's seven equipment slots next to a scrollable list of unequipped bag equipment,
 * shows the selected item's details, and equips or removes items by sending an "equip <type>
 * <heroID> <GUID>" text command to the server. OnNewComponent binds the child controls by ID and
 * OnReady sets their captions. SetFormChangeHero fills the slots and the list, then clicks, double
 * clicks within 0.5 s, long presses and drops change the shared selection state, and each path
 * ends in the same level and bag-capacity checks before sending. m_cSelectHero must be set before
 * the form is shown or any handler runs, because nearly every path reads it.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class cFormChangeEquip : cGUIForm
{
	public cGUIScrollPanel m_SP;
	public cGUILayout m_ezLayoutINFO;
	public cGUILayout m_ezLayoutName;
	public cGUIPanel m_ezPanelIcon;
	public cGUIPanel m_DragPanelIcon;
	public cGUIButton m_btnExchange;
	/// <summary>
	/// Button 0 sends the equip command for the selected item and button 1 opens the enhance tab,
	/// as dispatched by tag in OnBtnFuncClick.
	/// </summary>
	public cGUIButton[] m_btnFunc;
	/// <summary>
	/// Tab buttons whose icons are swapped by the two list builders; only tag 0 has a click action.
	/// </summary>
	public cGUIButton[] m_btnSwitch;
	public cGUIPanel m_pItemNameBase;
	public cGUIPanel m_pItemInfoBase;
	/// <summary>
	/// Seven slot icons; tag i reads the hero's equipment array at index i + 1 and filters the list
	/// to item type 10201 + i.
	/// </summary>
	public cGUIItemIcon[] m_HeroIcon;
	public cEquipItem m_cSelectEquip;
	public cHero m_cSelectHero;
	/// <summary>
	/// Icon hidden by a long press while its item is dragged; a non-null value means a drag is in
	/// progress, and OnPaint re-shows the icon and clears this when the drop ends.
	/// </summary>
	public cGUIItemIcon m_cLownDownItemIcon;
	public cGUILabel[] m_NoEquipLabel;
	public cGUIButton m_btnShowEquip;
	/// <summary>
	/// Set by SetItemInfo: 1 when the selected item's site is 0, otherwise 2; it is sent as the
	/// command's first argument and picks which check runs first.
	/// </summary>
	public int m_iTradType;
	/// <summary>
	/// Tag of the last slot clicked or long-pressed, used as the list filter.
	/// </summary>
	public int m_iShowEquipType;
	/// <summary>
	/// Time of the last selection; a second click on the same item less than 0.5 s later counts as
	/// a double click.
	/// </summary>
	public float m_MouseDownTime;
	/// <summary>
	/// Set by OnPaint on a frame with no touches during a drag, so that the next OnPaint finishes
	/// the drop.
	/// </summary>
	public bool m_clearFlag;

	/// <summary>
	/// Array sizes must match the tags used by the layout: a component tagged beyond them throws in
	/// OnNewComponent.
	/// </summary>
	public cFormChangeEquip()
	{
		this.m_btnFunc = new cGUIButton[2];
		this.m_btnSwitch = new cGUIButton[2];
		this.m_HeroIcon = new cGUIItemIcon[7];
		this.m_NoEquipLabel = new cGUILabel[2];
	}

	/// <summary>
	/// Called once per child control; the control's m_ID picks the field, and its m_iTag picks the
	/// array index for grouped controls.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		string id = obj.m_ID;
		if (id == "noEquip")
		{
			this.m_NoEquipLabel[obj.m_iTag] = (obj as cGUILabel);
		}
		else if (id == "ScrollPanel")
		{
			this.m_SP = (obj as cGUIScrollPanel);
		}
		else if (id == "BtnExit")
		{
			cGUIButton button = obj as cGUIButton;
			button.m_OnMouseClick = this.OnExitClick;
		}
		else if (id == "EquipBase")
		{
			cGUIPanel panel = obj as cGUIPanel;
			panel.m_OnMouseUp = this.OnBaseMouseUp;
		}
		else if (id == "DragPanel")
		{
			this.m_DragPanelIcon = (obj as cGUIPanel);
		}
		else if (id == "ItemPanel")
		{
			this.m_ezPanelIcon = (obj as cGUIPanel);
		}
		else if (id == "ItemNameBase")
		{
			this.m_pItemNameBase = (obj as cGUIPanel);
		}
		else if (id == "InfoBase")
		{
			this.m_pItemInfoBase = (obj as cGUIPanel);
		}
		else if (id == "LayoutItemName")
		{
			this.m_ezLayoutName = (obj as cGUILayout);
			this.m_ezLayoutName.m_bAlignToCenter = false;
		}
		else if (id == "LayoutInfo")
		{
			this.m_ezLayoutINFO = (obj as cGUILayout);
			this.m_ezLayoutINFO.m_bAlignToCenter = false;
		}
		else if (id == "BtnFunc")
		{
			this.m_btnFunc[obj.m_iTag] = (obj as cGUIButton);
			this.m_btnFunc[obj.m_iTag].m_OnMouseClick = this.OnBtnFuncClick;
		}
		else if (id == "btnExchange")
		{
			this.m_btnExchange = (obj as cGUIButton);
			this.m_btnExchange.m_OnMouseClick = this.OnbtnExchangeClick;
		}
		else if (id == "BtnSwitch")
		{
			this.m_btnSwitch[obj.m_iTag] = (obj as cGUIButton);
			this.m_btnSwitch[obj.m_iTag].m_OnMouseClick = this.OnbtnSwitchClick;
		}
		else if (id == "ItemIcon")
		{
			this.m_HeroIcon[obj.m_iTag] = (obj as cGUIItemIcon);
			// The handlers cast the sender back to cGUIItemIcon; mouse-up on a slot is how a drag
			// is dropped onto the hero.
			this.m_HeroIcon[obj.m_iTag].m_OnMouseClick = o => this.OnHeroEquipItemIconClick(o as cGUIItemIcon);
			this.m_HeroIcon[obj.m_iTag].m_OnMouseLongDown = o => this.OnHeroEquipItemIconLongDown(o as cGUIItemIcon);
			this.m_HeroIcon[obj.m_iTag].m_OnMouseUp = this.OnHeroEquipItemIconMouseup;
		}
		else if (id == "Btnshow")
		{
			this.m_btnShowEquip = (obj as cGUIButton);
			this.m_btnShowEquip.m_OnMouseClick = o => this.OnShowEquipClick(o as cGUIButton);
		}
	}

	/// <summary>
	/// Needs every control registered by OnNewComponent first, since each field is used without a
	/// null check.
	/// </summary>
	public override void OnReady()
	{
		this.m_btnExchange.SetCaption(main.g_StringTable.GetMessage("UIHeroEquip_0002"));
		this.m_btnSwitch[0].SetCaption(main.g_StringTable.GetMessage("UIHeroEquip_0005"));
		this.m_btnSwitch[1].SetCaption(main.g_StringTable.GetMessage("UIHeroEquip_0006"));
		this.m_NoEquipLabel[0].SetCaption(main.g_StringTable.GetMessage("UIHeroEquip_0009"));
		this.m_NoEquipLabel[1].SetCaption(main.g_StringTable.GetMessage("UIHeroEquip_0008"));
		this.m_NoEquipLabel[0].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
		this.m_NoEquipLabel[1].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
		this.m_NoEquipLabel[0].Hide();
		this.m_btnFunc[1].SetCaption(main.g_StringTable.GetMessage("UIHeroEquip_0011"));
		// The drag icon ignores the mouse and stays hidden until a long press starts a drag.
		this.m_DragPanelIcon.SetIgnoreMouse(true);
		this.m_DragPanelIcon.Hide();
	}

	public override void OnLanguage()
	{
	}

	/// <summary>
	/// Replaces the exchange button's caption from OnReady with the hero's name and level, e.g.
	/// "Name LV.12", so m_cSelectHero must already be set.
	/// </summary>
	public override void OnShow()
	{
		string szCaption = null;
		szCaption = this.m_cSelectHero.m_szName + " LV." + this.m_cSelectHero.m_iLevel;
		this.m_btnExchange.SetCaption(szCaption);
		this.m_MouseDownTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Drops the hero and any drag, and unhighlights every slot and list icon; ShowSelect(1) is the
	/// unselected state and ShowSelect(0) the selected one, as used by the click handlers.
	/// </summary>
	public override void OnHide()
	{
		this.m_cSelectHero = null;
		this.m_cLownDownItemIcon = null;
		int num = 0;
		while (num < 7)
		{
			this.m_HeroIcon[num].ShowSelect(1);
			num++;
		}
		for (num = 0; num < this.m_SP.m_ChildList.length; num++)
		{
			cGUIItemIcon icon = this.m_SP.m_ChildList[num] as cGUIItemIcon;
			icon.ShowSelect(1);
		}
	}

	/// <summary>
	/// Runs the drag each frame: while touches continue, the drag icon follows the pointer; the
	/// first frame with no touches sets m_clearFlag, and the frame after that finishes the drop.
	/// </summary>
	public override void OnPaint()
	{
		base.OnPaint();
		if (!this.IsVisible())
		{
			return;
		}
		if (this.m_cLownDownItemIcon == null)
		{
			return;
		}
		if (this.m_clearFlag)
		{
			// Only an item whose site is nonzero is sent from here; a bag item dropped this way
			// sends nothing, so equipping by drag relies on the mouse-up handlers.
			if (this.m_cSelectEquip != null && this.m_cSelectEquip.m_iItemSite != 0)
			{
				cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
				if (form == null)
				{
					// Returning here leaves m_clearFlag and the drag set, so the drop is tried
					// again on the next frame.
					return;
				}
				string text = null;
				// Bag-full check for type 2, e.g. 40 items with a bag size of 40 shows the message
				// and cancels the drop without sending.
				if (this.m_iTradType == 2 && main.g_PlayerProp.GetEquipItemNum() >= main.g_PlayerProp.iMaxBagSize)
				{
					text = main.g_StringTable.GetString("12701001");
					(form as cFormSysVIM).Parse(text);
					this.m_DragPanelIcon.Hide();
					this.m_cLownDownItemIcon.Show();
					this.m_cLownDownItemIcon = null;
					this.m_clearFlag = false;
					return;
				}
				if (this.m_iTradType == 1 && this.m_cSelectEquip.GetItemLevelCond() > this.m_cSelectHero.m_iLevel)
				{
					text = main.g_StringTable.GetString("12723013");
					(form as cFormSysVIM).Parse(text);
					this.m_DragPanelIcon.Hide();
					this.m_cLownDownItemIcon.Show();
					this.m_cLownDownItemIcon = null;
					this.m_clearFlag = false;
					return;
				}
				string input = null;
				// Builds e.g. "equip 2 15 " followed by the item's GUID; the same format is used
				// by every sending path.
				input = string.Concat(new object[]
				{
					"equip ",
					this.m_iTradType,
					" ",
					this.m_cSelectHero.GetID(),
					" ",
					this.m_cSelectEquip.m_strGUID
				});
				TcpSocket.MudServerMgr.SInput.SendData(input);
			}
			// Runs whether or not a command was sent: it hides the drag icon, re-shows the
			// original icon and ends the drag.
			this.m_DragPanelIcon.Hide();
			this.m_cLownDownItemIcon.Show();
			this.m_cLownDownItemIcon = null;
			this.m_clearFlag = false;
		}
		if (Input.touchCount == 0)
		{
			if (this.m_cLownDownItemIcon == null)
			{
				return;
			}
			this.m_clearFlag = true;
		}
		else
		{
			Vector2 g_LastMousePos = cGUIDesktop.g_LastMousePos;
			// Centres the drag icon on the pointer, e.g. pointer x 300 with width 100 gives x 250.
			this.m_DragPanelIcon.m_Rect.x = g_LastMousePos.x - this.m_DragPanelIcon.m_Rect.width / 2f;
			this.m_DragPanelIcon.m_Rect.y = g_LastMousePos.y - this.m_DragPanelIcon.m_Rect.height / 2f;
		}
	}

	/// <summary>
	/// Loads the hero, then simulates a click on the list icon with the same GUID; the list holds
	/// only bag items, so a worn item matches nothing and stays unselected.
	/// </summary>
	public virtual void ShowFromEquip(cHero pHero, cEquipItem cEI)
	{
		this.SetFormChangeHero(pHero);
		for (int i = 0; i < this.m_SP.m_ChildList.length; i++)
		{
			cGUIItemIcon icon = this.m_SP.m_ChildList[i] as cGUIItemIcon;
			if (icon.m_strGUID == cEI.m_strGUID)
			{
				this.OnItemIConClick(icon);
				break;
			}
		}
	}

	/// <summary>
	/// Clears the selection, copies the hero's equipment array (indices 1 to 7) into the seven slot
	/// icons, or empties them all when the hero has no entry, then rebuilds the full bag list.
	/// </summary>
	public virtual void SetFormChangeHero(cHero pHero)
	{
		if (pHero == null)
		{
			return;
		}
		this.m_cSelectHero = pHero;
		int iID = pHero.GetID();
		UnityEngine.Debug.Log(iID.ToString());
		this.ClearFormHeroEquip();
		if (main.g_PlayerProp.m_HeroEquipList.ContainsKey(iID))
		{
			cEquipItem[] obj = null;
			if (main.g_PlayerProp.m_HeroEquipList.TryGetValue(iID, out obj))
			{
				for (int j = 1; j < 8; j++)
				{
					if (obj[j] != null)
					{
						this.m_HeroIcon[j - 1].SetEquipItem(obj[j]);
					}
					else
					{
						this.m_HeroIcon[j - 1].SetEquipItem(null);
					}
				}
			}
		}
		else
		{
			for (int k = 1; k < 8; k++)
			{
				this.m_HeroIcon[k - 1].SetEquipItem(null);
			}
		}
		this.m_NoEquipLabel[1].Show();
		this.ShowToFront();
		this.SetFormChangeEquipItem();
	}

	/// <summary>
	/// Same slot loading as the other overload, but instead of the full list it simulates a click
	/// on slot iOpenType (0 to 6), which selects that slot's item and filters the list to its type.
	/// </summary>
	public virtual void SetFormChangeHero(cHero pHero, int iOpenType)
	{
		if (pHero == null)
		{
			return;
		}
		this.m_cSelectHero = pHero;
		int iID = pHero.GetID();
		UnityEngine.Debug.Log(iID.ToString());
		this.ClearFormHeroEquip();
		if (main.g_PlayerProp.m_HeroEquipList.ContainsKey(iID))
		{
			cEquipItem[] obj = null;
			if (main.g_PlayerProp.m_HeroEquipList.TryGetValue(iID, out obj))
			{
				for (int j = 1; j < 8; j++)
				{
					if (obj[j] != null)
					{
						this.m_HeroIcon[j - 1].SetEquipItem(obj[j]);
					}
					else
					{
						this.m_HeroIcon[j - 1].SetEquipItem(null);
					}
				}
			}
		}
		else
		{
			for (int k = 1; k < 8; k++)
			{
				this.m_HeroIcon[k - 1].SetEquipItem(null);
			}
		}
		this.ShowToFront();
		// ClearFormHeroEquip has just nulled m_cSelectEquip, so this click always takes the select
		// branch rather than the double-click branch.
		this.OnHeroEquipItemIconClick(this.m_HeroIcon[iOpenType]);
	}

	/// <summary>
	/// Rebuilds the list from every bag entry whose site is 0 and whose type is from 10201 to
	/// 10207.
	/// </summary>
	public virtual void SetFormChangeEquipItem()
	{
		if (main.g_PlayerProp == null)
		{
			return;
		}
		this.m_SP.m_ChildList = new UnityScript.Lang.Array();
		int count = main.g_PlayerProp.m_BackEquipList.Count;
		int num = 0;
		this.m_SP.m_ChildList = new UnityScript.Lang.Array();
		for (int i = 0; i < count; i++)
		{
			cEquipItem equipItem = null;
			object obj = main.g_PlayerProp.m_BackEquipList[i];
			if (!(obj is cEquipItem))
			{
				// Entries of another runtime type are converted through the Boo runtime before the
				// cast.
				obj = RuntimeServices.Coerce(obj, typeof(cEquipItem));
			}
			equipItem = (cEquipItem)obj;
			int itemType = equipItem.GetItemType();
			if (equipItem.m_iItemSite == 0)
			{
				switch (itemType)
				{
				case 10201:
				case 10202:
				case 10203:
				case 10204:
				case 10205:
				case 10206:
				case 10207:
				{
					cGUIItemIcon icon = new cGUIItemIcon();
					icon.SetEquipItem(equipItem);
					// The tag is the index in m_BackEquipList, not the position in the list, so
					// the click handlers can look up the item directly.
					icon.m_iTag = i;
					// Two columns with a 110-unit pitch, then scaled by the desktop; e.g. the
					// fourth item (num 3) is placed at x 120, y 120 before scaling.
					Rect rect2 = new Rect(10f + (float)(num % 2 * 110), 10f + (float)(num / 2 * 110), 100f, 100f);
					rect2 = ((cGUIDesktop)main.g_DesktopGame).GetScaleRect(rect2);
					icon.m_Rect = rect2;
					icon.m_GUIStyle = new GUIStyle();
					icon.m_OnMouseClick = o => this.OnItemIConClick(o as cGUIItemIcon);
					icon.m_OnMouseLongDown = o => this.OnItemIConLongDown(o as cGUIItemIcon);
					this.m_SP.m_ChildList.Add(icon);
					num++;
					break;
				}
				}
			}
		}
		// Label 0 shows only when no bag equipment qualifies.
		if (this.m_SP.m_ChildList.length > 0)
		{
			this.m_NoEquipLabel[0].Hide();
		}
		else
		{
			this.m_NoEquipLabel[0].Show();
		}
		this.m_SP.OnReady();
		string szIcon = null;
		szIcon = "Assets/Resources/Interface/Texture/Tab_Btn002.tga";
		// Tab icons are set the other way round from the filtered builder, which marks the full
		// list as the current view.
		this.m_btnSwitch[0].SetIcon(szIcon);
		szIcon = "Assets/Resources/Interface/Texture/Tab_Btn001.tga";
		this.m_btnSwitch[1].SetIcon(szIcon);
	}

	/// <summary>
	/// Highlights only the clicked icon. A repeat click on the selected item within 0.5 s sends the
	/// equip command after the level check; a slower repeat only restarts the timer, and a
	/// different item becomes the new selection.
	/// </summary>
	public virtual void OnItemIConClick(cGUIItemIcon cbtn)
	{
		if (main.g_PlayerProp == null)
		{
			return;
		}
		for (int i = 0; i < this.m_SP.m_ChildList.length; i++)
		{
			cGUIItemIcon icon = this.m_SP.m_ChildList[i] as cGUIItemIcon;
			icon.ShowSelect(1);
		}
		cbtn.ShowSelect(0);
		if (this.m_cSelectEquip != null && RuntimeServices.EqualityOperator(main.g_PlayerProp.m_BackEquipList[cbtn.m_iTag], this.m_cSelectEquip))
		{
			float realtimeSinceStartup = 0f;
			realtimeSinceStartup = Time.realtimeSinceStartup - this.m_MouseDownTime;
			// E.g. selected at 10.0 s and clicked again at 10.3 s gives 0.3, which sends; clicked
			// at 10.8 s instead, the timer moves to 10.8 s and a click at 11.0 s would send.
			if (realtimeSinceStartup < 0.5f)
			{
				cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
				if (form == null)
				{
					return;
				}
				string text = null;
				if (this.m_iTradType == 1 && this.m_cSelectEquip.GetItemLevelCond() > this.m_cSelectHero.m_iLevel)
				{
					text = main.g_StringTable.GetString("12723013");
					(form as cFormSysVIM).Parse(text);
					return;
				}
				string input = null;
				input = string.Concat(new object[]
				{
					"equip ",
					this.m_iTradType,
					" ",
					this.m_cSelectHero.GetID(),
					" ",
					this.m_cSelectEquip.m_strGUID
				});
				TcpSocket.MudServerMgr.SInput.SendData(input);
			}
			else
			{
				this.m_MouseDownTime = Time.realtimeSinceStartup;
				string message = "大秒" + realtimeSinceStartup;
				UnityEngine.Debug.Log(message);
			}
		}
		else
		{
			object obj = main.g_PlayerProp.m_BackEquipList[cbtn.m_iTag];
			if (!(obj is cEquipItem))
			{
				obj = RuntimeServices.Coerce(obj, typeof(cEquipItem));
			}
			this.m_cSelectEquip = (cEquipItem)obj;
			this.m_MouseDownTime = Time.realtimeSinceStartup;
		}
		this.SetItemInfo();
	}

	/// <summary>
	/// Selects the pressed bag item, then starts a drag by hiding its icon and showing the item's
	/// texture under the pointer; OnPaint and the mouse-up handlers finish the drop.
	/// </summary>
	public virtual void OnItemIConLongDown(cGUIItemIcon cbtn)
	{
		for (int i = 0; i < this.m_SP.m_ChildList.length; i++)
		{
			cGUIItemIcon icon = this.m_SP.m_ChildList[i] as cGUIItemIcon;
			icon.ShowSelect(1);
		}
		cbtn.ShowSelect(0);
		object obj = main.g_PlayerProp.m_BackEquipList[cbtn.m_iTag];
		if (!(obj is cEquipItem))
		{
			obj = RuntimeServices.Coerce(obj, typeof(cEquipItem));
		}
		this.m_cSelectEquip = (cEquipItem)obj;
		this.SetItemInfo();
		this.m_cLownDownItemIcon = cbtn;
		cbtn.Hide();
		string szIcon = null;
		int num = this.m_cSelectEquip.GetItemIcon();
		szIcon = "Assets/Resources/Interface/Texture/" + num;
		this.m_DragPanelIcon.SetIcon(szIcon);
		Vector2 g_LastMousePos = cGUIDesktop.g_LastMousePos;
		this.m_DragPanelIcon.m_Rect.x = g_LastMousePos.x - this.m_DragPanelIcon.m_Rect.width / 2f;
		this.m_DragPanelIcon.m_Rect.y = g_LastMousePos.y - this.m_DragPanelIcon.m_Rect.height / 2f;
		this.m_DragPanelIcon.Show();
	}

	/// <summary>
	/// Filtered list for a slot tag: only bag items with site 0 and type 10201 + iSortType, e.g.
	/// tag 2 keeps type 10203. Unlike the full builder, it does not check g_PlayerProp for null.
	/// </summary>
	public virtual void SetFormChangeEquipItem(int iSortType)
	{
		this.m_SP.m_ChildList = new UnityScript.Lang.Array();
		int num = 10201 + iSortType;
		int count = main.g_PlayerProp.m_BackEquipList.Count;
		int num2 = 0;
		for (int i = 0; i < count; i++)
		{
			cEquipItem equipItem = null;
			object obj = main.g_PlayerProp.m_BackEquipList[i];
			if (!(obj is cEquipItem))
			{
				obj = RuntimeServices.Coerce(obj, typeof(cEquipItem));
			}
			equipItem = (cEquipItem)obj;
			if (equipItem.m_iItemSite == 0 && num == equipItem.GetItemType())
			{
				cGUIItemIcon icon = new cGUIItemIcon();
				icon.SetEquipItem(equipItem);
				icon.m_iTag = i;
				Rect rect2 = new Rect(10f + (float)(num2 % 2 * 110), 10f + (float)(num2 / 2 * 110), 100f, 100f);
				rect2 = ((cGUIDesktop)main.g_DesktopGame).GetScaleRect(rect2);
				icon.m_Rect = rect2;
				icon.m_GUIStyle = new GUIStyle();
				icon.m_OnMouseClick = o => this.OnItemIConClick(o as cGUIItemIcon);
				icon.m_OnMouseLongDown = o => this.OnItemIConLongDown(o as cGUIItemIcon);
				this.m_SP.m_ChildList.Add(icon);
				num2++;
			}
		}
		this.m_SP.OnReady();
		if (this.m_SP.m_ChildList.length > 0)
		{
			this.m_NoEquipLabel[0].Hide();
		}
		else
		{
			this.m_NoEquipLabel[0].Show();
		}
		string szIcon = null;
		szIcon = "Assets/Resources/Interface/Texture/Tab_Btn001.tga";
		this.m_btnSwitch[0].SetIcon(szIcon);
		szIcon = "Assets/Resources/Interface/Texture/Tab_Btn002.tga";
		this.m_btnSwitch[1].SetIcon(szIcon);
	}

	/// <summary>
	/// With a selection, it fills the icon, name, tooltip and level line, passing 1 to
	/// GetLevelToolTip when the item's level requirement is above the hero's level, and sets
	/// m_iTradType and button 0's caption from the item's site. Without one, it clears the panel.
	/// It needs m_cSelectHero.
	/// </summary>
	public virtual void SetItemInfo()
	{
		if (this.m_cSelectEquip != null)
		{
			string szIcon = null;
			int num = this.m_cSelectEquip.GetItemIcon();
			szIcon = "Assets/Resources/Interface/Texture/" + num;
			this.m_ezPanelIcon.SetIcon(szIcon);
			this.m_btnShowEquip.Show();
			this.m_ezLayoutName.ClearAll();
			this.m_ezLayoutName.ParseMsg(this.m_cSelectEquip.GetNameToolTip());
			string msg = null;
			this.m_ezLayoutINFO.ClearAll();
			msg = this.m_cSelectEquip.GetToolTip();
			this.m_ezLayoutINFO.ParseMsg(msg);
			if (this.m_cSelectEquip.GetItemLevelCond() > this.m_cSelectHero.m_iLevel)
			{
				msg = this.m_cSelectEquip.GetLevelToolTip(1);
			}
			else
			{
				msg = this.m_cSelectEquip.GetLevelToolTip(0);
			}
			this.m_ezLayoutINFO.ParseMsg(msg);
			int iItemSite = this.m_cSelectEquip.m_iItemSite;
			if (iItemSite == 0)
			{
				this.m_iTradType = 1;
				this.m_btnFunc[0].SetCaption(main.g_StringTable.GetMessage("UIHeroEquip_0004"));
			}
			else
			{
				this.m_btnFunc[0].SetCaption(main.g_StringTable.GetMessage("UIHeroEquip_0003"));
				this.m_iTradType = 2;
			}
			this.m_btnFunc[0].Show();
			this.m_btnFunc[1].Show();
			this.m_NoEquipLabel[1].Hide();
		}
		else
		{
			this.m_ezLayoutINFO.ClearAll();
			this.m_ezLayoutName.ClearAll();
			this.m_ezPanelIcon.m_GUIStyle.normal.background = null;
			this.m_btnShowEquip.Hide();
			this.m_btnFunc[0].Hide();
			this.m_btnFunc[1].Hide();
			this.m_NoEquipLabel[1].Show();
		}
	}

	/// <summary>
	/// Tag 0 runs the same bag-full and level checks as the other paths before sending; it relies
	/// on m_cSelectEquip being set, because SetItemInfo shows the button only when there is a
	/// selection.
	/// </summary>
	public virtual void OnBtnFuncClick(cGUIBase obj)
	{
		cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
		if (form == null)
		{
			return;
		}
		string text = null;
		int iTag = obj.m_iTag;
		if (iTag != 0)
		{
			if (iTag == 1)
			{
				// Tag 1 switches the common form to the enhance tab and hides this form.
				cFormCommon formCommon = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
				if (RuntimeServices.EqualityOperator(null, formCommon))
				{
					return;
				}
				formCommon.ShowTab(eFormCommonTab.eTabEnhance);
				this.Hide();
			}
		}
		else
		{
			if (this.m_iTradType == 2 && main.g_PlayerProp.GetEquipItemNum() >= main.g_PlayerProp.iMaxBagSize)
			{
				text = main.g_StringTable.GetString("12701001");
				(form as cFormSysVIM).Parse(text);
				return;
			}
			if (this.m_iTradType == 1 && this.m_cSelectEquip.GetItemLevelCond() > this.m_cSelectHero.m_iLevel)
			{
				text = main.g_StringTable.GetString("12723013");
				(form as cFormSysVIM).Parse(text);
				return;
			}
			string input = null;
			input = string.Concat(new object[]
			{
				"equip ",
				this.m_iTradType,
				" ",
				this.m_cSelectHero.GetID(),
				" ",
				this.m_cSelectEquip.m_strGUID
			});
			TcpSocket.MudServerMgr.SInput.SendData(input);
		}
	}

	/// <summary>
	/// Opens the exchange form on the current hero with open type 2.
	/// </summary>
	public virtual void OnbtnExchangeClick(cGUIBase obj)
	{
		cFormEquipExchange formEquipExchange = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormEquipExchange)) as cFormEquipExchange;
		formEquipExchange.SetFormChangeHero(this.m_cSelectHero, 2);
	}

	/// <summary>
	/// Only tag 0 acts: it rebuilds the unfiltered list and clears the selection and detail panel.
	/// </summary>
	public virtual void OnbtnSwitchClick(cGUIBase obj)
	{
		int iTag = obj.m_iTag;
		if (iTag == 0)
		{
			this.m_SP.m_ChildList = new UnityScript.Lang.Array();
			this.SetFormChangeEquipItem();
			this.ClearFormHeroEquip();
		}
	}

	/// <summary>
	/// A drop onto a slot icon during a drag: it runs the checks and sends the command but does not
	/// end the drag, which is left to OnPaint; the slot that was hit is not sent.
	/// </summary>
	public virtual void OnHeroEquipItemIconMouseup(cGUIBase obj)
	{
		if (this.m_cLownDownItemIcon != null && this.m_cSelectEquip != null)
		{
			cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
			if (form == null)
			{
				return;
			}
			string text = null;
			if (this.m_iTradType == 2 && main.g_PlayerProp.GetEquipItemNum() >= main.g_PlayerProp.iMaxBagSize)
			{
				text = main.g_StringTable.GetString("12701001");
				(form as cFormSysVIM).Parse(text);
				return;
			}
			if (this.m_iTradType == 1 && this.m_cSelectEquip.GetItemLevelCond() > this.m_cSelectHero.m_iLevel)
			{
				text = main.g_StringTable.GetString("12723013");
				(form as cFormSysVIM).Parse(text);
				return;
			}
			string input = null;
			input = string.Concat(new object[]
			{
				"equip ",
				this.m_iTradType,
				" ",
				this.m_cSelectHero.GetID(),
				" ",
				this.m_cSelectEquip.m_strGUID
			});
			TcpSocket.MudServerMgr.SInput.SendData(input);
			string message = "送出" + this.m_iTradType;
			UnityEngine.Debug.Log(message);
		}
	}

	/// <summary>
	/// Same drop handling for the equipment base panel.
	/// </summary>
	public virtual void OnBaseMouseUp(cGUIBase obj)
	{
		if (this.m_cLownDownItemIcon != null && this.m_cSelectEquip != null)
		{
			cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
			if (form == null)
			{
				return;
			}
			string text = null;
			if (this.m_iTradType == 2 && main.g_PlayerProp.GetEquipItemNum() >= main.g_PlayerProp.iMaxBagSize)
			{
				text = main.g_StringTable.GetString("12701001");
				(form as cFormSysVIM).Parse(text);
				return;
			}
			if (this.m_iTradType == 1 && this.m_cSelectEquip.GetItemLevelCond() > this.m_cSelectHero.m_iLevel)
			{
				text = main.g_StringTable.GetString("12723013");
				(form as cFormSysVIM).Parse(text);
				return;
			}
			string input = null;
			input = string.Concat(new object[]
			{
				"equip ",
				this.m_iTradType,
				" ",
				this.m_cSelectHero.GetID(),
				" ",
				this.m_cSelectEquip.m_strGUID
			});
			TcpSocket.MudServerMgr.SInput.SendData(input);
			string message = "送出" + this.m_cSelectEquip.GetItemName();
			UnityEngine.Debug.Log(message);
		}
	}

	/// <summary>
	/// Calls ChangePage on the common form's hero-equipment tab before hiding this form.
	/// </summary>
	public virtual void OnExitClick(cGUIBase obj)
	{
		cFormHeroEquip formHeroEquip = null;
		cFormCommon formCommon = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
		formHeroEquip = (formCommon.GetTab(eFormCommonTab.eTabHeroEquip) as cFormHeroEquip);
		formHeroEquip.ChangePage();
		this.Hide();
	}

	/// <summary>
	/// Rebuilds the full list, clears the selection and reloads the seven slots for the current
	/// hero; unlike SetFormChangeHero it neither shows the form nor brings it to the front.
	/// </summary>
	public virtual void ReFresh()
	{
		this.m_SP.m_ChildList = new UnityScript.Lang.Array();
		this.SetFormChangeEquipItem();
		this.ClearFormHeroEquip();
		int iID = this.m_cSelectHero.GetID();
		if (main.g_PlayerProp.m_HeroEquipList.ContainsKey(iID))
		{
			cEquipItem[] obj = null;
			if (main.g_PlayerProp.m_HeroEquipList.TryGetValue(iID, out obj))
			{
				for (int j = 1; j < 8; j++)
				{
					if (obj[j] != null)
					{
						this.m_HeroIcon[j - 1].SetEquipItem(obj[j]);
					}
					else
					{
						this.m_HeroIcon[j - 1].SetEquipItem(null);
					}
				}
			}
		}
		else
		{
			for (int k = 1; k < 8; k++)
			{
				this.m_HeroIcon[k - 1].SetEquipItem(null);
			}
		}
	}

	/// <summary>
	/// Highlights the clicked slot and selects its item from the hero's array at tag + 1; a repeat
	/// click within 0.5 s sends the command with both checks. It then filters the list to the
	/// slot's type. An empty slot selects null and clears the details, and a hero with no entry
	/// keeps the previous selection.
	/// </summary>
	public virtual void OnHeroEquipItemIconClick(cGUIItemIcon cbtn)
	{
		if (main.g_PlayerProp == null)
		{
			return;
		}
		for (int i = 0; i < 7; i++)
		{
			this.m_HeroIcon[i].ShowSelect(1);
		}
		int iID = this.m_cSelectHero.GetID();
		cbtn.ShowSelect(0);
		cEquipItem[] obj = null;
		if (main.g_PlayerProp.m_HeroEquipList.TryGetValue(iID, out obj))
		{
			if (this.m_cSelectEquip != null && RuntimeServices.EqualityOperator(obj[cbtn.m_iTag + 1], this.m_cSelectEquip))
			{
				float realtimeSinceStartup = 0f;
				realtimeSinceStartup = Time.realtimeSinceStartup - this.m_MouseDownTime;
				if (realtimeSinceStartup < 0.5f)
				{
					cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
					if (form == null)
					{
						return;
					}
					string text = null;
					if (this.m_iTradType == 2 && main.g_PlayerProp.GetEquipItemNum() >= main.g_PlayerProp.iMaxBagSize)
					{
						text = main.g_StringTable.GetString("12701001");
						(form as cFormSysVIM).Parse(text);
						return;
					}
					if (this.m_iTradType == 1 && this.m_cSelectEquip.GetItemLevelCond() > this.m_cSelectHero.m_iLevel)
					{
						text = main.g_StringTable.GetString("12723013");
						(form as cFormSysVIM).Parse(text);
						return;
					}
					string input = null;
					input = string.Concat(new object[]
					{
						"equip ",
						this.m_iTradType,
						" ",
						this.m_cSelectHero.GetID(),
						" ",
						this.m_cSelectEquip.m_strGUID
					});
					TcpSocket.MudServerMgr.SInput.SendData(input);
				}
				else
				{
					this.m_MouseDownTime = Time.realtimeSinceStartup;
					string message = "大秒" + realtimeSinceStartup;
					UnityEngine.Debug.Log(message);
				}
			}
			else
			{
				this.m_cSelectEquip = obj[cbtn.m_iTag + 1];
				this.m_MouseDownTime = Time.realtimeSinceStartup;
			}
		}
		this.SetItemInfo();
		if (this.m_cSelectEquip != null)
		{
			string message = "點到的裝備名稱" + this.m_cSelectEquip.GetItemName() + " GUID:" + this.m_cSelectEquip.m_strGUID;
			UnityEngine.Debug.Log(message);
		}
		this.m_iShowEquipType = cbtn.m_iTag;
		this.SetFormChangeEquipItem(this.m_iShowEquipType);
	}

	/// <summary>
	/// Clears the selection, selects the slot's item and filters the list, then hides the slot icon
	/// as a drag. The drag icon appears only when the slot holds an item; with an empty slot
	/// OnPaint still ends the drag but sends nothing, because the selection is null.
	/// </summary>
	public virtual void OnHeroEquipItemIconLongDown(cGUIItemIcon cbtn)
	{
		if (main.g_PlayerProp == null)
		{
			return;
		}
		this.ClearFormHeroEquip();
		for (int i = 0; i < 7; i++)
		{
			this.m_HeroIcon[i].ShowSelect(1);
		}
		int iID = this.m_cSelectHero.GetID();
		cbtn.ShowSelect(0);
		cEquipItem[] obj = null;
		if (main.g_PlayerProp.m_HeroEquipList.TryGetValue(iID, out obj))
		{
			this.m_cSelectEquip = obj[cbtn.m_iTag + 1];
		}
		this.SetItemInfo();
		this.m_iShowEquipType = cbtn.m_iTag;
		this.SetFormChangeEquipItem(this.m_iShowEquipType);
		this.m_cLownDownItemIcon = cbtn;
		this.m_cLownDownItemIcon.Hide();
		if (this.m_cSelectEquip != null)
		{
			string szIcon = null;
			int num = this.m_cSelectEquip.GetItemIcon();
			szIcon = "Assets/Resources/Interface/Texture/" + num;
			this.m_DragPanelIcon.SetIcon(szIcon);
			Vector2 g_LastMousePos = cGUIDesktop.g_LastMousePos;
			this.m_DragPanelIcon.m_Rect.x = g_LastMousePos.x - this.m_DragPanelIcon.m_Rect.width / 2f;
			this.m_DragPanelIcon.m_Rect.y = g_LastMousePos.y - this.m_DragPanelIcon.m_Rect.height / 2f;
			this.m_DragPanelIcon.Show();
		}
	}

	/// <summary>
	/// Resets the detail panel, the selection and the slot highlights; slot contents and the list
	/// are left unchanged.
	/// </summary>
	public virtual void ClearFormHeroEquip()
	{
		this.m_ezLayoutINFO.ClearAll();
		this.m_ezLayoutName.ClearAll();
		this.m_ezPanelIcon.m_GUIStyle.normal.background = null;
		this.m_btnShowEquip.Hide();
		this.m_btnFunc[0].Hide();
		this.m_btnFunc[1].Hide();
		this.m_cSelectEquip = null;
		for (int i = 0; i < 7; i++)
		{
			this.m_HeroIcon[i].ShowSelect(1);
		}
		this.m_NoEquipLabel[1].Show();
	}

	/// <summary>
	/// Posts the selected item to the channel form as a link, with 0 as the second argument.
	/// </summary>
	public virtual void OnShowEquipClick(cGUIButton obj)
	{
		if (this.m_cSelectEquip != null)
		{
			cFormChannel formChannel = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormChannel)) as cFormChannel;
			formChannel.PostLink(this.m_cSelectEquip, 0);
		}
	}
}
