using System.Collections.Generic;
using MimeKit;

namespace CDO
{
	/// <summary>
	/// The parts of a multipart body, numbered from 1 as in CDO: an index outside 1..Count gives
	/// null.
	/// </summary>
	public class IBodyParts
	{
		private IList<MimeEntity> parts;

		public IBodyParts(IList<MimeEntity> parts)
		{
			this.parts = parts == null ? new List<MimeEntity>() : parts;
		}

		public int Count
		{
			get{ return parts.Count; }
		}

		public BodyPart this[int index]
		{
			get{ return index < 1 || index > parts.Count ? null : new BodyPart(parts[index - 1]); }
		}

		public void DeleteAll()
		{
			parts.Clear();
		}
	}
}
