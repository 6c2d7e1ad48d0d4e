/*
 * Plain holder for one email's numeric id, subject, sender, body and MIME text. The values are set
 * through the constructor and can be changed later through properties.
 */
using BounceEmailProcessor.Rules;

namespace BounceEmailProcessor
{
    public class MailMessage
    {
        private int _id;
        private string _subject;
        private string _from;
        private string _body;
        private string _mime;

        #region ctor
        /// <summary>
        /// Stores each argument as given, with no checks, so null or empty strings pass through
        /// unchanged.
        /// </summary>
        public MailMessage(int id, string subject, string from, string body, string mime)
        {
            _id = id;
            _subject = subject;
            _from = from;
            _body = body;
            _mime = mime;
        } 
        #endregion

        #region property
        /// <summary>
        /// Id can be set, so a lookup keyed on it must not assume it stays fixed.
        /// </summary>
        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public string Subject
        {
            get
            {
                return _subject;
            }
            set
            {
                _subject = value;
            }
        }

        public string From
        {
            get
            {
                return _from;
            }
            set
            {
                _from = value;
            }
        }

        public string Body
        {
            get
            {
                return _body;
            }
            set
            {
                _body = value;
            }
        }

        /// <summary>
        /// Holds the MIME text as a plain string. Nothing in this class parses it or keeps it
        /// consistent with Subject, From or Body.
        /// </summary>
        public string Mime
        {
            get
            {
                return _mime;
            }
            set
            {
                _mime = value;
            }
        }
        #endregion

    }
}
