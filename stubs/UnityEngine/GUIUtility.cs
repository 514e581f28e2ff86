// Stand-in for the UnityEngine engine: GUIUtility (keyboard control, state objects, GUI to screen points,
// and the matrix helpers that scale and rotate what follows around a pivot).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUIUtility
	{
		static readonly Dictionary<int, object> s_States = new Dictionary<int, object>();

		public static int keyboardControl;

		public static object GetStateObject(Type t, int controlID)
		{
			object o;
			if (!s_States.TryGetValue(controlID, out o) || o == null || o.GetType() != t) s_States[controlID] = o = Activator.CreateInstance(t);
			return o;
		}

		public static Vector2 GUIToScreenPoint(Vector2 guiPoint) { return GUI.matrix.MultiplyPoint(GUI.Unclip(guiPoint)); }

		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			Vector2 p = GUI.Unclip(pivotPoint);
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.identity, new Vector3(scale.x, scale.y, 1)) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}

		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector2 p = GUI.Unclip(pivotPoint);
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}

		internal static void Reset() { s_States.Clear(); keyboardControl = 0; }
	}
}
