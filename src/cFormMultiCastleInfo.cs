using UnityEngine;

[System.Serializable]
public class cFormMultiCastleInfo : cGUIForm
{
	[System.Serializable]
	public enum size
	{
		SMALL = 0,
		MEDIUM = 1,
		LARGE = 2,
		ENORMOUS = 3
	}

	public int shiftX;

	public int shiftY;

	[System.NonSerialized]
	public static float s_fUpdateTime = 3f;

	public float m_fUpdateTime;

	public cGUIPanel m_mask;

	public cGUILayout m_layout;

	public cGUIPanel m_Base;

	public cGUIPanel[] m_Height;

	public cFormMultiCastleInfo()
	{
		m_Height = new cGUIPanel[2];
		shiftX = 20;
		shiftY = 20;
	}

	public override void OnNewComponent(cGUIBase obj)
	{
		switch (obj.m_ID)
		{
		case "Mask":
			m_mask = obj as cGUIPanel;
			m_mask.m_OnMouseClick = OnMaskClick;
			break;
		case "Layout":
			m_layout = obj as cGUILayout;
			break;
		case "Base":
			m_Base = obj as cGUIPanel;
			break;
		case "Height":
			m_Height[obj.m_iTag] = obj as cGUIPanel;
			break;
		}
	}

	public virtual void OnMaskClick(cGUIBase obj)
	{
		Hide();
	}

	public override void OnReady()
	{
	}

	public override void OnShow()
	{
	}

	public override void OnHide()
	{
		m_fUpdateTime = 0f;
	}

	public virtual void ShowData(string Str, int Size)
	{
		// Only sizes 0 and 1 have a height template; larger sizes keep the current base height.
		if (Size == 0 || Size == 1)
		{
			m_Base.m_Rect.height = m_Height[Size].m_Rect.height;
		}
		Vector2 g_LastMousePos = cGUIDesktop.g_LastMousePos;
		// Places the tooltip 20 px right of and below the cursor, flipping to the left where it
		// would run off the right edge, or above past 80% of the screen height; e.g. at x=700 on a
		// 960-wide screen and width 300, x is 700-320=380 before clipping offset.
		int num = (int)((!(g_LastMousePos.x + shiftX + m_Base.m_Rect.width <= main.g_DesktopGame.m_ScreenWidth)) ? (-(m_Base.m_Rect.width + (float)shiftX)) : ((float)shiftX));
		int num2 = (int)((!(g_LastMousePos.y <= main.g_DesktopGame.m_ScreenHeight * 0.8f)) ? (-(m_Base.m_Rect.height + (float)shiftY)) : ((float)shiftY));
		m_Base.m_Rect.x = g_LastMousePos.x + (float)num - (float)cGUIDesktop.ClipRect.x;
		m_Base.m_Rect.y = g_LastMousePos.y + (float)num2 - (float)cGUIDesktop.ClipRect.y;
		m_layout.ClearAll();
		m_layout.ParseMsg(Str);
		ShowToFront();
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		if (m_bVisible)
		{
			// Dividing by time scale counts unscaled time; the tooltip hides after three seconds.
			m_fUpdateTime += Time.deltaTime / Time.timeScale;
			if (!(m_fUpdateTime < s_fUpdateTime))
			{
				Hide();
				m_fUpdateTime = 0f;
			}
		}
	}
}
