/*
 * Lists alliance technologies as a vertical column of icon checkboxes cloned from a template. The
 * detail area shows the selected tech's icon, name, level, tip, progress and required level. The
 * list arrives from the server or from the local alliance system through UpdateTech, which
 * rebuilds the rows and then refreshes the details via UpdateSelTech. m_iSelectIndex indexes both
 * m_AllTech and the panel's children. m_szTechID holds the selected tech's ID as text, used for
 * string-table lookups and the set-default command. Research opens a separate form, capped by a
 * value computed from building levels and VIP level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class cFormCommonTabAllianceTech : cFormCommonTab
{
	/// <summary>
	/// Two info labels are used: index 0 shows the name and index 1 the level. An index of -1 means
	/// nothing has been selected yet, and UpdateTech turns it into 0.
	/// </summary>
	public cFormCommonTabAllianceTech ()
	{
		m_LblInfo = new cGUILabel[ 2 ];
		m_iSelectIndex = - 1;
	}

	
	public override void OnNewComponent ( cGUIBase obj )
	{
		switch ( obj.m_ID ) 
		{		
		case	 "ScrollPanel" : 	
		{
			m_SPanList = ( obj as cGUIScrollPanel );
			break;
		}
		
		case	 "btnsearch" : 	
		{
			m_btnResearch = ( obj as cGUIButton );
			m_btnResearch.m_OnMouseClick = this.OnResearch;
			break;
		}
		
		case	 "Icon" : 	
		{
			m_pIconPanel = ( obj as cGUIPanel );
			break;
		}
		
		case	 "layoutInfo" : 	
		{
			m_LayoutInfo = ( obj as cGUILayout );
			break;
		}
		
		case	 "bar" : 	
		{
			m_BarProgress = ( obj as cGUIProgressBar );
			break;
		}
		
		case	 "reqlv" : 	
		{
			m_LayoutRequest = ( obj as cGUILayout );
			break;
		}
		
		case	 "btndef" : 	
		{
			m_btnDefault = ( obj as cGUIButton );
			m_btnDefault.m_OnMouseClick = this.OnDefault;
			break;
		}
		
		case	 "base" : 	
		{
			m_BaseBtnIcon = ( obj as cGUICheckBoxIcon );
			break;
		}
		
		case	 "lblprogress" : 	
		{
			m_LblProgress = ( obj as cGUILabel );
			break;
		}
		
		case	 "infoLabel" : 	
		{
			// Labels are stored by their own tag, so each "infoLabel" must carry tag 0 or 1.
			m_LblInfo[ obj.m_iTag ] = ( obj as cGUILabel );
			break;
		}
		
		case	 "deficon" : 	
		{
			m_PanDefaultIcon = ( obj as cGUIPanel );
			break;
		}
		}
	}

	
	public override void OnReady()
	{
		this.OnLanguage();
	}

	
	public override void OnLanguage()
	{
		m_btnResearch.SetCaption( (string) (main.g_StringTable.GetMessage( "commontab_alliance_tech_0001" )) );
		m_btnResearch.SetTextColor( ((Color)cGUIDesktop.g_GUIColor[ "90701001" ]) );
		m_LayoutInfo.SetTextColor( ((Color)cGUIDesktop.g_GUIColor[ "90701001" ]) );
		m_LayoutRequest.SetTextColor( ((Color)cGUIDesktop.g_GUIColor[ "90701001" ]) );
		m_btnDefault.SetCaption( (string) (main.g_StringTable.GetMessage( "commontab_alliance_tech_0000" )) );
		m_btnDefault.SetTextColor( ((Color)cGUIDesktop.g_GUIColor[ "90701001" ]) );
		m_BaseBtnIcon.SetTextColor( ((Color)cGUIDesktop.g_GUIColor[ "90701001" ]) );
		m_LblInfo[ 0 ].SetTextColor( ((Color)cGUIDesktop.g_GUIColor[ "90701011" ]) );
		m_LblInfo[ 1 ].SetTextColor( ((Color)cGUIDesktop.g_GUIColor[ "90701007" ]) );
	}

	
	/// <summary>
	/// Returns silently when the index is out of range or CheckTechResearch fails. Otherwise a
	/// blocking message is chosen; the cap check runs second, so its message replaces the level-100
	/// one. If there is any message, it goes to cFormSysVIM; if not, the research form opens with
	/// the current research and the cap.
	/// </summary>
	public virtual void  OnResearch ( cGUIBase obj )
	{
		if ( m_iSelectIndex < 0 || m_AllTech == null || m_iSelectIndex >= m_AllTech.Count )
		{
			return;
		}
			
		else
		{
			if ( !main.g_PlayerProp.m_AllianceSystem.CheckTechResearch( ((cAllianceTech)m_AllTech[ m_iSelectIndex ])) )
			{
				return;
			}				
			else
			{
				string value = string.Empty;
				if ( ((cAllianceTech)m_AllTech[ m_iSelectIndex ]).m_iLV >= 100 )
				{
					value = (string) (main.g_StringTable.GetString( "12714016" , "string_content" ));
				}				
				// Sums iLevel over city objects of server type 1 to compute the cap,
				// sum*200*(1+VIP level). For example, levels 3 and 5 with VIP 2 give 8*200*3 =
				// 4800. With no such objects the cap is 0, so any research total hits it.
				cCityObjData[] dObjectDataByServerType = main.g_CityManager.GetDObjectDataByServerType( 1 );
				int iAllBarraclsLv = 0;
				if ( dObjectDataByServerType != null )
				{
					int num = 0;
					while ( num < ((Array)(dObjectDataByServerType)).Length )
					{
						iAllBarraclsLv += dObjectDataByServerType[ num ].iLevel;
						num++;
					}					
				}				
				int MaxSkillLv = iAllBarraclsLv * 200 * ( 1 + main.g_PlayerProp.iVIPLevel );
				if ( main.g_PlayerProp.m_AllianceSystem.m_iResearch >= MaxSkillLv )
				{
					value = (string) (main.g_StringTable.GetString( "12714020" , "string_content" ));
				}				
				if ( value.Length > 0 )
				{
					if ( (UnityEngine.Object)( main.g_DesktopGame ) )
					{
						cGUIForm form = ((cGUIForm)( ( (cGUIDesktop)( main.g_DesktopGame ) ).GetForm( typeof( cFormSysVIM) ) ));
						if ( form != null )
						{
							( form as cFormSysVIM ).Parse( value );
						}						
					}					
				}				
				else
				{
					if ( (UnityEngine.Object)( main.g_DesktopGame ) )
					{
						cGUIForm form2 = ((cGUIForm)( ( (cGUIDesktop)( main.g_DesktopGame ) ).GetForm( typeof( cFormAllianceTechResearch) ) ));
						if ( form2 != null )
						{
							( form2 as cFormAllianceTechResearch ).SetMax( m_szTechID , main.g_PlayerProp.m_AllianceSystem.m_iResearch , MaxSkillLv );
							form2.ShowToFront();
						}						
					}					
				}							
			}						
		}					
	}

	
	/// <summary>
	/// Only checks that the index is non-negative. It then sends "alliance 20" with m_szTechID,
	/// which UpdateSelTech sets.
	/// </summary>
	public virtual void  OnDefault ( cGUIBase obj )
	{
		if ( m_iSelectIndex < 0 )
		{
			return;
		}
			
		else
		{
			TcpSocket.MudServerMgr.SInput.SendData( "alliance 20 " + m_szTechID );
		}					
	}

	
	public virtual void  OnTechClick ( cGUIBase obj )
	{
		// The tag is the row index assigned in UpdateTech.
		m_iSelectIndex = obj.m_iTag;
		this.UpdateSelTech();
	}

	
	/// <summary>
	/// Only children that are cGUICheckBoxIcon are changed; any other child is skipped.
	/// </summary>
	public virtual void  SetAllEnable ( bool bEnable )
	{
		int num = m_SPanList.m_ChildList.Count;
		for ( int i = 0; i < num; i++ )
		{
			cGUICheckBoxIcon box = m_SPanList.m_ChildList[ i ] as cGUICheckBoxIcon;
			if ( box != null )
			{
				box.m_bEnabled = bEnable;
			}			
		}		
	}

	
	/// <summary>
	/// Clears the previous highlight, then fills the detail area if the index is within the row
	/// count. Otherwise it hides or clears every detail widget.
	/// </summary>
	public virtual void  UpdateSelTech ()
	{
		object obj = null;
		if ( !RuntimeServices.EqualityOperator ( m_pSelectBtn, obj ) )
		{
			m_pSelectBtn.m_bDown = false;
			m_pSelectBtn.m_GUIStyle.normal.background = m_BaseBtnIcon.m_GUIStyle.normal.background;
			m_pSelectBtn = null;
		}		
		// This local copy shadows the field. The bound is the child count, which matches m_AllTech
		// because UpdateTech adds one row per tech.
		int m_iSelectIndex = this.m_iSelectIndex;
		int num = m_SPanList.m_ChildList.Count;
		if ( m_iSelectIndex >= 0 && System.Convert.ToInt32(m_iSelectIndex) < num )
		{
			m_szTechID = m_AllTech[ m_iSelectIndex ].m_iID.ToString();
			m_pSelectBtn = m_SPanList.m_ChildList[ m_iSelectIndex ] as cGUICheckBoxIcon;
			m_pSelectBtn.m_GUIStyle.normal.background = m_BaseBtnIcon.m_GUIStyle.hover.background;
			m_pIconPanel.m_GUIStyle.normal.background = (Texture2D) (m_pSelectBtn.m_Icon.m_GUIStyle.normal.background);
			m_LblInfo[ 0 ].SetCaption( (string) (main.g_StringTable.GetString( m_szTechID , "tech_name" )) );
			m_LblInfo[ 1 ].SetCaption( main.g_StringTable.GetMessage( "technology_0003" ) + m_AllTech[ m_iSelectIndex ].m_iLV.ToString() );
			m_LblInfo[ 0 ].SetVisible( true );
			m_LblInfo[ 1 ].SetVisible( true );
			m_LayoutInfo.ClearAll();
			m_LayoutInfo.ParseMsg( (string) (main.g_StringTable.GetString( m_szTechID , "tech_tip" )) );
			// Progress ratio for the bar. For example, 30 of 120 gives 0.25 and the label
			// "30/120".
			float num2 = System.Convert.ToSingle(m_AllTech[ m_iSelectIndex ].m_iProgress);
			num2 /= System.Convert.ToSingle(m_AllTech[ m_iSelectIndex ].m_iProgressNeed);
			m_LblProgress.SetVisible( true );
			m_LblProgress.SetCaption( m_AllTech[ m_iSelectIndex ].m_iProgress.ToString() + "/" + m_AllTech[ m_iSelectIndex ].m_iProgressNeed.ToString() );
			m_BarProgress.SetVisible( true );
			m_BarProgress.SetPercent( System.Convert.ToSingle(num2) );
			m_LayoutRequest.ClearAll();
			string value = (string) (main.g_StringTable.GetMessage( "commontab_alliance_tech_0003" ));
			string value2 = (string) (main.g_StringTable.GetMessage( "commontab_alliance_tech_0002" ));
			// The message is a format string whose {0} gets the required level. It is then
			// prefixed with color markup and the title text.
			string value3 = string.Format( value, m_AllTech[ m_iSelectIndex ].m_iRequireLevel.ToString() );
			string value4 = string.Format( "<color:90701004>{0}:    {1}" , value2 , value3 );
			m_LayoutRequest.ParseMsg( value4 );
			// The default button appears only for viewers at or above s_iRankDupety, and only when
			// the selected tech is not already the default.
			if ( main.g_PlayerProp.m_iAlliacneClass >= ((int)( cAllianceSystem.s_iRankDupety )) )
			{
				if ( m_AllTech[ m_iSelectIndex ].m_iID != main.g_PlayerProp.m_AllianceSystem.m_iDefaultTech )
				{
					m_btnDefault.SetVisible( true );
				}
				else
				{
					m_btnDefault.SetVisible( false );
				}													
			}
			else
			{
				m_btnDefault.SetVisible( false );
			}						
			// Greys out and disables research when CheckTechResearch fails. OnResearch repeats the
			// same check on click.
			if ( !main.g_PlayerProp.m_AllianceSystem.CheckTechResearch( ((cAllianceTech)m_AllTech[ m_iSelectIndex ]) ) )
			{
				m_btnResearch.SetTextColor( ((Color)cGUIDesktop.g_GUIColor[ "90701003" ]) );
				m_btnResearch.m_bEnabled = false;
			}
			else
			{
				m_btnResearch.SetTextColor( ((Color)cGUIDesktop.g_GUIColor[ "90701001" ]) );
				m_btnResearch.m_bEnabled = true;
			}									
		}
		else
		{
			m_btnDefault.SetVisible( false );
			m_BarProgress.SetVisible( false );
			m_LblProgress.SetVisible( false );
			m_pIconPanel.m_GUIStyle.normal.background = (Texture2D)null;
			m_LayoutInfo.ClearAll();
			m_LayoutRequest.ClearAll();
			m_LblInfo[ 0 ].SetVisible( false );
			m_LblInfo[ 1 ].SetVisible( false );
		}				
	}

	
	public virtual void  ServerUpdateTech ( object AllTech )
	{
		this.UpdateTech( (List<cAllianceTech>) (AllTech) );
	}

	
	public virtual void  ClientUpdateTech ()
	{
		this.UpdateTech( main.g_PlayerProp.m_AllianceSystem.GetTech() );
	}

	
	/// <summary>
	/// Any earlier selection index is kept across refreshes and falls back to 0 only from -1. A
	/// shorter list is handled by the bound check in UpdateSelTech.
	/// </summary>
	public virtual void  UpdateTech ( List<cAllianceTech> AllTech )
	{
		this.ReSet();
		m_AllTech = AllTech;
		object obj = null;
		if ( !RuntimeServices.EqualityOperator ( AllTech, obj ) && AllTech.Count > 0 )
		{
			int num = AllTech.Count;
			int num2 = 0;
			while ( num2 < num )
			{
				string value = (string) (AllTech[ num2 ].m_iID.ToString());
				cGUICheckBoxIcon obj2 = ((cGUICheckBoxIcon)( m_BaseBtnIcon.Clone() ));
				obj2.m_iTag = num2;
				// Stacks rows using the template's offset as both margin and gap. With y=5 and
				// height=40, row 2 sits at 95.
				obj2.m_Rect.y = ( m_BaseBtnIcon.m_Rect.y + m_BaseBtnIcon.m_Rect.height ) * num2 + m_BaseBtnIcon.m_Rect.y;
				obj2.SetCaption( (string) (main.g_StringTable.GetString( value , "tech_name" )) );
				string str = (string) (main.g_StringTable.GetString( value , "tech_icon" ));
				// The icon path is a fixed folder prefix plus the string table's "tech_icon"
				// entry.
				obj2.SetIconTexture( "Assets/Resources/Interface/Texture/" + str );
				obj2.m_OnMouseClick = this.OnTechClick;
				m_SPanList.m_ChildList.Add( obj2 );
				if ( AllTech[ num2 ].m_iID == main.g_PlayerProp.m_AllianceSystem.m_iDefaultTech )
				{
					m_PanDefaultIcon.SetVisible( true );
					// Positions the default marker beside the default tech's row, shifted by the
					// panel's own y.
					m_PanDefaultIcon.m_Rect.y = obj2.m_Rect.y + m_SPanList.m_Rect.y;
				}				
				num2++;
			}
		}				
		m_SPanList.OnReady();
		if ( m_iSelectIndex == - 1 )
		{
			m_iSelectIndex = 0;
		}		
		this.UpdateSelTech();
	}
		
	/// <summary>
	/// Clears the selected button but not m_iSelectIndex. It hides the default button and marker,
	/// and releases each row's font texture before removing the rows.
	/// </summary>
	public virtual void  ReSet ()
	{
		m_pSelectBtn = null;
		m_btnDefault.SetVisible( false );
		m_PanDefaultIcon.SetVisible( false );
		object obj = null;
		if ( !RuntimeServices.EqualityOperator ( m_SPanList.m_ChildList, obj ) )
		{
			int num = m_SPanList.m_ChildList.Count;
			for ( int i = 0; i < num; i++ )
			{
				(((cGUIBase)(m_SPanList.m_ChildList[ i ]))).ReleaseFontTexture();
			}			
			m_SPanList.m_ChildList.Clear();
		}		
	}

	
	public override void  OnShow ( cFormCommon pFormCommon )
	{
		// ClientUpdateTech already ends with UpdateSelTech, so the next call repeats the same
		// refresh.
		this.ClientUpdateTech();
		this.UpdateSelTech();
		pFormCommon.AddTab( eFormCommonTab.eTabAllianceAll );
		pFormCommon.AddTab( eFormCommonTab.eTabAllianceInfo );
		pFormCommon.AddTab( eFormCommonTab.eTabAllianceMember );
		pFormCommon.AddTab( eFormCommonTab.eTabAllianceTech );
		pFormCommon.AddTab( eFormCommonTab.eTabAllianceJoin );
		pFormCommon.SetCurrentTab( eFormCommonTab.eTabAllianceTech );
	}
	
	public cGUIScrollPanel m_SPanList;
	
	public cGUIButton m_btnResearch;
	
	public cGUILayout m_LayoutInfo;
	
	public cGUIPanel m_pIconPanel;
	
	public cGUIProgressBar m_BarProgress;
	
	public cGUILayout m_LayoutRequest;
	
	public cGUIButton m_btnDefault;
	
	public cGUICheckBoxIcon m_BaseBtnIcon;
	
	public cGUILabel m_LblProgress;
	
	public cGUILabel[] m_LblInfo;
	
	public cGUIPanel m_PanDefaultIcon;
	
	/// <summary>
	/// Null until the first UpdateTech. UpdateTech stores whatever list it receives, including
	/// null.
	/// </summary>
	public List<cAllianceTech> m_AllTech = null;
	
	public cGUICheckBoxIcon m_pSelectBtn = null;
	
	/// <summary>
	/// Index into both m_AllTech and the panel's rows, or -1 before the first list.
	/// </summary>
	public int m_iSelectIndex;
	
	public string m_szTechID = null;
}
