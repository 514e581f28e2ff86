/*
 * Shows cFormOrdeal's fight history as a scrollable list, newest first. Each OnShow takes
 * cFormOrdeal's current m_WarList and rebuilds every row in SetWarList. Each row is a panel with
 * three labels: a fixed caption, the mob name and the coloured result. Clicking a row highlights
 * it, sends "ordeal 6" with that entry's list index and hides the form.
 */
using System;

[System.Serializable]
public class cFormOrdealWarList : cGUIForm
{
	
	/* Local Defined Components on Form */
	public cGUIScrollPanel m_SP;
	/// <summary>
	/// Refers to the same ArrayList object as cFormOrdeal.m_WarList; nothing is copied.
	/// </summary>
	public System.Collections.ArrayList m_WarList;
	public cGUIPanel m_TitlePanel;
	
	//=================================================================
	//====================== Componet Init Method =====================
	//=================================================================	

	public override void OnNewComponent(cGUIBase obj)
	{
		if (obj.m_ID == "BtnExit")
		{
		    cGUIButton button = obj as cGUIButton;
		    button.m_OnMouseClick = new cGUIEventHandler(OnExitClick);
		}
		else if(obj.m_ID == "scrollPanel")
		{
			m_SP = obj as cGUIScrollPanel; 
		}
		else if(obj.m_ID == "title")
		{
			m_TitlePanel = obj as cGUIPanel; 
		}
	}
	//--------------------------------------------------------------
	public override void OnLanguage()
	{
	}
	//--------------------------------------------------------------
	public override void OnReady() 
	{
		
		/* Set Caption */
		m_TitlePanel.SetCaption(main.g_StringTable.GetMessage("Ordeal_0011"));
	}
	//--------------------------------------------------------------
	public override void OnShow() 
	{
		cFormOrdeal frmCommon = main.g_DesktopGame.GetForm(typeof(cFormOrdeal)) as cFormOrdeal;
		// Re-read on every show because cFormOrdeal swaps in a new list when the player leaves.
		m_WarList = frmCommon.m_WarList;
		SetWarList();
	}
	//--------------------------------------------------------------
	public override void OnHide()
	{
	}
	//-------------------------------------------------------------
	public virtual void OnExitClick(cGUIBase obj)
	{
		Hide();
	}
	//-------------------------------------------------------------
	public virtual void SetWarList()
	{
		cOrdealWarList data = null;
		
		// A fresh child list drops the rows from the previous show, so they do not pile up.
		m_SP.m_ChildList = new UnityScript.Lang.Array();
		
		// Walks backwards so the newest entry comes first. With 3 entries, i = 2 becomes row 0 at
		// y 3 and i = 0 becomes row 2 at y 143.
		for (int i = m_WarList.Count - 1; i >= 0; i--)
		{
			data = m_WarList[i] as cOrdealWarList;
			UnityEngine.Rect rect = new UnityEngine.Rect();
			string caption = null;
			
			string strSkin = "Assets/Resources/Interface/Texture/Btn001.tag";
			         
			cGUIPanel panelFriend = new cGUIPanel();
			int iIndex = m_WarList.Count - i - 1;
	        // Rows are 70 units tall in design coordinates and are scaled by GetScaleRect.
	        rect = new UnityEngine.Rect(5, 3 + 70 * iIndex, 400, 70);
	        panelFriend.m_Rect = main.g_DesktopGame.GetScaleRect(rect);
			panelFriend.m_GUIStyle = new UnityEngine.GUIStyle();
	        panelFriend.SetIcon(strSkin);
			panelFriend.m_GUIStyle.border.top = 10;
			panelFriend.m_GUIStyle.border.bottom = 10;
			panelFriend.m_GUIStyle.border.left = 10;
			panelFriend.m_GUIStyle.border.right = 10;
			// The tag stores the list index i, not the display row, so MouseClick reports the
			// position in m_WarList.
			panelFriend.m_iTag = i;
			panelFriend.m_OnMouseClick = new cGUIEventHandler(MouseClick);

            cGUILabel lab = new cGUILabel();
            lab.m_GUIStyle = new UnityEngine.GUIStyle();
            rect = new UnityEngine.Rect(5, 15, 50, 30);
            rect = main.g_DesktopGame.GetScaleRect(rect);
            lab.m_Rect = rect;
			lab.m_GUIStyle.fontSize = 24;
			lab.m_GUIStyle.alignment = UnityEngine.TextAnchor.MiddleCenter;
            lab.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);

        	caption = main.g_StringTable.GetMessage("OrdealHero_0006");
            lab.SetCaption(caption);
			lab.SetIgnoreMouse(true);
			
            cGUILabel lab1 = new cGUILabel();
            lab1.m_GUIStyle = new UnityEngine.GUIStyle();
            rect = new UnityEngine.Rect(65, 15, 200, 30);
            rect = main.g_DesktopGame.GetScaleRect(rect);
            lab1.m_Rect = rect;
			lab1.m_GUIStyle.fontSize = 24;
			lab1.m_GUIStyle.alignment = UnityEngine.TextAnchor.MiddleCenter;
			lab1.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);

        	caption = main.g_StringTable.GetString(data.iMobID.ToString(), "name");
            lab1.SetCaption(caption);
			lab1.SetIgnoreMouse(true);

		    cGUILabel lab2 = new cGUILabel();
            lab2.m_GUIStyle = new UnityEngine.GUIStyle();
            rect = new UnityEngine.Rect(320, 15, 60, 30);
            rect = main.g_DesktopGame.GetScaleRect(rect);
            lab2.m_Rect = rect;
			lab2.m_GUIStyle.fontSize = 24;
			lab2.m_GUIStyle.alignment = UnityEngine.TextAnchor.MiddleCenter;
			lab2.SetIgnoreMouse(true);
	
  			// The message key comes from the outcome: 1 gives "OrdealHero_0101" and 2 gives
  			// "OrdealHero_0102". Win and loss get their own colours, and any other value keeps the
  			// default.
  			caption = "OrdealHero_010" + data.iWinLose;
            caption = main.g_StringTable.GetMessage(caption);
            switch (data.iWinLose)
            {
            	case 1: 
            	lab2.SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
            	break;
            	
            	case 2:
            	lab2.SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
            	break;
            	
            	default:
            	break;
            }
            lab2.SetCaption(caption);
      
            m_SP.m_ChildList.Add(panelFriend);
            panelFriend.m_ChildList.Add(lab);
            panelFriend.m_ChildList.Add(lab1);
            panelFriend.m_ChildList.Add(lab2);
		}
		// Runs once after all rows are attached, so the scroll panel starts from the rebuilt child
		// list.
		m_SP.OnReady();
	}
	//---------------------------------------------------
	public virtual void MouseClick(cGUIBase obj)
	{
	    string strSkin = null;
	    int iIndex;
	    cGUIPanel child;
	    
	    // Resets every row to the plain skin so only the clicked row shows Btn002. Coerce converts
	    // items that are not already cGUIPanel.
	    for(iIndex = 0; iIndex < m_SP.m_ChildList.Count; iIndex++)
	    {
		    object item = m_SP.m_ChildList[iIndex];
		    if (!(item is cGUIPanel))
		    {
			    item = Boo.Lang.Runtime.RuntimeServices.Coerce(item, typeof(cGUIPanel));
		    }
		    child = ((cGUIPanel)(item));
		   
		    strSkin = "Assets/Resources/Interface/Texture/Btn001.tag";
			child.SetIcon(strSkin);
	    }
	  
	    strSkin = "Assets/Resources/Interface/Texture/Btn002.tag";
		obj.SetIcon(strSkin);
		
        string strCmd = null;
        // Sends the original list index; clicking the top row of three entries sends "ordeal 6 2".
        strCmd = "ordeal 6 " + obj.m_iTag;
        TcpSocket.MudServerMgr.SInput.SendData(strCmd);
		Hide();
	}
}
