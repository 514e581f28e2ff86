/*
 * Loads a mob model by name for a preview. Once loaded, the model is moved to a fixed base
 * position, given an extra rotation and set to loop its animations.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
[System.Serializable]
public class cPetCharacter : cBattlePrefab
{
	private string m_szMobName;
	private Vector3 m_v3BasePosition;
	private Vector3 m_v3BaseRotate;
	/// <summary>
	/// The spirit preview: placed at x = -200, in front of cPetCamera, apart from the scene.
	/// </summary>
	public cPetCharacter(string szMobName) : base("BattleScene/Mob/" + szMobName, null)
	{
		m_szMobName = szMobName;
		m_v3BasePosition = new Vector3(-200f, 0f, 0f);
		// The callback is set only after the base constructor has started the load. If the load
		// already finished there, OnLoadEnd is run directly here.
		m_fLoadEndCallBack = OnLoadEnd;
		if (IsReady())
		{
			OnLoadEnd(this);
		}
	}
	public virtual void OnLoadEnd(cBattlePrefab obj)
	{
		if (GetObject())
		{
			GetObject().transform.position = m_v3BasePosition;
			Vector3 q = GetObject().transform.rotation.eulerAngles + m_v3BaseRotate;
			Quaternion qq = GetObject().transform.rotation;
			 qq.eulerAngles = q;
			GetObject().transform.rotation = qq;
		}
		if (obj != null)
		{
			obj.SetAnimationState(WrapMode.Loop);
		}
	}
	public override void Destroy()
	{
		base.Destroy();
	}
	public virtual string GetMobName()
	{
		return m_szMobName;
	}
}
