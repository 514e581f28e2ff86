/*
 * Key table of twelve building slots, each key written at its enum position.
 */
using System;
using UnityEngine;

[Serializable]
public class cMapKOGDKey_CityBuilding : cMapKOGDKeyBase
{
	public enum e
	{
		ID = 0,
		NAME,
		MODEL,
		TYPE,
		SLOT,
		REQ_ID,
		REQ_LV,
		COST_BASE,
		COST_MUL,
		CD_BASE,
		CD_MUL,
		DESC,
		
		KEY_COUNT
	}
	
	public cMapKOGDKey_CityBuilding() : base((int)e.KEY_COUNT)
	{
		SetKey(0, "building_id");
		SetKey(1, "building_name");
		SetKey(2, "building_model");
		SetKey(3, "building_type");
		SetKey(4, "building_pos");
		// Slots 5 and 6 (REQ_ID, REQ_LV) are not assigned, so GetKey returns the empty string they
		// were created with.
		SetKey(7, "lvup_std_silver");
		SetKey(8, "lvup_arg_silver");
		SetKey(9, "lvup_std_cd");
		SetKey(10, "lvup_arg_cd");
		SetKey(11, "building_msg");
	}
}
