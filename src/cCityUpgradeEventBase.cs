/*
 * Serves as the base for per-building handlers that fill a cFormCityUpgrade.cComp's labels,
 * buttons, icon and description from building data, which comes from a static cCityManager shared
 * by every handler. Captions are looked up by message ID under the handler's message prefix.
 * Subclasses override OnUpdateComp, OnBtnClick and OnUpdate; the base OnUpdateComp writes
 * placeholder values, and the other two do nothing. SetGlobalManager has to run first, because
 * SetBasicComponent returns early while the manager is null.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class cCityUpgradeEventBase
{
	private string m_MsgPrefix;
	/// <summary>
	/// This field is static, so one manager serves every handler instance.
	/// </summary>
	[NonSerialized]
	protected static cCityManager ms_pManager;
	public cCityUpgradeEventBase()
	{
	}
	public static void SetGlobalManager(cCityManager inMgr)
	{
		cCityUpgradeEventBase.ms_pManager = inMgr;
	}
	public virtual void SetMsgPrefix(string inMsg)
	{
		this.m_MsgPrefix = inMsg;
	}
	public virtual string GetMsgPrefix()
	{
		return this.m_MsgPrefix;
	}
	/// <summary>
	/// The caption text comes from cMapLangMsg using m_MsgPrefix and inMsgID. A null component or
	/// an index rejected by CheckBtnIndex leaves the button alone.
	/// </summary>
	protected virtual void SetButtonCaption(int inBtnIndex, int inMsgID, cFormCityUpgrade.cComp inComp)
	{
		if (null == inComp)
		{
			return;
		}
		if (!cFormCityUpgrade.CheckBtnIndex(inBtnIndex))
		{
			return;
		}
		cGUIUserButton button = inComp.ppBtnList[inBtnIndex];
		button.SetCaption(cMapLangMsg.GetString(this.m_MsgPrefix, inMsgID));
	}
	protected virtual void SetButtonCaption(int inBtnIndex, string inMsg, cFormCityUpgrade.cComp inComp)
	{
		if (null == inComp)
		{
			return;
		}
		if (!cFormCityUpgrade.CheckBtnIndex(inBtnIndex))
		{
			return;
		}
		cGUIUserButton button = inComp.ppBtnList[inBtnIndex];
		button.SetCaption(inMsg);
	}
	/// <summary>
	/// Visibility compares the player's level from main.g_PlayerProp against inReqLv. For example,
	/// player level 16 with inReqLv 17 hides the button.
	/// </summary>
	protected virtual void SetButtonVisibleByLevel(int inBtnIndex, int inCurLv, int inReqLv, cFormCityUpgrade.cComp inComp)
	{
		if (null == inComp)
		{
			return;
		}
		if (!cFormCityUpgrade.CheckBtnIndex(inBtnIndex))
		{
			return;
		}
		cGUIUserButton button = inComp.ppBtnList[inBtnIndex];
		((cGUIBase)button).SetVisible(main.g_PlayerProp.iLevel >= inReqLv);
	}
	protected virtual void SetLabelCaption(int inLabIndex, int inMsgID, cFormCityUpgrade.cComp inComp)
	{
		if (null == inComp)
		{
			return;
		}
		if (!cFormCityUpgrade.CheckLabelIndex(inLabIndex))
		{
			return;
		}
		cGUILabel label = inComp.ppLbList[inLabIndex];
		label.SetCaption(cMapLangMsg.GetString(this.m_MsgPrefix, inMsgID));
	}
	protected virtual void SetLabelCaption(int inLabIndex, string inMsg, cFormCityUpgrade.cComp inComp)
	{
		if (null == inComp)
		{
			return;
		}
		if (!cFormCityUpgrade.CheckLabelIndex(inLabIndex))
		{
			return;
		}
		cGUILabel label = inComp.ppLbList[inLabIndex];
		label.SetCaption(inMsg);
	}
	/// <summary>
	/// This only ever shows the label; hiding goes through HideUnusedLabel.
	/// </summary>
	protected virtual void SetLabelVisible(int inLabIndex, cFormCityUpgrade.cComp inComp)
	{
		if (null == inComp)
		{
			return;
		}
		if (!cFormCityUpgrade.CheckLabelIndex(inLabIndex))
		{
			return;
		}
		cGUILabel label = inComp.ppLbList[inLabIndex];
		((cGUIBase)label).SetVisible(true);
	}
	/// <summary>
	/// This fills the shared part of the form from the building at inSelIndex and returns silently
	/// if there is no manager or no data. Labels 3 to 5 and icon 2 are hidden. Label 0 gets message
	/// 1 plus the level formatted " 0#", so level 5 becomes " 05". Label 1 gets the crystal cost
	/// and label 2 the upgrade time, both for the current level.
	/// </summary>
	protected virtual void SetBasicComponent(int inSelIndex, cFormCityUpgrade.cComp inComp)
	{
		if (null == inComp)
		{
			return;
		}
		if (null == cCityUpgradeEventBase.ms_pManager)
		{
			return;
		}
		cCityObjData cCityObjData = new cCityObjData();
		if (!cCityUpgradeEventBase.ms_pManager.GetBuildingData(inSelIndex, cCityObjData))
		{
			return;
		}
		this.HideUnusedLabel(3, inComp);
		this.HideUnusedLabel(4, inComp);
		this.HideUnusedLabel(5, inComp);
		cGUIUserImage icon = inComp.ppIconList[2];
		((cGUIBase)icon).Hide();
		string text = RuntimeServices.op_Addition(cMapLangMsg.GetString(this.m_MsgPrefix, 1), cCityObjData.iLevel.ToString(" 0#"));
		cGUILabel levelLabel = inComp.ppLbList[0];
		levelLabel.SetCaption(text);
		cGUILabel titleLabel = inComp.pTitle;
		titleLabel.SetCaption(cCityObjData.Name);
		cGUIMultiLineLabel infoLabel = inComp.pInfo;
		infoLabel.ClearAll();
		string text2 = cCityKOGD.QueryDObjectDesc(cCityObjData.iBuildingID);
		infoLabel.ParseMsg(text2);
		string text3 = cCityKOGD.QueryUpgradeCostCrystal(cCityObjData.iBuildingID, cCityObjData.iLevel).ToString("0#");
		cGUILabel costLabel = inComp.ppLbList[1];
		costLabel.SetCaption(text3);
		string text4 = cMapHelper.CVT_TimeToHHMMSS(cCityKOGD.QueryUpgradeTime(cCityObjData.iBuildingID, cCityObjData.iLevel));
		cGUILabel timeLabel = inComp.ppLbList[2];
		timeLabel.SetCaption(text4);
	}
	/// <summary>
	/// This matches the other overload, except that the "&lt;VALUE&gt;" and "&lt;VALUE2&gt;"
	/// markers in the description are replaced first. Replacing "&lt;VALUE&gt;" cannot alter
	/// "&lt;VALUE2&gt;", because the closing bracket differs.
	/// </summary>
	protected virtual void SetBasicComponent(int inSelIndex, cFormCityUpgrade.cComp inComp, string ReplaceString, string NewReplaceString)
	{
		if (null == inComp)
		{
			return;
		}
		if (null == cCityUpgradeEventBase.ms_pManager)
		{
			return;
		}
		cCityObjData cCityObjData = new cCityObjData();
		if (!cCityUpgradeEventBase.ms_pManager.GetBuildingData(inSelIndex, cCityObjData))
		{
			return;
		}
		this.HideUnusedLabel(3, inComp);
		this.HideUnusedLabel(4, inComp);
		this.HideUnusedLabel(5, inComp);
		cGUIUserImage icon = inComp.ppIconList[2];
		((cGUIBase)icon).Hide();
		string text = RuntimeServices.op_Addition(cMapLangMsg.GetString(this.m_MsgPrefix, 1), cCityObjData.iLevel.ToString(" 0#"));
		cGUILabel levelLabel = inComp.ppLbList[0];
		levelLabel.SetCaption(text);
		cGUILabel titleLabel = inComp.pTitle;
		titleLabel.SetCaption(cCityObjData.Name);
		cGUIMultiLineLabel infoLabel = inComp.pInfo;
		infoLabel.ClearAll();
		string value = cCityKOGD.QueryDObjectDesc(cCityObjData.iBuildingID);
		value = value.Replace("<VALUE>", ReplaceString);
		value = value.Replace("<VALUE2>", NewReplaceString);
		infoLabel.ParseMsg(value);
		string text2 = cCityKOGD.QueryUpgradeCostCrystal(cCityObjData.iBuildingID, cCityObjData.iLevel).ToString("0#");
		cGUILabel costLabel = inComp.ppLbList[1];
		costLabel.SetCaption(text2);
		string text3 = cMapHelper.CVT_TimeToHHMMSS(cCityKOGD.QueryUpgradeTime(cCityObjData.iBuildingID, cCityObjData.iLevel));
		cGUILabel timeLabel = inComp.ppLbList[2];
		timeLabel.SetCaption(text3);
	}
	protected virtual void HideUnusedButton(int inBtnIndex, cFormCityUpgrade.cComp inComp)
	{
		if (null == inComp)
		{
			return;
		}
		if (!cFormCityUpgrade.CheckBtnIndex(inBtnIndex))
		{
			return;
		}
		cGUIUserButton button = inComp.ppBtnList[inBtnIndex];
		((cGUIBase)button).Hide();
	}
	protected virtual void HideUnusedLabel(int inLabIndex, cFormCityUpgrade.cComp inComp)
	{
		if (null == inComp)
		{
			return;
		}
		if (!cFormCityUpgrade.CheckLabelIndex(inLabIndex))
		{
			return;
		}
		cGUILabel label = inComp.ppLbList[inLabIndex];
		((cGUIBase)label).Hide();
	}
	/// <summary>
	/// This is a placeholder fill: "&lt;N/A&gt;" goes into the text fields and "-1" into the
	/// numeric ones, covering labels 0, 1, 2, 4 and 5 and buttons 1 to 4. Label 3 and button 0 are
	/// left untouched.
	/// </summary>
	public virtual void OnUpdateComp(int i, cFormCityUpgrade.cComp inComp)
	{
		if (null == inComp)
		{
			return;
		}
		inComp.ppLbList[0].SetCaption("<N/A>");
		inComp.pTitle.SetCaption("<N/A>");
		inComp.pInfo.ClearAll();
		inComp.pInfo.ParseMsg("<N/A>");
		inComp.ppLbList[1].SetCaption("-1");
		inComp.ppLbList[2].SetCaption("-1");
		inComp.ppLbList[4].SetCaption("-1");
		inComp.ppLbList[5].SetCaption("-1");
		inComp.ppBtnList[1].SetCaption("<N/A>");
		inComp.ppBtnList[2].SetCaption("<N/A>");
		inComp.ppBtnList[3].SetCaption("<N/A>");
		inComp.ppBtnList[4].SetCaption("<N/A>");
	}
	public virtual void OnBtnClick(int inBtnIndex, int inSelIndex, cFormCityUpgrade.cComp inComp)
	{
	}
	public virtual void OnUpdate(int i, cFormCityUpgrade.cComp inComp)
	{
	}
}
