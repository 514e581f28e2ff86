/*
 * Runs the achievement tab of a shared tabbed form. When the tab is shown it requests achievement
 * data from the server. ServerSetAchievement replaces the whole list of cAchievenment records, and
 * ServerUpdateAchievement rewrites one matching entry. Both then sort the list by order number and
 * call SetAchievementMenu, which rebuilds the scroll-panel rows and needs m_SP to have been bound
 * in OnNewComponent. Each row's tag is its index in m_AchievementList, so MouseClick opens the
 * detail form for the entry at that position. Reward state is a bitmask built from the score and
 * compared with the server's received value.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class cAchievenment : System.IComparable
{
    public int		m_iAchievementID;
    public string	m_StrAchievementName;
    public int		m_iOrderNum;
    /// <summary>
    /// SetAchievementMenu builds a row for every entry but adds it to the panel only when this
    /// value is greater than -1.
    /// </summary>
    public int		m_iProgressRate;
    public int		m_iRecord;
    public int		m_iVictoryTimes;
    public int		m_iScore;
    /// <summary>
    /// XOR-ed with m_RewardList to choose the row icon and the flag returned by
    /// getAchievementScore.
    /// </summary>
    public int		m_iReceiveData;
	public bool		m_bFinish;
	public int		m_RewardList;
	public Rect		m_Rect;
	public bool		F_ProtectView;
	
	
	/// <summary>
	/// Returns the difference of order numbers, so 3 against 5 gives -2 and sorts this entry first.
	/// A non-cAchievenment argument makes cTemp null, and the subtraction then throws.
	/// </summary>
	public int CompareTo(object obj) { 
        cAchievenment cTemp = obj as cAchievenment;
        return (this.m_iOrderNum - cTemp.m_iOrderNum);
    }
}

[System.Serializable]
public class cFormAchievement : cFormCommonTab
{
	public ArrayList m_AchievementList = new ArrayList();

	public enum AchConst
	{ 
		MaxAchievemant = 2,
	};

	public cGUIScrollPanel m_SP;
	public cGUILabel 	m_LabelCaption;

	public Texture2D	barbg;
	
	/// <summary>
	/// Binds child controls by their ID; any other ID is ignored. OnReady and SetAchievementMenu
	/// dereference the two fields set here.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		string strID = obj.m_ID;
		switch(strID)
		{
			case "ScrollPanel":
				m_SP = obj as cGUIScrollPanel;
				break;
			case "labelCaption":
				m_LabelCaption = obj	as	cGUILabel;
				break;
		}
   }
   
   
   public override void OnReady()
   {
   		m_LabelCaption.SetCaption(main.g_StringTable.GetMessage("UIAchievement_0001"));
   }
   
   public override void OnLanguage()
   {
   }
   
   public override void OnShow(cFormCommon pFormCommon)
   {
   	pFormCommon.AddTab(eFormCommonTab.eTabAchievement);
   	pFormCommon.AddTab(eFormCommonTab.eTabHeroIllustration);
   	pFormCommon.AddTab(eFormCommonTab.eTabMedal);
   	
   	// The new-rank tab is offered only from player level 22 upward.
   	if(main.g_PlayerProp.iLevel >= 22)
   	{ pFormCommon.AddTab(eFormCommonTab.eTabNewRank);	}
   	
   	string strMessage = null;
	strMessage = "achieve 1";
	// Sends the achievement request over the shared socket before the achievement tab is selected.
	TcpSocket.MudServerMgr.SInput.SendData(strMessage);
	
   	pFormCommon.SetCurrentTab(eFormCommonTab.eTabAchievement);
   }
   
   public override void OnHide()
   {
   
   }

	public virtual void SetAchievementMenu()
	{
		int			iTemp = m_AchievementList.Count;
		string		szIconName = null;
		Rect		tempRect;


		// A fresh child list drops the rows from any earlier build, so calling this again does not
		// duplicate rows.
		m_SP.m_ChildList = new UnityScript.Lang.Array();

		for(int i=0; i<iTemp; i++)
		{
			cAchievenment stAchList = m_AchievementList[i] as cAchievenment;
			szIconName = "Assets/Resources/Interface/Texture/Base001" + ".tag";
			
			cGUIPanel panelIcon = new cGUIPanel();
			// With a panel 1000 wide and 600 high, x = 500 - 475 = 25, width 950, height 180, and
			// row i starts at 3 + 186*i. The 0.31 step against the 0.3 height leaves a 6-pixel gap
			// between rows.
			panelIcon.m_Rect	= new Rect(this.m_SP.m_Rect.width/2 - this.m_SP.m_Rect.width*0.95f/2, 3 + this.m_SP.m_Rect.height*0.31f * i, this.m_SP.m_Rect.width*0.95f, this.m_SP.m_Rect.height*0.3f);
			panelIcon.m_GUIStyle = new GUIStyle();
			panelIcon.SetIcon(szIconName);
			
           	panelIcon.m_GUIStyle.border.top = 20;
           	panelIcon.m_GUIStyle.border.bottom = 20;
           	panelIcon.m_GUIStyle.border.left = 20;
           	panelIcon.m_GUIStyle.border.right = 20;

			panelIcon.m_OnMouseClick += MouseClick;

			// The tag is the list index, not the visible row number. Entries skipped below still
			// use up an index, so a click always maps back to the right list entry.
			panelIcon.m_iTag = i;
			
			tempRect = new Rect();
			cGUIPanel panelTitle = new cGUIPanel();
			tempRect = new Rect(10f,10f,100,100);
			tempRect = ((cGUIDesktop)main.g_DesktopGame).GetScaleRect(tempRect);		
			panelTitle.m_Rect	= tempRect;
			panelTitle.m_GUIStyle = new GUIStyle();
			szIconName = main.g_StringTable.GetString(stAchList.m_iAchievementID.ToString(),  "section_icon");
			szIconName = "Assets/Resources/Interface/Texture/" + szIconName;
			panelTitle.SetIcon(szIconName);

			cGUILabel panelIndex = new cGUILabel();
			tempRect = new Rect(120f,10f,200,30);
			tempRect = ((cGUIDesktop)main.g_DesktopGame).GetScaleRect(tempRect);		
			panelIndex.m_Rect	= tempRect;

			panelIndex.m_GUIStyle = new GUIStyle();
			panelIndex.m_GUIStyle.fontSize	= 24;
		   	panelIndex.m_GUIStyle.alignment = TextAnchor.MiddleCenter;
			panelIndex.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);

			szIconName = main.g_StringTable.GetMessage("UIAchievement_0002");	
			// The message from the string table is used as a format string, with the order number
			// as its argument.
			szIconName = string.Format(szIconName, stAchList.m_iOrderNum);
			panelIndex.SetCaption( szIconName );		
			panelIndex.SetIgnoreMouse(true);

			cGUILabel panelName = new cGUILabel();
			// The position is inside the row. For a row 180 high this gives y = 80 and height 90.
			panelName.m_Rect = new Rect(120, panelIcon.m_Rect.height/2 - 10, 
											(panelIcon.m_Rect.width)*0.8f, panelIcon.m_Rect.height/2);
			panelName.m_GUIStyle = new GUIStyle();
			panelName.m_GUIStyle.fontSize	= 24;
		   	panelName.m_GUIStyle.alignment = TextAnchor.MiddleCenter;
		   	panelName.m_GUIStyle.border.top = 10;
		   	panelName.m_GUIStyle.border.bottom = 10;
		   	panelName.m_GUIStyle.border.left = 10;
		   	panelName.m_GUIStyle.border.right = 10;
			szIconName = "Assets/Resources/Interface/Texture/" + "TM_title001" + ".tag";
			panelName.SetIcon(szIconName);
			panelName.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);

			panelName.SetCaption( stAchList.m_StrAchievementName );
			panelName.SetIgnoreMouse(true);

			cGUIPanel panelValue = new cGUIPanel();
			tempRect = new Rect(810f, 10f,80,80);
			tempRect = ((cGUIDesktop)main.g_DesktopGame).GetScaleRect(tempRect);		
			panelValue.m_Rect = tempRect;
			panelValue.m_GUIStyle = new GUIStyle();
			panelValue.m_GUIStyle.fontSize	= 24;
		   	panelValue.m_GUIStyle.alignment = TextAnchor.MiddleCenter;
			panelValue.m_GUIStyle.border.top = 5;
        	panelValue.m_GUIStyle.border.bottom = 5;
        	panelValue.m_GUIStyle.border.left = 5;
        	panelValue.m_GUIStyle.border.right = 5;
			panelValue.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);

			// With m_RewardList 3 and m_iReceiveData 1, the XOR is 2, so Icon015 is used. With
			// received 3 the XOR is 0 and Icon016 is used. A mask of -1 against 0 gives -1, which
			// is not positive, so it also gets Icon016.
			if((stAchList.m_RewardList ^ stAchList.m_iReceiveData) > 0)
			{
				szIconName = "Assets/Resources/Interface/Texture/" + "Icon015" + ".tag";				
			}
			else
			{
				szIconName = "Assets/Resources/Interface/Texture/" + "Icon016" + ".tag";				
			}
			panelValue.SetIcon(szIconName);
			panelValue.SetCaption( stAchList.m_iScore.ToString() );

				cGUIPanel panelScoreStar = new cGUIPanel();

				szIconName = "Assets/Resources/Interface/Texture/" + "Add011" + ".tag";				
				panelScoreStar.m_Rect = new Rect(120, panelIcon.m_Rect.height/2 - 17, (panelIcon.m_Rect.width)*0.8f, 17) ;
				panelScoreStar.m_GUIStyle = new GUIStyle();
				panelScoreStar.SetIcon(szIconName);
				panelScoreStar.SetIgnoreMouse(true);

			// Entries whose progress rate is -1 or lower are still built but never attached, so
			// they stay hidden.
			if(stAchList.m_iProgressRate > -1)
			{
				m_SP.m_ChildList.Add(panelIcon);
				panelIcon.m_ChildList.Add(panelTitle);
				panelIcon.m_ChildList.Add(panelIndex);
				panelIcon.m_ChildList.Add(panelName);
				panelIcon.m_ChildList.Add(panelValue);
				panelIcon.m_ChildList.Add(panelScoreStar);
			}

			// Runs once per entry, inside the loop. With an empty list the panel keeps an empty
			// child list and OnReady is not called.
			m_SP.OnReady();
		}

	}

	/// <summary>
	/// Each draw starts a background load through SetBG. The texture drawn is whatever OnBGEnd
	/// stored last, which may still be null.
	/// </summary>
	public virtual void OnAchPanelDraw(cGUIBase obj,Rect rect)
   {
   		Rect tempRect;
		SetBG("Assets/Resources/Interface/Texture/Icon/" + "90101011");
		
		tempRect = new Rect(rect.x + 10,rect.y + 10,100,100);
	   	GUI.DrawTexture(tempRect, barbg);
   }

	public virtual void SetBG(string szIcon)
   	{
   		// A null path clears the background; otherwise the result arrives later through OnBGEnd.
   		if (szIcon == null)
   		{
   			barbg = null;
   		}
   		else
   		{
			main.g_ResourcesMgr.LoadIcon(szIcon,OnBGEnd);		
   		}	
   	}
   	
	public virtual void OnBGEnd(System.Object obj){
		// A loaded object that is not a Texture2D leaves barbg null.
		barbg	= obj as Texture2D;
	}

   public virtual void MouseClick(cGUIBase obj)
   {
		// Switches the common form to the mining tab, then opens the detail form for the clicked
		// entry.
		cFormCommon cForm =  (cFormCommon)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon));
		cForm.ShowTab(eFormCommonTab.eTabMining);
		
		cAchievenment cAchList	= (cAchievenment)m_AchievementList[obj.m_iTag];
		cFormAchievementInfo cAchInfo = (cFormAchievementInfo)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAchievementInfo));
		cAchInfo.OpenFormAchInfo(cAchList);
		cAchInfo.ShowToFront();
   }
   
   public virtual void testClick()
   {
   		// Always opens the first entry; an empty list makes the indexer throw.
   		cAchievenment cAchList	= (cAchievenment)m_AchievementList[0];
		cFormAchievementInfo cAchInfo = (cFormAchievementInfo)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAchievementInfo));
		cAchInfo.OpenFormAchInfo(cAchList);
   }
   
   public virtual void ServerSetAchievement(MudDataMixedMapping DataMixMapping)
   {
   		// Each mapping key is an achievement ID. Its value is an array whose items 0 to 4 are
   		// progress, record, victories, score and received data, in that order.
   		m_AchievementList = new ArrayList();

		int i = DataMixMapping.GetCount();
		
		for(int ii = 0;ii < i;ii++)
		{			
			cAchievenment cTempAch = new cAchievenment();
			
			 int			iAchID	= DataMixMapping.GetKey_INT(ii);
			 MudDataMixedArray	TempMixedArray=  DataMixMapping.GetItem_MIXEDARRAY(ii);
			
			cTempAch.m_iAchievementID 	= iAchID;
			cTempAch.m_StrAchievementName = main.g_StringTable.GetString(iAchID.ToString(),  "achieve_name");
			cTempAch.m_iOrderNum		= main.g_StringTable.GetInt(iAchID.ToString(),  "achieve_order_id");
			cTempAch.m_iProgressRate	= TempMixedArray.GetItem_INT(0);
			cTempAch.m_iRecord	= TempMixedArray.GetItem_INT(1);
			cTempAch.m_iVictoryTimes	= TempMixedArray.GetItem_INT(2);
			cTempAch.m_iScore	= TempMixedArray.GetItem_INT(3);
			cTempAch.m_iReceiveData		= TempMixedArray.GetItem_INT(4);
			// Built from the score just read, so it must come after the assignment to m_iScore.
			cTempAch.m_RewardList	= makeRewardList(cTempAch.m_iScore);
			
			m_AchievementList.Add(cTempAch);
		}
		// Sorting before the rebuild makes the row tags match the sorted positions.
		m_AchievementList.Sort();
		SetAchievementMenu();
   }

   
   public virtual void ServerUpdateAchievement(MudDataMixedMapping DataMixMapping)
   {
		int i = m_AchievementList.Count;
		// Only the first key of the mapping is applied. If no entry has that ID, nothing changes,
		// but the list is still re-sorted and the rows rebuilt.
		int iAchID = DataMixMapping.GetKey_INT(0);				
		MudDataMixedArray	TempMixedArray=  DataMixMapping.GetItem_MIXEDARRAY(0);
   		
   		for(int ii = 0; ii < i ; ii++)
		{
			cAchievenment cTempAch = (cAchievenment)m_AchievementList[ii]; 
			if(iAchID == cTempAch.m_iAchievementID)
			{
				cTempAch.m_iAchievementID 	= iAchID;
				cTempAch.m_StrAchievementName = main.g_StringTable.GetString(iAchID.ToString(),  "achieve_name");
				// The order number is re-read, so an update can move the entry when the list is
				// sorted below.
				cTempAch.m_iOrderNum		= main.g_StringTable.GetInt(iAchID.ToString(),  "achieve_order_id");
				cTempAch.m_iProgressRate	= TempMixedArray.GetItem_INT(0);
				cTempAch.m_iRecord	= TempMixedArray.GetItem_INT(1);
				cTempAch.m_iVictoryTimes	= TempMixedArray.GetItem_INT(2);
				cTempAch.m_iScore	= TempMixedArray.GetItem_INT(3);
				cTempAch.m_iReceiveData	= TempMixedArray.GetItem_INT(4);
				cTempAch.m_RewardList	= makeRewardList(cTempAch.m_iScore);
			}
			
			// Sits inside the loop, so a visible detail form is refreshed once for each entry in
			// the list.
			cFormAchievementInfo cAchInfo = (cFormAchievementInfo)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAchievementInfo));
			if(cAchInfo.IsVisible()){	cAchInfo.SetAchInfo(); }


		}

		m_AchievementList.Sort();
		SetAchievementMenu();
   }
   
   	public virtual int makeRewardList(int iScore)
	{
		// Integer division already truncates, so a score of 37 gives 3 and then 30. A score of -5
		// gives 0.
		int	iTemp = ((int)Mathf.Floor(iScore/10)) *10;
		int	iGotReward = (-1);
		
		// ~(-1 << n) sets the low n bits; for 30 that is ~(...11111000) = 7, and for 100 it is
		// 1023. Scores below 10 or from 110 up fall to the else branch and return -1, which has
		// all bits set.
		if(iTemp== 10)
		{	iGotReward = ~(iGotReward << 1);}
		else if(iTemp== 20)
		{	iGotReward = ~(iGotReward << 2);}
		else if(iTemp== 30)
		{	iGotReward = ~(iGotReward << 3);}
		else if(iTemp== 40)
		{	iGotReward = ~(iGotReward << 4);}
		else if(iTemp== 50)
		{	iGotReward = ~(iGotReward << 5);}
		else if(iTemp== 60)
		{	iGotReward = ~(iGotReward << 6);}
		else if(iTemp== 70)
		{	iGotReward = ~(iGotReward << 7);}
		else if(iTemp== 80)
		{	iGotReward = ~(iGotReward << 8);}
		else if(iTemp== 90)
		{	iGotReward = ~(iGotReward << 9);}
		else if(iTemp== 100)
		{	iGotReward = ~(iGotReward << 10);}
		else 
		{	iGotReward = (-1);}
		
		return iGotReward;
	}
      
    public virtual int[] getAchievementScore(int iIndex)
    {
		// Looks up the entry whose ID is 12901000 plus the index. It returns {score, 1 if the
		// reward mask differs from the received bits}, or {0,0} when no entry matches.
		int iID = 12901000 + iIndex;
		
		int iTemp = m_AchievementList.Count;
		
		int[] iScoreArray = new int[2]{0,0};

   		for(int ii = 0; ii < iTemp ; ii++)
		{
			cAchievenment cTempAch = m_AchievementList[ii] as cAchievenment ; 
			
			if(cTempAch.m_iAchievementID == iID)
			{
				iScoreArray[0] = cTempAch.m_iScore;
				if((cTempAch.m_RewardList ^ cTempAch.m_iReceiveData) > 0)
				{
					iScoreArray[1] = 1;
				}
				else
				{
					iScoreArray[1] = 0;
				}
				break;
			}
		}
		return iScoreArray;
    }
 }
 
/// <summary>
/// A serializable holder of three ints; the empty constructor leaves them at zero.
/// </summary>
[System.Serializable]
public class cAchievenmentInfo
{
	public int			m_iATKResID;
    public int			m_iCompleteScore;
    public int			m_iCompleteres;
	
	public cAchievenmentInfo(){
		
	}	
}



[System.Serializable]
public class cAchievenmentWinTimeInfo
{
    public int			m_iWinTimesID;
    public int			m_iWinMaxTimes;
    public int			m_iWinTimesScore;
    
	public cAchievenmentWinTimeInfo(){
		
	}	
}

/// <summary>
/// A serializable record of reward type, score and parameter; all three start at zero.
/// </summary>
[System.Serializable]
public class cRewardInfo
{
	public int			m_iRewardType;
    public int			m_iRewardScore;
    public int			m_iRewardParam;

	public cRewardInfo(){	
	}	
}
