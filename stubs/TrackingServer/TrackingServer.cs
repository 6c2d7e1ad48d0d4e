// Stands in for the vendor's tracking web service: an HTTP server on loopback that keeps accounts,
// the open, click and unsubscribe events that tracked links bring it (with their campaign and
// message), and the subscribers that opt-in forms post. The Mailer's proxy calls it with form posts
// to /<Method> and reads back a number or a DataSet as XML. An account's plan is 0 (unpaid) until
// a call to /SetPlan sets it. Its clock is the service's own: UTC-5.
using System;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace Stubs.TrackingServer
{
	public class TrackingServer
	{
		HttpListener listener = new HttpListener();
		DataSet db = new DataSet("Tracking");
		string file;
		public string Url;

		public TrackingServer(int port, string file)
		{
			this.file = file;
			Url = "http://localhost:" + port;
			listener.Prefixes.Add(Url + "/");
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			Table("Accounts", "ID:Int32 Domain EndDate:DateTime Plan:Int32 ProductKey InstDate Version OS");
			Table("Events", "ID:Int32 ClientID:Int32 Date:DateTime CampaignID:Int32 MessageID:Int32 Email Type:Int32 Link IP Country");
			Table("Subscribers", "ID:Int32 ClientID:Int32 FormID:Int32 Email Name Title FirstName MiddleName LastName Company Address City State Zip Country Phone Fax JobTitle Department Office SubscriptionDate:DateTime SubscriptionStatus:Boolean");
			if (file != null && File.Exists(file)) db.ReadXml(file);
		}

		void Table(string name, string columns)
		{
			DataTable t = db.Tables.Add(name);
			foreach (string c in columns.Split(' '))
			{
				string[] p = c.Split(':');
				DataColumn col = t.Columns.Add(p[0], p.Length > 1 ? Type.GetType("System." + p[1]) : typeof(string));
				if (col.DataType == typeof(DateTime)) col.DateTimeMode = DataSetDateTime.Unspecified;
			}
		}

		static DateTime Now { get { return DateTime.UtcNow.AddHours(-5); } }

		public void Start()
		{
			listener.Start();
			Thread t = new Thread(delegate ()
			{
				while (listener.IsListening)
				{
					try { ThreadPool.QueueUserWorkItem(Handle, listener.GetContext()); }
					catch (Exception) { }
				}
			});
			t.IsBackground = true;
			t.Start();
		}

		public void Stop()
		{
			listener.Stop();
			listener.Close();
		}

		void Handle(object state)
		{
			HttpListenerContext ctx = (HttpListenerContext)state;
			HttpListenerResponse res = ctx.Response;
			try
			{
				NameValueCollection q = HttpUtility.ParseQueryString(ctx.Request.Url.Query);
				if (ctx.Request.HasEntityBody)
					using (StreamReader r = new StreamReader(ctx.Request.InputStream))
						q.Add(HttpUtility.ParseQueryString(r.ReadToEnd()));
				string ip = ctx.Request.RemoteEndPoint.Address.ToString();
				object answer;
				lock (db)
				{
					answer = Call(ctx.Request.Url.AbsolutePath.Trim('/').ToLowerInvariant(), q, ip, res);
					if (file != null) db.WriteXml(file, XmlWriteMode.WriteSchema);
				}
				byte[] body;
				if (answer is DataSet)
				{
					MemoryStream ms = new MemoryStream();
					((DataSet)answer).WriteXml(ms, XmlWriteMode.WriteSchema);
					body = ms.ToArray();
					res.ContentType = "text/xml";
				}
				else if (answer is byte[])
				{
					body = (byte[])answer;
					res.ContentType = "image/gif";
				}
				else
				{
					body = Encoding.UTF8.GetBytes(Convert.ToString(answer));
					res.ContentType = answer is string && ((string)answer).StartsWith("<") ? "text/html" : "text/plain";
				}
				res.OutputStream.Write(body, 0, body.Length);
			}
			catch (Exception ex)
			{
				res.StatusCode = 500;
				byte[] body = Encoding.UTF8.GetBytes(ex.Message);
				res.OutputStream.Write(body, 0, body.Length);
			}
			res.Close();
		}

		static readonly byte[] Gif = Convert.FromBase64String("R0lGODlhAQABAIAAAP///wAAACH5BAEAAAAALAAAAAABAAEAAAICRAEAOw==");

		object Call(string method, NameValueCollection q, string ip, HttpListenerResponse res)
		{
			DataTable accounts = db.Tables["Accounts"], events = db.Tables["Events"], subscribers = db.Tables["Subscribers"];
			int client = Int(q["ClientID"] ?? q["c"] ?? q["client_id"]);
			switch (method)
			{
				case "testpage.htm":
					return "<html><body>Test page of the tracking service</body></html>";
				case "createaccount":
					int id = NextID(accounts);
					accounts.Rows.Add(id, new Uri(Url).Authority, DBNull.Value, 0);
					return id;
				case "updateaccount":
					DataRow a = Account(client);
					foreach (string c in new string[] { "ProductKey", "InstDate", "Version", "OS" })
						a[c] = q[c] ?? "";
					return "";
				case "setplan":
					a = Account(client);
					a["Plan"] = Int(q["Plan"]);
					a["EndDate"] = String.IsNullOrEmpty(q["EndDate"]) ? (object)DBNull.Value : DateTime.Parse(q["EndDate"], System.Globalization.CultureInfo.InvariantCulture);
					return "";
				case "synchronizedata":
					a = Account(client);
					DataSet ds = new DataSet();
					DataTable t = ds.Tables.Add("Account");
					t.Columns.Add("Domain");
					t.Columns.Add("EndDate", typeof(DateTime)).DateTimeMode = DataSetDateTime.Unspecified;
					t.Columns.Add("Plan", typeof(int));
					t.Rows.Add(a["Domain"], a["EndDate"], a["Plan"]);
					return ds;
				case "gettrackingstatistics":
					return Select(events, "ClientID = " + client + " AND ID > " + Int(q["LastID"]), 1000);
				case "getsubscriberslist":
					return Select(subscribers, "ClientID = " + client + " AND ID > " + Int(q["LastID"]), 0);
				case "getsubscriberslist2":
					DateTime since = DateTime.Parse(q["Date"], System.Globalization.CultureInfo.InvariantCulture);
					DataSet s = Select(subscribers, "ClientID = " + client, 0);
					foreach (DataRow r in s.Tables[0].Select())
						if ((DateTime)r["SubscriptionDate"] <= since) r.Delete();
					s.AcceptChanges();
					return s;
				case "deletemessagereports":
					foreach (DataRow r in events.Select("ClientID = " + client + " AND MessageID = " + Int(q["MessageID"])))
						r.Delete();
					events.AcceptChanges();
					return "";
				case "deletemessagelinkreports":
					foreach (DataRow r in events.Select("ClientID = " + client + " AND MessageID = " + Int(q["MessageID"]) + " AND Type = 2"))
						if ((string)r["Link"] == q["Link"]) r.Delete();
					events.AcceptChanges();
					return "";
				case "open":
				case "click":
				case "unsubscribe":
					Account(client);
					int type = method == "open" ? 1 : method == "click" ? 2 : 3;
					events.Rows.Add(NextID(events), client, Now, Int(q["cm"]), Int(q["m"]), q["e"] ?? "", type, q["url"] ?? "", ip, "Unknown");
					if (type == 1) return Gif;
					if (type == 3) return "<html><body>You have been unsubscribed.</body></html>";
					res.Redirect(q["url"]);
					return "";
				case "subscribe":
					Account(client);
					if (String.IsNullOrEmpty(q["email"])) throw new ArgumentException("No e-mail address");
					DataRow n = subscribers.NewRow();
					n["ID"] = NextID(subscribers);
					n["ClientID"] = client;
					n["FormID"] = Int(q["form_id"]);
					foreach (DataColumn c in subscribers.Columns)
						if (c.DataType == typeof(string)) n[c] = q[c.ColumnName.ToLowerInvariant()] ?? "";
					n["SubscriptionDate"] = Now;
					n["SubscriptionStatus"] = Int(q["action_id"]) != 0;
					subscribers.Rows.Add(n);
					return "<html><body>Thank you.</body></html>";
			}
			res.StatusCode = 404;
			return "No such call: " + method;
		}

		DataRow Account(int id)
		{
			DataRow[] rows = db.Tables["Accounts"].Select("ID = " + id);
			if (rows.Length == 0) throw new ArgumentException("No such account: " + id);
			return rows[0];
		}

		static DataSet Select(DataTable table, string filter, int top)
		{
			DataSet ds = new DataSet();
			DataTable t = table.Clone();
			ds.Tables.Add(t);
			foreach (DataRow r in table.Select(filter, "ID"))
			{
				if (top > 0 && t.Rows.Count == top) break;
				t.ImportRow(r);
			}
			return ds;
		}

		static int NextID(DataTable t)
		{
			object max = t.Compute("MAX(ID)", "");
			return max == DBNull.Value ? 1 : (int)max + 1;
		}

		static int Int(string s)
		{
			int i;
			return int.TryParse(s, out i) ? i : 0;
		}

		public static void Main(string[] args)
		{
			TrackingServer server = new TrackingServer(args.Length > 0 ? int.Parse(args[0]) : 8080, args.Length > 1 ? args[1] : null);
			server.Start();
			Console.WriteLine("Tracking service at " + server.Url + "; Enter stops it.");
			if (Console.ReadLine() == null) Thread.Sleep(Timeout.Infinite);
			server.Stop();
		}
	}
}
