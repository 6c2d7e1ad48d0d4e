using System;
using System.Data;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace Mailer.TrackingService
{
	/// <summary>
	/// Client of the tracking web service (SOAP) at Url.
	/// </summary>
	[WebServiceBinding(Name = "TrackingServiceSoap", Namespace = "http://tempuri.org/")]
	public class TrackingService : SoapHttpClientProtocol
	{
		[SoapDocumentMethod("http://tempuri.org/CreateAccount")]
		public int CreateAccount()
		{
			return (int)Invoke("CreateAccount", new object[0])[0];
		}

		public IAsyncResult BeginCreateAccount(AsyncCallback callback, object asyncState)
		{
			return BeginInvoke("CreateAccount", new object[0], callback, asyncState);
		}

		public int EndCreateAccount(IAsyncResult asyncResult)
		{
			return (int)EndInvoke(asyncResult)[0];
		}

		[SoapDocumentMethod("http://tempuri.org/UpdateAccount")]
		public void UpdateAccount(int clientID, string productKey, string installDate, string version, string os, string framework, string ie, string mdac, string jet)
		{
			Invoke("UpdateAccount", new object[] { clientID, productKey, installDate, version, os, framework, ie, mdac, jet });
		}

		public IAsyncResult BeginUpdateAccount(int clientID, string productKey, string installDate, string version, string os, string framework, string ie, string mdac, string jet, AsyncCallback callback, object asyncState)
		{
			return BeginInvoke("UpdateAccount", new object[] { clientID, productKey, installDate, version, os, framework, ie, mdac, jet }, callback, asyncState);
		}

		[SoapDocumentMethod("http://tempuri.org/DeleteMessageReports")]
		public void DeleteMessageReports(int clientID, int messageID)
		{
			Invoke("DeleteMessageReports", new object[] { clientID, messageID });
		}

		public IAsyncResult BeginDeleteMessageReports(int clientID, int messageID, AsyncCallback callback, object asyncState)
		{
			return BeginInvoke("DeleteMessageReports", new object[] { clientID, messageID }, callback, asyncState);
		}

		[SoapDocumentMethod("http://tempuri.org/DeleteMessageLinkReports")]
		public void DeleteMessageLinkReports(int clientID, int messageID, string link)
		{
			Invoke("DeleteMessageLinkReports", new object[] { clientID, messageID, link });
		}

		public IAsyncResult BeginDeleteMessageLinkReports(int clientID, int messageID, string link, AsyncCallback callback, object asyncState)
		{
			return BeginInvoke("DeleteMessageLinkReports", new object[] { clientID, messageID, link }, callback, asyncState);
		}

		[SoapDocumentMethod("http://tempuri.org/SynchronizeData")]
		public DataSet SynchronizeData(int clientID)
		{
			return (DataSet)Invoke("SynchronizeData", new object[] { clientID })[0];
		}

		[SoapDocumentMethod("http://tempuri.org/GetSubscribersList")]
		public DataSet GetSubscribersList(int clientID, int lastID)
		{
			return (DataSet)Invoke("GetSubscribersList", new object[] { clientID, lastID })[0];
		}

		[SoapDocumentMethod("http://tempuri.org/GetSubscribersList2")]
		public DataSet GetSubscribersList2(int clientID, DateTime lastSubscriptionDate)
		{
			return (DataSet)Invoke("GetSubscribersList2", new object[] { clientID, lastSubscriptionDate })[0];
		}

		[SoapDocumentMethod("http://tempuri.org/GetTrackingStatistics")]
		public DataSet GetTrackingStatistics(int clientID, int lastID)
		{
			return (DataSet)Invoke("GetTrackingStatistics", new object[] { clientID, lastID })[0];
		}
	}
}
