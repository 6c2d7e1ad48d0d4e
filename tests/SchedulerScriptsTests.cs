extern alias MailerApp;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MailerApp::Mailer;
using Xunit;

// The programs' globals are static: tests that start a program run one at a time.

namespace Tests
{
	/// <summary>
	/// The scheduler, scripts, merge fields, templates and senders, run from the main window.
	/// </summary>
	[Collection("Mailer")]
	public class SchedulerScriptsTests
	{
		MainForm form;

		public SchedulerScriptsTests()
		{
			MailerHost.Init();
			// StartTests closes a main window of its own, which m then still names.
			if (m.MainForm.IsDisposed)
			{
				MailerHost.MainForm = Program.Start();
				MailerHost.MainForm.Show();
			}
			form = MailerHost.MainForm;
		}

		static void Click(ToolBar toolBar, int button)
		{
			typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(toolBar, new object[] { new ToolBarButtonClickEventArgs(toolBar.Buttons[button]) });
		}

		static Script AddScript(string name, string text, params string[] parameters)
		{
			Script script = new Script { Name = name, Language = "JScript", Text = text };
			foreach (string parameter in parameters)
				script.Parameters.Add(parameter, "");
			m.Scripts.Add(script);
			return script;
		}

		/// <summary>
		/// A campaign made by the campaign wizard, its recipients a new list; its message selected.
		/// </summary>
		CampaignMessage NewMessage(string name, params string[] recipients)
		{
			string file = Path.Combine(MailerHost.Home, name + ".txt");
			File.WriteAllLines(file, recipients);
			m.listManager.ImportFromTextFile(file, m.listManager.NewList(name, ""));
			MailerHost.Answer<CampaignWizard>(w =>
			{
				MailerHost.Get<TextBox>(w, "textBoxCampaignName").Text = name;
				MailerHost.Click(w, "buttonNext");
				if (m.Settings.FromList.Count == 0)
				{
					MailerHost.Click(w, "buttonPrev");
					MailerHost.Get<TextBox>(w, "textBoxNameFrom").Text = "Ann Sender";
					MailerHost.Get<TextBox>(w, "textBoxMailFrom").Text = "ann@sender.test";
					MailerHost.Click(w, "buttonNext");
				}
				MailerHost.Get<RadioButton>(w, "radioButtonList").Checked = true;
				MailerHost.Answer<RecipientsWizard>(r =>
				{
					r.listBoxNames.SelectedItem = name;
					r.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
				});
				MailerHost.Click(w, "buttonNext");
			});
			form.NewCampaign();
			form.textBoxSubject.Text = "News";
			form.htmlEditorBox.textBox.Text = "<p>Hello</p>";
			return form.SelectedMessage;
		}

		static SmtpServer Relay()
		{
			SmtpServer relay = new SmtpServer();
			Network.SMTP.SMTPSettings smtp = m.Settings.SMTPSettings;
			smtp.SendingMode = Network.SMTP.SendingMode.SMTPRelay;
			smtp.RelayServers.Clear();
			smtp.RelayServers.Add(new Network.SMTP.RelayServer { Host = "127.0.0.1", Port = relay.Port });
			return relay;
		}

		void Send(CampaignMessage message)
		{
			form.SaveMessage();
			MailerHost.Answer<SMTPProgressDlg>(dlg =>
			{
				MailerHost.Wait(() => message.manager.thread == null || !message.manager.thread.IsAlive);
				dlg.Close();
			});
			form.Send(false);
		}

		[Fact]
		public void ScriptIsWrittenInTheScriptsScreenAndSaved()
		{
			string name = "Greeting" + m.Scripts.Count, warning = null;
			MailerHost.Answer<ScriptDlg>(dlg =>
			{
				MailerHost.Get<ComboBox>(dlg, "CBLanguage").Text = "JScript";
				MailerHost.Get<TextBox>(dlg, "textBoxEdit").Text = "'Dear ' + Parameters(\"who\")";
				MailerHost.AnswerBox("OK", text => warning = text);
				Click(MailerHost.Get<ToolBar>(dlg, "ToolBaredit"), 0);
				MailerHost.Wait(() => warning != null);
				MailerHost.Get<TextBox>(dlg, "textBoxName").Text = name;
				Click(MailerHost.Get<ToolBar>(dlg, "ToolBaredit"), 0);
			});
			Click(form.scriptsBox.toolBar, 0);

			Assert.Equal("You must enter name of script", warning);
			Parameters values = new Parameters();
			values.Add("who", "Ann");
			Assert.Equal("Dear Ann", Scripts.Deserialize(FileNames.Scripts)[name].Run(values));
			Assert.Equal(name, form.scriptsBox.listView.Items[form.scriptsBox.listView.Items.Count - 1].Text);
		}

		[Fact]
		public void ScriptValueLandsInEachRecipientsMessage()
		{
			AddScript("Dear", "'Dear ' + Parameters(\"Email\")", "Email");
			CampaignMessage message = NewMessage("Scripted", "ann@a.test", "bob@b.test");
			MailerHost.Answer<InsertScriptWizard>(w =>
			{
				MailerHost.Get<ComboBox>(w, "comboBoxSelectScript").SelectedItem = "Dear";
				MailerHost.Click(w, "buttonNext");
				MailerHost.Click(w, "buttonNext");
			});
			form.InsertScript(form.htmlEditorBox.textBox);
			Assert.Contains("{{Dear /Email=Email}}", form.htmlEditorBox.textBox.Text);

			using (SmtpServer relay = Relay())
			{
				Send(message);
				Assert.Contains("Dear ann@a.test", relay.Received("ann@a.test"));
				Assert.Contains("Dear bob@b.test", relay.Received("bob@b.test"));
			}
		}

		[Fact]
		public void EmptyScriptValueStopsTheSendWithItsMessage()
		{
			AddScript("Nothing", "''");
			CampaignMessage message = NewMessage("Unscripted", "cy@c.test");
			form.htmlEditorBox.textBox.Text = "<p>{{Nothing}}</p>";
			string error = null;
			using (SmtpServer relay = Relay())
			{
				MailerHost.AnswerBox("OK", text => error = text);
				Send(message);
				Assert.Null(relay.Received("cy@c.test"));
			}
			Assert.Contains("Some values generated by script was empty", error);
		}

		[Fact]
		public void MergeFieldIsReplacedPerRecipient()
		{
			CampaignMessage message = NewMessage("Merged", "dan@d.test", "eve@e.test");
			MailerHost.Answer<InsertAttributeDlg>(dlg =>
			{
				MailerHost.Get<ComboBox>(dlg, "ComboBox").SelectedItem = "Email";
				MailerHost.Click(dlg, "OkSendTobtn");
			});
			form.textBoxSubject.Text = "News for ";
			form.textBoxSubject.SelectionStart = form.textBoxSubject.Text.Length;
			form.InsertField(form.textBoxSubject);
			Assert.Equal("News for [Email]", form.textBoxSubject.Text);

			using (SmtpServer relay = Relay())
			{
				Send(message);
				Assert.Contains("Subject: News for dan@d.test", relay.Received("dan@d.test"));
				Assert.Contains("Subject: News for eve@e.test", relay.Received("eve@e.test"));
			}
		}

		[Fact]
		public void MessageIsSentWhenItsScheduledTimeComes()
		{
			CampaignMessage message = NewMessage("Scheduled", "fay@f.test");
			form.SaveMessage();
			form.treeView.SelectedNode = form.treeView.Nodes.Cast<TreeNode>().First(n => n.Tag == form.schedulerBox);
			MailerHost.Answer<SchedulerTaskDlg>(dlg =>
			{
				dlg.comboBoxCampaign.SelectedItem = "Scheduled";
				dlg.schedulerTaskBox.radioButtonOnce.Checked = true;
				MailerHost.Get<DateTimePicker>(dlg.schedulerTaskBox, "DTPStartTimeTime").Value = DateTime.Now.AddSeconds(2);
				MailerHost.Get<Button>(dlg, "buttonOk").PerformClick();
			});
			Click(form.schedulerBox.TBFirst, 0);
			Assert.True(message.SchedulerTask.Scheduled);
			Assert.Contains(form.schedulerBox.ListViewShedules.Items.Cast<ListViewItem>(), i => i.Tag == message);

			Scheduler scheduler = new Scheduler();
			using (SmtpServer relay = Relay())
			{
				scheduler.Start();
				MailerHost.Wait(() => relay.Received("fay@f.test") != null);
				scheduler.Stop();
			}
			Assert.True(message.SchedulerTask.Sent);
		}

		[Fact]
		public void TemplateIsSavedAndAMessageMadeFromIt()
		{
			FileNames.UserImage = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "User Image.JPG");
			MailerHost.Answer<TemplateEditorDlg>(dlg =>
			{
				dlg.htmlEditorBox.textBox.Text = "<p>Spring offers</p>";
				MailerHost.Answer<Common.EnterNameDlg>(d =>
				{
					d.textBoxName.Text = "Spring";
					MailerHost.Click(d, "buttonOK");
				});
				Click(MailerHost.Get<ToolBar>(dlg, "toolBar"), 1);
			});
			Assert.Equal(DialogResult.OK, form.EditTemplate(new Template(), false));

			string warning = null;
			MailerHost.Answer<TemplateEditorDlg>(dlg =>
			{
				MailerHost.Answer<Common.EnterNameDlg>(d =>
				{
					d.textBoxName.Text = "Spring";
					MailerHost.AnswerBox("OK", text =>
					{
						warning = text;
						MailerHost.Answer<Common.EnterNameDlg>(again => MailerHost.Click(again, "buttonCancel"));
					});
					MailerHost.Click(d, "buttonOK");
				});
				Click(MailerHost.Get<ToolBar>(dlg, "toolBar"), 1);
				dlg.Close();
			});
			form.EditTemplate(new Template(), false);
			Assert.Contains("Template already exists!", warning);

			Templates templates = new Templates();
			templates.Init();
			CampaignMessage message = NewMessage("Templated", "gil@g.test");
			form.LoadTemplate(templates["Spring"]);
			form.SaveMessage();
			Assert.Contains("Spring offers", message.Message.HTMLBody);
		}

		[Fact]
		public void SenderIsAddedAndChosen()
		{
			NewMessage("Sender", "hal@h.test");
			int count = m.Settings.FromList.Count;
			string warning = null;
			MailerHost.Answer<FromsDlg>(dlg =>
			{
				dlg.fromsBox.textBoxName.Text = "Sales";
				dlg.fromsBox.textBoxEmail.Text = "sales at shop.test";
				MailerHost.AnswerBox("OK", text => warning = text);
				dlg.fromsBox.buttonAdd.PerformClick();
				MailerHost.Wait(() => warning != null);
				dlg.fromsBox.textBoxEmail.Text = "sales@shop.test";
				dlg.fromsBox.buttonAdd.PerformClick();
				MailerHost.Click(dlg, "buttonOk");
			});
			form.ChooseSender();

			Assert.Equal("Please enter a valid e-mail address.", warning);
			Assert.Equal("sales@shop.test", form.textBoxFromEmail.Text);
			Assert.Equal("Sales", form.textBoxFromName.Text);
			Assert.Equal(count + 1, Settings.Load(FileNames.Settings).FromList.Count);
		}
	}
}
