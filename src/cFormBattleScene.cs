/*
 * Runs the battle screen overlay. OnNewComponent binds child widgets by ID and wires the buttons.
 * OnReady captions the info labels and hooks the two team panels' draw events. OnShow resets the
 * side, speed and camera timer each time the form appears. Each frame, OnUpdate expires the team
 * effect, counts down automatic camera switches and re-lays out character panels, while OnPaint
 * slides the bottom control bar and hides the start banner. Every button handler except
 * OnBtnChange calls ShowControlBar to restart the bar's auto-hide countdown.
 */
using System;using System.Diagnostics;using Boo.Lang.Runtime;using UnityEngine;
[Serializable]
public class cFormBattleScene : cGUIForm
{
	public cGUIPanel m_pPanStart=null;
	/// <summary>
	/// Filled by each InfoLabel component's m_iTag, so tags must lie in 0..5; OnReady captions all
	/// six.
	/// </summary>
	public cGUILabel[] m_InfoLabel=new cGUILabel[6];
	public cGUIButton m_pBtnSpeedUp=null;
	public cGUIButton m_pBtnSpeedDown=null;
	public cGUIButton m_pBtnSpeedEnd=null;
	public cGUIButton m_pBtnCamera=null;
	public cGUIButton m_pBtnAuto=null;
	public cGUIButton m_pBtnChange=null;
	public cGUIPanel m_pPanelLeft=null;
	public cGUIPanel m_pPanelRight=null;
	public cGUIPanel m_pPanelLeftUp=null;
	public cGUIPanel m_pPanelCenterUp=null;
	public cGUIPanel m_pPanelRightUp=null;
	public cGUIPanel m_pBottomPanel=null;
	public cGUILabel m_pLblRoundCount=null;
	public cGUILabel m_pLblLeftChar=null;
	public cGUILabel m_pLblRightChar=null;
	public cGUIPanel m_pPanelLeftPet=null;
	public cGUILabel m_pLblLeftPet=null;
	public cGUIPanel m_pPanelRightPet=null;
	public cGUILabel m_pLblRightPet=null;
	public cGUILabel m_pLblLeftPetTxt=null;
	public cGUILabel m_pLblRightPetTxt=null;
	/// <summary>
	/// Seconds left before the start panel hides. ShowBattle sets it to 3 and OnPaint counts it
	/// down in scaled time; zero or below means no countdown.
	/// </summary>
	public float m_fShowBattle=-1;
	/// <summary>
	/// Five slots per side. Null slots are skipped by drawing, layout and ClearCharacter.
	/// </summary>
	public cPanelCharacterInfo[] m_CharInfoL=new cPanelCharacterInfo[5];
	public cPanelCharacterInfo[] m_CharInfoR=new cPanelCharacterInfo[5];
	public int m_iNowRound=0;
	/// <summary>
	/// Seconds spent in the current control-bar state; reset on each state change.
	/// </summary>
	public float m_fTimePass=0;
	/// <summary>
	/// Holds a ShowType value as an int: 0 shown, 1 sliding out, 2 sliding in, 3 hidden.
	/// </summary>
	public int m_iNowShowType=0;
	/// <summary>
	/// Speed multiplier passed to the battle scene manager: 1.5 for normal, 3 for fast.
	/// </summary>
	public float m_fTimeScale=1f;
	/// <summary>
	/// Side whose team effect was requested last; OnEffTeamLoad reads it to place the effect.
	/// </summary>
	public bool m_bShowLeft=false;
	public cBattlePrefab m_pEffTeam=null;
	/// <summary>
	/// Real seconds the current team effect has been shown. Starting at the limit of 2 means
	/// nothing counts down until an effect loads.
	/// </summary>
	public float m_fTimeShowTeamEff=2f;
	/// <summary>
	/// Seconds between automatic camera switches, rolled from the two s_iCangeTime bounds.
	/// </summary>
	public float m_fRandomTime=0;
	public float m_fCameraCount=0;
	/// <summary>
	/// Set by OnShow and cleared by OnHide, so automatic switching runs only while the form is
	/// shown.
	/// </summary>
	public bool m_bChangeCamera=false;
	[Serializable]
	public enum ShowType : int
	{
		Normal = 0,
		Hiding = 1,
		Showing = 2,
		Hide = 3,
	}

	[NonSerialized]
	public static float m_fAutoHideTime=7.5f;
	[NonSerialized]
	public static float m_fHideTime=0.5f;
	[NonSerialized]
	public static float s_fTimeShowTeamEff=2f;
	[NonSerialized]
	public static int s_iCangeTimeMin=8;
	[NonSerialized]
	public static int s_iCangeTimeMax=15;
	/// <summary>
	/// Matches each child by m_ID and stores or wires it; unknown IDs are ignored.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		switch (obj.m_ID)
		{
			case "end":
				this.m_pBtnSpeedEnd=obj as cGUIButton;
				this.m_pBtnSpeedEnd.m_OnMouseClick=new cGUIObjectClickHandler(this.OnBtnEnd);
				return;
			case "normal":
				this.m_pBtnSpeedDown=obj as cGUIButton;
				this.m_pBtnSpeedDown.m_OnMouseClick=new cGUIObjectClickHandler(this.OnBtnNormal);
				return;
			case "speed":
				this.m_pBtnSpeedUp=obj as cGUIButton;
				this.m_pBtnSpeedUp.m_OnMouseClick=new cGUIObjectClickHandler(this.OnBtnSpeed);
				return;
			case "lu":
				this.m_pPanelLeftUp=obj as cGUIPanel;
				return;
			case "cu":
				this.m_pPanelCenterUp=obj as cGUIPanel;
				return;
			case "ru":
				this.m_pPanelRightUp=obj as cGUIPanel;
				return;
			case "lu2":
				this.m_pPanelLeft=obj as cGUIPanel;
				return;
			case "ru2":
				this.m_pPanelRight=obj as cGUIPanel;
				return;
			case "camera":
				this.m_pBtnCamera=obj as cGUIButton;
				this.m_pBtnCamera.m_OnMouseClick=new cGUIObjectClickHandler(this.OnBtnCamera);
				return;
			case "auto":
				this.m_pBtnAuto=obj as cGUIButton;
				this.m_pBtnAuto.m_OnMouseClick=new cGUIObjectClickHandler(this.OnBtnAuto);
				return;
			case "repeat":
				(obj as cGUIButton).m_OnMouseClick=new cGUIObjectClickHandler(this.OnBtnRepeat);
				return;
			case "bottomp":
				this.m_pBottomPanel=obj as cGUIPanel;
				return;
			case "roundcount":
				this.m_pLblRoundCount=obj as cGUILabel;
				return;
			case "leftchar":
				this.m_pLblLeftChar=obj as cGUILabel;
				return;
			case "rightchar":
				this.m_pLblRightChar=obj as cGUILabel;
				return;
			case "change":
				this.m_pBtnChange=obj as cGUIButton;
				this.m_pBtnChange.m_OnMouseClick=new cGUIObjectClickHandler(this.OnBtnChange);
				return;
			case "start":
				{
					cGUIPanel obj2 = obj as cGUIPanel;
					obj2.SetIgnoreMouse(1);
					this.m_pPanStart=obj2;
					return;
				}
			case "InfoLabel":
				{
					cGUILabel obj3 = obj as cGUILabel;
					this.m_InfoLabel[obj.m_iTag]=obj3;
					obj3.SetIgnoreMouse(true);
					return;
				}
			case "lb":
				{
					this.m_pPanelLeftPet=obj as cGUIPanel;
					return;
				}
			case "lPet":
				{
					this.m_pLblLeftPet=obj as cGUILabel;
					return;
				}
			case "rb":
				{
					this.m_pPanelRightPet=obj as cGUIPanel;
					return;
				}
			case "rPet":
				{
					this.m_pLblRightPet=obj as cGUILabel;
					return;
				}
			case "LPetTxt":
				{
					this.m_pLblLeftPetTxt=obj as cGUILabel;
					return;
				}
			case "RPetTxt":
				{
					this.m_pLblRightPetTxt=obj as cGUILabel;
					return;
				}
		}
	}
	/// <summary>
	/// Relies on OnNewComponent having bound both team panels and all six info labels. Keys are
	/// built by appending the index, so label 2 reads BattleSceneInfo_002.
	/// </summary>
	public override void OnReady()
	{
		this.SetIgnoreMouse(1);
		this.m_iNowShowType=0;
		this.m_pPanelLeft.m_OnDrawEvent=new cGUIDesktopRectEventHandler(this.OnLeftCharDraw);
		this.m_pPanelRight.m_OnDrawEvent=new cGUIDesktopRectEventHandler(this.OnRightCharDraw);
		int num=0;
		while (num < 6)
		{
			this.m_InfoLabel[num].SetCaption(main.g_StringTable.GetMessage(RuntimeServices.op_Addition("BattleSceneInfo_00", num.ToString())));
			num++;
		}
	}
	/// <summary>
	/// Recaptions the round label only when the count changes.
	/// </summary>
	public virtual void SetRound(int iCount)
	{
		if (this.m_iNowRound!=iCount)
		{
			this.m_iNowRound=iCount;
			this.m_pLblRoundCount.SetCaption(this.m_iNowRound.ToString());
		}
	}
	/// <summary>
	/// Captions each side as "LV.&lt;level&gt; &lt;id&gt;". A pet ID above zero shows that side's
	/// pet panel with its name and detail text; otherwise the panel hides and the detail text
	/// clears.
	/// </summary>
	public virtual void OnServerData(cBattleFlowInitInfo Info)
	{
		this.m_pLblLeftChar.SetCaption(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("LV.", Info.iAtkerLevel.ToString()), " "), Info.szAtkerID));
		this.m_pLblRightChar.SetCaption(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("LV.", Info.iDeferLevel.ToString()), " "), Info.szDeferID));
		bool flag=Info.PetInfo.m_iAtkID > 0;
		if (flag)
		{
			this.m_pPanelLeftPet.SetVisible(true);
			string @string=main.g_StringTable.GetString(Info.PetInfo.m_iAtkID.ToString(), "pet_name");
			// The pet level is split into tens and units: level 23 gives 2 and 3, each followed by
			// its own message string.
			int num=Info.PetInfo.m_iAtkLV/10;
			int num2=Info.PetInfo.m_iAtkLV%10;
			string text=RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(@string, " "), num.ToString()), main.g_StringTable.GetMessage("UIPetInfo_0001")), num2.ToString()), main.g_StringTable.GetMessage("UIPetInfo_0002"));
			this.m_pLblLeftPet.SetCaption(text);
			this.m_pLblLeftPetTxt.SetCaption(main.g_StringTable.GetString(Info.PetInfo.m_iAtkID.ToString(), "pet_1_detail"));
		}
		else
		{
			this.m_pPanelLeftPet.SetVisible(false);
			this.m_pLblLeftPetTxt.SetCaption(string.Empty);
		}
		bool flag2=Info.PetInfo.m_iDefID > 0;
		if (flag2)
		{
			this.m_pPanelRightPet.SetVisible(true);
			string string2=main.g_StringTable.GetString(Info.PetInfo.m_iDefID.ToString(), "pet_name");
			int num3=Info.PetInfo.m_iDefLV/10;
			int num4=Info.PetInfo.m_iDefLV%10;
			string text2=RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string2, " "), num3.ToString()), main.g_StringTable.GetMessage("UIPetInfo_0001")), num4.ToString()), main.g_StringTable.GetMessage("UIPetInfo_0002"));
			this.m_pLblRightPet.SetCaption(text2);
			this.m_pLblRightPetTxt.SetCaption(main.g_StringTable.GetString(Info.PetInfo.m_iDefID.ToString(), "pet_1_detail"));
		}
		else
		{
			this.m_pPanelRightPet.SetVisible(false);
			this.m_pLblRightPetTxt.SetCaption(string.Empty);
		}
	}
	/// <summary>
	/// iIndex must be 0..4. The slot is overwritten; ClearCharacter is what destroys stored
	/// entries.
	/// </summary>
	public virtual void SetCharacter(bool bIsLeft, int iIndex, cBattleCharacter pChar)
	{
		if (bIsLeft)
		{
			this.m_CharInfoL[iIndex]=new cPanelCharacterInfo(pChar);
		}
		else
		{
			this.m_CharInfoR[iIndex]=new cPanelCharacterInfo(pChar);
		}
	}
	public override void OnShow()
	{
		// Shows the left team first, which also starts loading the left team effect.
		this.ChangeToLeft();
		this.ShowControlBar();
		main.g_BattleSceneManager.TimeScale(this.m_fTimeScale);
		// Flips sides only if neither team panel reports visible.
		bool flag=!this.m_pPanelRight.IsVisible();
		if (flag)
		{
			bool flag2=!this.m_pPanelLeft.IsVisible();
			if (flag2)
			{
				this.OnBtnChange(null);
			}
		}
		// The seed comes from the frame count. At frame 0 the interval is forced to 0. With
		// m_fCameraCount also 0, OnUpdate's countdown branch is skipped, so no automatic switch
		// happens until OnShow rolls again.
		UnityEngine.Random.seed=Time.renderedFrameCount;
		int num=UnityEngine.Random.Range(cFormBattleScene.s_iCangeTimeMin, cFormBattleScene.s_iCangeTimeMax);
		bool flag3=Time.renderedFrameCount==0;
		if (flag3)
		{
			num=0;
		}
		this.m_fRandomTime=(float)num;
		this.m_fCameraCount=0f;
		this.m_bChangeCamera=true;
		// When the skip chapter, section and mob all equal the selected ones, the end button and
		// first info label hide and the talk form loads its dialogue. Otherwise both are shown.
		bool flag4=main.g_PlayerProp.iChapter_skip==main.g_PlayerProp.iChapter_Select && main.g_PlayerProp.iSection_skip==main.g_PlayerProp.iSection_Select && main.g_PlayerProp.iMob_skip==main.g_PlayerProp.iMob_Select;
		if (flag4)
		{
			this.m_pBtnSpeedEnd.SetVisible(false);
			this.m_InfoLabel[0].SetVisible(false);
			bool flag5=main.g_DesktopGame;
			if (flag5)
			{
				cFormBattleTalk cFormBattleTalk=((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormBattleTalk)) as cFormBattleTalk;
				bool flag6=cFormBattleTalk !=null;
				if (flag6)
				{
					cFormBattleTalk.SetInit();
				}
			}
		}
		else
		{
			this.m_pBtnSpeedEnd.SetVisible(true);
			this.m_InfoLabel[0].SetVisible(true);
		}
		main.g_CityManager.SwitchDisplay(false);
		int num2=0;
		// A missing AutoCamera key counts as 0, so automatic camera defaults to off.
		bool flag7=PlayerPrefs.HasKey("AutoCamera");
		if (flag7)
		{
			num2=PlayerPrefs.GetInt("AutoCamera");
		}
		bool flag8=num2==1;
		if (flag8)
		{
			main.g_PlayerProp.m_bCameraAuto=true;
			this.m_pBtnAuto.SetIcon("Assets/Resources/Interface/Texture/Btn144.tga");
		}
		else
		{
			main.g_PlayerProp.m_bCameraAuto=false;
			this.m_pBtnAuto.SetIcon("Assets/Resources/Interface/Texture/Btn143.tga");
		}
		// Speeds below normal (1.5) are raised after the earlier TimeScale call, so the form never
		// reopens slower than normal.
		bool flag9=this.m_fTimeScale < 1.5f;
		if (flag9)
		{
			this.m_fTimeScale=1.5f;
			main.g_BattleSceneManager.TimeScale(this.m_fTimeScale);
		}
	}
	/// <summary>
	/// Destroys and nulls every filled slot on both sides.
	/// </summary>
	public virtual void ClearCharacter()
	{
		for (int i=0; i < 5; i++)
		{
			bool flag=this.m_CharInfoL[i]!=null;
			if (flag)
			{
				this.m_CharInfoL[i].Destroy();
				this.m_CharInfoL[i]=null;
			}
			bool flag2=this.m_CharInfoR[i]!=null;
			if (flag2)
			{
				this.m_CharInfoR[i].Destroy();
				this.m_CharInfoR[i]=null;
			}
		}
	}
	/// <summary>
	/// Drops the team effect and stops automatic camera switching while hidden.
	/// </summary>
	public override void OnHide()
	{
		bool flag=this.m_pEffTeam !=null;
		if (flag)
		{
			this.m_pEffTeam.Destroy();
			this.m_pEffTeam=null;
		}
		this.m_bChangeCamera=false;
	}
	/// <summary>
	/// The resize rate goes to cPanelCharacterInfo's static OnResize rather than to each stored
	/// panel.
	/// </summary>
	public override void CalcSize(Vector2 scale, float rate)
	{
		base.CalcSize(scale, rate);
		cPanelCharacterInfo.OnResize(rate);
	}
	public virtual void OnBtnEnd(cGUIBase obj)
	{
		main.g_BattleSceneManager.ShowEnd();
		this.ShowControlBar();
	}
	/// <summary>
	/// The icon pair marks normal speed as active; OnBtnSpeed swaps them for fast.
	/// </summary>
	public virtual void OnBtnNormal(cGUIBase obj)
	{
		this.m_fTimeScale=1.5f;
		main.g_BattleSceneManager.TimeScale(this.m_fTimeScale);
		this.m_pBtnSpeedUp.SetIcon("Assets/Resources/Interface/Texture/Btn077.tga");
		this.m_pBtnSpeedDown.SetIcon("Assets/Resources/Interface/Texture/Btn076.tga");
		this.ShowControlBar();
	}
	public virtual void OnBtnSpeed(cGUIBase obj)
	{
		this.m_fTimeScale=3f;
		main.g_BattleSceneManager.TimeScale(this.m_fTimeScale);
		this.m_pBtnSpeedUp.SetIcon("Assets/Resources/Interface/Texture/Btn078.tga");
		this.m_pBtnSpeedDown.SetIcon("Assets/Resources/Interface/Texture/Btn075.tga");
		this.ShowControlBar();
	}
	public virtual void OnBtnCamera(cGUIBase obj)
	{
		main.g_BattleSceneManager.PutCamera();
		this.ShowControlBar();
		// Saves the chosen camera index so it persists across sessions.
		PlayerPrefs.SetInt("CameraIndex", main.g_BattleSceneManager.GetCameraIndex());
	}
	/// <summary>
	/// Toggles automatic camera and persists the choice. Turning it on also resets the saved
	/// CameraIndex to 0.
	/// </summary>
	public virtual void OnBtnAuto(cGUIBase obj)
	{
		bool bCameraAuto=main.g_PlayerProp.m_bCameraAuto;
		if (bCameraAuto)
		{
			main.g_PlayerProp.m_bCameraAuto=false;
			this.m_pBtnAuto.SetIcon("Assets/Resources/Interface/Texture/Btn143.tga");
			PlayerPrefs.SetInt("AutoCamera", 0);
		}
		else
		{
			main.g_PlayerProp.m_bCameraAuto=true;
			this.m_pBtnAuto.SetIcon("Assets/Resources/Interface/Texture/Btn144.tga");
			PlayerPrefs.SetInt("AutoCamera", 1);
			PlayerPrefs.SetInt("CameraIndex", 0);
		}
		this.ShowControlBar();
	}
	public virtual void OnBtnRepeat(cGUIBase obj)
	{
		main.g_BattleSceneManager.Repeat();
		this.ShowControlBar();
	}
	public virtual void OnBtnChange(cGUIBase obj)
	{
		bool flag=!this.m_pPanelLeft.IsVisible();
		if (flag)
		{
			this.ChangeToLeft();
		}
		else
		{
			this.ChangeToRight();
		}
	}
	/// <summary>
	/// Shows the left panel, hides the right, discards the current team effect and starts loading
	/// the left one. The effect's display timer restarts only when OnEffTeamLoad runs.
	/// </summary>
	public virtual void ChangeToLeft()
	{
		this.m_pPanelLeft.SetVisible(true);
		this.m_pPanelRight.SetVisible(false);
		bool flag=this.m_pEffTeam !=null;
		if (flag)
		{
			this.m_pEffTeam.Destroy();
		}
		this.m_bShowLeft=true;
		this.m_pBtnChange.SetIcon("Assets/Resources/Interface/Texture/Btn081.tga");
		this.m_pBtnChange.SetHoverIcon(null);
		this.m_pEffTeam=new cBattlePrefab("BattleScene/Effect/90504010", new cBattlePrefabLoadCallBack(this.OnEffTeamLoad));
	}
	public virtual void ChangeToRight()
	{
		this.m_pPanelLeft.SetVisible(false);
		this.m_pPanelRight.SetVisible(true);
		bool flag=this.m_pEffTeam !=null;
		if (flag)
		{
			this.m_pEffTeam.Destroy();
		}
		this.m_bShowLeft=false;
		this.m_pBtnChange.SetIcon("Assets/Resources/Interface/Texture/Btn082.tga");
		this.m_pBtnChange.SetHoverIcon(null);
		this.m_pEffTeam=new cBattlePrefab("BattleScene/Effect/90504011", new cBattlePrefabLoadCallBack(this.OnEffTeamLoad));
	}
	/// <summary>
	/// Places the loaded effect at position 4 of the side in m_bShowLeft. It zeroes the timer so
	/// OnUpdate removes the effect after s_fTimeShowTeamEff (2) real seconds.
	/// </summary>
	public virtual void OnEffTeamLoad(cBattlePrefab pObj)
	{
		bool bShowLeft=this.m_bShowLeft;
		if (bShowLeft)
		{
			pObj.GetObject().transform.position=cBattleSceneDefine.GetLeftTeamPosition(4);
		}
		else
		{
			pObj.GetObject().transform.position=cBattleSceneDefine.GetRightTeamPosition(4);
		}
		this.m_fTimeShowTeamEff=0f;
	}
	public override void OnUpdate()
	{
		bool flag=true;
		base.OnUpdate();
		bool flag2=this.m_fTimeShowTeamEff < cFormBattleScene.s_fTimeShowTeamEff;
		if (flag2)
		{
			// Dividing by timeScale counts real time: at speed 3, a 0.01 s frame gives deltaTime
			// 0.03, which adds back 0.01.
			this.m_fTimeShowTeamEff+=Time.deltaTime/Time.timeScale;
			bool flag3=this.m_fTimeShowTeamEff >= cFormBattleScene.s_fTimeShowTeamEff;
			if (flag3)
			{
				bool flag4=this.m_pEffTeam !=null;
				if (flag4)
				{
					this.m_pEffTeam.Destroy();
				}
				this.m_pEffTeam=null;
			}
		}
		// While the manager locks camera changes, the countdown is held at 0 and starts over after
		// unlocking.
		bool flag5=!main.g_BattleSceneManager.m_bLockChangeCamera;
		if (flag5)
		{
			// Counts down only while the form is shown and automatic camera is on.
			bool flag6=(this.m_bChangeCamera==flag);
			if (flag6)
			{
				bool flag7=(main.g_PlayerProp.m_bCameraAuto==flag);
				if (flag7)
				{
					bool flag8=this.m_fCameraCount < this.m_fRandomTime;
					if (flag8)
					{
						this.m_fCameraCount+=Time.deltaTime/Time.timeScale;
						bool flag9=this.m_fCameraCount >= this.m_fRandomTime;
						if (flag9)
						{
							// After a switch, a new interval is rolled the same way as in OnShow,
							// including the frame-0 case.
							main.g_BattleSceneManager.RandomCamera();
							UnityEngine.Random.seed=Time.renderedFrameCount;
							int num=UnityEngine.Random.Range(cFormBattleScene.s_iCangeTimeMin, cFormBattleScene.s_iCangeTimeMax);
							bool flag10=Time.renderedFrameCount==0;
							if (flag10)
							{
								num=0;
							}
							this.m_fRandomTime=(float)num;
							this.m_fCameraCount=0f;
						}
					}
				}
			}
		}
		else
		{
			this.m_fCameraCount=0f;
		}
		// Only the visible side's panels are re-laid out.
		bool flag11=this.m_pPanelLeft.IsVisible();
		if (flag11)
		{
			for (int i=0; i < 5; i++)
			{
				bool flag12=this.m_CharInfoL[i]!=null;
				if (flag12)
				{
					this.m_CharInfoL[i].CaleSizePos();
				}
			}
		}
		bool flag13=this.m_pPanelRight.IsVisible();
		if (flag13)
		{
			for (int j=0; j < 5; j++)
			{
				bool flag14=this.m_CharInfoR[j]!=null;
				if (flag14)
				{
					this.m_CharInfoR[j].CaleSizePos();
				}
			}
		}
	}
	public virtual void ShowBattle()
	{
		this.m_fShowBattle=3f;
		this.m_pPanStart.SetVisible(true);
	}
	/// <summary>
	/// A hidden bar (3) starts sliding in (2). A shown bar (0) restarts its auto-hide countdown. A
	/// bar already sliding either way is left alone. The bar's width is synced to the form on every
	/// call.
	/// </summary>
	public virtual void ShowControlBar()
	{
		bool flag=this.m_iNowShowType==3;
		if (flag)
		{
			this.m_iNowShowType=2;
			this.m_fTimePass=0f;
		}
		bool flag2=this.m_iNowShowType==0;
		if (flag2)
		{
			this.m_fTimePass=0f;
		}
		this.m_pBottomPanel.m_Rect.width=this.m_Rect.width;
	}
	/// <summary>
	/// Advances the control bar's state machine; OnPaint calls it.
	/// </summary>
	public virtual void UpdateConctolBar()
	{
		this.m_fTimePass+=Time.deltaTime/Time.timeScale;
		switch (this.m_iNowShowType)
		{
			case 0:
				{
					bool flag=this.m_fTimePass > cFormBattleScene.m_fAutoHideTime;
					if (flag)
					{
						this.m_fTimePass=0f;
						this.m_iNowShowType=1;
					}
					break;
				}
			case 1:
				{
					// y moves from 0 to -height over m_fHideTime: at 0.25 of 0.5 s it is
					// -height/2. The final step snaps y to exactly -height.
					this.m_pBottomPanel.m_Rect.y=-(this.m_fTimePass/cFormBattleScene.m_fHideTime)*this.m_pBottomPanel.m_Rect.height;
					bool flag2=this.m_fTimePass >= cFormBattleScene.m_fHideTime;
					if (flag2)
					{
						this.m_fTimePass=0f;
						this.m_iNowShowType=3;
						this.m_pBottomPanel.m_Rect.y=-this.m_pBottomPanel.m_Rect.height;
					}
					break;
				}
			case 2:
				{
					// Mirrors the hide slide: y is -height/2 at 0.25 s and snaps to 0 at the end.
					this.m_pBottomPanel.m_Rect.y=-((cFormBattleScene.m_fHideTime-this.m_fTimePass)/cFormBattleScene.m_fHideTime)*this.m_pBottomPanel.m_Rect.height;
					bool flag3=this.m_fTimePass >= cFormBattleScene.m_fHideTime;
					if (flag3)
					{
						this.m_fTimePass=0f;
						this.m_iNowShowType=0;
						this.m_pBottomPanel.m_Rect.y=0f;
					}
					break;
				}
		}
	}
	/// <summary>
	/// Lays slots out in five equal columns inside rc. With width 500, slot 3 draws at x 300.
	/// BeginGroup makes these coordinates relative to rc.
	/// </summary>
	public virtual void OnLeftCharDraw(cGUIBase obj, Rect rc)
	{
		for (int i=0; i < 5; i++)
		{
			bool flag=this.m_CharInfoL[i]!=null;
			if (flag)
			{
				GUI.BeginGroup(rc);
				this.m_CharInfoL[i].iX=(int)((float)i*rc.width/5f);
				this.m_CharInfoL[i].iY=0;
				this.m_CharInfoL[i].OnPaint();
				GUI.EndGroup();
			}
		}
	}
	/// <summary>
	/// Same column layout as the left side, for the right team's slots.
	/// </summary>
	public virtual void OnRightCharDraw(cGUIBase obj, Rect rc)
	{
		for (int i=0; i < 5; i++)
		{
			bool flag=this.m_CharInfoR[i]!=null;
			if (flag)
			{
				GUI.BeginGroup(rc);
				this.m_CharInfoR[i].iX=(int)((float)i*rc.width/5f);
				this.m_CharInfoR[i].iY=0;
				this.m_CharInfoR[i].OnPaint();
				GUI.EndGroup();
			}
		}
	}
	/// <summary>
	/// The bar and start banner advance only while the form is visible, because they run in
	/// OnPaint. The banner uses scaled deltaTime, unlike the other timers.
	/// </summary>
	public override void OnPaint()
	{
		base.OnPaint();
		bool flag=this.IsVisible();
		if (flag)
		{
			this.UpdateConctolBar();
			bool flag2=this.m_fShowBattle > 0f;
			if (flag2)
			{
				this.m_fShowBattle-=Time.deltaTime;
				bool flag3=this.m_fShowBattle <= 0f;
				if (flag3)
				{
					this.m_pPanStart.SetVisible(false);
				}
			}
		}
	}
}
