/*
 * Keeps lists of GUI forms grouped by integer type and applies table-driven actions to a whole
 * group: check whether any is visible, show all, hide all, or test whether a point lies inside a
 * visible form. Each instance has its own groups and action table, while a static single-group set
 * with a static action table serves the global all-map-click list. Callers pass a type and an
 * action index, plus a cArgument and cResult that the action reads and fills.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class cMapUICtrlBase
{
	[Serializable]
	public class cResult
	{
		public bool RtBoolean0;

		public int RtInteger0;

		public cResult()
		{
		}
	}

	[Serializable]
	public class cArgument
	{
		public float fFloat0;

		public float fFloat1;

		public cArgument()
		{
		}
	}

	[Serializable]
	public enum e
	{
		/// <summary>
		/// Action indices 0 to 4 and global-list indices share this enum, so GLIST_ALLMAPCLICK
		/// reuses value 0.
		/// </summary>
		ACT_CHECK_VISIBLE_ANY,
		ACT_CHECK_VISIBLE_ALL,
		ACT_CHECK_SHOW_ALL,
		ACT_CHECK_HIDE_ALL,
		ACT_CHECK_MOUSE_WITHIN_VISIBLE,
		ACT_COUNT,
		GLIST_ALLMAPCLICK = 0,
		GLIST_COUNT = 1
	}
	public const int UICTRL_ENABLE = (int)e.ACT_CHECK_SHOW_ALL, UICTRL_DISABLE = (int)e.ACT_CHECK_HIDE_ALL, UICTRL_IS_CLICK_ALLOW = (int)e.ACT_CHECK_MOUSE_WITHIN_VISIBLE;

	private delegate void cActionFunc(UnityScript.Lang.Array inList, cArgument inArgs, cResult outResult);

	[Serializable]
	private class cAction
	{
		public cActionFunc pFunc;
	}

	private UnityScript.Lang.Array[] m_pTypeList;

	private cAction[] m_ppActList;

	private int m_iTypeCount;

	[NonSerialized]
	private static UnityScript.Lang.Array[] ms_pGlobalTypeList = new UnityScript.Lang.Array[1];

	[NonSerialized]
	private static cAction[] ms_ppGlobalActList;

	public cMapUICtrlBase(int inCount)
	{
		// A count of zero or less still yields one group.
		m_iTypeCount = ((inCount <= 0) ? 1 : inCount);
		m_pTypeList = new UnityScript.Lang.Array[m_iTypeCount];
		SetDefaultAction();
		// The first constructor call builds the static table, and GlobalAction reads it, so an
		// instance must exist before global actions run.
		SetGlobalDefaultAction();
	}

	public virtual bool CheckType(int inType)
	{
		return inType >= 0 && inType < m_iTypeCount;
	}

	public virtual bool CheckActIndex(int inState)
	{
		return inState >= 0 && inState < 5;
	}

	public static bool CheckGlobalType(int inType)
	{
		return inType >= 0 && inType < 1;
	}

	public static bool CheckGlobalActIndex(int inState)
	{
		// Five global actions, matching ACT_COUNT.
		return inState >= 0 && inState < 5;
	}

	public virtual void SetDefaultAction()
	{
		if (null == m_ppActList)
		{
			m_ppActList = new cAction[5];
			for (int i = 0; i < 5; i++)
			{
				m_ppActList[i] = new cAction();
			}
			m_ppActList[0].pFunc = IsAnyVisible;
			// ACT_CHECK_VISIBLE_ALL has no function, so Action returns false for it.
			m_ppActList[1].pFunc = null;
			m_ppActList[2].pFunc = ShowAll;
			m_ppActList[3].pFunc = HideAll;
			m_ppActList[4].pFunc = CheckPointInVisibleForm;
		}
	}

	private static void SetGlobalDefaultAction()
	{
		if (!(null != ms_ppGlobalActList))
		{
			ms_ppGlobalActList = new cAction[5];
			for (int i = 0; i < 5; i++)
			{
				ms_ppGlobalActList[i] = new cAction();
			}
			ms_ppGlobalActList[0].pFunc = IsAnyVisible;
			ms_ppGlobalActList[1].pFunc = null;
			ms_ppGlobalActList[2].pFunc = ShowAll;
			ms_ppGlobalActList[3].pFunc = HideAll;
			ms_ppGlobalActList[4].pFunc = CheckPointInVisibleForm;
		}
	}

	private static void RegBase(UnityScript.Lang.Array inArray, cGUIBase inForm)
	{
		inArray.Add(inForm);
	}

	public virtual void Register(int inType, cGUIBase inForm)
	{
		// Out-of-range types and null forms are dropped, and a form registered twice is listed
		// twice.
		if (CheckType(inType) && !(null == inForm))
		{
			if (null == m_pTypeList[inType])
			{
				m_pTypeList[inType] = new UnityScript.Lang.Array();
			}
			RegBase(m_pTypeList[inType], inForm);
		}
	}

	public static void GlobalRegister(int inType, cGUIBase inForm)
	{
		// Only type 0, the single global list, passes.
		if (CheckGlobalType(inType) && !((UnityEngine.Object)((object)null) == (UnityEngine.Object)((object)inForm)))
		{
			if (!(null != ms_pGlobalTypeList[inType]))
			{
				ms_pGlobalTypeList[inType] = new UnityScript.Lang.Array();
			}
			RegBase(ms_pGlobalTypeList[inType], inForm);
		}
	}

	public virtual bool Action(int inType, int inAct, cArgument inArgs, cResult outResult)
	{
		if (!CheckType(inType))
		{
			return false;
		}
		if (!CheckActIndex(inAct))
		{
			return false;
		}
		if (null == m_ppActList[inAct].pFunc)
		{
			return false;
		}
		// With nothing registered for the type, the action is skipped but true is still returned,
		// and the cResult is left unchanged.
		if (m_pTypeList[inType] != null)
		{
			m_ppActList[inAct].pFunc(m_pTypeList[inType], inArgs, outResult);
		}
		return true;
	}

	public static bool GlobalAction(int inType, int inAct, cArgument inArgs, cResult outResult)
	{
		if (!CheckGlobalType(inType))
		{
			return false;
		}
		if (!CheckGlobalActIndex(inAct))
		{
			return false;
		}
		if (null == ms_ppGlobalActList[inAct].pFunc)
		{
			return false;
		}
		if (ms_pGlobalTypeList[inType] != null)
		{
			ms_ppGlobalActList[inAct].pFunc(ms_pGlobalTypeList[inType], inArgs, outResult);
		}
		return true;
	}

	private static void IsAnyVisible(UnityScript.Lang.Array inList, cArgument inArgs, cResult outResult)
	{
		// The result starts false, so an empty list reports no visible form.
		outResult.RtBoolean0 = false;
		foreach (object item in inList)
		{
			// Items are cast to cGUIBase, and the scan stops at the first visible one.
			if (!(item as cGUIBase).IsVisible())
			{
				continue;
			}
			outResult.RtBoolean0 = true;
			break;
		}
	}

	private static void ShowAll(UnityScript.Lang.Array inList, cArgument inArgs, cResult outResult)
	{
		foreach (object item in inList)
		{
			(item as cGUIBase).Show();
		}
	}

	private static void HideAll(UnityScript.Lang.Array inList, cArgument inArgs, cResult outResult)
	{
		foreach (object item in inList)
		{
			(item as cGUIBase).Hide();
		}
	}

	private static void CheckPointInVisibleForm(UnityScript.Lang.Array inList, cArgument inArgs, cResult outResult)
	{
		outResult.RtBoolean0 = false;
		// Without arguments the point is the mouse position in screen pixels; with them, fFloat0
		// and fFloat1 give x and y.
		Vector3 point = Vector3.zero;
		if (inArgs != null)
		{
			point.x = inArgs.fFloat0;
			point.y = inArgs.fFloat1;
		}
		else
		{
			point = Input.mousePosition;
		}
		foreach (object item in inList)
		{
			if (!(item as cGUIBase).IsVisible())
			{
				continue;
			}
			Rect m_Rect = (item as cGUIBase).m_Rect;
			// Bounds are inclusive on all sides: for a rect at x 10 with width 100, x values 10
			// and 110 both pass.
			if (point.x < m_Rect.left || !(point.x <= m_Rect.right))
			{
				continue;
			}
			if (point.y < m_Rect.top || !(point.y <= m_Rect.bottom))
			{
				continue;
			}
			outResult.RtBoolean0 = true;
			break;
		}
	}
}
