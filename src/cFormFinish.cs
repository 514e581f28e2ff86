/*
 * Plays a short pop animation on two icon panels, then hides the form and runs an optional
 * callback. ShowFinish starts stage 1, and OnUpdate runs the current stage once per frame. The
 * panels grow from scale 1 to 2 over 0.2 s, shrink back to 1 over 0.2 s, then stay for 0.8 s
 * before everything is hidden.
 */
using System;
using System.Collections;
using UnityEngine;
using Hashtable = System.Collections.Hashtable;

[Serializable]
public class cFormFinish : cGUIForm
{
    /// <summary>
    /// 0 means idle; values 1 to 3 select the stage that OnUpdate runs.
    /// </summary>
    private int m_ShowAnimationStage;

	private float m_ShowStageOneTime;
	private float m_ShowStageTwoTime;
	private float m_ShowStageThreeTime;
	private float m_fTimer;

	public cGUIPanel[] m_Panel;

	private Action m_FunctionOnEnd;

    public cFormFinish()
    {
        m_Panel = new cGUIPanel[2];

		m_ShowStageOneTime   = 0.2f;
		m_ShowStageTwoTime   = 0.2f;
		m_ShowStageThreeTime = 0.8f;
    }

	public override void OnNewComponent(cGUIBase obj)
	{
		string _id = (string)obj.m_ID;

		if(_id == "Icon")
		{
            // The tag must be 0 or 1, the two slots of m_Panel.
            m_Panel[obj.m_iTag] = obj as cGUIPanel;
			m_Panel[obj.m_iTag].SetIgnoreMouse(true);
		}
	}

	virtual public void ShowFinish()
	{
		ShowFinish(null);
	}

	virtual public void ShowFinish(Action OnRandonEnd)
	{
		// Calling again replaces any earlier callback and restarts the animation from stage 1.
		m_FunctionOnEnd = OnRandonEnd;

		m_ShowAnimationStage = 1;
		m_fTimer = 0;
		m_Panel[0].Show();
		m_Panel[1].Show();
		ShowToFront();
	}

	virtual public void AnimationStageOne()
	{
		if ( m_fTimer >= m_ShowStageOneTime )
		{
			m_fTimer = 0;
			m_ShowAnimationStage = 2;
		}
		else
		{
			// The fraction is taken before the timer advances, so the scale trails the timer by
			// one frame; at 0.1 s the size is 1 + 0.5 = 1.5.
			float _fPercent = m_fTimer/m_ShowStageOneTime;
			// Dividing by timeScale undoes Unity's time scaling, so the animation runs in real
			// time.
			m_fTimer += Time.deltaTime / Time.timeScale;
			float _fSize = 1 + 1 * _fPercent;
			m_Panel[0].m_v2Scale = new Vector2(_fSize, _fSize);
			m_Panel[1].m_v2Scale = new Vector2(_fSize, _fSize);
		}
	}

	virtual public void AnimationStageTwo()
	{
		if ( m_fTimer >= m_ShowStageTwoTime )
		{
			m_fTimer = 0;
			m_ShowAnimationStage = 3;
		}
		else
		{
			float _fPercent = m_fTimer/m_ShowStageTwoTime;
			m_fTimer += Time.deltaTime / Time.timeScale;
			float _fSize = 2 - 1 * _fPercent;
			m_Panel[0].m_v2Scale = new Vector2(_fSize, _fSize);
			m_Panel[1].m_v2Scale = new Vector2(_fSize, _fSize);
		}
	}

	virtual public void AnimationStageThree()
	{
		if ( m_fTimer >= m_ShowStageThreeTime )
		{
			m_fTimer = 0;
			m_ShowAnimationStage = 0;
			m_Panel[0].Hide();
			m_Panel[1].Hide();
			Hide();

			if ( m_FunctionOnEnd != null )
				m_FunctionOnEnd();
		}
		else
		{
			m_fTimer += Time.deltaTime / Time.timeScale;
		}
	}

    public override void OnUpdate()
    {
        base.OnUpdate();

        if ( m_ShowAnimationStage==1 )
			AnimationStageOne();
		else
		if ( m_ShowAnimationStage==2 )
			AnimationStageTwo();
		else
		if ( m_ShowAnimationStage==3 )
			AnimationStageThree();
	}
}
