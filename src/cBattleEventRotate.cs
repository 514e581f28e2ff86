/*
 * Spins an effect prefab around a target character and turns it as it goes. The prefab is loaded
 * and kept inactive when the event is created. The first Do attaches it to the target and places
 * it on a ring around the target. Each later Do advances the yaw and roll angles and updates the
 * position and rotation.
 */
using Boo.Lang.Runtime;

[System.Serializable]
public class cBattleEventRotate : cBattleAnimationEvent
{
	private cBattleCharacter m_pTarget;

	private cBattlePrefab m_pEffect;

	private string m_szEffectName;

	private bool m_bHasDo;

	private UnityEngine.Vector3 m_v3Dir;

	private UnityEngine.Vector3 m_v3Offset;

	private UnityEngine.Quaternion m_qRotY;

	private UnityEngine.Quaternion m_qRotZ;

	private float m_fYawSpeed;

	private float m_fRollSpeed;

	private float m_fYawAngle;

	private float m_fRollAngle;

	private float m_fLiveTime;

	private float m_fTimePass;

	/// <summary>
	/// Sets the spin speeds, start angles and lifetime. The 180 assigned first is replaced by
	/// fYawSpeed.
	/// </summary>
	public cBattleEventRotate(
		string szEffect,
		cBattleCharacter pTarget,
		float fYawSpeed,
		float fRollSpeed,
		float fStartYAngle,
		float fStartZAngle,
		float fLiveTime)
	{
		m_fYawSpeed = 180f;
		szEventName = "cBattleEventRotate";
		m_szEffectName = szEffect;
		m_pTarget = pTarget;
		m_fRollSpeed = fRollSpeed;
		m_fYawSpeed = fYawSpeed;
		m_fLiveTime = fLiveTime;
		m_fYawAngle = fStartYAngle;
		m_fRollAngle = fStartZAngle;
		m_pEffect = new cBattlePrefab(m_szEffectName, new cBattlePrefabLoadCallBack(this.OnLoadEnd));
	}

	/// <summary>
	/// Keeps the default yaw speed of 180 and leaves the roll speed and both start angles at 0.
	/// </summary>
	public cBattleEventRotate(
		string szEffect,
		cBattleCharacter pTarget,
		float fLiveTime)
	{
		m_fYawSpeed = 180f;
		szEventName = "cBattleEventRotate";
		m_szEffectName = szEffect;
		m_pTarget = pTarget;
		m_fLiveTime = fLiveTime;
		m_pEffect = new cBattlePrefab(m_szEffectName, new cBattlePrefabLoadCallBack(this.OnLoadEnd));
	}

	/// <summary>
	/// Keeps the loaded prefab hidden until the first Do turns it on.
	/// </summary>
	public virtual void OnLoadEnd(cBattlePrefab obj)
	{
		obj.GetObject().SetActive(false);
	}

	public override void Destroy()
	{
		// After the first Do the effect is a child of the target, so it is taken off through
		// RemoveChild; before that it is destroyed directly.
		if (m_bHasDo)
		{
			m_pTarget.RemoveChild(m_pEffect, true);
		}
		else if (m_pEffect != null)
		{
			m_pEffect.Destroy();
		}
	}

	public override bool Do(float fdeltaTime)
	{
		if (m_bHasDo)
		{
			// Angles are kept within 0 to 360. For example, a speed of 180 over 0.5 turns 350 into
			// 440, which Repeat wraps to 80.
			m_fYawAngle += m_fYawSpeed * fdeltaTime;
			m_fYawAngle = UnityEngine.Mathf.Repeat(m_fYawAngle, 360f);
			m_qRotY.eulerAngles = new UnityEngine.Vector3(0, m_fYawAngle, 0);
			// Yaw rotation of the radius vector around the vertical axis, plus the height offset,
			// places the effect on a circle around the target.
			m_pEffect.GetObject().transform.localPosition = m_qRotY *
			                                                m_v3Dir + m_v3Offset;

			m_fRollAngle += m_fRollSpeed * fdeltaTime;
			m_fRollAngle = UnityEngine.Mathf.Repeat(m_fRollAngle, 360f);
			m_qRotZ.eulerAngles = new UnityEngine.Vector3(0, 0, m_fRollAngle);
			var fHeight = m_pEffect.GetObject().transform.localPosition.y + (m_qRotZ * m_v3Dir).y;

			m_pEffect.GetObject().transform.localPosition = new UnityEngine.Vector3(m_pEffect.GetObject().transform.localPosition.x, fHeight,
					m_pEffect.GetObject().transform.localPosition.z);

			UnityEngine.Quaternion qYaw = m_pEffect.GetObject().transform.localRotation;
			UnityEngine.Vector3 v;
			v = qYaw.eulerAngles;
			v.y = m_fYawAngle;
			qYaw.eulerAngles = v;
			{
				m_pEffect.GetObject().transform.localRotation = qYaw;
			}

			UnityEngine.Quaternion qRoll = m_pEffect.GetObject().transform.localRotation;
			UnityEngine.Vector3 rV = qRoll.eulerAngles;
			rV.z = m_fRollAngle;
			qRoll.eulerAngles = rV;

			{
				m_pEffect.GetObject().transform.localRotation = qRoll;
			}

			// A negative lifetime never ends the spin. Because of the && short-circuit,
			// m_fTimePass only grows when the lifetime is non-negative.
			if ((m_fLiveTime >= 0) && ((m_fTimePass += fdeltaTime) >= m_fLiveTime))
			{
				return true;
			}
		
		}
		else
		{
			m_pEffect.GetObject().SetActive(true);
			var aabb = m_pTarget.GetLocalBound();
			// The orbit height is 0.6 of the target's bound top, divided by the target's scale
			// because the effect becomes its child.
			m_v3Offset = new UnityEngine.Vector3(0, aabb.max.y * 0.6f / m_pTarget.GetScale(), 0);

			var target_extent = aabb.extents;
			target_extent.y = 0;
			var radis = target_extent.magnitude;
			aabb = m_pEffect.GetLocalBound();
			var ext = aabb.extents;
			ext.y = 0;
			// The radius is the target's horizontal extent minus the effect's own. For example,
			// target extents (1, y, 1) give 1.414, and an effect extent of 0.2 leaves 1.214; at
			// scale 2 that becomes 0.607.
			radis -= ext.magnitude;
			m_v3Dir = new UnityEngine.Vector3(0, 0, radis) / m_pTarget.GetScale();

			m_bHasDo = true;
			m_pEffect.SetParent(m_pTarget, string.Empty);

			m_pEffect.GetObject().transform.localPosition = m_v3Dir + m_v3Offset;
		}
		return false;
	}
}
