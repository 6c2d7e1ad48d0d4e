/*
 * Shared data types for bounce processing: a delivery status notification record holding raw
 * string fields and a parsed action, a bounce-type dictionary keyed by integer, the bounce part
 * and action enums, and event arguments that pass an IAsyncResult to completion handlers.
 */
using System;

namespace BounceEmailProcessor
{
	public class DeliveryStatusNotification
	{
		public DeliveryStatusNotificationAction Action;
		public string DiagnosticCode;
		public string DiagnosticCodeType;
		public string FinalRecipientAddress;
		public string FinalRecipientType;
		public string LastAttemptDate;
		public string OriginalRecipientAddress;
		public string OriginalRecipientType;
		public string RemoteMtaName;
		public string RemoteMtaType;
		public string Status;
		public string WillRetryUntil;
	}

	public class BounceTypeDictionary : System.Collections.Generic.Dictionary<int, BounceType>
	{
	}

	[Flags]
	public enum BouncePart
	{
		Subject = 0, Body = 1
	}

	public enum DeliveryStatusNotificationAction
	{
		Unknown,
		Failed,
		Delayed,
		Delivered,
		Expanded,
		Relayed
	}

	public class BounceAsyncMethodCompletedEventArgs : EventArgs
	{
		/// <summary>
		/// Only the internal constructor sets this, so only code in this assembly can create these
		/// arguments.
		/// </summary>
		readonly IAsyncResult _asyncResult;

		internal BounceAsyncMethodCompletedEventArgs(IAsyncResult asyncResult)
		{
			this._asyncResult = asyncResult;
		}

		public IAsyncResult AsyncResult
		{
			get
			{
				return this._asyncResult;
			}
		}
	}

}
