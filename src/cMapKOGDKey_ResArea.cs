/*
 * Key table of three resource-area slots; GetKey_ModelID overrides the base to return the model
 * slot, model_id.
 */
using System;
using UnityEngine;

[Serializable]
public class cMapKOGDKey_ResArea : cMapKOGDKeyBase
{
	public enum e
	{
		TYPE = 0,
		OUTPUT,
		MODEL,
		
		KEY_COUNT
	}
	
	public cMapKOGDKey_ResArea() : base((int)e.KEY_COUNT)
	{
		SetKey(0, "resource_type");
		SetKey(1, "resource_output");
		SetKey(2, "model_id");
	}
	
	public override string GetKey_ModelID()
	{
		return base.GetKey((int)e.MODEL);
	}
}
