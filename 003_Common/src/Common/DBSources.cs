using System;
using System.Collections;

namespace Common
{
	/// <summary>
	/// The saved DB sources; Add, RemoveAt and the setters save the list to fileName.
	/// </summary>
	[Serializable]
	public class DBSources : ArrayList
	{
		public delegate bool IsUsed(string name);
		/// <summary>
		/// Not written to the file, so after Deserialize it is null until the owner sets it again.
		/// </summary>
		[NonSerialized]
		public IsUsed isUsed;
		/// <summary>
		/// Written with the list, but Deserialize overwrites it with the path it read from.
		/// </summary>
		public string fileName;

		public DBSource this[int index]
		{
			get { return (DBSource)base[index]; }
			set
			{
				base[index] = value;
				Serialize();
			}
		}

		public DBSource this[string name]
		{
			get
			{
				// Exact, case-sensitive match, unlike Contains; the first match wins, null when
				// none.
				foreach (DBSource source in this)
					if (source.Name == name)
						return source;
				return null;
			}
		}

		/// <summary>
		/// Only this overload saves; an object not typed as DBSource, or a call through an
		/// ArrayList reference, reaches ArrayList.Add and does not.
		/// </summary>
		public void Add(DBSource item)
		{
			base.Add(item);
			Serialize();
		}

		public override void RemoveAt(int index)
		{
			base.RemoveAt(index);
			Serialize();
		}

		/// <summary>
		/// Names are compared without case.
		/// </summary>
		public bool Contains(string name)
		{
			foreach (DBSource source in this)
				if (string.Equals(source.Name, name, StringComparison.OrdinalIgnoreCase))
					return true;
			return false;
		}

		public void Serialize()
		{
			BinarySerializer.Serialize(fileName, this);
		}

		public static DBSources Deserialize(string fileName)
		{
			DBSources sources = null;
			try
			{
				sources = (DBSources)BinarySerializer.Deserialize(fileName);
			}
			catch (Exception e)
			{
				// A missing file, unreadable data or a wrong type is reported, and an empty list
				// takes its place.
				ExMgr.Alert(e);
			}
			if (sources == null)
				sources = new DBSources();
			// Set after loading, so later saves go to this file even when an empty list replaced
			// it.
			sources.fileName = fileName;
			return sources;
		}
	}
}
