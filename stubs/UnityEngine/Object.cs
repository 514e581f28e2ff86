// Stand-in for the UnityEngine engine: Object, the base of everything the engine owns, with Unity's null semantics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextID;
		internal static readonly List<Object> s_Pending = new List<Object>();
		int m_ID = ++s_NextID;
		string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value ?? ""; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object u ? this == u : (o == null && m_Destroyed); }
		public override int GetHashCode() { return m_ID; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Destroy takes effect at the end of the frame, as in Unity.
		public static void Destroy(Object obj)
		{
			if (IsNull(obj) || s_Pending.Contains(obj)) return;
			s_Pending.Add(obj);
		}
		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			obj.DestroyNow();
		}
		internal static void FlushPending()
		{
			while (s_Pending.Count > 0)
			{
				Object o = s_Pending[0];
				s_Pending.RemoveAt(0);
				if (!IsNull(o)) o.DestroyNow();
			}
		}
		internal virtual void DestroyNow() { m_Destroyed = true; }

		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			Object c = original.CloneObject();
			c.name = original.name + "(Clone)";
			return c;
		}
		internal virtual Object CloneObject()
		{
			// A memberwise copy: reference fields stay shared with the original, whereas Unity's
			// Instantiate copies serialized data and points references within the copied hierarchy
			// at the copies.
			Object c = (Object)MemberwiseClone();
			c.m_ID = ++s_NextID;
			return c;
		}
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum Space { World = 0, Self = 1 }
}
