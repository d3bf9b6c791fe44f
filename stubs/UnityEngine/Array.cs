// Stand-in for the Unity engine's UnityScript Array: a list that grows when an index past its end is set.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array : IEnumerable
	{
		readonly List<object> items = new List<object>();

		public void Push(object value) { items.Add(value); }

		public object this[int index]
		{
			get { return items[index]; }
			set
			{
				while (items.Count <= index) items.Add(null);
				items[index] = value;
			}
		}

		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}
}
