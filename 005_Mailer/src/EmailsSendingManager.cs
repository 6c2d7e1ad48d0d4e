/*
 * Keeps the per-campaign record of sending results in a SendingResults table, reached through
 * ADODB, and keeps per-status counters and a filtered browse recordset over it. Init opens the
 * main connection, selects every status except slot 1, reopens rsbrowse through Requery and
 * refills statescnt through Counts. StartSend opens a second connection with prepared commands,
 * which Contains and ContainsInSelectedStates need, and StopSend releases them. Clear empties the
 * table, swaps the database file for a template copy and runs Init again. The shared prms and ra
 * fields and the counters are used inside lock(this) blocks.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

using ADODB;

using Common;

namespace Mailer
{
	/// <summary>
	/// Fields marked NonSerialized are left out of serialization, so the connections, commands and
	/// rsbrowse have to be rebuilt through Init or StartSend.
	/// </summary>
	[Serializable]
	public class EmailsSendingManager
	{
		public int CountTotal = 0;
		/// <summary>
		/// Sums every status slot, so each status found by Counts is included.
		/// </summary>
		public int CountProcessed
		{
			get
			{
				int s = 0;
				for(int i = 0; i < statescnt.Length; i++)
				{
					s += statescnt[i];
				}
				return s;
			}
		}
		public int CountOK
		{
			get
			{
				return statescnt[1];
			}
		}
		/// <summary>
		/// Everything processed that is neither OK nor unsubscribed: with statescnt {0,10,2,3,1,4}
		/// this gives 20 - 10 - 4 = 6.
		/// </summary>
		public int CountFailed
		{
			get
			{
				return CountProcessed - CountOK - CountUnsubscribed;
			}
		}
		public int CountUnsubscribed
		{
			get
			{
				return statescnt[5];
			}
		}
		public int CountDuplicate
		{
			get
			{
				return statescnt[4];
			}
		}
		public int CountBadEmailAddress
		{
			get
			{
				return statescnt[3];
			}
		}
		public int CountUnknownError
		{
			get
			{
				return statescnt[2];
			}
		}


		/// <summary>
		/// Counts only the slots whose SelectedStates flag is set, which matches the rows Requery
		/// loads into rsbrowse.
		/// </summary>
		public int CountSelected
		{
			get
			{
				int s = 0;
				for(int i = 0; i < statescnt.Length; i++)
				{
					if(SelectedStates[i])
						s += statescnt[i];
				}
				return s;			
			}
		}

		public int CountOKSelected
		{
			get
			{
				if(!SelectedStates[1])
					return 0;
				return statescnt[1];
			}
		}

		/// <summary>
		/// Like CountSelected but leaves out slot 1, the one CountOK reads.
		/// </summary>
		public int CountFailedSelected
		{
			get
			{
				int s = 0;
				for(int i = 0; i < statescnt.Length; i++)
				{
					if( (SelectedStates[i]) && (i != 1) )
						s += statescnt[i];
				}
				return s;			
			}
		}
		public CampaignMessage CampaignMessage;

		/// <summary>
		/// Empty unless the recipients source has type 0; MoveToList depends on this to refuse
		/// non-list campaigns.
		/// </summary>
		public string ListName
		{
			get
			{
				if((int)CampaignMessage.RecipientsSource.Type == 0) return CampaignMessage.RecipientsSource.Name;
				return "";
			}
		}
		public int ID = 0;
		public string cnstring = "";
		[NonSerialized]
		private ADODB.ConnectionClass cn;
	        [NonSerialized]
	        public ADODB.RecordsetClass rsbrowse = null;
		[NonSerialized]
		private ADODB.CommandClass cmd;
		[NonSerialized]
		private ADODB.ConnectionClass cnThread = null;
		[NonSerialized]
		private ADODB.CommandClass cmdThread = null;
		[NonSerialized]
		private ADODB.CommandClass cmdAdd = null;
		[NonSerialized]
		private ADODB.CommandClass cmdSelect = null;
		[NonSerialized]
		private ADODB.CommandClass cmdContains = null;
		[NonSerialized]
		private ADODB.CommandClass cmdUpdate = null;
		/// <summary>
		/// SelectedStates, statescnt and statescntResendFailed are all sized from
		/// m.SendingResults.Count, so a status code is used directly as an index.
		/// </summary>
		public bool[] SelectedStates;
		public int[] statescnt, statescntResendFailed;
		/// <summary>
		/// prms and ra are shared by every command call, which is why the methods that use them
		/// take lock(this).
		/// </summary>
		private object prms = null;
		private object ra = null;
		[NonSerialized]
		private object mv = null;

		public EmailsSendingManager(int id, string cnstring, CampaignMessage campaignMessage)
		{
			ID = id;
			this.CampaignMessage = campaignMessage;
			SelectedStates = new bool[m.SendingResults.Count];
			statescnt = new int[m.SendingResults.Count];
			statescntResendFailed = new int[m.SendingResults.Count];

			this.cnstring = cnstring;
			Init();
		}

		private void Init()
		{
			try
			{
				cn = new ADODB.ConnectionClass();
				cn.Open(cnstring, null, null, -1);
	
				cmd = new ADODB.CommandClass();
				cmd.ActiveConnection = cn;

				rsbrowse = new ADODB.RecordsetClass();
	
				mv = System.Reflection.Missing.Value;	
	
				for(int i = 0; i < SelectedStates.Length; i++)
				{
					// By default every status except 1 is selected, so the browse view shows
					// results other than OK.
					SelectedStates[i] = (i != 1);
				}
				// Requery needs cn and rsbrowse, so it runs after both are created; Counts then
				// reads the same connection.
				Requery();

				Counts();
			}
			catch(Exception e)
			{
				ExMgr.Alert(e);
			}
		}
		
		public void StartSend()
		{
			cnThread = new ADODB.ConnectionClass();
			cnThread.Open(cnstring, null, null, -1);

			cmdThread = new ADODB.CommandClass();
			cmdThread.ActiveConnection = cnThread;
			// Parameters are positional '?' placeholders, so callers must pass values in the
			// column order written here; cmdAdd uses the same columns with Email moved to the end.
			cmdThread.CommandText = "INSERT INTO SendingResults ( [Date], Email, Status, StatusName, SMTPCode, SMTPMessage) VALUES (?,?,?,?,?,?)";
			// Parameters.Refresh has the provider describe the parameters before the command runs.
			cmdThread.Parameters.Refresh();

			cmdAdd = new ADODB.CommandClass();
			cmdAdd.ActiveConnection = cnThread;
			cmdAdd.CommandText = "INSERT INTO SendingResults ([Date], Status, StatusName, SMTPCode, SMTPMessage, Email) VALUES (?,?,?,?,?,?)";
			cmdAdd.Parameters.Refresh();

			cmdUpdate = new ADODB.CommandClass();
			cmdUpdate.ActiveConnection = cnThread;
			cmdUpdate.CommandText = "UPDATE SendingResults  SET [Date] =?, Status=?, StatusName=?, SMTPCode=?, SMTPMessage=?  WHERE (Email=?)";
			cmdUpdate.Parameters.Refresh();

			cmdSelect = new ADODB.CommandClass();
			cmdSelect.ActiveConnection = cnThread;
			cmdSelect.CommandText = "SELECT * FROM SendingResults WHERE (Email = ?)";
			cmdSelect.Parameters.Refresh();
			
			cmdContains = new ADODB.CommandClass();
			cmdContains.ActiveConnection = cnThread;
			cmdContains.CommandText = "SELECT * FROM SendingResults WHERE (Email = ?)";
			cmdContains.Parameters.Refresh();
		}
		
		/// <summary>
		/// Releases only the objects StartSend made; the main connection and rsbrowse stay open.
		/// </summary>
		public void StopSend()
		{
			Tools.Close(cnThread);
			Tools.ReleaseComObject(cmdThread);
			Tools.ReleaseComObject(cmdAdd);
			Tools.ReleaseComObject(cmdSelect);
			Tools.ReleaseComObject(cmdContains);
			Tools.ReleaseComObject(cmdUpdate);
		}

		public void InitResendFaield()
		{
			for(int i = 0; i < statescntResendFailed.Length; i++)
			{
				statescntResendFailed[i] = 0;
			}
			// The resend total is taken from the current selection, so SelectedStates must be set
			// before this is called.
			CountFailedSendingTotal = this.CountSelected;
		}

		public int CountFailedSendingProcessed
		{
			get
			{
				int s = 0;
				for(int i = 0; i < statescntResendFailed.Length; i++)
				{
					s += statescntResendFailed[i];
				}
				return s;
			}
		}
		public int CountFailedSendingOK
		{
			get
			{
				return statescntResendFailed[1];
			}
		}
		public int CountFailedSendingFailed
		{
			get
			{
				return CountFailedSendingProcessed - CountFailedSendingOK - CountFailedSendingUnsubscribed;
			}
		}
		public int CountFailedSendingUnsubscribed
		{
			get
			{
				return statescntResendFailed[5];
			}
		}
		public int CountFailedSendingTotal = 0;

		/// <summary>
		/// Counters are zeroed first; Clear then runs Init, which recounts from the fresh empty
		/// file.
		/// </summary>
		public void Reset()
		{
			for(int i = 0; i < statescnt.Length; i++)
			{
				statescnt[i] = 0;
			}
			Clear();
		}

		public void Refresh()
		{
			for(int i = 0; i < SelectedStates.Length; i++)
			{
				SelectedStates[i] = (i != 1);
			}
			Requery();
		}

		/// <summary>
		/// Builds a comma list of the selected indexes: with six slots and only slot 1 cleared it
		/// gives "0, 2, 3, 4, 5".
		/// </summary>
		private string statelist
		{
			get
			{
				string s = "";
				for(int i = 0; i < SelectedStates.Length; i++)
				{
					if(SelectedStates[i])
					if(s.Length == 0)
						s = i.ToString();
					else
						s += ", " + i.ToString();
				}
				return s;
			}
		}

		public void Requery()
		{
			try
			{
				if(rsbrowse.State == (int)ADODB.ObjectStateEnum.adStateOpen)
				{
					rsbrowse.Close();
				}
				string stbl;
				// When no status is selected, WHERE false opens an empty recordset instead of an
				// IN () clause.
				if(statelist.Length == 0)
				{
					stbl = "SELECT [Date], Email, Status, StatusName, SMTPCode, SMTPMessage FROM SendingResults WHERE false";
				}
				else
				{
					//not empty collection
					stbl = "SELECT [Date], Email, Status, StatusName, SMTPCode, SMTPMessage FROM SendingResults WHERE (Status IN (" + statelist + "))";
				}
				// A keyset cursor with optimistic locking lets rsbrowse be walked back and forth
				// with MoveFirst and MoveNext.
				rsbrowse.Open(stbl, cn, ADODB.CursorTypeEnum.adOpenKeyset, ADODB.LockTypeEnum.adLockOptimistic, 1);
			}
			catch(Exception e)
			{
				ExMgr.Alert(e);
			}
		}

		public int Contains(string email)
		{
			lock(this)
			{
				int id = -1;
				ADODB.Recordset rs = null;
				try
				{
					prms = new Object[]{email};
					// cmdContains is created in StartSend, so this needs StartSend to have run;
					// any error leads to a -1 result.
					rs = cmdContains.Execute(out ra, ref prms, -1);
					// BOF on a fresh result means no row matched; otherwise the ID of the first
					// match is returned.
					if(!rs.BOF)
						id = (int)rs.Fields["ID"].Value;
					if(rs.State == (int)ADODB.ObjectStateEnum.adStateOpen)
						rs.Close();
				}
				catch(Exception e)
				{
					ExMgr.Alert(e);
					id = -1;
				}
				finally
				{
					Tools.Close(rs);
				}
				return id;
			}	
		}

		public void Clear()
		{
			lock(this)
			{
				ClearAll();			
				Close();
				string msgfile;
				try
				{
					// The results file sits at Folders.Messages\ID\SendingResults.mdb; the
					// connections are closed just above so the file is not held open when it is
					// deleted and replaced by the template.
					msgfile = string.Format("{0}\\{1}\\SendingResults.mdb"
						, Folders.Messages
						, ID);
					File.Delete(msgfile);
					File.Copy(FileNames.SendingResultsTemplate, msgfile);
				}
				catch(Exception e)
				{
					ExMgr.Alert(e);
				}
				// Reopens everything on the new file, resets the selection and recounts.
				Init();
			}
		}
		
		public void ClearAll()
		{
			lock(this)
			{
				try
				{
					prms = new Object[]{};
					cn.Execute("DELETE FROM SendingResults",out ra, -1);
				}
				catch(Exception e)
				{
					ExMgr.Alert(e);
				}
			}
		}
		
		public void Close()
		{
			Tools.Close(rsbrowse);
			Tools.ReleaseComObject(cmd);
			Tools.Close(cn);
			Tools.GarbageCollect();
		}
		
		//Contains in Selected States
		public int ContainsInSelectedStates(string email)
		{
			lock(this)
			{
				int id = -1;
				ADODB.Recordset rs = null;
				try
				{
					prms = new Object[]{email};
					rs = cmdContains.Execute(out ra, ref prms, -1);
					if(!rs.BOF)
					{
						int code = (int)rs.Fields["Status"].Value;
						// The row's status code picks its selection flag, so an email only counts
						// when its current status is selected.
						if(SelectedStates[code])
							id = (int)rs.Fields["ID"].Value;
					}
				}
				catch(Exception e)
				{
					ExMgr.Alert(e);
					id = -1;
				}
				finally
				{
					Tools.Close(rs);
				}
				return id;
			}	
			
		}
		
		private void Counts()
		{
			lock(this)
			{
				ADODB.Recordset rs = new ADODB.RecordsetClass();
				try
				{
					rs.Open("SELECT Status, Count(*) as Cnt FROM SendingResults " +
					       " GROUP BY Status",
					       cn,
					       ADODB.CursorTypeEnum.adOpenStatic,
					       ADODB.LockTypeEnum.adLockOptimistic,
					       -1);
					// Slots are zeroed first so statuses with no rows left read as 0; each grouped
					// row then writes its count into the slot of its status code.
					for(int i = 0;i < statescnt.Length; i++)
						statescnt[i] = 0;
					while(!rs.EOF)
					{
						int Status = (int)rs.Fields["Status"].Value;
						int n = (int)rs.Fields["Cnt"].Value;
						statescnt[Status] = n;
						rs.MoveNext();
					}
				}
				catch(Exception e)
				{
					ExMgr.Alert(e);
				}
				finally
				{
					Tools.Close(rs);
				}
			}
		}

		public void SaveToTextFile()
		{
			try
			{
				// Writes the Email of each browsed row, one per line; returns without a dialog
				// when there are no rows.
				if(rsbrowse.RecordCount == 0) return;
				SaveFileDialog sfd = new SaveFileDialog();
				sfd.Filter = "Text file (*.txt)|*.txt|All files (*.*)|*.*";
				if(sfd.ShowDialog(m.MainForm) != DialogResult.OK)
					return;
				string filename = sfd.FileName;
				sfd.Dispose();
				StreamWriter writer = new StreamWriter(filename);
				rsbrowse.MoveFirst();
				while(!rsbrowse.EOF)
				{
					writer.WriteLine("{0}", rsbrowse.Fields["Email"].Value);
					rsbrowse.MoveNext();
				}
				writer.Close();
			}
			catch(Exception e)
			{
				ExMgr.Alert(e);
			}
		}
		
		public void MoveToList()
		{
			try
			{
				if(rsbrowse.RecordCount == 0) return;
				// ListName is empty for sources that are not type 0, so only list-based campaigns
				// can move addresses.
				if((ListName != null && ListName.Length == 0))return;
				MoveToListDlg mtld = new MoveToListDlg();
				if(mtld.Open() != DialogResult.OK)
				{
					return;
				}
				if(mtld.ListName == ListName)
				{
					MessageBox.Show("Source list from campaign = destination list.\nChoose other list");
					return;
				}
				ADODB.Recordset rs = new ADODB.RecordsetClass();
				string sql = "SELECT MAX(EmailID) FROM Addresses";
				rs.Open(sql, ContactLists.Lists.cn, ADODB.CursorTypeEnum.adOpenStatic, ADODB.LockTypeEnum.adLockReadOnly, -1);
				// The current highest EmailID in Addresses is the base for the value stored in
				// Consts.LastIdentity.
				int min = (int)rs.Fields[0].Value;
				rs.Close();
				string s = "";
				ADODB.CommandClass cmdMove = new ADODB.CommandClass();
				cmdMove.ActiveConnection = ContactLists.Lists.cn;
				cmdMove.CommandText = "UPDATE Addresses SET ListName = ? WHERE Email = ?";
				rsbrowse.MoveFirst();
				int i = 0;
				while(!rsbrowse.EOF)
				{
					// After the loop s holds min + rows moved: with a maximum of 100 and 3 rows, s
					// ends as "103".
					s = (min + i + 1).ToString();
					object args = new Object[]{mtld.ListName, rsbrowse.Fields["Email"].Value};
					cmdMove.Execute(out ra, ref args, -1);
					rsbrowse.MoveNext();
					i++;
				}
				Tools.ReleaseComObject(cmdMove);
				sql = "UPDATE Consts SET LastIdentity="+s+" WHERE Id=1";
				ContactLists.Lists.cn.Execute(sql, out ra, -1);
				// The in-memory list counts shift by the number of rows moved, so the destination
				// list gains what the source list loses.
				m.Lists[mtld.ListName].Count += i;
				m.Lists[ListName].Count -= i;
			}
			catch(Exception e)
			{
				ExMgr.Alert(e);
			}
		}
	}
}
