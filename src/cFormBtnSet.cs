/*
 * Builds a pop-up grid of menu buttons from fifteen slots. OnReady calls ResetBtn, which clones
 * the t_Btn template into every slot with scaled rects and hides it. It then calls InitBtn, which
 * gives each slot its icons, a badge flag, and a form type or common-tab index to open. Callers
 * pick buttons with ResetBtnArray and AddBtn before showing the form. OnShow lays the buttons out
 * in rows of up to i_Wrap and locks camera controls and 2D map control; OnBtnClick and OnClose
 * unlock them. OnUpdate keeps the mail badge current while the form is visible.
 */
using UnityEngine;
using System;
using UnityScript.Lang;
using Boo.Lang;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class cFormBtnSet : cGUIForm
{
	//Particular Value
	public int i_Wrap;
	
	/// <summary>
	/// These four arrays are indexed by slot, which is the eBtnSet value. Each slot has a form type
	/// to open, a common-tab index (-1 for none), a badge flag and a cloned button panel.
	/// </summary>
	public Type[] m_BtnArray;
	public int[] m_BtnCommon;
	public bool[] b_ShowNum;
	public cGUIPanel[] m_BtnIcon;
	/// <summary>
	/// m_Btn holds the panels picked by AddBtn in display order; m_Num holds the first child label
	/// of each, at the same index.
	/// </summary>
	public Array m_Btn;
	public Array m_Num;
	
	//Component
	public cGUIPanel t_Btn;
	public cGUIPanel m_Title;
	public cGUIPanel m_Base;
	public cGUILabel t_Num;
	
	public Action<eBtnSet> m_BtnClickFunction;

	public cFormBtnSet()
	{
		i_Wrap = 4;
		m_BtnArray = new Type[15];
		m_BtnCommon = new int[15];
		b_ShowNum = new bool[15];
		m_BtnIcon = new cGUIPanel[15];
		m_Btn = new Array();
		m_Num = new Array();
	}

	public override void OnNewComponent(cGUIBase obj)
	{
		switch(obj.m_ID)
		{
		    case "Btn":
				t_Btn = obj as cGUIPanel;
				t_Btn.m_OnMouseClick = new AnonymousDelegate_cGUIBase(this.OnBtnClick);
				break;
			case "close":
				obj.m_OnMouseClick = new AnonymousDelegate_cGUIBase(this.OnClose);
				break;
			case "Label":
				m_Title = obj as cGUIPanel;
				m_Title.SetIgnoreMouse(true);
				break;	
			case "base":
				m_Base = obj as cGUIPanel;
				break;	
			case "Num":
				t_Num = obj as cGUILabel;
				t_Num.SetShadowMode(0);
				break;
			default:
				break;
		}
	}
	
	public virtual void ResetBtn()
	{
		// Every call rebuilds all fifteen slots from the template, so earlier icons are replaced.
		// Each slot starts hidden with no common tab.
		for (int i = 0; i < 15; i++)
		{
			m_BtnIcon[i] = new cGUIPanel();
			m_BtnIcon[i].m_GUIStyle = new GUIStyle();
			t_Btn.CopyTo(m_BtnIcon[i]);
			m_BtnIcon[i].m_Rect = main.g_DesktopGame.GetScaleRect(m_BtnIcon[i].m_Rect);
			(m_BtnIcon[i].m_ChildList[0] as cGUILabel).m_Rect = main.g_DesktopGame.GetScaleRect((m_BtnIcon[i].m_ChildList[0] as cGUILabel).m_Rect);
			// The tag stores the slot index; OnBtnClick and OnUpdate use it to index the per-slot
			// arrays.
			m_BtnIcon[i].m_iTag = i;
			m_BtnIcon[i].SetVisible(false);
			// -1 marks a slot with no common tab; InitBtn then gives one to slots 0, 1, 3, 7 and
			// 13.
			m_BtnCommon[i] = -1;
		}
	}
	public virtual void InitBtn()
	{
		var _IconPath = "";
        //Set
		m_BtnArray[0] = null;
		m_BtnCommon[0] = (int)eFormCommonTab.eTabItemPackage;
		b_ShowNum[0] = false;
		//Item
		_IconPath = "Assets/Resources/Interface/Texture/Btn025.tga";
		m_BtnIcon[0].SetIcon(_IconPath);
		_IconPath = "Assets/Resources/Interface/Texture/Btn026.tga";
		m_BtnIcon[0].SetHoverIcon(_IconPath);
		
		//Help
		m_BtnArray[1] = null;
		m_BtnCommon[1] = (int)eFormCommonTab.eTabSystem;
		b_ShowNum[1] = false;
		//Item
		_IconPath = "Assets/Resources/Interface/Texture/Btn015.tga";
		m_BtnIcon[1].SetIcon(_IconPath);
		_IconPath = "Assets/Resources/Interface/Texture/Btn016.tga";
		m_BtnIcon[1].SetHoverIcon(_IconPath);
	
		//Setting
		m_BtnArray[2] = typeof(cFormGameSettings);
		b_ShowNum[2] = false;
		//Item
		_IconPath = "Assets/Resources/Interface/Texture/Btn216.tga";
		m_BtnIcon[2].SetIcon(_IconPath);
		_IconPath = "Assets/Resources/Interface/Texture/Btn217.tga";
		m_BtnIcon[2].SetHoverIcon(_IconPath);
		
		//Mail
		m_BtnArray[3] = null;
		m_BtnCommon[3] = (int)eFormCommonTab.eTabSysMail;
		// Only slot 3 has its badge flag set, so it is the only button that shows the new-mail
		// count in OnUpdate.
		b_ShowNum[3] = true;
		//Item
		_IconPath = "Assets/Resources/Interface/Texture/Btn009.tga";
		m_BtnIcon[3].SetIcon(_IconPath);
		_IconPath = "Assets/Resources/Interface/Texture/Btn035.tga";
		m_BtnIcon[3].SetHoverIcon(_IconPath);

		//Emporium
		m_BtnArray[4] = typeof(cFormEmporium);
		b_ShowNum[4] = false;
		//Item
		_IconPath = "Assets/Resources/Interface/Texture/Btn208.tga";
		m_BtnIcon[4].SetIcon(_IconPath);
		_IconPath = "Assets/Resources/Interface/Texture/Btn209.tga";
		m_BtnIcon[4].SetHoverIcon(_IconPath);
		
        //VIP
        m_BtnArray[5] = typeof(cFormVIP);
        b_ShowNum[5] = false;
        //Item
        _IconPath = "Assets/Resources/Interface/Texture/Btn210.tga";
        m_BtnIcon[5].SetIcon(_IconPath);
        _IconPath = "Assets/Resources/Interface/Texture/Btn211.tga";
        m_BtnIcon[5].SetHoverIcon(_IconPath);
		//GM Command
		m_BtnArray[6] = null;
		b_ShowNum[6] = false;
		//Item
		_IconPath = "Assets/Resources/Interface/Texture/Btn212.tga";
		m_BtnIcon[6].SetIcon(_IconPath);
		_IconPath = "Assets/Resources/Interface/Texture/Btn213.tga";
		m_BtnIcon[6].SetHoverIcon(_IconPath);

		m_BtnArray[7] = null;
		m_BtnCommon[7] = (int)eFormCommonTab.eTabSignIn;
		b_ShowNum[7] = false;
		//Item
		_IconPath = "Assets/Resources/Interface/Texture/Btn214.tga";
		m_BtnIcon[7].SetIcon(_IconPath);
		_IconPath = "Assets/Resources/Interface/Texture/Btn215.tga";
		m_BtnIcon[7].SetHoverIcon(_IconPath);
		
		
		//Target
		m_BtnArray[8] = null;
		b_ShowNum[8] = false;
		//Item
		_IconPath = "Assets/Resources/Interface/Texture/Btn023.tga";
		m_BtnIcon[8].SetIcon(_IconPath);
		_IconPath = "Assets/Resources/Interface/Texture/Btn024.tga";
		m_BtnIcon[8].SetHoverIcon(_IconPath);
		
		
		m_BtnArray[10] = null;
		b_ShowNum[10] = false;
		_IconPath = "Assets/Resources/Interface/Texture/Btn128.tga";
		m_BtnIcon[10].SetIcon(_IconPath);
		_IconPath = "Assets/Resources/Interface/Texture/Btn129.tga";
		m_BtnIcon[10].SetHoverIcon(_IconPath);
		
		
		//Ranking
		m_BtnArray[11] = null;
		b_ShowNum[11] = false;
		//Item
		_IconPath = "Assets/Resources/Interface/Texture/Btn226.tga";
		m_BtnIcon[11].SetIcon(_IconPath);
		_IconPath = "Assets/Resources/Interface/Texture/Btn227.tga";
		m_BtnIcon[11].SetHoverIcon(_IconPath);
		
		//Diary
		m_BtnArray[9] = null;
		b_ShowNum[9] = false;
		//Item
		_IconPath = "Assets/Resources/Interface/Texture/Btn126.tga";
		m_BtnIcon[9].SetIcon(_IconPath);
		_IconPath = "Assets/Resources/Interface/Texture/Btn127.tga";
		m_BtnIcon[9].SetHoverIcon(_IconPath);
		
		//World
		m_BtnArray[12] = null;
		b_ShowNum[12] = false;
		//Item
		_IconPath = "Assets/Resources/Interface/Texture/Btn145.tga";
		m_BtnIcon[12].SetIcon(_IconPath);
		_IconPath = "Assets/Resources/Interface/Texture/Btn146.tga";
		m_BtnIcon[12].SetHoverIcon(_IconPath);
		
		//Troop
		m_BtnArray[13] = null;
		m_BtnCommon[13] = (int)eFormCommonTab.eTabTroop;
		b_ShowNum[13] = false;
		//Item
		_IconPath = "Assets/Resources/Interface/Texture/Btn013.tga";
		m_BtnIcon[13].SetIcon(_IconPath);
		_IconPath = "Assets/Resources/Interface/Texture/Btn014.tga";
		m_BtnIcon[13].SetHoverIcon(_IconPath);
		
		//Promotion
		m_BtnArray[14] = null;
		b_ShowNum[14] = false;
		//Item
		_IconPath = "Assets/Resources/Interface/Texture/Promotion_1.tga";
		m_BtnIcon[14].SetIcon(_IconPath);
		_IconPath = "Assets/Resources/Interface/Texture/Promotion_2.tga";
		m_BtnIcon[14].SetHoverIcon(_IconPath);		
	}
	
	public override void OnReady()
	{
		ResetBtn();
		InitBtn();
		m_Title.SetCaption(main.g_StringTable.GetMessage("commontab_hero_0003"));
	}
	
	public virtual void OnBtnClick(cGUIBase obj)
	{		
		// A click first restores camera controls 2 and 3 and 2D map control, which OnShow turned
		// off, and then hides the form.
		cCityCameraSetting.ToggleControl(2, true);
		cCityCameraSetting.ToggleControl(3,true);
		main.g_2DMapManager.m_bCanCtrl = true;
		Hide();		
		var TagID =  obj.m_iTag;
    	cGUIForm _Form = null;		
		// A slot with no form type but a common tab opens that tab in the common form and returns
		// without calling m_BtnClickFunction. A slot with neither falls through to the callback.
		if (m_BtnArray[TagID] == null) //用eFormCommon來處理
		{			
			if (m_BtnCommon[TagID] != -1)
			{
				_Form = main.g_DesktopGame.GetForm(typeof(cFormCommon));
				if (_Form!=null)
					(_Form as cFormCommon).ShowTab((eFormCommonTab)m_BtnCommon[TagID]);
				return;
			}
			
		}
		else
		{
			if (m_BtnArray[TagID].GetType() != typeof(cFormCommonTab))
			{
				_Form = main.g_DesktopGame.GetForm(m_BtnArray[TagID]);
				if (_Form!=null)
					_Form.ShowToFront();
			}
		}
		
		// The callback gets the slot index cast back to eBtnSet; forms opened by type also reach
		// it.
		if (m_BtnClickFunction != null)
		{
			m_BtnClickFunction((eBtnSet)TagID);
		}
	}
	public virtual void OnClose (cGUIBase obj)
	{
		cCityCameraSetting.ToggleControl(2, true);
		cCityCameraSetting.ToggleControl(3,true);
		main.g_2DMapManager.m_bCanCtrl = true;
		Hide();
	}
	
	public virtual void ResetBtnArray(int i_newWrap)
	{
		// Clears the callback, the base panel's children and the picked buttons; AddBtn calls must
		// follow before the next OnShow.
		i_Wrap = i_newWrap;
		m_BtnClickFunction = null;
		m_Base.m_ChildList.Clear();
		m_Btn.Clear();
		m_Num.Clear();
	}
	
	public virtual void ResetBtnArray ()
	{
		ResetBtnArray(4);
	}
	
	public virtual void AddBtn(eBtnSet index)
	{
		// The badge label is taken as child 0 of the slot panel, matching the child that ResetBtn
		// scales.
		m_Btn.Add(m_BtnIcon[(int)index]);
		m_Num.Add(m_BtnIcon[(int)index].m_ChildList[0] as cGUILabel);
	}
	
	public override void OnHide()
	{

	}

	public override void OnShow ()
	{
		// Columns are capped at the button count; with i_Wrap 4 and 3 buttons, the row is centred
		// as three wide.
		int i_RealWrap = i_Wrap <= m_Btn.Count ? i_Wrap : m_Btn.Count;
		
		// Base_x is half the width left over after the columns, each one button width plus 30
		// scaled units. Example at scale 1: base width 600, button width 100, 3 columns gives (600
		// - 3*130)/2 = 105.
		float Base_x = (m_Base.m_Rect.width - i_RealWrap*(m_BtnIcon[0].m_Rect.width + main.g_DesktopGame.GetScaleRate() * 30)) / 2;
		// The row count is (count - 1) / i_Wrap + 1 with integer division, so 6 buttons with a
		// wrap of 4 give 2 rows. Each row takes the button height plus 20 scaled units, and the
		// title height is also subtracted.
		float Base_y = (m_Base.m_Rect.height - m_Title.m_Rect.height -((m_Btn.Count - 1) / i_Wrap + 1) * (t_Btn.m_Rect.height + main.g_DesktopGame.GetScaleRate() * 20)) / 2;
		
		
		
		// Button i goes to column i % i_RealWrap and row i / i_Wrap; with the numbers above,
		// button 1 lands at x = 15 + 105 + 130 = 250.
		for(int i = 0; i <m_Btn.Count; i++)
		{
			(m_Btn[i] as cGUIPanel).m_Rect.x = main.g_DesktopGame.GetScaleRate() * 15 + Base_x + i % i_RealWrap * (m_BtnIcon[0].m_Rect.width + main.g_DesktopGame.GetScaleRate()*30);
			(m_Btn[i] as cGUIPanel).m_Rect.y = main.g_DesktopGame.GetScaleRate() * 10 + m_Title.m_Rect.height + Base_y + i / i_Wrap * (m_BtnIcon[0].m_Rect.height + main.g_DesktopGame.GetScaleRate()*20);
			(m_Btn[i] as cGUIPanel).SetVisible(true);
			Debug.Log("" + i + "th x : " + (m_Btn[i] as cGUIPanel).m_Rect.x + " y : " + (m_Btn[i] as cGUIPanel).m_Rect.y);
			m_Base.m_ChildList.Add(m_Btn[i]);	//ChildList裡面存的 != btn data 所以依序check是不會跑的
		}
		// While the form is shown, camera controls 2 and 3 and 2D map control are turned off.
		cCityCameraSetting.ToggleControl(2, false);
		cCityCameraSetting.ToggleControl(3,false);
		main.g_2DMapManager.m_bCanCtrl = false;
	}

	public override void OnUpdate ()
	{
		base.OnUpdate();
		if (!IsVisible())
			return;
		// m_Num[i] belongs to m_Btn[i], while the button's tag gives the slot used to read
		// b_ShowNum.
		for (int i = 0; i < m_Btn.Count; i++)
		{
			int btnID = (m_Btn[i] as cGUIPanel).m_iTag;
			if (b_ShowNum[btnID] == true)
			{
				// The badge is hidden when there is no new mail or the mail view is flagged open.
				if (main.g_PlayerProp.m_iHasNewMail != 0 && !main.g_PlayerProp.m_bMailOpen)
				{
					var _Num = main.g_PlayerProp.m_iHasNewMail;
					(m_Num[i] as cGUILabel).SetVisible(true);
					// Counts above 9 show "N", so the badge keeps one character; 12 shows "N" and
					// 7 shows "7".
					if (_Num > 9)
						(m_Num[i] as cGUILabel).SetCaption("N");
					else
						(m_Num[i] as cGUILabel).SetCaption(_Num.ToString());
					(m_Num[i] as cGUILabel).SetShadowMode(0);
				}
				else
					(m_Num[i] as cGUILabel).SetVisible(false);
			}
			else
				(m_Num[i] as cGUILabel).SetVisible(false);
		}
	}
}
