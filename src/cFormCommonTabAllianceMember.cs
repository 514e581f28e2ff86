/*
 * Lists alliance members as a grid of buttons and shows details and actions for the selected
 * member. OnNewComponent captures the designer widgets by ID, and OnReady applies their captions
 * and colors. The member list arrives either from the server (ServerUpdateList) or from the local
 * alliance system (ClientUpdateList). Both paths rebuild the rows by copying a hidden template
 * button. Clicking a row stores that member's name in m_SelMemID and refreshes the detail labels
 * through ClientUpdateMemberInfo. Row lookups rely on m_AllMem and the scroll panel's child list
 * sharing the same indices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class cFormCommonTabAllianceMember : cFormCommonTab
{
	/// <summary>
	/// Binds each component to its field by m_ID and ignores any ID not listed. Click handlers are
	/// attached here, so a button that never arrives under its ID never gets a handler.
	/// </summary>
	public override void OnNewComponent ( cGUIBase obj )
	{
		switch ( obj.m_ID ) 
		{		
		case	 "panlist" : 	
		{
			m_SPanList = ( obj as cGUIScrollPanel );
			break;
		}
		
		case	 "btnbase" : 	
		{
			m_BtnBase = ( obj as cGUIButton );
			// The template stays hidden. UpdateMemberList copies it for every row, and
			// UpdateMemberInfo uses its normal and hover backgrounds as the unselected and
			// selected row looks.
			m_BtnBase.SetVisible( false );
			break;
		}
		
		case	 "name" : 	
		{
			m_LblName = ( obj as cGUILabel );
			break;
		}
		
		case	 "arena" : 	
		{
			m_LblArena = ( obj as cGUILabel );
			break;
		}
		
		case	 "lv" : 	
		{
			m_LblLv = ( obj as cGUILabel );
			break;
		}
		
		case	 "location" : 	
		{
			m_LblLocation = ( obj as cGUILabel );
			break;
		}
		
		case	 "ct" : 	
		{
			m_LblContribute = ( obj as cGUILabel );
			break;
		}
		
		case	 "titlect" : 	
		{
			m_LblTitleContribute = ( obj as cGUILabel );
			break;
		}
		
		case	 "rank" : 	
		{
			m_LblRank = ( obj as cGUILabel );
			break;
		}
		
		case	 "titlerank" : 	
		{
			m_LblTitleRank = ( obj as cGUILabel );
			break;
		}
		
		case	 "post" : 	
		{
			m_LblPost = ( obj as cGUILabel );
			break;
		}
		
		case	 "titlepost" : 	
		{
			m_LblTitlePost = ( obj as cGUILabel );
			break;
		}
		
		case	 "offline" : 	
		{
			m_LblOffline = ( obj as cGUILabel );
			break;
		}
		
		case	 "btntran" : 	
		{
			m_BtnTranPost = ( obj as cGUIButton );
			m_BtnTranPost.m_OnMouseClick = this.OnBtnTran;
			break;
		}
		
		case	 "titlemem" : 	
		{
			m_LblTitleMem = ( obj as cGUILabel );
			break;
		}
		
		case	 "mem" : 	
		{
			m_LblMem = ( obj as cGUILabel );
			break;
		}
		
		case	 "btnmain0" : 	
		{
			m_BtnMain0 = ( obj as cGUIButton );
			m_BtnMain0.m_OnMouseClick = this.OnBtnMain0;
			break;
		}
		
		case	 "btnmain1" : 	
		{
			m_BtnMain1 = ( obj as cGUIButton );
			m_BtnMain1.m_OnMouseClick = this.OnBtnMain1;
			break;
		}
		}
	}

	
	public override void OnReady()
	{
		this.OnLanguage();
	}

	
	/// <summary>
	/// Dereferences every captured field, so all listed component IDs must have been delivered
	/// before OnReady runs. Captions come from the string table and colors from the desktop color
	/// table.
	/// </summary>
	public override void OnLanguage()
	{
		m_BtnBase.SetTextColor( ((Color)cGUIDesktop.g_GUIColor[ "90701001" ]) );
		m_LblName.SetTextColor( ((Color)cGUIDesktop.g_GUIColor[ "90701001" ]) );
		m_LblArena.SetTextColor( ((Color)cGUIDesktop.g_GUIColor[ "90701001" ]) );
		m_LblLv.SetTextColor( ((Color)cGUIDesktop.g_GUIColor[ "90701007" ]) );
		m_LblLocation.SetTextColor( ((Color)cGUIDesktop.g_GUIColor[ "90701001" ]) );
		m_LblContribute.SetTextColor( ((Color)cGUIDesktop.g_GUIColor[ "90701001" ]) );
		m_LblTitleContribute.SetCaption( (string) (main.g_StringTable.GetMessage( "commontab_alliance_member_0000" )) );
		m_LblTitleContribute.SetTextColor( ((Color)cGUIDesktop.g_GUIColor[ "90701004" ]) );
		m_LblRank.SetTextColor( ((Color)cGUIDesktop.g_GUIColor[ "90701001" ]) );
		m_LblTitleRank.SetCaption( (string) (main.g_StringTable.GetMessage( "commontab_alliance_member_0002" )) );
		m_LblTitleRank.SetTextColor( ((Color)cGUIDesktop.g_GUIColor[ "90701004" ]) );
		m_LblPost.SetTextColor( ((Color)cGUIDesktop.g_GUIColor[ "90701005" ]) );
		m_LblTitlePost.SetCaption( (string) (main.g_StringTable.GetMessage( "commontab_alliance_member_0003" )) );
		m_LblTitlePost.SetTextColor( ((Color)cGUIDesktop.g_GUIColor[ "90701004" ]) );
		m_LblOffline.SetTextColor( ((Color)cGUIDesktop.g_GUIColor[ "90701003" ]) );
		m_BtnTranPost.SetCaption( (string) (main.g_StringTable.GetMessage( "commontab_alliance_member_0005" )) );
		m_BtnTranPost.SetTextColor( ((Color)cGUIDesktop.g_GUIColor[ "90701001" ]) );
		m_LblTitleMem.SetCaption( (string) (main.g_StringTable.GetMessage( "commontab_alliance_member_0008" )) );
		m_LblTitleMem.SetTextColor( ((Color)cGUIDesktop.g_GUIColor[ "90701001" ]) );
		m_LblMem.SetTextColor( ((Color)cGUIDesktop.g_GUIColor[ "90701007" ]) );
		m_BtnMain0.SetCaption( (string) (main.g_StringTable.GetMessage( "commontab_alliance_member_0006" )) );
		m_BtnMain0.SetTextColor( ((Color)cGUIDesktop.g_GUIColor[ "90701001" ]) );
		// The second main button takes its caption from a key under the join tab's prefix.
		m_BtnMain1.SetCaption( (string) (main.g_StringTable.GetMessage( "commontab_alliance_join_0003" )) );
		m_BtnMain1.SetTextColor( ((Color)cGUIDesktop.g_GUIColor[ "90701001" ]) );
	}

	
	public virtual void  ServerUpdateMemberInfo ( cAllianceMember pMember )
	{
		this.UpdateMemberInfo( pMember );
	}

	
	/// <summary>
	/// Resolves the member whose name is held in m_SelMemID. If nothing matches, the result can be
	/// null, and UpdateMemberInfo then blanks the panel.
	/// </summary>
	public virtual void  ClientUpdateMemberInfo ()
	{
		this.UpdateMemberInfo( ((cAllianceMember)main.g_PlayerProp.m_AllianceSystem.GetMemberInfo( m_SelMemID )) );
	}

	
	/// <summary>
	/// First restores the previous row's normal background. It then either blanks the detail area
	/// (null member) or highlights the matching row and fills the labels.
	/// </summary>
	private void  UpdateMemberInfo ( cAllianceMember pMember )
	{
		object obj = null;
		// Resetting the old row before anything else keeps at most one row drawn with the hover
		// background.
		if ( !RuntimeServices.EqualityOperator ( m_SelButton, obj ) )
		{
			m_SelButton.m_GUIStyle.normal.background = m_BtnBase.m_GUIStyle.normal.background;
		}		
		if ( RuntimeServices.EqualityOperator ( pMember, obj ) )
		{
			m_LblName.SetCaption( string.Empty );
			m_LblLv.SetCaption( string.Empty );
			m_LblLocation.SetCaption( string.Empty );
			m_LblContribute.SetCaption( string.Empty );
			m_LblRank.SetCaption( string.Empty );
			m_LblPost.SetCaption( string.Empty );
			m_LblOffline.SetCaption( string.Empty );
			m_BtnTranPost.SetVisible( false );
			m_BtnMain1.SetVisible( false );
			// With no member shown, a leader viewer loses the first main button. For any other
			// viewer, that button keeps whatever visibility it had before.
			if ( main.g_PlayerProp.m_iAlliacneClass == ((int)( cAllianceSystem.s_iRankLeader )) )
			{
				m_BtnMain0.SetVisible( false );
			}			
		}
		else
		{
			// Finds the row by name, relying on m_AllMem[i] and m_ChildList[i] being the same
			// member. With duplicate names, only the first match is highlighted. If no name
			// matches, m_SelButton keeps its old reference.
			int num = m_AllMem.Count;
			for ( int i = 0; i < num; i++ )
			{
				if ( ((string)( m_AllMem[ i ].m_szName )) == ((string)( pMember.m_szName )) )
				{
					(((cGUIBase)(m_SPanList.m_ChildList[ i ]))).m_GUIStyle.normal.background = m_BtnBase.m_GUIStyle.hover.background;
					m_SelButton = m_SPanList.m_ChildList[ i ] as cGUIButton;
					m_SelButton.SetTextColor( ((Color)pMember.GetClassColor()) );
					break;
				}									
			}			
			m_LblName.SetCaption( (string) (pMember.m_szName) );
			m_LblName.SetTextColor( ((Color)pMember.GetClassColor()) );
			m_LblLv.SetCaption( main.g_StringTable.GetMessage( "heroinfo_0000" ) + pMember.m_iLV.ToString() );
			string value = (string) (main.g_StringTable.GetMessage( "commontab_alliance_member_0009" ));
			string value2 = (string) (main.g_StringTable.GetString( pMember.m_iRegion.ToString() , "raid_name" ));
			// A region lookup that returns the text "Null" blanks the location. Otherwise the
			// template's <REGION> and <PAGE> placeholders are filled from the member.
			if ( value2 == "Null" )
			{
				value = string.Empty;
			}
			else
			{
				value = value.Replace(  "<REGION>" , value2 );
				value = value.Replace(  "<PAGE>" , pMember.m_iPage.ToString() );
			}

			m_LblLocation.SetCaption( value );
			m_LblContribute.SetCaption( (string) (pMember.m_iContribute.ToString()) );
			m_LblRank.SetCaption( (string) (pMember.m_iRanking.ToString()) );
			// Builds a four-digit zero-padded key; for example, class 3 gives
			// "alliance_class_0003".
			value = string.Format( (string) ("alliance_class_{0:0000}") , new object[]{ ((pMember.m_iClass))} );
			m_LblPost.SetCaption( main.g_StringTable.GetMessage( ((string)( value )) ) );
			m_LblPost.SetTextColor( ((Color)pMember.GetClassColor()) );
			// Treats m_iLastLoginTime as seconds and shows whole days only. For example, 200000
			// seconds is 2 days 7 hours, so <DAY> becomes 2. Anything under 86400 seconds hides
			// the label.
			TimeSpan span = TimeSpan.FromSeconds( ((double)( pMember.m_iLastLoginTime )) );
			if ( span.Days > 0 )
			{
				value = (string) (main.g_StringTable.GetMessage( "commontab_alliance_member_0004" ));
				value = value.Replace(  "<DAY>" , span.Days.ToString() );
				m_LblOffline.SetCaption( value );
				m_LblOffline.SetVisible( true );
			}			
			else
			{
				m_LblOffline.SetVisible( false );
			}			
			// Members below the level read from "ArenaActiveLv" get a blank arena label. An arena
			// value of 0 uses its own message, and any other value is appended as a number.
			int num2 = main.g_StringTable.GetInt( "ArenaActiveLv" , "value");
			if ( pMember.m_iLV < num2 )
			{
				m_LblArena.SetCaption( string.Empty );
			}
			else
			{
				int num3 = pMember.m_iArena;
				switch ( num3 ) 
				{		
				case	 0 : 	
				{
					m_LblArena.SetCaption( main.g_StringTable.GetMessage( "UIArena_0011" ) + main.g_StringTable.GetMessage( "UIArena_0013" ) );
					break;
				}
				
				default: 	
				{
					m_LblArena.SetCaption( main.g_StringTable.GetMessage( "UIArena_0011" ) + num3.ToString() );
					break;
				}
				}
			}									
			// The second main button always shows for a real member. For a leader viewer, the
			// transfer button and first main button appear for other members but not on their own
			// entry. For anyone else, the transfer button is hidden and the first main button,
			// with a different caption, appears only on their own entry.
			m_BtnMain1.SetVisible( true );
			m_BtnMain0.SetVisible( true );
			if ( main.g_PlayerProp.m_iAlliacneClass == ((int)( cAllianceSystem.s_iRankLeader )) )
			{
				if ( ((string)( pMember.m_szName )) == main.g_PlayerProp.PlayerName )
				{
					m_BtnTranPost.SetVisible( false );
					m_BtnMain0.SetVisible( false );
				}
				else
				{
					m_BtnTranPost.SetVisible( true );
					m_BtnMain0.SetVisible( true );
				}			
				m_BtnMain0.SetCaption( (string) (main.g_StringTable.GetMessage( "commontab_alliance_member_0006" )) );
			}
			else
			{
				m_BtnTranPost.SetVisible( false );
				m_BtnMain0.SetCaption( (string) (main.g_StringTable.GetMessage( "commontab_alliance_member_0007" )) );
				if ( ((string)( pMember.m_szName )) == main.g_PlayerProp.PlayerName )
				{
					m_BtnMain0.SetVisible( true );
				}
				else
				{
					m_BtnMain0.SetVisible( false );
				}									
			}									
		}								
	}

	
	public virtual void  ServerUpdateList ( List<cAllianceMember> AllMember )
	{
		this.UpdateMemberList( AllMember );
	}

	
	public virtual void  ClientUpdateList ()
	{
		this.UpdateMemberList( main.g_PlayerProp.m_AllianceSystem.GetMemberList() );
	}
		
	/// <summary>
	/// Each call rebuilds the panel from scratch, so rows never accumulate across refreshes.
	/// </summary>
	private void  UpdateMemberList ( List<cAllianceMember> AllMember )
	{
		this.ResetAll();
		if ( !RuntimeServices.EqualityOperator ( AllMember, null ) )
		{
			int num = 0;
			m_AllMem = AllMember;
			IEnumerator enumerator = AllMember.GetEnumerator();
			while ( enumerator.MoveNext() )
			{
				cAllianceMember member = (cAllianceMember)( enumerator.Current );
				cGUIButton obj = new cGUIButton();
				m_BtnBase.CopyTo( ((cGUIBase)( obj )) );
				obj.SetVisible( true );
				// Converts the running index into a grid cell. With 2 columns, index 5 becomes row
				// 2, column 1.
				int num2 = System.Convert.ToInt32(num / s_AllMemColumnCount);
				int num3 = System.Convert.ToInt32(num % s_AllMemColumnCount);
				// The template's offset serves as both the margin and the gap. With template x=10
				// and width=100, column 0 sits at 10 and column 1 at 120.
				int num4 = (int)( num3 * ( ((cGUIBase)( obj )).m_Rect.x + ((cGUIBase)( obj )).m_Rect.width ) + ((cGUIBase)( obj )).m_Rect.x );
				int num5 = (int)( num2 * ( ((cGUIBase)( obj )).m_Rect.y + ((cGUIBase)( obj )).m_Rect.height ) + ((cGUIBase)( obj )).m_Rect.y );
				obj.SetCaption( (string) (((cAllianceMember)( member )).m_szName) );
				obj.SetTextColor( ((Color)((cAllianceMember)( member )).GetClassColor()) );
				((cGUIBase)( obj )).m_Rect.x = ((float)( num4 ));
				((cGUIBase)( obj )).m_Rect.y = ((float)( num5 ));
				// The tag is the member's index into m_AllMem, which OnMemClick reads back.
				obj.m_iTag = num;
				obj.m_OnMouseClick = this.OnMemClick;
				m_SPanList.m_ChildList.Add( obj );
				// ResetAll cleared the selection, so the first button auto-selects.
				if ( RuntimeServices.EqualityOperator ( m_SelButton, null ) )
				{
					this.OnMemClick( ((cGUIBase)( obj )) );
				}				
				num++;
			}			
		}		
		// Runs once, after every row has been added to the panel.
		m_SPanList.OnReady();
		// Shows the current count against the alliance maximum, e.g. "12/30".
		m_LblMem.SetCaption( m_AllMem.Count.ToString() + "/" + main.g_PlayerProp.m_AllianceSystem.GetMyAllianceMaxMember().ToString() );
	}

	
	/// <summary>
	/// Drops the selected row and releases each row's font texture before removing the rows.
	/// m_AllMem is left as it was.
	/// </summary>
	public virtual void  ResetAll ()
	{
		m_SelButton = null;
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

	
	/// <summary>
	/// The tag only indexes m_AllMem correctly while the rows were built from that same list.
	/// </summary>
	public virtual void  OnMemClick ( cGUIBase obj )
	{
		m_SelMemID = (string) (m_AllMem[ obj.m_iTag ].m_szName);
		this.ClientUpdateMemberInfo();
	}

	
	/// <summary>
	/// Needs a non-empty selected name. It opens the shared multi-use form as a confirmation and
	/// routes the answer to OnSureTran.
	/// </summary>
	public virtual void  OnBtnTran ( cGUIBase obj )
	{
		if ( m_SelMemID != null && m_SelMemID.Length > 0 )
		{
			cFormMultiUse form = ( (cGUIDesktop)( main.g_DesktopGame ) ).GetForm( typeof( cFormMultiUse)) as cFormMultiUse;
			if ( form != null )
			{
				string message = (string) (main.g_StringTable.GetMessage( "commontab_alliance_member_0011" ));
				string value = (string) (main.g_StringTable.GetMessage( "commontab_alliance_member_0012" ));
				form.m_OnSelected = this.OnSureTran;
				form.SetContent( value , message );
				form.Popup();
			}				
		}		
	}

	
	/// <summary>
	/// Only choice 0 sends "alliance 16" followed by the selected name. Every other index does
	/// nothing.
	/// </summary>
	public virtual void  OnSureTran ( int index )
	{
		if ( index == 0 )
		{
			TcpSocket.MudServerMgr.SInput.SendData( "alliance 16 " + m_SelMemID );
		}		
	}

	
	/// <summary>
	/// A leader sends "alliance 15" with the selected name. Anyone else sends "alliance 18" if
	/// CheckUpdrade passes. Otherwise they get a message whose &lt;RANK&gt; placeholder is filled
	/// from GetUpdradeNeed.
	/// </summary>
	public virtual void  OnBtnMain0 ( cGUIBase obj )
	{
		if ( main.g_PlayerProp.m_iAlliacneClass == ((int)( cAllianceSystem.s_iRankLeader )) )
		{
			if ( m_SelMemID != null && m_SelMemID.Length > 0 )
			{
				TcpSocket.MudServerMgr.SInput.SendData( "alliance 15 " + m_SelMemID );
			}				
		}
		else
		{
			if ( main.g_PlayerProp.m_AllianceSystem.CheckUpdrade() )
			{
				TcpSocket.MudServerMgr.SInput.SendData( "alliance 18" );
			}
			else
			{
				cGUIForm form = ((cGUIForm)( ( (cGUIDesktop)( main.g_DesktopGame ) ).GetForm( typeof( cFormMultiUse) ) ));
				if ( form != null )
				{
					string message = (string) (main.g_StringTable.GetMessage( "commontab_alliance_member_0010" ));
					message = message.Replace( "<RANK>" , main.g_PlayerProp.m_AllianceSystem.GetUpdradeNeed().ToString() );
					(( form as cFormMultiUse )).SetContent( string.Empty , message , 0 );
					(( form as cFormMultiUse )).Popup();
				}				
			}									
		}							
	}

	
	/// <summary>
	/// Switches the common form to the user mail tab and starts a mail addressed to the selected
	/// member's name.
	/// </summary>
	public virtual void  OnBtnMain1 ( cGUIBase obj )
	{
		if ( m_SelMemID.Length > 0 )
		{
			cFormCommon form = ( (cGUIDesktop)( main.g_DesktopGame ) ).GetForm( typeof( cFormCommon)) as cFormCommon;
			form.ShowTab( eFormCommonTab.eTabUserMail );
			cFormCommonTabMailBox tab = form.GetTab( eFormCommonTab.eTabUserMail ) as cFormCommonTabMailBox;
			tab.SendMail( m_SelMemID );
		}		
	}

	
	/// <summary>
	/// Rebuilding the list first clears the selection, so the first row is auto-clicked and the
	/// first member becomes the selection. The second call refreshes that member's details again.
	/// The method then registers the five alliance tabs and makes this one current.
	/// </summary>
	public override void  OnShow ( cFormCommon pFormCommon )
	{
		this.ClientUpdateList();
		this.ClientUpdateMemberInfo();
		pFormCommon.AddTab( eFormCommonTab.eTabAllianceAll );
		pFormCommon.AddTab( eFormCommonTab.eTabAllianceInfo );
		pFormCommon.AddTab( eFormCommonTab.eTabAllianceMember );
		pFormCommon.AddTab( eFormCommonTab.eTabAllianceTech );
		pFormCommon.AddTab( eFormCommonTab.eTabAllianceJoin );
		pFormCommon.SetCurrentTab( eFormCommonTab.eTabAllianceMember );
	}
	
	public cGUIScrollPanel m_SPanList;
	
	public cGUIButton m_BtnBase;
	
	public cGUILabel m_LblName;
	
	public cGUILabel m_LblArena;
	
	public cGUILabel m_LblLv;
	
	public cGUILabel m_LblLocation;
	
	public cGUILabel m_LblContribute;
	
	public cGUILabel m_LblTitleContribute;
	
	public cGUILabel m_LblRank;
	
	public cGUILabel m_LblTitleRank;
	
	public cGUILabel m_LblPost;
	
	public cGUILabel m_LblTitlePost;
	
	public cGUILabel m_LblOffline;
	
	public cGUIButton m_BtnTranPost;
	
	public cGUILabel m_LblTitleMem;
	
	public cGUILabel m_LblMem;
	
	public cGUIButton m_BtnMain0;
	
	public cGUIButton m_BtnMain1;
	
	/// <summary>
	/// Holds a member name, not a numeric ID. It is used both as the lookup key for details and as
	/// the argument of outgoing commands.
	/// </summary>
	public string m_SelMemID = null;
	
	/// <summary>
	/// The row currently drawn with the hover background. It is null after ResetAll until a row is
	/// selected.
	/// </summary>
	public cGUIButton m_SelButton;
	
	/// <summary>
	/// Indices here line up with the scroll panel's children after UpdateMemberList.
	/// </summary>
	public List<cAllianceMember> m_AllMem = new List<cAllianceMember>();
	
	/// <summary>
	/// Number of grid columns. It is used as a divisor when placing rows, so it must not be zero.
	/// </summary>
	public int s_AllMemColumnCount = 2;
}
