using System.IO;
using MimeKit;

namespace CDO
{
	/// <summary>
	/// One part of a message: a resource, an attachment, a text or a multipart holding others.
	/// </summary>
	public class BodyPart
	{
		private MimeEntity entity;

		public BodyPart(MimeEntity entity)
		{
			this.entity = entity;
		}

		public string Content_Location
		{
			get{ return entity.Headers[HeaderId.ContentLocation]; }
		}

		public string Content_Id
		{
			get{ return entity.ContentId; }
		}

		public string ContentMediaType
		{
			get{ return entity.ContentType.MimeType.ToLowerInvariant(); }
		}

		/// <summary>
		/// The charset the part's text is encoded in when it is next set.
		/// </summary>
		public string Charset
		{
			set{ entity.ContentType.Charset = value; }
		}

		public IBodyParts BodyParts
		{
			get{ return new IBodyParts(entity as Multipart); }
		}

		public Stream GetDecodedContentStream()
		{
			MemoryStream decoded = new MemoryStream();
			MimePart part = entity as MimePart;
			if (part != null && part.Content != null)
				part.Content.DecodeTo(decoded);
			return new Stream(decoded.ToArray());
		}
	}
}
