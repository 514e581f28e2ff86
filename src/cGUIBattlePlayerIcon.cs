/*
 * Builds and drives one player's entry in a battle roster: a 210 by 80 panel whose child panels
 * are a background, a selection frame, a name label, a troop count, a faction icon, a flashing
 * break overlay and a loser overlay. OnReady creates every child with sizes taken from the panel's
 * own rect, so that size must be set first, and then adds them to m_ChildList, which CalcSize
 * walks to rescale them. SetPlayerData fills in the name, faction and count. ShowSelect, ShowLose
 * and Showchampion switch overlays or the background. ShowBreakIcon arms a timer that OnUpdate
 * uses to step the break overlay's alpha through SetAlpha.
 */
using UnityEngine;
using System;

[System.Serializable]
public class cGUIBattlePlayerIcon : cGUIPanel {
        public cGUIPanel m_CountryIcon;      		// 小圖示 - 國家Icon
	public cGUIPanel m_LoserIcon;
        public cGUILabel m_PlayerNameLabel;             // 大圖示 - 玩家名稱
        public cGUIPanel m_NumberIcon;                  // 大圖示 - 圓圈兵力
        public cGUIPanel m_SeletcIcon;                  // 大圖示 - 拉框
        public cGUIPanel m_PanelBase;                  // 大圖示 - 底圖
        public cGUIPanel m_BreakIcon;
	/// <summary>
	/// Only the value 1 makes OnUpdate flash the break overlay; any other value is stored but
	/// leaves the overlay's alpha where it was.
	/// </summary>
	public int m_iBreakType = 0;            	// 1:閘道  2:跨戰線
	/// <summary>
	/// Holds the Time.time of the last flash step, or of the ShowBreakIcon call. OnUpdate compares
	/// it with the current time to space the steps about 0.05 seconds apart.
	/// </summary>
	public float m_iTimeNow = 0;

        /// <summary>
        /// The default 210 by 80 size is what OnReady scales every child rect from, so a different
        /// size must be set before OnReady runs.
        /// </summary>
        public cGUIBattlePlayerIcon() {
                if (m_ChildList == null) m_ChildList = new UnityScript.Lang.Array();
                m_Rect.width = 210;
                m_Rect.height = 80;
        }

        public override void OnReady() {
                // 選取框架
                m_SeletcIcon = new cGUIPanel();
                m_SeletcIcon.m_GUIStyle = new GUIStyle();
                m_SeletcIcon.m_GUIStyle.border.top = 5;
                m_SeletcIcon.m_GUIStyle.border.bottom = 5;
                m_SeletcIcon.m_GUIStyle.border.left = 5;
                m_SeletcIcon.m_GUIStyle.border.right = 5;
                m_SeletcIcon.SetIgnoreMouse(true);
                // The frame covers 99% by 98% of the panel, which is 207.9 by 78.4 at the default
                // size.
                m_SeletcIcon.m_Rect = new Rect(0, 0, m_Rect.width * 0.99f, m_Rect.height * 0.98f);
                m_SeletcIcon.SetIcon("Assets/Resources/Interface/Texture/Add013");
                // Stays hidden until ShowSelect(0) or ShowSelect(true) is called.
                m_SeletcIcon.Hide();

		//背景顏色之類
                m_PanelBase = new cGUIPanel();
                m_PanelBase.m_GUIStyle = new GUIStyle();
                m_PanelBase.m_Rect = new Rect(0, 0, m_Rect.width * 0.99f, m_Rect.height * 0.98f);
                m_PanelBase.SetIcon("Assets/Resources/Interface/Texture/Btn001");
                m_PanelBase.SetIgnoreMouse(true);

		// 玩家名稱
                m_PlayerNameLabel = new cGUILabel();
                m_PlayerNameLabel.m_GUIStyle = new GUIStyle();
                m_PlayerNameLabel.SetTextAlignment(TextAnchor.MiddleCenter);
                m_PlayerNameLabel.SetTextColor(Color.white);
                m_PlayerNameLabel.m_GUIStyle.fontSize = 24;
                m_PlayerNameLabel.SetIgnoreMouse(true);
                // Sits from 45% to 80% of the height: at the default 80 high, y is 36 and the
                // height is 28.
                m_PlayerNameLabel.m_Rect = new Rect(3, m_Rect.height * 0.45f, m_Rect.width, m_Rect.height * 0.35f);

		//士兵個數底色與數字
                m_NumberIcon = new cGUIPanel();
                m_NumberIcon.m_GUIStyle = new GUIStyle();
                m_NumberIcon.m_GUIStyle.border.top = 10;
                m_NumberIcon.m_GUIStyle.border.bottom = 10;
                m_NumberIcon.m_GUIStyle.border.left = 10;
                m_NumberIcon.m_GUIStyle.border.right = 10;
                m_NumberIcon.SetIcon("Assets/Resources/Interface/Texture/Base_ small012");
                m_NumberIcon.SetTextAlignment(TextAnchor.MiddleCenter);
                m_NumberIcon.SetTextColor(Color.white);
                m_NumberIcon.m_GUIStyle.fontSize = 24;
                m_NumberIcon.SetIgnoreMouse(true);
                // Placed in the upper right: x 115.5, width 84, height 24 at the default size.
                m_NumberIcon.m_Rect = new Rect(m_Rect.width * 0.55f, 5, m_Rect.width * 0.4f, m_Rect.height * 0.3f);
                
		// 小圖示 - 國家Icon
                m_CountryIcon = new cGUIPanel();
                m_CountryIcon.m_GUIStyle = new GUIStyle();
                m_CountryIcon.SetIcon("Assets/Resources/Interface/Texture/Add057_G");
                m_CountryIcon.SetTextAlignment(TextAnchor.UpperCenter);
                m_CountryIcon.SetTextColor(Color.white);
                m_CountryIcon.m_GUIStyle.fontSize = 24;
                m_CountryIcon.SetIgnoreMouse(true);
                // Square, using half the height for both sides, which gives 40 by 40 at x 21.
                m_CountryIcon.m_Rect = new Rect(m_Rect.width * 0.1f, 0, m_Rect.height * 0.5f,
                                                   m_Rect.height * 0.5f);

		//閘道
		m_BreakIcon = new cGUIPanel();
                m_BreakIcon.m_GUIStyle = new GUIStyle();
                m_BreakIcon.SetIgnoreMouse(true);
                m_BreakIcon.m_Rect = new Rect(0, 0, m_Rect.width, m_Rect.height);
                m_BreakIcon.SetIcon("Assets/Resources/Interface/Texture/Add058");
                // Starts fully transparent instead of hidden, so the alpha steps in SetAlpha alone
                // make it appear.
                m_BreakIcon.m_fAlpha = 0;

		m_LoserIcon = new cGUIPanel();
		m_LoserIcon.m_GUIStyle = new GUIStyle();
                m_LoserIcon.SetIgnoreMouse(true);
                m_LoserIcon.m_Rect = new Rect(m_Rect.width * 0.1f, m_Rect.height * 0.1f, m_Rect.width*0.82f, m_Rect.height*0.82f);
                m_LoserIcon.SetIcon("Assets/Resources/Interface/Texture/Add051");
                // Stays hidden until ShowLose(0) or ShowLose(true) is called.
                m_LoserIcon.Hide();
   

                m_ChildList.Add(m_PanelBase);
                m_ChildList.Add(m_SeletcIcon);
                m_ChildList.Add(m_PlayerNameLabel);
		m_ChildList.Add(m_NumberIcon);
                m_ChildList.Add(m_CountryIcon);
                m_ChildList.Add(m_BreakIcon);
		m_ChildList.Add(m_LoserIcon);
        }

        public  override void ReleaseFontTexture()
        {
                // 大圖示的文字
                base.ReleaseFontTexture();

                // 大圖示 - 玩家名稱
                m_PlayerNameLabel.ReleaseFontTexture();
        }

        /// <summary>
        /// The panel's position scales per axis by scale, but its size scales by the single rate.
        /// Each child is then rescaled through the overload below.
        /// </summary>
        public override void CalcSize(UnityEngine.Vector2 scale, float rate) {
                    m_Rect.x = m_Rect.x * scale.x;
                    m_Rect.y = m_Rect.y * scale.y;
                    m_Rect.width = m_Rect.width * rate;
                    m_Rect.height = m_Rect.height * rate;

                if(m_ChildList != null)
                {
                        for (var i = 0; i < m_ChildList.length; i++)
                                CalcSize(m_ChildList[i] as cGUIBase, scale, rate);
                }
        }

        /// <summary>
        /// Children scale position and size alike by rate only, and scale is ignored. For example,
        /// rate 1.5 moves the name label's y from 36 to 54.
        /// </summary>
        public virtual void CalcSize(cGUIBase obj, UnityEngine.Vector2 scale, float rate) {
                    obj.m_Rect.x = obj.m_Rect.x * rate;
                    obj.m_Rect.y = obj.m_Rect.y * rate;
                    obj.m_Rect.width = obj.m_Rect.width * rate;
                    obj.m_Rect.height = obj.m_Rect.height * rate;
    
        }


	public override void OnUpdate()
	{
		// A hidden panel skips base.OnUpdate as well as the flash animation.
		if( !m_bVisible )   return;

        	base.OnUpdate();

		// Throttles the flash. At 0.5 alpha per step and a wrap at 3, one full cycle takes six
		// steps, or roughly 0.3 seconds.
		if( Time.time - m_iTimeNow <= 0.05f )	return;		//破碎動畫
		
		if( m_iBreakType == 1 )
		{
			SetAlpha( m_BreakIcon );
			m_iTimeNow = Time.time;
		}
	}

        public virtual void SetPlayerData(string iPlayerID, int iCountryID, int iTicket) {
                // Without the string table nothing is updated, not even the name, so the previous
                // player's data stays on screen.
                if( main.g_StringTable == null ) return;

                // 玩家名稱
                m_PlayerNameLabel.SetCaption( iPlayerID );

                // 大陣營
                switch(iCountryID) {
                        // The mapping is not in numeric order. ID 1 uses message 0001, ID 3 uses
                        // 0002 and ID 2 uses 0003.
                        case 1:
                                m_CountryIcon.SetIcon("Assets/Resources/Interface/Texture/Add057_R");
                                m_CountryIcon.SetCaption(main.g_StringTable.GetMessage("UIWarCountry_0001"));
                        break;

                        case 3:
                                m_CountryIcon.SetIcon("Assets/Resources/Interface/Texture/Add057_G");
                                m_CountryIcon.SetCaption(main.g_StringTable.GetMessage("UIWarCountry_0002"));
                        break;

                        case 2:
                                m_CountryIcon.SetIcon("Assets/Resources/Interface/Texture/Add057_Y");
                                m_CountryIcon.SetCaption(main.g_StringTable.GetMessage("UIWarCountry_0003"));
                        break;
                
                        // Any other ID clears both the faction icon and its caption.
                        default:
                                m_CountryIcon.SetIcon(null);
                                m_CountryIcon.SetCaption(string.Empty);
                        break;
                }

                // A troop count of zero or less hides the count; a later positive count sets the
                // caption and shows it again.
                if(iTicket <= 0)
                        m_NumberIcon.Hide();
                else
                {
                        m_NumberIcon.SetCaption(iTicket.ToString());
                        m_NumberIcon.Show();
                }
             
        }



	public virtual void ShowBreakIcon(int iBreakType)
        {
                // Restarting the timer delays the first flash step by about 0.05 seconds. Alpha is
                // not reset, so switching to a type other than 1 freezes the overlay at its
                // current alpha.
                m_iBreakType = iBreakType;
                m_iTimeNow = Time.time;
        }


	/// <summary>
	/// Adds 0.5 to the panel's alpha on each call; on reaching 3 it drops back to 0, so the panel
	/// flashes.
	/// </summary>
	public virtual void SetAlpha(cGUIPanel obj)
	{
		// Trace: the alpha goes 0, 0.5, 1, up to 2.5, then reaches 3 and is set back to 0. A value
		// already at 3 or above is never changed.
		if(obj.m_fAlpha < 3)
		{
			obj.m_fAlpha = obj.m_fAlpha + 0.5f;
			if(obj.m_fAlpha >= 3)
				obj.m_fAlpha = 0;
		}
			
	}

	public virtual void ShowSelect(int id)
	{
                // Only 0 shows the selection frame; every other value hides it.
                switch(id) {
                        case 0:
                                m_SeletcIcon.Show();
                        break;
                
                        default:
                                m_SeletcIcon.Hide();
                        break;
                }
	}

	public virtual void ShowSelect(bool id)
	{
                if(id == true)
                        m_SeletcIcon.Show();
                else
                        m_SeletcIcon.Hide();
	}


	public virtual void ShowLose( int id)
	{
		// Only 0 shows the loser overlay; every other value hides it.
		switch(id) {
                        case 0:
                                m_LoserIcon.Show();
                        break;
                
                        default:
                                m_LoserIcon.Hide();
                        break;
                }
	}

	public virtual void ShowLose(bool id)
	{
		if(id == true)
                        m_LoserIcon.Show();
                else
                        m_LoserIcon.Hide();
	}

	public virtual void Showchampion( bool id)
	{
		string m_vIcon=string.Empty;

                if(id == true)
                        m_vIcon = "Assets/Resources/Interface/Texture/Add054";
                else
                        m_vIcon = "Assets/Resources/Interface/Texture/Btn001";

		m_PanelBase.SetIcon( m_vIcon );
	}
}
