using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ADODB;
using Common;
using Common.Data;
using ContactLists.Properties;
using DataConversion;
using SylaRa;

namespace ContactLists
{
	/// <summary>
	/// The jobs of the contact lists screen on StaticLists.Lists. Each job without arguments asks
	/// its parameters through a box (ToBox, MoveToBox) and then runs the job of the same name
	/// that takes them. A job that makes or fills a list selects it.
	/// </summary>
	public class ListManager
	{
		public List SelectedList;

		public string SelectedListName
		{
			get { return SelectedList == null ? "" : SelectedList.Name; }
		}

		private Lists lists
		{
			get { return StaticLists.Lists; }
		}

		/// <summary>
		/// The names of the fields an address has, to put in a message.
		/// </summary>
		public ArrayList GetUserFields()
		{
			return new ArrayList(List.Columns);
		}

		#region Lists
		public List NewList()
		{
			ToBox toBox = new ToBox();
			toBox.Open(lists, messages.Description, null, false);
			return Ask(toBox, messages.New_list) ? NewList(toBox.NameNewList, toBox.Parameter) : null;
		}

		/// <summary>
		/// Warns and gives null for an empty name or one already used.
		/// </summary>
		public List NewList(string name, string comments)
		{
			if (!CheckName(name, null))
				return null;
			List list = new List(name.Trim(), comments);
			lists.Add(list);
			return list;
		}

		public bool EditList(List list)
		{
			ToBox toBox = new ToBox();
			toBox.Open(lists, messages.Description, null, false);
			toBox.textBoxNewList.Text = list.Name;
			toBox.comboBoxParameter.Text = list.Comments;
			return Ask(toBox, messages.Edit_list) && EditList(list, toBox.NameNewList, toBox.Parameter);
		}

		public bool EditList(List list, string name, string comments)
		{
			if (!CheckName(name, list))
				return false;
			name = name.Trim();
			Lists.Execute("UPDATE Lists SET ListName = ?, Comments = ? WHERE ListName = ?", name, comments, list.Name);
			Lists.Execute("UPDATE Addresses SET ListName = ? WHERE ListName = ?", name, list.Name);
			list.Name = name;
			list.Comments = comments;
			SelectedList = list;
			return true;
		}

		private bool CheckName(string name, List list)
		{
			if (name == null || name.Trim().Length == 0)
			{
				Dialogs.ThreadSafeWarning(StaticLists.MainForm, messages.Enter_list_name);
				return false;
			}
			if (lists[name.Trim()] != null && lists[name.Trim()] != list)
			{
				Dialogs.ThreadSafeWarning(StaticLists.MainForm, string.Format(messages.List_0_already_exists, name.Trim()));
				return false;
			}
			return true;
		}

		/// <summary>
		/// Moves the list's addresses to Recycle and removes the list.
		/// </summary>
		public bool RemoveList(string name)
		{
			List list = lists[name];
			if (list == null || list == lists.Recycle)
				return false;
			Move(list, lists.Recycle, false);
			lists.Remove(list);
			SelectedList = null;
			return true;
		}

		/// <summary>
		/// Moves the selected list's addresses to Recycle; clearing Recycle removes them.
		/// </summary>
		public void Clear()
		{
			if (SelectedList == lists.Recycle)
			{
				if (Dialogs.Confirm(messages.Remove_all_addresses) != DialogResult.OK)
					return;
				Lists.Execute("DELETE FROM Addresses WHERE ListName = ?", SelectedList.Name);
				Recount(SelectedList);
			}
			else
				Move(SelectedList, lists.Recycle, false);
		}

		public List MoveList()
		{
			MoveToBox moveToBox = new MoveToBox();
			moveToBox.Open(lists);
			if (!Ask(moveToBox, messages.Move_list))
				return null;
			List to = GetList(moveToBox.Destination, moveToBox.NameNewList, moveToBox.NameExistList);
			if (to == null || to == SelectedList)
				return null;
			Move(SelectedList, to, !moveToBox.radioButtonMove.Checked);
			return SelectedList = to;
		}

		/// <summary>
		/// Moves (or copies) all the addresses of a list to another.
		/// </summary>
		public void Move(List from, List to, bool copy)
		{
			if (copy)
				Copy(from, to, "", new object[0]);
			else
				Lists.Execute("UPDATE Addresses SET ListName = ? WHERE ListName = ?", to.Name, from.Name);
			Recount(from, to);
		}

		/// <summary>
		/// A program's own subscription wizard, which the screen's Subscription opens when set.
		/// </summary>
		public static Action Subscription;

		public void ManageSubscription()
		{
			if (Subscription != null)
			{
				Subscription();
				return;
			}
			ToBox toBox = new ToBox();
			toBox.Open(lists, messages.Addresses, null, false);
			toBox.radioButtonNew.Visible = toBox.textBoxNewList.Visible = false;
			if (Ask(toBox, messages.Manage_subscription))
				ManageSubscription(SelectedList, toBox.Parameter, Dialogs.Question(messages.Subscribe_them) == DialogResult.Yes);
		}

		/// <summary>
		/// Sets the subscription of the list's addresses found in the text; returns how many changed.
		/// </summary>
		public int ManageSubscription(List list, string addresses, bool subscribed)
		{
			int n = 0;
			foreach (string email in EmailTools.FindEmails(addresses))
				n += Lists.Execute("UPDATE Addresses SET SubscriptionStatus = ? WHERE ListName = ? AND Email = ?", subscribed, list.Name, email);
			return n;
		}
		#endregion

		#region Tools
		public List ExtractDublicates()
		{
			List to = AskTo(messages.Extract_duplicates, null, null);
			return to == null ? null : ExtractDublicates(SelectedList, to);
		}

		/// <summary>
		/// Moves every repeat of an address (all but its first row) to the list to.
		/// </summary>
		public List ExtractDublicates(List from, List to)
		{
			return Extract(from, to, "EmailID NOT IN (SELECT MIN(EmailID) FROM Addresses WHERE ListName = ? GROUP BY Email)", from.Name);
		}

		public List ExtractFromDomain()
		{
			List to = AskTo(messages.Extract_domain, messages.Domain, null);
			return to == null ? null : ExtractFromDomain(SelectedList, Parameter, to);
		}

		public List ExtractFromDomain(List from, string domain, List to)
		{
			return Extract(from, to, "Email LIKE ?", "%@" + domain.Trim().TrimStart('@'));
		}

		public List ExtractNames()
		{
			List to = AskTo(messages.Extract_names, messages.Names, null);
			return to == null ? null : ExtractNames(SelectedList, Parameter, to);
		}

		/// <summary>
		/// Moves the addresses whose name (the part before '@') is one of names, separated by
		/// commas or spaces, e.g. "info, sales".
		/// </summary>
		public List ExtractNames(List from, string names, List to)
		{
			ArrayList args = new ArrayList();
			StringBuilder where = new StringBuilder("1 = 0");
			foreach (string name in names.Split(new char[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
			{
				where.Append(" OR Email LIKE ?");
				args.Add(name + "@%");
			}
			return Extract(from, to, where.ToString(), args.ToArray());
		}

		public List ExtractSurplus()
		{
			List to = AskTo(messages.Extract_surplus, messages.Addresses_to_keep, null);
			return to == null ? null : ExtractSurplus(SelectedList, Convert.ToInt32(Parameter), to);
		}

		/// <summary>
		/// Keeps the first count addresses and moves the others.
		/// </summary>
		public List ExtractSurplus(List from, int count, List to)
		{
			return Extract(from, to, "EmailID > ?", LastID(from, count));
		}

		public List ExtractExactNumber()
		{
			List to = AskTo(messages.Extract_number, messages.Addresses_to_extract, null);
			return to == null ? null : ExtractExactNumber(SelectedList, Convert.ToInt32(Parameter), to);
		}

		/// <summary>
		/// Moves the first count addresses.
		/// </summary>
		public List ExtractExactNumber(List from, int count, List to)
		{
			return Extract(from, to, "EmailID <= ?", LastID(from, count));
		}

		public List ExtractSubscribedEmails()
		{
			List to = AskTo(messages.Extract_subscribed, null, null);
			return to == null ? null : ExtractSubscribedEmails(SelectedList, to);
		}

		public List ExtractSubscribedEmails(List from, List to)
		{
			return Extract(from, to, List.Subscribed);
		}

		public List ExtractUnsubscribedEmails()
		{
			List to = AskTo(messages.Extract_unsubscribed, null, null);
			return to == null ? null : ExtractUnsubscribedEmails(SelectedList, to);
		}

		public List ExtractUnsubscribedEmails(List from, List to)
		{
			return Extract(from, to, "NOT " + List.Subscribed);
		}

		public List ExtractGoodEmails()
		{
			List to = AskTo(messages.Extract_good, null, null);
			return to == null ? null : ExtractGoodEmails(SelectedList, to);
		}

		/// <summary>
		/// Moves the addresses verified as good.
		/// </summary>
		public List ExtractGoodEmails(List from, List to)
		{
			return Extract(from, to, "StatusCode = ?", SendingStatus.OK);
		}

		public List ExtractBadEmails()
		{
			List to = AskTo(messages.Extract_bad, null, null);
			return to == null ? null : ExtractBadEmails(SelectedList, to);
		}

		/// <summary>
		/// Moves the addresses verified as bad: wrong syntax, domain or mailbox.
		/// </summary>
		public List ExtractBadEmails(List from, List to)
		{
			return Extract(from, to, "StatusCode IN (?, ?, ?)", SendingStatus.WrongSyntax, SendingStatus.WrongDomain, SendingStatus.WrongMailBox);
		}

		public List ExtractSpecificStatus()
		{
			ArrayList statuses = new ArrayList();
			Recordset rs = DBTools.Query(Lists.cn, "SELECT DISTINCT StatusName FROM Addresses WHERE ListName = ? AND StatusName IS NOT NULL", SelectedList.Name);
			for (; !rs.EOF; rs.MoveNext())
				statuses.Add(rs.Fields[0].Value.ToString());
			List to = AskTo(messages.Extract_status, messages.Status, (string[])statuses.ToArray(typeof(string)));
			return to == null ? null : ExtractSpecificStatus(SelectedList, Parameter, to);
		}

		public List ExtractSpecificStatus(List from, string status, List to)
		{
			return Extract(from, to, "StatusName = ?", status);
		}

		public List SplitList()
		{
			ToBox toBox = new ToBox();
			toBox.Open(lists, messages.Addresses_in_a_list, null, false);
			toBox.radioButtonNew.Visible = toBox.textBoxNewList.Visible = false;
			return Ask(toBox, messages.Split_list) ? SplitList(SelectedList, Convert.ToInt32(toBox.Parameter)) : null;
		}

		/// <summary>
		/// Moves the addresses past the first count into new lists of count addresses each, named
		/// after the list with the part's number; gives the first new list.
		/// </summary>
		public List SplitList(List from, int count)
		{
			List first = null;
			string name = from.Name;
			for (int part = 2; count > 0 && from.Count > count; part++)
			{
				List to = NewList(name + " " + part, "");
				if (to == null)
					break;
				ExtractSurplus(from, count, to);
				if (first == null)
					first = to;
				from = to;
			}
			return SelectedList = first;
		}

		public List MergeLists()
		{
			List to = AskTo(messages.Merge_lists, messages.Second_list, ListNames());
			return to == null ? null : MergeLists(SelectedList, lists[Parameter], to);
		}

		/// <summary>
		/// The rows whose address the list named by the parameter does not hold.
		/// </summary>
		const string NotInList = "Email NOT IN (SELECT Email FROM Addresses WHERE ListName = ? AND Email IS NOT NULL)";

		/// <summary>
		/// Copies the addresses of both lists to the list to, each address once.
		/// </summary>
		public List MergeLists(List a, List b, List to)
		{
			Copy(a, to, NotInList, to.Name);
			Copy(b, to, NotInList, to.Name);
			return Selected(to);
		}

		public List Intersection()
		{
			List to = AskTo(messages.Intersection, messages.Second_list, ListNames());
			return to == null ? null : Intersection(SelectedList, lists[Parameter], to);
		}

		/// <summary>
		/// Copies the addresses of a that b holds too.
		/// </summary>
		public List Intersection(List a, List b, List to)
		{
			Copy(a, to, "Email IN (SELECT Email FROM Addresses WHERE ListName = ?)", b.Name);
			return Selected(to);
		}

		public List SubstractList()
		{
			List to = AskTo(messages.Subtract_list, messages.Second_list, ListNames());
			return to == null ? null : SubstractList(SelectedList, lists[Parameter], to);
		}

		/// <summary>
		/// Copies the addresses of a that b does not hold.
		/// </summary>
		public List SubstractList(List a, List b, List to)
		{
			Copy(a, to, NotInList, b.Name);
			return Selected(to);
		}
		#endregion

		#region Import
		public DialogResult ImportFromTextFile()
		{
			string fileName = Dialogs.SelectFile("Text files (*.txt, *.csv, *.lst)|*.txt;*.csv;*.lst|All files (*.*)|*.*");
			List to = fileName == null ? null : AskTo(messages.Import, null, null);
			return to == null ? DialogResult.Cancel : ImportFromTextFile(fileName, to);
		}

		/// <summary>
		/// Adds the first address of each line, e.g. of "ann@a.com,Ann".
		/// </summary>
		public DialogResult ImportFromTextFile(string fileName, List to)
		{
			foreach (string line in File.ReadAllLines(fileName))
			{
				ArrayList emails = EmailTools.FindEmails(line);
				if (emails.Count > 0)
					Add(to, (string)emails[0], null);
			}
			return Imported(to);
		}

		public DialogResult ImportFromAnyFile()
		{
			string fileName = Dialogs.SelectFile("All files (*.*)|*.*");
			List to = fileName == null ? null : AskTo(messages.Import, null, null);
			return to == null ? DialogResult.Cancel : ImportFromAnyFile(fileName, to);
		}

		/// <summary>
		/// Adds every address found in the file, whatever its format.
		/// </summary>
		public DialogResult ImportFromAnyFile(string fileName, List to)
		{
			foreach (string email in EmailTools.FindEmails(File.ReadAllText(fileName, Encoding.GetEncoding("iso-8859-1"))))
				Add(to, email, null);
			return Imported(to);
		}

		public DialogResult ImportDB()
		{
			string fileName = Dialogs.SelectFile("Access (*.mdb)|*.mdb");
			if (fileName == null)
				return DialogResult.Cancel;
			DataSource dataSource = new DataSource(DataSourceFormat.Access, fileName);
			List to = AskTo(messages.Import, messages.Table, dataSource.GetTables());
			if (to == null)
				return DialogResult.Cancel;
			dataSource.TableName = Parameter;
			return ImportDataSource(dataSource, to);
		}

		public DialogResult ImportExcel()
		{
			string fileName = Dialogs.SelectFile("Excel (*.xls, *.xlsx)|*.xls;*.xlsx");
			if (fileName == null)
				return DialogResult.Cancel;
			DataSource dataSource = new DataSource(DataSourceFormat.Excel97, fileName);
			List to = AskTo(messages.Import, messages.Worksheet, dataSource.GetTables());
			if (to == null)
				return DialogResult.Cancel;
			dataSource.TableName = Parameter;
			return ImportDataSource(dataSource, to);
		}

		/// <summary>
		/// Adds the rows of the data source's table: its columns named like the list's fill
		/// them; a row without an Email column gives the first address among its values.
		/// </summary>
		public DialogResult ImportDataSource(DataSource dataSource, List to)
		{
			Recordset rs = new DataConverter().ImportRecordset(dataSource);
			for (; !rs.EOF; rs.MoveNext())
			{
				Recipient recipient = new Recipient();
				string email = null;
				foreach (Field field in rs.Fields)
				{
					MemField memField = recipient.Fields.Find(f => string.Equals(f.Name, field.Name, StringComparison.OrdinalIgnoreCase));
					if (memField != null && field.Value != DBNull.Value)
						memField.Value = field.Value;
					if (email == null && field.Value is string && EmailTools.FindEmails((string)field.Value).Count > 0)
						email = EmailTools.GetEmail((string)field.Value);
				}
				if (recipient.Fields["Email"].Value == null)
					recipient.Fields["Email"].Value = email;
				if (recipient.Fields["Email"].Value != null)
					to.ThreadSafeAdd(recipient);
			}
			rs.Close();
			return Imported(to);
		}

		public DialogResult ImportOutlook()
		{
			List to = AskTo(messages.Import, null, null);
			return to == null ? DialogResult.Cancel : ImportOutlook(to);
		}

		/// <summary>
		/// Adds the contacts of every Outlook address list.
		/// </summary>
		public DialogResult ImportOutlook(List to)
		{
			StaticLists.OutlookContacts = new Import.ImportAddresses().GetAddressLists();
			if (StaticLists.OutlookContacts == null)
				throw new ApplicationException(messages.Can_t_get_address_lists);
			foreach (Import.AddressList addressList in StaticLists.OutlookContacts)
				foreach (Import.AddressEntry entry in addressList)
					Add(to, entry.Address, entry.Name);
			return Imported(to);
		}

		public DialogResult ImportWAB()
		{
			List to = AskTo(messages.Import, null, null);
			return to == null ? DialogResult.Cancel : ImportWAB(to);
		}

		/// <summary>
		/// Adds the contacts of the Windows Address Book whose file the registry names.
		/// </summary>
		public DialogResult ImportWAB(List to)
		{
			string wabName;
			using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\WAB\WAB4\Wab File Name"))
				wabName = (string)key.GetValue("");
			WABHelper.WABAccess wab = new WABHelper.WABAccess();
			wab.Open(wabName);
			for (int i = 0; i < wab.Count; i++, wab.MoveNext())
				Add(to, wab.GetProperty("Email"), wab.GetProperty("Name"));
			wab.Close();
			return Imported(to);
		}
		#endregion

		#region Export
		public void ExportToTextFile()
		{
			string fileName = Dialogs.SelectFileForSave("Text files (*.txt)|*.txt", messages.Export);
			if (fileName != null)
				ExportToTextFile(SelectedList, fileName);
		}

		/// <summary>
		/// Writes the list's addresses, one a line.
		/// </summary>
		public void ExportToTextFile(List list, string fileName)
		{
			Recordset rs = DBTools.Query(Lists.cn, "SELECT Email FROM Addresses WHERE ListName = ? ORDER BY EmailID", list.Name);
			using (StreamWriter writer = new StreamWriter(fileName, false))
				for (; !rs.EOF; rs.MoveNext())
					writer.WriteLine(rs.Fields[0].Value);
			rs.Close();
		}

		public void ExportDB()
		{
			string fileName = Dialogs.SelectFileForSave("Access (*.mdb)|*.mdb", messages.Export);
			if (fileName != null)
				ExportDB(SelectedList, fileName);
		}

		/// <summary>
		/// Writes the list into a new contacts database: a copy of the template that holds it.
		/// </summary>
		public void ExportDB(List list, string fileName)
		{
			File.Copy(lists.TemplateFileName, fileName, true);
			Connection cn = new Connection();
			cn.Open("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + fileName, "", "", -1);
			try
			{
				DBTools.Query(cn, "INSERT INTO Lists (ListName, Comments) VALUES (?, ?)", list.Name, list.Comments);
				string columns = "[" + string.Join("], [", List.Columns) + "]";
				Recordset rs = DBTools.Query(Lists.cn, "SELECT ListName, " + columns + " FROM Addresses WHERE ListName = ? ORDER BY EmailID", list.Name);
				string values = "?" + new StringBuilder().Insert(0, ", ?", List.Columns.Length);
				for (; !rs.EOF; rs.MoveNext())
				{
					object[] args = new object[rs.Fields.Count];
					for (int i = 0; i < args.Length; i++)
						args[i] = rs.Fields[i].Value == DBNull.Value ? null : rs.Fields[i].Value;
					DBTools.Query(cn, "INSERT INTO Addresses (ListName, " + columns + ") VALUES (" + values + ")", args);
				}
				rs.Close();
			}
			finally
			{
				cn.Close();
			}
		}

		public void ExportExcel()
		{
			string fileName = Dialogs.SelectFileForSave("Excel (*.xls)|*.xls", messages.Export);
			if (fileName != null)
				ExportExcel(SelectedList, fileName);
		}

		/// <summary>
		/// Writes the list's addresses with their fields to a workbook, through the data converter.
		/// </summary>
		public void ExportExcel(List list, string fileName)
		{
			Recordset rs = DBTools.Query(Lists.cn, "SELECT [" + string.Join("], [", List.Columns) + "] FROM Addresses WHERE ListName = ? ORDER BY EmailID", list.Name);
			DataConverter converter = new DataConverter();
			converter.Destination = new DataSource(DataSourceFormat.Excel97, fileName);
			ManualResetEvent done = new ManualResetEvent(false);
			converter.InitProgress += delegate { };
			converter.Progress += delegate { };
			converter.ProgressCompleted += delegate { done.Set(); };
			converter.Error += delegate(object sender, ErrorArgs args) { done.Set(); };
			converter.ExportToExcel(rs);
			done.WaitOne();
		}
		#endregion

		/// <summary>
		/// Moves the rows of from that meet where (with its '?' bound to args) to the list to.
		/// </summary>
		private List Extract(List from, List to, string where, params object[] args)
		{
			Lists.Execute("UPDATE Addresses SET ListName = ? WHERE ListName = ? AND (" + where + ")",
				Lists.Concat(new object[] { to.Name, from.Name }, args));
			Recount(from, to);
			return Selected(to);
		}

		/// <summary>
		/// Copies the rows of from that meet where (all for "") to the list to.
		/// </summary>
		private void Copy(List from, List to, string where, params object[] args)
		{
			string columns = "[" + string.Join("], [", List.Columns) + "]";
			Lists.Execute("INSERT INTO Addresses (ListName, " + columns + ") SELECT ?, " + columns + " FROM Addresses WHERE ListName = ?"
				+ (where.Length > 0 ? " AND (" + where + ")" : "") + " ORDER BY EmailID", Lists.Concat(new object[] { to.Name, from.Name }, args));
			Recount(to);
		}

		/// <summary>
		/// The EmailID of the list's count-th address, or 0.
		/// </summary>
		private int LastID(List list, int count)
		{
			Recordset rs = DBTools.Query(Lists.cn, "SELECT EmailID FROM Addresses WHERE ListName = ? ORDER BY EmailID", list.Name);
			int id = 0;
			for (int i = 0; i < count && !rs.EOF; i++, rs.MoveNext())
				id = Convert.ToInt32(rs.Fields[0].Value);
			rs.Close();
			return id;
		}

		private void Add(List to, string email, string name)
		{
			Recipient recipient = new Recipient();
			recipient.Fields["Email"].Value = email;
			if (name != null && name.Length > 0)
				recipient.Fields["Name"].Value = name;
			to.ThreadSafeAdd(recipient);
		}

		private void Recount(params List[] changed)
		{
			foreach (List list in changed)
				list.Count = list.GetRecordsCountByCriteria("");
		}

		private List Selected(List list)
		{
			return SelectedList = list;
		}

		private DialogResult Imported(List list)
		{
			Selected(list);
			return DialogResult.OK;
		}

		private string[] ListNames()
		{
			string[] names = new string[lists.Count];
			for (int i = 0; i < names.Length; i++)
				names[i] = lists[i].Name;
			return names;
		}

		/// <summary>
		/// The parameter the last ToBox was given.
		/// </summary>
		private string Parameter;

		/// <summary>
		/// Asks the list the addresses go to, and a parameter when parameterCaption is set;
		/// null when cancelled or the new list's name is wrong.
		/// </summary>
		private List AskTo(string text, string parameterCaption, string[] parameterItems)
		{
			ToBox toBox = new ToBox();
			toBox.Open(lists, parameterCaption, parameterItems, true);
			if (!Ask(toBox, text))
				return null;
			Parameter = toBox.Parameter;
			return GetList(toBox.Destination, toBox.NameNewList, toBox.NameExistList);
		}

		private List GetList(ToListChoiceEnum destination, string nameNewList, string nameExistList)
		{
			if (destination == ToListChoiceEnum.New)
				return NewList(nameNewList, "");
			return destination == ToListChoiceEnum.Recycle ? lists.Recycle : lists[nameExistList];
		}

		/// <summary>
		/// Shows the box in a dialog with OK and Cancel; true for OK.
		/// </summary>
		private bool Ask(Control box, string text)
		{
			using (Form dlg = new Form())
			{
				Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
				Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
				Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30, Padding = new Padding(4) };
				buttons.Controls.AddRange(new Control[] { ok, cancel });
				box.Dock = DockStyle.Fill;
				dlg.Controls.AddRange(new Control[] { box, buttons });
				dlg.Text = text;
				dlg.AcceptButton = ok;
				dlg.CancelButton = cancel;
				dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
				dlg.StartPosition = FormStartPosition.CenterParent;
				dlg.ClientSize = new System.Drawing.Size(360, box.Height + buttons.Height);
				bool answer = dlg.ShowDialog(StaticLists.MainForm) == DialogResult.OK;
				// Out of the dialog before it is disposed, so that the caller still reads what was typed.
				dlg.Controls.Remove(box);
				return answer;
			}
		}
	}
}
