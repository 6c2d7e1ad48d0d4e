extern alias MailerApp;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MailerApp::Mailer;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The Mailer started once as Program.Start does it, with its data folder in a temporary home
	/// and the shipped templates read from the tests' own data folder.
	/// </summary>
	public static class MailerHost
	{
		public static string Home;
		public static MainForm MainForm;

		static MailerHost()
		{
			Home = Path.Combine(Path.GetTempPath(), "mailer-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Home);
			AppDomain.CurrentDomain.ProcessExit += delegate { try { Directory.Delete(Home, true); } catch (IOException) {} };
			string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
			FileNames.TemplTrackingFileName = Path.Combine(data, "Tracking.mdb");
			FileNames.SendingResultsTemplate = Path.Combine(data, "SendingResults.mdb");
			FileNames.LogTemplate = Path.Combine(data, "log.mdb");
			Settings settings = Settings.Load(FileNames.Settings);
			settings.ShowWizardWhenStartApp = false;
			settings.Save();
			MainForm = Program.Start();
			MainForm.Show();
		}

		public static void Init()
		{
		}

		/// <summary>
		/// Runs action on the first visible form of type T once it opens (inside its modal loop).
		/// </summary>
		public static void Answer<T>(Action<T> action) where T : Form
		{
			Answer(f => f is T, f => action((T)f));
		}

		public static void Answer(Func<Form, bool> match, Action<Form> action)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
			timer.Tick += delegate
			{
				Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
				if (form == null)
					return;
				timer.Stop();
				timer.Dispose();
				action(form);
			};
			timer.Start();
		}

		/// <summary>
		/// Answers the next message box with the button of that text; hands on its text.
		/// </summary>
		public static void AnswerBox(string button, Action<string> text = null)
		{
			Answer(f => f.GetType().Name == "MessageBoxForm", f =>
			{
				if (text != null)
					text(Get<string>(f, "msgbox_text"));
				Get<Button[]>(f, "buttons").First(b => b != null && b.Text.Replace("&", "") == button).PerformClick();
			});
		}

		public static T Get<T>(object owner, string name)
		{
			for (Type t = owner.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (f != null)
					return (T)f.GetValue(owner);
			}
			throw new ArgumentException(name);
		}

		public static void Click(object owner, string name)
		{
			Get<Button>(owner, name).PerformClick();
		}

		public static void Wait(Func<bool> done, int seconds = 60)
		{
			for (DateTime until = DateTime.Now.AddSeconds(seconds); !done() && DateTime.Now < until; )
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			Assert.True(done());
		}
	}
}

namespace Tests
{
	/// <summary>
	/// Campaigns made, sent and reported from the main window, against SMTP servers on loopback.
	/// </summary>
	[Collection("Mailer")]
	public class MailerTests
	{
		MainForm form = MailerHost.MainForm;

		static string Temp(string name, params string[] lines)
		{
			string path = Path.Combine(MailerHost.Home, name);
			File.WriteAllLines(path, lines);
			return path;
		}

		/// <summary>
		/// Campaign wizard: name, sender (the Settings step), a contact list as recipients; then a
		/// second message for the campaign.
		/// </summary>
		Campaign NewCampaign(string name, string listName)
		{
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
					r.listBoxNames.SelectedItem = listName;
					r.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
				});
				MailerHost.Click(w, "buttonNext");
			});
			form.NewCampaign();
			return m.Campaigns[name];
		}

		[Fact]
		public void CampaignWizardMakesACampaignAndAMessage()
		{
			ContactLists.List list = m.listManager.NewList("Wizard list", "");
			m.listManager.ImportFromTextFile(Temp("wizard.txt", "cy@example.test", "dan@example.test"), list);

			Campaign campaign = NewCampaign("Spring", "Wizard list");
			Assert.Equal(1, campaign.Messages.Count);
			Assert.Equal(RecipientsSourceType.List, campaign.Messages[0].RecipientsSource.Type);
			Assert.Equal("Wizard list", campaign.Messages[0].RecipientsSource.Name);
			Assert.Equal(2, campaign.Messages[0].RecipientsCount);
			Assert.Equal("ann@sender.test", m.Settings.FromList[0].Email);

			MailerHost.Answer<CampaignWizard>(w =>
			{
				MailerHost.Answer<RecipientsWizard>(r =>
				{
					r.listBoxNames.SelectedItem = "Wizard list";
					r.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
				});
				MailerHost.Click(w, "buttonNext");
			});
			form.NewMessage();
			Assert.Equal(2, campaign.Messages.Count);
			Assert.Equal(2, Campaigns.Deserialize(FileNames.Campaigns)["Spring"].Messages.Count);
			Assert.Same(campaign.Messages[1], form.SelectedMessage);
		}
	}
}
