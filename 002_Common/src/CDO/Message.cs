using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using MimeKit;
using MimeKit.Utils;

namespace CDO
{
	/// <summary>
	/// A MIME message held as its headers and the pieces its body is built from: the text body,
	/// the HTML body, the HTML's related parts and the attachments. The body is laid out as CDO
	/// does: mixed(related(alternative(text, html), resources...), attachments...), each level
	/// only where it has something. Data writes the whole MIME text (7-bit) or parses one back.
	/// </summary>
	public class Message
	{
		public enum Addresses_Property
		{
			from,
			cc,
			bcc,
			replyto
		}

		/// <summary>
		/// When set, AddRelatedBodyParts also fetches the http(s) sources of the HTML and embeds them.
		/// </summary>
		public static bool AddSrcFromServers = false;

		/// <summary>
		/// True for an HTML message; false sends the text body alone.
		/// </summary>
		public bool MimeFormatted = false;

		private MimeMessage mime = new MimeMessage();
		private TextPart text;
		private TextPart html;
		private List<MimeEntity> related = new List<MimeEntity>();
		private List<MimeEntity> attachments = new List<MimeEntity>();

		// The value of a src or background attribute, and of src, background or href when relative.
		private static Regex regexSource = new Regex(@"(?<=\b(src|background)\s*=\s*[""']?)[^""'\s>]+", RegexOptions.IgnoreCase);
		private static Regex regexRelative = new Regex(@"(?<=\b(src|background|href)\s*=\s*[""']?)(?![a-z][a-z0-9+.-]*:|[#/\\])[^""'\s>]+", RegexOptions.IgnoreCase);

		#region Headers
		// A missing header reads as "", and setting null or "" removes it.
		private string GetHeader(HeaderId id)
		{
			string value = mime.Headers[id];
			return value == null ? "" : value.Trim();
		}

		private void SetHeader(HeaderId id, string value)
		{
			if (value == null || value.Trim().Length == 0)
				mime.Headers.RemoveAll(id);
			else
				mime.Headers[id] = value;
		}

		public string From { get{ return GetHeader(HeaderId.From); } set{ SetHeader(HeaderId.From, value); } }
		public string To { get{ return GetHeader(HeaderId.To); } set{ SetHeader(HeaderId.To, value); } }
		public string CC { get{ return GetHeader(HeaderId.Cc); } set{ SetHeader(HeaderId.Cc, value); } }
		public string BCC { get{ return GetHeader(HeaderId.Bcc); } set{ SetHeader(HeaderId.Bcc, value); } }
		public string ReplyTo { get{ return GetHeader(HeaderId.ReplyTo); } set{ SetHeader(HeaderId.ReplyTo, value); } }
		public string Sender { get{ return GetHeader(HeaderId.Sender); } set{ SetHeader(HeaderId.Sender, value); } }
		public string Subject { get{ return GetHeader(HeaderId.Subject); } set{ SetHeader(HeaderId.Subject, value); } }

		public DateTime Date
		{
			get{ return mime.Date.LocalDateTime; }
		}

		/// <summary>
		/// The time in the newest Received header, or Date when there is none.
		/// </summary>
		public DateTime Received
		{
			get
			{
				string received = mime.Headers[HeaderId.Received];
				DateTimeOffset date;
				if (received != null && DateUtils.TryParse(received.Substring(received.LastIndexOf(';') + 1), out date))
					return date.LocalDateTime;
				return Date;
			}
		}

		public cdoPriorityValues Priority
		{
			set
			{
				mime.Importance = value == cdoPriorityValues.cdoHigh ? MessageImportance.High : value == cdoPriorityValues.cdoLow ? MessageImportance.Low : MessageImportance.Normal;
				mime.XPriority = value == cdoPriorityValues.cdoHigh ? XMessagePriority.High : value == cdoPriorityValues.cdoLow ? XMessagePriority.Low : XMessagePriority.Normal;
			}
		}

		/// <summary>
		/// A whole header line such as "Disposition-Notification-To: a@b.com"; "" removes it.
		/// </summary>
		public string Notification
		{
			set
			{
				mime.Headers.RemoveAll(HeaderId.DispositionNotificationTo);
				int ix = value.IndexOf(':');
				if (ix > 0)
					mime.Headers.Add(value.Substring(0, ix).Trim(), value.Substring(ix + 1).Trim());
			}
		}
		#endregion

		#region Body
		public string TextBody
		{
			get{ return text == null ? "" : text.Text; }
			set{ SetText(ref text, "plain", null, value); }
		}

		public string HTMLBody
		{
			get{ return html == null ? "" : html.Text; }
			set{ SetText(ref html, "html", null, value); }
		}

		public BodyPart TextBodyPart
		{
			get
			{
				if (text == null)
					text = new TextPart("plain");
				return new BodyPart(text);
			}
		}

		public void SetContentAndCharsetForMHTMLBody(string content, string charset)
		{
			SetText(ref html, "html", charset, content);
		}

		// A text keeps the charset set on its part (utf-8 when none) unless one is given.
		private static void SetText(ref TextPart part, string subtype, string charset, string value)
		{
			if (value == null)
			{
				part = null;
				return;
			}
			if (part == null)
				part = new TextPart(subtype);
			if (charset == null)
				charset = part.ContentType.Charset == null ? "utf-8" : part.ContentType.Charset;
			part.SetText(charset, value);
		}

		private MimeEntity BuildBody()
		{
			MimeEntity body;
			if (MimeFormatted && html != null)
			{
				body = html;
				if (text != null && text.Text.Length > 0)
					body = new MultipartAlternative(text, html);
				if (related.Count > 0)
				{
					MultipartRelated rel = new MultipartRelated(body);
					foreach (MimeEntity part in related)
						rel.Add(part);
					body = rel;
				}
			}
			else
				body = text == null ? new TextPart("plain") : text;
			if (attachments.Count > 0)
			{
				Multipart mixed = new Multipart("mixed", body);
				foreach (MimeEntity part in attachments)
					mixed.Add(part);
				body = mixed;
			}
			return body;
		}

		// Takes the first plain and HTML texts as the bodies, other parts of a multipart/related as
		// its resources, and every other part as an attachment.
		private void TakeParts(MimeEntity entity, bool inRelated)
		{
			Multipart multipart = entity as Multipart;
			TextPart part = entity as TextPart;
			if (multipart != null)
			{
				foreach (MimeEntity child in multipart)
					TakeParts(child, multipart.ContentType.IsMimeType("multipart", "related"));
			}
			else if (part != null && !part.IsAttachment && part.IsPlain && text == null)
				text = part;
			else if (part != null && !part.IsAttachment && part.IsHtml && html == null)
				html = part;
			else if (inRelated && !entity.IsAttachment)
				related.Add(entity);
			else
				attachments.Add(entity);
		}

		public string ContentMediaType
		{
			get{ return BuildBody().ContentType.MimeType; }
		}

		public IBodyParts BodyParts
		{
			get{ return new IBodyParts(BuildBody() as Multipart); }
		}

		public IBodyParts Attachments
		{
			get{ return new IBodyParts(attachments); }
		}

		/// <summary>
		/// The whole message as MIME text, one char a byte; setting it parses a message.
		/// </summary>
		public string Data
		{
			get
			{
				mime.Body = BuildBody();
				mime.Prepare(EncodingConstraint.SevenBit);
				FormatOptions options = FormatOptions.Default.Clone();
				options.NewLineFormat = NewLineFormat.Dos;
				using (MemoryStream stream = new MemoryStream())
				{
					mime.WriteTo(options, stream);
					return Encoding.GetEncoding(28591).GetString(stream.ToArray());
				}
			}
			set
			{
				// Text from a file or a server holds one char a byte; other text is taken as UTF-8.
				Encoding encoding = Encoding.GetEncoding(28591);
				foreach (char c in value)
					if (c > 0xFF)
					{
						encoding = Encoding.UTF8;
						break;
					}
				mime = MimeMessage.Load(new MemoryStream(encoding.GetBytes(value)));
				text = html = null;
				related.Clear();
				attachments.Clear();
				TakeParts(mime.Body, false);
				MimeFormatted = html != null;
			}
		}
		#endregion

		#region Attachments and related parts
		public void AddAttachment(string url, string userName, string password)
		{
			MimePart part = NewPart(url, File.ReadAllBytes(url));
			part.ContentDisposition = new ContentDisposition(ContentDisposition.Attachment);
			part.FileName = Path.GetFileName(url);
			attachments.Add(part);
		}

		public void DeleteAllAttachments()
		{
			attachments.Clear();
		}

		public void DeleteAllRelatedBodyParts()
		{
			related.Clear();
		}

		private static MimePart NewPart(string name, byte[] content)
		{
			MimePart part = new MimePart(MimeTypes.GetMimeType(name));
			part.Content = new MimeContent(new MemoryStream(content));
			part.ContentTransferEncoding = ContentEncoding.Base64;
			return part;
		}

		/// <summary>
		/// Embeds the files that the HTML's src and background attributes name (relative ones taken
		/// from the document's BaseUrl folder; http ones only with AddSrcFromServers) as related
		/// parts whose Content-Location is the attribute's text, and points the HTML at them by cid.
		/// A source that can't be read is left as it is.
		/// </summary>
		public void AddRelatedBodyParts(Common.HtmlEditorDocument document)
		{
			string folder = document.BaseUrl == null ? "" : document.BaseUrl;
			if (folder.StartsWith("file:///"))
				folder = folder.Substring(8);
			Dictionary<string, string> cids = new Dictionary<string, string>();
			foreach (Match match in regexSource.Matches(HTMLBody))
			{
				string source = match.Value;
				byte[] content = null;
				if (cids.ContainsKey(source))
					continue;
				if (Regex.IsMatch(source, "^https?://", RegexOptions.IgnoreCase))
				{
					if (AddSrcFromServers)
						try
						{
							using (WebClient client = new WebClient())
								content = client.DownloadData(source);
						}
						catch (WebException) {}
				}
				else if (source.StartsWith("file:///") || source.IndexOf(':') < 0 || Path.IsPathRooted(source))
				{
					string path = source.StartsWith("file:///") ? source.Substring(8) : Path.Combine(folder, Uri.UnescapeDataString(source));
					if (File.Exists(path))
						content = File.ReadAllBytes(path);
				}
				if (content == null)
					continue;
				MimePart part = NewPart(source, content);
				part.ContentId = MimeUtils.GenerateMessageId();
				part.Headers[HeaderId.ContentLocation] = source;
				related.Add(part);
				cids[source] = part.ContentId;
			}
			HTMLBody = regexSource.Replace(HTMLBody, delegate(Match match)
			{
				return cids.ContainsKey(match.Value) ? "cid:" + cids[match.Value] : match.Value;
			});
		}

		/// <summary>
		/// Puts prefix before each relative src, background and href of the HTML.
		/// </summary>
		public void AddPrefixForRelativeSourcesInHTML(string prefix)
		{
			if (!prefix.EndsWith("/"))
				prefix += "/";
			HTMLBody = regexRelative.Replace(HTMLBody, delegate(Match match) { return prefix + match.Value; });
		}

		public static void DeleteBaseUrlFromHTMLContent(ref string html)
		{
			html = Regex.Replace(html, @"<base\b[^>]*>", "", RegexOptions.IgnoreCase);
		}
		#endregion

		/// <summary>
		/// Splits "Name" &lt;box@domain&gt;, Name &lt;box@domain&gt; or box@domain. Text with no
		/// '@' and no brackets is taken as a name with an empty box.
		/// </summary>
		public static void ExtractName_and_Email(string address, ref string name, ref string email)
		{
			address = address.Trim();
			int lt = address.IndexOf('<');
			int gt = lt < 0 ? -1 : address.IndexOf('>', lt);
			if (gt > lt)
			{
				name = address.Substring(0, lt).Trim().Trim('"').Trim();
				email = address.Substring(lt + 1, gt - lt - 1).Trim();
			}
			else if (address.IndexOf('@') >= 0)
			{
				name = "";
				email = address.Trim('"');
			}
			else
			{
				name = address.Trim('"');
				email = "";
			}
		}
	}
}
