/*
 * Carries the outcome of classifying one message: its addresses, category, type, delivery status
 * data, the message itself and several flags. Other code in this assembly fills the internal
 * fields, and outside callers read them through properties.
 */
using System.IO;
using File = System.IO.File;

namespace BounceEmailProcessor
{
    public class BounceResult
    {
        /// <summary>
        /// Outside this assembly, Delete is the only value that can be changed; every other value
        /// is read-only there.
        /// </summary>
        internal string[] _address;
        internal BounceCategory _category;
        internal bool _delete;
        internal DeliveryStatusNotification _dsn;
        internal bool _identified;
        internal bool _inboxDeleted;
        internal int _index;
        internal MailMessage _message;
        internal BounceType _type;

        /// <summary>
        /// Returns the stored array itself, so a caller who changes an element also changes this
        /// result.
        /// </summary>
        public string[] Address
        {
            get
            {
                return _address;
            }
        }

        public BounceCategory BounceCategory
        {
            get
            {
                return _category;
            }
        }

        public BounceType BounceType
        {
            get
            {
                return _type;
            }
        }

        public bool Delete
        {
            get
            {
                return _delete;
            }
            set
            {
                _delete = value;
            }
        }

        public DeliveryStatusNotification Dsn
        {
            get
            {
                return _dsn;
            }
        }

        public bool Identified
        {
            get
            {
                return _identified;
            }
        }

        public bool InboxDeleted
        {
            get
            {
                return _inboxDeleted;
            }
        }

        public MailMessage MailMessage
        {
            get
            {
                return _message;
            }
        }

        /// <summary>
        /// Exposes the internal _index field under a different name.
        /// </summary>
        public int SignatureId
        {
            get
            {
                return _index;
            }
        }
    }
}
