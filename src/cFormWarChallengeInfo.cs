/*
 * Shows the war challenge info screen: localized captions, a fixed list of seven reward rows read
 * from the string table, and whether a war window is open now. SetContent receives a map id from
 * the server, checks the server time against that map's three daily windows, sets the status label
 * and shows the form. While the form is open, camera controls 2 and 3 and 2D map control are
 * turned off, and OnHide turns them back on. Its button sends "challenge 1" to the server.
 */
using System;
using UnityEngine;

[Serializable]
public class cFormWarChallengeInfo : cGUIForm
{
	public cGUILabel[] m_labCaption;
	
	public cGUILabel[] m_labInfo;
	
	public cGUIPanel m_panelTitle;
	
	public cGUIButton m_btnFunc;
	
	public cGUIScrollPanel m_SP;
	
	/// <summary>
	/// While true, each OnShow rebuilds the reward list.
	/// </summary>
	public bool m_FirstTime;
	
	public cFormWarChallengeInfo()
	{
		this.m_labCaption = new cGUILabel[10];
		this.m_labInfo = new cGUILabel[3];
		this.m_FirstTime = true;
	}
	
	/// <summary>
	/// Maps designer components to fields by m_ID. "labCaption" tags must be 0-9 and "labelInfo"
	/// tags 0-2, or the array store throws.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		string id = obj.m_ID;
		if (id == "BtnExit")
		{
			cGUIButton btnExit = obj as cGUIButton;
			btnExit.m_OnMouseClick = this.OnExitClick;
		}
		else
		{
			if (id == "labCaption")
			{
				this.m_labCaption[obj.m_iTag] = obj as cGUILabel;
			}
			else
			{
				if (id == "panelTitle")
				{
					this.m_panelTitle = obj as cGUIPanel;
				}
				else
				{
					if (id == "btnFunc")
					{
						this.m_btnFunc = obj as cGUIButton;
						this.m_btnFunc.m_OnMouseClick = sender => this.OnMouseClick(sender as cGUIButton);
					}
					else
					{
						if (id == "labelInfo")
						{
							this.m_labInfo[obj.m_iTag] = obj as cGUILabel;
						}
						else
						{
							if (id == "scrollPanel")
							{
								this.m_SP = obj as cGUIScrollPanel;
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Sets all ten captions, the title, the button, and info labels 0 and 2. Info label 1 is left
	/// for SetContent to write the open or closed status.
	/// </summary>
	public override void OnLanguage()
	{
		string uIWarInfo_ = main.g_StringTable.GetMessage("UIWarInfo_0002");
		cGUILabel labCaption = m_labCaption[0];
		labCaption.SetCaption(uIWarInfo_);
		uIWarInfo_ = main.g_StringTable.GetMessage("UIWarInfo_0003");
		cGUILabel labCaption2 = m_labCaption[1];
		labCaption2.SetCaption(uIWarInfo_);
		uIWarInfo_ = main.g_StringTable.GetMessage("UIWarInfo_0004");
		cGUILabel labCaption3 = m_labCaption[2];
		labCaption3.SetCaption(uIWarInfo_);
		uIWarInfo_ = main.g_StringTable.GetMessage("UIWarInfo_0005");
		cGUILabel labCaption4 = m_labCaption[3];
		labCaption4.SetCaption(uIWarInfo_);
		uIWarInfo_ = main.g_StringTable.GetMessage("UIWarInfo_0006");
		cGUILabel labCaption5 = m_labCaption[4];
		labCaption5.SetCaption(uIWarInfo_);
		uIWarInfo_ = main.g_StringTable.GetMessage("UIWarInfo_0007");
		cGUILabel labCaption6 = m_labCaption[5];
		labCaption6.SetCaption(uIWarInfo_);
		uIWarInfo_ = main.g_StringTable.GetMessage("UIWarInfo_0008");
		cGUILabel labCaption7 = m_labCaption[6];
		labCaption7.SetCaption(uIWarInfo_);
		uIWarInfo_ = main.g_StringTable.GetMessage("UIWarInfo_0009");
		cGUILabel labCaption8 = m_labCaption[7];
		labCaption8.SetCaption(uIWarInfo_);
		uIWarInfo_ = main.g_StringTable.GetMessage("UIWarInfo_0010");
		cGUILabel labCaption9 = m_labCaption[8];
		labCaption9.SetCaption(uIWarInfo_);
		uIWarInfo_ = main.g_StringTable.GetMessage("UIWarInfo_0012");
		cGUILabel labCaption10 = m_labCaption[9];
		labCaption10.SetCaption(uIWarInfo_);
		uIWarInfo_ = main.g_StringTable.GetMessage("UIWarInfo_0001");
		cGUIPanel panelTitle = m_panelTitle;
		panelTitle.SetCaption(uIWarInfo_);
		uIWarInfo_ = main.g_StringTable.GetMessage("UIWarInfo_0011");
		cGUIButton btnFunc = m_btnFunc;
		btnFunc.SetCaption(uIWarInfo_);
		uIWarInfo_ = main.g_StringTable.GetMessage("UIWarInfo_0013");
		cGUILabel labInfo = m_labInfo[0];
		labInfo.SetCaption(uIWarInfo_);
		uIWarInfo_ = main.g_StringTable.GetMessage("UIWarInfo_0014");
		cGUILabel labInfo2 = m_labInfo[2];
		labInfo2.SetCaption(uIWarInfo_);
	}
	
	public override void OnReady()
	{
		this.OnLanguage();
	}
	
	/// <summary>
	/// Turns off camera controls 2 and 3 and 2D map control so input does not pass through to the
	/// scene behind the form. OnHide turns them back on.
	/// </summary>
	public override void OnShow()
	{
		cCityCameraSetting.ToggleControl(2, false);
		cCityCameraSetting.ToggleControl(3, false);
		main.g_2DMapManager.m_bCanCtrl = false;
		if (this.m_FirstTime)
		{
			this.SetRewardData();
		}
	}
	
	public override void OnHide()
	{
		cCityCameraSetting.ToggleControl(2, true);
		cCityCameraSetting.ToggleControl(3, true);
		main.g_2DMapManager.m_bCanCtrl = true;
	}
	
	public virtual void OnExitClick(cGUIBase obj)
	{
		((cGUIForm)this).Hide();
	}
	
	/// <summary>
	/// Builds seven reward rows, one for each string table id from 13703001 to 13703007. A new
	/// child list is assigned first so repeated calls replace the rows instead of adding more. m_SP
	/// must already be set by OnNewComponent.
	/// </summary>
	public virtual void SetRewardData()
	{
		this.m_SP.m_ChildList = new UnityScript.Lang.Array();
		int i = 0;
		while (i < 7)
		{
			string name = null;
			int warIndex = 13703001 + i;
			cGUIPanel cPanel = new cGUIPanel();
			// Each row is 98% of the scroll panel width, centred, and 20% of its height, stacked
			// from y = 3. Example: a 500x300 panel gives x = 5, width 490, height 60, and row 2 at
			// y = 123.
			cPanel.m_Rect = new Rect(this.m_SP.m_Rect.width / 2f - this.m_SP.m_Rect.width * 0.98f / 2f, 3f + this.m_SP.m_Rect.height * 0.2f * (float)i, this.m_SP.m_Rect.width * 0.98f, this.m_SP.m_Rect.height * 0.2f);
			cPanel.m_GUIStyle = new GUIStyle();
			cPanel.m_GUIStyle.border.top = 10;
			cPanel.m_GUIStyle.border.bottom = 10;
			cPanel.m_GUIStyle.border.left = 10;
			cPanel.m_GUIStyle.border.right = 10;
			cPanel.m_iTag = i;
			cGUILabel lab1 = new cGUILabel();
			lab1.m_GUIStyle = new GUIStyle();
			// Column positions are in design units and scaled by the desktop to screen size. The
			// four columns start at x 0, 80, 200 and 320.
			Rect r = new Rect((float)0, (float)1, (float)50, (float)30);
			r = ((cGUIDesktop)main.g_DesktopGame).GetScaleRect(r);
			lab1.m_Rect = r;
			lab1.m_GUIStyle.fontSize = 24;
			lab1.m_GUIStyle.alignment = TextAnchor.MiddleCenter;
			((cGUIBase)lab1).SetTextColor((Color)cGUIDesktop.g_GUIColor["90701011"]);
			name = main.g_StringTable.GetString(warIndex.ToString(), "battle_rw_name");
			lab1.SetCaption(name);
			cGUILabel lab2 = new cGUILabel();
			lab2.m_GUIStyle = new GUIStyle();
			r = new Rect((float)80, (float)1, (float)120, (float)30);
			r = ((cGUIDesktop)main.g_DesktopGame).GetScaleRect(r);
			lab2.m_Rect = r;
			lab2.m_GUIStyle.fontSize = 24;
			lab2.m_GUIStyle.alignment = TextAnchor.MiddleCenter;
			((cGUIBase)lab2).SetTextColor((Color)cGUIDesktop.g_GUIColor["90701001"]);
			name = main.g_StringTable.GetString(warIndex.ToString(), "battle_rw02");
			lab2.SetCaption(name);
			cGUILabel lab3 = new cGUILabel();
			lab3.m_GUIStyle = new GUIStyle();
			r = new Rect((float)200, (float)1, (float)120, (float)30);
			r = ((cGUIDesktop)main.g_DesktopGame).GetScaleRect(r);
			lab3.m_Rect = r;
			lab3.m_GUIStyle.fontSize = 24;
			lab3.m_GUIStyle.alignment = TextAnchor.MiddleCenter;
			((cGUIBase)lab3).SetTextColor((Color)cGUIDesktop.g_GUIColor["90701001"]);
			name = main.g_StringTable.GetString(warIndex.ToString(), "battle_rw03");
			lab3.SetCaption(name);
			cGUILabel lab4 = new cGUILabel();
			lab4.m_GUIStyle = new GUIStyle();
			r = new Rect((float)320, (float)1, (float)120, (float)30);
			r = ((cGUIDesktop)main.g_DesktopGame).GetScaleRect(r);
			lab4.m_Rect = r;
			lab4.m_GUIStyle.fontSize = 24;
			lab4.m_GUIStyle.alignment = TextAnchor.MiddleCenter;
			((cGUIBase)lab4).SetTextColor((Color)cGUIDesktop.g_GUIColor["90701001"]);
			name = main.g_StringTable.GetString(warIndex.ToString(), "battle_rw01");
			lab4.SetCaption(name);
			this.m_SP.m_ChildList.Add(cPanel);
			cPanel.m_ChildList.Add(lab1);
			cPanel.m_ChildList.Add(lab2);
			cPanel.m_ChildList.Add(lab3);
			cPanel.m_ChildList.Add(lab4);
			i++;
		}
		// Called after all rows are added so the scroll panel lays out its new children.
		this.m_SP.OnReady();
	}
	
	public virtual void OnMouseClick(cGUIButton obj)
	{
		TcpSocket.MudServerMgr.SInput.SendData("challenge 1");
	}
	
	/// <summary>
	/// Does nothing if the array is empty. Otherwise item 0 is a map id whose three time windows
	/// are read from the string table as HHMM integers.
	/// </summary>
	public virtual void SetContent(MudDataMixedArray mixArray)
	{
		if (mixArray.GetCount() >= 1)
		{
			int mapID = mixArray.GetItem_INT(0);
			// Server time in minutes since midnight: 14:05 gives 845.
			int nowTime = main.g_PlayerProp.iServerTime.Hour * 60 + main.g_PlayerProp.iServerTime.Minute;
			int start_time = 0;
			int end_time = 0;
			int start_time_min = 0;
			int end_time_min = 0;
			int i = 1;
			while (i <= 3)
			{
				if (i == 1)
				{
					start_time = main.g_StringTable.GetInt(mapID.ToString(), "time1_start");
					end_time = main.g_StringTable.GetInt(mapID.ToString(), "time1_end");
				}
				else
				{
					if (i == 2)
					{
						start_time = main.g_StringTable.GetInt(mapID.ToString(), "time2_start");
						end_time = main.g_StringTable.GetInt(mapID.ToString(), "time2_end");
					}
					else
					{
						if (i == 3)
						{
							start_time = main.g_StringTable.GetInt(mapID.ToString(), "time3_start");
							end_time = main.g_StringTable.GetInt(mapID.ToString(), "time3_end");
						}
					}
				}
				// Converts HHMM to minutes: 1930 gives 19*60 + 30 = 1170. Both ends are inclusive.
				// A window whose end is earlier than its start, such as 2300 to 0100, never
				// matches.
				start_time_min = start_time / 100 * 60 + start_time % 100;
				end_time_min = end_time / 100 * 60 + end_time % 100;
				// The first matching window writes the open text and stops the loop. The closed
				// text is written only after window 3 has also failed to match.
				if (nowTime >= start_time_min && nowTime <= end_time_min)
				{
					cGUILabel labInfo = m_labInfo[1];
					string uIWarInfo_ = main.g_StringTable.GetMessage("UIWarInfo_0015");
					labInfo.SetCaption(uIWarInfo_);
					((cGUIBase)m_labInfo[1]).SetTextColor((Color)cGUIDesktop.g_GUIColor["90701012"]);
					break;
				}
				if (i == 3)
				{
					cGUILabel labInfo2 = m_labInfo[1];
					string uIWarInfo_2 = main.g_StringTable.GetMessage("UIWarInfo_0016");
					labInfo2.SetCaption(uIWarInfo_2);
					((cGUIBase)m_labInfo[1]).SetTextColor((Color)cGUIDesktop.g_GUIColor["90701005"]);
				}
				i++;
			}
			// Hides the mask form if it is showing, then brings this form to front.
			cFormMask fMask = (cFormMask)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMask));
			if (fMask.IsVisible())
			{
				fMask.Hide();
			}
			((cGUIForm)this).ShowToFront();
		}
	}
	
	[Serializable]
	public enum eConst
	{
		eMaxReward = 7
	}
}
