using System;
using System.Data;
using System.Windows.Forms;
using BounceEmailProcessor;
using BounceEmailProcessor.Rules;
using Common;

namespace Mailer.Bounced
{
	/// <summary>
	/// The bounced emails screen: the POP3 accounts, the run that reads and classifies their
	/// messages, the bounced emails found, and the wizard that acts on them.
	/// </summary>
	public class BouncedBox : UserControl
	{
		public ToolStrip toolStrip = new ToolStrip();
		public ToolStripButton buttonCheck = new ToolStripButton("Check bounced emails");
		public ToolStripButton buttonRules = new ToolStripButton("Rules");
		public ToolStripButton buttonProcess = new ToolStripButton("Process bounced emails");
		public AccountsBox accountsBox = new AccountsBox();
		public ListView listViewBounced = new ListView();
		public Label labelStatus = new Label();
		public ProgressBar progressBar = new ProgressBar();

		public Accounts accounts = Accounts.Load(FileNames.Accounts);
		public BouncedManager bouncedManager = new BouncedManager();
		/// <summary>
		/// The last run's bounced emails: Subject, Email, Type, Category.
		/// </summary>
		public DataTable bounced = new DataTable();
		private ProgressDlg progressDlg;

		public BouncedBox()
		{
			// The rules are loaded once, when the screen is built, so every run uses the same rule
			// set as BouncedSettingsDlg.
			bouncedManager.BounceRules = RuleInfoList.Load(FileNames.CustomRulesSettings);
			// The column order must match the first four strings of each bounced email, since
			// ShowBounced adds them by position.
			foreach (string column in new string[] { "Subject", "Email", "Type", "Category" })
				bounced.Columns.Add(column);
			toolStrip.Items.AddRange(new ToolStripItem[] { buttonCheck, buttonRules, buttonProcess });
			buttonCheck.Click += new EventHandler(buttonCheck_Click);
			buttonRules.Click += new EventHandler(buttonRules_Click);
			buttonProcess.Click += new EventHandler(buttonProcess_Click);
			accountsBox.Dock = DockStyle.Top;
			accountsBox.Height = 160;
			listViewBounced.Dock = DockStyle.Fill;
			listViewBounced.View = View.Details;
			listViewBounced.FullRowSelect = true;
			// The list shows the same data in a different order (Email, Type, Category, Subject),
			// so ShowBounced reorders the strings for each row.
			foreach (string column in new string[] { "Email", "Type", "Category", "Subject" })
				listViewBounced.Columns.Add(column, 150);
			listViewBounced.DoubleClick += new EventHandler(listViewBounced_DoubleClick);
			labelStatus.Dock = progressBar.Dock = DockStyle.Bottom;
			// The list view is added first, so it docks last and fills the space the accounts box,
			// tool strip, label and progress bar leave.
			Controls.AddRange(new Control[] { listViewBounced, accountsBox, toolStrip, labelStatus, progressBar });
			accountsBox.Open(accounts);
		}

		/// <summary>
		/// Reads the checked accounts on a thread of its own; the progress comes back through the
		/// engine's events.
		/// </summary>
		private void buttonCheck_Click(object sender, EventArgs e)
		{
			// This stays disabled until ShowBounced runs on completion, so two runs cannot
			// overlap.
			buttonCheck.Enabled = false;
			bounced.Rows.Clear();
			listViewBounced.Items.Clear();
			progressBar.Value = 0;
			foreach (Account account in accounts)
				account.BouncedEmails.Clear();
			BounceEngine engine = new BounceEngine();
			// The engine raises these events on its own thread, so each one goes through
			// BeginInvoke to reach the controls.
			engine.ThreadUpdateState += delegate(string state) { BeginInvoke(new VoidDelegate(delegate { labelStatus.Text = state; })); };
			engine.ThreadSetTotalEmailCount += delegate(int count) { BeginInvoke(new VoidDelegate(delegate { progressBar.Maximum = count; })); };
			engine.ThreadUpdateProcessedEmailsCount += delegate { BeginInvoke(new VoidDelegate(delegate { progressBar.Increment(1); })); };
			engine.Completed += delegate { BeginInvoke(new VoidDelegate(ShowBounced)); };
			progressDlg = new ProgressDlg();
			progressDlg.Start(delegate { engine.Open(accounts, bouncedManager); }, "Checking bounced emails");
		}

		private void ShowBounced()
		{
			progressDlg.Hide();
			foreach (Account account in accounts)
				foreach (string[] email in account.BouncedEmails)
				{
					bounced.Rows.Add(email[0], email[1], email[2], email[3]);
					ListViewItem item = new ListViewItem(new string[] { email[1], email[2], email[3], email[0] });
					// The fifth string is kept in the Tag and is what a double click passes to
					// BouncedMessageDlg.
					item.Tag = email[4];
					listViewBounced.Items.Add(item);
				}
			buttonCheck.Enabled = true;
		}

		private void buttonRules_Click(object sender, EventArgs e)
		{
			new BouncedSettingsDlg().Open(bouncedManager);
		}

		private void buttonProcess_Click(object sender, EventArgs e)
		{
			// The wizard gets the last run's table, which is empty before any run.
			new BounceWizard().Open(bounced);
		}

		private void listViewBounced_DoubleClick(object sender, EventArgs e)
		{
			if (listViewBounced.SelectedItems.Count > 0)
				new BouncedMessageDlg().Open((string)listViewBounced.SelectedItems[0].Tag);
		}
	}
}
