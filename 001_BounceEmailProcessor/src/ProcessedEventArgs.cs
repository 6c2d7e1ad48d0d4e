using System;
using BounceEmailProcessor.Rules;

namespace BounceEmailProcessor
{
    /// <summary>
    /// Returned event when a message was analized
    /// </summary>
    public class ProcessedEventArgs : EventArgs
    {
        /// <summary>
        /// These fields are internal so the processing code in this assembly can fill them in,
        /// while subscribers get read-only access. Either one may be null if it was never set.
        /// </summary>
        internal MailMessage _mailMessage;
        internal BounceResult _result;

        /// <summary>
        /// Property the return a MailMessage object 
        /// </summary>
        public MailMessage MailMessage
        {
            get { return _mailMessage; }
        }

        /// <summary>
        /// Return the result of a BounceResult
        /// </summary>
        public BounceResult Result
        {
            get { return _result; }
        }
    }
}
