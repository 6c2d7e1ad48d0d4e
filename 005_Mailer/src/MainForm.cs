using System;
using System.Windows.Forms;

namespace Mailer
{
	/// <summary>
	/// The Mailer's main window: a navigation tree on the left, the selected screen on the right,
	/// and the campaign commands in its menu.
	/// </summary>
	public class MainForm : Form
	{
		public TreeView treeView;
		public Panel panelScreen;
		public ContactLists.ContactListsBox contactListsBox;
		public TreeNode nodeCampaigns;
		public Panel panelMessage;
		public TextBox textBoxSubject;
		public TextBox textBoxFromName;
		public TextBox textBoxFromEmail;
		public HTMLEditor.MessageEditorBox messageEditorBox;
		public HTMLEditorBox htmlEditorBox;
		public Label labelReport;
		public SchedulerBox schedulerBox;
		public ScriptsBox scriptsBox;
		public InsertAttributeBox insertAttributeBox;
		public OptInForm.OptInFormsListBox optInFormsListBox;

		public MainForm()
		{
			treeView = new TreeView { Dock = DockStyle.Left, Width = 220, HideSelection = false };
			panelScreen = new Panel { Dock = DockStyle.Fill };
			// The panel is added before the tree, so the tree docks first and the panel fills the
			// rest. The menu is added last and docks above both.
			Controls.Add(panelScreen);
			Controls.Add(treeView);
			contactListsBox = new ContactLists.ContactListsBox { Dock = DockStyle.Fill };
			m.Lists.ContactListsBox = contactListsBox;
			contactListsBox.Bind(m.Lists);
			contactListsBox.barButtonItemRegister.ItemClick += delegate { m.Register(); };
			ContactLists.ListManager.Subscription = delegate { new SubscriptionWizard().Open(); };
			// AfterSelect shows a node's Tag in the panel when the Tag is a Control. Campaign and
			// message nodes carry model objects instead.
			treeView.Nodes.Add("Contact lists").Tag = contactListsBox;
			nodeCampaigns = treeView.Nodes.Add("Campaigns");
			schedulerBox = new SchedulerBox { Dock = DockStyle.Fill, flSelectSchedulerBox = true };
			treeView.Nodes.Add("Scheduler").Tag = schedulerBox;
			scriptsBox = new ScriptsBox { Dock = DockStyle.Fill };
			scriptsBox.Bind(m.Scripts);
			treeView.Nodes.Add("Scripts").Tag = scriptsBox;
			// Creating the box here loads its accounts and rules when the main form is built.
			treeView.Nodes.Add("Bounced emails").Tag = new Bounced.BouncedBox { Dock = DockStyle.Fill };
			Common.DBSourcesBoxOld dbSourcesBox = new Common.DBSourcesBoxOld { Dock = DockStyle.Fill };
			dbSourcesBox.Bind(m.Databases, m.DBSources);
			// The Mailer verifies no addresses: the boxes' verifier commands are not shown.
			foreach (DevExpress.XtraBars.BarItem item in new DevExpress.XtraBars.BarItem[] { dbSourcesBox.barButtonItemStart,
				dbSourcesBox.barButtonItemStop, dbSourcesBox.barButtonItemClearResults, dbSourcesBox.barButtonItemMonitor, dbSourcesBox.barButtonItemStatistics,
				contactListsBox.barButtonItemStart, contactListsBox.barButtonItemStop, contactListsBox.barButtonItemClearResults, contactListsBox.barButtonItemMonitor })
				item.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			treeView.Nodes.Add("Database sources").Tag = dbSourcesBox;
			optInFormsListBox = new OptInForm.OptInFormsListBox { Dock = DockStyle.Fill };
			optInFormsListBox.Bind();
			treeView.Nodes.Add("Opt-in forms").Tag = optInFormsListBox;
			treeView.AfterSelect += new TreeViewEventHandler(treeView_AfterSelect);

			panelMessage = new Panel { Dock = DockStyle.Fill };
			textBoxSubject = AddField("Subject:", 8);
			textBoxFromName = AddField("From name:", 34);
			textBoxFromEmail = AddField("From e-mail:", 60);
			htmlEditorBox = new HTMLEditorBox { Dock = DockStyle.Fill };
			messageEditorBox = new HTMLEditor.MessageEditorBox();
			messageEditorBox.Controls.Add(htmlEditorBox);
			// The editor fills what the fields above, the report below and the fields list beside leave.
			messageEditorBox.Dock = DockStyle.Fill;
			// The top padding of 88 leaves room for the three fields added at 8, 34 and 60.
			panelMessage.Padding = new Padding(8, 88, 0, 0);
			labelReport = new Label { Dock = DockStyle.Bottom, Height = 90 };
			// The editor is added before the report and the fields list, so they dock first and
			// the editor fills what is left.
			panelMessage.Controls.Add(messageEditorBox);
			panelMessage.Controls.Add(labelReport);
			insertAttributeBox = new InsertAttributeBox { Dock = DockStyle.Right };
			// The target is read at click time, so the field goes wherever the focus is then.
			insertAttributeBox.ButtonClick += delegate { Insert(InsertTarget, "[" + insertAttributeBox.FieldName + "]"); };
			panelMessage.Controls.Add(insertAttributeBox);

			MenuStrip menu = new MenuStrip();
			ToolStripMenuItem campaign = new ToolStripMenuItem("&Campaign");
			campaign.DropDownItems.Add("&New campaign...", null, delegate { NewCampaign(); });
			campaign.DropDownItems.Add("New &message...", null, delegate { NewMessage(); });
			campaign.DropDownItems.Add("&Rename campaign...", null, delegate { RenameCampaign(); });
			campaign.DropDownItems.Add("&Delete", null, delegate { Delete(); });
			campaign.DropDownItems.Add("New &query...", null, delegate { NewQuery(); });
			ToolStripMenuItem message = new ToolStripMenuItem("&Message");
			message.DropDownItems.Add("&Save", null, delegate { SaveMessage(); });
			message.DropDownItems.Add("Se&nd", null, delegate { Send(false); });
			message.DropDownItems.Add("&Test send...", null, delegate { Send(true); });
			message.DropDownItems.Add("Save &failed to a file...", null, delegate { SelectedMessage.Report.SaveToTextFile(); });
			message.DropDownItems.Add("&Move failed to a list...", null, delegate { SelectedMessage.Report.MoveToList(); });
			message.DropDownItems.Add("Re&ports...", null, delegate { new Track.ReportsDlg().Open(SelectedMessage.TrackID); });
			message.DropDownItems.Add("Insert f&ield...", null, delegate { InsertField(InsertTarget); });
			message.DropDownItems.Add("Insert s&cript...", null, delegate { InsertScript(InsertTarget); });
			message.DropDownItems.Add("Sen&ders...", null, delegate { ChooseSender(); });
			ToolStripMenuItem loadTemplate = (ToolStripMenuItem)message.DropDownItems.Add("&Load template");
			// The template list is rebuilt on each opening, so templates saved since then appear.
			message.DropDownOpening += delegate { ListTemplates(loadTemplate, LoadTemplate); };
			ToolStripMenuItem templates = new ToolStripMenuItem("&Templates");
			templates.DropDownItems.Add("&New template...", null, delegate { EditTemplate(new Template(), false); });
			ToolStripMenuItem editTemplate = (ToolStripMenuItem)templates.DropDownItems.Add("&Edit template");
			templates.DropDownOpening += delegate { ListTemplates(editTemplate, t => EditTemplate(t, true)); };
			ToolStripMenuItem help = new ToolStripMenuItem("&Help");
			help.DropDownItems.Add("&Register...", null, delegate { m.Register(); });
			help.DropDownItems.Add("&About...", null, delegate { new AboutDlg().ShowDialog(this); });
			menu.Items.AddRange(new ToolStripItem[] { campaign, message, templates, help });
			Controls.Add(menu);
			MainMenuStrip = menu;

			Text = "Mailer";
			ClientSize = new System.Drawing.Size(900, 600);
			BindCampaigns();
			// The wizard is started on Shown rather than in the constructor, so it opens over a
			// visible main window.
			Shown += delegate
			{
				if (m.Settings.ShowWizardWhenStartApp)
					NewCampaign();
			};
		}

		private TextBox AddField(string caption, int top)
		{
			panelMessage.Controls.Add(new Label { Text = caption, Left = 8, Top = top + 3, Width = 80 });
			TextBox textBox = new TextBox { Left = 90, Top = top, Width = 400 };
			panelMessage.Controls.Add(textBox);
			return textBox;
		}

		public Campaign SelectedCampaign
		{
			get
			{
				TreeNode node = treeView.SelectedNode;
				// A message node's campaign is its parent node.
				if (node != null && node.Tag is CampaignMessage)
					node = node.Parent;
				// Nodes that are not campaigns, such as the tool screens, give null.
				return node == null ? null : node.Tag as Campaign;
			}
		}

		/// <summary>
		/// Where an inserted field or script goes: the subject when it has the focus, else the HTML.
		/// </summary>
		private TextBox InsertTarget
		{
			get { return textBoxSubject.Focused ? textBoxSubject : htmlEditorBox.textBox; }
		}

		public CampaignMessage SelectedMessage
		{
			get { return treeView.SelectedNode == null ? null : treeView.SelectedNode.Tag as CampaignMessage; }
		}

		/// <summary>
		/// Fills the tree's campaigns with their messages and selects the given object's node.
		/// </summary>
		public void BindCampaigns(object select = null)
		{
			// Rebuilding drops the nodes, and with them the selection. The select argument
			// restores it by reference.
			nodeCampaigns.Nodes.Clear();
			for (int i = 0; i < m.Campaigns.Count; i++)
			{
				TreeNode node = nodeCampaigns.Nodes.Add(m.Campaigns[i].Name);
				node.Tag = m.Campaigns[i];
				if (select == node.Tag)
					treeView.SelectedNode = node;
				for (int j = 0; j < m.Campaigns[i].Messages.Count; j++)
				{
					CampaignMessage message = m.Campaigns[i].Messages[j];
					// A message with an empty subject is labelled by its 1-based position, for
					// example "Message 2".
					TreeNode child = node.Nodes.Add(message.Message.Subject.Length > 0 ? message.Message.Subject : "Message " + (j + 1));
					child.Tag = message;
					if (select == message)
						treeView.SelectedNode = child;
				}
			}
			nodeCampaigns.ExpandAll();
		}

		private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// Controls are only removed from the panel. They live on in the node tags and are
			// reused.
			panelScreen.Controls.Clear();
			if (e.Node.Tag == schedulerBox)
				schedulerBox.Bind(m.Campaigns);
			if (e.Node.Tag is Control)
				panelScreen.Controls.Add((Control)e.Node.Tag);
			else if (e.Node.Tag is CampaignMessage)
			{
				ShowMessage((CampaignMessage)e.Node.Tag);
				panelScreen.Controls.Add(panelMessage);
			}
		}

		private void ShowMessage(CampaignMessage message)
		{
			// With no senders saved, an empty FromItem is used.
			FromItem from = m.Settings.FromList.Count > 0 ? m.Settings.FromList[0] : new FromItem();
			textBoxSubject.Text = message.Message.Subject;
			// The name follows the e-mail's test: a message without its own e-mail shows the
			// default sender's name and e-mail together.
			textBoxFromName.Text = message.FromEmail.Length > 0 ? message.FromName : from.Name;
			textBoxFromEmail.Text = message.FromEmail.Length > 0 ? message.FromEmail : from.Email;
			htmlEditorBox.Bind();
			// The body and its images go to the message's html folder first, where the editor reads them.
			message.SaveHTML();
			htmlEditorBox.textBox.Text = message.Message.HTMLBody;
			// The base URL points at the html folder, so relative image paths resolve there.
			htmlEditorBox.BaseUrl = message.dirNameHtml;
			insertAttributeBox.RecipientSource = message.RecipientsSource;
			insertAttributeBox.Open();
			ShowReport(message);
		}

		public void ShowReport(CampaignMessage message)
		{
			SendingReport report = message.Report;
			// The counts are requeried before they are read.
			report.RequeryData(true);
			string text = string.Format("To: {0}    State: {1}\r\nTotal: {2}   Sent: {3}   Failed: {4}   Unsubscribed: {5}",
				message.RecipientsSource.To, message.Status, message.RecipientsCount, report.CountOK, report.CountFailed, report.CountUnsubscribed);
			// Each state from index 2 on gets a line of its own when its count is nonzero.
			// Unsubscribed is skipped because the line above already shows it.
			for (int i = 2; i < report.statescnt.Length; i++)
				if (report.statescnt[i] > 0 && i != (int)Common.SendingResults.Status.Unsubscribed)
					text += string.Format("\r\n    {0}: {1}", m.SendingResults[i].Name, report.statescnt[i]);
			labelReport.Text = text;
		}

		/// <summary>
		/// Builds the selected message from the subject, sender and HTML of the view and saves it.
		/// </summary>
		public void SaveMessage()
		{
			CampaignMessage message = SelectedMessage;
			message.FromName = textBoxFromName.Text;
			message.FromEmail = textBoxFromEmail.Text;
			message.Message.Subject = textBoxSubject.Text;
			// The view's fields are copied into the message before Build. If Build fails they stay
			// changed in memory, but nothing is written.
			if (!message.Build(null, htmlEditorBox.Document, message.LoadResources))
				return;
			if (message.TrackOpens)
				message.FindTrackLinkCall();
			message.SaveMime();
			message.Serialize();
			// The node shows the subject as typed.
			treeView.SelectedNode.Text = message.Message.Subject;
		}

		public void NewCampaign()
		{
			CampaignWizard wizard = new CampaignWizard();
			if (wizard.Open(m.Lists) != DialogResult.OK)
				return;
			// The MIME is written before the message joins its campaign.
			wizard.message.SaveMime();
			m.Campaigns.Add(wizard.campaign);
			wizard.campaign.Messages.Add(wizard.message);
			BindCampaigns(wizard.message);
		}

		public void NewMessage()
		{
			Campaign campaign = SelectedCampaign;
			// Nothing happens when neither a campaign nor one of its messages is selected.
			if (campaign == null)
				return;
			CampaignWizard wizard = new CampaignWizard();
			if (wizard.OpenForMessage(campaign, m.Lists) != DialogResult.OK)
				return;
			wizard.message.SaveMime();
			campaign.Messages.Add(wizard.message);
			BindCampaigns(wizard.message);
		}

		/// <summary>
		/// A query over the databases, offered among the recipients once saved.
		/// </summary>
		public void NewQuery()
		{
			Common.Query.Query query = new Common.Query.Query();
			Common.Query.QueryWizard wizard = new Common.Query.QueryWizard(m.Databases);
			wizard.InitializeQuery(query);
			if (wizard.New() == DialogResult.OK)
			{
				// The query is kept and written only when the wizard ends with OK.
				m.Queries.Add(query);
				m.Queries.Serialize();
			}
		}

		public void RenameCampaign()
		{
			Campaign campaign = SelectedCampaign;
			if (campaign != null && new RenameCampaignDlg().Open(campaign) == DialogResult.OK)
			{
				m.Campaigns.Serialize();
				BindCampaigns(campaign);
			}
		}

		/// <summary>
		/// Deletes the selected message, or the selected campaign with its messages.
		/// </summary>
		public void Delete()
		{
			CampaignMessage message = SelectedMessage;
			Campaign campaign = SelectedCampaign;
			// SelectedCampaign is also set when a message is selected (it is the parent), so the
			// message check below decides what is deleted.
			if (campaign == null || Common.Dialogs.Question(Properties.messages.Are_you_sure_) != DialogResult.Yes)
				return;
			if (message != null)
			{
				campaign.Messages.Remove(message);
				message.DeleteDirectory();
			}
			else
			{
				// The campaign list is saved before the message folders are removed.
				m.Campaigns.Remove(campaign);
				m.Campaigns.Serialize();
				for (int i = 0; i < campaign.Messages.Count; i++)
					campaign.Messages[i].DeleteDirectory();
			}
			BindCampaigns();
		}

		/// <summary>
		/// Sends the selected message (to the addresses of TestEmailDlg for a test) and monitors it
		/// in SMTPProgressDlg; its Stop stops the sending.
		/// </summary>
		public void Send(bool test)
		{
			CampaignMessage message = SelectedMessage;
			if (message == null)
				return;
			if (test)
			{
				TestEmailDlg dlg = new TestEmailDlg();
				dlg.Open();
				if (dlg.DialogResult != DialogResult.OK)
					return;
				message.RecipientsSource.isTestSending = true;
			}
			message.SendType = MessageSendType.Send;
			message.StartSend();
			// OK from the progress dialog means Stop was pressed. The report is refreshed either
			// way.
			if (new SMTPProgressDlg().Open(message) == DialogResult.OK)
				message.StopSend();
			ShowReport(message);
		}
	
		private void Insert(TextBox into, string text)
		{
			// Replaces the selection, or inserts at the caret when nothing is selected.
			into.SelectedText = text;
		}

		/// <summary>
		/// Inserts a recipient field chosen in InsertAttributeDlg as [Field] into the subject or body.
		/// </summary>
		public void InsertField(TextBox into)
		{
			InsertAttributeDlg dlg = new InsertAttributeDlg();
			dlg.RecipientSource = SelectedMessage.RecipientsSource;
			if (dlg.ShowDialog(this) == DialogResult.OK)
				Insert(into, "[" + dlg.FieldName + "]");
		}

		/// <summary>
		/// Inserts a script call made in InsertScriptWizard as {{Name /parameter=Field}}.
		/// </summary>
		public void InsertScript(TextBox into)
		{
			InsertScriptWizard wizard = new InsertScriptWizard();
			wizard.RecipientSource = SelectedMessage.RecipientsSource;
			// The wizard is told whether the call goes into the subject or into the HTML.
			wizard.InsertAttributeInSubject = into == textBoxSubject;
			if (wizard.Open() == DialogResult.OK)
				Insert(into, "{{" + wizard.ScriptText + "}}");
		}

		/// <summary>
		/// The sender chosen in FromsDlg becomes the message's sender.
		/// </summary>
		public void ChooseSender()
		{
			FromsDlg dlg = new FromsDlg();
			// On cancel, or with no sender picked, the fields stay as they were. A new sender
			// reaches the message only through SaveMessage.
			if (dlg.Open(m.Settings.FromList) != DialogResult.OK || dlg.fromsBox.fromItem == null)
				return;
			textBoxFromName.Text = dlg.fromsBox.fromItem.Name;
			textBoxFromEmail.Text = dlg.fromsBox.fromItem.Email;
		}

		private void ListTemplates(ToolStripMenuItem menu, Action<Template> action)
		{
			Templates templates = new Templates();
			templates.Init();
			menu.DropDownItems.Clear();
			for (int i = 0; i < templates.Count; i++)
			{
				// Each iteration's own local is captured. Capturing i would make every item run
				// with the last value.
				Template template = templates[i];
				menu.DropDownItems.Add(template.Name, null, delegate { action(template); });
			}
		}

		public DialogResult EditTemplate(Template template, bool edit)
		{
			TemplateEditorDlg dlg = new TemplateEditorDlg();
			dlg.Bind(template, edit);
			if (edit)
				dlg.htmlEditorBox.Load(System.IO.Path.Combine(template.HTMLDirName, "Message.htm"));
			return dlg.ShowDialog(this);
		}

		/// <summary>
		/// Starts the selected message's HTML from the template's page.
		/// </summary>
		public void LoadTemplate(Template template)
		{
			// This replaces the editor's content. The message changes only when it is saved.
			htmlEditorBox.Load(System.IO.Path.Combine(template.HTMLDirName, "Message.htm"));
		}
	}
}
