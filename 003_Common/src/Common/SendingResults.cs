/*
 * Maps the outcome of delivering a message to a SendingResult: a status code with a name,
 * description, display color, hint, index and the SMTP reply codes that lead to it. SendingResults
 * keys these by code in a Hashtable, seeds a built-in set in Init, can replace it from an XML file
 * with Load, and writes it back to the same path with Save. Get classifies a server reply by first
 * finding the entry that lists the numeric SMTP code, then letting phrases in the reply text
 * override it in a fixed order; unmatched lookups fall back to the UnknownCode entry.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Xml;

namespace Common
{
	/// <summary>
	/// Result of sending message to recipient
	/// </summary>
	public class SendingResult
	{
		/// <summary>
		/// Sending result code
		/// </summary>
		public int Code;
		/// <summary>
		/// Sending result name
		/// </summary>
		public string Name;
		/// <summary>
		/// SMTP codes
		/// </summary>
		public string SMTPCodes;

		/// <summary>
		/// Sending result description
		/// </summary>
		public string Description;
		/// <summary>
		/// Sending result color
		/// </summary>
		public Color Color;
		/// <summary>
		/// Hex text that Color was last derived from; Save writes this text, not Color.
		/// </summary>
		private string rgbColor;

		/// <summary>
		/// Sending result color
		/// </summary>
		public string RgbColor
		{
			get{return rgbColor;}
			// Parses the text as a 32-bit hex ARGB value: "FFEAFFE8" gives alpha 255, red 0xEA,
			// green 0xFF, blue 0xE8. Text that is not hex, such as "xyz", makes Convert throw, and
			// the color falls back to White while rgbColor keeps the unparsed text.
			set
			{
				rgbColor = value;
				try
				{
					Color = Color.FromArgb(Convert.ToInt32(value,16));
				}
				catch
				{
					Color = Color.White;
				}
			}
		}
		/// <summary>
		/// Hint
		/// </summary>
		public string Hint;
		/// <summary>
		/// Index
		/// </summary>
		public int Index;
		/// <summary>
		/// Constructor
		/// </summary>
		public SendingResult(){}
		/// <summary>
		/// Constructor
		/// </summary>
		public SendingResult(int code, string name, string description, string hint, string rgbColor, string smtpCodes)
		{
			Code = code;
			Name = name;
			Description = description;
			Hint = hint;
			// Assigned through the property so that Color is derived as well.
			RgbColor = rgbColor;
			SMTPCodes = smtpCodes;
		}
	}

	/// <summary>
	/// Sending result collection
	/// </summary>
	public class SendingResults : Hashtable
	{
		/// <summary>
		/// Looks up by status code; a missing code returns the UnknownCode entry instead, and null
		/// if that entry is absent too. The setter adds or replaces without a duplicate check.
		/// </summary>
		public SendingResult this[int code]
		{
			get
			{
				SendingResult sr =  (SendingResult)base[code];
				if (sr == null) sr = (SendingResult)base[UnknownCode];
				return sr;
			}
			set
			{
				base[code] = value;
			}
		}
		
		/// <summary>
		/// Matches on Name and returns null when no entry it checks has that name.
		/// </summary>
		public SendingResult this[string statusName]
		{
			get
			{
				for (int i = 0; i < Count; i++)
				{
					if (this[i].Name == statusName)
					{
						return this[i];
					}
				}
				return null;
			}
			set
			{
				for (int i = 0; i < Count; i++)
				{
					if (((SendingResult)base[i]).Name == statusName)
					{
						this[i] = value;
					}
				}
			}
		}
		/// <summary>
		/// The codes by the names the sending report gives them
		/// </summary>
		public enum Status
		{
			SendingStopped = SendingStatus.New,
			OK = SendingStatus.OK,
			UnknownReason = SendingStatus.Unknown,
			BadEmailAddress = SendingStatus.WrongSyntax,
			Duplicate = SendingStatus.Duplicate,
			Unsubscribed = SendingStatus.Unsubscribed,
			UnknownAddress = SendingStatus.WrongMailBox,
			MailFromAddressRejected = SendingStatus.Rejected,
			SuppressionList = SendingStatus.DontSendDomain
		}
		/// <summary>
		/// Unknown
		/// </summary>
		public const int UnknownCode = 2;
		/// <summary>
		/// Undefined
		/// </summary>
		public const int UnverifiedCode = 0;
		/// <summary>
		/// The codes under the names VerifierPro reads them by; Bad stands for any failed check
		/// </summary>
		public const int Not_Checked = SendingStatus.New, OK = SendingStatus.OK, Bad = SendingStatus.Unknown,
			Not_a_Valid_Email = SendingStatus.WrongSyntax, Just_does_not_exist = SendingStatus.WrongDomain,
			Not_Exists = SendingStatus.WrongMailBox, Just_blocked = SendingStatus.Antispam, GreyListed = SendingStatus.GreyListed;

		/// <summary>
		/// Colors as 8-digit hex ARGB text, parsed by SendingResult.RgbColor.
		/// </summary>
		private const string colorNew = "FFFFFFFF";
		private const string colorOk = "FFEAFFE8";
		private const string colorUnsubscribed = "FFFFDFEF";
		private const string colorError = "FFFFFDDD";
		private const string colorTempError = "FFECFEFF";
		private const string colorAntiSpam = "FFFFECD9";


		private string LoadedFile = "";
		/// <summary>
		/// Reply phrases that make Get return Antispam; checked before rejectedList, so phrases
		/// both lists share, such as "unable to relay", end as Antispam.
		/// </summary>
		private string[] blackList = new string[]{"blocked by", "spamhaus", "abuseat.org", 
													 "ahbl.org", "dnsbl.", "dsbl.org",
													 "blackholes.five-ten-sg.com",
													 "blackholes.intersil.net",
													 "relays.bl.kundenserver.de",
													 "njabl.org", "sorbs.net", "spambag.org",
													 "spamcop.net", "spews.org", "rfc-ignorant.org",
													 "surbl.org", "uribl.com", "mailpolice.com",
													 "blackhole.securitysage.com", "bl.deadbeef.org",
													 "spam", "spamblock", "ip address denied",
													 "unable to relay", "blacklist", 
													 "aol.com/errors/554rtrsc.html", "aol.com/errors/421dnsnr.html",
													 "attack detected"
												 };
		private string[] rejectedList = new string[]{"sender address rejected",
													 "cannot find your hostname",
													 "unable to relay", "not permitted to relay",
													 "client host rejected", "ip address denied",
													 "access denied"
		};
		/// <summary>
		/// Phrases that make Get return WrongMailBox; checked second, right after greyList.
		/// </summary>
		private string[] invalidUserList = new string[]{"illegal alias", "user doesn't have",
														"invalid user", "not valid",
														"is not a valid user", "user unknown",
														"no such mailbox", "no mailbox",
														"addressee unknown", "is not a valid mailbox",
														"recipient address rejected", 
														"no such user", "mailbox unavailable",
														"invalid address", "mailbox not found"
													   };
		private string[] greyList = new string[]{"greylist", "temporarily deferred"};
		private string[] maxConnectionsList = new string[]{"maximum parallel connections",
															  "too many concurrent smtp connections"
															  };
		private string[] mailBoxTempError = new string[]{"user has too many messages on the server",
															"account has been disabled"};

		/// <summary>
		/// Single words combined in Get: unknown or invalid together with recipient or user gives
		/// WrongMailBox; maximum or many with parallel or concurrent and connection gives
		/// MaxConnections.
		/// </summary>
		private const string sUnknown = "unknown";
		private const string sInvalid = "invalid";
		private const string sRecipient = "recipient";
		private const string sUser = "user";
		private const string smaximum = "maximum";
		private const string smany = "many";
		private const string sconcurrent = "concurrent";
		private const string sparallel = "parallel";
		private const string sconnection = "connection";
		/// <summary>
		/// Constructor
		/// </summary>
		public SendingResults()
		{
			Init();
		}

		/// <summary>
		/// Init codes
		/// </summary>
		public void Init()
		{
			// Hashtable.Add throws ArgumentException on a key already present, so Init on a filled
			// table fails at its first entry unless Clear runs first.
			Add(new SendingResult(SendingStatus.New, "New", "", "", colorNew, "0"));
			Add(new SendingResult(SendingStatus.OK, "OK", "", "", colorOk, "250, 220, 221"));
			Add(new SendingResult(SendingStatus.Unknown, "Unknown error", "", "", colorError, "-2"));
			Add(new SendingResult(SendingStatus.WrongSyntax, "Wrong syntax", "Email address have wrong syntax", "", colorError, "-3"));
			Add(new SendingResult(SendingStatus.Duplicate, "Duplicate", "Email Address Duplicated", "", colorError, "-4"));
			Add(new SendingResult(SendingStatus.Unsubscribed, "Unsubscribed", "Email Address Is Unsubscribed ", "", colorUnsubscribed, "-5"));
			Add(new SendingResult(SendingStatus.WrongDomain, "Wrong domain", "Domain does not exits", "", colorError, "601"));
			Add(new SendingResult(SendingStatus.ErrorConnection, "Connection error", "Cant connect to recipient mail server", "", colorError, "602, 603"));
			Add(new SendingResult(SendingStatus.Timeout, "Timeout", "There is no reply in timeout period from recipient mail server", "", colorTempError, "668, 605"));
			Add(new SendingResult(SendingStatus.NoSockProxy, "No socks proxy", "There are no working proxy servers", "", colorTempError, "7777"));
			Add(new SendingResult(SendingStatus.SocksProxyError, "Socks proxy error", "Cant conтect to target host with socks proxy server or socks proxy error", "", colorTempError, "604"));
			Add(new SendingResult(SendingStatus.WrongMailBox, "Wrong mailbox", "Mailbox does not exist", "", colorError, "540"));
			Add(new SendingResult(SendingStatus.TempWrongMailBox, "Mailbox temporary unavailable", "Recipient mailbox is temporary unavailable", "", colorTempError, "552"));
			Add(new SendingResult(SendingStatus.Antispam, "Refused by antispam system", "Refused by antispam system", "", colorAntiSpam, "554, 553, 521"));
			Add(new SendingResult(SendingStatus.MaxConnections, "Too many parallel connections", "Maximum parallel connections for your IP Address is reached.", "", colorTempError, "901"));
			Add(new SendingResult(SendingStatus.Rejected, "Rejected", "Recipient is invalid or session is rejected", "", colorTempError, "550"));
			Add(new SendingResult(SendingStatus.DontSendDomain, "Dont Send Domain", "Dont Send to Domain Rule", "", colorUnsubscribed, "-6"));
			Add(new SendingResult(SendingStatus.DontSendName, "Dont Send Name", "Dont Send to Name Rule", "", colorUnsubscribed, "-7"));			
			Add(new SendingResult(SendingStatus.GreyListed, "Greylisted", "IP address is temporary Greylisted", "", colorTempError, "421, 451, 452"));
		}

		public void Add(SendingResult sr)
		{
			// Keys the entry by its Code; a second entry with the same code throws
			// ArgumentException.
			Add(sr.Code, sr);
		}

		/// <summary>
		/// Remove sending result code
		/// </summary>
		public void Remove(int Status)
		{
			// An absent code is ignored.
			base.Remove(Status);
		}

		/// <summary>
		/// Load sending results from file
		/// </summary>
		public void Load(string FileName)
		{
			// A missing file is reported and the current entries are kept; the table is cleared
			// only past this check.
			if (!System.IO.File.Exists(FileName)) {Dialogs.FileNotExist(FileName);return;}
			Clear();
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(FileName);
				// Takes the root as the node after the first child, matching the XML declaration
				// followed by StatusCodes that Save writes; a file without the declaration fails
				// here, is reported below, and leaves the table empty.
				XmlNodeList nl = doc.ChildNodes[0].NextSibling.ChildNodes;
				SendingResult sr;
				foreach (XmlNode node in nl)
				{
					sr = new SendingResult();
					// Each child element is optional and gets a default when absent; a missing
					// Status gives code 0, the value of UnverifiedCode. A non-numeric Status or
					// Index throws and ends the load.
					if (node["Status"] != null)
						sr.Code = Int32.Parse(node["Status"].InnerText);
					else
						sr.Code = 0;

					if (node["StatusType"] != null)
						sr.Name = node["StatusType"].InnerText;
					else
						sr.Name = "";

					if (node["Codes"] != null)
						sr.SMTPCodes = node["Codes"].InnerText;
					else
						sr.SMTPCodes = "";

					if (node["Color"] != null)
						sr.RgbColor = node["Color"].InnerText;
					else
						sr.Color = Color.White;

					if (node["Description"] != null)
						sr.Description = node["Description"].InnerText;
					else
						sr.Description = "";

					if (node["Index"] != null)
						sr.Index = Int32.Parse(node["Index"].InnerText);
					else
						sr.Index = 0;

					if (node["Hint"] != null)
						sr.Hint = node["Hint"].InnerText;
					else
						sr.Hint = "";
					// A code repeated in the file throws in Add; entries read before it stay
					// loaded and LoadedFile is not updated.
					Add(sr);
				}
				LoadedFile = FileName;
			}
			catch(Exception ex)
			{
				ExMgr.Error("Can't load sending results: "+FileName, ex);
			}
		}

		/// <summary>
		/// Save to current file
		/// </summary>
		public void Save()
		{
			XmlDocument doc = new XmlDocument();
			string s = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>";
			doc.LoadXml(s+"<StatusCodes></StatusCodes>");
			SendingResult sr;
			XmlNode itemNode,statusNode,nameNode,colorNode,codesNode,descrNode,indexNode,hintNode;
			// Keys come out in Hashtable order, so item order in the file does not follow
			// insertion; Load reads elements by name, so their order inside an Item does not
			// matter.
			foreach(int key in Keys)
			{
				sr = (SendingResult)this[key];
				itemNode = doc.CreateNode(XmlNodeType.Element,"Item",""); 
				statusNode = doc.CreateNode(XmlNodeType.Element,"Status","");
				nameNode = doc.CreateNode(XmlNodeType.Element,"StatusType","");
				colorNode = doc.CreateNode(XmlNodeType.Element,"Color","");
				codesNode = doc.CreateNode(XmlNodeType.Element,"Codes","");
				descrNode = doc.CreateNode(XmlNodeType.Element,"Description","");
				indexNode = doc.CreateNode(XmlNodeType.Element,"Index","");
				hintNode  = doc.CreateNode(XmlNodeType.Element,"Hint","");
				statusNode.InnerText = sr.Code.ToString();
				codesNode.InnerText = sr.SMTPCodes;
				colorNode.InnerText = sr.RgbColor;
				nameNode.InnerText = sr.Name;
				descrNode.InnerText = sr.Description;
				indexNode.InnerText = sr.Index.ToString();
				hintNode.InnerText = sr.Hint;
				itemNode.AppendChild(nameNode);
				itemNode.AppendChild(statusNode);
				itemNode.AppendChild(codesNode);
				itemNode.AppendChild(colorNode);
				itemNode.AppendChild(descrNode);
				itemNode.AppendChild(indexNode);
				itemNode.AppendChild(hintNode);
				doc.DocumentElement.AppendChild(itemNode);
			}
			try
			{
				// A failure is reported as Load's is, also when no file has been loaded yet and the
				// path is still "".
				doc.Save(LoadedFile);
			}
			catch(Exception ex)
			{
				ExMgr.Error("Can't save sending results: "+LoadedFile, ex);
			}
		}

		/// <summary>
		/// Get Codes
		/// </summary>
		public System.Collections.ICollection GetCodes()
		{
			// Copies the keys, so later changes to the table do not alter the returned list.
			ArrayList al = new ArrayList(Keys);
			return al;
		}

		/// <summary>
		/// Get sending result dependeds on response from recipient mail server
		/// </summary>
		public SendingResult Get(int smtpCode, string reply)
		{
			// The code-based result is the default that phrase checks below can replace. Because
			// this runs first, a FormatException from a malformed Codes entry escapes Get even
			// when the reply alone would decide.
			SendingResult sr = GetBySMTPCode(smtpCode);

			bool find = false;
			foreach(string ss in greyList)
			{
				// Matching is case-sensitive against lower-case phrases, and a phrase counts only
				// when it starts after the reply's first character. Example: "451 4.7.1
				// greylisted, try later" holds "greylist" at index 10 and returns GreyListed.
				if (reply.IndexOf(ss) > 0)
				{
					find = true;
					break;
				}
			}
			if (find)
			{
				sr = this[SendingStatus.GreyListed];
				return sr;
			}

			find = false;
			foreach(string ss in invalidUserList)
			{
				if (reply.IndexOf(ss) > 0)
				{
					find = true;
					break;
				}
			}
			// Example: code 550 first maps to Rejected, but "550 5.1.1 user unknown" contains
			// "user unknown" and returns WrongMailBox.
			if (find)
			{
				sr = this[SendingStatus.WrongMailBox];
				return sr;
			}

			if (reply.IndexOf(sUnknown) >= 0 || reply.IndexOf(sInvalid) >= 0)
			{
				// Unlike the list checks this sets sr without returning, so a later list match,
				// such as a blacklist phrase, still overrides it.
				if (reply.IndexOf(sRecipient) >= 0 || reply.IndexOf(sUser) >= 0)
				{
					sr = this[SendingStatus.WrongMailBox];
				}
			}

			find = false;
			foreach(string ss in maxConnectionsList)
			{
				if (reply.IndexOf(ss) > 0)
				{
					find = true;
					break;
				}
			}
			if (find)
			{
				sr = this[SendingStatus.MaxConnections];
				return sr;
			}

			// Example: "421 too many concurrent connections" misses the exact list phrase but
			// holds "many", "concurrent" and "connection", so sr becomes MaxConnections unless a
			// later list matches.
			if (reply.IndexOf(smaximum) >= 0 || reply.IndexOf(smany) >= 0)
			{
				if (reply.IndexOf(sparallel) >= 0 || reply.IndexOf(sconcurrent) >= 0)
				{
					if (reply.IndexOf(sconnection) >= 0)
					{
						sr = this[SendingStatus.MaxConnections];
					}
				}
			}

			find = false;
			foreach(string ss in blackList)
			{
				if (reply.IndexOf(ss) > 0)
				{
					find = true;
					break;
				}
			}
			if (find)
			{
				sr = this[SendingStatus.Antispam];
				return sr;	
			}
			
			find = false;
			foreach(string ss in rejectedList)
			{
				if (reply.IndexOf(ss) > 0)
				{
					find = true;
					break;
				}
			}
			if (find)
			{
				sr = this[SendingStatus.Rejected];
				return sr;
			}

			find = false;
			foreach(string ss in mailBoxTempError)
			{
				if (reply.IndexOf(ss) > 0)
				{
					find = true;
					break;
				}
			}
			if (find)
			{
				sr = this[SendingStatus.TempWrongMailBox];
				return sr;
			}

			// Reached when no list phrase matched: the code-based result, or a word-based override
			// from above.
			return sr;
		}

		/// <summary>
		/// Get sendings result, dependend by recipient mail server reply smtp code
		/// </summary>
		public SendingResult GetBySMTPCode(int smtpCode)
		{
			// The first entry in Hashtable order whose Codes list holds smtpCode wins. Example
			// with the Init set: 553 matches "554, 553, 521" and returns the Antispam entry, while
			// 499, listed nowhere, returns the UnknownCode entry.
			foreach(int key in Keys)
			{
				SendingResult entry = (SendingResult)this[key];
				foreach(string smtp in entry.SMTPCodes.Split(','))
				{
					// An empty entry, as from a status loaded with no Codes, is skipped. Every other
					// SMTPCodes value must be a comma-separated integer list, like "554, 553, 521",
					// because the spaces are tolerated. An entry that is not a number throws
					// FormatException.
					if (smtp.Trim().Length == 0) continue;
					int i = Convert.ToInt32(smtp);					
					if (i == smtpCode) return entry;
				}
			}
			return this[UnknownCode];
		}
	}
}
