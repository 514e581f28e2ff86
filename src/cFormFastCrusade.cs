/*
 * Lists raid bosses as clickable rows in a scroll panel and, when a row is clicked, enters that
 * raid. SetListFormServer rebuilds the rows from a server array. Each row is a clone of the
 * template bar captured in OnNewComponent, with the row's cSample_Bar stored in the bar's m_Value
 * and its position stored in m_iTag. OnBarClick highlights the row through ActivityBar and goes
 * straight into OnAddClick, which reads the selected sample, hands its raid ID and flag to the
 * raid forms, sends the server commands and hides the form. UpdateListData later refreshes one
 * row's count text in place.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using static TcpSocket;

[Serializable]
public class cFormFastCrusade : cGUIForm
{
    /// <summary>
    /// One list row: the bar panel and its labels indexed by eLABEL, plus the raid ID and flag that
    /// OnAddClick passes to the raid forms.
    /// </summary>
    [Serializable]
    public class cSample_Bar
	{
        public cGUILabel[] m_label;
		public cGUIPanel m_bar;

        public int m_iRaidID = default(int);
		public int m_iBossFlg = default(int);

        public cSample_Bar()
        {
            m_label = new cGUILabel[(int)cFormFastCrusade.eLABEL.COUNT];
        }

        /// <summary>
        /// Copies the template by cloning the bar and rebinding the labels from the clone's
        /// children, so each row has its own labels. Every child of the bar must be a cGUILabel
        /// whose m_iTag is an eLABEL index below COUNT, because the tag picks the slot.
        /// </summary>
        public virtual cFormFastCrusade.cSample_Bar Clone()
        {
            var _Sample = new cFormFastCrusade.cSample_Bar();

            _Sample.m_bar = this.m_bar.Clone() as cGUIPanel;

            foreach ( var _Obj in _Sample.m_bar.m_ChildList )
			{
				var _Label = _Obj as cGUILabel;
                _Sample.m_label[(int)_Label.m_iTag] = _Label;
            }

			_Sample.m_iRaidID  = this.m_iRaidID;
			_Sample.m_iBossFlg = this.m_iBossFlg;
			return _Sample;
        }
    }

    /// <summary>
    /// Slots of cSample_Bar.m_label; COUNT only sizes the array and is not a label.
    /// </summary>
    [Serializable]
    public enum eLABEL : int
	{
        SECTION,
        NAME,
        NUMBER,
        COUNT,
    }



	/// <summary>
	/// Template row filled in by OnNewComponent; AddNode clones it for each listed boss and never
	/// adds the template itself to the list.
	/// </summary>
	public cFormFastCrusade.cSample_Bar m_sample;
    public cGUIPanel m_panel;
	public cGUIScrollPanel m_SP;
	public cGUIPanel m_title;
	public cGUIButton m_close;
	/// <summary>
	/// Normal background of the template bar, cached in OnReady so that ActivityBar can restore it
	/// on unselected rows after a highlight has overwritten it.
	/// </summary>
	public Texture2D nodetexB;
	/// <summary>
	/// Vertical gap between rows and above the first row. It is set in CalcSize, so rows added
	/// before that call use 0.
	/// </summary>
	public float SampleStepY;
	/// <summary>
	/// Index of the selected row in m_SP.m_ChildList, or -1 for none. It equals the row's m_iTag
	/// because rows are only appended and the list is only cleared as a whole.
	/// </summary>
	public int m_iSelectBar;

    public cFormFastCrusade()
    {
        m_sample = new cFormFastCrusade.cSample_Bar();
		m_iSelectBar = -1;
    }

    /// <summary>
    /// Sets the row spacing and empties the scroll panel, so any listed rows are gone until
    /// SetListFormServer runs again.
    /// </summary>
    override public void CalcSize(Vector2 scale, float rate)
    {
        base.CalcSize(scale, rate);

        var bar_rect = m_sample.m_bar.m_Rect;

        SampleStepY = 10;

        m_SP.m_ChildList.Clear();
        m_SP.OnReady();
    }

    override public void OnNewComponent(cGUIBase obj)
	{
        // Splits the tag into decimal digits: tag 123 gives childIndex 1, parentIndex 2 and
        // currentIndex 3. Only currentIndex, the ones digit, is used below, as the label slot.
        int childIndex = (int)obj.m_iTag / 100;
        int parentIndex = ( (int)obj.m_iTag - childIndex * 100) / 10;
        int currentIndex = (int)obj.m_iTag % 10;

        string id = obj.m_ID;

        if ( id == "base" )
		{
            m_panel = obj as cGUIPanel;
        }
        else
        if ( id == "title" )
        {
            m_title = obj as cGUIPanel;
        }
        else
        if ( id == "lb" )
        {
            m_sample.m_label[currentIndex] = obj as cGUILabel;
            obj.SetIgnoreMouse(IGNORE_MOUSE.OnlyMouse);
        }
        else
        if ( id == "sp" )
        {
            m_SP = obj as cGUIScrollPanel;
        }
        else
        if ( id == "bar" )
        {
            m_sample.m_bar = obj as cGUIPanel;
            // A click selects the bar by its m_iTag, which AddNode sets to the row index.
            obj.m_OnMouseClick = _Obj => OnBarClick(_Obj as cGUIPanel);
        }
        else
        if ( id == "close" )
        {
			m_close = obj as cGUIButton;
			obj.m_OnMouseClick = OnCloseClick;
		}
	}

    override public void OnReady()
    {
        OnLanguage();

		// Must run after OnNewComponent has supplied the bar whose background is cached here.
		nodetexB = m_sample.m_bar.m_GUIStyle.normal.background;
	}

    override public void OnLanguage()
	{
        String _String = null;

        _String = main.g_StringTable.GetMessage("fastcrusade_0000");
		m_title.SetCaption(_String);
	}

    /// <summary>
    /// OnShow and OnHide mirror each other: camera window control, camera button control and 2D map
    /// control are switched off while the form is shown and back on when it is hidden.
    /// </summary>
    override public void OnShow()
    {
		cCityCameraSetting.ToggleControl(CONTROL_MODE.window, false);
		cCityCameraSetting.ToggleControl(CONTROL_MODE.button, false);

		// 戰鬥中，卷軸速度與移動
		main.g_2DMapManager.m_bCanCtrl = false;
	}

    override public void OnHide()
    {
		cCityCameraSetting.ToggleControl(CONTROL_MODE.window, true);
		cCityCameraSetting.ToggleControl(CONTROL_MODE.button, true);

		// 戰鬥中，卷軸速度與移動
		main.g_2DMapManager.m_bCanCtrl = true;
	}

	virtual public void OnBarClick(cGUIPanel obj)
	{
		// A click on the already selected row is ignored. Any other row is highlighted and then
		// entered at once through OnAddClick, which needs m_iSelectBar set first.
		if ( this.m_iSelectBar == obj.m_iTag )
			return;

		this.m_iSelectBar = (int)obj.m_iTag;

        ActivityBar(m_iSelectBar);
        OnAddClick(null);
	}

    virtual public void OnCloseClick(cGUIBase obj)
    {
        // Empties the list and the selection and sends the command. It then brings to the front
        // the raid form that matches the current area type; for any other area type, no form is
        // raised before hiding.
        m_SP.m_ChildList.Clear();
		
		MudServerMgr.SInput.SendData("party 12");
		
		m_iSelectBar = -1;
		
		// 確保關閉界面後切換至戰報界面
		cGUIForm _cGUIForm;
		
		if ( main.g_PlayerProp.iAreaType == (int)AREA_TYPE.PVE_RAID_01 )
		{
			_cGUIForm = main.g_DesktopGame.GetForm(typeof(cFormRaid01));
			(_cGUIForm as cFormRaid01).ShowToFront();
		}
		if ( main.g_PlayerProp.iAreaType == (int)AREA_TYPE.PVE_RAID_02 )
		{
			_cGUIForm = main.g_DesktopGame.GetForm(typeof(cFormRaid02));
			(_cGUIForm as cFormRaid02).ShowToFront();
		}
		
		Hide();
	}

    virtual public void OnResultBuyAction(int iSel)
	{
		// Only choice 0 acts. With less than 5 gold, a cFormMultiUse prompt is shown with
		// StoreCallBack as its handler; otherwise a server wait starts before the buy_token
		// request is sent.
		if ( iSel == 0 )
		{
			if ( 5 > main.g_PlayerProp.iResGold )
			{
				var _CForm = (cFormMultiUse)main.g_DesktopGame.GetForm(typeof(cFormMultiUse));

				if (_CForm != null)
				{
					_CForm.m_OnSelected = StoreCallBack;
					_CForm.SetContent(string.Empty, main.g_StringTable.GetMessage("multiuse", 3));
					_CForm.Popup();
				}
			}
			else
			{
				cLoadingControl.WaitServerMsg();
                TcpSocket.MudServerMgr.SInput.SendData("buy_token 2");
			}
		}
	}

	virtual public void StoreCallBack(int btn)
	{
		// Button 0 of the prompt hands off to CashFlowControl; other buttons do nothing.
		if ( btn == 0 )
			main.g_PlayerProp.CashFlowControl();
	}

	virtual public void OnAddClick(cGUIButton obj)
    {
		// Nothing happens without a selection.
		if ( m_iSelectBar == -1 )
			return;

		if ( main.g_PlayerProp.iToken == 0  && main.g_PlayerProp.iFreeToken05 == 0 )
		{}
		
		// 緊急處理200ms的時間差
		cCityServerUpdate.DisableMap();
		c2DMapServerUpdate.DisableMap();

		// The area type is set before the forms below are prepared, and OnCloseClick reads this
		// same field to choose which raid form to raise.
		main.g_PlayerProp.iAreaType = (int)AREA_TYPE.PVE_RAID_01;

		MudServerMgr.SRecall.SendData(11804, 0, 0);

        object _Obj = null;

        _Obj = main.g_DesktopGame.GetForm(typeof(cFormRaid01));
        (_Obj as cFormRaid01).SetBackGround();


        // 進入前先確保常駐UI已Show
        cGUIForm _Form;

        _Form = main.g_DesktopGame.GetForm(typeof(cFormMainTop));
        (_Form as cFormMainTop).ShowToFront();


        // 換音樂
        main.g_SoundManger.PlayBGM( main.g_StringTable.GetString("10704001", "area_bgm") );


        // 設定聊天頻道
        main.g_PlayerProp.iSection_old = main.g_PlayerProp.iSection_Max;
        main.g_PlayerProp.iChapter_old = main.g_PlayerProp.iChapter_Max;

        MudServerMgr.SInput.SendData("party 12");

        // The selected row is read through m_Value before the list is cleared below, because Clear
        // removes the panel it comes from. m_iSelectBar must be a valid index at this point.
        cGUIPanel _CGUIPanel = (cGUIPanel)m_SP.m_ChildList[m_iSelectBar];
        cFormFastCrusade.cSample_Bar _Sample = (cFormFastCrusade.cSample_Bar)_CGUIPanel.m_Value;
        
        _Obj = main.g_DesktopGame.GetForm(typeof(cFormRaidBoss));
        (_Obj as cFormRaidBoss).SetUiData(_Sample.m_iRaidID, _Sample.m_iBossFlg);

		_Obj = main.g_DesktopGame.GetForm(typeof(cFormRaidPartyList));
        (_Obj as cFormRaidPartyList).SetUiData(_Sample.m_iRaidID, _Sample.m_iBossFlg);

        // The raid ID is appended as text; for example, raid 5 sends "party 9 5".
        MudServerMgr.SInput.SendData("party 9 " + _Sample.m_iRaidID);
		
		// Resets the list and the selection so that the next open starts empty.
		m_SP.m_ChildList.Clear();
		m_iSelectBar = -1;

        Hide();
    }

    /// <summary>
    /// Builds one row from a clone of the template and appends it. The row's index is the list
    /// length before the append.
    /// </summary>
    virtual public void AddNode(int bossID, int iNum, int iFlg, int iCount)
    {
		cFormFastCrusade.cSample_Bar _Sample = m_sample.Clone();
		
		int _iSelect = m_SP.m_ChildList.length;

        Rect _Rect = _Sample.m_bar.m_Rect;

        String _String = null;

		// The section number counts down from iCount: with iCount 3, the rows get 3, 2 and 1 in
		// the order they are added.
		_String = string.Format(main.g_StringTable.GetMessage("fastcrusade_0002"), (iCount - _iSelect));
		_Sample.m_label[(int)cFormFastCrusade.eLABEL.SECTION].SetCaption(_String);

		// The name text is "Lv." plus the level, a space and the name, with both values looked up
		// by the boss ID.
		_String = "Lv." + main.g_StringTable.GetString(bossID.ToString(), "rd_mob_lv") + " ";
		_String = _String + main.g_StringTable.GetString(bossID.ToString(), "raid_mob_name");
		_Sample.m_label[(int)cFormFastCrusade.eLABEL.NAME].SetCaption(_String);
		
		// [消滅]
		_String = main.g_StringTable.GetMessage("fastcrusade_0005");

		// [未挑戰]
		if ( iNum == 0 )
		{
			// A zero count prepends message fastcrusade_0004 and uses color 90701001, the same
			// color ActivityBar gives unselected rows. Otherwise message fastcrusade_0003,
			// formatted with the count, is prepended, and color 90701007, the selected-row color,
			// is used. Message fastcrusade_0005 is the suffix in both cases.
			_String = main.g_StringTable.GetMessage("fastcrusade_0004") + _String;
			_Sample.m_label[(int)cFormFastCrusade.eLABEL.SECTION].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			_Sample.m_label[(int)cFormFastCrusade.eLABEL.NAME   ].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			_Sample.m_label[(int)cFormFastCrusade.eLABEL.NUMBER ].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		}
		else
		{
			_String = string.Format(main.g_StringTable.GetMessage("fastcrusade_0003"), iNum) + _String;
			_Sample.m_label[(int)cFormFastCrusade.eLABEL.SECTION].SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
			_Sample.m_label[(int)cFormFastCrusade.eLABEL.NAME   ].SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
			_Sample.m_label[(int)cFormFastCrusade.eLABEL.NUMBER ].SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
		}

		_Sample.m_label[(int)cFormFastCrusade.eLABEL.NUMBER].SetCaption(_String);

		// Storing the sample on its bar lets ActivityBar, OnAddClick and UpdateListData recover
		// the row data from the panel alone.
		_Sample.m_bar.m_Value = _Sample;

		_Sample.m_iRaidID  = bossID;
		_Sample.m_iBossFlg = iFlg;
		
		_Sample.m_bar.m_iTag = _iSelect;
        // Rows stack from the top: with SampleStepY 10 and a bar height of 40, row 2 sits at 10 +
        // 2 * (10 + 40) = 110.
        _Rect.y = SampleStepY + (_iSelect * (SampleStepY + _Rect.height));
		_Sample.m_bar.m_Rect = _Rect;

        m_SP.m_ChildList.Add(_Sample.m_bar);
    }

	/// <summary>
	/// Highlights row iNum by copying its hover background into its normal background and
	/// recoloring its labels, and resets all other rows. An iNum at or past the row count changes
	/// nothing, while -1 matches no row and so unhighlights every row.
	/// </summary>
	virtual public void ActivityBar(int iNum)
	{
        UnityScript.Lang.Array _CArray = m_SP.m_ChildList;

        int _iCount = _CArray.length;

        if ( iNum >= _iCount )
            return;

        for ( int i=0; i<_iCount; ++i )
        {
            cGUIPanel _CGUIPanel = (cGUIPanel)_CArray[i];

            cFormFastCrusade.cSample_Bar _Sample = (cFormFastCrusade.cSample_Bar)_CGUIPanel.m_Value;

			if ( i == iNum )
			{// 選中
				_Sample.m_bar.m_GUIStyle.normal.background = _Sample.m_bar.m_GUIStyle.hover.background;
				_Sample.m_label[(int)cFormFastCrusade.eLABEL.SECTION].SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
				_Sample.m_label[(int)cFormFastCrusade.eLABEL.NAME   ].SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
				_Sample.m_label[(int)cFormFastCrusade.eLABEL.NUMBER ].SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
			}
			else
			{// 取消
				_Sample.m_bar.m_GUIStyle.normal.background = nodetexB;
				_Sample.m_label[(int)cFormFastCrusade.eLABEL.SECTION].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
				_Sample.m_label[(int)cFormFastCrusade.eLABEL.NAME   ].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
				_Sample.m_label[(int)cFormFastCrusade.eLABEL.NUMBER ].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			}
        }
	}

	virtual public void Clear()
	{
		m_SP.m_ChildList.Clear();
		m_iSelectBar = -1;
	}

	virtual public void SetListFormServer(MudDataMixedArray array)
	{
		// Clearing first restarts the row indices at 0; AddNode uses these indices for tags,
		// positions and section numbers.
		Clear();

		MudDataMixedArray _mArray = null;

		int _iTotalCount = array.GetCount();

		int _iIndex;
		int _iBossID;
		int _iNum;
		int _iBossFlg;

		// 從boss開
		for ( _iIndex=_iTotalCount-1; _iIndex>=0; --_iIndex )
		{
			// Items 0, 1 and 2 of each entry are the boss ID, the count and the flag. The array is
			// walked from its last item, so server item k gets section number k + 1 and the last
			// server item becomes the top row.
			_mArray = array.GetItem_MIXEDARRAY(_iIndex);

			_iBossID = _mArray.GetItem_INT(0);
			_iNum = _mArray.GetItem_INT(1);
			_iBossFlg = _mArray.GetItem_INT(2);

			AddNode(_iBossID, _iNum, _iBossFlg, _iTotalCount);
		}

		// The scroll panel is readied once, after all rows have been added.
		m_SP.OnReady();
    }

	/// <summary>
	/// Finds the first row whose raid ID matches and rewrites its flag, count text and colors the
	/// same way AddNode does; array item 0 is the count and item 1 is the flag. The section and
	/// name captions stay unchanged, and an unknown raid ID changes nothing.
	/// </summary>
	virtual public void UpdateListData(int raidID, MudDataMixedArray array)
    {
		UnityScript.Lang.Array _CArray = m_SP.m_ChildList;
        int _iCount = _CArray.length;

        int _i;
        cGUIPanel         _CGUIPanel = null;
        cFormFastCrusade.cSample_Bar _Sample   = null;

		int _iNum = array.GetItem_INT(0);
		int _iBossFlg = array.GetItem_INT(1);

        String _String = null;

        for ( _i=0; _i<_iCount; ++_i )
        {
            _CGUIPanel = (cGUIPanel)_CArray[_i];
            _Sample   = (cFormFastCrusade.cSample_Bar)_CGUIPanel.m_Value;

			if ( _Sample.m_iRaidID == raidID )
			{
				_Sample.m_iBossFlg = _iBossFlg;

				// [消滅]
				_String = main.g_StringTable.GetMessage("fastcrusade_0005");

				// [未挑戰]
				if ( _iNum == 0 )
				{
					_String = main.g_StringTable.GetMessage("fastcrusade_0004") + _String;
					_Sample.m_label[(int)cFormFastCrusade.eLABEL.SECTION].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
					_Sample.m_label[(int)cFormFastCrusade.eLABEL.NAME   ].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
					_Sample.m_label[(int)cFormFastCrusade.eLABEL.NUMBER ].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
				}
				else
				{

					_String = string.Format(main.g_StringTable.GetMessage("fastcrusade_0003"), _iNum) + _String;
					_Sample.m_label[(int)cFormFastCrusade.eLABEL.SECTION].SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
					_Sample.m_label[(int)cFormFastCrusade.eLABEL.NAME   ].SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
					_Sample.m_label[(int)cFormFastCrusade.eLABEL.NUMBER ].SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
				}

				_Sample.m_label[(int)cFormFastCrusade.eLABEL.NUMBER].SetCaption(_String);

				break;
			}
		}
	}
}
