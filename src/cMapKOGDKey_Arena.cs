/*
 * Key table with three slots whose model slot, group_model, is what GetKey_ModelID returns instead
 * of the base FailedKey.
 */
using System;
using UnityEngine;

[Serializable]
public class cMapKOGDKey_Arena : cMapKOGDKeyBase
{
	public enum e
	{
		MODEL = 0,
		NAME,
		TYPE,
		
		KEY_COUNT
	}
	
	public cMapKOGDKey_Arena() : base((int)e.KEY_COUNT)
	{
		SetKey(0, "group_model");
		SetKey(1, "group_name");
		SetKey(2, "mob_type");
	}
	
	public override string GetKey_ModelID()
	{
		return base.GetKey((int)e.MODEL);
	}
}
