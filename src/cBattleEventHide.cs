/*
 * Fades a character out over about one second and then hides it.
 */
using System;

[Serializable]
public class cBattleEventHide : cBattleAnimationEvent
{
	private cBattleCharacter m_pTarget;

	private float m_fTimePass;

	private bool m_bHasDo;

	public cBattleEventHide(cBattleCharacter pTarget)
	{
		// m_fTimePass counts down from 1 and is used directly as the alpha.
		m_fTimePass = 1f;
		m_pTarget = pTarget;
	}

	public override bool Do(float fdeltaTime)
	{
		// Only on the first call, every renderer is switched to a transparent shader so that alpha
		// changes can show.
		if (!m_bHasDo)
		{
			UnityEngine.SkinnedMeshRenderer[] renders;
			renders = m_pTarget.GetRender();
			int i;
			i = 0;
			for (; (i < renders.Length); )
			{
				renders[i].material.shader = UnityEngine.Shader.Find("Transparent/Bumped Diffuse");
				i++;

				continue;
			}

			m_bHasDo = true;
		}
		m_fTimePass -= fdeltaTime;
		UnityEngine.SkinnedMeshRenderer[] renderers;
		renderers = m_pTarget.GetRender();
		int n;
		n = 0;
		// With a delta of 0.25, the alpha goes 0.75, 0.5, 0.25, 0, then -0.25. That fifth call
		// hides the target and returns true.
		for (; (n < renderers.Length); n++)
		{
			if (renderers[n] && renderers[n].material)
			{
				var fAlpha = m_fTimePass / 1f;
				UnityEngine.Color color =
					renderers[n].material.color;
				color.a = fAlpha;
				{
					renderers[n].material.color = color;
				}
			}
		}

		if ((m_fTimePass < 0))
		{
			if (m_pTarget != null)
			{
				m_pTarget.SetVisible(false);
			}
			return true;
		}

		return false;
	}
}
