/*
 * Drives a formation-editing tab that shows up to ten formation icons, the nine hero slots of the
 * selected formation and a scrollable grid of the player's heroes. Heroes move by long-press
 * dragging, either from the list or from a slot, and each change is sent to the server as a text
 * "form" command rather than applied locally. OnUpdate runs the drag each frame: it moves the drag
 * icon while touches remain and, once no touch is left, ends the drag and then runs any deferred
 * slot drop. OnNewComponent must bind the widgets first, and InitialListUI must build the list
 * arrays before UpdateListUI reads them. UpdateUI redraws everything from main.g_PlayerProp.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class cFormCommonTabNewFormation : cFormCommonTab
{
	public cGUIPanel[] m_FormationIcon;

	public cGUIPanel[] m_FormationIconMask;

	public cGUIPanel m_ChooseIcon;

	public cGUIScrollPanel m_ScrollPanel;

	public cGUIBase t_Base;

	public cGUIPanel t_HeroListIcon;

	public cGUILabel t_HeroListLabel;

	public cGUIPanel t_HeroListPlay;

	public cGUIPanel m_Box;

	/// <summary>
	/// Holds one copy of t_Base per hero, built by InitialListUI. Index i matches
	/// main.g_PlayerProp.m_Hero[i] and each list item's m_iTag.
	/// </summary>
	public UnityScript.Lang.Array m_Base;

	/// <summary>
	/// Parallel to m_Base, as are the two arrays below. Each entry is a child found inside the
	/// matching copied panel.
	/// </summary>
	public UnityScript.Lang.Array m_HeroListIcon;

	public UnityScript.Lang.Array m_HeroListLabel;

	public UnityScript.Lang.Array m_HeroListPlay;

	public cGUIPanel Base;

	public cGUIPanel[] m_HeroPanel;

	public cGUIPanel[] m_HeroArmy;

	public cGUILabel m_FormationLabel;

	public cGUILayout m_FormationLayout;

	public cGUILabel m_FormationLv;

	public cGUIButton[] m_Btn;

	public int iSelFormation;

	/// <summary>
	/// Id of the hero being dragged, where 0 means no drag. It is cleared after each drop.
	/// </summary>
	public int DragHero;

	/// <summary>
	/// Slot (0 to 8) that a dragged hero was lifted from. It is used as the other side of a swap
	/// and is reset to -1 by OnShow.
	/// </summary>
	public int DragHeroPosition;

	/// <summary>
	/// Set while a hero lifted from the list follows the pointer. The release in OnUpdate turns it
	/// into PutOffListFlag.
	/// </summary>
	public bool DragListFlag;

	/// <summary>
	/// Set while a hero lifted from a formation slot follows the pointer. The release in OnUpdate
	/// turns it into PutOffWearFlag.
	/// </summary>
	public bool DragWearFlag;

	public bool PutOffWearFlag;

	public bool PutOffListFlag;

	public bool FromWear;

	public bool FromList;

	public cGUIPanel m_DragPanel;

	/// <summary>
	/// Margin and spacing for the hero grid. Half of each value, using integer division, is added
	/// between rows and columns.
	/// </summary>
	public int X_offset;

	public int Y_offset;

	/// <summary>
	/// Set by a long press on a list item so that the click event that follows it does nothing.
	/// </summary>
	public bool protectClickFlag;

	/// <summary>
	/// Tag of the hero slot that last received a mouse-up, or -1. The drop it stands for is handled
	/// only once OnUpdate sees no touches.
	/// </summary>
	public int ProtectLongDownFlag_AndWhichPosition;

	/// <summary>
	/// Array sizes set the tag limits: 10 formation icons, 9 hero slots, 2 buttons.
	/// </summary>
	public cFormCommonTabNewFormation()
	{
		m_FormationIcon = new cGUIPanel[10];
		m_FormationIconMask = new cGUIPanel[10];
		m_HeroPanel = new cGUIPanel[9];
		m_HeroArmy = new cGUIPanel[9];
		m_Btn = new cGUIButton[2];
		DragHeroPosition = -1;
		X_offset = 10;
		Y_offset = 10;
		ProtectLongDownFlag_AndWhichPosition = -1;
	}

	/// <summary>
	/// Binds each template widget by its m_ID. For array entries, m_iTag is the index, so tags must
	/// stay under the sizes set in the constructor. The army, box and drag panels ignore the mouse
	/// so that presses pass to the widgets beneath them.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		string mID = obj.m_ID;
		if (mID == "FormationIcon")
		{
			m_FormationIcon[obj.m_iTag] = obj as cGUIPanel;
			m_FormationIcon[obj.m_iTag].m_OnMouseClick = new Action<cGUIBase>(OnChangeFormationClick);
			return;
		}
		if (mID == "FormationIconMask")
		{
			m_FormationIconMask[obj.m_iTag] = obj as cGUIPanel;
			return;
		}
		if (mID == "ChooseIcon")
		{
			m_ChooseIcon = obj as cGUIPanel;
			return;
		}
		if (mID == "ScrollPanel")
		{
			m_ScrollPanel = obj as cGUIScrollPanel;
			return;
		}
		if (mID == "HeroPanel")
		{
			m_HeroPanel[obj.m_iTag] = obj as cGUIPanel;
			m_HeroPanel[obj.m_iTag].m_OnMouseLongDown = new Action<cGUIBase>(OnFormationPanelLongDown);
			m_HeroPanel[obj.m_iTag].m_OnMouseDown = new Action<cGUIBase>(OnFormationPanelDown);
			m_HeroPanel[obj.m_iTag].m_OnMouseUp = new Action<cGUIBase>(OnFormationPanelMouseUp);
			return;
		}
		if (mID == "HeroArmy")
		{
			m_HeroArmy[obj.m_iTag] = obj as cGUIPanel;
			m_HeroArmy[obj.m_iTag].SetIgnoreMouse(true);
			return;
		}
		if (mID == "FormationLabel")
		{
			m_FormationLabel = obj as cGUILabel;
			return;
		}
		if (mID == "FormationLayout")
		{
			m_FormationLayout = obj as cGUILayout;
			return;
		}
		if (mID == "FormationLv")
		{
			m_FormationLv = obj as cGUILabel;
			return;
		}
		if (mID == "Btn")
		{
			m_Btn[obj.m_iTag] = obj as cGUIButton;
			m_Btn[obj.m_iTag].m_OnMouseClick = new Action<cGUIBase>(OnBtnClick);
			return;
		}
		if (mID == "Box")
		{
			m_Box = obj as cGUIPanel;
			m_Box.SetIgnoreMouse(true);
			return;
		}
		if (mID == "t_Base")
		{
			t_Base = obj as cGUIPanel;
			return;
		}
		if (mID == "t_HeroListIcon")
		{
			t_HeroListIcon = obj as cGUIPanel;
			return;
		}
		if (mID == "t_HeroListLabel")
		{
			t_HeroListLabel = obj as cGUILabel;
			return;
		}
		if (mID == "t_HeroListPlay")
		{
			t_HeroListPlay = obj as cGUIPanel;
			return;
		}
		if (mID == "Base")
		{
			Base = obj as cGUIPanel;
			Base.m_OnMouseClick = new Action<cGUIBase>(OnBaseClick);
			Base.m_OnMouseUp = new Action<cGUIBase>(OnBaseMouseUp);
		}
		else if (mID == "DragPanel")
		{
			m_DragPanel = obj as cGUIPanel;
			m_DragPanel.SetIgnoreMouse(true);
		}
	}

	/// <summary>
	/// Does nothing when the player has no formations. Otherwise it selects the clicked icon, and
	/// UpdateUI may move that choice to the first formation whose tech level is above zero.
	/// </summary>
	public virtual void OnChangeFormationClick(cGUIBase obj)
	{
		if (main.g_PlayerProp.m_Formation == null || main.g_PlayerProp.m_Formation.Count == 0)
		{
			return;
		}
		iSelFormation = obj.m_iTag;
		UpdateUI();
	}

	public virtual void OnBaseClick(cGUIBase obj)
	{
		Debug.Log((object)"OnBaseClick");
	}

	public virtual void OnBaseMouseUp(cGUIBase obj)
	{
		Debug.Log((object)"OnBaseMouseUp");
	}

	/// <summary>
	/// Button 0 sends "form 3" with the 1-based formation number, so selection 2 sends "form 3 3".
	/// UpdateUI disables this button when the selection is already the current formation. Button 1
	/// opens the technology tab at the tech tied to the selected formation.
	/// </summary>
	public virtual void OnBtnClick(cGUIBase obj)
	{
		Debug.Log((object)RuntimeServices.op_Addition("OnBtnClick!  which is ", obj.m_iTag.ToString()));
		int tag = obj.m_iTag;
		if (tag == 0)
		{
			string command = RuntimeServices.op_Addition("form 3 ", (iSelFormation + 1).ToString());
			TcpSocket.MudServerMgr.SInput.SendData(command);
		}
		else if (tag == 1)
		{
			cFormCommon formCommon = (main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormCommon)) as cFormCommon;
			if (!RuntimeServices.EqualityOperator(null, formCommon))
			{
				cTechnology tech = main.g_PlayerProp.GetTech(main.g_PlayerProp.m_Formation[iSelFormation].m_iTechID);
				if (tech != null)
				{
					formCommon.ShowTab(eFormCommonTab.eTabFormTech);
					(formCommon.GetTab(eFormCommonTab.eTabFormTech) as cFormTechnology).ClientSelectTech(tech.m_TechnologyID);
				}
			}
		}
		UpdateUI();
	}

	public override void OnReady()
	{
		OnLanguage();
	}

	/// <summary>
	/// Besides the captions, each mask is given its icon's rect so that it lies exactly over it.
	/// This needs all ten icons and masks to be bound.
	/// </summary>
	public override void OnLanguage()
	{
		m_Btn[0].SetCaption(main.g_StringTable.GetMessage("commontab_formation_New_0000"));
		m_Btn[1].SetCaption(main.g_StringTable.GetMessage("commontab_formation_New_0001"));
		for (int i = 0; i < 10; i++)
		{
			m_FormationIconMask[i].m_Rect = m_FormationIcon[i].m_Rect;
		}
	}

	/// <summary>
	/// A fresh press clears the drop flags left by an earlier drag, so the next mouse-up does not
	/// repeat a placement.
	/// </summary>
	public virtual void OnFormationPanelDown(cGUIBase obj)
	{
		Debug.Log((object)"OnFormationPanelDown");
		PutOffWearFlag = false;
		PutOffListFlag = false;
	}

	public virtual void OnListMouseDown(cGUIBase obj)
	{
		Debug.Log((object)"OnListDown");
		PutOffWearFlag = false;
		PutOffListFlag = false;
	}

	/// <summary>
	/// Only a slot holding a hero (id above 0) starts a drag. The slot is drawn with the empty-slot
	/// icon and loses its army badge, and the drag icon is centred on the last mouse position,
	/// corrected by the clip rect.
	/// </summary>
	public virtual void OnFormationPanelLongDown(cGUIBase obj)
	{
		Debug.Log((object)"OnFormationPanelLongDown");
		int heroId = main.g_PlayerProp.m_Formation[iSelFormation].m_iCondition[obj.m_iTag];
		if (heroId > 0)
		{
			string iconPath = "Assets/Resources/Interface/Texture/Icon013.tga";
			m_HeroPanel[obj.m_iTag].SetIcon(iconPath);
			m_HeroArmy[obj.m_iTag].SetVisible(false);
			iconPath = main.g_StringTable.GetString(heroId.ToString(), "icon");
			iconPath = RuntimeServices.op_Addition("Assets/Resources/Interface/Texture/", iconPath);
			m_DragPanel.SetIcon(iconPath);
			Vector2 mousePos = cGUIDesktop.g_LastMousePos;
			m_DragPanel.m_Rect.x = mousePos.x - m_DragPanel.m_Rect.width / 2f - (float)cGUIDesktop.ClipRect.x;
			m_DragPanel.m_Rect.y = mousePos.y - m_DragPanel.m_Rect.height / 2f - (float)cGUIDesktop.ClipRect.y;
			DragHero = heroId;
			DragHeroPosition = obj.m_iTag;
			DragWearFlag = true;
			m_DragPanel.Show();
		}
	}

	/// <summary>
	/// Only records which slot was released. The placement waits until OnUpdate has finished any
	/// drag on the same frame, so the drop flags are already set.
	/// </summary>
	public virtual void OnFormationPanelMouseUp(cGUIBase obj)
	{
		Debug.Log((object)"OnFormationPanelFakeMouseUp");
		ProtectLongDownFlag_AndWhichPosition = obj.m_iTag;
	}

	/// <summary>
	/// Turns a release over a slot into commands. The indices are 1-based: selection 2, slot 4 and
	/// hero 1005 give "form 1 3 5 1005". A target with id -1 sends nothing, and so does a drop with
	/// neither put-off flag set.
	/// </summary>
	public virtual void OnFormationExactMouseUp()
	{
		if (ProtectLongDownFlag_AndWhichPosition != -1)
		{
			int heroId = main.g_PlayerProp.m_Formation[iSelFormation].m_iCondition[ProtectLongDownFlag_AndWhichPosition];
			Debug.Log((object)"OnFormationPanelExactMouseUp");
			string format = null;
			string command = null;
			if (PutOffWearFlag)
			{
				FromWear = false;
				Debug.Log((object)"already put off hero");
				// The hero just taken off a slot (its "form 2" removal was already sent) is
				// dropped on another slot here.
				if (heroId == -1)
				{
					PutOffWearFlag = false;
					DragHero = 0;
				}
				else if (heroId == 0)
				{
					format = "form 1 {0} {1} {2}";
					command = string.Format(format, (iSelFormation + 1), (ProtectLongDownFlag_AndWhichPosition + 1), DragHero);
					TcpSocket.MudServerMgr.SInput.SendData(command);
					PutOffWearFlag = false;
					DragHero = 0;
				}
				else if (heroId > 0)
				{
					format = "form 1 {0} {1} {2}";
					command = string.Format(format, (iSelFormation + 1), (DragHeroPosition + 1), heroId);
					TcpSocket.MudServerMgr.SInput.SendData(command);
					format = "form 1 {0} {1} {2}";
					command = string.Format(format, (iSelFormation + 1), (ProtectLongDownFlag_AndWhichPosition + 1), DragHero);
					TcpSocket.MudServerMgr.SInput.SendData(command);
					PutOffWearFlag = false;
					DragHero = 0;
				}
			}
			else if (PutOffListFlag)
			{
				FromList = false;
				if (heroId == -1)
				{
					PutOffListFlag = false;
					DragHero = 0;
				}
				else if (heroId == 0)
				{
					format = "form 1 {0} {1} {2}";
					command = string.Format(format, (iSelFormation + 1), (ProtectLongDownFlag_AndWhichPosition + 1), DragHero);
					TcpSocket.MudServerMgr.SInput.SendData(command);
					PutOffListFlag = false;
					DragHero = 0;
				}
				else if (heroId > 0)
				{
					format = "form 1 {0} {1} {2}";
					command = string.Format(format, (iSelFormation + 1), (ProtectLongDownFlag_AndWhichPosition + 1), DragHero);
					TcpSocket.MudServerMgr.SInput.SendData(command);
					PutOffListFlag = false;
					DragHero = 0;
				}
			}
			else
			{
				DragHero = 0;
			}
		}
	}

	/// <summary>
	/// Resets the drag state, starts on the player's current formation and rebuilds the hero list,
	/// but only when player data exists. The tab group is registered either way.
	/// </summary>
	public override void OnShow(cFormCommon pFormCommon)
	{
		if (main.g_PlayerProp != null)
		{
			DragHero = 0;
			DragHeroPosition = -1;
			iSelFormation = main.g_PlayerProp.m_iCurrentFormation;
			InitialListUI();
			UpdateUI();
		}
		pFormCommon.AddTab(eFormCommonTab.eTabHero);
		pFormCommon.AddTab(eFormCommonTab.eTabHeroTrain);
		pFormCommon.AddTab(eFormCommonTab.eTabHeroArmy);
		pFormCommon.AddTab(eFormCommonTab.eTabNewFormation);
		pFormCommon.AddTab(eFormCommonTab.eTabHeroRecruit);
		pFormCommon.AddTab(eFormCommonTab.eTabHeroDictionary);
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabNewFormation);
	}

	/// <summary>
	/// Empties the scroll panel and builds one item per hero from the t_Base template in a
	/// two-column grid. Column i%2 and row i/2 step by the panel height plus half the offset. With
	/// the default offsets and a height of 100, hero 3 lands at x=115 and y=115.
	/// </summary>
	public virtual void InitialListUI()
	{
		m_ScrollPanel.m_ChildList.Clear();
		m_Base = new UnityScript.Lang.Array();
		m_HeroListIcon = new UnityScript.Lang.Array();
		m_HeroListLabel = new UnityScript.Lang.Array();
		m_HeroListPlay = new UnityScript.Lang.Array();
		for (int i = 0; i < main.g_PlayerProp.m_Hero.Count; i++)
		{
			cGUIPanel panel = new cGUIPanel();
			panel.m_GUIStyle = new GUIStyle();
			t_Base.CopyTo(panel);
			panel.SetVisible(true);
			int x = (int)((float)X_offset + (float)(i % 2) * (panel.m_Rect.height + (float)(X_offset / 2)));
			int y = (int)((float)Y_offset + (float)(i / 2) * (panel.m_Rect.height + (float)(Y_offset / 2)));
			panel.m_Rect.x = x;
			panel.m_Rect.y = y;
			m_ScrollPanel.m_ChildList.Add(panel);
			int childCount = panel.m_ChildList.Count;
			m_Base.Add(panel);
			(m_Base[i] as cGUIPanel).m_iTag = i;
			(m_Base[i] as cGUIPanel).m_OnMouseDown = new Action<cGUIBase>(OnListMouseDown);
			(m_Base[i] as cGUIPanel).m_OnMouseClick = new Action<cGUIBase>(OnListClick);
			(m_Base[i] as cGUIPanel).m_OnMouseLongDown = new Action<cGUIBase>(OnListLongDown);
			// Index i in the child arrays lines up with hero i only if every copy holds exactly
			// one child of each template id.
			for (int j = 0; j < childCount; j++)
			{
				string childId = (panel.m_ChildList[j] as cGUIBase).m_ID;
				if (childId == "t_HeroListIcon")
				{
					m_HeroListIcon.Add(panel.m_ChildList[j] as cGUIPanel);
					(m_HeroListIcon[i] as cGUIPanel).SetIgnoreMouse(true);
				}
				else if (childId == "t_HeroListLabel")
				{
					m_HeroListLabel.Add(panel.m_ChildList[j] as cGUILabel);
					(m_HeroListLabel[i] as cGUILabel).SetIgnoreMouse(true);
					(m_HeroListLabel[i] as cGUILabel).SetTextAlignment(TextAnchor.MiddleCenter);
					if (main.__define_eng__)
					{
						(m_HeroListLabel[i] as cGUILabel).m_GUIStyle.fontSize = 16;
						(m_HeroListLabel[i] as cGUILabel).m_bFixFontSize = false;
					}
				}
				else if (childId == "t_HeroListPlay")
				{
					m_HeroListPlay.Add(panel.m_ChildList[j] as cGUIPanel);
					(m_HeroListPlay[i] as cGUIPanel).Hide();
					(m_HeroListPlay[i] as cGUIPanel).SetIgnoreMouse(true);
				}
			}
		}
		// The highlight box is added after all hero items, so it is last in the child list.
		m_ScrollPanel.m_ChildList.Add(m_Box);
		m_ScrollPanel.OnReady();
	}

	/// <summary>
	/// Refreshes each list item's icon and name, and shows the play marker only if that hero's id
	/// is in one of the nine slots of the selected formation. It relies on the arrays built by
	/// InitialListUI for the same hero count.
	/// </summary>
	public virtual void UpdateListUI()
	{
		string iconPath = null;
		for (int i = 0; i < main.g_PlayerProp.m_Hero.Count; i++)
		{
			iconPath = main.g_StringTable.GetString(main.g_PlayerProp.m_Hero[i].m_iID.ToString(), "icon");
			iconPath = RuntimeServices.op_Addition("Assets/Resources/Interface/Texture/", iconPath);
			(m_HeroListIcon[i] as cGUIPanel).SetIcon(iconPath);
			(m_HeroListLabel[i] as cGUILabel).SetCaption(main.g_StringTable.GetString(main.g_PlayerProp.m_Hero[i].m_iID.ToString(), "hero_name"));
			cFormation formation = main.g_PlayerProp.m_Formation[iSelFormation];
			(m_HeroListPlay[i] as cGUIPanel).Hide();
			for (int j = 0; j < 9; j++)
			{
				if (main.g_PlayerProp.m_Hero[i].m_iID == formation.m_iCondition[j])
				{
					(m_HeroListPlay[i] as cGUIPanel).Show();
					break;
				}
			}
		}
	}

	/// <summary>
	/// Skipped while the form returned by GetFormNoobScript exists, and once right after a long
	/// press. Otherwise it opens hero info for the clicked hero and moves the highlight box onto
	/// its item.
	/// </summary>
	public virtual void OnListClick(cGUIBase obj)
	{
		Debug.Log((object)"OnListClick");
		if ((main.g_DesktopGame as cGUIDesktop).GetFormNoobScript() != null)
		{
			return;
		}
		if (protectClickFlag)
		{
			protectClickFlag = false;
			return;
		}
		cGUIForm form = (main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormHeroInfo));
		if (form != null)
		{
			(form as cFormHeroInfo).SetHero(main.g_PlayerProp.m_Hero[obj.m_iTag].m_iID);
			form.ShowToFront();
		}
		m_Box.m_Rect = (m_Base[obj.m_iTag] as cGUIPanel).m_Rect;
		m_Box.Show();
	}

	/// <summary>
	/// Starts a list drag by showing the hero's icon under the pointer and recording its id. A
	/// release over a slot then turns it into a "form 1" placement.
	/// </summary>
	public virtual void OnListLongDown(cGUIBase obj)
	{
		protectClickFlag = true;
		Debug.Log((object)"OnListLongDown");
		if (main.g_PlayerProp.m_Hero[obj.m_iTag] != null)
		{
			string iconPath = main.g_StringTable.GetString(main.g_PlayerProp.m_Hero[obj.m_iTag].m_iID.ToString(), "icon");
			iconPath = RuntimeServices.op_Addition("Assets/Resources/Interface/Texture/", iconPath);
			m_DragPanel.SetIcon(iconPath);
			Vector2 mousePos = cGUIDesktop.g_LastMousePos;
			m_DragPanel.m_Rect.x = mousePos.x - m_DragPanel.m_Rect.width / 2f - (float)cGUIDesktop.ClipRect.x;
			m_DragPanel.m_Rect.y = mousePos.y - m_DragPanel.m_Rect.height / 2f - (float)cGUIDesktop.ClipRect.y;
			DragListFlag = true;
			PutOffListFlag = false;
			DragHero = main.g_PlayerProp.m_Hero[obj.m_iTag].m_iID;
			m_DragPanel.Show();
		}
		m_Box.m_Rect = (m_Base[obj.m_iTag] as cGUIPanel).m_Rect;
		m_Box.Show();
	}

	/// <summary>
	/// Runs the drag each frame. Any touch clears the drop flags, and the drag icon follows the
	/// pointer, offset by the Base, tab and clip rects.
	/// </summary>
	public override void OnUpdate(bool bVisible)
	{
		if (DragListFlag || DragWearFlag)
		{
			Debug.Log((object)RuntimeServices.op_Addition("touch count is ", Input.touchCount.ToString()));
			if (Input.touchCount > 0)
			{
				PutOffWearFlag = false;
				PutOffListFlag = false;
			}
			// With no touch left, the drag ends. A list drag only sets PutOffListFlag, while a
			// slot drag sends "form 2" to take the hero off its old slot before PutOffWearFlag is
			// set.
			if (Input.touchCount == 0)
			{
				protectClickFlag = false;
				if (DragListFlag)
				{
					DragListFlag = false;
					PutOffListFlag = true;
					m_DragPanel.Hide();
				}
				else if (DragWearFlag)
				{
					string format = "form 2 {0} {1} {2}";
					string command = string.Format(format, (iSelFormation + 1), (DragHeroPosition + 1), DragHero);
					TcpSocket.MudServerMgr.SInput.SendData(command);
					main.g_SoundManger.Play3DEffectSound("90905016", null, true);
					m_DragPanel.Hide();
					DragWearFlag = false;
					PutOffWearFlag = true;
				}
			}
			else
			{
				Vector2 mousePos = cGUIDesktop.g_LastMousePos;
				cFormCommon formCommon = (main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormCommon)) as cFormCommon;
				m_DragPanel.m_Rect.x = mousePos.x - m_DragPanel.m_Rect.width / 2f - Base.m_Rect.x - formCommon.m_Tab.m_Rect.x - (float)cGUIDesktop.ClipRect.x;
				m_DragPanel.m_Rect.y = mousePos.y - m_DragPanel.m_Rect.height / 2f - Base.m_Rect.y - formCommon.m_Tab.m_Rect.y - (float)cGUIDesktop.ClipRect.y;
			}
		}
		// This runs after the release branch above on the same frame, so OnFormationExactMouseUp
		// sees the put-off flags just set.
		if (ProtectLongDownFlag_AndWhichPosition != -1 && Input.touchCount == 0)
		{
			OnFormationExactMouseUp();
			ProtectLongDownFlag_AndWhichPosition = -1;
		}
	}

	/// <summary>
	/// Redraws the tab from player data and returns early when there are no formations.
	/// </summary>
	public virtual void UpdateUI()
	{
		if (!(main.g_PlayerProp == null))
		{
			if (main.g_PlayerProp.m_Formation == null || main.g_PlayerProp.m_Formation.Count == 0)
			{
				return;
			}
			if (main.g_PlayerProp.m_Formation.Count == 0)
			{
				return;
			}
			int level = -1;
			int i = 0;
			cTechnology tech = null;
			// Masks each formation icon unless its tech exists with a level above 0. The current
			// formation uses the "_2" icon, so id 3 gives Btn3_2.tga and other ids give
			// Btn{id}.tga.
			while (i < main.g_PlayerProp.m_Formation.Count)
			{
				tech = main.g_PlayerProp.GetTech(main.g_PlayerProp.m_Formation[i].m_iTechID);
				if (tech != null)
				{
					if (iSelFormation == i)
					{
						level = tech.m_TechnologyLV;
					}
					if (tech.m_TechnologyLV > 0)
					{
						m_FormationIconMask[i].SetVisible(false);
					}
					else
					{
						m_FormationIconMask[i].SetVisible(true);
					}
				}
				else
				{
					m_FormationIconMask[i].SetVisible(true);
				}
				string iconPath = null;
				iconPath = ((main.g_PlayerProp.m_iCurrentFormation != i) ? RuntimeServices.op_Addition(RuntimeServices.op_Addition("Assets/Resources/Interface/Texture/Btn", main.g_PlayerProp.m_Formation[i].m_iID.ToString()), ".tga") : RuntimeServices.op_Addition(RuntimeServices.op_Addition("Assets/Resources/Interface/Texture/Btn", main.g_PlayerProp.m_Formation[i].m_iID.ToString()), "_2.tga"));
				m_FormationIcon[i].SetIcon(iconPath);
				i++;
			}
			i = 0;
			// If the selection is out of range or has no tech, it moves to the first formation
			// with a tech level above 0. If none qualifies, the method returns with the icons
			// drawn and the selection unchanged.
			if (iSelFormation < 0 || iSelFormation >= main.g_PlayerProp.m_Formation.Count || level < 0)
			{
				while (true)
				{
					if (i >= main.g_PlayerProp.m_Formation.Count)
					{
						return;
					}
					tech = main.g_PlayerProp.GetTech(main.g_PlayerProp.m_Formation[i].m_iTechID);
					if (tech != null && tech.m_TechnologyLV > 0)
					{
						break;
					}
					i++;
				}
				iSelFormation = i;
				level = tech.m_TechnologyLV;
			}
			if (iSelFormation < 0 || iSelFormation >= main.g_PlayerProp.m_Formation.Count || level < 0)
			{
				return;
			}
			cFormation formation = main.g_PlayerProp.m_Formation[iSelFormation];
			m_ChooseIcon.m_Rect = m_FormationIcon[iSelFormation].m_Rect;
			m_ChooseIcon.Show();
			if (main.g_PlayerProp.m_iCurrentFormation == iSelFormation)
			{
				m_Btn[0].m_bEnabled = false;
				m_Btn[0].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
			}
			else
			{
				m_Btn[0].m_bEnabled = true;
				m_Btn[0].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			}
			m_FormationLabel.SetCaption(formation.m_szName);
			cTechnology formationTech = main.g_PlayerProp.GetTech(formation.m_iTechID);
			if (formationTech != null)
			{
				string message = main.g_StringTable.GetMessage("commontab_formation_New_0002");
				message = message.Replace("<LEVEL>", formationTech.m_TechnologyLV.ToString());
				m_FormationLv.SetCaption(message);
			}
			else
			{
				m_FormationLv.SetCaption(string.Empty);
			}
			// The bonus is (attr_base + attr_diff × level) / 10 using integer division. For
			// example, base 50, diff 20 and level 3 give 110/10 = 11, which replaces "{0}" in the
			// formation text.
			int bonus = main.g_StringTable.GetInt(formationTech.m_TechnologyID.ToString(), "attr_base") + main.g_StringTable.GetInt(formationTech.m_TechnologyID.ToString(), "attr_diff") * formationTech.m_TechnologyLV;
			bonus /= 10;
			string szTexttemp = formation.m_szInfo.Replace("{0}", bonus.ToString());
			m_FormationLayout.ClearAll();
			m_FormationLayout.ParseMsg(szTexttemp);
			// Slot id -1 and slot id 0 each get a fixed icon and no army badge. A hero id shows
			// the hero's icon, and its army badge comes from the hero's default army type. If
			// GetHero returns null, the badge keeps its earlier visibility.
			for (i = 0; i < 9; i++)
			{
				if (formation.m_iCondition[i] == -1)
				{
					string iconPath = "Assets/Resources/Interface/Texture/Icon014.tga";
					m_HeroPanel[i].SetIcon(iconPath);
					m_HeroArmy[i].SetVisible(false);
					continue;
				}
				if (formation.m_iCondition[i] == 0)
				{
					string iconPath = "Assets/Resources/Interface/Texture/Icon013.tga";
					m_HeroPanel[i].SetIcon(iconPath);
					m_HeroArmy[i].SetVisible(false);
					continue;
				}
				string heroIconPath = main.g_StringTable.GetString(formation.m_iCondition[i].ToString(), "icon");
				heroIconPath = RuntimeServices.op_Addition("Assets/Resources/Interface/Texture/", heroIconPath);
				m_HeroPanel[i].SetIcon(heroIconPath);
				cHero hero = main.g_PlayerProp.GetHero(formation.m_iCondition[i]);
				if (hero != null)
				{
					m_HeroArmy[i].SetVisible(true);
					heroIconPath = main.g_StringTable.GetString(hero.m_iArmyType[hero.iDefaultArmy].ToString(), "army_type");
					heroIconPath = RuntimeServices.op_Addition("Assets/Resources/Interface/Texture/", heroIconPath);
					m_HeroArmy[i].SetIcon(heroIconPath);
					m_HeroArmy[i].SetVisible(true);
				}
			}
			// The list arrays are null until InitialListUI has run, so the list is refreshed only
			// after that.
			if (!RuntimeServices.EqualityOperator(m_HeroListLabel, null) && !RuntimeServices.EqualityOperator(m_HeroListIcon, null) && !RuntimeServices.EqualityOperator(m_HeroListPlay, null))
			{
				UpdateListUI();
			}
		}
	}
}
