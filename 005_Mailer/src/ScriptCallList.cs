using System;
using System.Collections;

namespace Mailer
{
	/// <summary>
	/// List of script calls.
	/// </summary>
	[Serializable]
	public class ScriptCallList : ArrayList
	{
		/// <summary>
		/// Hides the ArrayList indexer, so an element that is not a ScriptCall throws
		/// InvalidCastException on read.
		/// </summary>
		public new ScriptCall this[int i]
		{
			get { return (ScriptCall)base[i]; }
			set { base[i] = value; }
		}

		/// <summary>
		/// Adds script call to list.
		/// </summary>
		public int Add(ScriptCall scriptCall)
		{
			return base.Add(scriptCall);
		}

		/// <summary>
		/// Creates clone of this object.
		/// </summary>
		public ScriptCallList Clone()
		{
			// Each call is cloned, so the copy shares no ScriptCall objects with this list.
			ScriptCallList scs = new ScriptCallList();
			for(int i = 0; i < this.Count; i++)
				scs.Add(this[i].Clone());
			return scs;
		}
	}
}
