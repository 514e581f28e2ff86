/*
 * Writes world boss rewards as text into m_Info from a mixed data array. Item 0 of the array holds
 * up to five reward groups, and items 1 and 2 hold the rank numbers shown with the first two
 * groups. WorldBossReward sets m_bCanOpen to record whether any groups came in. For each non-empty
 * group it writes a localized heading and then lets SetReward add one line per reward.
 * GetRewardName turns each reward id into a display name.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;
using System;

[System.Serializable]
public class cFormBossWarReward : cGUIForm
{
	public cGUIButton m_ExitBtn;
	public cGUILayout m_Info;
	public bool m_bCanOpen;
	
	public cFormBossWarReward()
	{
	}

	public override void OnNewComponent(cGUIBase obj)
	{
		switch(obj.m_ID)
		{
		    case "ExitBtn":
				m_ExitBtn = obj as cGUIButton;
			m_ExitBtn.m_OnMouseClick = new AnonymousDelegate_cGUIBase(this.OnExitClick);
				break;
			case "Info":
				m_Info = obj as cGUILayout;
			m_Info.SetIgnoreMouse(true);
				break;
		}
	}

	public virtual void OnExitClick (cGUIBase obj)
	{
		Hide();
	}
	
	public virtual void WorldBossReward(MudDataMixedArray mixArray)
	{
		// The layout is cleared before the checks, so a missing or empty reward list also leaves
		// the panel blank.
		m_Info.ClearAll();
		
		var arryRewards = mixArray.GetItem_MIXEDARRAY(0);
		if (arryRewards == null)
		{
			m_bCanOpen = false;
			return;
		}
		
		// An empty group list counts the same as a missing one: m_bCanOpen is false and nothing is
		// written.
		if (arryRewards.GetCount() <= 0 )
		{
			m_bCanOpen = false;
			return;
		}
		m_bCanOpen = true;

		#region rank 1
		MudDataMixedArray rank1 = arryRewards.GetItem_MIXEDARRAY(0);
		if (rank1 != null && rank1.GetCount() > 0)
		{
			// This rank number comes from item 1 of the outer array, not from the group; the
			// second group's number comes from item 2.
			var rank = mixArray.GetItem_INT(1);
			var msgRank = main.g_StringTable.GetMessage("UIWorldBoss_0017");
			msgRank = string.Format(msgRank, new object[]{rank});
			m_Info.ParseMsg(msgRank + "\n");
			SetReward(rank1);
		}
		#endregion
		
		#region rank 2
		MudDataMixedArray rank2 = arryRewards.GetItem_MIXEDARRAY(1);
		if (rank2 != null && rank2.GetCount() > 0)
		{
			var rank = mixArray.GetItem_INT(2);
            var msgRank = main.g_StringTable.GetMessage("UIWorldBoss_0018");
			msgRank = string.Format(msgRank, new object[]{rank});
			m_Info.ParseMsg(msgRank + "\n");
			SetReward(rank2);
		}
		#endregion

		#region daily
		// The last three groups show a heading with no number, followed by their reward lines.
		MudDataMixedArray arryDaily = arryRewards.GetItem_MIXEDARRAY(2);
		if (arryDaily != null && arryDaily.GetCount() > 0)
		{
			string msgDaily = main.g_StringTable.GetMessage("UIWorldBoss_0020");
			m_Info.ParseMsg(msgDaily + "\n");
			SetReward(arryDaily);
		}
		#endregion
		
		#region anyhit
		MudDataMixedArray arryAnyHit = arryRewards.GetItem_MIXEDARRAY(3);
		if (arryAnyHit != null && arryAnyHit.GetCount() > 0)
		{
			string msgAnyHit = main.g_StringTable.GetMessage("UIWorldBoss_0019");
			m_Info.ParseMsg(msgAnyHit + "\n");
			SetReward(arryAnyHit);
		}
		#endregion

		#region Rank
		MudDataMixedArray arryRank = arryRewards.GetItem_MIXEDARRAY(4);
		if (arryRank != null && arryRank.GetCount() > 0)
		{
			string msgRank = main.g_StringTable.GetMessage("UIWorldBoss_0021");
			m_Info.ParseMsg(msgRank + "\n");
			SetReward(arryRank);
		}
		#endregion
	}
	
	public virtual void SetReward(MudDataMixedArray mixArray)
	{
		string itemString = string.Empty;
		int itemid = 0;
		int num = 0;
		int count = mixArray.GetCount();
		// The group is read as id and amount pairs; for example [ITEM_GOLD, 500, 1234, 2] writes
		// the gold name "*500" and then the name of item 1234 "*2". An id whose name is empty
		// writes no line.
		for (int i = 0; i < count; i += 2)
		{
			itemid = mixArray.GetItem_INT(i);
			num = mixArray.GetItem_INT(i + 1);
			itemString = GetRewardName(itemid);
			if (!string.IsNullOrEmpty(itemString))
			{
				m_Info.ParseMsg(itemString + "*" + num + "\n");
			}
		}
	}

	public virtual string GetRewardName(int iVal)
	{
		string sappString = string.Empty;
		bool useItem = false;
		string playerKey = null;
		// Nine currency ids map to message keys. Any other id is treated as an item, and its name
		// is looked up by the id's text under "equip_name".
		if (iVal == ItemCommon.ITEM_TOKEN)
			playerKey = "playerprop0009";
		else if (iVal == ItemCommon.ITEM_GOLD)
			playerKey = "playerprop0003";
		else if (iVal == ItemCommon.ITEM_CRYSTAL)
			playerKey = "playerprop0004";
		else if (iVal == ItemCommon.ITEM_MANA)
			playerKey = "playerprop0005";
		else if (iVal == ItemCommon.ITEM_FORCE)
			playerKey = "playerprop0008";
		else if (iVal == ItemCommon.ITEM_SOUL)
			playerKey = "playerprop0007";
		else if (iVal == ItemCommon.ITEM_FAME)
			playerKey = "playerprop0006";
		else if (iVal == ItemCommon.ITEM_SPIRIT)
			playerKey = "playerprop0010";
		else if (iVal == ItemCommon.ITEM_ORDEALTOKEN)
			playerKey = "playerprop0011";
		else
		{
			playerKey = iVal.ToString();
			useItem = true;
		}
		if (!useItem)
		{
			sappString = main.g_StringTable.GetMessage(playerKey);
		}
		else
		{
			sappString = main.g_StringTable.GetString(playerKey, "equip_name");
		}
		return sappString;
	}

	public override void OnReady ()
	{

	}
}
