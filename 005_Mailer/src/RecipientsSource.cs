/*
 * Describes one recipient source by Type and Name plus field names, and walks through its
 * recipients. Callers count them with GetCount, then call Open, then MoveNext repeatedly; each
 * successful MoveNext fills Fields from one recipient, which GetEmail, GetSnapshotFile and
 * GetSnapshotUrl then read. MoveFirst rewinds the cursor and Close releases it. When isTestSending
 * is set, counting, opening, rewinding and moving use the test email collection from settings
 * instead of the configured source, and Close does nothing.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;
using System.Text.RegularExpressions;
using ADODB;
using Microsoft.Win32;
using Common;
using ContactLists;
using WABHelper;
using Import;

namespace Mailer
{
	/// <summary>
	/// This class represents a target destination used for sending.
	/// </summary>
	[Serializable]
	public class RecipientsSource : ISerializable
	{
		/// <summary>
		/// Holds the list, query or table name, the file path for TextFile, or the raw address text
		/// for Collection.
		/// </summary>
		public string		Name = string.Empty;
		/// <summary>
		/// For Query and DBSource sources, GetEmail reads the address from the field with this
		/// name.
		/// </summary>
		public string		EmailField = string.Empty;
		/// <summary>
		/// This and SnapshotFileField name the fields that GetSnapshotUrl and GetSnapshotFile read,
		/// and only for Query sources.
		/// </summary>
		public string		SnapshotUrlField = string.Empty;
		public string		SnapshotFileField = string.Empty;
		public RecipientsSourceType Type;
		/// <summary>
		/// Names of the contact lists used when Type is Lists; Clone hands the same ArrayList
		/// instance to the copy.
		/// </summary>
		public ArrayList	listForSending = new ArrayList();
		/// <summary>
		/// Fields of the recipient read by the last MoveNext; MoveNext replaces it on every call.
		/// </summary>
		[NonSerialized]
		public MemFields	Fields = new MemFields();
		[NonSerialized]
		private Connection	cn;
		[NonSerialized]
		private Recordset	rs;
		[NonSerialized]
		private StreamReader sr;
		/// <summary>
		/// For Outlook sources countOutlook indexes the address list and indexOutlook the entry
		/// inside it.
		/// </summary>
		[NonSerialized]
		private int			indexOutlook, countOutlook;
		[NonSerialized]
		private WABAccess	wab;
		[NonSerialized]
		private int			indexWAB;
		/// <summary>
		/// Regex cursor over the addresses in Name or in the test collection; each MoveNext takes
		/// its value and advances it.
		/// </summary>
		[NonSerialized]
		private Match		match;
		/// <summary>
		/// When true, this takes precedence over Type in GetCount, Open, MoveFirst, MoveNext and
		/// Close.
		/// </summary>
		[NonSerialized]
		public bool			isTestSending = false;

		/// <summary>
		/// Returns string representation of this target.
		/// </summary>
		public string To
		{
			get
			{
				string res = string.Empty;
				// A List with an empty Name matches no branch and yields an empty string.
				if ( Type == RecipientsSourceType.List && Name.Length > 0 )
					res = string.Format( "Contact List \"{0}\"", Name );
				else if ( Type == RecipientsSourceType.DBSource )
					res = string.Format( "Data Source \"{0}\" Field \"{1}\"", Name, EmailField );
				else if ( Type == RecipientsSourceType.Query )
					res = string.Format( "Query \"{0}\" Field \"{1}\"", Name, EmailField );
				else if ( Type == RecipientsSourceType.Collection )
					res = AnalizeCollection( Name );
				else if ( Type == RecipientsSourceType.TextFile )
					res = string.Format("Text File \"{0}\"", Name);
				else if ( Type == RecipientsSourceType.WAB )
					res = Name;
				else if ( Type == RecipientsSourceType.Outlook )
					res = Name;
				else if ( Type == RecipientsSourceType.Lists )
				{
					// Example: A and B build Contact List "A";Contact List "B"; and the final
					// semicolon is then removed. With no names res stays empty and Remove gets
					// index -1, which throws ArgumentOutOfRangeException.
					foreach ( string item in listForSending )
						res += string.Format("Contact List \"{0}\";",item);

					res = res.Remove(res.Length-1, 1);
				}
				return res;
			}
		}

		/// <summary>
		/// Analizes collection of emails and returns string where collection is truncated.
		/// </summary>
		/// <param name="collection">Collection of emails.</param>
		/// <returns>String representation.</returns>
		private string AnalizeCollection(string collection)
		{
			string lim;
			// Only the first 160 characters are scanned, so addresses past that point are left out
			// of the summary; the found addresses are joined with "; ".
			if (collection.Length > 160)
				lim = collection.Substring(0, 160);
			else
				lim = collection;

			StringBuilder sb = new StringBuilder();
			ArrayList ar = EmailTools.FindEmails(lim);
			for (int i = 0; i < ar.Count; i++)
			{
				if (i > 0)
					sb.Append("; ");
				sb.Append((string)ar[i]);
			}
			return sb.ToString();
		}

		public RecipientsSource()
		{}

		public RecipientsSource(DataRow row)
		{
			// Expects columns Name, Field and RecipientListType; the casts throw
			// InvalidCastException if a value is DBNull or RecipientListType does not hold a boxed
			// int.
			Name = (string)row["Name"];
			EmailField = (string) row["Field"];
			Type = (RecipientsSourceType) (int) row["RecipientListType"];
		}

		/// <summary>
		/// Creates clone of this object.
		/// </summary>
		public RecipientsSource Clone()
		{
			// Name and EmailField are copied and listForSending is shared by reference; the
			// snapshot field names and isTestSending stay at their defaults, and no open cursor is
			// carried over.
			RecipientsSource rs = new RecipientsSource();
			rs.Name = string.Copy(Name);
			rs.EmailField = string.Copy(EmailField);
			rs.Type = Type;
			rs.listForSending = listForSending;
			return rs;
		}

		/// <summary>
		/// Gets count of recipients.
		/// </summary>
		public int GetCount()
		{
			// -1 means the count could not be found; it is kept when a named source is missing or
			// an exception reaches the outer catch.
			int res = -1;
			try
			{
				if (isTestSending)
				{
					res = 0;
					// Counts the regex matches one by one; MoveNext walks the same pattern over
					// the same text, yielding one recipient per match.
					match = EmailTools.regexFindEmail.Match(m.Settings.testEmailCollection);
					while (match.Success)
					{
						res++;
						match = match.NextMatch();
					}
				}
				else if (Type == RecipientsSourceType.Query)
				{
					if (m.Queries[Name] == null)
						Dialogs.Warning("Query '"+Name+"' was deleted or error ocurred accessing it.");
					else
						res = m.Queries[Name].Count;
				}
				else if (Type == RecipientsSourceType.List)
				{
					if (m.Lists[Name] == null)
						Dialogs.Warning("List '"+Name+"' was deleted or error ocurred accessing it.");
					else
						res =  m.Lists[Name].GetRecordsCountByCriteria("");
				}
				else if (Type == RecipientsSourceType.DBSource)
				{
					if (m.DBSources[Name] == null)
						Dialogs.Warning("Table '"+Name+"' was deleted or error ocurred accessing it.");
					else
						res =  m.DBSources[Name].Count;
				}
				else if (Type == RecipientsSourceType.Collection)
				{
					res = 0;
					match = EmailTools.regexFindEmail.Match(Name);
					while (match.Success)
					{
						res++;
						match = match.NextMatch();
					}
				}
				else if (Type == RecipientsSourceType.TextFile)
				{
					// Each line, blank ones included, counts as one recipient, as MoveNext yields
					// one recipient per line.
					if (File.Exists(Name))
					{
						using (StreamReader strRd = new StreamReader(Name))
						{
							res = 0;
							while (strRd.ReadLine() != null)
								res++;
							strRd.Close();
						}
					}
					else
						Dialogs.FileNotExist(Name);
				}
				else if (Type == RecipientsSourceType.WAB)
				{
					string wabName = "";
					try
					{
						// An empty machine name opens the local registry; the WAB file path is the
						// default value of this key under HKEY_CURRENT_USER.
						RegistryKey key = RegistryKey.OpenRemoteBaseKey(RegistryHive.CurrentUser, "");
						RegistryKey subkey = key.OpenSubKey(@"Software\Microsoft\WAB\WAB4\Wab File Name");
						wabName = (string) subkey.GetValue("");
						key.Close();
						subkey.Close();
						// The opened WABAccess is kept in wab and Open does not create one, so for
						// WAB sources GetCount must run before Open and MoveNext.
						wab = new WABAccess();
						wab.Open(wabName);
						res = (int)wab.Count;
					}
					catch (Exception ex)
					{
						// Returns directly so the generic warning in the outer catch is not shown
						// as well.
						ExMgr.Alert(ex);
						return -1;
					}
				}
				else if (Type == RecipientsSourceType.Outlook)
				{
					// Outlook address lists are loaded once and cached in
					// StaticLists.OutlookContacts; Open and MoveNext only read this cache, so
					// GetCount must run first for Outlook sources.
					if (StaticLists.OutlookContacts == null)
					{
						ImportAddresses imp = new ImportAddresses();
						try
						{
							StaticLists.OutlookContacts = imp.GetAddressLists();
						}
						catch (System.Runtime.InteropServices.COMException ex)
						{
							// Errors whose message contains "restart Outlook." get a generic
							// message; any other COM error shows Outlook's own text.
							if (ex.Message.IndexOf("restart Outlook.") != -1)
							{
								MessageBox.Show("The Microsoft Outlook interface has returned an unknown error. If the problem persists, restart the program.", "MS Outlook Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
							else
							{
								MessageBox.Show("Microsoft Outlook returned an error: " + ex.Message, "MS Outlook Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
							
							return -1;
						}

						if (StaticLists.OutlookContacts == null)
						{
							MessageBox.Show("Can't get address lists. See logs.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							return -1;
						}
					}

					res = 0;
					// The total is the sum of the entry counts of all cached address lists.
					for (int i = 0; i < StaticLists.OutlookContacts.Count; i++)
						res += StaticLists.OutlookContacts[i].Count;
				}
				else if (Type == RecipientsSourceType.Lists)
				{
					// Missing lists only produce a warning; the count is still taken over all
					// names in listForSending.
					foreach ( string item in listForSending )
					{
						if (m.Lists[item] == null)
							Dialogs.Warning("List '"+item+"' was deleted or error ocurred accessing it.");
					}
					res = ContactLists.Lists.GetRecordsCountForMultipleLists(listForSending);
				}
			}
			catch (Exception)
			{
				Dialogs.Warning("Can't open recipients source.\r\nPlease check if it exists.");
			}
			return res;
		}

		/// <summary>
		/// Returns email address of next recipient.
		/// </summary>
		public string GetEmail()
		{
			try
			{
				// Query and DBSource read the configured field; every other type reads the Email
				// field that MoveNext adds.
				if (Type == RecipientsSourceType.Query ||
					Type == RecipientsSourceType.DBSource)
				{
					if (Fields[EmailField] != null)
						return Convert.ToString(Fields[EmailField].Value);
				}
				else
				{
					if (Fields["Email"] != null)
						return Convert.ToString(Fields["Email"].Value);
				}
			}
			catch (Exception ex)
			{
				ExMgr.Alert(ex);
			}
			// An empty string comes back when the field lookup gives null or reading it throws.
			return string.Empty;
		}

		/// <summary>
		/// Returns path of snapshot file for next recipient.
		/// </summary>
		public string GetSnapshotFile()
		{
			if (Type == RecipientsSourceType.Query)
			{
				// Example: with Name Q1 and a field value a.jpg the result is the startup folder
				// followed by \Q1\a.jpg.
				if (Fields[SnapshotFileField] != null)
					return Application.StartupPath + "\\" + Name + "\\" + (string) Fields[SnapshotFileField].Value;
			}
			else if (Type == RecipientsSourceType.List)
			{
				if (Fields["File"] != null)
					return Convert.ToString(Fields["File"].Value);
			}
			else if (Type == RecipientsSourceType.DBSource)
			{
				return string.Empty;
			}
			return string.Empty;
		}

		/// <summary>
		/// Returns url of snapshot for next recipient.
		/// </summary>
		public string GetSnapshotUrl()
		{
			// Only Query and List sources carry a snapshot URL; every other type gives an empty
			// string.
			if (Type == RecipientsSourceType.Query)
			{
				if (Fields[SnapshotUrlField] != null)
					return (string) Fields[SnapshotUrlField].Value;
			}
			else if (Type == RecipientsSourceType.List)
			{
				if (Fields["URL"] != null)
					return Convert.ToString(Fields["URL"].Value);
			}
			else if (Type == RecipientsSourceType.DBSource)
			{
				return string.Empty;
			}
			return string.Empty;
		}

		/// <summary>
		/// Opens DB connection and recordset.
		/// </summary>
		/// <returns>If successfull returns true.</returns>
		public bool Open()
		{ 
			try
			{
				// Test sending only starts the regex cursor; no connection is opened.
				if (isTestSending)
				{
					match = EmailTools.regexFindEmail.Match(m.Settings.testEmailCollection);
					return true;
				}
				else if (Type == RecipientsSourceType.Query)
				{
					// The query supplies its own recordset; the result is true only when it is
					// open and has at least one row, since an empty ADO recordset is at both BOF
					// and EOF.
					rs = m.Queries[Name].GetThreadRecordset();
					return ( (rs.State == (int)ADODB.ObjectStateEnum.adStateOpen) && (!rs.EOF) && (!rs.BOF) ) ;
				}
				else if (Type == RecipientsSourceType.List)
				{
					ContactLists.List list = m.Lists[Name];
					if (list == null)
						return false;
					cn = new Connection();
					cn.Open(ContactLists.Lists.cnstring, "", "", -1);
					rs = list.GetRecordsetForSending(cn, m.Settings.SortEmails);
					return ( (rs.State == (int)ADODB.ObjectStateEnum.adStateOpen) && (!rs.EOF) && (!rs.BOF) ) ;
				}
				else if (Type == RecipientsSourceType.Lists)
				{
					// If any named list is missing, Open fails before a connection is made.
					foreach ( string item in listForSending )
					{
						if (m.Lists[item] == null)
							return false;
					}

					cn = new Connection();
					cn.Open(ContactLists.Lists.cnstring, "", "", -1);
					rs = ContactLists.Lists.GetRecordsetForSendingMultiple(cn, m.Settings.SortEmails, listForSending);
					return ( (rs.State == (int)ADODB.ObjectStateEnum.adStateOpen) && (!rs.EOF) && (!rs.BOF) ) ;
				}
				else if (Type == RecipientsSourceType.DBSource)
				{
					DBSource src = m.DBSources[Name];
					// The sort field is the table field mapped to Email in the source, not
					// EmailField.
					string emailFieldName = src.fieldMappings["Email"].TableField;
					string tableName = src.Database.GetCmdTableName(src.table.Name);
					string fieldName = src.Database.GetCmdFieldName(emailFieldName);

					cn = new Connection();
					rs = new Recordset();
					cn.Open(src.Database.cnstring, String.Empty, String.Empty, -1);

					string cmdText;
					// For FoxPro and DBase providers no ORDER BY is added, so SortEmails has no
					// effect there.
					if (src.Database.DataProvider == DataProviderEnum.FoxPro ||
						src.Database.DataProvider == DataProviderEnum.DBase)
					{
						cmdText = String.Format("SELECT * FROM {0}", tableName);
					}
					else
					{
						cmdText = String.Format("SELECT * FROM {0}", tableName);
						if (m.Settings.SortEmails)
							cmdText += String.Format(" ORDER BY {0}", fieldName);
					}
					rs.Open(cmdText, cn, CursorTypeEnum.adOpenDynamic, LockTypeEnum.adLockOptimistic, -1);
					return ( (rs.State == (int)ADODB.ObjectStateEnum.adStateOpen) && (!rs.EOF) && (!rs.BOF) );
				}
				else if (Type == RecipientsSourceType.TextFile)
				{
					// Only opens the file, and a missing file throws into the catch below; lines
					// are read one per MoveNext.
					sr = new StreamReader(Name);
					return true;
				}
				else if (Type == RecipientsSourceType.WAB)
				{
					// WAB and Outlook only reset their positions; the data they walk was loaded by
					// GetCount.
					indexWAB = 0;
					return true;
				}
				else if (Type == RecipientsSourceType.Outlook)
				{
					indexOutlook = 0;
					countOutlook = 0;
					return true;
				}
				else if (Type == RecipientsSourceType.Collection)
				{
					match = EmailTools.regexFindEmail.Match(Name);
					return true;
				}
			}
			catch (Exception ex)
			{
				// To names the source that failed in the warning text.
				Dialogs.Warning("Can't open recipients source: "+To);
				ExMgr.Alert(ex);
				return false;
			}
			// Reached only for a Type that none of the branches handles.
			return false;
		}

		/// <summary>
		/// Moves to first record.
		/// </summary>
		public void MoveFirst()
		{
			try
			{
				if (isTestSending)
				{
					match = EmailTools.regexFindEmail.Match(m.Settings.testEmailCollection);
				}
				else if (Type == RecipientsSourceType.Query ||
					Type == RecipientsSourceType.List ||
					Type == RecipientsSourceType.DBSource ||
					Type == RecipientsSourceType.Lists)
				{
					rs.MoveFirst();
				}
				else if (Type == RecipientsSourceType.TextFile)
				{
					// A new reader starts the file again from its first line.
					sr = new StreamReader(Name);
				}
				else if (Type == RecipientsSourceType.WAB)
				{
					indexWAB = 0;
				}
				else if (Type == RecipientsSourceType.Outlook)
				{
					indexOutlook = 0;
					countOutlook = 0;
				}
				else if (Type == RecipientsSourceType.Collection)
				{
					match = EmailTools.regexFindEmail.Match(Name);
				}
			}
			catch (Exception ex)
			{
				Dialogs.Warning("Can't move to first: "+To);
				ExMgr.Alert(ex);
			}
		}

		/// <summary>
		/// Closes DB connection and recordset.
		/// </summary>
		public void Close()
		{
			try
			{
				// Test sending holds no open resources, so nothing is closed.
				if (isTestSending)
					return;

				if (Type == RecipientsSourceType.Query ||
					Type == RecipientsSourceType.List ||
					Type == RecipientsSourceType.DBSource)
				{
					// Only recordsets that are still open are closed.
					if (rs != null && rs.State == (int)ADODB.ObjectStateEnum.adStateOpen)
						Tools.Close(rs);
				}
				else if (Type == RecipientsSourceType.TextFile)
				{
					sr.Close();
				}
				else if (Type == RecipientsSourceType.WAB)
				{
					wab.Close();
				}
			}
			catch (Exception ex)
			{
				ExMgr.Alert(ex);
			}
		}

		/// <summary>
		/// Moves recordset to next record.
		/// </summary>
		/// <returns>If successful returns true.</returns>
		public bool MoveNext()
		{
			try
			{
				// Cleared first so that a call that fails or reaches the end leaves no fields of
				// the previous recipient behind.
				Fields = new MemFields();
				if (isTestSending)
				{
					if (match.Success)
					{
						Fields = new MemFields();
						// Groups[0] is the whole match, so the value is the full text the pattern
						// matched.
						Fields.Add(new MemField("Email", match.Groups[0].Captures[0].Value));
						match = match.NextMatch();
						return true;
					}
					else
						return false;
				}
				else if (Type == RecipientsSourceType.Query ||
						Type == RecipientsSourceType.List ||
						Type == RecipientsSourceType.DBSource ||
						 Type == RecipientsSourceType.Lists)
				{
					// Fields are copied from the current row before the cursor advances, so
					// GetEmail and the snapshot getters read the row just passed.
					if (rs.EOF)
						return false;

					Fields = new MemFields(rs.Fields);
					if (Type == RecipientsSourceType.DBSource)
					{
						// DBSource rows get an extra Email field copied from EmailField, so code
						// reading Email works for them too.
						if (EmailField != "Email")
							Fields.Add(new MemField("Email", Convert.ToString(rs.Fields[EmailField].Value)));
					}
					rs.MoveNext();
					return true;
				}
				else if (Type == RecipientsSourceType.TextFile)
				{
					string email = sr.ReadLine();
					if (email == null)
						return false;
					
					// The first address EmailTools.FindEmails finds in the line is used; a line
					// with none is used as it stands.
					ArrayList ar = EmailTools.FindEmails(email);
					string ee = string.Empty;
					if (ar.Count > 0)
						ee = (string)ar[0];
					else
						ee = email;

					Fields = new MemFields();
					Fields.Add(new MemField("Email", ee));
				}
				else if (Type == RecipientsSourceType.Outlook)
				{
					// Skips lists that are used up or empty. Example: with lists of 2, 0 and 1
					// entries, successive calls yield list 0 entry 0, list 0 entry 1 and list 2
					// entry 0, and the fourth call moves countOutlook to 3 and returns false.
					while (countOutlook < StaticLists.OutlookContacts.Count)
					{
						if (indexOutlook >= StaticLists.OutlookContacts[countOutlook].Count)
						{
							indexOutlook = 0;
							countOutlook++;
							continue;
						}
						else
							break;
					}
					if (countOutlook >= StaticLists.OutlookContacts.Count)
						return false;

					String email = StaticLists.OutlookContacts[countOutlook][indexOutlook].Address;
					Fields = new MemFields();
					Fields.Add(new MemField("Email", email));
					indexOutlook++;
				}
				else if (Type == RecipientsSourceType.WAB)
				{
					// indexWAB counts the entries taken; once it reaches wab.Count there are no
					// more.
					if (indexWAB >= wab.Count)
					{
						return false;
					}

					string email = wab.GetProperty("Email");

					Fields = new MemFields();
					Fields.Add(new MemField("Email", email));

					// The WAB cursor and indexWAB advance together.
					wab.MoveNext();
					indexWAB++;
				}
				else if (Type == RecipientsSourceType.Collection)
				{
					if (match.Success)
					{
						Fields = new MemFields();
						Fields.Add(new MemField("Email", match.Groups[0].Captures[0].Value));
						match = match.NextMatch();
						return true;
					}
					else
						return false;
				}
			}
			catch (Exception ex)
			{
				ExMgr.Alert(ex);
				return false;
			}
			// TextFile, Outlook and WAB land here after filling Fields; a Type no branch handles
			// also returns true, with empty Fields.
			return true;
		}

		/// <summary>
		/// Used when deserializing; SerialHelper fills the fields from info. Field initializers
		/// still run first, so Fields and listForSending start as new objects.
		/// </summary>
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter=true)]
		private RecipientsSource(SerializationInfo info, StreamingContext context )
		{
			SerialHelper.SetObjectData(this, info, context);
		}

		/// <summary>
		/// SerialHelper writes this object's data into info.
		/// </summary>
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter=true)]
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerialHelper.GetObjectData(this, info, context);
		}
	}
}
