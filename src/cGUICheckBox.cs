/*
 * Provides a two-state check box. Each click flips m_bDown, runs m_OnChanged and passes the click
 * to the base handler. OnReady captures the style's normal and active backgrounds as the unchecked
 * and checked images. OnPaint draws a box with the image that matches the current state.
 */
using UnityEngine;
using System;

//-----------------------------------------------------------
[System.Serializable]
public class cGUICheckBox : cGUIBase {
        // 是否為按下
        public bool m_bDown;
        public string m_strCaption;
        public GUIContent m_GUIContent; 

        // 改變訊息
        public Action<cGUIBase> m_OnChanged;
        /// <summary>
        /// Index 0 holds the unchecked image and index 1 the checked image; both are filled only by
        /// OnReady.
        /// </summary>
        public Texture2D[] m_Img;

        //-----------------------------------------------------------
        public cGUICheckBox() {
                m_strCaption = string.Empty;
                m_Img = new Texture2D[2];
                m_iType = EGUI_TYPE.eGUICheckBox;
                m_GUIContent = new GUIContent(string.Empty, string.Empty);

        }

	public override void OnReady() {
           // With no style, both images stay null and the box is drawn without a background.
           if(m_GUIStyle != null){
             SetActiveIcon("Assets/Resources/Interface/Texture/Add_Btn004");
             SetOnActiveIcon("Assets/Resources/Interface/Texture/Add_Btn004");
             m_Img[0] = m_GUIStyle.normal.background;
             m_Img[1] = m_GUIStyle.active.background;
           }     
       }


        //-----------------------------------------------------------
        // 轉換圖片用
        //-----------------------------------------------------------
        public virtual void ToggleImage() {
        }


        //-----------------------------------------------------------
        // 繪圖
        //-----------------------------------------------------------
        public override void OnPaint() {
                if (!m_bVisible) return;

                GUI.enabled = m_bEnabled;
                // Paints from a copy so that swapping backgrounds does not change the shared
                // m_GUIStyle.
                GUIStyle tGUIStyle = new GUIStyle(m_GUIStyle);
                if(m_bDown){
                  tGUIStyle.normal.background = m_Img[1];
                  tGUIStyle.onNormal.background = m_Img[1];
                 } else {
                  tGUIStyle.normal.background = m_Img[0];
                  tGUIStyle.onNormal.background = m_Img[0];
                 }
                Box(m_Rect,"",tGUIStyle);
       
        }

        //-----------------------------------------------------------
        // 點下
        //-----------------------------------------------------------
        public override void OnMouseClick (cGUIBase obj) {
                // The state flips before the callback, so a handler calling IsDown sees the new
                // value.
                m_bDown = !m_bDown;
                if (m_OnChanged != null) m_OnChanged(this);
                base.OnMouseClick (obj);
        }

        //-----------------------------------------------------------
        // 取得狀態
        //-----------------------------------------------------------
        public virtual bool IsDown() {
                return m_bDown;
        }

        //-----------------------------------------------------------
        // 複製自己
        //-----------------------------------------------------------
        public override cGUIBase Clone() {
                // Images and the change callback are not copied; the clone's image slots stay
                // empty until its own OnReady runs.
                cGUICheckBox obj = new cGUICheckBox();
                base.CopyTo(obj);
                obj.m_bDown = m_bDown;
                obj.m_strCaption = m_strCaption;
                obj.m_GUIContent = new GUIContent(m_GUIContent);
                return obj;
        }
}
