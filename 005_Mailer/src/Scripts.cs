using System;
using System.Collections;
using Common;

namespace Mailer
{
	/// <summary>
	/// The user's scripts, saved in FileNames.Scripts.
	/// </summary>
	[Serializable]
	public class Scripts : ArrayList
	{
		public delegate bool IsUsed(string name);
		[NonSerialized]
		public IsUsed isUsed;
		[NonSerialized]
		public string fileName;

		public new Script this[int index]
		{
			get { return (Script)base[index]; }
			set { base[index] = value; }
		}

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

		public static Scripts Deserialize(string fileName)
		{
			Scripts scripts = null;
			if (System.IO.File.Exists(fileName))
				scripts = (Scripts)BinarySerializer.Deserialize(fileName);
			if (scripts == null)
				scripts = new Scripts();
			scripts.fileName = fileName;
			return scripts;
		}
	}
}
