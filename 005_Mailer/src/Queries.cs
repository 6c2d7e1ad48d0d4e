using System;
using System.Collections;
using Common;

namespace Mailer
{
	/// <summary>
	/// The saved queries (FileNames.Queries), found by name.
	/// </summary>
	[Serializable]
	public class Queries : ArrayList
	{
		/// <summary>
		/// Not written to the file; Deserialize sets it again after loading.
		/// </summary>
		[NonSerialized]
		public string fileName;

		public Common.Query.Query this[string name]
		{
			get
			{
				// The first query with that name wins; null when none matches.
				foreach (Common.Query.Query query in this)
					if (query.Name == name)
						return query;
				return null;
			}
		}

		public void Serialize()
		{
			BinarySerializer.Serialize(fileName, this);
		}

		public static Queries Deserialize(string fileName)
		{
			Queries queries = null;
			if (System.IO.File.Exists(fileName))
				queries = (Queries)BinarySerializer.Deserialize(fileName);
			// A missing file, or one that reads back as null, gives an empty set.
			if (queries == null)
				queries = new Queries();
			queries.fileName = fileName;
			return queries;
		}
	}
}
