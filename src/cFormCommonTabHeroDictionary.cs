/*
 * Builds a hero-dictionary tab inside a common form: a column of category buttons and a
 * four-column grid of hero icons taken from string-table rows whose "hero_get_type" equals the
 * chosen category. OnNewComponent first stores the template widgets by ID. OnReady then copies the
 * category template once per category and prepares a star template. OnShow and OnListClick both
 * call ShowIconSet for the selected category. That method marks owned heroes, adds rank stars and
 * shows an owned/total count. Clicking an icon builds a temporary hero and opens it in the hero
 * info form.
 */
using System;
using System.Collections.Generic;
using UnityEngine; 

 
	[System.Serializable]
	public class cFormCommonTabHeroDictionary : cFormCommonTab
	{
		[System.Serializable]
		public enum Catelog
	{
		None = 0,
		VIP,
		FIRE,
		ROCK,
		GREEDY,
		BATTLE,
		MYTH,
		ILLUSTRATION,
		UNSEAL,
		OTHER,
		Count
	}
		public cGUIScrollPanel m_CatelogScrollBar;
		public cGUIScrollPanel m_IconSetScrollBar;
		public cGUILayout m_InfoLabel;
		public cGUIPanel m_Base;
		public cGUIPanel t_CatelogPanel;
		public cGUILabel t_CatelogLabel;
		public cGUIPanel t_IconIcon;
		public cGUIPanel t_IconHook;
		public cGUIPanel t_IconBase;
		public cGUILabel t_IconLabel;
		public cGUIPanel m_Star;
		public int Catelog_Yoffset = 5;
		public int Icon_Yoffset = 10;
		public int Icon_Xoffset = 10;
		/// <summary>
		/// Selected category, counted from 1, so m_CatelogPanel[m_Selcatelog - 1] is its button.
		/// The default of 1 selects VIP.
		/// </summary>
		public int m_Selcatelog = 1;

		/// <summary>
		/// Category buttons in creation order: position i holds the button whose tag is i + 1.
		/// </summary>
		public UnityScript.Lang.Array m_CatelogPanel = new UnityScript.Lang.Array();
		
		public float scale = 1;
		
		/// <summary>
		/// Matches each created widget to a field by its m_ID. Widgets with an unlisted ID, and
		/// "AccountLabel", are not stored. The t_ fields are templates that later get copied.
		/// </summary>
		public override void OnNewComponent(cGUIBase obj)
		{
			String id = obj.m_ID;
			if (id == "CatelogScrollBar")
				m_CatelogScrollBar = obj as cGUIScrollPanel;
			else if (id == "IconSetScrollBar")
				m_IconSetScrollBar = obj as cGUIScrollPanel;
			else if (id == "InfoLabel")
				m_InfoLabel = obj as cGUILayout;
			else if (id == "AccountLabel")
				return;
			else if (id == "t_CatelogPanel")
				t_CatelogPanel = obj as cGUIPanel;
			else if (id == "t_CatelogLabel")
				t_CatelogLabel = obj as cGUILabel;
			else if (id == "t_IconIcon")
				t_IconIcon = obj as cGUIPanel;
			else if (id == "t_IconHook")
				t_IconHook = obj as cGUIPanel;
			else if (id == "t_IconBase")
				t_IconBase = obj as cGUIPanel;
			else if (id == "t_IconLabel")
				t_IconLabel = obj as cGUILabel;
			else if (id == "Base")
				m_Base = obj as cGUIPanel;
		}
		
		public override void OnReady()
		{
			// The scale rate is applied only to the vertical spacing of the category buttons.
			scale = ((cGUIDesktop)main.g_DesktopGame).GetScaleRate();
			m_CatelogScrollBar.m_ChildList.Clear();
			m_CatelogPanel.Clear();
			
			//Catalog
			for (int i = 0; i < (int)cFormCommonTabHeroDictionary.Catelog.Count - 1; ++i)
			{
				cGUIPanel p = new cGUIPanel();
				p.m_GUIStyle = new GUIStyle();
				t_CatelogPanel.CopyTo(p);
				p.SetVisible(true);
				// Example with offset 5, scale 1 and button height 40: i = 0 gives 5, and i = 1
				// gives 5 + (40 + 2.5) = 47.5, which is truncated to 47.
				int y = (int)(Catelog_Yoffset * scale + i * (p.m_Rect.height + Catelog_Yoffset * scale/2));
				p.m_Rect.y = y;
				m_CatelogScrollBar.m_ChildList.Add(p);
				m_CatelogPanel.Add(p);
				// The tag i + 1 equals the matching enum value, which OnListClick casts back to a
				// category.
				p.m_iTag = (i + 1);
				p.m_OnMouseClick = OnListClick;
				int size = p.m_ChildList.Count;
				for (int j = 0; j < size; ++j)
				{
					String id = (p.m_ChildList[j] as cGUIBase).m_ID;
					switch (id)
					{
						case ("t_CatelogLabel"):
							(p.m_ChildList[j] as cGUILabel).SetCaption(main.g_StringTable.GetMessage("HeroDictionary_000"+(i+1)));
							(p.m_ChildList[j] as cGUILabel).SetIgnoreMouse(true);
							break;
					}
				}
			}
			m_CatelogScrollBar.OnReady();
			m_Star = new cGUIPanel();
			m_Star.SetIgnoreMouse(true);
			m_Star.m_GUIStyle = new GUIStyle();
			// Each star is square with one fifth of the icon width, e.g. a width of 150 gives a
			// 30×30 star.
			m_Star.m_Rect = new Rect(0, 0, (t_IconIcon.m_Rect.width *30/150), (t_IconIcon.m_Rect.width *30/150));
			m_Star.SetIcon("Assets/Resources/Interface/Texture/In_icon057");
		}
		
		public override void  OnShow(cFormCommon pFormCommon)
		{
			// Puts the highlight texture back on the selected button, since OnReady gave new
			// copies of the template.
			if (m_Selcatelog-1 >= 0)
			(m_CatelogPanel[m_Selcatelog-1] as cGUIPanel).SetIcon("Assets/Resources/Interface/Texture/Btn002.tga");
			ShowIconSet((cFormCommonTabHeroDictionary.Catelog)m_Selcatelog);

			pFormCommon.AddTab(eFormCommonTab.eTabHero);
			pFormCommon.AddTab(eFormCommonTab.eTabHeroTrain);
			pFormCommon.AddTab(eFormCommonTab.eTabHeroArmy);
			pFormCommon.AddTab(eFormCommonTab.eTabNewFormation);
			pFormCommon.AddTab(eFormCommonTab.eTabHeroRecruit);
			pFormCommon.AddTab(eFormCommonTab.eTabHeroDictionary);
			pFormCommon.SetCurrentTab(eFormCommonTab.eTabHeroDictionary);
		}

        public virtual void OnListClick(cGUIBase obj)
        {
			// A selection below 1 would index before the start of m_CatelogPanel.
			if (m_Selcatelog-1 < 0)
			{
				UnityEngine.Debug.Log("Listclick array low then zero");
				return ;
			}
			(m_CatelogPanel[m_Selcatelog-1] as cGUIPanel).SetIcon("Assets/Resources/Interface/Texture/Btn001.tga");
			m_Selcatelog = obj.m_iTag;
			(m_CatelogPanel[m_Selcatelog-1] as cGUIPanel).SetIcon("Assets/Resources/Interface/Texture/Btn002.tga");
			ShowIconSet((cFormCommonTabHeroDictionary.Catelog)obj.m_iTag);
        }
		
		public virtual void ShowIconSet(cFormCommonTabHeroDictionary.Catelog index)
		{
			System.String msgName = null;
			int index2 = 0;
			int type;
			int HeroID = -1;
			Boolean hasHero = false;
			int totalnum = 0;
			int childnum = 0;
			cGUIPanel m_Icon = null;
			Rect rect = new Rect();
			m_IconSetScrollBar.m_ChildList.Clear();
			// Scans candidate IDs from 10101000 to 10106099, e.g. i = 2 and j = 5 give 10102005.
			for (int i = 1; i < 7; ++i)
			{
				for (int j = 0; j < 100; ++j)
				{
					index2 = 10100000 + i * 1000 + j;
					HeroID = main.g_StringTable.GetInt(index2.ToString(), "hero_get_type");
					// A result of -1 is treated as no row for this ID.
					if (-1 == HeroID)
					{
						continue ;
					}
					if (HeroID != (int)index)
					{
						continue ;
					}
					totalnum++;
					
					hasHero = false;
					
					msgName = main.g_StringTable.GetString(index2.ToString(), "hero_name");
					type = main.g_StringTable.GetInt(index2.ToString(), "hero_sort");
					m_Icon = new cGUIPanel();
					m_Icon.m_GUIStyle = new GUIStyle();
					t_IconBase.CopyTo(m_Icon);
					m_Icon.SetVisible(true);
					m_Icon.m_iTag = index2;
					
					int tmpsort;
					// Inserts before the first existing icon with a larger "hero_sort", so the
					// grid stays sorted and equal values keep scan order. After a splice the list
					// has grown, so the check below does not append the icon again.
					for (tmpsort = 0; tmpsort < m_IconSetScrollBar.m_ChildList.Count; ++tmpsort)
					{
						if (main.g_StringTable.GetInt((m_IconSetScrollBar.m_ChildList[tmpsort] as cGUIPanel).m_iTag.ToString(), "hero_sort") > type)
						{
							m_IconSetScrollBar.m_ChildList.splice(tmpsort, 0, m_Icon);
							break ;
						}
					}
					if (tmpsort == m_IconSetScrollBar.m_ChildList.Count)
						m_IconSetScrollBar.m_ChildList.Add(m_Icon);
					m_Icon.SetIgnoreMouse(true);
					int size =  m_Icon.m_ChildList.Count;
					// A hero counts as owned if its ID is in either m_Hero or m_IdleHero.
					for (tmpsort = 0; tmpsort < main.g_PlayerProp.m_Hero.Count; ++tmpsort)
						if (main.g_PlayerProp.m_Hero[tmpsort].m_iID == index2)
						{
							hasHero = true;
							break;
						}
						
					for (tmpsort = 0; tmpsort < main.g_PlayerProp.m_IdleHero.Count; ++tmpsort)
					{
						if (hasHero)
							break;
						if (main.g_PlayerProp.m_IdleHero[tmpsort].m_iID == index2)
						{
							hasHero = true;
							break;
						}
					}	
					
					if (hasHero)
						childnum ++;
					// Rewritten for every matching hero, so the last write shows the full
					// owned/total count. If no hero matches, the label keeps its previous text.
					System.String iconlabel = main.g_StringTable.GetMessage("HeroDictionary_0200") + childnum + "/" + totalnum;
					this.m_InfoLabel.ClearAll();
					// The heading key is built from m_Selcatelog, not from the index argument.
					m_InfoLabel.ParseMsg(main.g_StringTable.GetMessage("HeroDictionary_010" + m_Selcatelog) + iconlabel);
	
				   // Stops at size, the child count taken before any stars are added.
				   for (tmpsort = 0; tmpsort < size; ++tmpsort)
				   {
				   		String id = (m_Icon.m_ChildList[tmpsort] as cGUIBase).m_ID;
				   		switch (id)
				   		{
				   		case ("t_IconIcon"):
							(m_Icon.m_ChildList[tmpsort] as cGUIPanel).SetIcon("Assets/Resources/Interface/Texture/" + main.g_StringTable.GetString(index2.ToString(),"icon"));
							(m_Icon.m_ChildList[tmpsort] as cGUIPanel).m_iTag = index2;
							(m_Icon.m_ChildList[tmpsort] as cGUIPanel).m_OnMouseClick = OnIconClick;
							cGUIPanel pnl = (m_Icon.m_ChildList[tmpsort] as cGUIPanel);
							rect = pnl.m_Rect;
				   			break;
				   		case ("t_IconLabel"):
							(m_Icon.m_ChildList[tmpsort] as cGUILabel).SetCaption(msgName);
				   			(m_Icon.m_ChildList[tmpsort] as cGUILabel).SetIgnoreMouse(true);
				   			break;
				   		case ("t_IconHook"):
				   			if (hasHero)
								(m_Icon.m_ChildList[tmpsort] as cGUIPanel).Show();
							else
								(m_Icon.m_ChildList[tmpsort] as cGUIPanel).Hide();
							(m_Icon.m_ChildList[tmpsort] as cGUIPanel).SetIgnoreMouse(true);
				   			break;
				   		// The mask shows only for heroes the player does not own, the opposite of
				   		// the hook.
				   		case ("t_IconMask"):
				   			if (!hasHero)
								(m_Icon.m_ChildList[tmpsort] as cGUIPanel).Show();
							else
								(m_Icon.m_ChildList[tmpsort] as cGUIPanel).Hide();
							(m_Icon.m_ChildList[tmpsort] as cGUIPanel).SetIgnoreMouse(true);
				   			break;
				   		}
				   }
					int rank = main.g_StringTable.GetInt(index2.ToString(), "hero_rank");
					// Centres the row of stars, e.g. icon width 150, rank 3 and star 30 give (150
					// - 90) / 2 = 30, so the stars sit at x = 30, 60 and 90.
					int startX = (int)((m_Icon.m_Rect.width - rank * m_Star.m_Rect.width)/ 2);
					// rect comes from this icon's t_IconIcon child, so the stars sit 5 pixels
					// above its bottom edge.
					int startY = (int)(rect.y + rect.height - m_Star.m_Rect.height - 5);
					for (int ls = 0; ls < rank; ++ls)
					{
						cGUIPanel star = new cGUIPanel();
						star.m_GUIStyle = new GUIStyle();
						m_Star.CopyTo(star);
						star.SetVisible(true);
						int X = (int)(startX + ls * m_Star.m_Rect.width);
						int Y = (int)(startY);
						star.m_Rect.x = X;
						star.m_Rect.y = Y;
						m_Icon.m_ChildList.Add(star);
					}

	
				}
			}
			
			for (int i = 0; i < m_IconSetScrollBar.m_ChildList.Count; ++i)
			{
				// Lays the icons out four per row using the size of the last icon built, since all
				// of them copy t_IconBase. E.g. i = 5 is row 1, column 1: y = 10 + (h + 10) and x
				// = 5 + (w + 10).
				int y = (int)(Icon_Yoffset + i / 4 * (m_Icon.m_Rect.height + Icon_Yoffset));
				int x = (int)(Icon_Xoffset/2 + i % 4 * (m_Icon.m_Rect.width + Icon_Xoffset));
				(m_IconSetScrollBar.m_ChildList[i] as cGUIPanel).m_Rect.y = y;
				(m_IconSetScrollBar.m_ChildList[i] as cGUIPanel).m_Rect.x = x;
			}
			m_IconSetScrollBar.OnReady();
		}
		/// <summary>
		/// Opens the hero info form with a new hero that has only an ID and army types. Nothing
		/// happens if the form is not found.
		/// </summary>
		public virtual void OnIconClick(cGUIBase obj)
		{
			cFormHeroInfo form =((cFormHeroInfo) ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormHeroInfo)));
			if (form != null) 
			{
				cHero newHero = new cHero();
				newHero.m_iID =obj.m_iTag; 
					
				int classType = main.g_StringTable.GetInt(newHero.m_iID.ToString(), "hero_class");
				int index = 10300101;
				int armyIndex1 = main.g_StringTable.GetInt(classType.ToString(), "class_army1");
				int armyIndex2 = main.g_StringTable.GetInt(classType.ToString(), "class_army2");
				// The army type is 10300101 plus 1000 times the class army index, e.g. index 2
				// gives 10302101.
				newHero.m_iArmyType[0] = index + armyIndex1*1000;
			 	newHero.m_iArmyType[1] = index + armyIndex2*1000;
				
				newHero.UpdateAbility();
				form.SetHero(newHero, 1);
				form.ShowToFront();
			}
		}
	}
