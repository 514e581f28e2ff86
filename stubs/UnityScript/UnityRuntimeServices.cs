// Stand-in for UnityScript.Lang.UnityRuntimeServices (UnityScript runtime): the helpers behind `for (x in y)`
// and `typeof(x)` on untyped values.
using System;
using System.Collections;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		// Enumerates a list (whose slots Update can rewrite), any other enumerable, or an enumerator;
		// null gives nothing to iterate.
		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj == null)
				return new object[0].GetEnumerator();
			IList list = obj as IList;
			if (list != null)
				return new ListEnumerator(list);
			IEnumerable e = obj as IEnumerable;
			if (e != null)
				return e.GetEnumerator();
			IEnumerator en = obj as IEnumerator;
			if (en != null)
				return en;
			throw new InvalidOperationException(obj.GetType().FullName + " can't be iterated.");
		}

		// Writes the loop variable back into the list slot it came from (value types change in place).
		public static void Update(IEnumerator e, object newValue)
		{
			ListEnumerator le = e as ListEnumerator;
			if (le != null)
				le.Set(newValue);
		}

		public static Type GetTypeOf(object obj)
		{
			return obj == null ? null : obj.GetType();
		}

		class ListEnumerator : IEnumerator
		{
			readonly IList m_List;
			int m_Index = -1;

			public ListEnumerator(IList list)
			{
				m_List = list;
			}

			public object Current
			{
				get { return m_List[m_Index]; }
			}

			public bool MoveNext()
			{
				return ++m_Index < m_List.Count;
			}

			public void Reset()
			{
				m_Index = -1;
			}

			public void Set(object value)
			{
				if (m_Index >= 0 && m_Index < m_List.Count && !m_List.IsReadOnly && !Equals(m_List[m_Index], value))
					m_List[m_Index] = value;
			}
		}
	}
}
