/*
 * VIP panel that shows the player's level, progress toward the next experience threshold and a
 * paged description of each level from 0 to 10. OnShow derives the threshold pair from the level,
 * fills three text layouts from string-table messages with their placeholders replaced, and turns
 * off camera controls 2 and 3 and map control, which OnHide turns back on. The Last and Next
 * buttons, or a horizontal slide, move m_iVIPPage within 0 to 10 and reload the page text. The VIP
 * button calls the player's CashFlowControl and closes the form.
 */
using UnityEngine;
[System.Serializable]
public class cFormVIP : cGUIForm
{
	public cGUILabel m_LabelTitle;
	public cGUIButton m_BtnExit;
	public cGUILabel m_LabelVipLv;
	public cGUILayout m_LayoutExp;
	public cGUILayout m_LayoutMsg;
	public cGUIButton m_BtnVip;
	public cGUIProgressBar m_bar;
	public cGUILabel m_LabelBar;
	public cGUIButton m_BtnLast;
	public cGUIButton m_BtnNext;
	public cGUILayout m_LayoutVIPExplan;
	/// <summary>
	/// Experience bounds of the current level, set in OnShow: level 3 spans 1000 to 2000.
	/// </summary>
	public int m_iNextVIPExp;
	public int m_iLastVIPExp;
	/// <summary>
	/// Page shown in the explanation layouts; it starts at the player's level and is kept within 0
	/// to 10.
	/// </summary>
	public int m_iVIPPage;
	/// <summary>
	/// Explanation text of the current page; OnShow also declares a local of the same name for the
	/// experience text.
	/// </summary>
	public string Str;
	public int VIPNextLevel;
	public string VIPNextLVExplan;
	public string sExplan;
	public float m_SizeHeight;
	public cFormVIP()
	{
	}

	public override void OnNewComponent(cGUIBase obj)
	{
		string ls_ID = obj.m_ID;
		switch(ls_ID)
		{
		case "TitleLabel":
			this.m_LabelTitle = ((cGUILabel)obj);
			this.m_LabelTitle.SetShadowMode(0);
			break;
		case "ExitBtn":
			this.m_BtnExit = ((cGUIButton)obj);
			this.m_BtnExit.m_OnMouseClick = this.OnExitBtnClick;
			break;
		case "VipLvLabel":
			this.m_LabelVipLv = ((cGUILabel)obj);
			break;
		case "ExpLayout":
			this.m_LayoutExp = ((cGUILayout)obj);
			break;
		case "MsgLayout":
			this.m_LayoutMsg = ((cGUILayout)obj);
			break;
		case "VipBtn":
			this.m_BtnVip = ((cGUIButton)obj);
			this.m_BtnVip.m_OnMouseClick = this.OnBtnClick;
			break;
		case "bar":
			this.m_bar = ((cGUIProgressBar)obj);
			break;
		case "BarLabel":
			this.m_LabelBar = ((cGUILabel)obj);
			break;
		case "LastBtn":
			this.m_BtnLast = ((cGUIButton)obj);
			this.m_BtnLast.m_OnMouseClick = this.OnLastBtnClick;
			break;
		case "NextBtn":
			this.m_BtnNext = ((cGUIButton)obj);
			this.m_BtnNext.m_OnMouseClick = this.OnNextBtnClick;
			break;
		case "VIPExplain":
			this.m_LayoutVIPExplan = ((cGUILayout)obj);
			break;
		}
	}

	public override void OnReady()
	{
		// Form slides go to OnFormSlide, which turns pages like the Last and Next buttons.
		this.m_OnMouseSlide = this.OnFormSlide;
		this.OnLanguage();
	}

	public override void OnLanguage()
	{
		this.m_SizeHeight = this.m_BtnLast.m_Rect.height;
		this.m_LayoutVIPExplan.m_Rect.y = this.m_SizeHeight - this.m_SizeHeight;
		// The VIP button starts hidden; only VIPBtnShow brings it back.
		this.m_BtnVip.Hide();
	}

	public virtual void VIPBtnShow()
	{
		this.m_BtnVip.Show();
	}

	public override void OnHide()
	{
		// Releases exactly what OnShow turned off; the two must stay paired or camera and map
		// input stay off.
		cCityCameraSetting.ToggleControl(2, true);
		cCityCameraSetting.ToggleControl(3, true);
		main.g_2DMapManager.m_bCanCtrl = true;
	}

	public override void OnShow()
	{
		cCityCameraSetting.ToggleControl(2, false);
		cCityCameraSetting.ToggleControl(3, false);
		main.g_2DMapManager.m_bCanCtrl = false;
		this.m_LabelTitle.SetCaption("VIP");
		// The level picks fixed thresholds; a level outside 0 to 10 keeps the bounds from the
		// previous showing.
		int num = main.g_PlayerProp.iVIPLevel;
		if (num == 0)
		{
			this.m_iLastVIPExp = 0;
			this.m_iNextVIPExp = 100;
		}
		else if (num == 1)
		{
			this.m_iLastVIPExp = 100;
			this.m_iNextVIPExp = 500;
		}
		else if (num == 2)
		{
			this.m_iLastVIPExp = 500;
			this.m_iNextVIPExp = 1000;
		}
		else if (num == 3)
		{
			this.m_iLastVIPExp = 1000;
			this.m_iNextVIPExp = 2000;
		}
		else if (num == 4)
		{
			this.m_iLastVIPExp = 2000;
			this.m_iNextVIPExp = 5000;
		}
		else if (num == 5)
		{
			this.m_iLastVIPExp = 5000;
			this.m_iNextVIPExp = 10000;
		}
		else if (num == 6)
		{
			this.m_iLastVIPExp = 10000;
			this.m_iNextVIPExp = 20000;
		}
		else if (num == 7)
		{
			this.m_iLastVIPExp = 20000;
			this.m_iNextVIPExp = 50000;
		}
		else if (num == 8)
		{
			this.m_iLastVIPExp = 50000;
			this.m_iNextVIPExp = 100000;
		}
		else if (num == 9)
		{
			this.m_iLastVIPExp = 100000;
			this.m_iNextVIPExp = 150000;
		}
		else if (num == 10)
		{
			this.m_iLastVIPExp = 100000;
			this.m_iNextVIPExp = 150000;
		}
		if (main.g_PlayerProp != null)
		{
			this.m_iVIPPage = main.g_PlayerProp.iVIPLevel;
			this.VIPNextLevel = main.g_PlayerProp.iVIPLevel;
			// Keys are built by appending the number, so level 3 reads UIVIPExplainLabelMsg_003
			// and level 10 reads UIVIPExplainLabelMsg_0010.
			this.VIPNextLVExplan = main.g_StringTable.GetMessage("UIVIPExplainLabelMsg_00" + this.VIPNextLevel);
			this.m_LabelVipLv.SetCaption(main.g_StringTable.GetMessage("UIVIPMessage_002") + main.g_PlayerProp.iVIPLevel);
			this.m_LabelVipLv.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
			// Experience still needed: at level 1 with 300 experience this is 500 - 300 = 200.
			int num2 = this.m_iNextVIPExp - main.g_PlayerProp.iVIPExp;
			// num3 names the next level, so its label fills <VIPLv>: at level 2 that is
			// UIVIPExplainLabelMsg_003.
			int num3 = main.g_PlayerProp.iVIPLevel + 1;
			string msg = main.g_StringTable.GetMessage("UIVIPExplainLabelMsg_00" + num3);
			string Str;
			// Level 10 and up uses a template with only the experience placeholder and hides Next;
			// level 0 hides Last; other levels show both.
			if (main.g_PlayerProp.iVIPLevel >= 10)
			{
				Str = main.g_StringTable.GetMessage("UIVIPMessage_007");
				this.m_BtnLast.Show();
				this.m_BtnNext.Hide();
				Str = Str.Replace("<VIPExp>", main.g_PlayerProp.iVIPExp.ToString());
			}
			else if (main.g_PlayerProp.iVIPLevel <= 0)
			{
				Str = main.g_StringTable.GetMessage("UIVIPMessage_003");
				this.m_BtnLast.Hide();
				this.m_BtnNext.Show();
				Str = Str.Replace("<VIPExp>", num2.ToString());
				Str = Str.Replace("<VIPLv>", msg);
			}
			else
			{
				Str = main.g_StringTable.GetMessage("UIVIPMessage_003");
				this.m_BtnLast.Show();
				this.m_BtnNext.Show();
				Str = Str.Replace("<VIPExp>", num2.ToString());
				Str = Str.Replace("<VIPLv>", msg);
			}
			this.m_LayoutExp.ClearAll();
			this.m_LayoutExp.ParseMsg(Str);
			// Both sides are divided by 100, which cancels, so the bar is experience over the next
			// threshold: 300 of 500 gives 0.6, and anything past the threshold is held at 1.
			float num4 = (float)main.g_PlayerProp.iVIPExp / 100f;
			float num5 = (float)this.m_iNextVIPExp / 100f;
			float num6 = num4 / num5;
			if (num6 > 1f)
			{
				num6 = 1f;
			}
			this.m_bar.SetPercent(num6);
			this.m_LabelBar.SetCaption(main.g_PlayerProp.iVIPExp + "/" + this.m_iNextVIPExp);
			// Page 0 uses template 006 and any other page 005; here the <VIPLV> placeholder takes
			// the label text of the player's own level.
			if (this.m_iVIPPage == 0)
			{
				this.sExplan = main.g_StringTable.GetMessage("UIVIPMessage_006");
				this.sExplan = this.sExplan.Replace("<VIPLV>", this.VIPNextLVExplan);
				this.m_LayoutVIPExplan.ClearAll();
				this.m_LayoutVIPExplan.ParseMsg(this.sExplan);
			}
			else
			{
				this.sExplan = main.g_StringTable.GetMessage("UIVIPMessage_005");
				this.sExplan = this.sExplan.Replace("<VIPLV>", this.VIPNextLVExplan);
				this.m_LayoutVIPExplan.ClearAll();
				this.m_LayoutVIPExplan.ParseMsg(this.sExplan);
			}
			this.m_BtnVip.SetCaption(main.g_StringTable.GetMessage("UIVIPBtnMessage_001"));
			this.Str = main.g_StringTable.GetMessage("UIVIPExplainMsg_00" + this.m_iVIPPage);
			this.m_LayoutMsg.ClearAll();
			this.m_LayoutMsg.ParseMsg(this.Str);
			this.m_LayoutMsg.m_ScrollToBottom = true;
		}
		// These run after the branch above, so ScrollToBottom always ends false, overriding the
		// true set on m_LayoutMsg.
		this.m_LayoutExp.m_ScrollToBottom = false;
		this.m_LayoutMsg.m_ScrollToBottom = false;
		this.m_LayoutVIPExplan.m_ScrollToBottom = false;
		this.m_LayoutExp.OnReady();
		// Each layout's OnReady runs last, after its text and flags are set.
		this.m_LayoutMsg.m_iMaxLineCount = 100;
		this.m_LayoutMsg.OnReady();
		this.m_LayoutVIPExplan.OnReady();
	}

	public virtual void OnBtnClick(cGUIBase obj)
	{
		// CashFlowControl runs before the form hides.
		main.g_PlayerProp.CashFlowControl();
		this.Hide();
	}

	public virtual void OnExitBtnClick(cGUIBase obj)
	{
		this.Hide();
	}

	public virtual void OnLastBtnClick(cGUIBase obj)
	{
		// Stepping below 1 lands on page 0: Last hides, Next shows and VIPNextLevel is set to 1.
		this.m_iVIPPage--;
		if (this.m_iVIPPage <= 0)
		{
			this.m_BtnLast.Hide();
			this.m_BtnNext.Show();
			this.m_iVIPPage = 0;
			this.VIPNextLevel = 1;
			this.VIPNextLVExplan = main.g_StringTable.GetMessage("UIVIPExplainLabelMsg_00" + this.m_iVIPPage);
			this.Str = main.g_StringTable.GetMessage("UIVIPExplainMsg_00" + this.m_iVIPPage);
			this.m_LayoutMsg.ClearAll();
			this.m_LayoutMsg.ParseMsg(this.Str);
			// m_iVIPPage is 0 in this branch, so only the 006 template is used.
			if (this.m_iVIPPage == 0)
			{
				this.sExplan = main.g_StringTable.GetMessage("UIVIPMessage_006");
				this.sExplan = this.sExplan.Replace("<VIPLV>", this.VIPNextLVExplan);
				this.m_LayoutVIPExplan.ClearAll();
				this.m_LayoutVIPExplan.ParseMsg(this.sExplan);
			}
			else
			{
				this.sExplan = main.g_StringTable.GetMessage("UIVIPMessage_005");
				this.sExplan = this.sExplan.Replace("<VIPLV>", this.VIPNextLVExplan);
				this.m_LayoutVIPExplan.ClearAll();
				this.m_LayoutVIPExplan.ParseMsg(this.sExplan);
			}
		}
		else
		{
			this.m_BtnLast.Show();
			this.m_BtnNext.Show();
			// VIPNextLevel only tracks the step; the text keys use m_iVIPPage.
			this.VIPNextLevel--;
			// Page 4 loads UIVIPExplainLabelMsg_004 and UIVIPExplainMsg_004.
			this.VIPNextLVExplan = main.g_StringTable.GetMessage("UIVIPExplainLabelMsg_00" + this.m_iVIPPage);
			this.Str = main.g_StringTable.GetMessage("UIVIPExplainMsg_00" + this.m_iVIPPage);
			this.m_LayoutMsg.ClearAll();
			this.m_LayoutMsg.ParseMsg(this.Str);
			if (this.m_iVIPPage == 0)
			{
				this.sExplan = main.g_StringTable.GetMessage("UIVIPMessage_006");
				this.sExplan = this.sExplan.Replace("<VIPLV>", this.VIPNextLVExplan);
				this.m_LayoutVIPExplan.ClearAll();
				this.m_LayoutVIPExplan.ParseMsg(this.sExplan);
			}
			else
			{
				this.sExplan = main.g_StringTable.GetMessage("UIVIPMessage_005");
				this.sExplan = this.sExplan.Replace("<VIPLV>", this.VIPNextLVExplan);
				this.m_LayoutVIPExplan.ClearAll();
				this.m_LayoutVIPExplan.ParseMsg(this.sExplan);
			}
		}
	}

	public virtual void OnNextBtnClick(cGUIBase obj)
	{
		this.m_iVIPPage++;
		// Reaching 10 clamps the page, hides Next and keeps Last; page 10 keys end in _0010.
		if (this.m_iVIPPage >= 10)
		{
			this.m_BtnNext.Hide();
			this.m_BtnLast.Show();
			this.m_iVIPPage = 10;
			this.VIPNextLevel = 10;
			this.VIPNextLVExplan = main.g_StringTable.GetMessage("UIVIPExplainLabelMsg_00" + this.m_iVIPPage);
			this.Str = main.g_StringTable.GetMessage("UIVIPExplainMsg_00" + this.m_iVIPPage);
			this.m_LayoutMsg.ClearAll();
			this.m_LayoutMsg.ParseMsg(this.Str);
			// The page is 10 here, so the 005 template is used.
			if (this.m_iVIPPage == 0)
			{
				this.sExplan = main.g_StringTable.GetMessage("UIVIPMessage_006");
				this.sExplan = this.sExplan.Replace("<VIPLV>", this.VIPNextLVExplan);
				this.m_LayoutVIPExplan.ClearAll();
				this.m_LayoutVIPExplan.ParseMsg(this.sExplan);
			}
			else
			{
				this.sExplan = main.g_StringTable.GetMessage("UIVIPMessage_005");
				this.sExplan = this.sExplan.Replace("<VIPLV>", this.VIPNextLVExplan);
				this.m_LayoutVIPExplan.ClearAll();
				this.m_LayoutVIPExplan.ParseMsg(this.sExplan);
			}
		}
		else
		{
			this.m_BtnNext.Show();
			this.m_BtnLast.Show();
			// Pages 1 to 9 show both buttons and step VIPNextLevel along with the page.
			this.VIPNextLevel++;
			this.VIPNextLVExplan = main.g_StringTable.GetMessage("UIVIPExplainLabelMsg_00" + this.m_iVIPPage);
			this.Str = main.g_StringTable.GetMessage("UIVIPExplainMsg_00" + this.m_iVIPPage);
			this.m_LayoutMsg.ClearAll();
			this.m_LayoutMsg.ParseMsg(this.Str);
			if (this.m_iVIPPage == 0)
			{
				this.sExplan = main.g_StringTable.GetMessage("UIVIPMessage_006");
				this.sExplan = this.sExplan.Replace("<VIPLV>", this.VIPNextLVExplan);
				this.m_LayoutVIPExplan.ClearAll();
				this.m_LayoutVIPExplan.ParseMsg(this.sExplan);
			}
			else
			{
				this.sExplan = main.g_StringTable.GetMessage("UIVIPMessage_005");
				this.sExplan = this.sExplan.Replace("<VIPLV>", this.VIPNextLVExplan);
				this.m_LayoutVIPExplan.ClearAll();
				this.m_LayoutVIPExplan.ParseMsg(this.sExplan);
			}
		}
	}

	public virtual void OnFormSlide(cGUIBase obj, Vector2 pos)
	{
		// A leftward slide (negative x) goes to the next page and a rightward one to the previous
		// page; zero does nothing.
		if (pos.x < 0f)
		{
			// The handlers ignore their argument, so the button is passed only to match the
			// signature.
			this.OnNextBtnClick(this.m_BtnNext);
		}
		else if (pos.x > 0f)
		{
			this.OnLastBtnClick(this.m_BtnLast);
		}
	}

}
