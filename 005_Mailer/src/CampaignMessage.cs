/*
 * Persists and prepares one mailing of a campaign. Each instance owns a numbered folder under the
 * messages folder, holding its serialized state, its MIME text, an extracted HTML copy with its
 * resources and a sending-results database. A new instance takes the next free folder number and
 * lays out that folder. Loading goes through Deserialize, whose serialization constructor rebuilds
 * the paths, reloads the MIME text and reopens the report. Build turns an editor document into the
 * CDO message and records the [field] and {{script}} placeholders found in it. StartSend and
 * StopSend drive the Manager, and State changes are saved and announced through static events,
 * except during test sending.
 */
using System;
using System.IO;
using System.Collections;
using System.Data.OleDb;

using Common;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace Mailer
{
	[Serializable]
	public class CampaignMessage : ICloneable, ISerializable
	{
        public delegate void ChangedHandle(CampaignMessage campaignMessage);
		public event ChangedHandle Changed;

        /// <summary>
        /// Derives every path from Folders.Messages and ID, so ID must already be final.
        /// CreateDirectoryForMessage calls it after picking the ID, and the serialization
        /// constructor calls it after ID is restored. LoadMime, SaveMime, SaveHTML and InitSendMgr
        /// all rely on these paths.
        /// </summary>
        public void InitDirNames()
        {
            dirName = Path.Combine(Folders.Messages, ID.ToString());
            // Serialize writes here, but Deserialize overwrites fileName with the path the object
            // was actually read from.
            fileName = Path.Combine(dirName, "Message.bin");
            dirNameHtml = Path.Combine(dirName, "html");
            fileNameSendingResults = Path.Combine(dirName, "SendingResults.mdb");
            fileNameMime = Path.Combine(dirName, "mime.txt");
            dirNamePreview = Path.Combine(dirName, "preview");
        }


        #region Fields

        /// <summary>
        /// Not restored by deserialization, so the owner must reattach it before Index, Clone or
        /// FindTrackLinkCall, which all dereference it.
        /// </summary>
        [NonSerialized]
        public Campaign Campaign;
        
        public int ID = 0;

        /// <summary>
        /// Assigned once in the public constructor from a shared counter; the tracking proxy and
        /// TrackLinkCalls key this message's reports by it.
        /// </summary>
        public int TrackID = 0;

        public bool TrackOpens = false;

        public int OpenCount = 0;

        public int ClickCount = 0;

        public int UnsubscribeCount = 0;

        /// <summary>
        /// Refreshed from the source when RecipientsSource is assigned and again at the start of
        /// StartSend.
        /// </summary>
        public int RecipientsCount = 0;

        /// <summary>
        /// Besides naming the recipients, its isTestSending flag decides whether State reads and
        /// writes the persisted state or the transient test_state.
        /// </summary>
        private RecipientsSource recipientsSource = new RecipientsSource();
        
        /// <summary>
        /// Rebuilt in both constructors. After deserialization its content comes only from
        /// mime.txt, so changes to it are kept across a reload only through SaveMime.
        /// </summary>
        [NonSerialized]
        public CDO.Message Message;

        public string FromName = String.Empty;
        public string FromEmail = String.Empty;
        public string ReplyAddress = String.Empty;
        public string ReturnAddress = "returns@sender.example";
        
        public bool RequestNotification = false;

        public NotificationToEnum NotificationTo = NotificationToEnum.Default;
        public string EmailForNotification = String.Empty;

        public string Priority = String.Empty;

        public bool SendAsSnapshot = false;
        public string SendAsSnapshotUrl = String.Empty;

        public SnapShotTypeEnum SnapshotType;

        private SchedulerTask schedulerTask;

        public bool IsHtml = true;
        public bool LoadResources = true;
        public bool IncludePlainText = true;

        public int Number = 0;
        public string InsertedSnapshotName = String.Empty;
        public ScriptCallList ScriptCalls = new ScriptCallList();
        public ScriptCallList ScriptWithPrmCalls = new ScriptCallList();
        public StringArrayList FieldCalls = new StringArrayList(); 
        public StringArrayList AttachmentFileNames = new StringArrayList();

        public TrackLinkCalls TrackLinkCalls;

        
        /// <summary>
        /// Created by InitSendMgr over the per-message results database. The RecipientsSource
        /// setter and DeleteDirectory use it without a null check.
        /// </summary>
        [NonSerialized]
        public SendingReport Report = null;

        /// <summary>
        /// The field initializer also runs for deserialized objects, but only the public
        /// constructor links it back to this message, so StartSend links it again before starting.
        /// </summary>
        [NonSerialized]
        public Manager manager = new Manager();

        [NonSerialized]
        private string dirName;
        [NonSerialized]
        public string dirNameHtml;
        [NonSerialized]
        public string fileNameMime;
        [NonSerialized]
        public string fileNameSendingResults;
        [NonSerialized]
        public string dirNamePreview;

        public bool GoogleAnaliticsReportEnabled = false;

        public string CampainSource = "LiveMailer";
        public string CampainMedium = "email";
        public string CampainName = "Newsletter";
        public string CampainTerm = String.Empty;
        public string CampainContent = String.Empty;

        #endregion

        #region Properties

        /// <summary>
        /// Assigning a new source restarts the mailing. It recounts the recipients, sets State to
        /// New (which saves and raises StateChanged outside test sending), resets the report and
        /// then saves again.
        /// </summary>
        public RecipientsSource RecipientsSource
        {
            get
            {
                return recipientsSource;
            }
            set
            {
                recipientsSource = value;

				RecipientsCount = recipientsSource.GetCount();
                State = CampaignMessageState.New;
                this.Report.Reset();

                Serialize();                
            }
        }

        /// <summary>
        /// Each assignment is written to disk at once through Serialize.
        /// </summary>
        public SchedulerTask SchedulerTask
        {
            get
            {
                return schedulerTask;
            }
            set
            {
                schedulerTask = value;
                Serialize();
            }
        }

        public string fileName;

        /// <summary>
        /// Position of this message in its campaign's list, or -1 if absent; a null Campaign
        /// throws.
        /// </summary>
        public int Index
        {
            get
            {
                return this.Campaign.Messages.IndexOf(this);
            }
        }

        /// <summary>
        /// StopSend reads it: a manual send ends as Stopped, any other type as Sent.
        /// </summary>
        public MessageSendType SendType;
        public bool ResendFailed;


        #endregion

        /// <summary>
        /// Besides building the CDO message, it takes a new TrackID by pre-incrementing the shared
        /// LastMessageID and reads tracking and resource defaults from settings. It then creates
        /// the message folder, which also sets ID, the paths and Report.
        /// </summary>
        public CampaignMessage()
        {
            this.Message = new CDO.Message();
            this.manager.CampaignMessage = this;

            schedulerTask = new SchedulerTask();

            this.TrackID = ++m.TrackProxy.LastMessageID;
            this.TrackOpens = m.TrackProxy.IsTrackOK;

            this.LoadResources = m.Settings.LoadResourcesIntoMessage;
            
            CreateDirectoryForMessage();
        }

        #region Serializing

        
        public void Serialize()
        {
            BinarySerializer.Serialize(fileName, this);
        }
        
		/// <summary>
		/// On a null result it falls back to a new instance, which gets a fresh ID and folder, yet
		/// fileName still points at the requested file, so the next Serialize writes there.
		/// </summary>
		public static CampaignMessage Deserialize(string fileName)
		{
			CampaignMessage message = null;
			message = (CampaignMessage)BinarySerializer.Deserialize(fileName);
            if (message == null)
            {
                message = new CampaignMessage();
            }
            message.fileName = fileName;
			// A message saved while Sending that had processed at least one recipient is reloaded
			// as Stopped, and that assignment is saved at once. One with zero processed recipients
			// stays Sending.
			if ((message.State == CampaignMessageState.Sending) && (message.Report.CountProcessed > 0))
			{
				message.State = CampaignMessageState.Stopped;
			}
			return message;
		}

		/// <summary>
		/// Replaces the whole MIME content of Message with mime.txt; the file must exist or
		/// StreamReader throws.
		/// </summary>
		public void LoadMime()
		{
			using (StreamReader sr = new StreamReader(fileNameMime))
			{
				Message.Data = sr.ReadToEnd();                
				sr.Close();
			}
		}
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        private CampaignMessage(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            SerialHelper.SetObjectData(this, info, context);
            InitDirNames();
            Message = new CDO.Message();
            LoadMime();
            InitSendMgr();
        }
         [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        void ISerializable.GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            SerialHelper.GetObjectData(this, info, context);
        }
        
        /// <summary>
        /// Counterpart of LoadMime. It overwrites mime.txt with the current MIME text, which
        /// Serialize does not save.
        /// </summary>
        public void SaveMime()
		{
			using (StreamWriter sw = new StreamWriter(fileNameMime))
			{
				sw.Write(Message.Data);
				sw.Close();
			}
		}

        #endregion

        /// <summary>
        /// Picks the ID as the largest numeric subfolder name plus one. For example, folders 0, 3
        /// and 7 give ID 8, and no folders give 0. Every subfolder name must parse as an integer,
        /// or Int32.Parse throws.
        /// </summary>
        public void CreateDirectoryForMessage()
        {
            DirectoryInfo DI = new DirectoryInfo(Folders.Messages);

			DirectoryInfo[] DIs = DI.GetDirectories();

			int num = -1;

			for (int i = 0; i < DIs.Length; i++)
			{
				int newNum = Int32.Parse(DIs[i].Name);

				if (newNum > num)
					num = newNum;
			}

            this.ID = num + 1;
            InitDirNames();
            
            DI.CreateSubdirectory(this.ID.ToString());

            // Seeds the results database from the template. File.Copy throws if the target exists,
            // which a newly numbered folder avoids.
            File.Copy(FileNames.SendingResultsTemplate, this.fileNameSendingResults);

            Directory.CreateDirectory(this.dirNameHtml);
            // Leaves an empty Message.htm so the HTML folder always has a page to open.
            File.Create(Path.Combine(dirNameHtml, "Message.htm")).Close();
            // Report is created last, once the database copy it connects to exists.
            InitSendMgr();
        }

		/// <summary>
		/// The report is closed before the recursive delete, so its database file is no longer held
		/// open. Any failure is shown through ExMgr and not rethrown.
		/// </summary>
		public void DeleteDirectory()
		{
			try
			{
                this.Report.Close();
                string dirname = Path.Combine(Folders.Messages, this.ID.ToString());


				Directory.Delete(dirname, true);
			}
			catch (Exception x)
			{
				ExMgr.Alert(x);
			}
		}


		public void DeleteTrackStatistics()
		{
			m.TrackProxy.DeleteMessageReports(this.TrackID);
		}


		#region File methods

		/// <summary>
		/// Exports the message as a local page. The HTML folder is emptied, each related resource
		/// is written as a file and the HTML references are pointed at those files. The rewritten
		/// HTML is stored back into Message.HTMLBody and written to Message.htm.
		/// </summary>
		public void SaveHTML()
		{
			DirectoryInfo DI = new DirectoryInfo(dirNameHtml);
			if (!DI.Exists)
			{
				DI = Directory.CreateDirectory(dirNameHtml);
			}
			else
			{
				ClearDir(dirNameHtml);                
			}

			String HtmlText = Message.HTMLBody;


			CDO.IBodyParts bodyParts = null;
			
			// Related resources are taken either from the message itself when it is
			// multipart/related, or from the first child part that is. Otherwise bodyParts stays
			// null and the HTML is saved unchanged.
			if (Message.ContentMediaType.Equals("multipart/related"))
			{
				bodyParts = Message.BodyParts;
			}
			else
			{
				// Indexes 0 through Count inclusive are probed, and the null checks skip entries
				// that return nothing.
				for (int i = 0; i <= Message.BodyParts.Count; i++)
				{					
					if ((Message.BodyParts[i] != null) && (Message.BodyParts[i].ContentMediaType != null) && Message.BodyParts[i].ContentMediaType.Equals("multipart/related"))
					{
						bodyParts = Message.BodyParts[i].BodyParts;
						break;
					}
				}			
			}

			if (bodyParts != null)
			{
				for (int i = 0; i <= bodyParts.Count; i++)
				{
					CDO.BodyPart bodyPart = (CDO.BodyPart)bodyParts[i];
					// Only parts carrying a Content-Location are exported; text/html parts are
					// skipped because the body itself is written separately below.
					if ((bodyPart != null) && (bodyPart.Content_Location != null) && bodyPart.Content_Location.Length > 0)
					{
						CDO.Stream fileContentStream = (CDO.Stream)bodyPart.GetDecodedContentStream();
						byte[] buffer = fileContentStream.Read((int)fileContentStream.Size);

						if (!bodyPart.ContentMediaType.Equals("text/html"))
						{
							string Fname = null;
							try
							{
								// Keeps just the file-name part, for example images/logo.gif
								// becomes logo.gif. A location that Path cannot parse is reported
								// and skipped.
								Fname = Path.GetFileName(bodyPart.Content_Location);
							}
							catch (Exception x)
							{
								ExMgr.Alert(x);
								continue;
							}
							string fullName = Path.Combine(dirNameHtml, Fname);

							try
							{
								// CreateNew throws when the file already exists. Since the folder
								// was just emptied, that happens when two parts share a file name,
								// and the second one is reported and skipped without rewriting its
								// references.
								using (FileStream fs = new FileStream(fullName, System.IO.FileMode.CreateNew))
								{
									fs.Write(buffer, 0, buffer.Length);
									fs.Close();
								}
							}
							catch (Exception x)
							{
								ExMgr.Alert("Unable to save file " + bodyPart.Content_Location, x);
								continue;
							}

							if (Fname != null)
							{
								if ((bodyPart.Content_Id != null) && (bodyPart.Content_Id.Length != 0))
								{

									// Rewrites both the cid: reference and the location with CR
									// and LF removed, since the header value may have been folded
									// across lines.
									HtmlText = HtmlText.Replace("cid:" + bodyPart.Content_Id, Fname).Replace(bodyPart.Content_Location.Replace("\r", "").Replace("\n", ""), Fname);
								}
								else
								{
									HtmlText = HtmlText.Replace(bodyPart.Content_Location, Fname).Replace(bodyPart.Content_Location.Replace("\r", "").Replace("\n", ""), Fname); ;
								}
							}
						}
					}
				}
			}


			Message.HTMLBody = HtmlText;

			string fullNameMess = Path.Combine(dirNameHtml, "Message.htm");
			try
			{
				// Written as UTF-16 (Encoding.Unicode), overwriting any earlier copy.
				using (StreamWriter sw = new StreamWriter(fullNameMess, false, System.Text.Encoding.Unicode))
				{
					sw.Write(Message.HTMLBody);
					sw.Close();
				}
			}
			catch (Exception x)
			{
				ExMgr.Error("Unable to save file " + fullNameMess, x);
			}
		}


        /// <summary>
        /// Hands saving to HTMLBuilder, after copying this message's LoadResources choice into the
        /// document and passing the setting that decides whether scripts are removed.
        /// </summary>
        public void SaveHTML2(HtmlEditorDocument htmlEditorDocument, string sourceDir)
        {
            htmlEditorDocument.LoadResources = this.LoadResources;
                        
            HTMLBuilder  htmlBuilder = new HTMLBuilder(sourceDir, htmlEditorDocument, m.Settings.DeleteScriptFromHtml);
            htmlBuilder.SaveSource();
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// The copy goes through the public constructor, so it gets its own ID, folder and TrackID.
        /// Only the sender fields, attachments, headers, MIME data and Campaign are carried over;
        /// other settings keep their defaults. Campaign must be set, because the new TrackLinkCalls
        /// are keyed by the campaign's TrackID and the copy's TrackID.
        /// </summary>
        object ICloneable.Clone()
		{
			CampaignMessage newMessage = new CampaignMessage();
			newMessage.FromEmail = this.FromEmail;
			newMessage.FromName = this.FromName;

			newMessage.AttachmentFileNames = this.AttachmentFileNames.Clone();

			newMessage.Message.CC = this.Message.CC;
			newMessage.Message.From = this.Message.From;
			newMessage.Message.Sender = this.Message.Sender;
			newMessage.Message.Subject = this.Message.Subject;
			newMessage.Message.Data = this.Message.Data;

			newMessage.Campaign = this.Campaign;
			newMessage.TrackLinkCalls = new TrackLinkCalls(newMessage.Campaign.TrackID, newMessage.TrackID);

			return newMessage;
		}

		#endregion
		

		/// <summary>
		/// Проверяет, существует ли источник адресатов рассылки
		/// </summary>
		/// <returns></returns>
		private bool CheckSource()
		{
			// Each source type is checked against its own registry or, for text files, the file
			// system. A missing one shows a warning and returns false, and any other type passes.
			if (this.recipientsSource.Type == RecipientsSourceType.RecipientsList && m.Lists[this.recipientsSource.Name]==null)
			{
				Common.Dialogs.Warning(string.Format( "Recipients source list '{0}' doesn't exists.", this.recipientsSource.Name));
				return false;
			}
			else if (recipientsSource.Type==RecipientsSourceType.DBSource)
			{
				if (m.DBSources[this.recipientsSource.Name] == null)
				{
					Common.Dialogs.Warning(string.Format( "Recipients data source '{0}' doesn't exists.", this.recipientsSource.Name));
					return false;
				}
			}
			else if (this.recipientsSource.Type == RecipientsSourceType.Query)
			{
				if (m.Queries[this.recipientsSource.Name] == null)
				{
					Common.Dialogs.Warning(string.Format( "Recipients source query '{0}' doesn't exists.", this.recipientsSource.Name));
					return false;
				}
			}
			else if (this.recipientsSource.Type == RecipientsSourceType.TextFile)
			{
				if (!File.Exists(this.recipientsSource.Name))
				{
					Common.Dialogs.Warning(string.Format( "Recipients source file '{0}' doesn't exists.", this.recipientsSource.Name));
					return false;
				}
			}
			return true;
		}

        public void StartSend()
        {
            if (!CheckSource())
                return;

            // The count is taken afresh; a negative value ends StartSend without starting the
            // manager.
            RecipientsCount = recipientsSource.GetCount();
            if (RecipientsCount < 0) return;

            // Needed for deserialized messages, whose manager was never linked to them.
            manager.CampaignMessage = this;
            manager.Start();
        }

        public void StopSend()
        {
            // State is set before the manager stops, so the save and StateChanged happen first.
            if (SendType == MessageSendType.Manual)
            {
                State = CampaignMessageState.Stopped;
            }
            else
            {
                State = CampaignMessageState.Sent;
            }
            
            manager.Stop();
        }

        public void InitSendMgr()
        {
            // m.cnstringTemplate is formatted with this message's results database path as
            // argument {0}.
            String cnString = String.Format(m.cnstringTemplate, this.fileNameSendingResults);
            this.Report = new SendingReport(this.ID, cnString, this);
        }

        /// <summary>
        /// Rebuilds the CDO message from an editor document. Attachments and related parts are
        /// reset, the body and charset are set, placeholders are collected and normalized, related
        /// resources are added, and the priority and read-receipt header are applied. It returns
        /// true on every path that completes.
        /// </summary>
        public bool Build(string souceFileName, HtmlEditorDocument document, bool LoadRes)
        {
            this.Message.DeleteAllAttachments();
            this.Message.Attachments.DeleteAll();
            foreach (String fileName in this.AttachmentFileNames)
            {
                Message.AddAttachment(fileName, "", "");
            }

            string from;
            // With a name, the header becomes "Name" <email>, the name quoted; without one, the
            // bare email is used.
            if (this.FromName.Length == 0)
            {
                from = this.FromEmail;
            }
            else
            {
                from = String.Format("\"{0}\" <{1}>", this.FromName, this.FromEmail);
            }

            Message.From = from;
            Message.DeleteAllRelatedBodyParts();

            // The charset name "unicode" is replaced by "utf-8" before it is used for the MIME
            // body.
            if (document.Charset == "unicode")
            {
                document.Charset = "utf-8";
            }
            
            if (document.IsHtml)
            {
                IsHtml = true;

                Message.MimeFormatted = true;
                string Html = document.Html;

                CDO.Message.DeleteBaseUrlFromHTMLContent(ref Html);

                Message.SetContentAndCharsetForMHTMLBody(Html, document.Charset);
                if (IncludePlainText) Message.TextBody = document.Text;
            }
            else
            {
                IsHtml = false;

                Message.MimeFormatted = false;
                System.Text.Encoding DefaultEncoding = System.Text.Encoding.ASCII;
                string str = document.Text;
                // Encodes the text to ASCII and back. If nothing changed, the text is pure ASCII.
                // For example, "Hello" survives, but Cyrillic letters turn into '?', the strings
                // differ and utf-8 is chosen.
                string HTML_Ucode = System.Text.Encoding.Unicode.GetString(
                    System.Text.Encoding.Convert(DefaultEncoding, System.Text.Encoding.Unicode,
                    System.Text.Encoding.Convert(System.Text.Encoding.Unicode, DefaultEncoding, System.Text.Encoding.Unicode.GetBytes(str)))
                    );
                if (str == HTML_Ucode)
                {
                    Message.TextBodyPart.Charset = "ascii";
                }
                else
                {
                    Message.TextBodyPart.Charset = "utf-8";
                }
                Message.TextBody = str;
            }

            string changedTextBody;
            string changedHTMLBody;
            string changedSubject;
            string changedCC = this.Message.CC;
            string changedFrom = this.Message.From;
            string changedSender = this.Message.Sender;
            // FieldCalls is rebuilt from scratch from the text body, HTML body and subject on each
            // build.
            FieldCalls.Clear();

            changedTextBody = this.Message.TextBody;
            FindFieldCall(changedTextBody);

            changedHTMLBody = this.Message.HTMLBody;
            FindFieldCall(changedHTMLBody);

            changedSubject = this.Message.Subject;
            FindFieldCall(changedSubject);

            ScriptWithPrmCalls.Clear();
            ScriptCalls.Clear();
           
            // Unlike field calls, script calls are normalized in place through ref, and the
            // changed strings are written back into the message below.
            FindScriptCall(ref changedTextBody);
            FindScriptCall(ref changedSubject);
            FindScriptCall(ref changedHTMLBody);


            Message.CC = changedCC;
            Message.From = changedFrom;
            Message.Sender = changedSender;

            Message.Subject = changedSubject;
            Message.TextBody = changedTextBody;
            // The HTML body is written back only for MIME-formatted (HTML) messages.
            if (Message.MimeFormatted)
                Message.HTMLBody = changedHTMLBody;

            if (document.IsHtml) {
                string baseUrl = null;
                baseUrl = document.BaseUrl;
                if ((baseUrl != null) && (baseUrl.Length > 0))
				{
					if (baseUrl.IndexOf("file:///") == -1)
					{
						baseUrl = "file:///" + baseUrl;
					}									
					if (LoadRes)
					{
						// AddSrcFromServers is static on CDO.Message, so each branch sets it right
						// before its own AddRelatedBodyParts call.
						CDO.Message.AddSrcFromServers = true;
                        Message.AddRelatedBodyParts(document);
                    }
                    else
                    {
                        Uri uri = null;
                        
                        CDO.Message.AddSrcFromServers = false;

                        try
                        {
                            // An unparsable base URL leaves uri null, which skips the prefixing
                            // below.
                            uri = new Uri(baseUrl);
                        }
                        catch (Exception)
                        {
                            uri = null;
                        }

                        // Relative sources are prefixed only for a base URL that parses and is not
                        // a file URI; related parts are added in both cases.
                        if ((baseUrl != null) && (baseUrl.Length > 0) && (uri != null) && (!uri.IsFile))
                        {
                            Message.AddPrefixForRelativeSourcesInHTML(baseUrl);
                        }
                        Message.AddRelatedBodyParts(document);

                    };
                } else if (LoadRes) {
                    CDO.Message.AddSrcFromServers = true;
                    Message.AddRelatedBodyParts(document);
                } else {
                    CDO.Message.AddSrcFromServers = false;
                    Message.AddRelatedBodyParts(document);
                };
            }

			// Only the exact strings High, Normal and Low change the priority; any other value
			// leaves the message's current priority.
			if (Priority == "High")
			{
				Message.Priority = CDO.cdoPriorityValues.cdoHigh;
			}
			else if (Priority == "Normal")
			{
				Message.Priority = CDO.cdoPriorityValues.cdoNormal;
			}
			else if (Priority == "Low")
			{
				Message.Priority = CDO.cdoPriorityValues.cdoLow;
			}
            if (RequestNotification)
            {
                // An empty notification address falls back to the From header, and that value
                // stays stored in EmailForNotification for later builds.
                if (EmailForNotification.Length == 0)
                    EmailForNotification = this.Message.From;

                Message.Notification = string.Format("Disposition-Notification-To: {0}", EmailForNotification);
            }
            else
            {
                // Cleared explicitly so a rebuild removes a receipt request left by an earlier
                // build.
                Message.Notification = "";
            }
            return true;
        }

        /// <summary>
        /// Adds each distinct [..] match in the text to FieldCalls. An already listed match is not
        /// added again, and null or empty text adds nothing.
        /// </summary>
        public void FindFieldCall(string text)
        {
            if (text == null || text.Length == 0) return;

            // The matchers are static and keep their match state between Match, Success and
            // NextMatch, so one scan must finish before another starts on the same matcher.
            string MatchString = matchField.Match(text);
            while (matchField.Success) {
                if (MatchString != null)
                {
                    bool b = FieldCalls.Contains(MatchString);
                    if (!b)
                    {
                        FieldCalls.Add(MatchString);
                    }
                }

                MatchString = matchField.NextMatch();
            }
        }

        /// <summary>
        /// Matches any '=' character; a script call containing one is treated as having parameters.
        /// </summary>
        private static Regex regexParameter = new Regex("=", 
            RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static MyMatch matchScriptCall = new MyMatch("{{", "}}");
        private static MyMatch matchField = new MyMatch("[", "]");

        /// <summary>
        /// Normalizes each {{...}} call in text and records it once in the matching list. For
        /// example, "{{ Foo   a=1 }}" has the inner " Foo   a=1 " collapsed to "Foo a=1", the text
        /// now holds "{{Foo a=1}}", and because of '=' it goes to ScriptWithPrmCalls. Null text is
        /// left alone.
        /// </summary>
        private void FindScriptCall(ref string text)
        {
            if (text == null) return;

            string MatchString = matchScriptCall.Match(text);
            while (matchScriptCall.Success) {
                string origStrScriptCall = MatchString;
                string tmpStr = origStrScriptCall;
                // Strips the two-character delimiters from both ends to get the inner text.
                tmpStr = tmpStr.Remove(0, 2);
                tmpStr = tmpStr.Remove(tmpStr.Length - 2, 2);

                string[] splitRes;
                splitRes = tmpStr.Split(new char[] {' '});

                ArrayList list = new ArrayList();
                string newStrScriptCall = "";
                foreach (string s in splitRes)
                {
                    string st = s.Trim();
                    if (!st.Equals(String.Empty))
                    {
                        list.Add(st);
                        newStrScriptCall += st + " ";
                    }
                }
                newStrScriptCall = newStrScriptCall.Trim();
                // Non-breaking-space entities become plain spaces only after the split, so they
                // are never treated as separators.
                newStrScriptCall = newStrScriptCall.Replace("&nbsp;", " ");

                origStrScriptCall = origStrScriptCall.Replace(tmpStr, newStrScriptCall);
                // Every occurrence of the raw call in the text is replaced with its normalized
                // form.
                text = text.Replace(MatchString, origStrScriptCall);

                if (regexParameter.Match(newStrScriptCall).Success)
                {
                    bool b = false;
                    // Lists are compared on the normalized call string, so calls that differed
                    // only in spacing are listed once.
                    foreach (ScriptCall sc in ScriptWithPrmCalls)
                    {
                        if (sc.MatchString.Equals(origStrScriptCall))
                        {
                            b = true;
                            break;
                        }
                    }
                    if (!b)
                    {
                        ScriptWithPrmCalls.Add(new ScriptCall(origStrScriptCall));
                    }
                }
                else
                {
                    bool b = false;
                    foreach (ScriptCall sc in ScriptCalls)
                    {
                        if (sc.MatchString.Equals(origStrScriptCall))
                        {
                            b = true;
                            break;
                        }
                    }
                    if (!b)
                    {
                        ScriptCalls.Add(new ScriptCall(origStrScriptCall));
                    }
                }

                MatchString = matchScriptCall.NextMatch();
            }
        }

        /// <summary>
        /// Lazily matches each &lt;a ...&gt;...&lt;/a&gt; element as a whole.
        /// </summary>
        public static Regex regexFindAnchor = new Regex(@"(<a.*?>.*?</a>)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Group 1 captures the href value, either the quoted contents or an unquoted run up to
        /// whitespace.
        /// </summary>
        public static Regex regexFindUrl = new Regex("href\\s*=\\s*(?:\"(?<1>[^\"]*)\"|(?<1>\\S+))", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private static MyMatch matchTrackURL = new MyMatch("url=", "\">");
        private static MyMatch matchUrlText = new MyMatch(">", "</a>");

        /// <summary>
        /// Rebuilds TrackLinkCalls from the hrefs in the HTML body and returns it, or returns null
        /// when there is no HTML. Links that vanished since the last call lose their reports. For
        /// example, an old set {A, B} and a new set {B, C} removes the reports for A only.
        /// </summary>
        public ArrayList FindTrackLinkCall()
        {
            if (this.Message.HTMLBody == null || this.Message.HTMLBody.Length == 0) return null;

            TrackLinkCalls oldCalls = this.TrackLinkCalls.Clone();
            this.TrackLinkCalls.Clear();

            string trackUrl = m.TrackProxy.Url.Trim();
            MatchCollection matchCollAnchors = CampaignMessage.regexFindAnchor.Matches(this.Message.HTMLBody);
            foreach (Match mAnchor in matchCollAnchors)
            {
                string anchor = mAnchor.Groups[1].Value;
                Match mUrl = CampaignMessage.regexFindUrl.Match(anchor);
                if (mUrl.Success)
                { // link
                    string url = mUrl.Groups[1].Captures[0].Value;
                    // Hrefs that already contain the tracking URL are skipped, so links that are
                    // already tracked are not wrapped again.
                    if (url.IndexOf(trackUrl) < 0)
                    { // no track link. add to list
                        
                        // URLs are stored decoded, so a %20 in a link becomes a space, and
                        // distinct entries are compared in decoded form.
                        string urlToAdd = System.Web.HttpUtility.UrlDecode(url);

                        bool b = this.TrackLinkCalls.Contains(urlToAdd);
                        if (!b)
                        {
                            this.TrackLinkCalls.Add(urlToAdd);
                        }
                    }
                }
            }

            // Drops from the old snapshot every link that is still present, leaving only links
            // that were removed.
            for (int i=0; i<this.TrackLinkCalls.Count; i++)
            {
                string s = this.TrackLinkCalls[i].Link;
                if (oldCalls.Contains(s))
                {
                    oldCalls.Remove(oldCalls[s]);
                }
            }
            for (int i=0; i<oldCalls.Count; i++)
            {
                Mailer.Track.TrackingManager.RemoveLinkReports(this.Campaign.TrackID, this.TrackID, oldCalls[i].Link);
            }

            return this.TrackLinkCalls;
        }

        /// <summary>
        /// Removes every entry inside path, with subfolders deleted recursively. Failures are
        /// ignored, so entries that cannot be deleted stay. A missing path does nothing.
        /// </summary>
        public static void ClearDir(String path)
        {
			DirectoryInfo dir = new DirectoryInfo(path);
			if (dir.Exists)
			{
				FileSystemInfo[] files = dir.GetFileSystemInfos();
				for (int i = 0; i < files.Length; i++)
				{
					try
					{
						if (files[i] is DirectoryInfo)
						{
							((DirectoryInfo)files[i]).Delete(true);
						}
						else
						{
							files[i].Delete();
						}
					}
					catch (Exception)
					{
					}
				}
			}			
		}

		/// <summary>
		/// Holds State while the source is in test sending. It is never saved and raises no event,
		/// so a test run leaves the stored state untouched.
		/// </summary>
		[NonSerialized]
		private CampaignMessageState test_state;

		/// <summary>
		/// Static, so each subscriber is told about State changes of every message and gets the
		/// message as its argument.
		/// </summary>
		public static event CampaignMessageStateChangedDelegate StateChanged;

		private CampaignMessageState state;
	
		public CampaignMessageState State 
		{
			get
			{
				if (this.recipientsSource.isTestSending == true)
					return test_state; 
				return state; 
			}
			// Outside test sending, each assignment saves the whole object before StateChanged
			// fires, so handlers see the saved state.
			set
			{
				if (this.recipientsSource.isTestSending == true)
				{
					test_state = value;
					return;
				}

				this.state = value;
				Serialize();
				if (StateChanged != null)
				{
					StateChanged(this);
				}
			}
		}

		public string Status
		{
			get
			{
				// Reads the stored state, not the State property, so during test sending it
				// reports the saved state and not the test state.
				switch (state)
				{
					case CampaignMessageState.New:
						return "New";
					case CampaignMessageState.Sending:
						return "Sending";
					case CampaignMessageState.Stopped:
						return "Stopped";
					case CampaignMessageState.Sent:
						return "Sent";
					default:
						return "?";
				}
			}
		}

		/// <summary>
		/// Static like StateChanged; it fires on every SendingTime assignment, even when the value
		/// is unchanged.
		/// </summary>
		public static event CampaignMessageStateChangedDelegate SendingTimeChanged;

		private string sendingTime;

		/// <summary>
		/// The setter raises SendingTimeChanged but does not call Serialize.
		/// </summary>
		public string SendingTime
		{
			get
			{
				return sendingTime;
			}
			set
			{				
				sendingTime = value;
				if (SendingTimeChanged != null)
				{
					SendingTimeChanged(this);
				}
			}
		}

        #region Nested type: NotificationToEnum

        /// <summary>
        /// Specifies to whom the notification should be send when read the email.
        /// </summary>
        public enum NotificationToEnum
        {
            OtherEmail = 0,
            Default = 1
        }

        #endregion
	}
}
