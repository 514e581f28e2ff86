/*
 * Provides a grid of slots that draws nothing itself except an optional background texture. Each
 * slot is painted through m_OnDrawItemEvent. InitArgs sets the size: m_GridSize holds columns and
 * rows, while m_SlotSize holds the slot width and height in x and y and the gap in z. Mouse
 * handlers turn the local mouse position into a row-major slot index. m_LastSlotIndex tracks the
 * hovered slot, so enter and exit events fire only when that slot changes.
 */
using UnityEngine;
using System;

//-----------------------------------------
// 控制項 - 格子
//-----------------------------------------
[System.Serializable]
public class cGUIComboGrid : cGUIBase {
        public Vector2 m_Position;              // 位置
        public Vector2 m_GridSize;              // GRID大小
        /// <summary>
        /// z is the spacing added after each slot's width and height.
        /// </summary>
        public Vector3 m_SlotSize;              // 格子大小
        public int m_iFocusIdx;                 // 選取
        public int m_iFrameW;                   // (區域性)窗戶總長
        public int m_iFrameH;                   // (區域性)窗戶總高
        public Rect m_TexSorceRect;

        // 畫格子
        public Action<cGUIBase, int, Rect> m_OnDrawItemEvent;
        // 滑鼠按下 or 按右鍵
        public Action<cGUIBase, int> m_OnMouseDownIndexEvent;
        // 滑鼠進入某格子
        public Action<cGUIBase, int, Rect> m_OnMouseEnterIndexEvent;
        // 滑鼠在格子內移動
        public Action<cGUIBase, int> m_OnMouseMoveIndexEvent;
        // 滑鼠離開某格子
        public Action<cGUIBase, int> m_OnMouseExitIndexEvent;

        /// <summary>
        /// -1 means the mouse is over no slot.
        /// </summary>
        public int m_LastSlotIndex;
        public Texture m_Texture;
        public Rect m_BGRect;

        //-----------------------------------------------------------
        public cGUIComboGrid() {
                m_Position = Vector2.zero;
                m_LastSlotIndex = -1;
                m_iType = EGUI_TYPE.eGUIComboGrid;
        }

        //-----------------------------------------------------------
        // 初始化
        //-----------------------------------------------------------
        public virtual void InitArgs(Vector2 vPos, Vector2 GridSize, Vector3 SlotSize) {
                m_Position = vPos;
                m_GridSize = GridSize;
                m_SlotSize = SlotSize;
                // For example, 4 by 2 slots of 40 by 40 with a gap of 4 give 176 by 88.
                m_Rect.width = m_GridSize.x * (m_SlotSize.x + m_SlotSize.z);
                m_Rect.height = m_GridSize.y * (m_SlotSize.y + m_SlotSize.z);

                // A copy taken now; moving m_Rect later does not move the background.
                m_BGRect = new Rect(m_Rect.x, m_Rect.y, m_Rect.width, m_Rect.height);

                if (m_Texture) {
                        // A fraction of the texture, for example 176 / 256 = 0.6875. It is
                        // computed only if the texture has already loaded, so a texture that
                        // arrives after InitArgs leaves the source rect as it was.
                        m_TexSorceRect.width = m_Rect.width / m_Texture.width;
                        m_TexSorceRect.height = m_Rect.height / m_Texture.height;
                }
        }

        //-----------------------------------------------------------
        // 設定貼圖
        //-----------------------------------------------------------
        public virtual void SetTexture(string szIcon) {
                if (szIcon == null) {
                        // A null name clears the texture at once; any other name loads
                        // asynchronously through OnTextureEnd.
                        m_Texture = null;
                } else
                main.g_ResourcesMgr.LoadIcon(szIcon, this.OnTextureEnd);
        }

        //-----------------------------------------------------------
        public virtual void OnTextureEnd(System.Object obj) {
                m_Texture = obj as Texture2D;
        }

        //-----------------------------------------------------------
        // 按下格子
        //-----------------------------------------------------------
        public override void OnMouseDown (cGUIBase obj) {
                // Without a handler, presses are ignored and the base handler is not called.
                if (m_OnMouseDownIndexEvent == null) return;

                //判斷滑鼠所在的格子
                for (int y = 0; y < m_GridSize.y; ++y)
                for (int x = 0; x < m_GridSize.x; ++x)
                if (new Rect((m_SlotSize.x + m_SlotSize.z) * x, (m_SlotSize.y + m_SlotSize.z) * y, m_SlotSize.x, m_SlotSize.y).Contains(GetLocalPos()))
                        m_OnMouseDownIndexEvent(obj, (int)(y * m_GridSize.x + x));
        }

        //-----------------------------------------------------------
        // 滑鼠移動事件
        //-----------------------------------------------------------
        public override void OnMouseMove(cGUIBase obj) {
                Vector2 vMousePos = GetLocalPos();
                // Integer division by slot size plus gap gives the column. Inside m_Rect this
                // stays between 0 and the column count minus one.
                int x = (int)(vMousePos.x / (m_SlotSize.x + m_SlotSize.z));
                int y = (int)(vMousePos.y / (m_SlotSize.y + m_SlotSize.z));
                int SlotIndex = (int)(y * m_GridSize.x + x);
                // A remainder below the gap counts as a gap. With 40-wide slots and a gap of 4, x
                // 45 leaves 1 and gives -1, while x 42 stays in column 0.
                if (vMousePos.x % (m_SlotSize.x + m_SlotSize.z) < m_SlotSize.z ||
                    vMousePos.y % (m_SlotSize.y + m_SlotSize.z) < m_SlotSize.z )
                    SlotIndex = -1;
                // Enter fires only when a real slot differs from the last one. Any previous slot
                // gets its exit event first.
                if (m_OnMouseEnterIndexEvent != null && SlotIndex != -1 && m_LastSlotIndex != SlotIndex) {
                        if (m_OnMouseExitIndexEvent != null && m_LastSlotIndex != -1)
                                m_OnMouseExitIndexEvent(obj, m_LastSlotIndex);

                        Rect vRect = GetItemRect(x, y);
                        // The slot rect is moved into screen space by adding the control's screen
                        // position.
                        vMousePos = GetScreenPos();
                        vRect.x += vMousePos.x;
                        vRect.y += vMousePos.y;

                        m_OnMouseEnterIndexEvent(obj, SlotIndex, vRect);

                } else if (m_OnMouseExitIndexEvent != null && SlotIndex == -1 && m_LastSlotIndex != -1)
                        m_OnMouseExitIndexEvent(obj, m_LastSlotIndex);
                m_LastSlotIndex = SlotIndex;
        }

        //-----------------------------------------------------------
        // 取得格子UI區域
        //-----------------------------------------------------------
        public virtual Rect GetItemRect(int x, int y) {
                // The 3 and 1 pixel offsets match the ones OnPaint uses, so callers get the same
                // rect that was drawn.
                return new Rect(0, 0, m_SlotSize.x , m_SlotSize.y)
                {
                        x = (m_SlotSize.x + m_SlotSize.z) * x + 3,
                        y = (m_SlotSize.y + m_SlotSize.z) * y + 1
                };
        }

        //-----------------------------------------------------------
        // 繪圖
        //-----------------------------------------------------------
        public override void OnPaint() {
                if (!m_bVisible) return;
                // With zero columns, nothing is drawn, not even the background.
                if (m_GridSize.x==0) return;

                GUI.enabled = m_bEnabled;
                // 圖片
                if (m_Texture)
                        Graphics.DrawTexture(m_BGRect, m_Texture, m_TexSorceRect, 0, 0, 0, 0);

                if (m_OnDrawItemEvent == null) return;

                Rect vSlotRect = new Rect(0, 0, m_SlotSize.x, m_SlotSize.y);
                // group
                GUI.BeginGroup(m_Rect);
                for (int y = 0; y < m_GridSize.y; ++y)
                   for (int x = 0; x < m_GridSize.x; ++x) {
                        vSlotRect.x = (m_SlotSize.x + m_SlotSize.z) * x + 3;
                        vSlotRect.y = (m_SlotSize.y + m_SlotSize.z) * y + 1;
                        // Slots are visited row by row, so the index counts up across each row.
                        m_OnDrawItemEvent(this, (int)(y * m_GridSize.x + x), vSlotRect);
                }
                GUI.EndGroup();
                GUI.enabled = true;
        }

        //-----------------------------------------------------------
        // 複製
        //-----------------------------------------------------------
        public override cGUIBase Clone() {
                // The copy shares the same event handlers and texture. m_iFocusIdx and
                // m_LastSlotIndex are not copied, so the clone starts with no hovered slot.
                cGUIComboGrid obj = new cGUIComboGrid();
                base.CopyTo(obj);
                obj.m_Position = m_Position;
                obj.m_GridSize = m_GridSize;
                obj.m_SlotSize = m_SlotSize;
                obj.m_iFrameW = m_iFrameW;
                obj.m_iFrameH = m_iFrameH;
                obj.m_TexSorceRect = new Rect(m_TexSorceRect.x, m_TexSorceRect.y, m_TexSorceRect.width, m_TexSorceRect.height);
                obj.m_OnDrawItemEvent = m_OnDrawItemEvent;
                obj.m_OnMouseDownIndexEvent = m_OnMouseDownIndexEvent;
                obj.m_OnMouseEnterIndexEvent = m_OnMouseEnterIndexEvent;
                obj.m_OnMouseMoveIndexEvent = m_OnMouseMoveIndexEvent;
                obj.m_OnMouseExitIndexEvent = m_OnMouseExitIndexEvent;
                obj.m_Texture = m_Texture;
                obj.m_BGRect = m_BGRect;
                return obj;
        }
}
