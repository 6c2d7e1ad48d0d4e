/*
 * An ArrayList of strings whose indexer and ToArray cast every element, so any non-string element
 * throws InvalidCastException. Clone copies each string into a new list.
 */
using System;
using System.Collections;

namespace Mailer
{
	[Serializable]
	public class StringArrayList: ArrayList
	{
		public new string this[int i]
		{
			get { return (string)base[i]; }
			set { base[i] = value; }
		}

		public void AddRange(StringArrayList list)
		{
			if(list.Count > 0)
				base.AddRange(list.ToArray());
		}

		public StringArrayList Clone()
		{
			StringArrayList res = new StringArrayList();
			foreach(string s in this)
				res.Add(string.Copy(s));
			return res;
		}

		public new string[] ToArray()
		{
			return (string[])base.ToArray(typeof(string));
		}
	}
}
