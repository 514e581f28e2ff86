/*
 * Key table of eight world-resource slots; KINGDOM and RESTYPE (2 and 3) are left as empty
 * strings, and GetKey_ModelID returns slot 7, model_id.
 */
using System;
using UnityEngine;

[Serializable]
public class cMapKOGDKey_WorldRes : cMapKOGDKeyBase
{
	public enum e
	{
		NAME = 0,
		POS,
		KINGDOM,
		RESTYPE,
		AMOUNT,
		ENTER_LV,
		ENTER_DESC,
		MODEL,
		
		KEY_COUNT
	}
	
	public cMapKOGDKey_WorldRes() : base((int)e.KEY_COUNT)
	{
		SetKey(0, "castle_name");
		SetKey(1, "pos");
		SetKey(4, "amount");
		SetKey(5, "move_in");
		SetKey(6, "move_in_desc");
		SetKey(7, "model_id");
	}
	
	public override string GetKey_ModelID()
	{
		return base.GetKey((int)e.MODEL);
	}
}
