/*
 * Provides a drop-down list. A toggle shows the current item, and turning it on places a popup
 * menu in screen coordinates below or above the box and fills it with the items. The popup reports
 * back through DoSelected and OnPopupMenuClosed, which OnReady wires up after finding the nearest
 * ancestor form to host the popup. OnReady also starts loading two textures asynchronously.
 */
using UnityEngine;
using System;

//-------------------------------------
// 彈出的訊息
//-------------------------------------
public enum POPUP_TYPE {
        Down,
        Top,
}

//-----------------------------------------
// 控制項 - 下拉表
//-----------------------------------------
[System.Serializable]
public class cGUIComboBox : cGUIBase {
        public bool m_bDown;
        public POPUP_TYPE m_PopupType;
        public string[] m_PopupList;
        /// <summary>
        /// Index into m_PopupList. OnPaint reads that entry whenever the list is set, so it has to
        /// stay in range.
        /// </summary>
        public int m_Index;
        public string m_strText;
        // pop
        public Action<int> OnSelected;
        // pop menu
        public cGUIPopupMenu m_PopupMenu;


	//-------------------------------------
	public Texture2D CloseTex;
	public Texture2D ShowTex;

        //-----------------------------------------------------------
        public cGUIComboBox() {
                m_PopupType = POPUP_TYPE.Down;
                m_strText = string.Empty;
                m_PopupMenu = new cGUIPopupMenu();
        }
      //-----------------------------------------------------------
      public override void OnReady()
      {
                // Walks up the parent chain to the first form; if there is none, the popup's
                // parent form is null.
                cGUIBase t = m_Parent;
                while( t != null) {
                    if(EGUI_TYPE.eGUIForm == t.m_iType)
                        break;
                    t = t.m_Parent;
                }

                m_PopupMenu.m_ParentForm = t as cGUIForm;
		// The callbacks are assigned before the popup's own OnReady runs.
		m_PopupMenu.OnSelected = this.DoSelected;
                m_PopupMenu.OnClosed = this.OnPopupMenuClosed;
                m_PopupMenu.OnReady();
	
	
		// The loads finish through callbacks, so CloseTex and ShowTex are null until then.
		main.g_ResourcesMgr.LoadIcon( "Assets/Resources/Interface/Texture/Fx_a0001", this.OnCloseTexEnd );
		main.g_ResourcesMgr.LoadIcon( "Assets/Resources/Interface/Texture/Fx_a0002", this.OnShowTexEnd );
	}

	//-----------------------------------------------------------
	public virtual void OnCloseTexEnd( System.Object obj )
	{
		CloseTex = obj as Texture2D;
	}
	//-----------------------------------------------------------
	public virtual void OnShowTexEnd( System.Object obj )
	{
		ShowTex = obj as Texture2D;
	}

        //-----------------------------------------------------------
        // 設定索引
        //-----------------------------------------------------------
        public virtual void SetIndex(int index) {
                m_Index = index;
        }

        //-----------------------------------------------------------
        // 取得索引
        //-----------------------------------------------------------
        public virtual int GetIndex() {
                return m_Index;
        }

        //-----------------------------------------------------------
        // 設定資訊表
        //-----------------------------------------------------------
        public virtual void SetItems(string str) {
                // Splits on commas without trimming: "A,B,C" gives three items, and "A, B" gives
                // "A" and " B". m_Index is left unchanged.
                m_PopupList = str.Split(","[0]);
        }

        //-----------------------------------------------------------
        // 繪圖
        //-----------------------------------------------------------
        public override void OnPaint() {
                if (!m_bVisible) return;

                GUI.enabled = m_bEnabled;
                m_bDown = GUI.Toggle(m_Rect, m_bDown, (m_PopupList==null) ? string.Empty : m_PopupList[m_Index], m_GUIStyle);
                GUI.enabled = true;

                if (GUI.changed) {
                        if (m_bDown) {
                                // Converts the box's GUI-space corner to screen coordinates, which
                                // is the space the popup rect is set in.
                                Vector2 spos = GUIUtility.GUIToScreenPoint(new Vector2(m_Rect.x, m_Rect.y));
                                m_PopupMenu.m_Rect.x = spos.x;
                                m_PopupMenu.m_Rect.width = m_Rect.width;
                                // For example, a box at screen y 100 and 30 high opens a Down menu
                                // at y 130. With Top and a 200-high menu, it opens at y -100.
                                if (POPUP_TYPE.Down == m_PopupType)
                                        m_PopupMenu.m_Rect.y = spos.y + m_Rect.height;
                                else
                                        m_PopupMenu.m_Rect.y = spos.y - m_PopupMenu.m_Rect.height;
                                m_PopupMenu.SetItems(m_PopupList);
                                m_PopupMenu.Show();
			
                        } else
                                m_PopupMenu.Close();
                        // Cleared so this toggle change is handled only once.
                        GUI.changed = false;
                }
        }

        //-----------------------------------------------------------
        // 顯示選項
        //-----------------------------------------------------------
        public virtual void DoSelected(int index) {
                // The OnSelected callback runs before m_strText is updated. The font texture is
                // released only when the chosen text differs from the previous one.
                m_Index = index;
                //======================================
                if (OnSelected != null)
                         OnSelected(index);
                Debug.Log (index);
       		
		if( m_PopupList[ m_Index ] != m_strText )  ReleaseFontTexture(); 
		m_strText = m_PopupList[m_Index];

		//======================================
        }

        //-----------------------------------------------------------
        // 關閉子視窗
        //-----------------------------------------------------------
        public virtual void OnPopupMenuClosed() {
                // Keeps the toggle in step when the popup closes by itself, so the next click
                // opens it again.
                m_bDown = false;
        }

        //-----------------------------------------------------------
        // 複製
        //-----------------------------------------------------------
        public override cGUIBase Clone() {
                cGUIComboBox obj = new cGUIComboBox();
                base.CopyTo(obj);
                obj.m_bDown = m_bDown;
                obj.m_PopupType = m_PopupType;
                // Only the array is duplicated; the strings are shared. m_Index and m_strText are
                // not copied. OnReady then wires the clone's own popup menu.
                obj.m_PopupList = m_PopupList.Clone() as string[];
                obj.OnSelected = OnSelected;
                obj.OnReady();
                return obj;
        }
}
