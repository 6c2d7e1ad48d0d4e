using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ContactLists;
using DataConversion;
using DevExpress.XtraBars;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// The contact lists screen's jobs, through ContactListsBox's handlers or the list manager as
	/// the screen calls it, each on a contacts database of its own.
	/// </summary>
	public class ContactListsTests
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so each test gets a folder and contacts
		/// database of its own.
		/// </summary>
		string dir = Path.Combine(Path.GetTempPath(), "ContactListsTests", Guid.NewGuid().ToString("N"));
		Lists lists;
		ListManager manager = StaticLists.ListManager;

		public ContactListsTests()
		{
			Directory.CreateDirectory(dir);
			Common.StaticCommon.MainForm = null;
			StaticLists.MainForm = null;
			// The second path is the template, read back as TemplateFileName when another database
			// is opened.
			StaticLists.Lists = lists = new Lists(Path.Combine(dir, "ContactsDatabase.bin"),
				Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "ContactLists.mdb"), dir);
		}

		List ListOf(string name, params string[] emails)
		{
			List list = manager.NewList(name, "");
			// The addresses are imported the way the screen imports a text file, one per line.
			File.WriteAllLines(Path.Combine(dir, name + ".txt"), emails);
			manager.ImportFromTextFile(Path.Combine(dir, name + ".txt"), list);
			return list;
		}

		string[] Emails(List list)
		{
			string file = Path.Combine(dir, "export.txt");
			// Each call overwrites the same export.txt.
			manager.ExportToTextFile(list, file);
			return File.ReadAllLines(file);
		}

		/// <summary>
		/// Answers the next modal dialog: fill sets its box, then OK closes it.
		/// </summary>
		static void Answer(Action<Form> fill)
		{
			Timer timer = new Timer { Interval = 20 };
			timer.Tick += delegate
			{
				// The last modal form is the innermost dialog.
				Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
				if (form == null)
					return;
				// Disposed before fill, so a tick during fill can't answer a second time.
				timer.Dispose();
				fill(form);
				// Setting DialogResult closes a modal form.
				form.DialogResult = DialogResult.OK;
			};
			timer.Start();
		}

		static T Box<T>(Form form) where T : Control
		{
			return form.Controls.OfType<T>().First();
		}

		[Fact]
		public void NewListFromTheScreenTakesATextFileAndRefusesAWrongName()
		{
			ContactListsBox box = new ContactListsBox();
			box.Bind(lists);
			Answer(f => { Box<ToBox>(f).textBoxNewList.Text = "Customers"; Box<ToBox>(f).comboBoxParameter.Text = "Bought in May"; });
			DataTests.ItemClick(box, "barButtonItemNew");
			List list = lists["Customers"];
			Assert.Equal("Bought in May", list.Comments);

			File.WriteAllLines(Path.Combine(dir, "in.txt"), new[] { "ann@a.com, Ann", "no address here", "Bob <bob@b.org>", "cy@c.net" });
			Assert.Equal(DialogResult.OK, manager.ImportFromTextFile(Path.Combine(dir, "in.txt"), list));
			Assert.Equal(3, list.Count);
			Assert.Equal(new[] { "ann@a.com", "bob@b.org", "cy@c.net" }, Emails(list));

			Assert.Null(manager.NewList(" ", ""));
			// A blank or an existing name gives null, and renaming the recycle list is refused, so
			// no list is added.
			Assert.Null(manager.NewList("Customers", ""));
			Assert.False(manager.EditList(lists.Recycle, "Customers", ""));
			Assert.Equal(2, lists.Count);
		}

		[Fact]
		public void ImportFromAnAccessDatabase()
		{
			string path = DataTests.MakeDb("Source.mdb", "CREATE TABLE People (Mail TEXT(100), FirstName TEXT(50), City TEXT(50));"
				+ "INSERT INTO People VALUES ('Ann <ann@a.com>', 'Ann', 'Oslo'), ('bob@b.org', 'Bob', NULL), (NULL, 'Nobody', 'Rome')");
			DataSource dataSource = new DataSource(DataSourceFormat.Access, path);
			dataSource.TableName = "People";
			List list = manager.NewList("People", "");
			Assert.Equal(DialogResult.OK, manager.ImportDataSource(dataSource, list));
			Assert.Equal(2, list.Count);
			ADODBComponents.AdoDynamicTable table = list.GetTable();
			Assert.Equal("ann@a.com", table.Fields["Email"].Value);
			Assert.Equal("Oslo", table.Fields["City"].Value);
			table.MoveNext();
			Assert.Equal("Bob", table.Fields["FirstName"].Value);
		}

		[Fact]
		public void ImportOutlookAndAddressBookAndExportExcel()
		{
			string outlook = Path.Combine(dir, "outlook.txt"), wab = Path.Combine(dir, "book.wab");
			File.WriteAllLines(outlook, new[] { "[Contacts]", "Ann <ann@a.com>", "[Partners]", "bob@b.org" });
			File.WriteAllLines(wab, new[] { "Cy Young <cy@c.net>" });
			using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Office\Outlook"))
				key.SetValue("Contacts File", outlook);
			using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\WAB\WAB4\Wab File Name"))
				key.SetValue("", wab);
			List list = manager.NewList("Contacts", "");
			manager.ImportOutlook(list);
			manager.ImportWAB(list);
			Assert.Equal(new[] { "ann@a.com", "bob@b.org", "cy@c.net" }, Emails(list));
			Assert.Same(list, manager.SelectedList);

			string file = Path.Combine(dir, "Contacts.xls");
			manager.ExportExcel(list, file);
			DataSource dataSource = new DataSource(DataSourceFormat.Excel97, file);
			dataSource.TableName = dataSource.GetTables().Last();
			List back = manager.NewList("Back", "");
			manager.ImportDataSource(dataSource, back);
			Assert.Equal(new[] { "ann@a.com", "bob@b.org", "cy@c.net" }, Emails(back));
		}

		[Fact]
		public void ExportToATextFileAndADatabase()
		{
			List list = ListOf("Out", "ann@a.com", "bob@b.org");
			Assert.Equal(new[] { "ann@a.com", "bob@b.org" }, Emails(list));

			string file = Path.Combine(dir, "Exported.mdb");
			manager.ExportDB(list, file);
			Lists exported = new Lists(Path.Combine(dir, "other.bin"), lists.TemplateFileName, dir);
			exported.Open(new ContactsDatabase("Exported", file));
			Assert.Equal(2, exported["Out"].Count);
		}

		[Fact]
		public void RemoveDuplicatesFromTheScreen()
		{
			List list = ListOf("Dup", "ann@a.com", "bob@b.org", "ann@a.com", "ann@a.com");
			ContactListsBox box = new ContactListsBox();
			box.Bind(lists);
			manager.SelectedList = list;
			Answer(f => Box<ToBox>(f).textBoxNewList.Text = "Repeats");
			DataTests.ItemClick(box, "barButtonItemRemoveDuplicates");
			Assert.Equal(new[] { "ann@a.com", "bob@b.org" }, Emails(list));
			Assert.Equal(2, lists["Repeats"].Count);
		}

		[Fact]
		public void SplitMergeIntersectAndSubtract()
		{
			List a = ListOf("A", "1@x.com", "2@x.com", "3@x.com", "4@x.com", "5@x.com");
			List b = ListOf("B", "4@x.com", "5@x.com", "6@x.com");

			// B's addresses come first. 4@ and 5@ are kept once, so 3 + 5 − 2 = 6.
			Assert.Equal(new[] { "4@x.com", "5@x.com", "6@x.com" }, Emails(manager.MergeLists(b, a, manager.NewList("M", ""))).Take(3));
			Assert.Equal(6, lists["M"].Count);
			Assert.Equal(new[] { "4@x.com", "5@x.com" }, Emails(manager.Intersection(a, b, manager.NewList("I", ""))));
			Assert.Equal(new[] { "1@x.com", "2@x.com", "3@x.com" }, Emails(manager.SubstractList(a, b, manager.NewList("S", ""))));

			manager.SelectedList = a;
			Answer(f => Box<ToBox>(f).comboBoxParameter.Text = "2");
			// Parts of 2: A keeps 1@ and 2@, the returned list gets 3@ and 4@, and "A 3" gets the
			// rest.
			List first = manager.SplitList();
			Assert.Equal(new[] { "1@x.com", "2@x.com" }, Emails(a));
			Assert.Equal(new[] { "3@x.com", "4@x.com" }, Emails(first));
			Assert.Equal(new[] { "5@x.com" }, Emails(lists["A 3"]));
		}

		[Fact]
		public void EachExtract()
		{
			List list = ListOf("All", "info@a.com", "ann@a.com", "bob@b.org", "cy@c.net", "dan@d.com", "eve@e.com", "sales@f.com");
			// Statuses are set straight in the Addresses table: 1 and 'OK' count as good, 11 as
			// bad.
			Lists.cn.Execute("UPDATE Addresses SET StatusCode = 1, StatusName = 'OK' WHERE Email IN ('bob@b.org', 'cy@c.net')", out object n, -1);
			Lists.cn.Execute("UPDATE Addresses SET StatusCode = 11, StatusName = 'Wrong mailbox' WHERE Email = 'dan@d.com'", out n, -1);
			Assert.Equal(1, manager.ManageSubscription(list, "Please drop eve@e.com", false));

			manager.SelectedList = list;
			Answer(f => { Box<ToBox>(f).comboBoxParameter.Text = "a.com"; Box<ToBox>(f).textBoxNewList.Text = "Domain"; });
			Assert.Equal(new[] { "info@a.com", "ann@a.com" }, Emails(manager.ExtractFromDomain()));
			Assert.Equal(new[] { "sales@f.com" }, Emails(manager.ExtractNames(list, "sales, webmaster", manager.NewList("Names", ""))));
			Assert.Equal(new[] { "eve@e.com" }, Emails(manager.ExtractUnsubscribedEmails(list, manager.NewList("Unsubscribed", ""))));
			Assert.Equal(new[] { "dan@d.com" }, Emails(manager.ExtractBadEmails(list, manager.NewList("Bad", ""))));
			Assert.Equal(new[] { "bob@b.org", "cy@c.net" }, Emails(manager.ExtractGoodEmails(list, manager.NewList("Good", ""))));
			Assert.Equal(new[] { "dan@d.com" }, Emails(manager.ExtractSpecificStatus(lists["Bad"], "Wrong mailbox", manager.NewList("Status", ""))));
			// Exact number 1 takes the first address; surplus over 1 takes the rest.
			Assert.Equal(new[] { "bob@b.org" }, Emails(manager.ExtractExactNumber(lists["Good"], 1, manager.NewList("Number", ""))));
			Assert.Equal(new[] { "ann@a.com" }, Emails(manager.ExtractSurplus(lists["Domain"], 1, manager.NewList("Surplus", ""))));
			Assert.Equal(new[] { "info@a.com" }, Emails(manager.ExtractSubscribedEmails(lists["Domain"], manager.NewList("Subscribed", ""))));
			// The extracts are expected to move addresses out of their source, so All ends empty.
			Assert.Equal(0, list.Count);
		}

		[Fact]
		public void MoveClearAndRemove()
		{
			List list = ListOf("Old", "ann@a.com", "bob@b.org");
			manager.SelectedList = list;
			Answer(f => { MoveToBox moveToBox = Box<MoveToBox>(f); moveToBox.radioButtonNew.Checked = true; moveToBox.textBoxNewList.Text = "New"; });
			List moved = manager.MoveList();
			Assert.Equal(0, list.Count);
			Assert.Equal(2, moved.Count);

			manager.SelectedList = moved;
			manager.Clear();
			Assert.Equal(0, moved.Count);
			// The cleared addresses are expected in Recycle.
			Assert.Equal(2, lists.Recycle.Count);
			Assert.True(manager.RemoveList("Old"));
			Assert.Null(lists["Old"]);
		}

		[Fact]
		public void SwitchContactsDatabase()
		{
			ListOf("Here", "ann@a.com");
			ContactListsBox box = new ContactListsBox();
			box.Bind(lists);
			lists.ContactsDatabases.Add(new ContactsDatabase("Second", Path.Combine(dir, "Second.mdb")));
			box.LoadContactsDatabases();
			// The menu and its handler are private, so reflection stands in for a click on the
			// "Second" item.
			PopupMenu popup = (PopupMenu)typeof(ContactListsBox).GetField("popupMenuSwitchDatabase", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
			BarItem second = popup.ItemLinks.Select(l => l.Item).First(i => i.Caption == "Second");
			typeof(ContactListsBox).GetMethod("subitem_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { null, new ItemClickEventArgs(second, null) });
			Assert.Null(lists["Here"]);
			Assert.NotNull(lists.Recycle);
			// The chosen database is kept in ContactsDatabase.bin.
			Assert.Equal("Second", ContactsDatabases.Deserialize(Path.Combine(dir, "ContactsDatabase.bin"), null).Current.Name);
		}

		[Fact]
		public void StatisticsOfAList()
		{
			List list = ListOf("Stats", "ann@a.com", "bob@a.com", "cy@c.net");
			Lists.cn.Execute("UPDATE Addresses SET StatusCode = 1 WHERE Email = 'cy@c.net'", out object n, -1);
			manager.ManageSubscription(list, "bob@a.com", false);
			ListsStatisticsDlg dlg = new ListsStatisticsDlg();
			string[] rows = null;
			Answer(f => rows = dlg.listView.Items.Cast<ListViewItem>().Select(i => i.Text + "=" + i.SubItems[1].Text).ToArray());
			dlg.Open(list);
			// Domains=2 counts a.com and c.net.
			Assert.Equal(new[] { "Addresses=3", "Subscribed=2", "Unsubscribed=1", "Domains=2", "New=2", "OK=1" }, rows);
		}
	}
}
