/*
 * Gives one cursor-style interface over three kinds of recipient source, chosen by Type: a contact
 * list, a database table or a text file. Callers Open the source, call MoveNext repeatedly to load
 * each record into Fields, pass verification results to Update and finally call Close. For list
 * and database sources, records are read through one ADODB connection and results are written
 * through a second one. For text sources, lines are read from the file and each email address is
 * written to a good or a bad output file. ClearResults erases earlier results, and GetCount
 * reports how many records the source holds.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using System.Text;
using ADODB;

namespace VerifierPro
{
	public class RecipientsSource
	{
		/// <summary>
		/// The values of the current record, keyed by mapping name; MoveNext sets this to null
		/// first, and it stays null when no record is read.
		/// </summary>
		public Common.MemFields Fields = new Common.MemFields();

		public RecipientsSourceType Type;
		public ContactLists.List List;
		public Common.DBSource DBSource;
		/// <summary>
		/// Set by Open for database sources; Update uses the table and email column names to find
		/// the row to write, so Open must run before Update.
		/// </summary>
		private string emailField;

		//For db sources
		private string cmdTableName;
		private string cmdEmailFieldName;

		public Common.TextSource TextSource;

		/// <summary>
		/// A display label chosen by Type; for any other Type it is the empty string.
		/// </summary>
		public string Name
		{
			get
			{
				if (Type == RecipientsSourceType.List)
					return string.Format("Contact list '{0}'", List.Name);
				if (Type == RecipientsSourceType.DBSource)
					return string.Format("Database source '{0}'", DBSource.Name);
				if (Type == RecipientsSourceType.TextSource)
					return string.Format("Contact list '{0}'", this.TextSource.FileName);
				return string.Empty;
			}
		}
		
		/// <summary>
		/// For a list it counts records with an empty criteria string, for a database it uses
		/// DBSource.Count, and for a text file it counts lines, including blank ones. A missing
		/// file shows a dialog and returns 0. Any exception shows a warning and returns the count
		/// reached so far.
		/// </summary>
		public int GetCount()
		{
			int count = 0;
			try
			{
				if(Type == RecipientsSourceType.List)
					count = List.GetRecordsCountByCriteria("");
				else if (Type == RecipientsSourceType.DBSource)
					count = DBSource.Count;
				else if (Type == RecipientsSourceType.TextSource)
				{
					if (File.Exists(TextSource.FileName))
					{
						using (StreamReader sr = new StreamReader(TextSource.FileName))
						{
							while(sr.ReadLine() != null)
								count ++;
							sr.Close();
						}
					}
					else
						Common.Dialogs.FileNotExist(TextSource.FileName);
				}
			}
			catch(Exception)
			{
				Common.Dialogs.Warning("Can't open recipients source.\r\nPlease check if it exists.");
			}
			return count;
		}
		
		public string Email
		{
			get
			{
				// Each of the three types reads the "Email" entry of the current Fields; other
				// types return null.
				if (Type == RecipientsSourceType.DBSource)
					return (string)Fields["Email"].Value;
				else if (Type == RecipientsSourceType.List)
					return (string)Fields["Email"].Value;
				else if (Type == RecipientsSourceType.TextSource)
					return (string)Fields["Email"].Value;
				return null;
			}
		}

		public void ClearResults()
		{
			if (Type == RecipientsSourceType.DBSource)
			{
				try
				{
					// The flag tells whether a comma must come before the next assignment, giving
					// for example "UPDATE t SET a = null, b = null".
					bool first = true;
					string cmdsetcolumnsvector = DBSource.Database.GetCmdTableName(DBSource.table.Name);
					StringBuilder sb = new StringBuilder("UPDATE " + cmdsetcolumnsvector + " SET ");
					// A mapping is skipped when its name is a substring of "Date-Email-ID" (Date,
					// Email and the table's key ID themselves) or when it has no table column.
					for (int j=0; j<DBSource.fieldMappings.Count; j++)
						if ("Date-Email-ID".IndexOf(DBSource.fieldMappings[j].Name) == -1 && DBSource.fieldMappings[j].TableField.Length > 0)
						{
							if (first)
								first = false;
							else
								sb.Append(", ");
							string cmddestcolumnname = DBSource.Database.GetCmdFieldName(DBSource.fieldMappings[j].TableField);
							sb.Append(cmddestcolumnname + " = null");
						}
					string s = sb.ToString();

					// The statement has no WHERE clause, so it clears every row of the table; it
					// runs on its own connection with a 300-second command timeout.
					ADODB.Connection cntmp = new ADODB.Connection();
					cntmp.CommandTimeout = 300;
					cntmp.Open(DBSource.Database.cnstring, string.Empty, string.Empty, -1);
					object ins;
					cntmp.Execute(s, out ins, -1);
					Common.Tools.Close(cntmp);
				}
				catch (Exception exception)
				{
					Common.ExMgr.Error(exception);
				}
			}
			else if (Type == RecipientsSourceType.List)
			{
				try
				{
					// Resets the status columns of every address in this list; the list name goes
					// through Quote, which doubles any apostrophes.
					string cmd = @"UPDATE Addresses 
					SET StatusCode = 0, StatusName = '', StatusDescription = '', 
					SMTPServer = '', SMTPServerReply = '', Log = ''
					WHERE ListName = '" + Quote(List.Name) + "'";
					Common.Data.DBTools.Execute(ContactLists.Lists.cn, cmd);
				}
				catch (Exception exception)
				{
					Common.ExMgr.Error(exception);
				}
			}
			else if (Type == RecipientsSourceType.TextSource)
			{
				try
				{
					// For text sources, earlier results live only in the good and bad output
					// files, so clearing means deleting them.
					File.Delete(TextSource.GoodFileName);
					File.Delete(TextSource.BadFileName);
				}
				catch (Exception exception)
				{
					Common.ExMgr.Error(exception);
				}
			}
		}

		/// <summary>
		/// Opens the recipients source for reading and writing results
		/// </summary>
		/// <returns></returns>
		public bool Open()
		{
			try
			{
				if (Type == RecipientsSourceType.DBSource)
				{
					// The read query orders by the email column, except with the OracleODBC
					// provider, where no ORDER BY is added; cnw is a separate connection used only
					// for writing results.
					emailField = DBSource.fieldMappings["Email"].TableField;
					cmdTableName = DBSource.Database.GetCmdTableName(DBSource.table.Name);
					cmdEmailFieldName = DBSource.Database.GetCmdFieldName(emailField);
					cn = new ADODB.Connection();
					this.rs = new ADODB.Recordset();
					cn.Open(DBSource.Database.cnstring, string.Empty, string.Empty, -1);
					string cmd;
					if (DBSource.Database.DataProvider == Common.DataProviderEnum.OracleODBC)
						cmd = string.Format("SELECT * FROM {0}", cmdTableName);
					else
						cmd = string.Format("SELECT * FROM {0} ORDER BY {1}", cmdTableName, cmdEmailFieldName);
					rs.Open(cmd, cn, CursorTypeEnum.adOpenDynamic, 
						LockTypeEnum.adLockOptimistic, -1);
					cnw = new ADODB.Connection();
					cnw.Open(DBSource.Database.cnstring, string.Empty, string.Empty, -1);
				}
				else if (Type == RecipientsSourceType.List)
				{
					cn = new ADODB.Connection();
					cn.Open(ContactLists.Lists.cnstring, "", "", -1);
					// The recordset is created by the list itself on the read connection cn.
					rs = List.GetRecordsetForSending(cn);
					cnw = new ADODB.Connection();
					cnw.Open(ContactLists.Lists.cnstring, string.Empty, string.Empty, -1);
					
					// ADODB binds "?" placeholders by position, so the order in which parameters
					// are appended must match the order of the placeholders in CommandText, with
					// Email last.
					cmdUpdate.Parameters.Append(cmdUpdate.CreateParameter("VerificationDate", DataTypeEnum.adDate, ParameterDirectionEnum.adParamInput, 0));
					cmdUpdate.Parameters.Append(cmdUpdate.CreateParameter("StatusCode", DataTypeEnum.adInteger, ParameterDirectionEnum.adParamInput, 0));
					cmdUpdate.Parameters.Append(cmdUpdate.CreateParameter("StatusName", DataTypeEnum.adChar, ParameterDirectionEnum.adParamInput, 100));
					cmdUpdate.Parameters.Append(cmdUpdate.CreateParameter("StatusDescription", DataTypeEnum.adChar, ParameterDirectionEnum.adParamInput, 10000));
					cmdUpdate.Parameters.Append(cmdUpdate.CreateParameter("SMTPServer", DataTypeEnum.adChar, ParameterDirectionEnum.adParamInput, 100));
					cmdUpdate.Parameters.Append(cmdUpdate.CreateParameter("SMTPServerReply", DataTypeEnum.adChar, ParameterDirectionEnum.adParamInput, 10000));
					cmdUpdate.Parameters.Append(cmdUpdate.CreateParameter("Log", DataTypeEnum.adChar, ParameterDirectionEnum.adParamInput, 10000));
					cmdUpdate.Parameters.Append(cmdUpdate.CreateParameter("Email", DataTypeEnum.adChar, ParameterDirectionEnum.adParamInput, 100));
					cmdUpdate.CommandText = "UPDATE Addresses SET " + 
						" VerificationDate = ?" +
						", StatusCode = ?" +
						", StatusName = ?" + 
						", StatusDescription = ?" +
						", SMTPServer = ?" + 
						", SMTPServerReply = ?" + 
						", Log = ?" +
						" WHERE ListName = '" + Quote(List.Name) + "' and Email = ?";
					cmdUpdate.ActiveConnection = cnw;
				}
				else if (Type == RecipientsSourceType.TextSource)
				{
					// Creating a StreamWriter on a path replaces any existing file of that name.
					sr = new StreamReader(TextSource.FileName);
					swGood = new StreamWriter(TextSource.GoodFileName);
					swBad = new StreamWriter(TextSource.BadFileName);
				}
			}
			catch(Exception exception)
			{
				// Any failure is reported and Open returns false; objects opened before the
				// failure stay in their fields.
				Common.ExMgr.Alert(exception);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Static, so all instances share this one command object.
		/// </summary>
		static ADODB.CommandClass cmdUpdate = new ADODB.CommandClass();

		/// <summary>
		/// For contact list, dbsource and text source
		/// </summary>
		/// <returns></returns>
		public bool MoveNext()
		{
			try
			{
				Fields = null;

				if (Type == RecipientsSourceType.DBSource)
				{
					if (rs.EOF)
						return false;
					else
					{
						// The record is copied before the cursor moves, so Fields holds the record
						// just read while rs points at the next one.
						Fields = GetFields(rs.Fields, DBSource.fieldMappings);
						rs.MoveNext();
						return true;
					}
				}
				else if (Type == RecipientsSourceType.List)
				{
					if (rs.EOF)
						return false;
					else
					{
						Fields = GetFields(rs.Fields, ContactLists.List.FieldMappings);
						rs.MoveNext();
						return true;
					}
				}
				else if (Type == RecipientsSourceType.TextSource)
				{
					string s = sr.ReadLine();
					if (s == null)
						return false;

					else
					{
						// The first address found in the line becomes the Email value; a line with
						// none gets the value "Bad".
						ArrayList emails = Common.EmailTools.FindEmails(s);
						Fields = new Common.MemFields();
						if (emails.Count >0)
							Fields.Add(new Common.MemField("Email", (string)emails[0]));
						else
							Fields.Add(new Common.MemField("Email", "Bad"));
						return true;
					}
				}
			}
			catch(Exception exception)
			{
				Common.ExMgr.Alert(exception);
			}
			// Reached after an exception or when Type is none of the three kinds.
			return false;
		}
		
		/// <summary>
		/// For list, dbsource and text source
		/// </summary>
		public void Close()
		{
			try
			{				
				if (Type == RecipientsSourceType.DBSource)
				{
					Common.Tools.Close(this.rs);
					Common.Tools.Close(cn);
					cnw.Close();
				}
				else if (Type == RecipientsSourceType.List)
				{
					Common.Tools.Close(this.rs);
					Common.Tools.Close(cn);
					Common.Tools.Close(cnw);
				}
				else if (Type == RecipientsSourceType.TextSource)
				{
					// The writers are closed only when they were created.
					sr.Close();
					if (swGood != null)
						swGood.Close();
					if (swBad != null)
						swBad.Close();
				}
			}
			catch(Exception exception)
			{
				Common.ExMgr.Alert(exception);
			}
		}
		
		/// <summary>
		/// For list, dbsource and text source
		/// </summary>
		public void Update(Common.MemFields fields)
		{
			try
			{
				// The target record is found by this Email value, not by the read cursor's
				// position.
				string email = (string)fields["Email"].Value;
				if (Type == RecipientsSourceType.DBSource)
				{
					string cmd = string.Format("SELECT * FROM {0} WHERE {1} = '{2}' ", 
						cmdTableName, cmdEmailFieldName, Quote(email));
					rsw = new ADODB.Recordset();
					rsw.CursorLocation = DBSource.Database.GetCursorLocation();
					rsw.Open(cmd, cnw, CursorTypeEnum.adOpenDynamic, LockTypeEnum.adLockOptimistic, -1);
					try
					{
						if (!rsw.EOF)
						{
							// Each mapping that has a table column copies the input field of the
							// same name into that column; mappings with no matching input field
							// are skipped, and one column's error is reported and logged without
							// stopping the others. When no row matches, nothing is written.
							for (int i=0; i<DBSource.fieldMappings.Count; i++)
							{
								string sourceField = DBSource.fieldMappings[i].Name;
								string destinationTableField = DBSource.fieldMappings[i].TableField;
								if (destinationTableField.Length != 0)
								{
									Common.MemField field = fields[sourceField];
									if (field == null)
										continue;
									try
									{
										if (rsw.Fields[destinationTableField] == null)
											continue;
										rsw.Fields[destinationTableField].Value = field.Value;
									}
									catch (Exception exception)
									{
										Common.ExMgr.Alert(exception);
										LogError(exception);
									}
								}
							}
							rsw.Update(Missing.Value, Missing.Value);
						}
					}
					catch(Exception exception)
					{
						Common.ExMgr.Alert(exception);
						LogError(exception);
					}
					finally
					{
						// The write recordset is closed only when it is actually open.
						if (rsw != null)
							if (rsw.State == (int)ADODB.ObjectStateEnum.adStateOpen)
								rsw.Close();
					}
				}
				else if (Type == RecipientsSourceType.List)
				{
					rsw = new ADODB.Recordset();
					string cmd = String.Format("select * from Addresses where Email = '{0}' and ListName = '{1}'", 
						Quote(email), Quote(List.Name));
					rsw.Open(cmd, cnw, CursorTypeEnum.adOpenDynamic, LockTypeEnum.adLockOptimistic, -1);
					try
					{
						if (!rsw.EOF)
						{
							for (int i=0; i<ContactLists.List.FieldMappings.Count; i++)
							{
								string sourceField = ContactLists.List.FieldMappings[i].Name;
								string destinationTableField = ContactLists.List.FieldMappings[i].TableField;
								Common.MemField field = fields[sourceField];
								if (field == null)
									continue;
								// The Email column is not written, because it is the key used to
								// find the row.
								if (field.Name == "Email")
									continue;
								try
								{
									if (rsw.Fields[destinationTableField] == null)
										continue;
									rsw.Fields[destinationTableField].Value = field.Value;
								}
								catch (Exception exception)
								{
									Common.ExMgr.Alert(exception);
								}
							}
							rsw.Update(Missing.Value, Missing.Value);
						}
					}
					catch(Exception exception)
					{
						Common.ExMgr.Alert(exception);
					}
					finally
					{
						if (rsw != null)
							if (rsw.State == (int)ADODB.ObjectStateEnum.adStateOpen)
								rsw.Close();
					}
				}
				else if (Type == RecipientsSourceType.TextSource)
				{
					// For text sources the result decides the output file: code 1 goes to the good
					// file and any other code to the bad file.
					int code = (int)fields["Code"].Value;
					if (code == 1)
						swGood.WriteLine(email);
					else
						swBad.WriteLine(email);
				}
			}
			catch(Exception exception)
			{
				Common.ExMgr.Alert(exception);
			}
		}

		private static string Quote(string value)
		{
			// A null value is returned as null.
			if (value == null)
				return null;
			return value.Replace("'", "''");
		}

		/// <summary>
		/// Builds a field set keyed by mapping name from the current ADO row, converting each value
		/// with AdoFunctions. Mappings without a table column or without a matching ADO field are
		/// skipped, and an error on one mapping is reported before moving to the next.
		/// </summary>
		private Common.MemFields GetFields(ADODB.Fields fields, Common.FieldMappings maps)
		{
			Common.MemFields memfields = new Common.MemFields();
			for (int i=0; i<maps.Count; i++)
			{
				try
				{
					if (maps[i].TableField.Length == 0)
						continue;
					ADODB.Field field = null; 
					field = fields[maps[i].TableField];
					if (field == null)
						continue;
					memfields.Add(maps[i].Name, ADODBComponents.AdoFunctions.ConvertADOValueToSystem(field));
				}
				catch (Exception exception)
				{
					Common.ExMgr.Alert(exception);
				}
			}
			return memfields;
		}
		private void LogError(Exception ex)
		{
			// Adds the error to the shared log and shows it in the main form's status bar.
			m.Log.ThreadSafeAdd("Database Sources", "Error to write data", ex.ToString());
			m.MainForm.barStaticItemStatus.Caption = "Error: " + ex.ToString();
		}

		/// <summary>
		/// Cursor state set by Open, used by MoveNext and Update, and released by Close: rs and cn
		/// read records, cnw and rsw write results, and sr, swGood and swBad serve text sources.
		/// </summary>
		ADODB.Recordset rs;
		ADODB.Connection cn;
		ADODB.Connection cnw;
		ADODB.Recordset rsw;
		StreamReader sr;
		StreamWriter swGood;
		StreamWriter swBad;
	}
}
