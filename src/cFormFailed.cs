/*
 * Plays a short pop animation on two "Icon" panels, then hides the form and runs an optional
 * callback. ShowFailed resets the timer and sets stage 1, and OnUpdate calls the matching stage
 * method every frame. Stage 1 scales from 1 toward 2, stage 2 scales back toward 1, and stage 3
 * holds before finishing.
 */
using UnityEngine;

using System;
using System.Xml.Serialization;

    [Serializable]
    public class cFormFailed : cGUIForm
    {
        public cGUIPanel[]     m_PanelFailed = new cGUIPanel[2];

        /// <summary>
        /// 0 means idle; 1–3 select the stage method run by OnUpdate.
        /// </summary>
        private int m_ShowAnimationStage;
        private float m_ShowStageOneTime;
        private float m_ShowStageTwoTime;
        private float m_ShowStageThreeTime;
        private float m_fTimer;
        private Action m_FunctionOnEnd;
        
        /// <summary>
        /// Durations in seconds: 0.2 grow, 0.2 shrink, 0.8 hold, 1.2 in all.
        /// </summary>
        public cFormFailed()
        {
            m_ShowStageOneTime = 0.2f;
            m_ShowStageTwoTime = 0.2f;
            m_ShowStageThreeTime = 0.8f;
        }
        public override void OnNewComponent(cGUIBase obj)
        {
            string strMaster = obj.m_ID;

            if (strMaster == "Icon")
            {
                m_PanelFailed[obj.m_iTag] = obj as cGUIPanel;
                m_PanelFailed[obj.m_iTag].SetIgnoreMouse(true);
            }



        }
        public virtual void ShowFailed()
        {
            ShowFailed(null);
        }
        /// <summary>
        /// Any callback set by an earlier call is replaced.
        /// </summary>
        public virtual void ShowFailed(Action OnRandonEnd)
        {
            m_FunctionOnEnd = OnRandonEnd;
            m_ShowAnimationStage = 1;
            m_fTimer = (float)0;

            m_PanelFailed[0].Show();
            m_PanelFailed[1].Show();
            ShowToFront();
        }

        public virtual void AnimationStageOne()
        {
            if (m_fTimer >= m_ShowStageOneTime)
            {
                m_fTimer = 0;
                m_ShowAnimationStage = 2;
            }
            else
            {
                // Progress is taken before the timer advances, so each frame draws the previous
                // frame's progress.
                float p = m_fTimer / m_ShowStageOneTime;
                // Dividing by timeScale turns scaled frame time back into real time, so slow
                // motion does not stretch the animation.
                m_fTimer += Time.deltaTime / Time.timeScale;

                // Grows linearly: at timer 0.1 of 0.2, p is 0.5 and the scale is 1.5.
                float Scale = 1 + 1 * p;
                m_PanelFailed[0].m_v2Scale = new Vector2(Scale, Scale);

                m_PanelFailed[1].m_v2Scale = new Vector2(Scale, Scale);
            }



        }
        public virtual void AnimationStageTwo()
        {
            if (m_fTimer >= m_ShowStageTwoTime)
            {
                m_fTimer = 0;
                m_ShowAnimationStage = 3;
            }
            else
            {
                float p = m_fTimer / m_ShowStageTwoTime;
                m_fTimer += Time.deltaTime / Time.timeScale;

                // Mirrors stage one: p 0.5 gives scale 1.5 on the way back down to 1.
                float Scale = 2 - 1 * p;
                m_PanelFailed[0].m_v2Scale = new Vector2(Scale, Scale);

                m_PanelFailed[1].m_v2Scale = new Vector2(Scale, Scale);
            }



        }

        public virtual void AnimationStageThree()
        {
            // Resetting the stage to 0 stops OnUpdate from calling any stage method, and the
            // callback runs after the form is hidden.
            if (m_fTimer >= m_ShowStageThreeTime)
            {
                m_fTimer = 0;
                m_ShowAnimationStage = 0;

                m_PanelFailed[0].Hide();
                m_PanelFailed[1].Hide();

                Hide();

                if (m_FunctionOnEnd != null)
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

            if (m_ShowAnimationStage == 1)
        	    AnimationStageOne();
            else if (m_ShowAnimationStage == 2)
        	    AnimationStageTwo();
            else if (m_ShowAnimationStage == 3)
        	    AnimationStageThree();
    	}
    }
