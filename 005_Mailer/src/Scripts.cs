using System;
using System.Collections;
using Common;

namespace Mailer
{
	/// <summary>
	/// The user's scripts in the order they were added, saved to their file on every change.
	/// </summary>
	[Serializable]
	public class Scripts : ArrayList
	{
		public string fileName;
		[NonSerialized]
		public IsUsed isUsed;

		public delegate bool IsUsed(string name);

		public new Script this[int index]
		{
			get { return (Script)base[index]; }
			set
			{
				base[index] = value;
				Serialize();
			}
		}

		/// <summary>
		/// The script of that name, or null.
		/// </summary>
		public Script this[string name]
		{
			get
			{
				foreach (Script script in this)
					if (script.Name == name)
						return script;
				return null;
			}
		}

		public void Add(Script script)
		{
			base.Add(script);
			Serialize();
		}

		public void Remove(Script script)
		{
			base.Remove(script);
			Serialize();
		}

		public void Serialize()
		{
			BinarySerializer.Serialize(fileName, this);
		}

		/// <summary>
		/// A missing or unreadable file gives an empty list.
		/// </summary>
		public static Scripts Deserialize(string fileName)
		{
			Scripts scripts = null;
			try
			{
				scripts = (Scripts)BinarySerializer.Deserialize(fileName);
			}
			catch (Exception e)
			{
				ExMgr.Alert(e);
			}
			if (scripts == null)
				scripts = new Scripts();
			scripts.fileName = fileName;
			return scripts;
		}
	}
}
