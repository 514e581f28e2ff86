/*
 * Key table of 23 castle slots whose model slot, index 21, is returned by GetKey_ModelID.
 */
using System;
using UnityEngine;

[Serializable]
public class cMapKOGDKey_WorldCastle : cMapKOGDKeyBase
{
	public enum e
	{
		NAME = 0,
		POS,
		KINGDOM,
		FEATURE,
		LV_MAX,
		LOST,
		ENTER_LV,
		ENTER_DESC,
		GATE,
		/// <summary>
		/// Each *_BASE slot (9, 11, 13, 15, 17) is never assigned in the constructor, so only the
		/// *_MAX partners carry keys and GetKey returns an empty string for the bases.
		/// </summary>
		COM_BASE,
		COM_MAX,
		TRADE_BASE,
		TRADE_MAX,
		MINE_BASE,
		MINE_MAX,
		FARM_BASE,
		FARM_MAX,
		MIL_BASE,
		MIL_MAX,
		REGION_AREAID,	//region_area_id;	에리어아이디
		RES_AREAID,		//resource_area_id;	자원지
		MODEL,
		FEATURE_LITMIT,
		
		KEY_COUNT
	}
	
	public cMapKOGDKey_WorldCastle() : base((int)e.KEY_COUNT)
	{
		SetKey(0, "castle_name");
		SetKey(1, "pos");
		SetKey(2, "kingdom");
		SetKey(3, "feature");
		SetKey(4, "level_limit");
		SetKey(5, "soldier_lose");
		SetKey(6, "move_in");
		SetKey(7, "move_in_desc");
		SetKey(8, "gate_status");
		SetKey(10, "commerce_max");
		SetKey(12, "trade_max");
		SetKey(14, "mine_max");
		SetKey(16, "farm_max");
		SetKey(18, "military_max");
		SetKey(19, "region_area_id");
		SetKey(20, "resource_area_id");
		SetKey(21, "model_id");
		SetKey(22, "feature_limit");
	}
	
	public override string GetKey_ModelID()
	{
		return base.GetKey((int)e.MODEL);
	}
}
