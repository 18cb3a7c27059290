// Stand-in for the UnityScript runtime: the members of UnityScript.Lang that the decompiled files call.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	/// <summary>UnityScript's growable, untyped array.</summary>
	public class Array : IEnumerable
	{
		readonly List<object> items = new List<object>();

		public Array() { }

		public Array(params object[] values) { items.AddRange(values); }

		public Array(IEnumerable values) { foreach (object v in values) items.Add(v); }

		public static explicit operator Array(System.Array values) { return new Array((IEnumerable)values); }

		public int length { get { return items.Count; } set { while (items.Count > value) items.RemoveAt(items.Count - 1); while (items.Count < value) items.Add(null); } }

		public object this[int index] { get { return items[index]; } set { items[index] = value; } }

		public int Push(object value) { items.Add(value); return items.Count; }

		public int Add(object value) { return Push(value); }

		public object Pop() { object v = items[items.Count - 1]; items.RemoveAt(items.Count - 1); return v; }

		public object Shift() { object v = items[0]; items.RemoveAt(0); return v; }

		public void Clear() { items.Clear(); }

		public void RemoveAt(int index) { items.RemoveAt(index); }

		/// <summary>A new array of this array's items followed by those of the others.</summary>
		public Array Concat(params IEnumerable[] others)
		{
			Array r = new Array((IEnumerable)items);
			foreach (IEnumerable o in others) foreach (object v in o) r.items.Add(v);
			return r;
		}

		public string Join(string separator) { return string.Join(separator, items); }

		public System.Array ToBuiltin(System.Type type)
		{
			System.Array r = System.Array.CreateInstance(type, items.Count);
			for (int i = 0; i < items.Count; i++) r.SetValue(items[i], i);
			return r;
		}

		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }

		public override string ToString() { return Join(","); }
	}

	public static class Extensions
	{
		public static int get_length(System.Array a) { return a.Length; }

		public static int get_length(Array a) { return a.length; }

		public static int get_length(string s) { return s.Length; }
	}
}
