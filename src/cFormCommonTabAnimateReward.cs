/*
 * Drives a reward tab that lists activity rows from the string table and shows two five-slot
 * strips, one for score tiers and one for sign-in days. OnNewComponent binds the template widgets
 * by m_ID and wires the click handlers. OnReady counts the rows from key 14201001, clones the row
 * template once per row through CreateData, and then runs OnLanguage. OnShow sends "animate 1".
 * Log unpacks a five-item MudDataMixedArray, resets every slot to -1, and calls SetData to redraw
 * the rows, the total score and both strips. Clicks send "animate 2 N", "animate 4" or "animate 5
 * N" and change icons locally at once.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class cFormCommonTabAnimateReward : cFormCommonTab 
{
	/// <summary>
	/// Four title labels, stored by OnNewComponent at the slot given by each component's m_iTag, so
	/// those tags must be 0 to 3.
	/// </summary>
	public cGUILabel[] 		LabelTitle = new cGUILabel[4];
	public cGUIScrollPanel 	ScrollPanelItem;
	/// <summary>
	/// Row template: CreateData copies it into each new row. The single-row fields here are the
	/// template's own widgets; the New* arrays below hold the widgets of the clones.
	/// </summary>
	public cGUIPanel 		PanelItemBG;
	public cGUIPanel 		PanelItemIcon;
	public cGUILabel		LabelItemTitle;
	public cGUILabel		LabelItemValue;
	public cGUIPanel		PanelItemValue;
	public cGUILabel		LabelItemScore;
	
	public cGUIPanel 		PanelTotalScore;
	public cGUILabel    	TotalScoreTitle;
	public cGUILabel		LabelTotalScore;
	
	/// <summary>
	/// Score-tier strip: slot k needs a total score of at least 20*(k+1), and bit k of ani_reward
	/// picks its icon.
	/// </summary>
	public cGUIPanel[]   	PanelScoreBG = new cGUIPanel[5];    
	public cGUILabel[]		ScoreTitle = new cGUILabel[5];
	public cGUIPanel[]		PanelScore = new cGUIPanel[5];
	
	/// <summary>
	/// Sign-in strip: slot k stands for day k+1, opens once m_iSignDay exceeds k, and bit k of
	/// sig_reward picks its icon.
	/// </summary>
	public cGUILabel[]   	SignTitle = new cGUILabel[5];    
	public cGUIPanel[]		PanelSign = new cGUIPanel[5];
	public cGUIButton		BtnSign;	

	/// <summary>
	/// String-table key of the first activity row; row i uses key m_iAnimateStart + i.
	/// </summary>
	public int m_iAnimateStart;
	public int m_iAnimateEnd;
	
	/// <summary>
	/// Widgets of the cloned rows, indexed by row. With 21 entries, at most 21 rows can be built or
	/// filled.
	/// </summary>
	public cGUIPanel[]   	NewPanelItemBG = new cGUIPanel[21];
	public cGUIPanel[]		NewPanelItemIcon = new cGUIPanel[21];
	public cGUILabel[]		NewLabelItemTitle = new cGUILabel[21];
	public cGUILabel[]		NewLabelItemValue = new cGUILabel[21];
	public cGUIPanel[]		NewPanelItemValue = new cGUIPanel[21];
	public cGUILabel[]		NewLabelItemScore = new cGUILabel[21];
	/// <summary>
	/// Per-slot score state: Log sets every slot to -1, SetScoreReward writes 0 or 1 only for tiers
	/// whose threshold the total reached, and a click on a slot still at -1 shows an info message.
	/// </summary>
	public int[]			IsAnimate = new int[5];
	/// <summary>
	/// Same -1/0/1 scheme for sign-in slots, written by SetSignReward for days below sig_daily and
	/// set to 0 by OnSignBtnClick.
	/// </summary>
	public int[]			IsSignUp = new int[5];
	
	/// <summary>
	/// Row count found by OnReady and passed to both CreateData and SetData.
	/// </summary>
	public int	           	iAnimateCount;
	/// <summary>
	/// Per-row progress counts read by Log; row i reads element i+1.
	/// </summary>
	public MudDataMixedArray ani_times;
	/// <summary>
	/// Bitmask read by Log: bit k picks the icon and IsAnimate value of score slot k.
	/// </summary>
	public int              ani_reward;
	/// <summary>
	/// Limit on local sign-in steps; the sign button shows Btn084 when m_iSignDay equals it.
	/// </summary>
	public int              sig_setps;
	/// <summary>
	/// Day count read by Log and copied into m_iSignDay by SetSignReward.
	/// </summary>
	public int              sig_daily;
	public int              sig_reward;
	/// <summary>
	/// Sum of animate_score over completed rows, rebuilt from zero on each SetData call.
	/// </summary>
	public int	           	m_iTotalScore;
	public int	           	m_iSignDay;
	/// <summary>
	/// Width of row 0's value label as built, kept so SetData can restore it after setting other
	/// widths.
	/// </summary>
	public float    	    m_SizeWidth;

	/// <summary>
	/// Called once per component; the ID picks the field and m_iTag picks the array slot, so tags
	/// for the score and sign components must be 0 to 4. IDs that match no branch are ignored.
	/// </summary>
	public override void OnNewComponent( cGUIBase obj )
	{         string strID;       
		strID = obj.m_ID;
		if (strID == "TitleLabel") {
			LabelTitle[obj.m_iTag] = (obj as cGUILabel);
		}
		else if (strID == "ItemScrollPanel") {
			ScrollPanelItem = (obj as cGUIScrollPanel);
		}
		else if (strID == "ItemBGPanel") {
			PanelItemBG = (obj as cGUIPanel);
		}		
		
			else if (strID == "ItemIconPanel") {
			PanelItemIcon = (obj as cGUIPanel);
		}			
		else if (strID == "ItemTitleLabel") {
			LabelItemTitle = (obj as cGUILabel);
		}
		else if (strID == "ItemValueLabel") {
			LabelItemValue = (obj as cGUILabel);
		}
		else if (strID == "ItemValuePanel") {
			PanelItemValue = (obj as cGUIPanel);
		}		
		else if (strID == "ItemScoreLabel") {
			LabelItemScore = (obj as cGUILabel);
		}
				
		//total		
		else if (strID == "TotalScorePanel") {
			PanelTotalScore = (obj as cGUIPanel);
		}
		else if (strID == "TotalScoreTitle") {
			TotalScoreTitle = (obj as cGUILabel);
			(TotalScoreTitle as cGUIBase).SetShadowMode(0);
		}
		else if (strID == "TotalScoreLabel") {
			LabelTotalScore = (obj as cGUILabel);
		}
		
		//score		
		else if (strID == "ScoreBGPanel") {
			PanelScoreBG[obj.m_iTag] = (obj as cGUIPanel);
		}
		else if (strID == "ScoreTitle") {
			ScoreTitle[obj.m_iTag] = (obj as cGUILabel);
		}	
		else if (strID == "ScorePanel") {
			PanelScore[obj.m_iTag] = (obj as cGUIPanel);
			// The click handler reads obj.m_iTag to pick the tier, so the tag stored here is also
			// the click index.
			PanelScore[obj.m_iTag].m_OnMouseClick = OnScoreRewardClick;
		}
		
		//Sign			
		else if (strID == "SignTitle") {
			SignTitle[obj.m_iTag] = (obj as cGUILabel);
		}	
		else if (strID == "SignPanel") {
			PanelSign[obj.m_iTag] = (obj as cGUIPanel);
			PanelSign[obj.m_iTag].m_OnMouseClick = OnSignRewardClick;
		}				
		else if (strID == "SignBtn") {
			BtnSign = (obj as cGUIButton);
			// Wrapped in a delegate because OnSignBtnClick takes no sender argument.
			BtnSign.m_OnMouseClick = delegate { OnSignBtnClick(); };
		}			
	}
	
	public override void OnReady()
	{	    				    
		m_iAnimateStart = 14201001;
		int iSum = 0;
		
		// Probes keys m_iAnimateStart to m_iAnimateStart + 100; a key counts when its animate_id
		// column equals the key itself. iAnimateCount takes the running count at each miss while
		// counting goes on: with rows 14201001 to 14201012 present, the miss at i = 12 sets 12 and
		// every later miss sets 12 again. If all 101 keys match, no miss happens and iAnimateCount
		// keeps its earlier value.
		for( int i=0; i<=100; i++ ) {                 		
			int iIndex = m_iAnimateStart + i;
            int ii = main.g_StringTable.GetInt(iIndex.ToString(), "animate_id" );				
			if( ii == iIndex )
				iSum++;
			else		
				iAnimateCount = iSum;
		} 			
	    
	    // Rows are built once here; SetData later writes into the widgets CreateData captures, so
	    // it must not run before this.
	    CreateData(iAnimateCount);
	    
		OnLanguage();
	}
	
	//設定標題
	public override void OnLanguage()    
	{	
		LabelTitle[0].SetCaption( main.g_StringTable.GetMessage("UIAnimateRewardTitle_0001") );
		LabelTitle[0].SetTextColor( cGUIDesktop.g_GUIColor["90701004"] );	
						
		LabelTitle[1].SetCaption( main.g_StringTable.GetMessage("UIAnimateRewardTitle_0002") );
		LabelTitle[1].SetTextColor( cGUIDesktop.g_GUIColor["90701004"] );	
		
		LabelTitle[2].SetCaption( main.g_StringTable.GetMessage("UIAnimateRewardTitle_0003") );
		LabelTitle[2].SetTextColor( cGUIDesktop.g_GUIColor["90701004"] );	
				
		LabelTitle[3].SetCaption( main.g_StringTable.GetMessage("UIAnimateRewardTitle_0004") );
		LabelTitle[3].SetTextColor( cGUIDesktop.g_GUIColor["90701007"] );	
		
		TotalScoreTitle.SetCaption( main.g_StringTable.GetMessage("UIAnimateRewardTotalScore_0001") );
		TotalScoreTitle.SetTextColor( cGUIDesktop.g_GUIColor["90701007"] );	
				
		PanelTotalScore.SetIcon( "Assets/Resources/Interface/Texture/Icon015.tga" );	
		
		ScoreTitle[0].SetCaption( main.g_StringTable.GetMessage("UIAnimateRewardScore_0001") );
		ScoreTitle[0].SetTextColor( cGUIDesktop.g_GUIColor["90701003"] );	
				
		ScoreTitle[1].SetCaption( main.g_StringTable.GetMessage("UIAnimateRewardScore_0002") );
		ScoreTitle[1].SetTextColor( cGUIDesktop.g_GUIColor["90701003"] );	
		
		ScoreTitle[2].SetCaption( main.g_StringTable.GetMessage("UIAnimateRewardScore_0003") );
		ScoreTitle[2].SetTextColor( cGUIDesktop.g_GUIColor["90701003"] );	
				
		ScoreTitle[3].SetCaption( main.g_StringTable.GetMessage("UIAnimateRewardScore_0004") );
		ScoreTitle[3].SetTextColor( cGUIDesktop.g_GUIColor["90701003"] );	
				
		ScoreTitle[4].SetCaption( main.g_StringTable.GetMessage("UIAnimateRewardScore_0005") );
		ScoreTitle[4].SetTextColor( cGUIDesktop.g_GUIColor["90701003"] );			
		
		// Base icons for the five score slots; SetScoreReward swaps them once a tier's threshold
		// is reached, and Log sets them again before each redraw.
		PanelScore[0].SetIcon( "Assets/Resources/Interface/Texture/Btn102.tga" );	   
		PanelScore[1].SetIcon( "Assets/Resources/Interface/Texture/Btn105.tga" );
		PanelScore[2].SetIcon( "Assets/Resources/Interface/Texture/Btn108.tga" );
		PanelScore[3].SetIcon( "Assets/Resources/Interface/Texture/Btn111.tga" );
		PanelScore[4].SetIcon( "Assets/Resources/Interface/Texture/Btn114.tga" );
		
		SignTitle[0].SetCaption( main.g_StringTable.GetMessage("UIAnimateRewardSign_0001") );
		SignTitle[0].SetTextColor( cGUIDesktop.g_GUIColor["90701003"] );	
				
		SignTitle[1].SetCaption( main.g_StringTable.GetMessage("UIAnimateRewardSign_0002") );
		SignTitle[1].SetTextColor( cGUIDesktop.g_GUIColor["90701003"] );	
		
		SignTitle[2].SetCaption( main.g_StringTable.GetMessage("UIAnimateRewardSign_0003") );
		SignTitle[2].SetTextColor( cGUIDesktop.g_GUIColor["90701003"] );	
				
		SignTitle[3].SetCaption( main.g_StringTable.GetMessage("UIAnimateRewardSign_0004") );
		SignTitle[3].SetTextColor( cGUIDesktop.g_GUIColor["90701003"] );	
				
		SignTitle[4].SetCaption( main.g_StringTable.GetMessage("UIAnimateRewardSign_0005") );
		SignTitle[4].SetTextColor( cGUIDesktop.g_GUIColor["90701003"] );	
				
		BtnSign.SetCaption( main.g_StringTable.GetMessage("UIAnimateRewardSign_0006") );
		BtnSign.SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );				
				
		// Base icons of the sign strip; slot 4 uses Btn117 here and Btn118 or Btn119 later, unlike
		// the score strip's slot 4.
		PanelSign[0].SetIcon( "Assets/Resources/Interface/Texture/Btn102.tga" );	   
		PanelSign[1].SetIcon( "Assets/Resources/Interface/Texture/Btn105.tga" );
		PanelSign[2].SetIcon( "Assets/Resources/Interface/Texture/Btn108.tga" );
		PanelSign[3].SetIcon( "Assets/Resources/Interface/Texture/Btn111.tga" );
		PanelSign[4].SetIcon( "Assets/Resources/Interface/Texture/Btn117.tga" );
	}
	
	public override void OnShow( cFormCommon pFormCommon )
	{
		// Sends the request and continues at once; nothing in this method reads a reply, and the
		// slots only change when Log runs.
		TcpSocket.MudServerMgr.SInput.SendData( "animate 1" );		
		pFormCommon.AddTab(eFormCommonTab.eTabQuestMain);
		// The daily-quest tab is added only at player level 25 or above; tabs are added as quest
		// main, daily, then this tab, which is then selected.
		if (main.g_PlayerProp.iLevel >= 25)
			pFormCommon.AddTab(eFormCommonTab.eTabQuestDaily);
		pFormCommon.AddTab(eFormCommonTab.eTabAnimateReward);
		pFormCommon.SetCurrentTab( eFormCommonTab.eTabAnimateReward );
   	}
	
	public virtual void CreateData(int ConformCount)
	{
	    int nLoop = ConformCount;		
		for(int i =0;i < nLoop;i++)
		{
			// Each row is a fresh panel filled from the PanelItemBG template by CopyTo.
			cGUIPanel itempenal  = new cGUIPanel();
 			itempenal.m_GUIStyle  = new GUIStyle();
			
 			PanelItemBG.CopyTo(itempenal);		    
 		    itempenal.SetVisible(true);    
 		    int width = 0;
	    	// Rows stack vertically at the row height read after CopyTo: with a height of 40, row
	    	// 3 sits at y = 120.
	    	int height = (int)(i * itempenal.m_Rect.height);
			itempenal.m_Rect.x = (float)width;
			itempenal.m_Rect.y = (float)height;
			// The tag holds the row index.
			itempenal.m_iTag = i;
			ScrollPanelItem.m_ChildList.Add(itempenal);		
			int nSum = itempenal.m_ChildList.Count;	
									
			NewPanelItemBG[i] = itempenal as cGUIPanel;
				
			// Scans the clone's children by m_ID to fill row i of the New* arrays. Every row needs
			// all five IDs present, because SetData uses each slot without a null check.
			for(int j =0;j < nSum;j++)
			{
				string strID = ((itempenal.m_ChildList[j]) as cGUIBase).m_ID;			
				if (strID == "ItemIconPanel")
				{
					NewPanelItemIcon[i] = (itempenal.m_ChildList[j] as cGUIPanel);
					NewPanelItemIcon[i].SetIgnoreMouse( true );	
				}
				else if (strID == "ItemTitleLabel") 
				{
					NewLabelItemTitle[i] = (itempenal.m_ChildList[j] as cGUILabel);
					NewLabelItemTitle[i].SetIgnoreMouse( true );	
				}
				else if (strID == "ItemValueLabel") 
				{
					NewLabelItemValue[i] = (itempenal.m_ChildList[j] as cGUILabel);
					NewLabelItemValue[i].SetIgnoreMouse( true );	
				}
				else if (strID == "ItemValuePanel") 
				{
					NewPanelItemValue[i] = (itempenal.m_ChildList[j] as cGUIPanel);
					NewPanelItemValue[i].SetIgnoreMouse( true );	
				}
				else if (strID == "ItemScoreLabel") 
				{
					NewLabelItemScore[i] = (itempenal.m_ChildList[j] as cGUILabel);
					NewLabelItemScore[i].SetIgnoreMouse( true );	
				}					
			}
		}   	    
		
	  	// Read after the loop, so at least one row must exist; it records the width before SetData
	  	// changes any width.
	  	m_SizeWidth = NewLabelItemValue[0].m_Rect.width;
	    // Called after all rows are in the child list.
	    ScrollPanelItem.OnReady();
    }
	
	public virtual void SetData(int ConformCount)
	{
		// The total is rebuilt on each call, not carried over between calls.
		m_iTotalScore = 0;		
		for(int i =0;i < ConformCount; i++)
		{			
			int iIndex = m_iAnimateStart + i;
			string strIndex = iIndex.ToString();
			int  iNeedLevel = main.g_StringTable.GetInt( strIndex, "need_level" );
	        int  iNeedDone = main.g_StringTable.GetInt( strIndex, "need_times" );
			// Progress for row i is element i+1 of ani_times.
			int  iTemp = ani_times.GetItem_INT(i+1);
			// Four display states: level too low, not started (progress 0), done (progress at
			// least need_times) and in progress. The zero test comes first, so a row with
			// need_times 0 and progress 0 shows as not started.
			if(main.g_PlayerProp.iLevel >= iNeedLevel)
				if(iTemp == 0) {
					NewPanelItemIcon[i].SetIcon( "Assets/Resources/Interface/Texture/Icon017.tga");
					NewLabelItemTitle[i].SetCaption( main.g_StringTable.GetString(strIndex ,"animate_name"));					
					NewLabelItemTitle[i].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );
					
					// Not-started and in-progress rows take the hover background as their normal
					// background.
					NewLabelItemValue[i].m_GUIStyle.normal.background = NewLabelItemValue[i].m_GUIStyle.hover.background;	
					NewLabelItemValue[i].SetCaption( "0" + "/" + iNeedDone.ToString() );  
					// Value-label widths differ by state: 100 when not started, m_SizeWidth when
					// in progress, and m_SizeWidth/1.5 when done, so 150 becomes 100.
					NewLabelItemValue[i].m_Rect.width = 100;
					NewLabelItemValue[i].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
					NewLabelItemValue[i].Show(); 		
					NewPanelItemValue[i].Hide(); 							
								
					NewLabelItemScore[i].SetCaption( main.g_StringTable.GetString(strIndex ,"animate_score"));		  
					NewLabelItemScore[i].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );		
				}	
				else if(iTemp >= iNeedDone)
				{
							
						NewPanelItemIcon[i].SetIcon( "Assets/Resources/Interface/Texture/Icon016.tga");
						NewLabelItemTitle[i].SetCaption( main.g_StringTable.GetString(strIndex ,"animate_name"));
						NewLabelItemTitle[i].SetTextColor( cGUIDesktop.g_GUIColor["90701009"] );					
												
						NewLabelItemValue[i].SetCaption( " ");  
						NewLabelItemValue[i].m_Rect.width = m_SizeWidth/1.5f;						
						NewLabelItemValue[i].SetTextColor( cGUIDesktop.g_GUIColor["90701009"] );	
						NewLabelItemValue[i].Hide(); 							
						
						NewPanelItemValue[i].SetIcon( "Assets/Resources/Interface/Texture/Add026.tga");
						NewPanelItemValue[i].Show();						
						
						NewLabelItemScore[i].SetCaption( main.g_StringTable.GetString(strIndex ,"animate_score"));		  
						NewLabelItemScore[i].SetTextColor( cGUIDesktop.g_GUIColor["90701009"] );								
	
						// Scores are added only while the total is below 100, checked before
						// adding, so the total can pass 100 once: 90 plus a score of 20 gives 110,
						// and later completed rows add nothing. animate_score must parse as an
						// integer or int.Parse throws.
						if(m_iTotalScore < 100)	
							m_iTotalScore += int.Parse(main.g_StringTable.GetString(strIndex ,"animate_score")); 
				}
			    else {
					   
					    NewPanelItemIcon[i].SetIcon( "Assets/Resources/Interface/Texture/Icon016.tga");
						NewLabelItemTitle[i].SetCaption( main.g_StringTable.GetString(strIndex ,"animate_name"));					
						NewLabelItemTitle[i].SetTextColor( cGUIDesktop.g_GUIColor["90701007"] );
						
				    	NewLabelItemValue[i].m_GUIStyle.normal.background = NewLabelItemValue[i].m_GUIStyle.hover.background;	
						NewLabelItemValue[i].SetCaption( iTemp.ToString() + "/" + iNeedDone.ToString() );						
			    		
			    		NewLabelItemValue[i].m_Rect.width = m_SizeWidth;
			    		NewLabelItemValue[i].SetTextColor( cGUIDesktop.g_GUIColor["90701007"] );	
						NewLabelItemValue[i].Show(); 
						NewPanelItemValue[i].Hide(); 							
								
						NewLabelItemScore[i].SetCaption( main.g_StringTable.GetString(strIndex ,"animate_score"));		  
						NewLabelItemScore[i].SetTextColor( cGUIDesktop.g_GUIColor["90701007"] );																														
               }												
			else {
					// Rows above the player's level show the required level in the score label
					// instead of a score.
					NewPanelItemIcon[i].SetIcon( "Assets/Resources/Interface/Texture/Icon022.tga"); 
					NewLabelItemTitle[i].SetCaption( main.g_StringTable.GetString(strIndex ,"animate_name"));					
					NewLabelItemTitle[i].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );
					
				    NewLabelItemValue[i].SetCaption( "");						
			    	NewLabelItemValue[i].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
					NewLabelItemValue[i].Show(); 
					NewPanelItemValue[i].Hide(); 							
								
					NewLabelItemScore[i].SetCaption( main.g_StringTable.GetString(strIndex ,"need_level"));		  
					NewLabelItemScore[i].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );																												
			}						
			// These run inside the row loop, once per row, so the total and both strips are
			// redrawn with the running total each time and the last row's pass leaves the final
			// state. With zero rows none of them run.
			LabelTotalScore.SetCaption(  m_iTotalScore.ToString() );				
			LabelTotalScore.SetTextColor( cGUIDesktop.g_GUIColor["90701007"] );		
					
			SetScoreReward(ani_reward);
			SetSignReward();
			ScrollPanelItem.OnReady();
		}
	}

	public virtual void SetScoreReward(int bReward)
	{	
		int hValue1 = 0;
		int hValue2 = 0;
		int hValue3 = 0;
		int hValue4 = 0;
		int hValue5 = 0;
		
		// Isolates bits 0 to 4 of bReward. Each hValue holds the masked bit, either 0 or its power
		// of two, and is only tested for non-zero. For bReward = 5 (binary 101): hValue1 = 1,
		// hValue2 = 0, hValue3 = 4.
		for(int i =0;i < 5;i++)		
		{
		    int j = i;
			if (j == 0) {
				hValue1 = (bReward & 0X1);
				Debug.Log("Case1 hValue1= " + hValue1);
			}
			else if (j == 1) {
				hValue2 = (bReward & 0X2);
				Debug.Log("Case2 hValue2= " + hValue2);
			}
			else if (j == 2) {
				hValue3 = (bReward & 0X4);
				Debug.Log("Case3 hValue3= " + hValue3);
			}			
			else if (j == 3) {
				hValue4 = (bReward & 0X8);				
				Debug.Log("Case4 hValue4= " + hValue4);
			}
			else if (j == 4) {
				hValue5 = (bReward & 0X10);
				Debug.Log("Case5 hValue5= " + hValue5);
			}														
		}
		
		//SCORE 20		
		if(m_iTotalScore >= 20)
		if(hValue1 != 0)	{
			// The else below binds to the inner bit test, not to the threshold test, so under 20
			// neither block runs: the slot keeps the icon Log set and IsAnimate[0] stays -1. At 20
			// or more, a set bit 0 gives Btn104 and 1; a clear bit gives Btn103, the onNormal
			// background and 0.
			ScoreTitle[0].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
			PanelScoreBG[0].m_GUIStyle.normal.background = PanelScoreBG[0].m_GUIStyle.normal.background;
			PanelScore[0].SetIcon( "Assets/Resources/Interface/Texture/Btn104.tga" );
			IsAnimate[0] = 1;				
		}
		else   {
			ScoreTitle[0].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
			PanelScoreBG[0].m_GUIStyle.normal.background = PanelScoreBG[0].m_GUIStyle.onNormal.background;
			PanelScore[0].SetIcon( "Assets/Resources/Interface/Texture/Btn103.tga" );
			IsAnimate[0] = 0;
		}
		
		//SCORE 40		
		if(m_iTotalScore >= 40)
		if(hValue2 != 0) {
			// Tiers 40, 60, 80 and 100 repeat the same pattern with bits 1 to 4, each with its own
			// pair of icons.
			ScoreTitle[1].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
			PanelScoreBG[1].m_GUIStyle.normal.background = PanelScoreBG[1].m_GUIStyle.normal.background;
			PanelScore[1].SetIcon( "Assets/Resources/Interface/Texture/Btn107.tga" );
			IsAnimate[1] = 1;		
		}
		else {
			ScoreTitle[1].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
			PanelScoreBG[1].m_GUIStyle.normal.background = PanelScoreBG[1].m_GUIStyle.onNormal.background;
			PanelScore[1].SetIcon( "Assets/Resources/Interface/Texture/Btn106.tga" );
			IsAnimate[1] = 0;	
		}		
			
		//SCORE 60
		if(m_iTotalScore >= 60)
		if(hValue3 != 0) {
			ScoreTitle[2].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
			PanelScoreBG[2].m_GUIStyle.normal.background = PanelScoreBG[2].m_GUIStyle.normal.background;
			PanelScore[2].SetIcon( "Assets/Resources/Interface/Texture/Btn110.tga" );
			IsAnimate[2] = 1;					 	
		}
		else {
			ScoreTitle[2].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
			PanelScoreBG[2].m_GUIStyle.normal.background = PanelScoreBG[2].m_GUIStyle.onNormal.background;
			PanelScore[2].SetIcon( "Assets/Resources/Interface/Texture/Btn109.tga" );
			IsAnimate[2] = 0;	
		}		
		
		//SCORE 80
		if(m_iTotalScore >= 80)
		if(hValue4 != 0) {
			ScoreTitle[3].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
			PanelScoreBG[3].m_GUIStyle.normal.background = PanelScoreBG[3].m_GUIStyle.normal.background;
			PanelScore[3].SetIcon( "Assets/Resources/Interface/Texture/Btn113.tga" );
			IsAnimate[3] = 1;	
		}
		else {
			ScoreTitle[3].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
			PanelScoreBG[3].m_GUIStyle.normal.background = PanelScoreBG[3].m_GUIStyle.onNormal.background;
			PanelScore[3].SetIcon( "Assets/Resources/Interface/Texture/Btn112.tga" );
			IsAnimate[3] = 0;		
		}								
		
		//SCORE 100
		if(m_iTotalScore >= 100)
		if(hValue5 != 0) {
			// Since scores are added only while the total is under 100, this tier is reached only
			// when the final add lands on or past 100.
			ScoreTitle[4].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
			PanelScoreBG[4].m_GUIStyle.normal.background = PanelScoreBG[4].m_GUIStyle.normal.background;
			PanelScore[4].SetIcon( "Assets/Resources/Interface/Texture/Btn116.tga" );
			IsAnimate[4] = 1;	
		}
		else {
			ScoreTitle[4].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
			PanelScoreBG[4].m_GUIStyle.normal.background = PanelScoreBG[4].m_GUIStyle.onNormal.background;
			PanelScore[4].SetIcon( "Assets/Resources/Interface/Texture/Btn115.tga" );			
			IsAnimate[4] = 0;		
		}																													
	}
		
	public virtual void RecordIsAnimate(int index)
	{
		// Moves a slot from 0 to 1 only; slots at -1 or already at 1 are left as they are.
		if(IsAnimate[index] == 0)
		   IsAnimate[index] = 1;
	}
	
	public virtual void RecordIsSignUp(int index)
	{
		// Same 0-to-1 rule for sign-in slots.
		if(IsSignUp[index] == 0)
		   IsSignUp[index] = 1;
	}
			    				     	   		
	public virtual void OnScoreRewardClick(cGUIBase obj)	{			    
  			   	    
 		    // Looked up on each click; the info message is skipped when the form is not found.
 		    cFormMultiCastleInfo formInfo = (((cGUIDesktop) main.g_DesktopGame).GetForm(typeof(cFormMultiCastleInfo )) as cFormMultiCastleInfo);   
			// Tag k needs a total of at least 20*(k+1) and sends "animate 2 k+1".
			int ItemIndex = obj.m_iTag;
			if(ItemIndex == 0) {
				if(m_iTotalScore >= 20) {					
					// Sends the request and switches to the bit-set icon at once; IsAnimate is not
					// changed here.
					TcpSocket.MudServerMgr.SInput.SendData( "animate 2 1" );
					ScoreTitle[0].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
					PanelScoreBG[0].m_GUIStyle.normal.background = PanelScoreBG[0].m_GUIStyle.normal.background;
					PanelScore[0].SetIcon( "Assets/Resources/Interface/Texture/Btn104.tga" );
				}
				
				// Checked whether or not the request went out: the message shows only for a slot
				// that Log set to -1 and SetScoreReward left alone because the total was under the
				// threshold. Before the first Log the array holds 0, so no message appears.
				if( IsAnimate[0] == -1 &&  formInfo != null)
	    		formInfo.ShowData( main.g_StringTable.GetMessage("UIAnimateInfo_0000"), 1 );
	    		
			} else if(ItemIndex == 1) {
				if(m_iTotalScore >= 40) {					
					TcpSocket.MudServerMgr.SInput.SendData( "animate 2 2" );
					ScoreTitle[1].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
				    PanelScoreBG[1].m_GUIStyle.normal.background = PanelScoreBG[1].m_GUIStyle.normal.background;
				    PanelScore[1].SetIcon( "Assets/Resources/Interface/Texture/Btn107.tga" );
				}
	    		
	    		if( IsAnimate[1] == -1 &&  formInfo != null) 
	    		formInfo.ShowData( main.g_StringTable.GetMessage("UIAnimateInfo_0001"), 1 );
	    		
			} else if(ItemIndex == 2) {
				if(m_iTotalScore >= 60) {					
					TcpSocket.MudServerMgr.SInput.SendData( "animate 2 3" );
					ScoreTitle[2].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
				    PanelScoreBG[2].m_GUIStyle.normal.background = PanelScoreBG[2].m_GUIStyle.normal.background;
					PanelScore[2].SetIcon( "Assets/Resources/Interface/Texture/Btn110.tga" );
				}
	    		
	    		if( IsAnimate[2] == -1 &&  formInfo != null) 	    	
	    		formInfo.ShowData( main.g_StringTable.GetMessage("UIAnimateInfo_0002"), 1 );
	    		
			} else if(ItemIndex == 3) {
				if(m_iTotalScore >= 80) {					
					TcpSocket.MudServerMgr.SInput.SendData( "animate 2 4" );
					ScoreTitle[3].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
				    PanelScoreBG[3].m_GUIStyle.normal.background = PanelScoreBG[3].m_GUIStyle.normal.background;
				    PanelScore[3].SetIcon( "Assets/Resources/Interface/Texture/Btn113.tga" );
				}
				
				if( IsAnimate[3] == -1 &&  formInfo != null) 	    
	    		formInfo.ShowData( main.g_StringTable.GetMessage("UIAnimateInfo_0003"), 1 );
	    		
			} else if(ItemIndex == 4) {
				if(m_iTotalScore >= 100) {					
					TcpSocket.MudServerMgr.SInput.SendData( "animate 2 5" );
					ScoreTitle[4].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
				    PanelScoreBG[4].m_GUIStyle.normal.background = PanelScoreBG[4].m_GUIStyle.normal.background;
				    PanelScore[4].SetIcon( "Assets/Resources/Interface/Texture/Btn116.tga" );
				}
				if( IsAnimate[4] == -1 &&  formInfo != null) 	    
	    		formInfo.ShowData( main.g_StringTable.GetMessage("UIAnimateInfo_0004"), 1 );	   		
			}
	}	
	
	/// <summary>
	/// Signs in locally one step at a time, up to sig_setps. The slot that is recolored is picked
	/// by the new day count. When the count reaches sig_setps, the button
	/// switches to its done icon.
	/// </summary>
	public virtual void OnSignBtnClick()	{
		// IsSignUp is written at the current count before the increment, so m_iSignDay must stay
		// below 5; a sig_setps above 5 would index past the array on the sixth step. Writing 0
		// also stops OnSignRewardClick from showing the info message for that day.
		if(m_iSignDay < sig_setps) {
			IsSignUp[m_iSignDay] = 0;
			m_iSignDay++;
						
			// The new count picks slot count-1: going from 2 to 3 recolors slot 2 with Btn109.
			// Counts above 5 match no branch.
			int j = m_iSignDay;				          	
			if (j == 1) {
			
				SignTitle[0].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
				PanelSign[0].SetIcon( "Assets/Resources/Interface/Texture/Btn103.tga" );
								
			} else if (j == 2) {
			
				SignTitle[1].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
				PanelSign[1].SetIcon( "Assets/Resources/Interface/Texture/Btn106.tga" );				
				
			} else if (j == 3) {
			
				SignTitle[2].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
				PanelSign[2].SetIcon( "Assets/Resources/Interface/Texture/Btn109.tga" );							
				
			} else if (j == 4) {
			
				SignTitle[3].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
				PanelSign[3].SetIcon( "Assets/Resources/Interface/Texture/Btn112.tga" );									
				
			} else if (j == 5) {
			
				SignTitle[4].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
				PanelSign[4].SetIcon( "Assets/Resources/Interface/Texture/Btn118.tga" );												
						
			}						
			// Sent after the local update, on every step that passes the limit check.
			TcpSocket.MudServerMgr.SInput.SendData( "animate 4" );
			
			if(m_iSignDay == sig_setps)
			{	
				BtnSign.SetIcon( "Assets/Resources/Interface/Texture/Btn084.tga" );
				BtnSign.SetHoverIcon( "Assets/Resources/Interface/Texture/Btn084.tga" );
			}
		}		
	}
	
	public virtual void OnSignRewardClick(cGUIBase obj)	{		
		
		    cFormMultiCastleInfo formInfo = (((cGUIDesktop) main.g_DesktopGame).GetForm(typeof(cFormMultiCastleInfo )) as cFormMultiCastleInfo);  
			// Tag k opens once m_iSignDay is at least k+1; it then takes the same icon
			// SetSignReward uses for a set bit and sends "animate 5 k+1".
			int ItemIndex = obj.m_iTag;
			if(ItemIndex == 0) {
				
				if(m_iSignDay >=1 ) {
							
					SignTitle[0].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
					PanelSign[0].SetIcon( "Assets/Resources/Interface/Texture/Btn104.tga" );
					TcpSocket.MudServerMgr.SInput.SendData( "animate 5 1" );
				}
	    		
	    		// As with score slots, the message needs the slot still at -1, which holds for
	    		// days at or past sig_daily that OnSignBtnClick has not reached.
	    		if( IsSignUp[0] == -1 &&  formInfo != null) 	    
	    		formInfo.ShowData(  main.g_StringTable.GetMessage("UISignUpInfo_0000"), 1 );

			} else if(ItemIndex == 1) {
				
				if(m_iSignDay >=2 ) {
							
					SignTitle[1].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
					PanelSign[1].SetIcon( "Assets/Resources/Interface/Texture/Btn107.tga" );
					TcpSocket.MudServerMgr.SInput.SendData( "animate 5 2" );
				}
	    		
	    		if( IsSignUp[1] == -1 &&  formInfo != null) 	    
	    		formInfo.ShowData( main.g_StringTable.GetMessage("UISignUpInfo_0001"), 1 );
	    		
			} else if(ItemIndex == 2) {
				
				if(m_iSignDay >=3 ) {
							
					SignTitle[2].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
					PanelSign[2].SetIcon( "Assets/Resources/Interface/Texture/Btn110.tga" );
					TcpSocket.MudServerMgr.SInput.SendData( "animate 5 3" );
				}
	    		
	    		if( IsSignUp[2] == -1 &&  formInfo != null) 	    
	    		formInfo.ShowData( main.g_StringTable.GetMessage("UISignUpInfo_0002"), 1 );
	    		
			} else if(ItemIndex == 3) {
				
				if(m_iSignDay >=4 ) {
							
					SignTitle[3].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
					PanelSign[3].SetIcon( "Assets/Resources/Interface/Texture/Btn113.tga" );
					TcpSocket.MudServerMgr.SInput.SendData( "animate 5 4" );
				}
				
				if( IsSignUp[3] == -1 &&  formInfo != null) 	    
	    		formInfo.ShowData( main.g_StringTable.GetMessage("UISignUpInfo_0003"), 1 );
	    		
			} else if(ItemIndex == 4) {
				
				if(m_iSignDay >=5 ) {
							
					SignTitle[4].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
					PanelSign[4].SetIcon( "Assets/Resources/Interface/Texture/Btn119.tga" );
					TcpSocket.MudServerMgr.SInput.SendData( "animate 5 5" );
				}
				if( IsSignUp[4] == -1 &&  formInfo != null) 	    
	    		formInfo.ShowData( main.g_StringTable.GetMessage("UISignUpInfo_0004"), 1 );	   	
			}				
	}	
	
	public virtual void SetSignReward()	{		
		// The server count replaces any local count from OnSignBtnClick.
		m_iSignDay = sig_daily;
				
		int hValue1 = 0;
		int hValue2 = 0;
		int hValue3 = 0;
		int hValue4 = 0;
		int hValue5 = 0;
		
		// Same bit split as SetScoreReward, applied to sig_reward.
		for(int i =0;i < 5;i++)		
		{
		    int j = i;
			if (j == 0) 
				hValue1 = (sig_reward & 0X1);
			else if (j == 1) 
				hValue2 = (sig_reward & 0X2);
			else if (j == 2) 
				hValue3 = (sig_reward & 0X4);
			else if (j == 3) 
				hValue4 = (sig_reward & 0X8);
			else if (j == 4) 
				hValue5 = (sig_reward & 0X10);														
		}
		
		//SIGN 01		
		for(int i =0;i < sig_daily; i++)		
		{
		    // Only the first sig_daily slots are redrawn; later slots keep Log's icons and -1
		    // state. For sig_daily = 3 and sig_reward = 5 (binary 101): slot 0 gets Btn104 and 1,
		    // slot 1 gets Btn106 and 0, slot 2 gets Btn110 and 1. A sig_daily above 5 adds passes
		    // that match no branch.
		    int j = i;				          	
			if (j == 0) {
				if(hValue1 != 0)   {
				 	SignTitle[i].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
				    PanelSign[i].SetIcon( "Assets/Resources/Interface/Texture/Btn104.tga" );
				    IsSignUp[i] = 1;
				}	
			    else
			    {
				    SignTitle[i].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
				    PanelSign[i].SetIcon( "Assets/Resources/Interface/Texture/Btn103.tga" );
				    IsSignUp[i] = 0;		
			    }		
			} else if (j == 1) {
				if(hValue2 != 0) {
					SignTitle[i].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
				    PanelSign[i].SetIcon( "Assets/Resources/Interface/Texture/Btn107.tga" );
				    IsSignUp[i] = 1;	
			    }
			    else  
			    {
			    	SignTitle[i].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
				    PanelSign[i].SetIcon( "Assets/Resources/Interface/Texture/Btn106.tga" );
				    IsSignUp[i] = 0;
			    }
			} else if (j == 2) {
				if(hValue3 != 0) {
					SignTitle[i].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
				    PanelSign[i].SetIcon( "Assets/Resources/Interface/Texture/Btn110.tga" );
				    IsSignUp[i] = 1;
				}
				else
				{
					SignTitle[i].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
				    PanelSign[i].SetIcon( "Assets/Resources/Interface/Texture/Btn109.tga" );
				    IsSignUp[i] = 0;
				}
				
			} else if (j == 3) {
				if(hValue4 != 0) {
					SignTitle[i].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
				    PanelSign[i].SetIcon( "Assets/Resources/Interface/Texture/Btn113.tga" );
				    IsSignUp[i] = 1;
				}
				else
				{
					SignTitle[i].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
				    PanelSign[i].SetIcon( "Assets/Resources/Interface/Texture/Btn112.tga" );
				    IsSignUp[i] = 0;
				}
			} else if (j == 4) {
				if(hValue5 != 0) {
					SignTitle[i].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
				    PanelSign[i].SetIcon( "Assets/Resources/Interface/Texture/Btn119.tga" );	
				    IsSignUp[i] = 1;
				}
				else
				{
					SignTitle[i].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	
				    PanelSign[i].SetIcon( "Assets/Resources/Interface/Texture/Btn118.tga" );
				    IsSignUp[i] = 0;
				}
			}							
		}	
	}

	public virtual void Log(MudDataMixedArray ary)
	{
		// Resets both strips and every stored value before reading ary, so nothing from an earlier
		// call survives into the redraw.
		Debug.Log("ary= " + ary);
		
		PanelSign[0].SetIcon( "Assets/Resources/Interface/Texture/Btn102.tga" );	   
		PanelSign[1].SetIcon( "Assets/Resources/Interface/Texture/Btn105.tga" );
		PanelSign[2].SetIcon( "Assets/Resources/Interface/Texture/Btn108.tga" );
		PanelSign[3].SetIcon( "Assets/Resources/Interface/Texture/Btn111.tga" );
		PanelSign[4].SetIcon( "Assets/Resources/Interface/Texture/Btn117.tga" );
					
		ani_times = null;
	    ani_reward = 0;
	    sig_setps = 0;
	    sig_daily = 0;
	    sig_reward = 0;
			
		// -1 marks each slot as not set; SetScoreReward and SetSignReward overwrite only the slots
		// they reach.
		for(int i =0; i < 5; i++)
		{
		    IsAnimate[i] = -1;
		    IsSignUp[i] = -1;
		}
		   
		// Layout of ary: element 0 is the per-row progress array, 1 the score-tier bitmask, 2 the
		// sign-in step limit, 3 the day count and 4 the sign-in bitmask.
		ani_times = ary.GetItem_MIXEDARRAY( 0);
		ani_reward = ary.GetItem_INT( 1);
		sig_setps = ary.GetItem_INT( 2);
		sig_daily = ary.GetItem_INT( 3);
		sig_reward = ary.GetItem_INT( 4);
		
		ScoreTitle[0].SetCaption( main.g_StringTable.GetMessage("UIAnimateRewardScore_0001") );
		ScoreTitle[0].SetTextColor( cGUIDesktop.g_GUIColor["90701003"] );	
				
		ScoreTitle[1].SetCaption( main.g_StringTable.GetMessage("UIAnimateRewardScore_0002") );
		ScoreTitle[1].SetTextColor( cGUIDesktop.g_GUIColor["90701003"] );	
		
		ScoreTitle[2].SetCaption( main.g_StringTable.GetMessage("UIAnimateRewardScore_0003") );
		ScoreTitle[2].SetTextColor( cGUIDesktop.g_GUIColor["90701003"] );	
				
		ScoreTitle[3].SetCaption( main.g_StringTable.GetMessage("UIAnimateRewardScore_0004") );
		ScoreTitle[3].SetTextColor( cGUIDesktop.g_GUIColor["90701003"] );	
				
		ScoreTitle[4].SetCaption( main.g_StringTable.GetMessage("UIAnimateRewardScore_0005") );
		ScoreTitle[4].SetTextColor( cGUIDesktop.g_GUIColor["90701003"] );	
		
		PanelScore[0].SetIcon( "Assets/Resources/Interface/Texture/Btn102.tga" );	   
		PanelScore[1].SetIcon( "Assets/Resources/Interface/Texture/Btn105.tga" );
		PanelScore[2].SetIcon( "Assets/Resources/Interface/Texture/Btn108.tga" );
		PanelScore[3].SetIcon( "Assets/Resources/Interface/Texture/Btn111.tga" );
		PanelScore[4].SetIcon( "Assets/Resources/Interface/Texture/Btn114.tga" );
		
		// SetData runs only when element 0 is present; otherwise the rows, total and both strips
		// keep their reset state, and m_iSignDay is not refreshed from sig_daily.
		if(ani_times != null)
	    SetData(iAnimateCount);
	    
	   	//簽到更動處    
	    if(m_iSignDay == sig_setps)
		{	
			// This test uses m_iSignDay, which holds sig_daily only if SetData ran with at least
			// one row; Btn084 is also what OnSignBtnClick sets at the limit.
			BtnSign.SetIcon( "Assets/Resources/Interface/Texture/Btn084.tga" );
			BtnSign.SetHoverIcon( "Assets/Resources/Interface/Texture/Btn084.tga" );
		}
		else
		{
			// When the count differs from the limit, the button gets separate normal and hover
			// icons.
			BtnSign.SetIcon( "Assets/Resources/Interface/Texture/Btn059.tga" );
			BtnSign.SetHoverIcon( "Assets/Resources/Interface/Texture/Btn060.tga" );
		}
	}		
}
