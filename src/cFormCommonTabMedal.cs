/*
 * Runs the medal tab of a shared tabbed form. It lists the player's earned medals and then the
 * unearned ones in a two-column scroll grid, shows five wear slots, and fills an info pane for
 * whichever medal is picked. User actions become text commands sent through TcpSocket ("medal 1"
 * to wear, "medal 2" to take off, "medal 3" on show). The f_* methods write changes into
 * main.g_PlayerProp and redraw. OnNewComponent must bind every widget by ID before OnReady and
 * OnShow use them. Drags start on a long press and end in OnPaint once no touches remain, and a
 * deferred wear-slot release is applied after that.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class cFormCommonTabMedal : cFormCommonTab
{
	[Serializable]
	public enum e
	{
		Max = 0x28,
	}

	/// <summary>
	/// Parent of the generated list entries; InitialListMedal empties and refills its child list on
	/// every rebuild.
	/// </summary>
	public cGUIScrollPanel m_ScrollPanel;

	/// <summary>
	/// Layout source copied into each new list entry, so each entry gets the template's Icon, Name
	/// and Hook children.
	/// </summary>
	public cGUIPanel m_Templete;

	public cGUIPanel m_Icon;

	public cGUILabel m_Name;

	public cGUIPanel m_Hook;

	/// <summary>
	/// Grows one entry per generated panel; list position i is both the index here and the panel's
	/// m_iTag.
	/// </summary>
	public UnityScript.Lang.Array m_ListPanel;

	/// <summary>
	/// Gets one entry per template child with ID Icon, so index i matches panel i only while the
	/// template has exactly one such child; the same holds for m_ListName and m_ListHook.
	/// </summary>
	public UnityScript.Lang.Array m_ListIcon;

	public UnityScript.Lang.Array m_ListName;

	/// <summary>
	/// Check marks, one per list entry, shown by showHook for earned medals that are currently
	/// worn.
	/// </summary>
	public UnityScript.Lang.Array m_ListHook;

	/// <summary>
	/// Selection frames for the five wear slots, stored at their m_iTag; OnWearClick shows one at a
	/// time.
	/// </summary>
	public cGUIPanel[] m_WearBox;

	/// <summary>
	/// The five wear slots, indexed 0 to 4 by m_iTag; server commands carry the slot as index + 1.
	/// </summary>
	public cGUIPanel[] m_WearMedal;

	public cGUILabel m_InfoName;

	public cGUILayout m_InfoInfo;

	public cGUILabel m_InfoAchieveTitle;

	public cGUILabel m_InfoAchieveLabel;

	public cGUILabel m_InfoObtainTitle;

	public cGUILayout m_InfoObtainLayout;

	public cGUIPanel m_InfoImage;

	public cGUIPanel m_base;

	public cGUIPanel m_DragPanel;

	public cGUIProgressBar m_GrowBar;

	public cGUIPanel m_GrowBasePanel;

	public cGUILabel m_GrowTitle;

	public cGUILayout m_GrowLayout;

	public cGUILabel m_GrowValue;

	/// <summary>
	/// Index 0 sends a wear request and index 1 a take-off request, as OnBtnClick dispatches on
	/// m_iTag.
	/// </summary>
	public cGUIButton[] m_Btn;

	public cGUILayout m_SumLayout;

	/// <summary>
	/// List index of the highlighted entry, or -1 when none; OnBtnClick reads the earned medal at
	/// this index.
	/// </summary>
	public int last_getchoose;

	/// <summary>
	/// Selected wear slot, or -1 when none; OnBtnClick then picks a slot itself.
	/// </summary>
	public int last_wearchoose;

	/// <summary>
	/// Medal id that the take-off button acts on; 0 means nothing is selected to remove.
	/// </summary>
	public int Click_PutOff;

	/// <summary>
	/// Margin and spacing inputs for the grid layout in InitialListMedal (see the worked example
	/// there).
	/// </summary>
	public int X_offset;

	public int Y_offset;

	public int earnedCount;

	public int wearBtn;

	/// <summary>
	/// Slot tag recorded by OnWearMouseUp, or -1; OnPaint hands it to RealWearMouseUp only after
	/// all touches have ended.
	/// </summary>
	public int ProtectMobileMouseUp;

	/// <summary>
	/// Medal id and slot (-1 when none) copied at a slot long press, for RealWearMouseUp to move
	/// the medal to the slot it is dropped on.
	/// </summary>
	public int DragWearPreMedal;

	public int DragWearPreMedalPosition;

	/// <summary>
	/// Medal id being dragged out of the list while the touch is held; 0 when no list drag is
	/// active.
	/// </summary>
	public int DragListMedal;

	/// <summary>
	/// Medal id and slot of a drag started on a wear slot; 0 and -1 when idle. When the touch ends,
	/// OnPaint sends a take-off request for that slot.
	/// </summary>
	public int DragWearMedal;

	public int DragWearMedalPosition;

	/// <summary>
	/// A finished list drag waiting for RealWearMouseUp; cleared by a press on a wear slot or after
	/// it is sent.
	/// </summary>
	public int DragPreListMedal;

	/// <summary>
	/// Fixes the arrays at five wear slots and two buttons and sets every "none" marker to -1
	/// before any event can arrive.
	/// </summary>
	public cFormCommonTabMedal()
	{
		this.m_ListPanel = new UnityScript.Lang.Array();
		this.m_ListIcon = new UnityScript.Lang.Array();
		this.m_ListName = new UnityScript.Lang.Array();
		this.m_ListHook = new UnityScript.Lang.Array();
		this.m_WearBox = new cGUIPanel[5];
		this.m_WearMedal = new cGUIPanel[5];
		this.m_Btn = new cGUIButton[2];
		this.last_getchoose = -1;
		this.last_wearchoose = -1;
		this.X_offset = 2;
		this.Y_offset = 7;
		this.wearBtn = -1;
		this.ProtectMobileMouseUp = -1;
		this.DragWearPreMedalPosition = -1;
		this.DragWearMedalPosition = -1;
	}

	/// <summary>
	/// Selects a wear slot. It moves the selection frame from the old slot to this one and fills
	/// the info pane in earned mode (status 1). It points the take-off button at the worn medal, or
	/// clears the pane and disables the button when the slot is empty.
	/// </summary>
	public virtual void OnWearClick(cGUIBase obj)
	{
		Debug.Log("wearclick");
		bool flag = this.last_wearchoose != -1;
		if (flag)
		{
			this.m_WearBox[this.last_wearchoose].Hide();
		}
		this.m_WearBox[obj.m_iTag].Show();
		this.last_wearchoose = obj.m_iTag;
		bool flag2 = main.g_PlayerProp.NUM_WearMedal[obj.m_iTag] != 0L;
		if (flag2)
		{
			this.showInfo(RuntimeServices.UnboxInt32(main.g_PlayerProp.NUM_WearMedal[obj.m_iTag]), 0, 1);
			this.Click_PutOff = RuntimeServices.UnboxInt32(main.g_PlayerProp.NUM_WearMedal[obj.m_iTag]);
			this.m_Btn[1].m_bEnabled = true;
		}
		else
		{
			this.cleanInfo();
			this.Click_PutOff = 0;
			this.m_Btn[1].m_bEnabled = false;
		}
	}

	/// <summary>
	/// Sends the command for the clicked action button; button 0 is enabled only after an earned
	/// list entry is clicked, so last_getchoose is set when it fires.
	/// </summary>
	public virtual void OnBtnClick(cGUIBase obj)
	{
		int iTag = obj.m_iTag;
		bool flag = iTag == 0;
		if (flag)
		{
			// Target slot for wearing: the selected slot if there is one, else the first empty
			// slot, else slot 0 because num keeps its start value. Example: slots 0 and 1 filled
			// and none selected gives index 2, sent as slot 3.
			int num = 0;
			bool flag2 = this.last_wearchoose == -1;
			if (flag2)
			{
				for (int i = 0; i < 5; i++)
				{
					bool flag3 = main.g_PlayerProp.NUM_WearMedal[i] == 0L;
					if (flag3)
					{
						num = i;
						break;
					}
				}
			}
			else
			{
				num = this.last_wearchoose;
			}
			TcpSocket.MudServerMgr.SInput.SendData("medal 1 " + main.g_PlayerProp.NUM_GetMedal[this.last_getchoose] + " " + (num + 1));
		}
		else
		{
			bool flag4 = iTag == 1;
			if (flag4)
			{
				// Sends one take-off request for each slot holding the Click_PutOff medal, each
				// with that slot's 1-based number.
				for (int j = 0; j < 5; j++)
				{
					if (main.g_PlayerProp.NUM_WearMedal[j] == this.Click_PutOff)
					{
						TcpSocket.MudServerMgr.SInput.SendData("medal 2 " + this.Click_PutOff + " " + (j + 1));
					}
				}
			}
		}
	}

	public virtual void OnListMedalClick(cGUIBase obj)
	{
		string iconName = null;
		bool flag = this.last_getchoose != -1;
		if (flag)
		{
			// Switches the previously highlighted entry back to the plain texture before the new
			// entry gets the highlight texture.
			iconName = "Assets/Resources/Interface/Texture/Btn001.tga";
			(this.m_ListPanel[this.last_getchoose] as cGUIPanel).SetIcon(iconName);
		}
		iconName = "Assets/Resources/Interface/Texture/Btn002.tga";
		(this.m_ListPanel[obj.m_iTag] as cGUIPanel).SetIcon(iconName);
		this.last_getchoose = obj.m_iTag;
		// Below this.earnedCount the entry is an earned medal: the wear button is enabled, and the remove
		// button is enabled only if the same medal is in a worn slot. At or above this.earnedCount the
		// entry is unearned: progress is shown and both buttons are disabled.
		bool flag4 = obj.m_iTag < this.earnedCount;
		if (flag4)
		{
			// Earned view: the medal id is read directly at the list index; the take-off target
			// starts at 0 and is set only if a worn slot holds the same id.
			this.showInfo(RuntimeServices.UnboxInt32(main.g_PlayerProp.NUM_GetMedal[obj.m_iTag]), 0, 1);
			this.m_Btn[0].m_bEnabled = true;
			this.Click_PutOff = 0;
			for (int i = 0; i < main.g_PlayerProp.C_WearMedal; i++)
			{
				bool flag5 = RuntimeServices.EqualityOperator(main.g_PlayerProp.NUM_GetMedal[obj.m_iTag], main.g_PlayerProp.NUM_WearMedal[i]);
				if (flag5)
				{
					this.Click_PutOff = RuntimeServices.UnboxInt32(main.g_PlayerProp.NUM_GetMedal[obj.m_iTag]);
					break;
				}
			}
			bool flag6 = this.Click_PutOff != 0;
			if (flag6)
			{
				this.m_Btn[1].m_bEnabled = true;
			}
			else
			{
				this.m_Btn[1].m_bEnabled = false;
			}
		}
		else
		{
			// Unearned entries use the offset index - earnedCount into NUM_NotGetMedal, and their
			// stored VALUE_NotGetMedal is passed as the progress count shown by showInfo.
			this.showInfo(RuntimeServices.UnboxInt32(main.g_PlayerProp.NUM_NotGetMedal[obj.m_iTag - this.earnedCount]), RuntimeServices.UnboxInt32(main.g_PlayerProp.VALUE_NotGetMedal[obj.m_iTag - this.earnedCount]), 0);
			this.m_Btn[0].m_bEnabled = false;
			this.m_Btn[1].m_bEnabled = false;
		}
	}

	/// <summary>
	/// Empties every text field of the info pane and hides the medal image and the growth panel;
	/// used when no medal is selected.
	/// </summary>
	public virtual void cleanInfo()
	{
		this.m_InfoName.SetCaption(string.Empty);
		this.m_InfoInfo.ClearAll();
		this.m_InfoInfo.ParseMsg(string.Empty);
		this.m_InfoAchieveTitle.SetCaption(string.Empty);
		this.m_InfoAchieveLabel.SetCaption(string.Empty);
		this.m_InfoObtainTitle.SetCaption(string.Empty);
		this.m_InfoObtainLayout.ClearAll();
		this.m_InfoObtainLayout.ParseMsg(string.Empty);
		this.m_InfoImage.Hide();
		this.m_GrowBasePanel.Hide();
	}

	/// <summary>
	/// Fills the info pane for medal id num, using its decimal string as the row key in the string
	/// table. A nonzero status selects the earned view with the full icon and growth bar; 0 selects
	/// the unearned view with a progress text.
	/// </summary>
	public virtual void showInfo(int num, int leftvalue, int status)
	{
		this.m_InfoName.SetCaption(main.g_StringTable.GetString(num.ToString(), "medal_name"));
		this.m_InfoInfo.ClearAll();
		this.m_InfoInfo.ParseMsg(main.g_StringTable.GetString(num.ToString(), "medal_content"));
		this.m_InfoAchieveTitle.SetCaption(main.g_StringTable.GetMessage("UIMedal_001"));
		this.m_InfoObtainTitle.SetCaption(main.g_StringTable.GetMessage("UIMedal_002"));
		this.m_InfoObtainLayout.ClearAll();
		this.m_InfoObtainLayout.ParseMsg(main.g_StringTable.GetString(num.ToString(), "medal_manual"));
		bool flag = status != 0;
		string text;
		string text2;
		if (flag)
		{
			text = main.g_StringTable.GetString(num.ToString(), "medal_icon");
			text2 = "Assets/Resources/Interface/Texture/" + text;
			this.m_InfoImage.SetIcon(text2);
			this.m_InfoImage.Show();
			this.m_InfoAchieveLabel.SetCaption(main.g_StringTable.GetMessage("UIMedal_000"));
			this.m_InfoAchieveTitle.Hide();
			this.m_InfoAchieveLabel.Hide();
			// A next_id of 0 means the medal has no growth bar, so the obtain text is shown
			// instead; otherwise the obtain text is cleared and the growth panel takes its place.
			bool flag2 = main.g_StringTable.GetInt(num.ToString(), "next_id") == 0;
			if (flag2)
			{
				this.m_GrowBasePanel.Hide();
				this.m_InfoObtainTitle.Show();
			}
			else
			{
				this.m_InfoObtainLayout.ClearAll();
				this.m_InfoObtainTitle.Hide();
				this.m_GrowBasePanel.Show();
				float num2 = 0f;
				// The growth total comes from the row named "MedalExp_000" followed by the medal's
				// star value, read from its value column.
				int @int = main.g_StringTable.GetInt(num.ToString(), "medal_star");
				int int2 = main.g_StringTable.GetInt("MedalExp_000" + @int, "value");
				num2 = int2;
				float num3 = -1f;
				// Takes the exp of the last EXP_Medal record for this medal; with no record the
				// stored exp equals the total, which gives a bar of 0.
				for (int i = 0; i < main.g_PlayerProp.EXP_Medal.Count; i++)
				{
					bool flag3 = num == (main.g_PlayerProp.EXP_Medal[i] as medalexp).medal;
					if (flag3)
					{
						num3 = (main.g_PlayerProp.EXP_Medal[i] as medalexp).exp;
					}
				}
				bool flag4 = num3 == -1f;
				if (flag4)
				{
					num3 = int2;
				}
				// The stored exp is subtracted from the total to get the progress shown. Example:
				// total 100 and stored exp 40 give a bar of 0.6 and the caption "60/100".
				float num4 = (float)int2 - num3;
				float num5 = num4 / (float)int2;
				bool flag5 = num5 < 0f || num5 > 1f;
				if (flag5)
				{
					this.m_GrowValue.SetCaption("error");
				}
				this.m_GrowBar.SetPercent(num5);
				this.m_GrowValue.SetCaption((num2 - num3) + "/" + num2);
			}
		}
		else
		{
			this.m_InfoAchieveTitle.Show();
			this.m_InfoAchieveLabel.Show();
			this.m_InfoObtainTitle.Show();
			text = main.g_StringTable.GetString(num.ToString(), "medal_icon");
			// The unearned icon adds 300 to the number parsed from medal_icon, so that column must
			// hold an integer; for example 15 becomes ".../315".
			text2 = "Assets/Resources/Interface/Texture/" + (int.Parse(text) + 300);
			this.m_InfoImage.SetIcon(text2);
			this.m_InfoImage.Show();
			// When medal_show is nonzero the caption is progress over the medal_demand column,
			// such as "3/10" with leftvalue 3; otherwise a fixed message is shown.
			bool flag6 = int.Parse(main.g_StringTable.GetString(num.ToString(), "medal_show")) != 0;
			if (flag6)
			{
				this.m_InfoAchieveLabel.SetCaption(leftvalue + "/" + main.g_StringTable.GetString(num.ToString(), "medal_demand"));
			}
			else
			{
				this.m_InfoAchieveLabel.SetCaption(main.g_StringTable.GetMessage("UIMedal_005"));
			}
			this.m_GrowBasePanel.Hide();
		}
	}

	/// <summary>
	/// Applies the language-dependent captions once the widgets are bound.
	/// </summary>
	public override void OnReady()
	{
		this.OnLanguage();
	}

	public override void OnLanguage()
	{
		this.m_Btn[0].SetCaption(main.g_StringTable.GetMessage("UIMedal_003"));
		this.m_Btn[1].SetCaption(main.g_StringTable.GetMessage("UIMedal_004"));
		// The drag image is set to ignore the mouse and starts hidden; only the long-press
		// handlers show it.
		this.m_DragPanel.SetIgnoreMouse(true);
		this.m_DragPanel.Hide();
		this.m_GrowTitle.SetCaption(main.g_StringTable.GetMessage("UIMedal_006"));
		this.m_GrowLayout.ClearAll();
		this.m_GrowLayout.ParseMsg(main.g_StringTable.GetMessage("UIMedal_007"));
	}

	/// <summary>
	/// Rebuilds the list from the current counts as one panel per earned medal followed by one per
	/// unearned medal. Each panel is given its index as m_iTag and the click and long-press
	/// handlers. ShowListMedal depends on the icon and name arrays filled here.
	/// </summary>
	public virtual void InitialListMedal()
	{
		this.m_ScrollPanel.m_ChildList.Clear();
		this.m_ListPanel.Clear();
		this.m_ListIcon.Clear();
		this.m_ListName.Clear();
		this.m_ListHook.Clear();
		for (int i = 0; i < main.g_PlayerProp.C_GetMedal + main.g_PlayerProp.C_NotGetMedal; i++)
		{
			cGUIPanel panel = new cGUIPanel();
			panel.m_GUIStyle = new GUIStyle();
			this.m_Templete.CopyTo(panel);
			panel.SetVisible(true);
			// Two columns, with the cell height used for both x and y steps and integer-halved
			// offsets. Example: height 60 and i = 3 give column 1 and row 1, so x = 2 + (60 + 1) =
			// 63 and y = 7 + (60 + 3) = 70.
			int num = (int)(this.X_offset + i % 2 * (panel.m_Rect.height + this.X_offset / 2));
			int num2 = (int)(this.Y_offset + i / 2 * (panel.m_Rect.height + this.Y_offset / 2));
			panel.m_Rect.x = (float)num;
			panel.m_Rect.y = (float)num2;
			this.m_ScrollPanel.m_ChildList.Add(panel);
			int count = panel.m_ChildList.Count;
			this.m_ListPanel.Add(panel);
			(this.m_ListPanel[i] as cGUIPanel).m_iTag = i;
			(this.m_ListPanel[i] as cGUIPanel).m_OnMouseClick = this.OnListMedalClick;
			(this.m_ListPanel[i] as cGUIPanel).m_OnMouseLongDown = this.OnListMedalLongDown;
			// Collects the copied children by ID. These children are set to ignore the mouse, and
			// the hook starts hidden until showHook marks the medal as worn.
			for (int j = 0; j < count; j++)
			{
				string a = (panel.m_ChildList[j] as cGUIBase).m_ID;
				bool flag2 = a == "Icon";
				if (flag2)
				{
					this.m_ListIcon.Add(panel.m_ChildList[j] as cGUIPanel);
					((cGUIPanel)this.m_ListIcon[i]).SetIgnoreMouse(true);
				}
				else
				{
					bool flag3 = a == "Name";
					if (flag3)
					{
						this.m_ListName.Add(panel.m_ChildList[j] as cGUILabel);
						((cGUILabel)this.m_ListName[i]).SetIgnoreMouse(true);
					}
					else
					{
						bool flag4 = a == "Hook";
						if (flag4)
						{
							this.m_ListHook.Add(panel.m_ChildList[j] as cGUIPanel);
							((cGUIPanel)this.m_ListHook[i]).SetIgnoreMouse(true);
							((cGUIPanel)this.m_ListHook[i]).Hide();
						}
					}
				}
			}
		}
		// Called after all children are added, so the scroll panel prepares itself with the full
		// list.
		this.m_ScrollPanel.OnReady();
	}

	/// <summary>
	/// Binds each child widget to its field by m_ID while the form is built; IDs that match no case
	/// are ignored. WearBox, WearMedal and Btn are stored at their m_iTag, so those tags must stay
	/// within 0 to 4 and 0 to 1.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		string a = obj.m_ID;
		bool flag = a == "ScrollPanel";
		if (flag)
		{
			this.m_ScrollPanel = obj as cGUIScrollPanel;
		}
		else
		{
			bool flag2 = a == "Templete";
			if (flag2)
			{
				this.m_Templete = obj as cGUIPanel;
			}
			else
			{
				bool flag3 = a == "Icon";
				if (flag3)
				{
					this.m_Icon = obj as cGUIPanel;
				}
				else
				{
					bool flag4 = a == "Name";
					if (flag4)
					{
						this.m_Name = obj as cGUILabel;
					}
					else
					{
						bool flag5 = a == "Hook";
						if (flag5)
						{
							this.m_Hook = obj as cGUIPanel;
						}
						else
						{
							bool flag6 = a == "WearBox";
							if (flag6)
							{
								this.m_WearBox[obj.m_iTag] = obj as cGUIPanel;
								this.m_WearBox[obj.m_iTag].SetIgnoreMouse(true);
							}
							else
							{
								bool flag7 = a == "WearMedal";
								if (flag7)
								{
									this.m_WearMedal[obj.m_iTag] = obj as cGUIPanel;
									// Each wear slot gets click, down, up and long-press handlers,
									// which together run the select and drag-and-drop flow.
									this.m_WearMedal[obj.m_iTag].m_OnMouseClick = this.OnWearClick;
									this.m_WearMedal[obj.m_iTag].m_OnMouseUp = this.OnWearMouseUp;
									this.m_WearMedal[obj.m_iTag].m_OnMouseLongDown = this.OnWearMouseLongDown;
									this.m_WearMedal[obj.m_iTag].m_OnMouseDown = this.OnWearMouseDown;
								}
								else
								{
									bool flag8 = a == "InfoName";
									if (flag8)
									{
										this.m_InfoName = obj as cGUILabel;
									}
									else
									{
										bool flag9 = a == "InfoInfo";
										if (flag9)
										{
											this.m_InfoInfo = obj as cGUILayout;
										}
										else
										{
											bool flag10 = a == "InfoAchieveTitle";
											if (flag10)
											{
												this.m_InfoAchieveTitle = obj as cGUILabel;
											}
											else
											{
												bool flag11 = a == "InfoAchieveLabel";
												if (flag11)
												{
													this.m_InfoAchieveLabel = obj as cGUILabel;
												}
												else
												{
													bool flag12 = a == "InfoObtainTitle";
													if (flag12)
													{
														this.m_InfoObtainTitle = obj as cGUILabel;
													}
													else
													{
														bool flag13 = a == "InfoObtainLayout";
														if (flag13)
														{
															this.m_InfoObtainLayout = obj as cGUILayout;
														}
														else
														{
															bool flag14 = a == "Btn";
															if (flag14)
															{
																this.m_Btn[obj.m_iTag] = obj as cGUIButton;
																this.m_Btn[obj.m_iTag].m_OnMouseClick = this.OnBtnClick;
															}
															else
															{
																bool flag15 = a == "SumLabel";
																if (flag15)
																{
																	this.m_SumLayout = obj as cGUILayout;
																}
																else
																{
																	bool flag16 = a == "DragPanel";
																	if (flag16)
																	{
																		this.m_DragPanel = obj as cGUIPanel;
																	}
																	else
																	{
																		bool flag17 = a == "InfoImage";
																		if (flag17)
																		{
																			this.m_InfoImage = obj as cGUIPanel;
																		}
																		else
																		{
																			bool flag18 = a == "base";
																			if (flag18)
																			{
																				this.m_base = obj as cGUIPanel;
																			}
																			else
																			{
																				bool flag19 = a == "GrowBasePanel";
																				if (flag19)
																				{
																					this.m_GrowBasePanel = obj as cGUIPanel;
																				}
																				else
																				{
																					bool flag20 = a == "GrowLayout";
																					if (flag20)
																					{
																						this.m_GrowLayout = obj as cGUILayout;
																					}
																					else
																					{
																						bool flag21 = a == "GrowTitle";
																						if (flag21)
																						{
																							this.m_GrowTitle = obj as cGUILabel;
																						}
																						else
																						{
																							bool flag22 = a == "GrowBar";
																							if (flag22)
																							{
																								this.m_GrowBar = obj as cGUIProgressBar;
																							}
																							else
																							{
																								bool flag23 = a == "GrowValue";
																								if (flag23)
																								{
																									this.m_GrowValue = obj as cGUILabel;
																								}
																							}
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// A fresh press on a wear slot drops any parked list drag or slot drag; a slot long press then
	/// sets the slot-drag fields again after this.
	/// </summary>
	public virtual void OnWearMouseDown(cGUIBase obj)
	{
		Debug.Log("wear mouse down");
		this.DragPreListMedal = 0;
		this.DragWearPreMedal = 0;
		this.DragWearPreMedalPosition = -1;
	}

	/// <summary>
	/// Only records which slot was released; the action runs from OnPaint once no touches remain,
	/// after any drag there has been ended.
	/// </summary>
	public virtual void OnWearMouseUp(cGUIBase obj)
	{
		Debug.Log("on wear mouse up ");
		this.ProtectMobileMouseUp = obj.m_iTag;
		Debug.Log(string.Empty);
	}

	/// <summary>
	/// Applies a drop on wear slot index. A parked list drag becomes a wear request for that slot.
	/// A slot drag becomes a move: if the target already holds a medal, that medal is first sent to
	/// the source slot, so dragging A from slot 0 onto B in slot 2 sends "medal 1 B 1" and then
	/// "medal 1 A 3".
	/// </summary>
	public virtual void RealWearMouseUp(int index)
	{
		Debug.Log("wearmouse up");
		bool flag = this.DragPreListMedal != 0;
		if (flag)
		{
			TcpSocket.MudServerMgr.SInput.SendData("medal 1 " + this.DragPreListMedal + " " + (index + 1));
			this.m_DragPanel.Hide();
			this.DragPreListMedal = 0;
		}
		else
		{
			bool flag2 = this.DragWearPreMedal != 0;
			if (flag2)
			{
				bool flag3 = main.g_PlayerProp.NUM_WearMedal[index] != 0L;
				if (flag3)
				{
					TcpSocket.MudServerMgr.SInput.SendData("medal 1 " + main.g_PlayerProp.NUM_WearMedal[index] + " " + (this.DragWearPreMedalPosition + 1));
				}
				TcpSocket.MudServerMgr.SInput.SendData("medal 1 " + this.DragWearPreMedal + " " + (index + 1));
				this.m_DragPanel.Hide();
				this.DragWearPreMedal = 0;
				this.DragWearPreMedalPosition = -1;
			}
		}
	}

	/// <summary>
	/// Starts a drag from an occupied slot: the drag image shows the medal and the slot shows the
	/// empty-slot icon. The drag image is centred on the last mouse position in clip-rect
	/// coordinates. Both the drag fields and their Pre copies are set, so both the take-off path in
	/// OnPaint and RealWearMouseUp see the drag.
	/// </summary>
	public virtual void OnWearMouseLongDown(cGUIBase obj)
	{
		Debug.Log("wear mouse long down!!!");
		bool flag = main.g_PlayerProp.NUM_WearMedal[obj.m_iTag] != 0L;
		if (flag)
		{
			this.DragWearMedalPosition = obj.m_iTag;
			string iconName = null;
			string value = main.g_StringTable.GetString(main.g_PlayerProp.NUM_WearMedal[obj.m_iTag].ToString(), "medal_icon");
			this.DragWearMedal = RuntimeServices.UnboxInt32(main.g_PlayerProp.NUM_WearMedal[obj.m_iTag]);
			iconName = "Assets/Resources/Interface/Texture/" + value;
			this.m_DragPanel.SetIcon(iconName);
			iconName = "Assets/Resources/Interface/Texture/Icon019.tga";
			this.m_WearMedal[obj.m_iTag].SetIcon(iconName);
			Vector2 g_LastMousePos = cGUIDesktop.g_LastMousePos;
			this.m_DragPanel.m_Rect.x = g_LastMousePos.x - this.m_DragPanel.m_Rect.width / 2f - cGUIDesktop.ClipRect.x;
			this.m_DragPanel.m_Rect.y = g_LastMousePos.y - this.m_DragPanel.m_Rect.height / 2f - cGUIDesktop.ClipRect.y;
			this.m_DragPanel.Show();
			this.DragWearPreMedal = this.DragWearMedal;
			this.DragWearPreMedalPosition = this.DragWearMedalPosition;
		}
		else
		{
			this.DragWearMedalPosition = -1;
			this.DragWearMedal = 0;
			this.m_DragPanel.Hide();
		}
	}

	/// <summary>
	/// Only earned entries, below C_GetMedal, can be dragged; a long press on an unearned one ends
	/// any list drag and hides the drag image.
	/// </summary>
	public virtual void OnListMedalLongDown(cGUIBase obj)
	{
		Debug.Log("OnListMedalLongDown");
		bool flag = obj.m_iTag < main.g_PlayerProp.C_GetMedal;
		if (flag)
		{
			string iconName = null;
			string value = main.g_StringTable.GetString(main.g_PlayerProp.NUM_GetMedal[obj.m_iTag].ToString(), "medal_icon");
			this.DragListMedal = RuntimeServices.UnboxInt32(main.g_PlayerProp.NUM_GetMedal[obj.m_iTag]);
			iconName = "Assets/Resources/Interface/Texture/" + value;
			this.m_DragPanel.SetIcon(iconName);
			Vector2 g_LastMousePos = cGUIDesktop.g_LastMousePos;
			this.m_DragPanel.m_Rect.x = g_LastMousePos.x - this.m_DragPanel.m_Rect.width / 2f - cGUIDesktop.ClipRect.x;
			this.m_DragPanel.m_Rect.y = g_LastMousePos.y - this.m_DragPanel.m_Rect.height / 2f - cGUIDesktop.ClipRect.y;
			this.m_DragPanel.Show();
		}
		else
		{
			this.DragListMedal = 0;
			this.m_DragPanel.Hide();
		}
	}

	/// <summary>
	/// Fills icons and names for the list built by InitialListMedal, which must have run with the
	/// same counts or the index lookups fail.
	/// </summary>
	public virtual void ShowListMedal()
	{
		for (int i = main.g_PlayerProp.C_GetMedal - 1; i >= 0; i--)
		{
			string text = main.g_StringTable.GetString(main.g_PlayerProp.NUM_GetMedal[i].ToString(), "medal_icon");
			string iconName = "Assets/Resources/Interface/Texture/" + text;
			(this.m_ListIcon[i] as cGUIPanel).SetIcon(iconName);
			((cGUILabel)this.m_ListName[i]).SetCaption(main.g_StringTable.GetString(main.g_PlayerProp.NUM_GetMedal[i].ToString(), "medal_name"));
		}
		// List indexes below earnedCount are earned medals;
		// indexes from it upward are unearned medals at offset index - earnedCount. OnListMedalClick
		// relies on this split.
		this.earnedCount = main.g_PlayerProp.C_GetMedal;
		for (int j = main.g_PlayerProp.C_NotGetMedal - 1; j >= 0; j--)
		{
			string text2 = main.g_StringTable.GetString(main.g_PlayerProp.NUM_NotGetMedal[j].ToString(), "medal_icon");
			// Unearned medals use the same +300 icon number as the unearned view in showInfo.
			string iconName = "Assets/Resources/Interface/Texture/" + (int.Parse(text2) + 300);
			(this.m_ListIcon[j + this.earnedCount] as cGUIPanel).SetIcon(iconName);
			((cGUILabel)this.m_ListName[j + this.earnedCount]).SetCaption(main.g_StringTable.GetString(main.g_PlayerProp.NUM_NotGetMedal[j].ToString(), "medal_name"));
		}
	}

	/// <summary>
	/// Hides all five selection frames; OnWearClick shows one again when a slot is clicked.
	/// </summary>
	public virtual void InitialWearMedal()
	{
		for (int i = 0; i < 5; i++)
		{
			this.m_WearBox[i].Hide();
		}
	}

	/// <summary>
	/// Redraws all five slots from NUM_WearMedal, where 0 means an empty slot.
	/// </summary>
	public virtual void ShowWearMedal()
	{
		for (int i = 0; i < 5; i++)
		{
			bool flag = main.g_PlayerProp.NUM_WearMedal[i] != 0L;
			if (flag)
			{
				string text = main.g_StringTable.GetString(main.g_PlayerProp.NUM_WearMedal[i].ToString(), "medal_icon");
				string text2 = "Assets/Resources/Interface/Texture/" + text;
				this.m_WearMedal[i].SetIcon(text2);
			}
			else
			{
				string text2 = "Assets/Resources/Interface/Texture/Icon019.tga";
				this.m_WearMedal[i].SetIcon(text2);
			}
		}
	}

	/// <summary>
	/// Clears the summary once and then adds the medal_content text of each worn medal in slot
	/// order.
	/// </summary>
	public virtual void ShowSumMedal()
	{
		this.m_SumLayout.ClearAll();
		for (int i = 0; i < 5; i++)
		{
			bool flag = main.g_PlayerProp.NUM_WearMedal[i] != 0L;
			if (flag)
			{
				this.m_SumLayout.ParseMsg(main.g_StringTable.GetString(main.g_PlayerProp.NUM_WearMedal[i].ToString(), "medal_content"));
			}
		}
	}

	/// <summary>
	/// Shows or hides the check mark of the first earned list entry whose id equals wear_ID;
	/// unearned entries are never searched.
	/// </summary>
	public virtual void showHook(int wear_ID, bool status)
	{
		for (int i = 0; i < main.g_PlayerProp.C_GetMedal; i++)
		{
			bool flag = RuntimeServices.EqualityOperator(wear_ID, main.g_PlayerProp.NUM_GetMedal[i]);
			if (flag)
			{
				bool flag2 = status;
				if (flag2)
				{
					((cGUIPanel)this.m_ListHook[i]).Show();
				}
				else
				{
					((cGUIPanel)this.m_ListHook[i]).Hide();
				}
				break;
			}
		}
	}

	/// <summary>
	/// Resets the buttons, the selection and the info pane, then requests the medal data with
	/// "medal 3". It rebuilds the list, marks worn medals and redraws the slots and summary from
	/// whatever g_PlayerProp holds at this moment.
	/// </summary>
	public virtual void SubOnShow()
	{
		this.m_Btn[0].m_bEnabled = false;
		this.m_Btn[1].m_bEnabled = false;
		this.last_getchoose = -1;
		this.last_wearchoose = -1;
		this.cleanInfo();
		TcpSocket.MudServerMgr.SInput.SendData("medal 3");
		this.InitialListMedal();
		this.ShowListMedal();
		for (int i = 0; i < main.g_PlayerProp.C_WearMedal; i++)
		{
			bool flag = main.g_PlayerProp.NUM_WearMedal[i] != 0L;
			if (flag)
			{
				this.showHook(RuntimeServices.UnboxInt32(main.g_PlayerProp.NUM_WearMedal[i]), true);
			}
		}
		this.InitialWearMedal();
		this.ShowWearMedal();
		this.ShowSumMedal();
	}

	/// <summary>
	/// The new-rank tab is added only from player level 22; the medal tab is then made current.
	/// </summary>
	public override void OnShow(cFormCommon pFormCommon)
	{
		this.SubOnShow();
		pFormCommon.AddTab(eFormCommonTab.eTabAchievement);
		pFormCommon.AddTab(eFormCommonTab.eTabHeroIllustration);
		pFormCommon.AddTab(eFormCommonTab.eTabMedal);
		bool flag = main.g_PlayerProp.iLevel >= 22;
		if (flag)
		{
			pFormCommon.AddTab(eFormCommonTab.eTabNewRank);
		}
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabMedal);
		Debug.Log("hello   medal come here~");
	}

	/// <summary>
	/// Applies a take-off: empties the slot and its list mark, disarms the take-off button and
	/// clears the info pane.
	/// </summary>
	public virtual void f_RemoveMedal(int Medal_ID, int Medal_Position)
	{
		main.g_PlayerProp.NUM_WearMedal[Medal_Position] = 0L;
		this.m_Btn[1].m_bEnabled = false;
		this.showHook(Medal_ID, false);
		this.Click_PutOff = 0;
		this.ShowWearMedal();
		this.ShowSumMedal();
		this.cleanInfo();
	}

	/// <summary>
	/// Applies a wear: stores the id in the slot, marks it in the list, arms the take-off button
	/// for it and shows its earned info.
	/// </summary>
	public virtual void f_WearMedal(int Medal_ID, int Medal_Position)
	{
		main.g_PlayerProp.NUM_WearMedal[Medal_Position] = Medal_ID;
		this.Click_PutOff = Medal_ID;
		this.m_Btn[1].m_bEnabled = true;
		this.showHook(Medal_ID, true);
		this.ShowWearMedal();
		this.ShowSumMedal();
		this.showInfo(Medal_ID, 0, 1);
	}

	/// <summary>
	/// Sets the progress value for every unearned entry with this id; the list and info pane are
	/// not redrawn here.
	/// </summary>
	public virtual void f_UpdateMedal(int Medal_ID, int Medal_Value)
	{
		for (int i = 0; i < main.g_PlayerProp.C_NotGetMedal; i++)
		{
			bool flag = RuntimeServices.EqualityOperator(Medal_ID, main.g_PlayerProp.NUM_NotGetMedal[i]);
			if (flag)
			{
				main.g_PlayerProp.VALUE_NotGetMedal[i] = Medal_Value;
			}
		}
	}

	/// <summary>
	/// Swaps two slots, then makes the medal now in position_2 the selected take-off target and
	/// shows its info. Example: slots (A, B) with positions 0 and 1 become (B, A), and A is
	/// selected.
	/// </summary>
	public virtual void f_SwapMedal(int position_1, int position_2)
	{
		long num = main.g_PlayerProp.NUM_WearMedal[position_1];
		main.g_PlayerProp.NUM_WearMedal[position_1] = main.g_PlayerProp.NUM_WearMedal[position_2];
		main.g_PlayerProp.NUM_WearMedal[position_2] = num;
		this.Click_PutOff = RuntimeServices.UnboxInt32(main.g_PlayerProp.NUM_WearMedal[position_2]);
		this.m_Btn[1].m_bEnabled = true;
		this.ShowWearMedal();
		this.ShowSumMedal();
		this.showInfo(RuntimeServices.UnboxInt32(main.g_PlayerProp.NUM_WearMedal[position_2]), 0, 1);
	}

	/// <summary>
	/// Updates the exp of the first record for this medal; the loop only leaves i equal to Count
	/// when no record matched, and then a new record is appended.
	/// </summary>
	public virtual void f_ExpUpdateMedal(int Medal_ID, int UpdateExp)
	{
		int i = 0;
		while (i < main.g_PlayerProp.EXP_Medal.Count)
		{
			bool flag = Medal_ID == (main.g_PlayerProp.EXP_Medal[i] as medalexp).medal;
			if (flag)
			{
				Debug.Log("update  exp " + i + "th medal");
				(main.g_PlayerProp.EXP_Medal[i] as medalexp).exp = UpdateExp;
				break;
			}
			i++;
		}
		bool flag2 = i == main.g_PlayerProp.EXP_Medal.Count;
		if (flag2)
		{
			medalexp medalexp = new medalexp();
			medalexp.medal = Medal_ID;
			medalexp.exp = UpdateExp;
			main.g_PlayerProp.EXP_Medal.Add(medalexp);
		}
	}

	/// <summary>
	/// Removes the first earned entry with this id, lowering the earned count in step, and its
	/// first exp record. It then rebuilds the list and check marks; if no entry matches, only a log
	/// line is written and nothing changes.
	/// </summary>
	public virtual void f_DeleteMedal(int Medal_ID)
	{
		bool removed = false;
		for (int i = 0; i < main.g_PlayerProp.NUM_GetMedal.Count; i++)
		{
			bool flag = RuntimeServices.EqualityOperator(Medal_ID, main.g_PlayerProp.NUM_GetMedal[i]);
			if (flag)
			{
				Debug.Log("remove " + i + "th medal");
				main.g_PlayerProp.C_GetMedal--;
				main.g_PlayerProp.NUM_GetMedal.RemoveAt(i);
				removed = true;
				break;
			}
		}
		bool flag2 = !removed;
		if (flag2)
		{
			Debug.Log("delete medal error");
		}
		else
		{
			for (int j = 0; j < main.g_PlayerProp.EXP_Medal.Count; j++)
			{
				bool flag3 = Medal_ID == (main.g_PlayerProp.EXP_Medal[j] as medalexp).medal;
				if (flag3)
				{
					Debug.Log("remove  exp " + j + "th medal");
					main.g_PlayerProp.EXP_Medal.RemoveAt(j);
					break;
				}
			}
			this.InitialListMedal();
			this.ShowListMedal();
			for (int k = 0; k < main.g_PlayerProp.C_WearMedal; k++)
			{
				bool flag4 = main.g_PlayerProp.NUM_WearMedal[k] != 0L;
				if (flag4)
				{
					this.showHook(RuntimeServices.UnboxInt32(main.g_PlayerProp.NUM_WearMedal[k]), true);
				}
			}
		}
	}

	/// <summary>
	/// Runs each visible paint to drive drags. When a drag is active and no touches remain, the
	/// drag is ended. While touches remain, the drag image follows the pointer, offset by the base
	/// panel, the form's tab and the clip rect so that it lines up in this tab's coordinates.
	/// </summary>
	public override void OnPaint(bool bVisible)
	{
		bool flag = !bVisible;
		if (!flag)
		{
			bool flag2 = this.DragListMedal != 0 || this.DragWearMedal != 0;
			if (flag2)
			{
				bool flag3 = Input.touchCount == 0;
				if (flag3)
				{
					bool flag4 = this.DragListMedal != 0;
					if (flag4)
					{
						Debug.Log("mouse up for draglistmedal");
						this.m_DragPanel.Hide();
						// A finished list drag is not sent here. It is parked in DragPreListMedal
						// so that RealWearMouseUp, which runs later in this same paint, can send
						// it as a wear request for the slot the finger was released on. If the
						// release was not over a slot, the value stays parked until the next press
						// on a wear slot clears it.
						this.DragPreListMedal = this.DragListMedal;
						this.DragListMedal = 0;
					}
					else
					{
						bool flag5 = this.DragWearMedal != 0;
						if (flag5)
						{
							Debug.Log("mouse up for dragwearmedal");
							// Ending a slot drag sends a take-off for the slot it started from;
							// any deferred release handled below in the same paint can then send a
							// wear for the slot it was dropped on.
							TcpSocket.MudServerMgr.SInput.SendData("medal 2 " + main.g_PlayerProp.NUM_WearMedal[this.DragWearMedalPosition] + " " + (this.DragWearMedalPosition + 1));
							this.m_DragPanel.Hide();
							this.DragWearMedal = 0;
							this.DragWearMedalPosition = -1;
						}
					}
				}
				else
				{
					Vector2 g_LastMousePos = cGUIDesktop.g_LastMousePos;
					cFormCommon formCommon = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
					this.m_DragPanel.m_Rect.x = g_LastMousePos.x - this.m_DragPanel.m_Rect.width / 2f - this.m_base.m_Rect.x - formCommon.m_Tab.m_Rect.x - cGUIDesktop.ClipRect.x;
					this.m_DragPanel.m_Rect.y = g_LastMousePos.y - this.m_DragPanel.m_Rect.height / 2f - this.m_base.m_Rect.y - formCommon.m_Tab.m_Rect.y - cGUIDesktop.ClipRect.y;
				}
			}
			// The deferred slot release is handled after the drag branch, so a list drag parked
			// just above is sent in this same paint.
			bool flag6 = Input.touchCount == 0 && this.ProtectMobileMouseUp != -1;
			if (flag6)
			{
				this.RealWearMouseUp(this.ProtectMobileMouseUp);
				this.ProtectMobileMouseUp = -1;
			}
		}
	}
}
