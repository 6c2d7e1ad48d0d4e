using System;
using System.Windows.Forms;
using Common;

namespace Mailer
{
	/// <summary>
	/// Chooses the recipients of a message: a contact list, a query or a DB source by name (with
	/// the query's e-mail field), the Windows Address Book or the Outlook contacts.
	/// </summary>
	public class RecipientsWizard : Form
	{
		public ListBox listBoxNames;
		public ComboBox comboBoxField;
		public RecipientsSource RecipientSource;
		private RecipientsSourceType type;

		public RecipientsWizard()
		{
			listBoxNames = new ListBox();
			listBoxNames.SetBounds(12, 12, 300, 160);
			listBoxNames.SelectedIndexChanged += new EventHandler(listBoxNames_SelectedIndexChanged);
			comboBoxField = new ComboBox();
			comboBoxField.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBoxField.SetBounds(12, 180, 300, 21);
			Button buttonOK = new Button();
			buttonOK.Text = "OK";
			buttonOK.SetBounds(156, 212, 75, 23);
			buttonOK.Click += new EventHandler(buttonOK_Click);
			Button buttonCancel = new Button();
			buttonCancel.Text = "Cancel";
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.SetBounds(237, 212, 75, 23);
			Controls.AddRange(new Control[] { listBoxNames, comboBoxField, buttonOK, buttonCancel });
			CancelButton = buttonCancel;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new System.Drawing.Size(324, 247);
		}

		private DialogResult Select(RecipientsSourceType type, string text, System.Collections.IEnumerable names)
		{
			// Stored first because clearing and selecting items fire SelectedIndexChanged, whose
			// handler reads it.
			this.type = type;
			Text = text;
			listBoxNames.Items.Clear();
			foreach (string name in names)
				listBoxNames.Items.Add(name);
			// Only a query needs its e-mail field chosen.
			comboBoxField.Visible = type == RecipientsSourceType.Query;
			if (listBoxNames.Items.Count > 0)
				listBoxNames.SelectedIndex = 0;
			// The result is OK only through buttonOK_Click; Cancel closes with Cancel.
			return ShowDialog(m.MainForm);
		}

		public DialogResult SelectList()
		{
			System.Collections.ArrayList names = new System.Collections.ArrayList();
			for (int i = 0; i < m.Lists.Count; i++)
				names.Add(m.Lists[i].Name);
			return Select(RecipientsSourceType.List, "Contact list", names);
		}

		public DialogResult SelectQuery()
		{
			System.Collections.ArrayList names = new System.Collections.ArrayList();
			foreach (Common.Query.Query query in m.Queries)
				names.Add(query.Name);
			return Select(RecipientsSourceType.Query, "Query", names);
		}

		public DialogResult SelectDataSource()
		{
			System.Collections.ArrayList names = new System.Collections.ArrayList();
			foreach (DBSource source in m.DBSources)
				names.Add(source.Name);
			return Select(RecipientsSourceType.DBSource, "Data source", names);
		}

		public DialogResult SelectWindowsAddressBook()
		{
			return Take(RecipientsSourceType.WAB, "Windows Address Book");
		}

		public DialogResult SelectOutlookContacts()
		{
			return Take(RecipientsSourceType.Outlook, "Outlook Contacts");
		}

		/// <summary>
		/// A source with nothing to choose: OK when its addresses can be counted.
		/// </summary>
		private DialogResult Take(RecipientsSourceType type, string name)
		{
			RecipientSource = new RecipientsSource();
			RecipientSource.Type = type;
			RecipientSource.Name = name;
			// A negative count means the source could not be read; a count of zero still gives OK.
			return RecipientSource.GetCount() < 0 ? DialogResult.Cancel : DialogResult.OK;
		}

		private void listBoxNames_SelectedIndexChanged(object sender, EventArgs e)
		{
			comboBoxField.Items.Clear();
			if (type == RecipientsSourceType.Query && listBoxNames.SelectedItem != null)
			{
				comboBoxField.Items.AddRange(m.Queries[(string)listBoxNames.SelectedItem].fields);
				if (comboBoxField.Items.Count > 0)
					comboBoxField.SelectedIndex = 0;
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// With nothing selected the click is ignored and the dialog stays open.
			if (listBoxNames.SelectedItem == null)
				return;
			// In the list dialogs RecipientSource is replaced only here, so Cancel leaves the
			// previous choice in place.
			RecipientSource = new RecipientsSource();
			RecipientSource.Type = type;
			RecipientSource.Name = (string)listBoxNames.SelectedItem;
			// A query uses the chosen field, or an empty string when none is chosen; a DB source
			// uses the table field mapped to "Email".
			if (type == RecipientsSourceType.Query)
				RecipientSource.EmailField = Convert.ToString(comboBoxField.SelectedItem);
			else if (type == RecipientsSourceType.DBSource)
				RecipientSource.EmailField = m.DBSources[RecipientSource.Name].fieldMappings["Email"].TableField;
			DialogResult = DialogResult.OK;
		}
	}
}
