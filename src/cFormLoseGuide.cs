/*
 * Shows a randomly chosen hint panel whose pool of topics grows with the player's level, and sends
 * its button to the matching tab of the common form. GetHintRandom draws a tag and maps it through
 * GetTag to a hint number. That number is stored in m_iRandom; it builds the title, comment and
 * texture keys, and OnBtnClick later uses it to pick the tab. Both buttons end in OnExitClick,
 * which hides the form and runs a newbie step.
 */
using System;
using static TcpSocket;

[Serializable]
public class cFormLoseGuide : cGUIForm
{
	public cGUILabel m_LblHint;
	public cGUILabel m_LblTitle;
	public cGUILayout m_pInfo;
	public cGUIButton m_pBtn;
	public cGUIPanel m_PanelTexture;
	public cGUIButton m_ExitBtn;
	public int m_iRandom;
	[Serializable]
	public enum eHint
	{
		Upgrade = 1,
		Formation,
		Army,
		Train,
		Tech,
		COUNT
	}
	[Serializable]
	public enum eTag
	{
		Upgrade = 1,
		Train,
		Army,
		Tech,
		Formation,
		COUNT
	}
	public override void OnNewComponent(cGUIBase obj)
	{
		switch(obj.m_ID)
		{
		case "Hint":
			this.m_LblHint = (obj as cGUILabel);
			break;
		case "Title":
			this.m_LblTitle = (obj as cGUILabel);
			break;
		case "Info":
			this.m_pInfo = (obj as cGUILayout);
			break;
		case "Btn":
			this.m_pBtn = (obj as cGUIButton);
			this.m_pBtn.m_OnMouseClick = new cGUIBase_OnMouse(this.OnBtnClick);
			break;
		case "texture":
			this.m_PanelTexture = (obj as cGUIPanel);
			break;
		case "ExitBtn":
			this.m_ExitBtn = (obj as cGUIButton);
			this.m_ExitBtn.m_OnMouseClick = new cGUIBase_OnMouse(this.OnExitClick);
			break;
		}
	}
	public override void OnReady()
	{
		this.OnLanguage();
		this.m_LblHint.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		this.m_LblTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		this.m_pInfo.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
	}
	public override void OnLanguage()
	{
		cStringTable g_StringTable = main.g_StringTable;
		this.m_LblHint.SetCaption(g_StringTable.GetMessage("UIDefeatHintBanner001"));
		this.m_pBtn.SetCaption(g_StringTable.GetMessage("UIDefeatHintBtn001"));
	}
	/// <summary>
	/// The two enums list the same topics in different orders, so this translates a draw into a
	/// hint number. For example, eTag.Train (2) becomes eHint.Train (4). COUNT or any unlisted
	/// value gives 0.
	/// </summary>
	public cFormLoseGuide.eHint GetTag(cFormLoseGuide.eTag iIdx)
	{
		cFormLoseGuide.eHint result;
		switch(iIdx)
		{
		case cFormLoseGuide.eTag.Upgrade:
			result = cFormLoseGuide.eHint.Upgrade;
			return result;
		case cFormLoseGuide.eTag.Train:
			result = cFormLoseGuide.eHint.Train;
			return result;
		case cFormLoseGuide.eTag.Army:
			result = cFormLoseGuide.eHint.Army;
			return result;
		case cFormLoseGuide.eTag.Tech:
			result = cFormLoseGuide.eHint.Tech;
			return result;
		case cFormLoseGuide.eTag.Formation:
			result = cFormLoseGuide.eHint.Formation;
			return result;
		}
		result = (cFormLoseGuide.eHint)0;
		return result;
	}
	public void GetHintRandom()
	{
		cStringTable g_StringTable = main.g_StringTable;
		// Reseeds Unity's shared generator from the rendered frame count, so later Random calls
		// anywhere continue from this seed.
		UnityEngine.Random.seed = UnityEngine.Time.renderedFrameCount;
		int num;
		// The int form of Random.Range excludes its max. Up to level 15 the draw is 1 or 2
		// (Upgrade, Train). Up to level 30 it is 1 to 4, adding Army and Tech. Above that it is 1
		// to 5, adding Formation.
		if(main.g_PlayerProp.iLevel <= 15)
		{
			num = UnityEngine.Random.Range(1, 3);
		}
		else
		{
			if(main.g_PlayerProp.iLevel <= 30)
			{
				num = UnityEngine.Random.Range(1, 5);
			}
			else
			{
				num = UnityEngine.Random.Range(1, 6);
			}
		}
		// m_iRandom keeps the eHint number, not the drawn eTag number, because the keys and
		// OnBtnClick are both numbered by eHint.
		this.m_iRandom = (int)this.GetTag((cFormLoseGuide.eTag)num);
		// ToString("0") writes the hint as plain digits, so hint 4 yields the key
		// UIDefeatHintTitle004. The comment key and the texture path follow the same pattern.
		string text = "UIDefeatHintTitle00";
		this.m_LblTitle.SetCaption(g_StringTable.GetMessage(text + this.m_iRandom.ToString("0")));
		string text2 = "UIDefeatHintComment00";
		this.m_pInfo.ClearAll();
		this.m_pInfo.ParseMsg(g_StringTable.GetMessage(text2 + this.m_iRandom.ToString("0")));
		string text3 = "Assets/Resources/Interface/Texture/Guild00";
		this.m_PanelTexture.SetIcon(text3 + this.m_iRandom.ToString("0") + ".tga");
		base.ShowToFront();
	}
	public void OnBtnClick(cGUIBase obj)
	{
		cFormCommon cFormCommon = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
		// Cases follow eHint numbering: 1 Upgrade opens the enhance tab, then 2 Formation, 3 Army,
		// 4 Train and 5 Tech. A 0 opens no tab, but the form still closes.
		switch(this.m_iRandom)
		{
		case 1:
			cFormCommon.ShowTab(eFormCommonTab.eTabEnhance);
			break;
		case 2:
			cFormCommon.ShowTab(eFormCommonTab.eTabNewFormation);
			break;
		case 3:
			cFormCommon.ShowTab(eFormCommonTab.eTabHeroArmy);
			break;
		case 4:
			cFormCommon.ShowTab(eFormCommonTab.eTabHeroTrain);
			break;
		case 5:
			cFormCommon.ShowTab(eFormCommonTab.eTabFormTech);
			break;
		}
		this.OnExitClick(null);
	}
	public void OnExitClick(cGUIBase obj)
	{
		// Also reached from OnBtnClick with a null sender, which this method does not read.
		base.Hide();
		main.g_PlayerProp.RunNewbieStep(16);
	}
}
