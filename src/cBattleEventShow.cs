/*
 * Brings a character into view by dropping it from above while fading in its first renderer. The
 * first Do makes the material transparent with alpha 0, lifts the object and makes it visible.
 * Later calls add the delta to a timer that drives both the fall and the fade. When the timer
 * passes 0.35 the saved shader is restored, the alpha is set to 1 and the object is placed back at
 * its original height.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class cBattleEventShow : cBattleAnimationEvent
{
	[NonSerialized] private static float m_fShowNeedTime = 0.35f;

	[NonSerialized] private static float m_fDownTime = 0.22f;

	private cBattleCharacter m_pTarget;

	private float m_fTimePass;

	private bool m_bHasDo;

	private float m_fOriginY;

	private float m_fStartY;

	private float m_fASpeed;

	private float m_fSpeed;

	private UnityEngine.Shader m_Shader;

	private float m_fOriginAlpha;

	public cBattleEventShow(cBattleCharacter pTarget)
	{
		m_fASpeed = 70f;
		m_pTarget = pTarget;
	}

	public override bool Do(float fdeltaTime)
	{
		// If the target, its renderers or its object are missing, Do returns false and stays
		// pending without changing anything.
		if (RuntimeServices.EqualityOperator(m_pTarget, null))
		{
			return false;
		}

		if (RuntimeServices.op_Equality(m_pTarget.GetRender(), (System.Array)null))
		{
			return false;
		}

		if (m_pTarget.GetObject() == null)
		{
			return false;
		}

		if (!m_bHasDo)
		{
			// Only renderer 0 is changed. Its shader is saved first so the last step can put it
			// back.
			m_Shader = m_pTarget.GetRender()[0].material.shader;
			m_fOriginAlpha = m_pTarget.GetRender()[0].material.color.a;
			m_pTarget.GetRender()[0].material.shader = UnityEngine.Shader.Find("Transparent/Bumped Diffuse");
			int nRed;
			UnityEngine.Color colorRed;
			nRed = 1;
			colorRed = m_pTarget.GetRender()[0].material.color;
			colorRed.r = nRed;
			{
				m_pTarget.GetRender()[0].material.color = colorRed;
			}

			int nGreen;
			UnityEngine.Color colorGreen;
			nGreen = 1;
			colorGreen = m_pTarget.GetRender()[0].material.color;
			colorGreen.g = nGreen;
			{
				m_pTarget.GetRender()[0].material.color = colorGreen;
			}

			int nBlue;
			UnityEngine.Color colorBlue;
			nBlue = 1;
			colorBlue = m_pTarget.GetRender()[0].material.color;
			colorBlue.b = nBlue;
			{
				m_pTarget.GetRender()[0].material.color = colorBlue;
			}

			int nAlpha;
			UnityEngine.Color colorAlpha;
			nAlpha = 0;
			colorAlpha = m_pTarget.GetRender()[0].material.color;
			colorAlpha.a = nAlpha;
			{
				m_pTarget.GetRender()[0].material.color = colorAlpha;
			}

			m_fOriginY = m_pTarget.GetObject().transform.position.y;

			// With m_fSpeed at its default 0 and an acceleration of 70, the lift is 0.22 × (0.5 ×
			// 70 × 0.22) = 1.694. That equals the distance fallen by 0.22, so the fall ends at the
			// original height.
			var dy = m_pTarget.GetObject().transform.position.y + m_fDownTime
			         * (m_fSpeed + 0.5f * m_fASpeed * m_fDownTime);

			var v = m_pTarget.GetObject().transform.position;
			v.y = dy;
			{
				m_pTarget.GetObject().transform.position = v;
			}

			m_fStartY = m_pTarget.GetObject().transform.position.y;

			m_pTarget.SetVisible(true);
			m_bHasDo = true;
		}
		else if ((m_fTimePass += fdeltaTime) > m_fShowNeedTime)
		{
			m_pTarget.GetRender()[0].material.shader = m_Shader;
			int nFullAlpha;
			UnityEngine.Color colorFinal;
			nFullAlpha = 1;
			colorFinal = m_pTarget.GetRender()[0].material.color;
			colorFinal.a = nFullAlpha;
			{
				m_pTarget.GetRender()[0].material.color = colorFinal;
			}

			float fEndY;
			fEndY = m_fOriginY;

			UnityEngine.Vector3 posEnd;
			posEnd = m_pTarget.GetObject().transform.position;
			posEnd.y = fEndY;

			{
				m_pTarget.GetObject().transform.position = posEnd;
			}

			return true;
		}
		else
		{
			// For example, at 0.11 the drop is 0.11 × 3.85 = 0.4235. From 0.22 to 0.35 the object
			// is held at the original height.
			if (m_fTimePass < m_fDownTime)
			{
				var fDrop = m_fTimePass * (m_fSpeed + 0.5f * m_fASpeed * m_fTimePass);

				var fY = m_fStartY - fDrop;
				UnityEngine.Vector3 posDown;
				posDown = m_pTarget.GetObject().transform.position;
				posDown.y = fY;
				{
					m_pTarget.GetObject().transform.position = posDown;
				}
			}
			else
			{
				float fLandY;
				fLandY = m_fOriginY;
				UnityEngine.Vector3 posLand;
				posLand = m_pTarget.GetObject().transform.position;
				posLand.y = fLandY;
				{
					m_pTarget.GetObject().transform.position = posLand;
				}
			}

			float fAlpha;
			// The alpha rises in a straight line with time, so at 0.11 it is 0.11 / 0.35 ≈ 0.31.
			fAlpha = m_fTimePass / m_fShowNeedTime;
			UnityEngine.Color colorFade;
			colorFade = m_pTarget.GetRender()[0].material.color;
			colorFade.a = fAlpha;
			{
				m_pTarget.GetRender()[0].material.color = colorFade;
			}
		}
		return false;
	}
}
