/*
 * Builds a store form that lists products as clickable rows in a scroll panel and starts a payment
 * when a row is clicked. Layout components arrive through OnNewComponent, where one row panel and
 * its children serve as the template. On the first show, OnShow fetches a newline-separated
 * product string and calls CreateData. CreateData clones the template once per product and wires
 * each clickable part of a row to getBtnCount, then OnShow fills the captions. Showing the form
 * locks camera angle and movement, and the exit button unlocks them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class cFormStoreRalvilor : cGUIForm
{   
	public cGUILabel		m_LabelTitle;
    public cGUIButton		m_BtnExit;
	
    public cGUILabel    	m_LabelMsg;
	public cGUIScrollPanel	m_ScrollPanelBtn;
	public cGUIPanel		m_PanelBtn;
    public cGUIButton		m_BtnStore;
	public cGUIPanel		m_PanelIcon;
    public cGUILabel    	m_Label1Btn;
    public cGUILabel    	m_Label2Btn;
	/// <summary>
	/// Field initializers run before the constructor body, so the constructor sizes every row array
	/// to this value; CreateData only grows them.
	/// </summary>
	public int				m_maxcount = 8;

	public cGUIPanel[]		m_newBtnPanel;
	public cGUIButton[]		m_newBtnStore;
	public cGUIPanel[]		m_newPanelIcon;
    public cGUILabel[]    	m_newLabelBtn1;
    public cGUILabel[]    	m_newLabelBtn2;
	
	public float			m_SizeHeight =  0;
	public int				m_ProductListCount = 0;
	
	/// <summary>
	/// Prefix for the payment request; getBtnCount appends the clicked row index and a newline to
	/// it.
	/// </summary>
	public string 			m_sPayInfo;
	
	public cFormStoreRalvilor()
	{
		m_newBtnPanel = new cGUIPanel[ m_maxcount ];
		m_newBtnStore = new cGUIButton[ m_maxcount ];
		m_newPanelIcon = new cGUIPanel[ m_maxcount ];
		m_newLabelBtn1 = new cGUILabel[ m_maxcount ];
		m_newLabelBtn2 = new cGUILabel[ m_maxcount ];
		
	}
	
	public override void		OnNewComponent(cGUIBase obj)
	{
		switch( obj.m_ID )
        {
        case "TitleLable":
			m_LabelTitle = obj as cGUILabel;
            break;
        case "ExitBtn":
            m_BtnExit = obj as cGUIButton;
            m_BtnExit.m_OnMouseClick = new MouseClickEventHandler(OnExitBtnClick);
            break;

        case "MsgLabel":
			m_LabelMsg = obj as cGUILabel;
            break;

        case "BtnScrollPanel":
            m_ScrollPanelBtn = obj as cGUIScrollPanel;
            break;

        case "BtnPanel":
            m_PanelBtn = obj as cGUIPanel;
            break;
        case "StoreBtn":
            m_BtnStore = obj as cGUIButton;
            break;
        case "IconPanel":
            m_PanelIcon = obj as cGUIPanel;
            break;
        case "BtnLabel1":
            m_Label1Btn = obj as cGUILabel;
            break;
        case "BtnLabel2":
            m_Label2Btn = obj as cGUILabel;
            break;
        }
	}
	
	public virtual	void		CreateData( int BtnValue )
	{
		Debug.Log( "BtnValue= " + BtnValue ) ;
		// The five arrays are resized together so an index valid in one is valid in all; they grow
		// but never shrink.
		if( m_newBtnPanel.Length < BtnValue )
		{
			Array.Resize( ref m_newBtnPanel, BtnValue );
			Array.Resize( ref m_newBtnStore, BtnValue );
			Array.Resize( ref m_newPanelIcon, BtnValue );
			Array.Resize( ref m_newLabelBtn1, BtnValue );
			Array.Resize( ref m_newLabelBtn2, BtnValue );
		}
		int CountWidthSpace = 0 ;
		int CountHeightSpace = 0 ;
		for( int index = 0 ; index < BtnValue ; index ++ )
		{
				cGUIPanel panel = new cGUIPanel();
				panel.m_GUIStyle	= new GUIStyle() ;
				m_PanelBtn.CopyTo(panel);
				panel.SetVisible( true ) ;
				// Rows form two columns. Even indexes go in the left column and odd ones in the
				// right, shifted by the template width plus 20, and each pair moves down one
				// template height. With a 200×100 template, index 3 lands at x = 40 + 220 = 260, y
				// = 30 + 100 = 130. CountWidthSpace and CountHeightSpace stay 0.
				panel.m_Rect.x =  (0 + 40 + CountWidthSpace  + ( index%2 ) *( m_PanelBtn.m_Rect.width + 20)); 
				panel.m_Rect.y = ( 0 + 30 +  CountHeightSpace + index/2*( m_PanelBtn.m_Rect.height )) ;
				
				panel.m_iTag = index;
				m_ScrollPanelBtn.m_ChildList.Add( panel );
			
				// The scan relies on CopyTo having filled the clone's child list. Each recognized
				// child gets the row index as its tag and the same click handler, so clicking the
				// icon, either label or the button of a row buys the same product.
				int	ChildCount = panel.m_ChildList.Count;
				m_newBtnPanel[ index ] = panel as cGUIPanel ;
				for( int j = 0 ; j < ChildCount ; j++ )
				{
					string strChildtID = ((panel.m_ChildList[j]as cGUIBase).m_ID);
					switch( strChildtID )
                    {
			            case "StoreBtn":
		                    m_newBtnStore[ index ] = panel.m_ChildList[j] as cGUIButton ;
		                    m_newBtnStore[ index ].m_iTag = index;
							m_newBtnStore[ index ].m_OnMouseClick = new MouseClickEventHandler(getBtnCount);
		                    break;
						case "IconPanel" :
							m_newPanelIcon[ index ] = panel.m_ChildList[j] as cGUIPanel ;
							m_newPanelIcon[ index ].m_iTag = index;
							m_newPanelIcon[ index ].m_OnMouseClick = new MouseClickEventHandler(getBtnCount);
							break;
						case "BtnLabel1" :
							m_newLabelBtn1[ index ] = panel.m_ChildList[j] as cGUILabel ;
							m_newLabelBtn1[ index ].m_iTag = index;
							m_newLabelBtn1[ index ].m_OnMouseClick = new MouseClickEventHandler(getBtnCount);
							break;
						case "BtnLabel2" :
							m_newLabelBtn2[ index ] = panel.m_ChildList[j] as cGUILabel ;
							m_newLabelBtn2[ index ].m_iTag = index;
							m_newLabelBtn2[ index ].m_OnMouseClick = new MouseClickEventHandler(getBtnCount);
							break;
                    }
				}
		}
				
			//run 選項棚
		m_ScrollPanelBtn.OnReady() ;
	}
	
	
	public virtual	void		getBtnCount(cGUIBase obj) 
	{
		// The tag is the row index, which equals the product's position among the line pairs
		// OnShow parsed; with m_sPayInfo "p" and tag 2 the request string is "p2\n".
		cVIMControl.WaitServerMsg( main.g_StringTable.GetMessage( "UIStoreMessageMsg_002" ) );
		string strPayInfo = string.Format("{0}{1}\n", m_sPayInfo , obj.m_iTag);
		main.g_Brirovo.Pay( strPayInfo );
	}
	
	public virtual	void		ShowMask(bool show)
	{
		// The mask form is looked up on the game desktop on each call; true brings it to the
		// front, false hides it.
		cFormBuyUIMask Mask= ((main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormBuyUIMask)) as cFormBuyUIMask);
		if( show == true )
		{
			Mask.ShowToFront();
		}
		else
		{
			Mask.Hide();
		}
	}
	
	public virtual	void		OnExitBtnClick(cGUIBase obj)
	{
		// Re-enables the two camera controls that OnShow disabled.
		Hide();
		cCityCameraSetting.ToggleControl( CameraControl.Angle, true );
		cCityCameraSetting.ToggleControl(CameraControl.Move ,true );
	}
	
	public override void	OnReady()
	{
		OnLanguage();
	}
	
	public override void	OnLanguage()
	{
		m_SizeHeight =  m_ScrollPanelBtn.m_Rect.width ;
		///設置文字
		m_LabelTitle.SetCaption( main.g_StringTable.GetMessage( "UIAccountSettingMsg_009" ) ) ;
		m_LabelTitle.SetTextColor( cGUIDesktop.g_GUIColor[ "90701026" ] ) ;
		
		
		m_LabelMsg.SetCaption( main.g_StringTable.GetMessage( "UIStoreMessageMsg_001" ) ) ;
		m_LabelMsg.SetTextColor( cGUIDesktop.g_GUIColor[ "90701025" ] ) ;
	}
	
	public override void	OnShow()
	{
		// Camera controls are disabled on every show, before the early return, so reopening the
		// form always locks the camera.
		cCityCameraSetting.ToggleControl( CameraControl.Angle, false );
        cCityCameraSetting.ToggleControl(CameraControl.Move, false);
		// The product rows are built only once; a nonzero count means they already exist and are
		// reused as they are.
		if( m_ProductListCount > 0 ){ return ;}
		string ProductsInfo = main.g_Brirovo.RalvilorProductsInfo();
	
		// Each product takes two consecutive lines, the first for the upper label and the second
		// for the lower. Integer division drops an unpaired last line: "A\nB\nC\nD\n" splits into
		// five parts, giving two products. An empty string yields one part and a count of 0, so
		// the next show fetches the list again.
		string[] lines = ProductsInfo.Split("\n"[0]);
		
		m_ProductListCount = lines.Length/2 ;
		
		CreateData( m_ProductListCount );
		string strIconPath = null;
		for( int i = 0 ; i< m_ProductListCount  ;  i++ )
		{
			// Every row gets the same icon.
			strIconPath = "Assets/Resources/Interface/Texture/In_icon041.tga" ;
			string	strBtn1 = lines[ i*2 ] ;
			string	strBtn2 = lines[ i*2+1 ] ;
			m_newPanelIcon[ i ].SetIcon(  strIconPath ) ;

			m_newLabelBtn1[ i ].SetCaption( strBtn1 ) ;
			m_newLabelBtn1[ i ].SetTextColor( cGUIDesktop.g_GUIColor[ "90701014" ] ) ;
			
			m_newLabelBtn2[ i ].SetCaption( strBtn2 ) ;
			m_newLabelBtn2[ i ].SetTextColor( cGUIDesktop.g_GUIColor[ "90701011" ] ) ;
		}
		m_ScrollPanelBtn.OnReady() ;
	}
}
