/*
 * Reminder form that builds eight check-box rows from a template panel inside a scroll panel and
 * captions them from the string table. OnNewComponent captures the template and the scroll panel.
 * OnReady calls OnLanguage, which calls CreateData(8); that clones the rows and then setData fills
 * their labels.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class cFormRemind : cGUIForm
{
	public cGUIScrollPanel m_ScrollPanelCheck;
	public cGUIPanel m_PanelCheck;
	public cGUICheckBox m_BtnCheck;
	public cGUILabel m_LabelMsg;
	/// <summary>
	/// The row arrays hold 8 entries, so CreateData must not be given more than 8, and setData
	/// expects all 8 to be filled.
	/// </summary>
	public cGUIPanel[] m_newPanelCheck;
	public cGUICheckBox[] m_newBtnCheck;
	public cGUILabel[] m_newLabelMsg;
	public cFormRemind()
	{
		this.m_newPanelCheck = new cGUIPanel[8];
		this.m_newBtnCheck = new cGUICheckBox[8];
		this.m_newLabelMsg = new cGUILabel[8];
	}
	public override void OnNewComponent(cGUIBase obj)
	{
		string id;
		if ((id = obj.m_ID) != null)
		{
			if (!(id == "CheckScrollPanel"))
			{
				if (!(id == "CheckPanel"))
				{
					if (!(id == "CheckBtn"))
					{
						if (id == "MsgLabel")
						{
							this.m_LabelMsg = (obj as cGUILabel);
						}
					}
					else
					{
						this.m_BtnCheck = (obj as cGUICheckBox);
					}
				}
				else
				{
					this.m_PanelCheck = (obj as cGUIPanel);
				}
			}
			else
			{
				this.m_ScrollPanelCheck = (obj as cGUIScrollPanel);
			}
		}
	}
	public override void OnReady()
	{
		this.OnLanguage();
	}
	public override void OnLanguage()
	{
		this.CreateData(8);
	}
	public override void OnShow()
	{
	}
	/// <summary>
	/// Each call appends ItemValue new rows to the scroll panel's child list without removing
	/// earlier ones, then readies the scroll panel and sets the captions.
	/// </summary>
	public virtual void CreateData(int ItemValue)
	{
		for (int i = 0; i < ItemValue; i++)
		{
			cGUIPanel cGUIPanel = new cGUIPanel();
			cGUIPanel.m_GUIStyle = new GUIStyle();
			this.m_PanelCheck.CopyTo(cGUIPanel);
			((cGUIBase)cGUIPanel).SetVisible(true);
			int x = 10;
			// Rows stack under a 10-pixel margin: with a 40-high template, row 2 sits at y = 90.
			int y = (int)(10f + (float)i * this.m_PanelCheck.m_Rect.height);
			cGUIPanel.m_Rect.x = (float)x;
			cGUIPanel.m_Rect.y = (float)y;
			cGUIPanel.m_iTag = i;
			this.m_ScrollPanelCheck.m_ChildList.Add(cGUIPanel);
			// Scans the children that CopyTo put into the new panel, matching them by ID.
			int count = ((CollectionBase)cGUIPanel.m_ChildList).Count;
			this.m_newPanelCheck[i] = (cGUIPanel as cGUIPanel);
			for (int j = 0; j < count; j++)
			{
				string id;
				if ((id = (cGUIPanel.m_ChildList[j] as cGUIBase).m_ID) != null)
				{
					if (!(id == "CheckBtn"))
					{
						if (id == "MsgLabel")
						{
							this.m_newLabelMsg[i] = (cGUIPanel.m_ChildList[j] as cGUILabel);
							this.m_newLabelMsg[i].m_iTag = i;
							((cGUIBase)this.m_newLabelMsg[i]).SetIgnoreMouse(true);
						}
					}
					else
					{
						this.m_newBtnCheck[i] = (cGUIPanel.m_ChildList[j] as cGUICheckBox);
						this.m_newBtnCheck[i].m_iTag = i;
						this.m_newBtnCheck[i].m_OnChanged = new cGUIEventHandler(this.OnAccountChecked);
						// Each check box starts unchecked and reports changes to OnAccountChecked,
						// with its row index in m_iTag.
						this.m_newBtnCheck[i].m_bDown = false;
						this.m_newBtnCheck[i].OnReady();
						this.m_newBtnCheck[i].ToggleImage();
					}
				}
			}
		}
		this.m_ScrollPanelCheck.OnReady();
		this.setData();
	}
	public virtual void setData()
	{
		for (int i = 0; i < 8; i++)
		{
			int num = i + 1;
			// The keys run from "UIRemindMsg_001" to "UIRemindMsg_008".
			this.m_newLabelMsg[i].SetCaption(main.g_StringTable.GetMessage("UIRemindMsg_00" + num));
		}
	}
	public virtual void OnAccountChecked(cGUIBase obj)
	{
	}
}
