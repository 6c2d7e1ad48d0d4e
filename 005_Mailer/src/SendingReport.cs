/*
 * Keeps the delivery results of one message as a per-status tally (statescnt, indexed by status
 * code), mirrored by rows in that message's SendingResults table. Two connection styles exist side
 * by side: an ADO connection (cn, rsbrowse) that is opened and closed around the browse query and
 * the grouped counts, and an OleDb cnThread that carries the parameterized commands InitDB
 * prepares. Add, Update, Contains and ContainsInSelectedStates use cnThread under lock(this).
 * SelectedStates decides which statuses the browse shows and which are retried in a resend-failed
 * pass, whose results are tallied in statescntResendFailed.
 */
using System;
using ADODB;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data;
using Common;

namespace Mailer
{
	/// <summary>
	/// The connection and command fields are non-serialized, so a deserialized copy keeps only
	/// counts, settings and cnstring, and needs OpenConnection or InitDB before database work.
	/// </summary>
	[Serializable]
	public class SendingReport
	{
		public int	CountTotal;
		public CampaignMessage CampaignMessage;

		public int ID; // message ID
		public string cnstring;
		[NonSerialized] ADODB.ConnectionClass cn;
		[NonSerialized] public ADODB.RecordsetClass rsbrowse;

		// use CN only fo thread safe
		[NonSerialized] OleDbConnection cnThread_;
		OleDbConnection cnThread {
			get{
				// A new connection is opened when the old one is null, Closed or Broken. Commands
				// built in InitDB keep the connection object that existed at that time, and a
				// replacement made here is not attached to them.
				if (cnThread_ == null || cnThread_.State == ConnectionState.Broken || cnThread_.State == ConnectionState.Closed){
					cnThread_ = new OleDbConnection(cnstring);
					cnThread_.Open();
				}
				return this.cnThread_;
			}
		}
		[NonSerialized] OleDbCommand cmdThread;
		[NonSerialized] OleDbCommand cmdAdd;
		[NonSerialized] OleDbCommand cmdSelect;
		[NonSerialized] OleDbCommand cmdContains;
		[NonSerialized] OleDbCommand cmdUpdate;
		
		public int		Attempt;

		/// <summary>
		/// All three arrays are indexed by status code and sized in the constructor from
		/// m.SendingResults.Count. A status code at or beyond that length throws in Counts, Add or
		/// Update, and the exception is caught and alerted.
		/// </summary>
		public bool []	SelectedStates; // boolean array
		public int []	statescnt;	// current count for all reports
		public int []	statescntResendFailed;	// current count for all results

		#region Counts

		/// <summary>
		/// Sums every status bucket, whatever SelectedStates says.
		/// </summary>
		public int	CountProcessed{
			get {
				int count = 0;
				for (int i = 0; i < statescnt.Length; i++){
					count += statescnt[i];
				}
				return count;
			}
		}
		public int	CountOK {
			get {		return statescnt[(int)SendingResults.Status.OK]; }
		}
		public int	CountFailed {
			// Failed is the remainder after OK and Unsubscribed, so it includes duplicates and bad
			// addresses: 100 processed, 80 OK and 5 unsubscribed give 15.
			get {		return CountProcessed - CountOK - CountUnsubscribed; }
		}
		public int	CountUnsubscribed {
			get {		return statescnt[(int)SendingResults.Status.Unsubscribed]; }
		}
		public int	CountDuplicate {
			get {		return statescnt[(int)SendingResults.Status.Duplicate]; }
		}
		public int	CountBadEmailAddress {
			get {		return statescnt[(int)SendingResults.Status.BadEmailAddress]; }
		}
		public int	CountUnknownError {
			get {		return statescnt[(int)SendingResults.Status.UnknownReason]; }
		}

		/// <summary>
		/// Only buckets whose SelectedStates flag is set are added, so with Refresh's defaults the
		/// OK, duplicate and other cleared statuses are left out.
		/// </summary>
		public int	CountSelected{
			get {
				int count = 0;
				for (int i = 0; i < statescnt.Length; i++){
					if (SelectedStates[i]){
						count += statescnt[i];
					}
				}
				return count;
			}
		}
		public int	CountOKSelected {
			get {
				if (!SelectedStates[(int)SendingResults.Status.OK]) return 0;
				return statescnt[(int)SendingResults.Status.OK];
			}
		}
		public int	CountFailedSelected {
			get {
				int count = 0;
				for (int i = 0; i < statescnt.Length; i++){
					// Same as CountSelected except that the OK bucket is skipped even when it is
					// selected.
					if (SelectedStates[i] && i != (int)SendingResults.Status.OK){
						count += statescnt[i];
					}
				}
				return count;
			}
		}

		#endregion Counts

		#region Count for processing resend failed

		/// <summary>
		/// Set by InitResendFaield to the selected count just before those buckets are zeroed, so
		/// it holds the number of rows due for retry.
		/// </summary>
		public int	CountFailedSendingTotal;

		public int	CountFailedSendingProcessed {
			get {
				int count = 0;
				for (int i = 0; i < statescntResendFailed.Length; i++){
					count += statescntResendFailed[i];
				}
				return count;
			}
		}
		public int	CountFailedSendingOK{
			get {		return statescntResendFailed[(int)SendingResults.Status.OK]; }
		}
		public int	CountFailedSendingFailed{
			get {		return CountFailedSendingProcessed - CountFailedSendingOK - CountFailedSendingUnsubscribed; }
		}
		public int	CountFailedSendingUnsubscribed{
			get {		return statescntResendFailed[(int)SendingResults.Status.Unsubscribed]; }
		}
		#endregion Count for processing resend failed

		public string ListName{
			get{
				if (CampaignMessage.RecipientsSource.Type == RecipientsSourceType.List){
					return CampaignMessage.RecipientsSource.Name;
				}
				return "";
			}
		}
		
		/// <summary>
		/// ra receives the records-affected out value from the ADO Execute calls in ClearAll and
		/// MoveToList.
		/// </summary>
		object ra;
		object prms;

		#region Public

		public SendingReport(int id, string cnstring, CampaignMessage campaignMessage)
		{
			ID = id;
			CampaignMessage = campaignMessage;
			SelectedStates = new bool[m.SendingResults.Count];
			statescnt = new int[m.SendingResults.Count];
			statescntResendFailed = new int[m.SendingResults.Count];
			// cnstring must be assigned before Init, because OpenConnection reads it.
			this.cnstring = cnstring;
			Init();
		}

		/// <summary>
		/// Opens cn, creates rsbrowse, applies the default selection and runs the browse query,
		/// loads the tallies from the table, and then closes cn. Errors are alerted, not thrown, so
		/// construction still completes when the database cannot be opened.
		/// </summary>
		private void Init()
		{
			try{
				OpenConnection();

				rsbrowse = new RecordsetClass();

				RefreshData(false);
				// Counts reads through cn, so it has to run before CloseConnection.
				Counts();
				CloseConnection();
			}
			catch (Exception ex){ ExMgr.Alert(ex);	}
		}
		public void OpenConnection()
		{
			cn = new ConnectionClass();
			cn.Open(cnstring, null, null, -1);
		}
		public void CloseConnection()
		{
			if (cn != null) Tools.Close(cn);
		}
		/// <summary>
		/// Must run before Add, Update, Contains or ContainsInSelectedStates, which use these
		/// commands. OleDb binds ? placeholders by position, so each Parameters.Add order must
		/// match the order of ? in its SQL; the names only serve lookups in code.
		/// </summary>
		public void InitDB()
		{
			Attempt = 0;

			cmdAdd = new OleDbCommand("INSERT INTO SendingResults (" + "[Date], Status, StatusName, SMTPCode, SMTPMessage, Email) " +"VALUES (?,?,?,?,?,?)", cnThread);

			cmdAdd.Parameters.Add("@Date", OleDbType.Date);
			cmdAdd.Parameters.Add("@Status", OleDbType.Char);
			cmdAdd.Parameters.Add("@StatusName", OleDbType.Char);
			cmdAdd.Parameters.Add("@SMTPCode", OleDbType.Char);
			cmdAdd.Parameters.Add("@SMTPMessage", OleDbType.Char);
			cmdAdd.Parameters.Add("@Email", OleDbType.Char);

			cmdUpdate = new OleDbCommand("UPDATE SendingResults "
				+ " SET [Date] =?, Status=?, StatusName=?, SMTPCode=?, SMTPMessage=? " 
				+ " WHERE (Email=?)", cnThread);
			
			cmdUpdate.Parameters.Add("@Date", OleDbType.Date);
			cmdUpdate.Parameters.Add("@Status", OleDbType.Char);
			cmdUpdate.Parameters.Add("@StatusName", OleDbType.Char);
			cmdUpdate.Parameters.Add("@SMTPCode", OleDbType.Char);
			cmdUpdate.Parameters.Add("@SMTPMessage", OleDbType.Char);
			cmdUpdate.Parameters.Add("@Email", OleDbType.Char);


			cmdSelect = new OleDbCommand("SELECT * FROM SendingResults WHERE (Email = ?)", cnThread);
			cmdSelect.Parameters.Add("@Email", OleDbType.Char);

			cmdContains = new OleDbCommand("SELECT COUNT(*) FROM SendingResults WHERE (Email = ?)", cnThread);
			cmdContains.Parameters.Add("@Email", OleDbType.Char);
		}
		public void CloseDB()
		{
			cnThread.Close();
		}

		/// <summary>
		/// Zeroes the resend tallies and records how many selected rows will be retried, then
		/// zeroes those selected main buckets so that Update can count them again. For example,
		/// selected buckets holding 3 and 2 give a total of 5, and both buckets become 0.
		/// </summary>
		public void InitResendFaield()
		{
			for (int i = 0; i < statescntResendFailed.Length; i++){
				statescntResendFailed[i] = 0;
			}
			CountFailedSendingTotal = CountSelected;
			for (int i = 0; i < statescnt.Length; i++){
				if (SelectedStates[i]){
					statescnt[i] = 0;
				}
			}
		}
		/// <summary>
		/// Clear ends in Init, which reloads statescnt from the now-empty table.
		/// </summary>
		public void Reset()
		{
			for (int i = 0; i < statescnt.Length; i++){
				statescnt[i] = 0;
			}
			Clear();
		}
		/// <summary>
		/// Refresh resets SelectedStates to its defaults first, so any earlier choice of statuses
		/// is discarded before the requery.
		/// </summary>
		public void RefreshData(bool openConnection)
		{
			// set visibility state in memory
			Refresh();
			RequeryData(openConnection);
		}

		#region Refresh data visibility states params

		/// <summary>
		/// After this, only the statuses not cleared below stay selected and visible.
		/// </summary>
		public void Refresh()
		{
			// default - select all
			for(int i = 0; i < this.SelectedStates.Length; i++){
				this.SelectedStates[i] = true;
			}
			// unvisible - don't select
			SelectedStates[(int)SendingResults.Status.OK] = false;
			SelectedStates[(int)SendingResults.Status.BadEmailAddress] = false;
			SelectedStates[(int)SendingResults.Status.Duplicate] = false;
			SelectedStates[(int)SendingResults.Status.Unsubscribed] = false;
			SelectedStates[(int)SendingResults.Status.MailFromAddressRejected] = false;
			SelectedStates[(int)SendingResults.Status.SendingStopped] = false;
			SelectedStates[(int)SendingResults.Status.SuppressionList] = false;
			SelectedStates[(int)SendingResults.Status.UnknownAddress] = false;
		}
		/// <summary>
		/// Builds a comma-separated list of the selected codes for the IN clause: with 2 and 5
		/// selected it returns "2, 5", and with none selected an empty string.
		/// </summary>
		private string statelist{
			get{
				string ret = "";
				for (int i = 0; i < this.SelectedStates.Length; i++){
					if (SelectedStates[i]){
						if (ret != null && ret.Length == 0){
							ret = i.ToString();
						}
						else{
							ret = ret + ", " + i;
						}
					}
				}
				return ret;
			}
		}
		
		#endregion Refresh data visibility states params

		public void Requery()
		{
			string sql;

			try{
				if (rsbrowse.State == (int)ObjectStateEnum.adStateOpen) rsbrowse.Close();
				// With no selected status, the query uses WHERE false to return an empty recordset
				// instead of an invalid IN ().
				if (this.statelist.Length == 0)
					sql = "SELECT [Date], Email, Status, StatusName, SMTPCode, SMTPMessage FROM SendingResults " + "WHERE false";
				else
					sql = "SELECT [Date], Email, Status, StatusName, SMTPCode, SMTPMessage FROM SendingResults " + "WHERE (Status IN (" + this.statelist + "))";
				// Needs cn to be open already; RequeryData(true) supplies that.
				rsbrowse.Open(sql, cn, CursorTypeEnum.adOpenKeyset, LockTypeEnum.adLockOptimistic, (int)CommandTypeEnum.adCmdText);
			}
			catch(Exception ex){	ExMgr.Alert(ex);	}
		}

		public void RequeryData(bool openConnection)
		{
			// With true, this call opens and closes its own connection around the query. With
			// false, cn must already be open, as it is inside Init.
			if (openConnection){
				OpenConnection();
				Requery();
				CloseConnection();
			}
			else{
				Requery();
			}
		}
		public bool CheckConnection()
		{
			return true;
		}

		public bool Contains(string email)
		{
			// lock(this) serializes use of the shared command objects across threads. On any error
			// the method reports it and returns false, so a database failure looks like "not
			// present".
			lock (this){
				try{
					cmdContains.Parameters["@Email"].Value = email;
					int count = (int)cmdContains.ExecuteScalar();
					bool ret = count > 0;
					return ret;
				}
				catch (Exception ex){
					ExMgr.Alert(ex);
					return false;
				}
			}
		}
		public void Add(string email, int SMTPCode, string SMTPMessage, string SMTPLog, RecipientsSource src)
		{
			lock (this){
				try{
					// The SMTP code and message are turned into a result whose Code indexes
					// statescnt. The count always rises, but a row is inserted only when src is
					// non-null and not a test sending.
					SendingResult res = m.SendingResults.Get(SMTPCode, SMTPMessage);
					// count
					statescnt[res.Code]++;

					// no add to db if testing
					if (src != null && !src.isTestSending){
						cmdAdd.Parameters["@Date"].Value = System.DateTime.Now;
						cmdAdd.Parameters["@Status"].Value = res.Code;
						cmdAdd.Parameters["@StatusName"].Value = res.Name;
						cmdAdd.Parameters["@SMTPCode"].Value = SMTPCode;
						// The SMTPMessage column stores SMTPLog; the SMTPMessage argument is used
						// only for classification.
						cmdAdd.Parameters["@SMTPMessage"].Value = SMTPLog;
						cmdAdd.Parameters["@Email"].Value = email;

						cmdAdd.ExecuteScalar();
					}
				}
				catch (Exception ex){
					ExMgr.Alert(ex);
				}
			}
		}
		public void Update(string email, int SMTPCode, string SMTPMessage, string SMTPLog)
		{
			lock (this){
				try{
					System.Data.DataTable dt = new DataTable();
					cmdSelect.Parameters["@Email"].Value = email;
					using (OleDbDataAdapter da = new OleDbDataAdapter(cmdSelect)){
						da.Fill(dt);
					}
					// Only emails already in the table are updated; for an unknown email the
					// method returns without counting anything.
					if (dt.Rows.Count == 0) return;
					int status = (int)dt.Rows[0]["Status"];
					SendingResult res = m.SendingResults.Get(SMTPCode, SMTPMessage);
					// count
					statescnt[res.Code]++;
					// Both tallies rise, refilling the buckets that InitResendFaield zeroed.
					statescntResendFailed[res.Code]++;

					cmdUpdate.Parameters["@Date"].Value = System.DateTime.Now;
					cmdUpdate.Parameters["@Status"].Value = res.Code;
					cmdUpdate.Parameters["@StatusName"].Value = res.Name;
					cmdUpdate.Parameters["@SMTPCode"].Value = SMTPCode;
					cmdUpdate.Parameters["@SMTPMessage"].Value = SMTPLog;
					cmdUpdate.Parameters["@Email"].Value = email;

					cmdUpdate.ExecuteScalar();
				}
				catch (Exception ex){
					ExMgr.Alert(ex);
				}
			}
		}
		public void Clear()
		{
			// Monitor locks are re-entrant, so the nested lock(this) in ClearAll does not block
			// this thread.
			lock (this){
				ClearAll();
				// Closing the ADO objects and collecting garbage comes before File.Delete so the
				// .mdb file is no longer held open.
				Close();

				// clear file db
				try{
					string fileName = System.IO.Path.Combine(Folders.Messages, ID.ToString(), "SendingResults.mdb");
					System.IO.File.Delete(fileName);
					// The database file is replaced with a fresh copy of the template. If this
					// fails, the error is alerted and Init still runs against whatever file is
					// present.
					System.IO.File.Copy(FileNames.SendingResultsTemplate, fileName);
				}
				catch(Exception ex){
					ExMgr.Alert(ex);
				}

				Init();
			}
		}
		public void ClearAll()
		{
			lock (this){
				try{
					OpenConnection();
					prms = new object[]{};
					cn.Execute("DELETE FROM SendingResults", out ra, -1);
					CloseConnection();
				}
				catch(Exception ex){
					ExMgr.Alert(ex);
				}
			}
		}
		/// <summary>
		/// Releases only rsbrowse and cn; the OleDb cnThread is closed only by CloseDB.
		/// </summary>
		public  void Close()
		{
			try{
				if (rsbrowse != null) Tools.Close(rsbrowse);
				if (cn != null) Tools.Close(cn);
				// guaranty close files
				Tools.GarbageCollect();
			}
			catch (Exception ex){	ExMgr.Alert(ex);	}
		}

		public bool ContainsInSelectedStates(string email)
		{
			lock (this){
				try {
					System.Data.DataTable dt = new DataTable();
					cmdSelect.Parameters["@Email"].Value = email;
					using (OleDbDataAdapter da = new OleDbDataAdapter(cmdSelect)){
						da.Fill(dt);
					}
					// Returns true only when the first row for the email has a status that is
					// currently selected; a missing email or an error gives false.
					if (dt.Rows.Count == 0) return false;
					int status = (int)dt.Rows[0]["Status"];
					if(this.SelectedStates[status]) return true;
				}
				catch (Exception ex){	ExMgr.Alert(ex);	}
				return false;
			}
		}

		/// <summary>
		/// Rebuilds statescnt from a GROUP BY on Status, and any status absent from the table stays
		/// 0. For example, three rows of status 0 and one row of status 4 give statescnt[0]=3 and
		/// statescnt[4]=1. Needs cn to be open.
		/// </summary>
		private void Counts()
		{
			lock (this){
				RecordsetClass rs;
				int i;
				rs = new RecordsetClass();
				try{
					rs.Open("SELECT Status, Count(*) as Cnt FROM SendingResults " 
						+	" GROUP BY Status",
						cn, CursorTypeEnum.adOpenStatic, LockTypeEnum.adLockOptimistic, -1);

					for (i = 0; i < statescnt.Length; i++){
						statescnt[i] = 0;
					}

					while(!rs.EOF){
						int state = (int)rs.Fields["Status"].Value;
						int cnt = (int)rs.Fields["Cnt"].Value;
						statescnt[state] = cnt;
						rs.MoveNext();
					}
				}
				catch(Exception ex){
					ExMgr.Alert(ex);
				}
				finally{
					Tools.Close(rs);
				}
			}
		}

		public void SaveToTextFile()
		{
			System.IO.StreamWriter f;
			SaveFileDialog fd;
			string fn;

			try{
				// Writes the Email of every row in the current browse recordset, one per line.
				// Nothing happens when the recordset is empty or the dialog is cancelled.
				if (rsbrowse.RecordCount == 0) return;

				fd = new SaveFileDialog();
				fd.Filter = std.TextFilesFilter;
				if (fd.ShowDialog(m.MainForm) != DialogResult.OK) return;
				fn = fd.FileName;
				fd.Dispose();

				f = new System.IO.StreamWriter(fn);

				rsbrowse.MoveFirst();
				while (!rsbrowse.EOF)
				{
					f.WriteLine("{0}", rsbrowse.Fields["Email"].Value);
					rsbrowse.MoveNext();
				}
				f.Close();
			}
			catch(Exception ex){	ExMgr.Alert(ex);	}
			
		}
		public void MoveToList()
		{
			try{
				if (rsbrowse.RecordCount == 0) return;
				// Nothing happens when the campaign's recipients do not come from a list, since
				// ListName is then empty.
				if (ListName != null && ListName.Length == 0) return;

				MoveToListDlg dlg = new MoveToListDlg();
				if (dlg.Open() != DialogResult.OK) return;
				if (dlg.ListName == ListName){
					MessageBox.Show("Source list from campaign = destination list.\nChoose other list");
					return;
				}

				RecordsetClass rs;
				rs = new RecordsetClass();

				rsbrowse.MoveFirst();
				int cnt = 0;
				string sql;
				while (!rsbrowse.EOF){
					// SqlText doubles the quotes so each value stays inside its '...' literal.
					sql = string.Format("UPDATE Addresses SET ListName = '{0}' WHERE Email = '{1}'",
						SqlText(dlg.ListName), SqlText(rsbrowse.Fields["Email"].Value));

					ContactLists.Lists.cn.Execute(sql, out ra, -1);

					rsbrowse.MoveNext();
					cnt++;
				}
				// The cached counts of both lists shift by the number of rows walked, not by the
				// number of rows the database reports as changed.
				m.Lists[dlg.ListName].Count += cnt;
				m.Lists[ListName].Count -= cnt;
				m.Lists[dlg.ListName].needRefresh = true;
				m.Lists[ListName].needRefresh = true;
			}
			catch(Exception ex){	ExMgr.Alert(ex);	}
		}
		#endregion Public

		private static string SqlText(object value)
		{
			// Doubling single quotes turns O'Neil into O''Neil. A null value becomes an empty
			// string.
			return Convert.ToString(value).Replace("'", "''");
		}
	}

	/// <summary>
	/// A serializable holder for one result row, with fields that mirror the SendingResults
	/// columns. The constructor only copies its arguments.
	/// </summary>
	[Serializable]
	public class SendingEmail
	{
		public int ID;
		public string Email;
		public int Status;
		public string StatusName;
		public int SMTPCode;
		public string SMTPMessage;

		#region Public

		public SendingEmail(int id, string email, int state, string statusName, int SMTPCode, string SMTPMessage)
		{
			ID = id;
			Email = email;
			Status = state;
			StatusName = statusName;
			this.SMTPCode = SMTPCode;
			this.SMTPMessage = SMTPMessage;
		}

		#endregion Public
	}
}
