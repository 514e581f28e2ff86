/*
 * Runs a three-mode market tab that trades crystal against magic. Mode 0 spends crystal for magic
 * at the unit price, mode 1 turns magic into crystal, and mode 2 gains magic with ranges priced at
 * double the unit price. OnNewComponent binds widgets by ID and tag, then OnReady and OnLanguage
 * set them up. While visible, OnPaint throttles UpdateUI. UpdateUI reuses the stored price through
 * SetValue(-1,-1,-1), clamps the slider ranges, refreshes labels and buttons, and finally lets
 * UpdateSlider enable or disable each panel. OnMarketClick checks the chosen amount and either
 * shows a tip or sends a "deal" command over the socket.
 */
using System;
using System.Text;
using UnityEngine;
using Boo.Lang.Runtime;
/// <summary>
/// Every per-mode array has three slots, and the slot index is the widget's m_iTag, so the tags
/// used in the layout must be 0 to 2.
/// </summary>
[Serializable]
public class cFormCommonTabMarketing : cFormCommonTab
{
	// 定义常变量
	[Serializable]
	public enum ePriceStatus
	{
		/// <summary>
		/// SetValue casts the raw status int to this enum, and any value other than 1 shows the
		/// down icon.
		/// </summary>
		PRICE_STSTUS_UP = 1,
		PRICE_STSTUS_DOWN,
	}
	//====================================================
	// 定义静态全局变量 
	//====================================================
	// 更新时间
	[NonSerialized]
	public static float		s_fUpdateTime	= 0.25f;
	/// <summary>
	/// Sets the slider minimum and the step that maxima are rounded down to; for example, a
	/// computed maximum of 357 becomes 300.
	/// </summary>
	[NonSerialized]
	public static int		s_iMinUnit		= 100;
	//====================================================
	// 定义成员变量 
	//====================================================
	// 文字项,标题,买卖价格,按钮,控制面板,升贬标志,左边标题
	public cGUILabel[]		m_LblTitle;
	/// <summary>
	/// Index 0 shows the unit price, index 1 the doubled price, and index 2 the remaining and total
	/// allowance as "remaining/max".
	/// </summary>
	public cGUILabel[]		m_LblPrice;
	public cGUIButton[]		m_BtnMarket;
	/// <summary>
	/// Holds one panel per mode, each with the slider, edit, count and min/max buttons used below.
	/// </summary>
	public cPanelMarket[]	m_PanelMarket;
	public cGUIPanel		m_PanelUpDown;
	public cGUILabel[]		m_LblTitleLeft;
	public cGUILabel[]		m_LblTitleRight;
	public cGUILabel		m_Tip;
	// 单价,黑市价,次数等控制
	public float			m_fUnitPrice;
	/// <summary>
	/// SetValue always stores twice the unit price here.
	/// </summary>
	public float			m_fBlackPrice;
	/// <summary>
	/// Remaining trade allowance, with m_iMaxCount as the total; their difference is the used
	/// amount that SetValue and UpdateSlider carry forward.
	/// </summary>
	public int				m_iCount;
	public int				m_iMaxCount;
	public ePriceStatus		m_iPriceStstus;
	// 控制
	public int[]			m_iOldValue;
	/// <summary>
	/// Accumulates real seconds between UpdateUI calls and resets to zero after each call.
	/// </summary>
	public float			m_fUpdateTime	= 0;
	
	public cFormCommonTabMarketing()
	{
		m_LblTitle		= new cGUILabel[3];
		m_LblPrice		= new cGUILabel[3];
		m_BtnMarket		= new cGUIButton[3];
		m_PanelMarket	= new cPanelMarket[3];
		m_LblTitleLeft	= new cGUILabel[3];
		m_LblTitleRight	= new cGUILabel[3];
		// Holds the last slider value written to each edit and count label; OnReady sets these to
		// -1 so the first UpdateUI always writes.
		m_iOldValue		= new int[3];
	}
	//====================================================
	// 消息 
	//====================================================
	//----------------------------------------------------
	public override void OnNewComponent(cGUIBase obj)
	{
		// Each "titleN" ID binds the label with tag 0 as the title of mode N and any other tag as
		// its price label.
		string str = obj.m_ID;
		if ( str == "title0" )
		{
			if ( obj.m_iTag == 0 )
				m_LblTitle[0] = obj as cGUILabel;
			else
				m_LblPrice[0] = obj as cGUILabel;
		}
		else
		if ( str == "title1" )
		{
			if ( obj.m_iTag == 0 )
				m_LblTitle[1] = obj as cGUILabel;
			else
				m_LblPrice[1] = obj as cGUILabel;
		}
		else
		if ( str == "title2" )
		{
			if ( obj.m_iTag == 0 )
				m_LblTitle[2] = obj as cGUILabel;
			else
				m_LblPrice[2] = obj as cGUILabel;
		}
		else
		if ( str == "panel" )
			m_PanelMarket[obj.m_iTag] = new cPanelMarket(obj as cGUIPanel);
		else
		if ( str == "btnmain" )
		{
			m_BtnMarket[obj.m_iTag] = obj as cGUIButton;
			// All three buttons share one handler, which reads the mode from the button's tag.
			m_BtnMarket[obj.m_iTag].m_OnMouseClick = OnMarketClick;
		}
		else
		if ( str == "updown" )
			m_PanelUpDown = obj as cGUIPanel;
		else
		if ( str == "lbl1title" )
			m_LblTitleLeft[obj.m_iTag] = obj as cGUILabel;
		else
		if ( str == "lbl2title" )
			m_LblTitleRight[obj.m_iTag] = obj as cGUILabel;
		else
		if ( str == "tip" )
		{
			m_Tip = obj as cGUILabel;
			// Word wrap on the tip is turned on only when main.__define_eng__ is set.
			if ( main.__define_eng__ )
				m_Tip.m_GUIStyle.wordWrap = true;
		}
	}
	//----------------------------------------------------
	public override void OnReady()
	{
		for( int i=0; i<3; ++i )
		{
			// Panels must be ready before their sliders get the 100 minimum.
			m_PanelMarket[i].OnReady();
			m_iOldValue[i]						= -1;
			m_PanelMarket[i].m_Slider.m_fMinValue	= s_iMinUnit;
		}
		// Captions and colours are applied once all widgets are bound.
		OnLanguage();
	}
	//----------------------------------------------------
	public override void OnLanguage()
	{
		// Captions come from string-table keys and colours from colour-table keys, so this must be
		// rerun when the language changes.
		m_Tip.SetCaption(main.g_StringTable.GetMessage("commontab_market_0011"));
		m_LblTitle[0].SetCaption(main.g_StringTable.GetMessage("commontab_market_0000"));
		m_LblTitle[0].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		m_LblTitle[1].SetCaption(main.g_StringTable.GetMessage("commontab_market_0001"));		
		m_LblTitle[1].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		m_LblTitle[2].SetCaption(main.g_StringTable.GetMessage("commontab_market_0002"));
		m_LblTitle[2].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		m_LblPrice[0].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblPrice[1].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblPrice[2].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		
		m_BtnMarket[0].SetCaption(main.g_StringTable.GetMessage("commontab_market_0003"));
		m_BtnMarket[0].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		m_BtnMarket[1].SetCaption(main.g_StringTable.GetMessage("commontab_market_0004"));
		m_BtnMarket[1].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		m_BtnMarket[2].SetCaption(main.g_StringTable.GetMessage("commontab_market_0005"));
		m_BtnMarket[2].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		
		
		m_PanelMarket[0].m_Edit.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_PanelMarket[0].m_Count.SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
		m_PanelMarket[1].m_Edit.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_PanelMarket[1].m_Count.SetTextColor(cGUIDesktop.g_GUIColor["90701009"]);
		m_PanelMarket[2].m_Edit.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_PanelMarket[2].m_Count.SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
		
		m_LblTitleLeft[0].SetCaption(main.g_StringTable.GetMessage("commontab_market_0003"));
		m_LblTitleLeft[0].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		m_LblTitleLeft[1].SetCaption(main.g_StringTable.GetMessage("commontab_market_0004"));
		m_LblTitleLeft[1].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		m_LblTitleLeft[2].SetCaption(main.g_StringTable.GetMessage("commontab_market_0008"));
		m_LblTitleLeft[2].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		
		m_LblTitleRight[0].SetCaption(main.g_StringTable.GetMessage("commontab_market_0009"));
		m_LblTitleRight[0].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		m_LblTitleRight[1].SetCaption(main.g_StringTable.GetMessage("commontab_market_0010"));
		m_LblTitleRight[1].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		m_LblTitleRight[2].SetCaption(main.g_StringTable.GetMessage("commontab_market_0009"));
		m_LblTitleRight[2].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		
		// Each panel refreshes its own inner captions after the tab's labels are set.
		for( int i=0; i<3; ++i )
			m_PanelMarket[i].OnLanguage();
	}
	//----------------------------------------------------
	public override void OnHide()
	{
		// Zeroing the sliders on hide means the next UpdateUI sees 0, writes "0" and disables
		// every trade button.
		m_PanelMarket[0].m_Slider.m_fValue	= 0;
		m_PanelMarket[1].m_Slider.m_fValue	= 0;
		m_PanelMarket[2].m_Slider.m_fValue	= 0;
	}
	//----------------------------------------------------
	public virtual void OnMarketClick(cGUIBase obj)
	{
		// The objects of server type 8 supply the deal target, and the first entry's GUID is used;
		// with none, the click does nothing.
		cCityObjData[] _data = main.g_CityManager.GetDObjectDataByServerType(8);
		if( _data.Length<=0 )
			return;
		// The float slider value is truncated to a whole count.
		int _count = (int)(m_PanelMarket[obj.m_iTag].m_Slider.m_fValue);
		string str		= null;
		string str_tip	= string.Empty;
		switch( obj.m_iTag )
		{
			case 0:
				// Checks run in this order: over the allowance, over the magic cap, then crystal
				// shortfall. A crystal shortfall calls AskLevy and returns, so neither a tip nor a
				// command is produced.
				if( _count>m_iCount)
					str_tip = main.g_StringTable.GetString("12720017","string_content");
				else
					if( (main.g_PlayerProp.iResMagic+_count)>main.g_PlayerProp.iResMagicMax )
						str_tip = main.g_StringTable.GetString("12701012","string_content");
					else
						if( (main.g_PlayerProp.iResCrystal-_count*m_fUnitPrice)<0 )
						{
							main.g_PlayerProp.AskLevy();
							return;
						}
				// The command is built even when a tip was chosen, but it is only sent when the
				// tip is empty; for example, 300 in mode 0 sends "deal <GUID> 3 300".
				str		= "deal "+_data[0].GUID+" 3 "+_count;
				break;
			case 1:
				// Selling magic checks the allowance, then the crystal cap on the proceeds, then
				// whether enough magic is held.
				if( _count>m_iCount )
					str_tip = main.g_StringTable.GetString("12720017","string_content");
				else
					if( (main.g_PlayerProp.iResCrystal+_count*m_fUnitPrice)>main.g_PlayerProp.iResCrystalMax )
						str_tip = main.g_StringTable.GetString("12701004","string_content");
					else
						if( (main.g_PlayerProp.iResMagic-_count)<0 )
							str_tip = main.g_StringTable.GetString("12701036","string_content");
				str		= "deal "+_data[0].GUID+" 2 "+_count;
				break;
			case 2:
				// This mode checks the magic cap and crystal cost only, with no allowance check,
				// matching its slider range, which ignores m_iCount.
				if( (main.g_PlayerProp.iResMagic+_count)>main.g_PlayerProp.iResMagicMax )
					str_tip = main.g_StringTable.GetString("12701012","string_content");
				else
					if( (main.g_PlayerProp.iResCrystal-_count*m_fUnitPrice)<0 )
					{
						main.g_PlayerProp.AskLevy();
						return;
					}
				str		= "deal "+_data[0].GUID+" 4 "+_count;
				break;

		}
		
		// A tip is shown through the cFormSysVIM form if the desktop and form exist; otherwise it
		// is dropped and nothing is sent.
		if( str_tip.Length>0 )
		{
			if( (bool)main.g_DesktopGame )
			{
				cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
				if(form!=null)
					(form as cFormSysVIM).Parse(str_tip);
			}
		}
		else
			TcpSocket.MudServerMgr.SInput.SendData(str);
	}
	//----------------------------------------------------
	public virtual bool SetValue(float fUnitPrice,int iPriceStstus,int iUseCount)
	{
		// The incoming price is scaled by 0.01, so 250 becomes 2.50. The -1 sentinel becomes
		// -0.01, which is still negative and so keeps the stored price.
		fUnitPrice *= 0.01f;
		if( fUnitPrice<0 )
			fUnitPrice = m_fUnitPrice;
		if( iPriceStstus<0 )
			iPriceStstus = (int)m_iPriceStstus;
		// A negative used count falls back to the used amount implied by the stored fields.
		if( iUseCount<0 )
			iUseCount	= m_iMaxCount-m_iCount;
		string str = "{0:N2}";
		m_LblPrice[0].SetCaption(string.Format(str,fUnitPrice));
		float fBlakPrice	= fUnitPrice*2;
		m_LblPrice[1].SetCaption(string.Format(str,fBlakPrice));
		cCityObjData[] _data = main.g_CityManager.GetDObjectDataByServerType(8);
		// When this returns early the price labels are already updated, but no field is stored.
		if( _data==null )
			return false;
		int iGuildLevel		= 0;
		// The allowance is MarketMax times the summed levels of every type-8 object. For example,
		// MarketMax 1000 with levels 3 and 2 gives 5000, and with 1200 used the label shows
		// "3800/5000".
		if( _data.Length>=0 )
		{
			for( int i=0; i<_data.Length; ++i )
				iGuildLevel		+= _data[i].iLevel;
		}
		int iMaxCount		= main.g_StringTable.GetInt("MarketMax","value")*iGuildLevel;
		int iCount			= iMaxCount-iUseCount;
		m_LblPrice[2].SetCaption(iCount+"/"+iMaxCount);
		// Only sliders 0 and 1 are hidden when the allowance is used up; slider 2 is not tied to
		// it.
		if( iCount==0 )
		{
			m_PanelMarket[0].m_Slider.SetStyleVisible(false);
			m_PanelMarket[0].m_Slider.m_bEnabled = false;
			m_PanelMarket[1].m_Slider.SetStyleVisible(false);
			m_PanelMarket[1].m_Slider.m_bEnabled	= false;
		}
		m_fUnitPrice		= fUnitPrice;
		m_fBlackPrice		= fBlakPrice;
		m_iCount			= iCount;
		m_iMaxCount			= iMaxCount;
		m_iPriceStstus		= (ePriceStatus)iPriceStstus;
		if( m_iPriceStstus==ePriceStatus.PRICE_STSTUS_UP )
			m_PanelUpDown.SetIcon("Assets/Resources/Interface/Texture/Add023.tga");
		else
			m_PanelUpDown.SetIcon("Assets/Resources/Interface/Texture/Add024.tga");

		// Slider 0's maximum is the smallest of the affordable count, the remaining allowance and
		// the free magic capacity, rounded down to 100s. For example, 1000 crystal at 2.5 gives
		// 400, an allowance of 3800 and 350 free capacity give 350, and the result is 300.
		int iMin	= 0;
		int iMax	= (int)(main.g_PlayerProp.iResCrystal/m_fUnitPrice);
		int iMax1	= main.g_PlayerProp.iResMagicMax-main.g_PlayerProp.iResMagic;
		if( iMax>m_iCount )
			iMax	= m_iCount;
		if( iMax>iMax1 )
			iMax	= iMax1;
		iMax		= iMax/s_iMinUnit*s_iMinUnit;
		m_PanelMarket[0].m_Slider.m_fLeftValue	= iMin;
		m_PanelMarket[0].m_Slider.m_fRightValue	= iMax;
		// A current value above the new maximum snaps back to the left end (0), so a shrinking
		// range never leaves an illegal amount selected.
		if( m_PanelMarket[0].m_Slider.m_fValue>iMax )
			m_PanelMarket[0].m_Slider.m_fValue	= m_PanelMarket[0].m_Slider.m_fLeftValue;
		iMin	= 0;
		// Slider 1 is bounded by the magic held, the allowance, and the number of units whose
		// proceeds still fit under the crystal cap.
		iMax	= main.g_PlayerProp.iResMagic;
		iMax1	= (int)((main.g_PlayerProp.iResCrystalMax-main.g_PlayerProp.iResCrystal)/fUnitPrice);
		if( iMax>m_iCount )
			iMax	= m_iCount;
		if( iMax>iMax1 )
			iMax	= iMax1;
		iMax		= iMax/s_iMinUnit*s_iMinUnit;
		m_PanelMarket[1].m_Slider.m_fLeftValue	= iMin;
		m_PanelMarket[1].m_Slider.m_fRightValue	= iMax;
		if( m_PanelMarket[1].m_Slider.m_fValue>iMax )
			m_PanelMarket[1].m_Slider.m_fValue	= m_PanelMarket[1].m_Slider.m_fLeftValue;
		iMin	= 0;
		// Slider 2 uses the doubled price for affordability and the magic cap, with no allowance
		// limit.
		iMax	= (int)(main.g_PlayerProp.iResCrystal/m_fBlackPrice);
		iMax1	= main.g_PlayerProp.iResMagicMax-main.g_PlayerProp.iResMagic;
		if( iMax>iMax1 )
			iMax	= iMax1;
		iMax		= iMax/s_iMinUnit*s_iMinUnit;
		m_PanelMarket[2].m_Slider.m_fLeftValue	= iMin;
		m_PanelMarket[2].m_Slider.m_fRightValue	= iMax;
		if( m_PanelMarket[2].m_Slider.m_fValue>iMax )
			m_PanelMarket[2].m_Slider.m_fValue	= m_PanelMarket[2].m_Slider.m_fLeftValue;
		// Both return paths give false, and UpdateUI ignores the result.
		return false;
	}
	// 窗口初始化
	public override void OnShow(cFormCommon pFormCommon)
	{
		// The tab is registered and selected before panel enable states are computed.
		pFormCommon.AddTab(eFormCommonTab.eTabMarketing);
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabMarketing);
		UpdateSlider();
	}
	//----------------------------------------------------
	public virtual void UpdateSlider()
	{
		// 市场数据
		cCityObjData[] _data = main.g_CityManager.GetDObjectDataByServerType(8);
		// The null test goes through the Boo runtime equality operator.
		if( RuntimeServices.EqualityOperator(_data, null)==false )
		{
			// The allowance is recomputed from current object levels while keeping the used count
			// from the stored fields.
			int iUseCount		= m_iMaxCount-m_iCount;
			int iGuildLevel		= 0;
			if( _data.Length>=0 )
			{
				for( int i=0; i<_data.Length; ++i )
					iGuildLevel		+= _data[i].iLevel;
			}
			int iMaxCount		= main.g_StringTable.GetInt("MarketMax","value")*iGuildLevel;
			int iCount			= iMaxCount-iUseCount;
			int iResMagic		= main.g_PlayerProp.iResMagic;
			int iResCrystal		= main.g_PlayerProp.iResCrystal;
			int iCrystalDiff	= main.g_PlayerProp.iResCrystal-main.g_PlayerProp.iResCrystalMax;
			int iMagicDiff		= main.g_PlayerProp.iResMagic-main.g_PlayerProp.iResMagicMax;
			int iBuy			= (int)(main.g_PlayerProp.iResCrystal/m_fUnitPrice);
			int iBlackBuy		= (int)(main.g_PlayerProp.iResCrystal/m_fBlackPrice);
			// Mode 0 is disabled if not even one unit is affordable, if fewer than 100 magic of
			// capacity is free, or if no allowance remains. For example, magic 950 of 1000 gives a
			// difference of -50, which is greater than -100, so the panel is disabled.
			if( iBuy<=0||iMagicDiff>-100||iCount==0 )
			{
				m_PanelMarket[0].m_Slider.SetStyleVisible(false);
				m_PanelMarket[0].m_Slider.m_bEnabled	= false;
				m_PanelMarket[0].m_BtnMax.m_bEnabled	= false;
				m_PanelMarket[0].m_BtnMin.m_bEnabled	= false;
			}
			else
			{
				m_PanelMarket[0].m_Slider.SetStyleVisible(true);
				m_PanelMarket[0].m_Slider.m_bEnabled	= true;
				m_PanelMarket[0].m_BtnMax.m_bEnabled	= true;
				m_PanelMarket[0].m_BtnMin.m_bEnabled	= true;
			}
			// Mode 1 is disabled when crystal capacity can't take 100 units' proceeds, when fewer
			// than 100 magic is held, or when no allowance remains.
			if( iCrystalDiff>(-100*m_fUnitPrice)||iResMagic<100||iCount==0 )
			{
				m_PanelMarket[1].m_Slider.SetStyleVisible(false);
				m_PanelMarket[1].m_Slider.m_bEnabled	= false;
				m_PanelMarket[1].m_BtnMax.m_bEnabled	= false;
				m_PanelMarket[1].m_BtnMin.m_bEnabled	= false;
			}
			else
			{
				m_PanelMarket[1].m_Slider.SetStyleVisible(true);
				m_PanelMarket[1].m_Slider.m_bEnabled	= true;
				m_PanelMarket[1].m_BtnMax.m_bEnabled	= true;
				m_PanelMarket[1].m_BtnMin.m_bEnabled	= true;
			}
			// Mode 2 ignores the allowance and depends only on affordability at the doubled price
			// and free magic capacity.
			if( iBlackBuy<=0||iMagicDiff>-100 )
			{
				m_PanelMarket[2].m_Slider.SetStyleVisible(false);
				m_PanelMarket[2].m_Slider.m_bEnabled	= false;
				m_PanelMarket[2].m_BtnMax.m_bEnabled	= false;
				m_PanelMarket[2].m_BtnMin.m_bEnabled	= false;
			}
			else
			{
				m_PanelMarket[2].m_Slider.SetStyleVisible(true);
				m_PanelMarket[2].m_Slider.m_bEnabled	= true;
				m_PanelMarket[2].m_BtnMax.m_bEnabled	= true;
				m_PanelMarket[2].m_BtnMin.m_bEnabled	= true;
			}
		}

	}
	//----------------------------------------------------
	public virtual void UpdateUI()
	{
		// Passing -1 for every argument reuses the stored price, status and used count, so the
		// ranges follow the player's current resources.
		SetValue(-1,-1,-1);
		for( int i=0; i<3; ++i )
			m_PanelMarket[i].Update();
		// Slider 0 is rounded here while sliders 1 and 2 are truncated below.
		int iValue	= Mathf.RoundToInt(m_PanelMarket[0].m_Slider.m_fValue);
		if( iValue!=m_iOldValue[0] )
		{
			// The count label shows the crystal amount, amount times unit price rounded; for
			// example, 300 at 2.5 shows 750.
			int iCount = Mathf.RoundToInt(iValue*m_fUnitPrice);
			m_PanelMarket[0].m_Edit.SetCaption(iValue.ToString());
			m_PanelMarket[0].m_Count.SetCaption(iCount.ToString());
			m_iOldValue[0]	= iValue;
		}
		// A zero or negative amount forces both labels to "0", resets the slider and disables the
		// button with the disabled colour.
		if( iValue<=0 )
		{
			m_PanelMarket[0].m_Edit.SetCaption("0");
			m_PanelMarket[0].m_Count.SetCaption("0");
			m_PanelMarket[0].m_Slider.m_fValue		= 0;
			m_BtnMarket[0].m_bEnabled				= false;
			m_BtnMarket[0].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
		}
		else
		{
			m_BtnMarket[0].m_bEnabled				= true;
			m_BtnMarket[0].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		}
		iValue		= (int)(m_PanelMarket[1].m_Slider.m_fValue);
		if( iValue!=m_iOldValue[1] )
		{
			int iCount = Mathf.RoundToInt(iValue*m_fUnitPrice);
			m_PanelMarket[1].m_Edit.SetCaption(iValue.ToString());
			m_PanelMarket[1].m_Count.SetCaption(iCount.ToString());
			m_iOldValue[1]	= iValue;
		}
		if( iValue<=0 )
		{
			m_PanelMarket[1].m_Edit.SetCaption("0");
			m_PanelMarket[1].m_Count.SetCaption("0");
			m_PanelMarket[1].m_Slider.m_fValue		= 0;
			m_BtnMarket[1].m_bEnabled				= false;
			m_BtnMarket[1].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
		}
		else
		{
			m_BtnMarket[1].m_bEnabled				= true;
			m_BtnMarket[1].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		}
		iValue		= (int)(m_PanelMarket[2].m_Slider.m_fValue);
		if( iValue!=m_iOldValue[2] )
		{
			// The third mode's crystal amount uses the doubled price.
			int iCount = Mathf.RoundToInt(iValue*m_fBlackPrice);
			m_PanelMarket[2].m_Edit.SetCaption(iValue.ToString());
			m_PanelMarket[2].m_Count.SetCaption(iCount.ToString());
			m_iOldValue[2]	= iValue;
		}
		if( iValue<=0 )
		{
			m_PanelMarket[2].m_Edit.SetCaption("0");
			m_PanelMarket[2].m_Count.SetCaption("0");
			m_PanelMarket[2].m_Slider.m_fValue		= 0;
			m_BtnMarket[2].m_bEnabled				= false;
			m_BtnMarket[2].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
		}
		else
		{
			m_BtnMarket[2].m_bEnabled				= true;
			m_BtnMarket[2].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		}
		// Enable states are set last, after ranges and labels are current.
		UpdateSlider();
	}
	//----------------------------------------------------
	public override void OnPaint(bool bVisible) 
	{
		if( bVisible )
		{
			// Dividing by timeScale measures real time, so at timeScale 0.5 each step counts
			// double; time only adds up while the tab is visible.
			m_fUpdateTime += Time.deltaTime/Time.timeScale;
			if( m_fUpdateTime>=s_fUpdateTime )
			{
				UpdateUI();
				m_fUpdateTime = 0;
			}
		}
	}
}

///////////////////////////////////////////////////////////////////////////////////
// 客户端经验数据
///////////////////////////////////////////////////////////////////////////////////
[Serializable]
public class medalexp
{
	public int medal;			// 累积领取军功数
	public int exp;				// 累积领取经验数
	public medalexp()
	{
		medal		= 0;
		exp			= 0;
	}
}
