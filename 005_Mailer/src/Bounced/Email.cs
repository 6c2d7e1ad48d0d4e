/*
 * Holds one raw MIME message, parsed through CDO, together with delivery-tracking values such as
 * the SMTP code, message, log and last attempt. The indexer maps case-insensitive field names to
 * message headers, body text or tracking values. FillFieldsIn uses the indexer to replace
 * bracketed names in a template. Serialization is handed to a shared helper through the private
 * constructor and GetObjectData.
 */
using System;
using Common;

namespace Mailer.Bounced
{
	[Serializable]
	public class Email : System.Runtime.Serialization.ISerializable
	{
		public int ID;	
		[NonSerialized]
		public string SUID;	
		public int Processed;
		public string Account;
		[NonSerialized]
		public string Mime;
		public int MessageID;
		
		[NonSerialized]
		public CDO.Message Message;
		public int SMTPCode;
		public string SMTPMessage;
		public string SMTPLog;
		public DateTime LastAttempt;
		[NonSerialized]
		public DateTime Date;

		/// <summary>
		/// Returns "?" for an unknown name or a null value. It also returns "?" after any
		/// exception, which is first reported through ExMgr.Alert.
		/// </summary>
		public string this [string field]
		{
			get
			{
				string Result = null;
				try
				{
					field = field.ToLower();
					if (field == "received")
						Result = Convert.ToString(Message.Received);
					if (field == "sent")
						Result = Convert.ToString(Message.Date);
					if (field == "from")
					{
						string[] tmp = Message.From.Split('<','>');
						if (tmp.Length == 1)
							Result = tmp[0];
						else
							Result = tmp[1];
					}
					else if (field == "to")
					{
						string[] tmp = Message.To.Split('<','>');
						if (tmp.Length == 1)
							Result = tmp[0];
						else
							Result = tmp[1];
					}
					else if (field == "subject")
						Result = Message.Subject;
					else if (field == "cc")
						Result = Message.CC;
					else if (field == "bcc")
						Result = Message.BCC;
					else if (field == "textbody")
						Result = Message.TextBody;
					else if (field == "body" || field == "htmlbody")
						Result = Message.HTMLBody;
					else if (field == "account")
						Result = Account;
					else if (field == "smtpcode")
						Result = SMTPCode.ToString();
					else if (field == "smtpmessage")
						Result = SMTPMessage;
					else if (field == "smtplog")
						Result = SMTPLog;
				}
				catch(Exception ex)
				{
					ExMgr.Alert(ex);
				}
				if (Result == null)
					Result = "?";
				return Result;
			}
		}

		public string From
		{
			get{return Message.From;}
		}

		public string To
		{
			get{return Message.To;}
		}

		public string Subject
		{
			get{return Message.Subject;}
		}

		public string Body
		{
			get
			{
				// A null text body comes back as an empty string.
				if (Message.TextBody == null) return string.Empty;
				return Message.TextBody;
			}
		}

		public DateTime Received
		{
			get{return Message.Received;}
		}

		#region Constructors

		public Email()
		{
			Account = "";
		}

		public Email(string mime):this()
		{
			Parse(mime);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Keeps the raw text in Mime and builds a fresh CDO message from it, replacing any earlier
		/// Message.
		/// </summary>
		public void Parse(string Data)
		{
			this.Mime = Data;
			this.Message = new CDO.Message();
			this.Message.Data = Data;
		}

		/// <summary>
		/// Rebuilds Message from the Mime already stored on this object.
		/// </summary>
		public void Parse()
		{
			this.Message = new CDO.Message();
			this.Message.Data = Mime;
		}

		/// <summary>
		/// Copies text outside brackets unchanged and replaces each "[name]" with this[name]. For
		/// example, "Hi [From]!" becomes "Hi " plus the sender address plus "!".
		/// </summary>
		public string FillFieldsIn(string text)
		{
			System.Text.StringBuilder s = new System.Text.StringBuilder();

			int pos = 0;
			int openpos = 0;
			int closepos = 0;
			int parammatchlength = 0;

			while (pos < text.Length)
			{
				
				openpos = text.IndexOf("[", pos);
				// An unmatched "[" ends the scan, and everything from pos onward is appended
				// literally after the loop.
				if (openpos < 0) break;
				closepos = text.IndexOf("]", openpos);
				if (closepos < 0) break;

				parammatchlength = closepos - openpos - 1;
			
				// The name runs from just after "[" to the first "]", so "[a[b]" looks up "a[b",
				// which yields "?".
				string field = text.Substring(openpos + 1, parammatchlength);
				string fvalue = this[field];			
				
				s.Append(text.Substring(pos, openpos - pos));
				s.Append(fvalue);

				pos = closepos + 1;
			}
			s.Append(text.Substring(pos, text.Length - pos));
			
			return s.ToString();
		}

		#endregion

		#region ISerializable Members
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter=true)]
		private Email(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			Common.SerialHelper.SetObjectData(this, info, context);
		}

		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter=true)]
		void System.Runtime.Serialization.ISerializable.GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			Common.SerialHelper.GetObjectData(this, info, context);
		}
		#endregion
	}
}
