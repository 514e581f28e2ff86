/*
 * A square item slot that stacks five child widgets: a selection frame, the item image, a timer
 * badge, a lock badge and a name label, each placed as a fraction of the slot's own rect.
 * SetEquipItem fills the image, timer badge and name colour from an item, and a null item clears
 * them. ShowHideIcon starts a fade that OnUpdate advances through SetAlpha every 0.05 seconds
 * until the image alpha passes its limit. OnPaint draws the children inside groups, so their rects
 * are relative to the slot.
 */
using System;
using UnityEngine;

[System.Serializable]
public class cGUIItemIcon: cGUIPanel
{
	public  cGUIPanel					m_ItemIcon;
	public  cGUIPanel					m_ItemTimeIcon;
	public  cGUIPanel					m_SeletcIcon;		//100%
	public  cGUIPanel					m_LockIcon;
	public  cGUILabel       			m_ItemNameLabel;
	public  bool						m_bDown;
	/// <summary>
	/// Time of the last fade step, or of the fade start; OnUpdate compares it with Time.time.
	/// </summary>
	public  float							m_iTimeNow;
	/// <summary>
	/// 1 fades the image in, -1 fades it out, and any other value leaves the alpha alone; SetAlpha
	/// sets it to 0 when a limit is reached.
	/// </summary>
	public  int								m_iShowAlphaType;
	public  String						m_strGUID;
	
	public Texture2D	textest;

	public cGUIItemIcon():base()
	{
		m_iType 	 = EGUI_TYPE.eGUIItemIcon;

		m_ChildList  = new UnityScript.Lang.Array();
			
		// Default size of 100 by 100 before the desktop rescales it, so every child rect below
		// scales with the slot.
		m_Rect.width	=100;
		m_Rect.height	=100;

		if(main.g_DesktopGame)
			m_Rect	=((cGUIDesktop)(main.g_DesktopGame)).GetScaleRect( m_Rect );
				
		m_SeletcIcon=new cGUIPanel();
		m_SeletcIcon.m_GUIStyle		=new GUIStyle() ;
		m_SeletcIcon.SetIgnoreMouse( true ); 
		m_SeletcIcon.m_Rect		=new Rect(0,0,m_Rect.height,m_Rect.height ); 
		m_SeletcIcon.SetIcon( "Assets/Resources/Interface/Texture/Add013" ); 
		m_SeletcIcon.Hide();

		// A border of 5 on each side keeps the frame's edges unstretched when the texture is drawn
		// at the slot's size.
		m_SeletcIcon.m_GUIStyle.border.top=5;
		m_SeletcIcon.m_GUIStyle.border.bottom=5;
		m_SeletcIcon.m_GUIStyle.border.left=5;
		m_SeletcIcon.m_GUIStyle.border.right=5;

		m_LockIcon=new cGUIPanel();
		m_LockIcon.m_GUIStyle		=new GUIStyle() ;
		m_LockIcon.SetIgnoreMouse( true ); 
		// The badge sits at 65% and is 32% in size. For a 100 by 100 slot that is
		// Rect(65,65,32,32). x is taken from the height and y from the width, which gives the same
		// result only for a square slot.
		m_LockIcon.m_Rect		=new Rect(m_Rect.height*0.65f,m_Rect.width*0.65f,m_Rect.height*0.32f,m_Rect.width*0.32f ); 

		m_LockIcon.SetIcon( "Assets/Resources/Interface/Texture/In_icon040" ); 
		m_LockIcon.Hide();

		m_ItemIcon=new cGUIPanel();
		m_ItemIcon.m_GUIStyle		=new GUIStyle() ;
		m_ItemIcon.SetIgnoreMouse( true ); 
		// The image is inset by 2% and is 96% in size, so a 100 slot gives Rect(2,2,96,96).
		m_ItemIcon.m_Rect	=new Rect(m_Rect.width*0.02f,	m_Rect.width*0.02f,m_Rect.height*0.96f,	m_Rect.width*0.96f );

		m_ItemTimeIcon=new cGUIPanel();
		m_ItemTimeIcon.m_GUIStyle		=new GUIStyle() ;
		m_ItemTimeIcon.SetIgnoreMouse( true ); 
		m_ItemTimeIcon.m_Rect		=new Rect(m_Rect.height*0.65f,m_Rect.width*0.65f,m_Rect.height*0.32f,m_Rect.width*0.32f ); 
		m_ItemTimeIcon.SetIcon( "Assets/Resources/Interface/Texture/In_icon038" ); 
		m_ItemTimeIcon.Hide();
		
		m_ItemNameLabel=new cGUILabel();
		m_ItemNameLabel.m_GUIStyle	=new GUIStyle() ;
		m_ItemNameLabel.SetTextAlignment( TextAnchor.MiddleCenter ); 
		m_ItemNameLabel.m_GUIStyle.fontSize=24;
		m_ItemNameLabel.SetTextColor( Color.white );
		m_ItemNameLabel.SetIgnoreMouse( true );
		
		// The band starts at 60% of the height and is 35% high, so a 100 slot gives y 60 and
		// height 35, over the slot's lower part.
		Rect  srect=	new Rect(0, m_Rect.height-m_Rect.height*0.4f	, m_Rect.width, m_Rect.height*0.35f);
		
		m_ItemNameLabel.m_Rect=srect;
		m_ItemNameLabel.Hide();
	}

	public override void OnResize()
	{
		// Only the four icon rects are recomputed here, so a label rect moved by ShowForExplore
		// keeps its position.
		m_SeletcIcon.m_Rect		=new Rect(0,0,m_Rect.height,m_Rect.height ); 
		m_LockIcon.m_Rect		=new Rect(m_Rect.height*0.65f,m_Rect.width*0.65f,m_Rect.height*0.32f,m_Rect.width*0.32f ); 
		m_ItemIcon.m_Rect	=new Rect(m_Rect.width*0.02f,	m_Rect.width*0.02f,m_Rect.height*0.96f,	m_Rect.width*0.96f );
		m_ItemTimeIcon.m_Rect		=new Rect(m_Rect.height*0.65f,m_Rect.width*0.65f,m_Rect.height*0.32f,m_Rect.width*0.32f ); 
	}
	
	public override void ReleaseFontTexture()
	{
		base.ReleaseFontTexture();
		
		m_ItemNameLabel.ReleaseFontTexture();
	}
			
	public override void CalcSize(Vector2 scale ,float rate )
	{
		base.CalcSize( scale ,rate );
		m_ItemIcon.CalcSize( scale ,rate);
		m_ItemTimeIcon.CalcSize( scale ,rate );
		m_SeletcIcon.CalcSize( scale ,rate );
		m_LockIcon.CalcSize( scale ,rate );
		m_ItemNameLabel.CalcSize( scale ,rate );
	}

	public override void OnPaint()
	{
		if(!m_bVisible)	return;
		
		
		GUI.enabled = m_bEnabled;
		
		GUI.BeginGroup (m_Rect);

		// The frame is painted first so that the image and the badges are drawn over it.
		m_SeletcIcon.OnPaint();
		
		m_ItemIcon.OnPaint();
		m_ItemTimeIcon.OnPaint();
		m_LockIcon.OnPaint();		
		GUI.EndGroup ();
		
		// The name band may lie below the slot, so it is painted in a group that reaches down to it.
		GUI.BeginGroup (new Rect(m_Rect.x, m_Rect.y, m_Rect.width, Mathf.Max(m_Rect.height, m_ItemNameLabel.m_Rect.yMax)));
		m_ItemNameLabel.OnPaint();
	
		
		GUI.EndGroup ();
	
		GUI.enabled = true;
	}
	
	public virtual void OnIconEnd(object asset)
	{
		// An asset that is not a Texture2D makes the background null.
		m_ItemIcon.m_GUIStyle.normal.background =asset as Texture2D;
	}
	
	public virtual void SetEquipItem( cEquipItem pEI )
	{
		if( pEI != null )	//图片
		{
			string strIcon = null;
			int iIcon = pEI.GetItemIcon( );
			m_strGUID	=pEI.m_strGUID;
						
			// -1 means there is no icon, and the previous image is left in place.
			if( iIcon !=-1)
			{
				strIcon	="Assets/Resources/Interface/Texture/"+iIcon.ToString();
				
				m_ItemIcon.SetIcon(strIcon);
			}
			
			if(pEI.m_iTimeLeft>0)
				m_ItemTimeIcon.Show();
			else
				m_ItemTimeIcon.Hide();
			
			// Only sites above 10 get a name and a colour; for other sites the label's caption and
			// colour are left as they were.
			if(pEI.m_iItemSite>10)
			{
				String	_chName =main.g_StringTable.GetString(pEI.m_iItemSite.ToString() , "hero_name");
				
				m_ItemNameLabel.SetCaption(_chName);
               
				String	_s =main.g_StringTable.GetString( pEI.m_iItemSite.ToString().ToString() , "hero_type");
                // The text "Null" skips the colour change. int.Parse below throws on any other
                // non-numeric text, and type 0 shares its colour with unknown types.
                if(_s!="Null")
                {
                    int _type =int.Parse( _s);
                   
                   
                    if(_type==0)
                       
		            m_ItemNameLabel.SetTextColor	(cGUIDesktop.g_GUIColor["90701001"]);
		            else
                    if(_type==1)
                    m_ItemNameLabel.SetTextColor	(cGUIDesktop.g_GUIColor["90701011"]);
                    else
                    if(_type==2)
                    m_ItemNameLabel.SetTextColor	(cGUIDesktop.g_GUIColor["90701012"]);
                    else
                    if(_type==3)
                    m_ItemNameLabel.SetTextColor	(cGUIDesktop.g_GUIColor["90701007"]);
                    else
                        m_ItemNameLabel.SetTextColor	(cGUIDesktop.g_GUIColor["90701001"]);
                }
			}
		}
		else
		{
			// The lock badge and the selection frame are not reset here.
			m_ItemIcon.m_GUIStyle.normal.background =null;

			m_ItemTimeIcon.Hide();
			m_ItemNameLabel.Hide();
		}
	}
	
	
	public virtual Rect GetItemIconRect()
	{
		return m_ItemIcon.m_Rect;
	}
	
	public virtual void SetIconRect( Rect srect )
	{
		m_ItemIcon.m_Rect=srect;
	}
	
	
	public virtual void SetIconTexture( string fname )
	{
		// An empty name passes null to SetIcon.
		if(fname.Length>0)
			m_ItemIcon.SetIcon( fname );
		else
			m_ItemIcon.SetIcon( null);
	}
	
	public override void OnUpdate ()
	{
		if(!m_bVisible)	return;
		
		base.OnUpdate();
		
		if(m_iShowAlphaType==1)//闪出
		{
			// This limits fade steps to one every 0.05 seconds or more.
			if(Time.time-m_iTimeNow<=0.05f)
	            return;
		
			SetAlpha(m_iShowAlphaType);
			
			m_iTimeNow=Time.time;
		
		}
		else 
		if(m_iShowAlphaType==-1)//闪没
		{
			if(Time.time-m_iTimeNow<=0.05f)
	            return;
		
			SetAlpha(m_iShowAlphaType);
			
			m_iTimeNow=Time.time;
		}
		
	}
	
	
	public virtual void ShowHideIcon(int iBreakType)
	{
		m_iShowAlphaType	=iBreakType;
		m_iTimeNow			=Time.time;
	}
	
	public virtual void SetAlpha(int iType)
	{
		switch(iType)
		{
			case 1:
				// Steps of 0.3 from 0 give 0.3, 0.6, 0.9 and then 1.2, so the fade stops with the
				// alpha above 1.
				m_ItemIcon.m_fAlpha=m_ItemIcon.m_fAlpha+0.3f;
				if(m_ItemIcon.m_fAlpha>=1.0f)
					m_iShowAlphaType	=0;
					
				break;
			
			case -1:
				// From 1 the steps give 0.7, 0.4, 0.1 and then -0.2, where the fade stops.
				m_ItemIcon.m_fAlpha=m_ItemIcon.m_fAlpha-0.3f;
				if(m_ItemIcon.m_fAlpha<=0.0f)
					m_iShowAlphaType	=0;
				break;
		}
	}
	
	
	public override cGUIBase Clone()
	{
		cGUIItemIcon pIcon=new cGUIItemIcon( );
		CopyTo( pIcon );
		// The children are cloned so the copy does not share widgets with this slot. They replace
		// the children that the copy's constructor built.
		pIcon.m_ItemIcon		=m_ItemIcon.Clone() as cGUIPanel;
		pIcon.m_ItemTimeIcon	=m_ItemTimeIcon.Clone() as cGUIPanel;
		pIcon.m_SeletcIcon		=m_SeletcIcon.Clone() as cGUIPanel;
		pIcon.m_LockIcon		=m_LockIcon.Clone() as cGUIPanel;
		pIcon.m_ItemNameLabel	=m_ItemNameLabel.Clone() as cGUILabel;
		
		pIcon.m_OnDrawEvent		=this.m_OnDrawEvent;
		
		return pIcon;
	}
		
	public virtual void ShowLock(bool id)
	{
		if(id==true)
			m_LockIcon.Show();
		else
			m_LockIcon.Hide();
	
	}


	public virtual void ShowSelect(int id)
	{
		switch(id)
		{
		// 0 shows the frame, and any other value hides it.
		case 0:
			m_SeletcIcon.Show();
		break;
		
		default:
			m_SeletcIcon.Hide();
		break;		
		}
		
		
	}
	
		
	//等于0正常,等于1被背包替换
	public virtual void	ShowItemPlace(int id)
	{
		switch(id)
		{
		case 0:
			m_ItemNameLabel.Show();
		break;
		
		default:
			m_ItemNameLabel.Hide();
		break;				
		}
	}
	
	public virtual void	ShowForExplore()
	{
		// This moves the band to start at the slot's bottom edge, which is why OnPaint paints the
		// label in a group reaching past the slot.
		m_ItemNameLabel.m_Rect	=new Rect(0, 	 				m_Rect.height, m_Rect.width, m_Rect.height*0.35f);
		
		m_ItemNameLabel.Show();
	}
}
