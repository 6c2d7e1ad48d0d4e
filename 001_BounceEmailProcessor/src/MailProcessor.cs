/*
 * Defines the data a progress event carries (position, total, the message and a file name). Also
 * defines a list typed for MailMessage items, built on ArrayList.
 */
using System;
using System.Collections;
using System.Net.Mail;
using System.Net.Mime;
using Common;

namespace BounceEmailProcessor
{
    public class ProgressEventArgs : EventArgs
    {
        private readonly int _current;

        private readonly string _fileName;

        private readonly MailMessage _mailMessage;

        private readonly int _total;

        /// <summary>
        /// The constructor is internal, so only this assembly creates progress data; all four
        /// values are fixed once the object is built.
        /// </summary>
        internal ProgressEventArgs(int current, int total, MailMessage mailMessage, string fileName)
        {
            _current = current;
            _total = total;
            _mailMessage = mailMessage;
            _fileName = fileName;
        }

        public int Current
        {
            get
            {
                return _current;
            }
        }

        public string FileName
        {
            get
            {
                return _fileName;
            }
        }

        public MailMessage MailMessage
        {
            get
            {
                return _mailMessage;
            }
        }

        public int Total
        {
            get
            {
                return _total;
            }
        }
    }

    public class MailMessageList : ArrayList
    {
        /// <summary>
        /// Casts each stored item back to MailMessage. An item of another type, added through a
        /// plain ArrayList reference, throws InvalidCastException when read here.
        /// </summary>
        public MailMessage this[int index]
        {
            get
            {
                return (MailMessage)base[index];
            }
            set
            {
                base[index] = value;
            }
        }

        /// <summary>
        /// This is an overload, not a replacement: ArrayList.Add(object) still accepts any object.
        /// </summary>
        public void Add(MailMessage ms)
        {
            base.Add(ms);
        }
    }
}
