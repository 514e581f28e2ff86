/*
 * Shows a scrollable list of raid chapters, highest first, and forwards a click to cFormRaid01 as
 * a chapter jump. OpenFastRaid stores the current chapter, rebuilds the rows in CreateListItem
 * from the template panel and the string table, and brings the form to the front. OnMouseClick
 * passes the clicked chapter on and hides the form.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class cFormFastRaid : cGUIForm
{
	//	Form ID
	public cGUIButton m_btnExit;
	public cGUIScrollPanel m_SP;
	public cGUIPanel m_Templete;
	
	/// <summary>
	/// Per-row child widgets collected in CreateListItem. Index i of each list belongs to row i as
	/// long as the template has exactly one of each child.
	/// </summary>
	public UnityScript.Lang.Array m_ListInfo;
	public UnityScript.Lang.Array m_ListNum;
	public UnityScript.Lang.Array m_ListIcon;
	public UnityScript.Lang.Array m_BasePanel;
	/// <summary>
	/// Chapter set by OpenFastRaid; the row whose tag is m_iNowC - 1 gets the highlight icon.
	/// </summary>
	public int m_iNowC;

    public cFormFastRaid()
    {
        m_ListInfo = new UnityScript.Lang.Array();
        m_ListNum = new UnityScript.Lang.Array();
        m_ListIcon = new UnityScript.Lang.Array();
        m_BasePanel = new UnityScript.Lang.Array();
    }

    public override void OnNewComponent(cGUIBase obj)
	{
		string _id = obj.m_ID;
		
		if(_id == "scroll")
		{
            m_SP = obj as cGUIScrollPanel;
        }
        else if(_id == "RewardBase")
        {
            m_Templete = obj as cGUIPanel;
        }
		else if(_id == "exit")
        {
			m_btnExit = obj as cGUIButton;
			m_btnExit.m_OnMouseClick = OnBtnExitClick;
		}
	}

	public override void OnShow()
	{

	}
	
	public virtual void OnBtnExitClick(cGUIBase obj)
	{
		Hide();
	}
	
	public virtual void CreateListItem()
	{
		m_SP.m_ChildList.Clear();
		m_ListInfo.Clear();
		m_ListNum.Clear();
		m_ListIcon.Clear();
		m_BasePanel.Clear();
        
		int i = new int();
		String NumString = null;
		String NameString = null;
		int _CurrentC = 13501000;
		int maxhave = main.g_StringTable.GetInt("RaidChapterMax", "value");

		// Chapters run from iChapter_Max - 1 down to 0, so the top row is the highest chapter;
		// with iChapter_Max 0 the list stays empty.
		for(int c = main.g_PlayerProp.iChapter_Max-1; c >= 0; c--)
		{
		    // For example, c = 2 gives 13501000 + 2000 = 13503000, which is the key used to look
		    // up the chapter name and index.
		    _CurrentC = 13501000 + (c * 1000);
			String info = main.g_StringTable.GetString(_CurrentC.ToString(), "chapter_name");
		    int iNum = main.g_StringTable.GetInt(_CurrentC.ToString(), "chapter_idx");
			cGUIPanel tempB = new cGUIPanel();
            tempB.m_GUIStyle = new GUIStyle();

            // Copies the template's layout and children into a fresh panel that has its own style.
            m_Templete.CopyTo(tempB);
            tempB.SetVisible(true);

            int X = 5;
            // Row i sits at x 5 and y i * (height + 5) + 5, so rows are 5 apart with a 5 margin on
            // top.
            int Y = (int)(i * (tempB.m_Rect.height + 5));

            tempB.m_Rect.x = X;
            tempB.m_Rect.y = Y + 5;
			// The tag keeps the zero-based chapter c, which OnMouseClick turns back into a 1-based
			// chapter.
			tempB.m_iTag = c;
			tempB.m_OnMouseClick = OnMouseClick;
			
			if(c == m_iNowC-1)
			{//---最高章節故標示下一章可開啟
				NameString = "Assets/Resources/Interface/Texture/Btn002";
				tempB.SetIcon(NameString);
			}
			
			m_SP.m_ChildList.Add(tempB);

		    int count = tempB.m_ChildList.Count;
            for (int l = 0; l < count; l++)
            {
                string childID = (tempB.m_ChildList[l] as cGUIBase).m_ID;
                int childValue = (int)(tempB.m_ChildList[l] as cGUIBase).m_iTag;

                String _String = childID;
                if (_String == "RewardBase")
                {//背景
                    m_BasePanel.Add(tempB.m_ChildList[l] as cGUIPanel);
                }
                else if (_String == "chapterNum")
                {//章號
                    m_ListNum.Add(tempB.m_ChildList[l] as cGUILabel);
					// m_ListNum[i] refers to the label just added only if every earlier row added
					// exactly one chapterNum label.
					NumString = string.Format(main.g_StringTable.GetMessage("fastcrusade_0002"), iNum);
					(m_ListNum[i] as cGUILabel).SetCaption(NumString);
                    (m_ListNum[i] as cGUILabel).SetIgnoreMouse(true);
                }
                else if (_String == "chapterName")
                {//章名
                    m_ListInfo.Add(tempB.m_ChildList[l] as cGUILabel);
					NumString = info;
                    (m_ListInfo[i] as cGUILabel).SetCaption(NumString);
                    (m_ListInfo[i] as cGUILabel).SetIgnoreMouse(true);
                }
                else if (_String == "RewardIcon")
                {//底圈
                    m_ListIcon.Add(tempB.m_ChildList[l] as cGUIPanel);
                    (m_ListIcon[i] as cGUIPanel).SetIgnoreMouse(true);
                }
            }
            i++;
		}

        m_SP.OnReady();
	}

	public virtual void OpenFastRaid(int Index)
	{
		m_iNowC = Index;
		CreateListItem();
		ShowToFront();
	}

	public override void OnMouseClick(cGUIBase obj)
	{
		cFormRaid01 form = (cFormRaid01)main.g_DesktopGame.GetForm(typeof(cFormRaid01));
		// A row with tag 0 sends chapter 1 to FastChapterClick.
		form.FastChapterClick((int)obj.m_iTag+1);
		Hide();
	}
}
