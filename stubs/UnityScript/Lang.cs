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

		public Array(IEnumerable values) { foreach (object v in values) items.Add(v); }

		public static explicit operator Array(System.Array values) { return new Array(values); }

		public int length { get { return items.Count; } }

		public object this[int index] { get { return items[index]; } set { items[index] = value; } }

		public int Push(object value) { items.Add(value); return items.Count; }

		/// <summary>A new array of this array's items followed by those of the others.</summary>
		public Array Concat(params IEnumerable[] others)
		{
			Array r = new Array(items);
			foreach (IEnumerable o in others) foreach (object v in o) r.items.Add(v);
			return r;
		}

		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }

		public override string ToString() { return string.Join(",", items); }
	}

	public static class Extensions
	{
		public static int get_length(System.Array a) { return a.Length; }

		public static int get_length(Array a) { return a.length; }

		public static int get_length(string s) { return s.Length; }
	}
}
