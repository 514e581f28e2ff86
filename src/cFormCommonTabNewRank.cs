/*
 * Drives a ranking tab: it binds template widgets by ID, builds a seven-row category list in the
 * first scroll panel, and sends a server request when a category is picked. SetRankType fills the
 * second scroll panel with one cloned row per ranking entry and records each row's name label,
 * name button and score button in lists kept in row order. The category number stored on each
 * request decides what a later score-button click sends. Name-button clicks look up the row's name
 * label by the button's tag, so both kinds of click depend on the lists built by the latest
 * SetRankType call.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class cFormCommonTabNewRank : cFormCommonTab
{
	public cGUIPanel t_CatelogBase;
	public cGUILabel t_CatelogLabel;

	public cGUIPanel t_RankBase;
	public cGUILabel t_RankNum;
	/// <summary>
	/// Filled by tag; in rank rows, tag 0 is the name button and tag 1 the score button.
	/// </summary>
	public cGUIButton[] t_RankBtn = new cGUIButton[2];
	public cGUILabel[] t_RankLabel = new cGUILabel[2];
	public cGUILabel t_RankCamp;

	public cGUIScrollPanel[] m_ScrollBar = new cGUIScrollPanel[2];

	public cGUIButton m_RewardBtn;

	/// <summary>
	/// Cleared and refilled by each SetRankType in row order, so position i belongs to ranking row
	/// i.
	/// </summary>
	public ArrayList m_NameBtnArray = new ArrayList();
	public ArrayList m_ScoreBtnArray = new ArrayList();
	public ArrayList m_NameLabelArray = new ArrayList();

	public cGUILabel[] m_Title = new cGUILabel[4];
	public cGUILayout m_Layout;
	public cGUIPanel m_LayoutBase;

	/// <summary>
	/// Numeric value of the category last passed to OnCateLogClick; OnScoreBtnClick switches on it.
	/// </summary>
	public int m_iRankCatelog;

	/// <summary>
	/// Each widget goes to the field matching its m_ID; tagged widgets go to the array slot given
	/// by m_iTag, so a tag past the array length (2, or 4 for titles) throws. Unlisted IDs are
	/// ignored.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		switch (obj.m_ID)
		{
			case "t_CatelogBase":
				this.t_CatelogBase = obj as cGUIPanel;
			break;
			case "t_CateelogLabel":
				this.t_CatelogLabel = obj as cGUILabel;
			break;
			case "t_RankBase":
				this.t_RankBase = obj as cGUIPanel;
			break;
			case "t_RankNum":
				this.t_RankNum = obj as cGUILabel;
			break;
			case "t_RankBtn":
				this.t_RankBtn[obj.m_iTag] = obj as cGUIButton;
			break;
			case "t_RankLabel":
				this.t_RankLabel[obj.m_iTag] = obj as cGUILabel;
			break;
			case "t_RankCamp":
				this.t_RankCamp = obj as cGUILabel;
			break;

			case "ScrollBar":
				this.m_ScrollBar[obj.m_iTag] = obj as cGUIScrollPanel;
			break;

			case "Title":
				this.m_Title[obj.m_iTag] = obj as cGUILabel;
			break;
			case "Layout":
				this.m_Layout = obj as cGUILayout;
			break;
			case "LayoutBase":
				this.m_LayoutBase = obj as cGUIPanel;
			break;

			case "RewardBtn":
				this.m_RewardBtn = obj as cGUIButton;
			break;
		}
	}

	/// <summary>
	/// Selects this tab, requests the aggression ranking as the default category, then rebuilds the
	/// category list.
	/// </summary>
	public override void OnShow(cFormCommon pFormCommon)
	{
		m_RewardBtn.Hide();
		pFormCommon.AddTab(eFormCommonTab.eTabAchievement);
		pFormCommon.AddTab(eFormCommonTab.eTabHeroIllustration);
		pFormCommon.AddTab(eFormCommonTab.eTabMedal);
		pFormCommon.AddTab(eFormCommonTab.eTabNewRank);
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabNewRank);
		OnCateLogClick(eRankCatelog.eAggression);
		InitialCatelog();
	}

	public override void OnReady()
	{
		// Slot 3 starts with message 0005, the same key SetRankType uses for type 0.
		m_Title[0].SetCaption(main.g_StringTable.GetMessage("UIRankTitleMessage_0001"));
		m_Title[1].SetCaption(main.g_StringTable.GetMessage("UIRankTitleMessage_0002"));
		m_Title[2].SetCaption(main.g_StringTable.GetMessage("UIRankTitleMessage_0003"));
		m_Title[3].SetCaption(main.g_StringTable.GetMessage("UIRankTitleMessage_0005"));
	}

	/// <summary>
	/// Clones t_CatelogBase into seven stacked panels, tagged 0 to 6, whose clicks go to
	/// OnCatelogClick.
	/// </summary>
	public virtual void InitialCatelog()
	{
		m_ScrollBar[0].m_ChildList.Clear();

		for (int i = 0; i < 7; ++i)
		{
			cGUIPanel obj = new cGUIPanel();
			obj.m_GUIStyle = new GUIStyle();
			t_CatelogBase.CopyTo(obj);
			obj.SetVisible(true);

			int _iPosx = 0;
			// Rows are spaced by the panel height plus 5 scaled pixels; with height 40 and scale
			// 1, row 2 sits at y = 90.
			int _iPosY = (int)((obj.m_Rect.height + 5 * ((cGUIDesktop)main.g_DesktopGame).GetScaleRate()) * i);

			obj.m_Rect.x = _iPosx;
			obj.m_Rect.y = _iPosY;
			m_ScrollBar[0].m_ChildList.Add(obj);
			( m_ScrollBar[0].m_ChildList[i] as cGUIPanel).m_iTag = i;
			( m_ScrollBar[0].m_ChildList[i] as cGUIPanel).m_OnMouseClick = OnCatelogClick;
			
			int _iChildListCount = obj.m_ChildList.Count;
			for (int j = 0; j < _iChildListCount; ++j)
			{
				string _msID = (obj.m_ChildList[j] as cGUIBase).m_ID;

				// The label takes the row's tag and the caption UINewRankCatelog_000 plus the
				// index, and ignores the mouse so clicks reach the panel.
				if (_msID == "t_CatelogLabel")
				{
					(obj.m_ChildList[j] as cGUILabel).m_iTag = i;
					(obj.m_ChildList[j] as cGUILabel).SetCaption(main.g_StringTable.GetMessage("UINewRankCatelog_000" + i.ToString()));
					(obj.m_ChildList[j] as cGUILabel).SetIgnoreMouse(true);
				}
			}
		}

		m_ScrollBar[0].OnReady();
	}

	/// <summary>
	/// Each entry of data is a row array: item 0 is the player name, item 1 a region number and
	/// item 2 the score.
	/// </summary>
	public virtual void SetRankType(int itype, MudDataMixedArray data)
	{
		// The title key is 5 + itype padded to four digits, so itype 2 gives
		// UIRankTitleMessage_0007.
		string _strRankTitle = string.Format("{0:0000}",5 + itype);
		m_Title[3].SetCaption(main.g_StringTable.GetMessage("UIRankTitleMessage_" + _strRankTitle));
		m_Layout.ClearAll();
		m_LayoutBase.Hide();
		// Only types 0 and 1 show a header layout; all others leave it cleared and hidden.
		if (itype == 0 || itype == 1)
		{
			m_Layout.ParseMsg(main.g_StringTable.GetMessage("UINewRankTitle_000" + itype.ToString()));
			m_LayoutBase.Show();
		}

		#region ShowMySelf
		// Number of leading rows that keep a visible score button; types other than 1 and 3 keep
		// 0, which hides every score button.
		int _iIndex = 0;
		switch (itype)
		{
		case 1:
			_iIndex = main.g_StringTable.GetInt("RankStrPlayerInfoNum","value");
			break;
		case 3:
			_iIndex = main.g_StringTable.GetInt("RankArePlayerInfoNum","value");
			break;
		default:
			break;
		}
		#endregion

		MudDataMixedArray arrayData = data;
		int count = arrayData.GetCount();
		MudDataMixedArray mixedData = null;

		m_ScrollBar[1].m_ChildList.Clear();
		m_NameBtnArray.Clear();
		m_NameLabelArray.Clear();
		m_ScoreBtnArray.Clear();
		for (int i = 0; i < count; ++i)
		{
			int _iIndex2;
			mixedData = arrayData.GetItem_MIXEDARRAY(i);

			bool isMySelf;
			// Marks the local player's row, which gets its own text colour below.
			if (mixedData.GetItem_STRING(0) == main.g_PlayerProp.PlayerName)
			{
				isMySelf = true;
			}
			else
			{
				isMySelf = false;
			}

			cGUIPanel obj = new cGUIPanel();
			obj.m_GUIStyle = new GUIStyle();
			t_RankBase.CopyTo(obj);
			obj.SetVisible(true);

			int _iPosx = 0;
			int _iPosY = (int)((obj.m_Rect.height + 5 * ((cGUIDesktop)main.g_DesktopGame).GetScaleRate()) * i);
			string _strContext = null;

			obj.m_Rect.x = _iPosx;
			obj.m_Rect.y = _iPosY;
			m_ScrollBar[1].m_ChildList.Add(obj);
			(m_ScrollBar[1].m_ChildList[i] as cGUIPanel).m_iTag = i;
			
			int _iChildListCount = obj.m_ChildList.Count;
			for (int j = 0; j < _iChildListCount; ++j)
			{
				string _msID = (obj.m_ChildList[j] as cGUIBase).m_ID;

				switch (_msID)
				{
					case "t_RankLabel":
						_iIndex2 = (obj.m_ChildList[j] as cGUILabel).m_iTag;
						// A nonzero tag shows the score; tag 0 shows the name and records the
						// label.
						if (_iIndex2 != 0)
							_strContext = mixedData.GetItem_INT(2).ToString();
						else
						{
							// Indexing by i assumes each row holds exactly one tag-0 label, so
							// list position matches the row.
							m_NameLabelArray.Add(obj.m_ChildList[j] as cGUILabel);
							(m_NameLabelArray[i] as cGUILabel).SetCaption(mixedData.GetItem_STRING(0));
							_strContext = mixedData.GetItem_STRING(0);
						}
						// The first three rows get one colour; the own-row colour is set
						// afterwards, so it wins when both apply.
						if (i <= 2)
                            (obj.m_ChildList[j] as cGUILabel).SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
						(obj.m_ChildList[j] as cGUILabel).SetCaption(_strContext);
						(obj.m_ChildList[j] as cGUILabel).SetIgnoreMouse(true);
						if (isMySelf == true)
							(obj.m_ChildList[j] as cGUILabel).SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
						break;
					// Shows the 1-based rank from the row position, not from the data.
					case "t_RankNum":
						if (i <= 2)
                            (obj.m_ChildList[j] as cGUILabel).SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
						(obj.m_ChildList[j] as cGUILabel).SetCaption((i +1).ToString());
						(obj.m_ChildList[j] as cGUILabel).SetIgnoreMouse(true);
						if (isMySelf == true)
							(obj.m_ChildList[j] as cGUILabel).SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
						break;
					case "t_RankBtn":
						_iIndex2 =(obj.m_ChildList[j] as cGUIButton).m_iTag;
						// The row index is written into the tag so the click handler can find this
						// row's name label.
						if (_iIndex2 == 0)
						{
							m_NameBtnArray.Add(obj.m_ChildList[j] as cGUIButton);
							(m_NameBtnArray[i] as cGUIButton).m_iTag = i;
							(m_NameBtnArray[i] as cGUIButton).m_OnMouseClick = btn => OnNameBtnClick(btn as cGUIButton);
						}
						if (_iIndex2 == 1)
						{
							m_ScoreBtnArray.Add(obj.m_ChildList[j] as cGUIButton);
							(m_ScoreBtnArray[i] as cGUIButton).m_iTag = i;
							(m_ScoreBtnArray[i] as cGUIButton).m_OnMouseClick = btn => OnScoreBtnClick(btn as cGUIButton);

							// With _iIndex 10, rows 0 to 9 keep their score button and row 10
							// onward hide it.
							if (_iIndex <= i)
							{
								(m_ScoreBtnArray[i] as cGUIButton).Hide();
							}
						}
						break;
					// The caption key is regionareainfo_100 followed by item 1 of the row.
					case "t_RankCamp":
						if (i <= 2)
                            (obj.m_ChildList[j] as cGUILabel).SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
						(obj.m_ChildList[j] as cGUILabel).SetCaption(main.g_StringTable.GetMessage("regionareainfo_100" + mixedData.GetItem_INT(1).ToString()));
						(obj.m_ChildList[j] as cGUILabel).SetIgnoreMouse(true);
						if (isMySelf == true)
							(obj.m_ChildList[j] as cGUILabel).SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
						break;
				}
			}
		}

		m_ScrollBar[1].OnReady();
	}

	public virtual void OnCateLogClick(eRankCatelog eIndex)
	{
		// Stored before sending so later score clicks know which ranking is shown.
		m_iRankCatelog = (int)eIndex;
		switch (eIndex)
		{
			case eRankCatelog.eAggression:
				TcpSocket.MudServerMgr.SInput.SendData("animate 7 1 0");
			break;
			case eRankCatelog.eStrength:
				TcpSocket.MudServerMgr.SInput.SendData("animate 7 2 0");
			break;
			case eRankCatelog.eLevel:
				TcpSocket.MudServerMgr.SInput.SendData("animate 7 3 0");
			break;
			case eRankCatelog.eArena:
				TcpSocket.MudServerMgr.SInput.SendData("arena 6");
			break;
			case eRankCatelog.eWorldBoss:
				TcpSocket.MudServerMgr.SInput.SendData("world_boss 5");
				break;
			case eRankCatelog.eOrdeal:
				TcpSocket.MudServerMgr.SInput.SendData("ordeal 9");
				break;
			case eRankCatelog.eArenaRank:
				TcpSocket.MudServerMgr.SInput.SendData("arena 7");
				break;
		}
	}

	public virtual void OnCatelogClick(cGUIBase obj)
	{
		// The row tag is cast directly, so row i maps to the eRankCatelog whose value is i.
		OnCateLogClick((eRankCatelog)obj.m_iTag);
	}

	public virtual void OnScoreBtnClick(cGUIButton obj)
	{
		// Tags are 0-based rows, so the first row sends rank 1, for example user_status 1 1;
		// category 2 sends nothing.
		int _iIndex = obj.m_iTag + 1;

		switch (m_iRankCatelog)
		{
			case 1:
				TcpSocket.MudServerMgr.SInput.SendData( "user_status 1 " + _iIndex);
			break;
			case 2:
			break;
			case 3:
				TcpSocket.MudServerMgr.SInput.SendData( "user_status 2 " + _iIndex);
			break;
		}
	}

	public virtual void OnNameBtnClick(cGUIButton obj)
	{
		Debug.Log(RuntimeServices.op_Addition("tag is ", obj.m_iTag));
		// Sends the caption of the name label in the same row, found through the button's tag.
		TcpSocket.MudServerMgr.SPlayerInfo.SendData((m_NameLabelArray[obj.m_iTag] as cGUILabel).m_strCaption);
	}
}
