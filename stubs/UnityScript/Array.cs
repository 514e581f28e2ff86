// Stand-in for UnityScript.Lang.Array (UnityScript runtime): the growable, untyped JavaScript-style array.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array : CollectionBase
	{
		public Array()
		{
		}

		public Array(params object[] items)
		{
			if (items != null)
				InnerList.AddRange(items);
		}

		public Array(IEnumerable items)
		{
			foreach (object o in items)
				InnerList.Add(o);
		}

		// A builtin array becomes an Array where one is expected.
		public static implicit operator Array(System.Array items)
		{
			return items == null ? null : new Array((IEnumerable)items);
		}

		// Reading or writing length resizes the array like JavaScript's; writing past the end grows it.
		public int length
		{
			get { return InnerList.Count; }
			set
			{
				if (value < InnerList.Count)
					InnerList.RemoveRange(value, InnerList.Count - value);
				while (InnerList.Count < value)
					InnerList.Add(null);
			}
		}

		public object this[int index]
		{
			get { return InnerList[index]; }
			set
			{
				if (index >= InnerList.Count)
					length = index + 1;
				InnerList[index] = value;
			}
		}

		public int Add(object value)
		{
			return InnerList.Add(value);
		}

		public int Push(params object[] values)
		{
			InnerList.AddRange(values);
			return InnerList.Count;
		}

		public object Pop()
		{
			if (InnerList.Count == 0)
				return null;
			object last = InnerList[InnerList.Count - 1];
			InnerList.RemoveAt(InnerList.Count - 1);
			return last;
		}

		public void clear()
		{
			Clear();
		}

		// Removes deleteCount items at index, puts items there instead, and returns the removed ones.
		public Array splice(int index, int deleteCount, params object[] items)
		{
			if (index < 0)
				index = System.Math.Max(0, InnerList.Count + index);
			index = System.Math.Min(index, InnerList.Count);
			deleteCount = System.Math.Max(0, System.Math.Min(deleteCount, InnerList.Count - index));
			Array removed = new Array((IEnumerable)InnerList.GetRange(index, deleteCount));
			InnerList.RemoveRange(index, deleteCount);
			InnerList.InsertRange(index, items);
			return removed;
		}

		public void Remove(object value)
		{
			InnerList.Remove(value);
		}

		public void Insert(int index, object value)
		{
			InnerList.Insert(index, value);
		}

		public int IndexOf(object value)
		{
			return InnerList.IndexOf(value);
		}

		public bool Contains(object value)
		{
			return InnerList.Contains(value);
		}

		public void Sort()
		{
			InnerList.Sort();
		}

		public void Sort(Comparison<object> comparison)
		{
			InnerList.Sort(Comparer<object>.Create(comparison));
		}

		// A builtin array of the given element type holding the items.
		public System.Array ToBuiltin(Type elementType)
		{
			return InnerList.ToArray(elementType);
		}

		public override string ToString()
		{
			string[] parts = new string[InnerList.Count];
			for (int i = 0; i < parts.Length; i++)
				parts[i] = InnerList[i] == null ? string.Empty : InnerList[i].ToString();
			return string.Join(",", parts);
		}
	}
}
