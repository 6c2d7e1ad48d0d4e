/*
 * Classifies bounced email messages. A BouncedManager keeps registries of bounce categories and
 * bounce types keyed by integer code, fills them with built-in entries at construction, and holds
 * a caller-supplied ordered list of regex rules. ProcessInternal first reads delivery-status
 * fields from the body. It then tries each enabled rule against the body or subject, falls back to
 * the status fields and finally to the first address-like text in the body, and raises Processed
 * with the result. BeginProcess runs that work on a thread-pool thread through a delegate, stores
 * any exception in a field instead of throwing, and raises ProcessCompleted, posted through
 * SynchronizingObject when one is set.
 */
namespace BounceEmailProcessor
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Remoting.Messaging;
    using System.Text;
    using System.Text.RegularExpressions;

    using BounceEmailProcessor.Rules;

    #region Bounce Manager

    /// <summary>
    /// This is our bounce manager, used to manage emails, 
    /// categories and types.
    /// </summary>
    public class BouncedManager : Component
    {
        #region private

        private bool _allowEmlFileDelete;
        private bool _allowInboxDelete;
        /// <summary>
        /// Set by ProcessAsync when ProcessInternal throws and cleared at the start of each call;
        /// one field is shared by every asynchronous call on this instance.
        /// </summary>
        private Exception _asyncException;
        private BounceCategoryDictionary _bounceCategories;
        private BounceTypeDictionary _bounceTypes;
        /// <summary>
        /// Ordered rule list scanned by ProcessInternal. It has to be assigned before any message
        /// is processed, because the loop reads its Count directly. Earlier rules take precedence
        /// over later ones.
        /// </summary>
        public RuleInfoList BounceRules;
        /// <summary>
        /// Set only by Abort and read through Cancelling; nothing in this class clears it.
        /// </summary>
        private bool _cancel;
        /// <summary>
        /// Starts at Int32.MaxValue, the same value the DefaultValue attribute on MaxMessages
        /// declares, so the designer treats it as unchanged.
        /// </summary>
        private int _maxMessages = Int32.MaxValue;

        #endregion

        #region delegates

        /// <summary>
        /// Process callback delegate
        /// </summary>
        private delegate BounceResult ProcessCallback(MailMessage msg);

        #endregion

        #region public
       
        /// <summary>
        /// This event is raised when the process operation has been completed.
        /// </summary>
        [Description("Occurs after Process has been completed.")]
        public event EventHandler<BounceAsyncMethodCompletedEventArgs> ProcessCompleted;

        /// <summary>
        /// This event is raised when processed.
        /// </summary>
        public event ProcessedEventHandler Processed;

        /// <summary>
        /// This event is raised when the process messages operation has been completed.
        /// </summary>
        [Description("Occurs after ProcessMessages has been completed.")]
        public event EventHandler<BounceAsyncMethodCompletedEventArgs> ProcessMessagesCompleted;

        /// <summary>
        /// This event is raised when processing.
        /// </summary>
        public event ProgressEventHandler Progress;

        #endregion

        #endregion

        #region public methods

        /// <summary>
        /// Initializes a new instance of the <see cref="BouncedManager"/> class.
        /// </summary>
        public BouncedManager() : base()
        {
            InitializeSignarureList();
        }

        /// <summary>
        /// Initializes the signature list.
        /// </summary>
        private void InitializeSignarureList()
        {
            _bounceCategories = new BounceCategoryDictionary();
            _bounceTypes = new BounceTypeDictionary();

            // Registers the built-in categories under their enum codes. Some display names differ
            // from the enum member, such as Relaying shown as Command Rejected, and the rule
            // dialog resolves categories by these display names.
            AddBounceCategory((int)BounceCategoryType.AntiSpam, "Anti Spam");
            AddBounceCategory((int)BounceCategoryType.AutoReply, "Auto Reply");
            AddBounceCategory((int)BounceCategoryType.Defer, "Defer");
            AddBounceCategory((int)BounceCategoryType.NewAddressUnknown, "Mailbox Unknown");
            AddBounceCategory((int)BounceCategoryType.Delayed, "Delayed");
            AddBounceCategory((int)BounceCategoryType.DNSLoop, "DNS Loop");
            AddBounceCategory((int)BounceCategoryType.DNSUnknown, "DNS Unknown");
            AddBounceCategory((int)BounceCategoryType.Full, "Full");
            AddBounceCategory((int)BounceCategoryType.Generic, "Generic");
            AddBounceCategory((int)BounceCategoryType.Inactive, "Inactive");
            AddBounceCategory((int)BounceCategoryType.InternalError, "Internal Error");
            AddBounceCategory((int)BounceCategoryType.LatinOnly, "Latin Only");
            AddBounceCategory((int)BounceCategoryType.Oversize, "Oversize");
            AddBounceCategory((int)BounceCategoryType.Relaying, "Command Rejected");
            AddBounceCategory((int)BounceCategoryType.Rejected, "Content Rejected");
            AddBounceCategory((int)BounceCategoryType.UserRejected, "User Rejected");
            AddBounceCategory((int)BounceCategoryType.Unknown, "Unknown");

            AddBounceCategory((int)BounceCategoryType.Subscribe, "Subscribe");
            AddBounceCategory((int)BounceCategoryType.Unsubscribe, "Unsubscribe");
            AddBounceCategory((int)BounceCategoryType.Challenging, "Challenging");
            AddBounceCategory((int)BounceCategoryType.NotResponding, "Not Responding");
            AddBounceCategory((int)BounceCategoryType.EmailAddressChanged, "Email-address Changed");

            // The DSN fallback in ProcessInternal looks up the Delayed and Unknown categories and
            // the Soft and Unknow types from these registrations, so those entries have to stay
            // registered.
            AddBounceType((int)BounceType.AutoReply, "Auto Reply");
            AddBounceType((int)BounceType.Blocked, "Blocked");
            AddBounceType((int)BounceType.Generic, "Generic");
            AddBounceType((int)BounceType.Hard, "Hard");
            AddBounceType((int)BounceType.Soft, "Soft");
            AddBounceType((int)BounceType.Temporary, "Temporary");
            AddBounceType((int)BounceType.Unknow, "Unknown");
        }        

        /// <summary>
        /// Aborts this process.
        /// </summary>
        public void Abort()
        {
            // Only sets the flag exposed by Cancelling; ProcessInternal does not read it, so a
            // call already running completes.
            _cancel = true;
        }

        /// <summary>
        /// Adds a bounce category.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="name">The name.</param>
        public void AddBounceCategory(int code, string name)
        {
            // Existing code: the code keeps its BounceCategory object and only the name changes,
            // so results already holding that object show the new name. New code: it gets a fresh
            // entry.
            if(_bounceCategories.ContainsKey(code))
            {
                _bounceCategories[code].Name = name;                
            }
            else
            {
                _bounceCategories.Add(code, new BounceCategory(code, name));
            }
        }

        /// <summary>
        /// Adds a bounce type.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="name">The name.</param>
        public void AddBounceType(int code, string name)
        {
            // Same add-or-rename rule as AddBounceCategory, applied to the type registry.
            if (_bounceTypes.ContainsKey(code))
            {
                _bounceTypes[code].Name = name;                
            }
            else
            {
                _bounceTypes.Add(code, new BounceType(code, name));
            }
        }

        /// <summary>
        /// Begins the process.
        /// </summary>
        /// <param name="msg">The email.</param>
        public IAsyncResult BeginProcess(MailMessage msg)
        {
            // Passes OnProcessCompleted as the callback so ProcessCompleted is raised when the
            // work ends; the overload taking an explicit callback does not raise that event.
            return BeginProcess(msg, new AsyncCallback(OnProcessCompleted), null);
        }

        /// <summary>
        /// Begins the process.
        /// </summary>
        /// <param name="msg">The message.</param>
        /// <param name="state">The state.</param>
        public IAsyncResult BeginProcess(MailMessage msg, object state)
        {
            return BeginProcess(msg, new AsyncCallback(OnProcessCompleted), state);
        }

        /// <summary>
        /// Begins the process.
        /// </summary>
        /// <param name="msg">The message.</param>
        /// <param name="asyncCallback">The async callback.</param>
        /// <param name="state">The state.</param>
        public IAsyncResult BeginProcess(MailMessage msg, AsyncCallback asyncCallback, object state)
        {
            // Delegate BeginInvoke queues ProcessAsync on a thread-pool thread and returns at
            // once; the returned IAsyncResult is what EndProcess needs.
            ProcessCallback processDelegate = new ProcessCallback(this.ProcessAsync);
            return processDelegate.BeginInvoke(msg, asyncCallback, state);
        }

        /// <summary>
        /// Ends the process.
        /// </summary>
        /// <param name="asyncResult">The async result.</param>
        public BounceResult EndProcess(IAsyncResult asyncResult)
        {
            BounceResult result = new BounceResult();
            // Recovers the delegate that started the call from the remoting AsyncResult. EndInvoke
            // then blocks until ProcessAsync finishes and returns its value, which is null when
            // ProcessInternal threw. A call not started by a ProcessCallback gets the fresh empty
            // BounceResult instead.
            ProcessCallback cbDelegate = ((AsyncResult)asyncResult).AsyncDelegate as ProcessCallback;

            if (cbDelegate != null)
                result = cbDelegate.EndInvoke(asyncResult);
            
            return result;
        }

        /// <summary>
        /// Validates the file name/path facilicating security.
        /// </summary>
        /// <param name="fileName">Filename/path.</param>
        /// <returns></returns>
        private static string GetFilename(string fileName)
        {
            // Builds the name character by character. Digits, ASCII letters, space, dot, hyphen
            // and underscore pass through. Any other character becomes an underscore plus its code
            // in uppercase hex of at least two digits, so "a/b" becomes "a_2Fb", and a character
            // above 0xFF yields four hex digits.
            StringBuilder sb = new StringBuilder();
            foreach (char c in fileName)
            {
                // approved file characters
                if (c >= '0' && c <= '9')
                    sb.Append(c);
                else if (c >= 'a' && c <= 'z')
                    sb.Append(c);
                else if (c >= 'A' && c <= 'Z')
                    sb.Append(c);
                else if (c == ' ' || c == '.' || c == '-' || c == '_')
                    sb.Append(c);
                else
                {
                    // Potentially malicous character - convert to safe _<hex code>
                    sb.AppendFormat("_{0:X2}", (int)c);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Handles the <see cref="BouncedManager.ProcessCompleted"/> event.
        /// </summary>
        /// <param name="asyncResult">The async result.</param>
        private void OnProcessCompleted(IAsyncResult asyncResult)
        {
            // Runs on the worker thread as the async callback. With a SynchronizingObject the
            // event is posted through its BeginInvoke, which does not wait for handlers; without
            // one, handlers run on the worker thread.
            if (ProcessCompleted != null)
            {
                if (_synchronizingObject != null)
                {
                    _synchronizingObject.BeginInvoke(
                        ProcessCompleted, new object[] { this, new BounceAsyncMethodCompletedEventArgs(asyncResult) });
                }
                else
                {
                    ProcessCompleted(this, new BounceAsyncMethodCompletedEventArgs(asyncResult));
                }
            }
        }

        /// <summary>
        /// Handles the <see cref="BouncedManager.Processed"/> event.
        /// </summary>
        /// <param name="msg">The MSG.</param>
        /// <param name="result">The result.</param>
        private void OnProcessed(MailMessage msg, BounceResult result)
        {
            // Raised synchronously on whatever thread runs ProcessInternal, so for BeginProcess it
            // arrives on the worker thread and is not marshalled through SynchronizingObject.
            if (Processed != null)
            {
                ProcessedEventArgs e = new ProcessedEventArgs();
                e._mailMessage = msg;
                e._result = result;

                Processed(this, e);                                    
            }
        }

        /// <summary>
        /// Handles the <see cref="BouncedManager.ProcessMessagesCompleted"/> event.
        /// </summary>
        /// <param name="asyncResult">The async result.</param>
        private void OnProcessMessagesCompleted(IAsyncResult asyncResult)
        {
            if (ProcessMessagesCompleted != null)
            {
                // Same marshalling rule as OnProcessCompleted.
                if (_synchronizingObject != null)
                {
                    _synchronizingObject.BeginInvoke(
                        ProcessMessagesCompleted, new object[] { this, new BounceAsyncMethodCompletedEventArgs(asyncResult) });
                }
                else
                {
                    ProcessMessagesCompleted(this, new BounceAsyncMethodCompletedEventArgs(asyncResult));
                }
            }
        }

        /// <summary>
        /// Processes the asynchronous.
        /// </summary>
        /// <param name="msg">The MSG.</param>
        /// <returns></returns>
        private BounceResult ProcessAsync(MailMessage msg)
        {
            // Cleared first so an exception from an earlier call is not reported for this one.
            _asyncException = null;
            try
            {
                return ProcessInternal(msg);
            }
            catch (Exception ex)
            {                
                // The exception is kept here instead of propagating, so EndProcess returns null
                // rather than throwing.
                _asyncException = ex;                
                return null;
            }
        }

        /// <summary>
        /// Processes the internal.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <returns></returns>
        private BounceResult ProcessInternal(MailMessage message)
        {
            // Hands the sender, subject and body to the classifying overload; the sender is used
            // only as the last fallback for the bounced address.
            return ProcessInternal(message, message.From.Length > 0 ? message.From : "", message.Subject, message.Body);
        }

        /// <summary>
        /// Processes the internal.
        /// </summary>
        /// <param name="msg">The MSG.</param>
        /// <param name="fromAddress">From address.</param>
        /// <param name="subject">The subject.</param>
        /// <param name="body">The body.</param>
        /// <returns></returns>
        private BounceResult ProcessInternal(MailMessage msg, string fromAddress, string subject, string body)
        {
            // Recipient taken from the delivery status fields. It stays null when the body has
            // none, and it is the address used when a matching rule has no capture group.
            string dsnEmail=null;

            BounceResult result = new BounceResult();
            DeliveryStatusNotification dsn = new DeliveryStatusNotification();
            
            // Reads the Original-Recipient field. Group 1 is the address type before the semicolon
            // and group 2 the address after it, taken after a '<' when the line has one. The
            // address must end on a word character, so a closing '>' is left out.
            Match match = Regex.Match(body, @"Original-Recipient: (\S+);(?:.*<| *)(\S+@\S+\w)");
            if (match.Success && match.Groups.Count > 2)
            {
                dsn.OriginalRecipientAddress = match.Groups[2].Value;
                dsn.OriginalRecipientType = match.Groups[1].Value;
            }

            // Same parsing for the Final-Recipient field.
            match = Regex.Match(body, @"Final-Recipient: (\S+);(?:.*<| *)(\S+@\S+\w)");
            if (match.Success && match.Groups.Count > 2)
            {
                dsn.FinalRecipientAddress = match.Groups[2].Value;
                dsn.FinalRecipientType = match.Groups[1].Value;
            }

            // The remaining status fields are read only when one of the two recipient fields was
            // found.
            if (dsn.FinalRecipientAddress != null || dsn.OriginalRecipientAddress != null)
            {
                match = Regex.Match(body, @"Action: (\S+)");
                
                if (match.Success && match.Groups.Count > 1)
                {
                    // Case-insensitive match of the action word; any other word maps to Unknown,
                    // and a body with no Action line keeps the default Action of
                    // DeliveryStatusNotification.
                    if (String.Compare(match.Groups[1].Value, "failed", true) == 0)
                        dsn.Action = DeliveryStatusNotificationAction.Failed;
                    else if (String.Compare(match.Groups[1].Value, "delayed", true) == 0)
                        dsn.Action = DeliveryStatusNotificationAction.Delayed;
                    else if (String.Compare(match.Groups[1].Value, "delivered", true) == 0)
                        dsn.Action = DeliveryStatusNotificationAction.Delivered;
                    else if (String.Compare(match.Groups[1].Value, "expanded", true) == 0)
                        dsn.Action = DeliveryStatusNotificationAction.Expanded;
                    else if (String.Compare(match.Groups[1].Value, "relayed", true) == 0)
                        dsn.Action = DeliveryStatusNotificationAction.Relayed;
                    else
                        dsn.Action = DeliveryStatusNotificationAction.Unknown;
                }                

                // Captures a folded field: the value continues across line breaks followed by a
                // tab or space and stops at a line break followed by anything else, or at the end
                // of the body. Group 2 therefore keeps the space after the semicolon and any
                // embedded line breaks.
                match = Regex.Match(body, @"Diagnostic-Code: (\S+);((?:[^\n]|\n[\t ])+)(?:\n[^\t ]|$)");

                if (match.Success && match.Groups.Count > 2)
                {
                    dsn.DiagnosticCodeType = match.Groups[1].Value;
                    dsn.DiagnosticCode = match.Groups[2].Value;
                }

                // (.+) takes the rest of the line; with CRLF line endings the '\r' stays in the
                // value, and the same holds for Will-Retry-Until and Status below.
                match = Regex.Match(body, @"Last-Attempt-Date: (.+)");
                if (match.Success && match.Groups.Count > 1)
                {
                    dsn.LastAttemptDate = match.Groups[1].Value;
                }

                // Same folding as Diagnostic-Code, but with no terminating group, so the value
                // ends where continuation lines stop.
                match = Regex.Match(body, @"Remote-MTA: (\S+);((?:[^\n]|\n[\t ])+)");
                
                if (match.Success && match.Groups.Count > 2)
                {
                    dsn.RemoteMtaType = match.Groups[1].Value;
                    dsn.RemoteMtaName = match.Groups[2].Value;
                }

                match = Regex.Match(body, @"Will-Retry-Until: (.+)");
                
                if (match.Success && match.Groups.Count > 1)
                {
                    dsn.WillRetryUntil = match.Groups[1].Value;
                }

                match = Regex.Match(body, @"Status: (.+)");

                if (match.Success && match.Groups.Count > 1)
                {
                    dsn.Status = match.Groups[1].Value;
                }

                // The original recipient is preferred; the final recipient is used only when no
                // original one was found.
                dsnEmail = (dsn.OriginalRecipientAddress != null ? dsn.OriginalRecipientAddress : dsn.FinalRecipientAddress);
            }
            
            // Rules are tried in list order, and the first enabled rule that matches ends
            // processing. When several rules match, list position decides the result, and that
            // position is kept in _index.
            for (int i = 0; i < BounceRules.Count; ++i ) {
                RuleInfo rule = BounceRules[i];

                if ( ! rule.Enabled)
                    continue;
                
                // Within one rule the body is tried before the subject; a rule flagged for both
                // parts can match on either.
                if ((rule.BouncePart & BouncePart.Body) == BouncePart.Body) {
                    match = rule.RegexPattern.Match(body);

                    if (match.Success) {
                        // When the rule pattern has a capture group, group 1 is cleaned by
                        // GetEmailAddress; otherwise the DSN recipient is used, which may be null.
                        result._address = new String[] { match.Groups.Count > 1 ? GetEmailAddress(match.Groups[1].Value) : dsnEmail };
                        result._category = _bounceCategories[rule.CategoryCode];
                        result._type = _bounceTypes[rule.TypeCode];
                        result._dsn = dsn;
                        result._index = i;
                        result._identified = true;
                        result._message = msg;
                                            
                        // Fallback for a missing address: the first address-like text in the body,
                        // then the sender. If both are empty, the array still holds null.
                        if(result._address == null || (result._address != null && result._address[0] == null))
                        {
                            string email = FindEmail(body);

                            if ( email.Length > 0 )
                                result._address = new string[] { email };
                            else if (fromAddress.Length > 0 )
                                result._address = new string[] { fromAddress };
                        }

                        // Processed is raised before returning.
                        OnProcessed(msg, result);

                        return result;
                    }
                }

                if ((rule.BouncePart & BouncePart.Subject) == BouncePart.Subject)
                {
                    match = rule.RegexPattern.Match(subject);
                
                    if ( match.Success )
                    {
                        // Same result building as the body branch, with the subject as the match
                        // source; the address fallback still scans the body.
                        result._address = new String[] { match.Groups.Count > 1 ? GetEmailAddress(match.Groups[1].Value) : dsnEmail };
                        result._category = _bounceCategories[rule.CategoryCode];
                        result._type = _bounceTypes[rule.TypeCode];
                        result._dsn = dsn;
                        result._index = i;
                        result._identified = true;
                        result._message = msg;
                        
                        if (result._address == null || (result._address != null && result._address[0] == null))
                        {
                            string email = FindEmail(body);

                            if (email.Length > 0)
                                result._address = new string[] { email };
                            else if (fromAddress.Length > 0)
                                result._address = new string[] { fromAddress };
                        }

                        OnProcessed(msg, result);
                
                        return result;
                    }
                }
            }

            // Reached only when no rule matched. A message with delivery status fields is still
            // identified, with index -1 for no rule. Action delayed gives category Delayed and
            // type Soft; every other action, Unknown included, gives category Unknown and type
            // Unknow.
            if (dsn.OriginalRecipientAddress != null || dsn.FinalRecipientAddress != null)
            {
                result._address = new String[] { dsn.OriginalRecipientAddress != null ? dsn.OriginalRecipientAddress : dsn.FinalRecipientAddress };
                result._category = _bounceCategories[dsn.Action == DeliveryStatusNotificationAction.Delayed ? (int)BounceCategoryType.Delayed : (int)BounceCategoryType.Unknown];
                result._type = _bounceTypes[dsn.Action == DeliveryStatusNotificationAction.Delayed ? (int)BounceType.Soft : (int)BounceType.Unknow];
                result._dsn = dsn;
                result._index = -1;
                result._identified = true;
                result._delete = false;
                result._message = msg;
            }

            // Last resort when nothing above supplied an address. It takes the first text shaped
            // like an address: a local part of word characters and hyphens, optionally
            // dot-separated, then '@' and a domain with at least one dot.
            if ( result._address == null || (result._address != null && result._address[0] == null) )
            {
                match = Regex.Match(body, @"(((\w|([-]))+([.](\w|([-]))+)+)|((\w|([-]))+))@((\w|([-]))+([.](\w|[-])+)+){1,2}",RegexOptions.IgnoreCase | RegexOptions.Compiled);
                
                if (match.Success)
                    result._address = new String[] { match.Groups[0].Captures[0].Value };
            }
            
            // Processed is raised for unidentified messages as well, with whatever the result
            // holds.
            OnProcessed(msg, result);

            return result;
        }

        /// <summary>
        /// Finds the email.
        /// </summary>
        /// <param name="body">The body.</param>
        /// <returns></returns>
        private string FindEmail(string body)
        {
            // Returns string.Empty when nothing matches, which makes the callers fall through to
            // the sender address.
            string email = string.Empty;
            Regex rx = new Regex(@"(((\w|([-]))+([.](\w|([-]))+)+)|((\w|([-]))+))@((\w|([-]))+([.](\w|[-])+)+){1,2}", RegexOptions.IgnoreCase|RegexOptions.Compiled);
            Match match = rx.Match(body);

            // The loop body runs at most once, so only the first match is returned.
            while (match.Success) 
            {
                email = match.Groups[0].Captures[0].Value;
                break;
            }

            return email;
        }

        /// <summary>
        /// Gets the email address.
        /// </summary>
        /// <param name="email_str">The email_str.</param>
        /// <returns></returns>
        private string GetEmailAddress(string email_str)
        {
            // Trims angle brackets and both quote characters from the two ends only; ones inside
            // the string stay.
            email_str = email_str.Trim('<', '>', '\'', '"');

            // A value starting with '[' followed by 's' or 'S' loses its first six characters,
            // such as a "[SMTP:" prefix, and then any surrounding whitespace.
            if (email_str.Length > 2 && email_str[0] == '[')
            {
                if (email_str[1] == 's' || email_str[1] == 'S')
                    email_str = email_str.Substring(6).Trim();
            }

            // Keeps only the text after the eight-character "<mailto:". A trailing '>' is already
            // gone when it ended the string at the first trim.
            int index = email_str.IndexOf("<mailto:");
            if (index >= 0)
                email_str = email_str.Substring(index + 8);

            // Drops a leading "0A" character pair.
            if ((email_str.Length > 2) && ((email_str[0] == '0') && (email_str[1] == 'A')))
                email_str = email_str.Substring(2);
            
            return email_str;
        }

        #region properties

        /// <summary>
        /// Gets or sets the allow delete.
        /// </summary>
        /// <value>The allow delete.</value>
        [DefaultValue(false)]
        [Description("Specifies a boolean flag indicating whether you allow BounceFilter automatically removes hard bounced email files (*.EML) from disk.")]
        [Category("Behavior")]
        public bool AllowDelete
        {
            get { return _allowEmlFileDelete; }
            set { _allowEmlFileDelete = value; }
        }

        [Category("Behavior")]
        [DefaultValue(false)]
        [Description("Specifies a boolean flag indicating whether you allow BounceFilter automatically removes hard bounced emails from IMAP or POP3 inbox.")]
        public bool AllowInboxDelete
        {
            get { return _allowInboxDelete; }
            set { _allowInboxDelete = value; }
        }

        /// <summary>
        /// Gets the bounce categories.
        /// </summary>
        /// <value>The bounce categories.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BounceCategoryDictionary BounceCategories
        {
            // Returns the live dictionary, so callers that add or rename through it change what
            // ProcessInternal and the rule dialog see.
            get { return _bounceCategories; }
        }

        /// <summary>
        /// Gets the bounce types.
        /// </summary>
        /// <value>The bounce types.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BounceTypeDictionary BounceTypes
        {
            get { return _bounceTypes; }
        }

        /// <summary>
        /// Gets a value indicating whether [cancelling  ].
        /// </summary>
        /// <value><c>true</c> if [cancelling]; otherwise, <c>false</c>.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Cancelling
        {
            // Becomes true after Abort and stays true for this instance.
            get { return _cancel; }
        }

        [DefaultValue(Int32.MaxValue)]
        [Description("Specifies the maximum number of messages can be downloaded and processed by the DaldeTraBounceFilter.")]
        [Category("Behavior")]
        public int MaxMessages
        {
            get { return _maxMessages; }
            set { _maxMessages = value; }
        }

        /// <summary>
        /// When set, ProcessCompleted and ProcessMessagesCompleted are posted to this object's
        /// thread; Processed is not.
        /// </summary>
        private ISynchronizeInvoke _synchronizingObject;
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.ComponentModel.ISynchronizeInvoke SynchronizingObject
        {
            get { return _synchronizingObject; }
            set { _synchronizingObject = value; }
        }      

        #endregion
    }

    #endregion

}
