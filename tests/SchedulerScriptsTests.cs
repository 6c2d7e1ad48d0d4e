extern alias MailerApp;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using MailerApp::Mailer;
using Xunit;

// The programs' globals are static: tests that start a program run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// The Mailer's scheduler, scripts, merge fields, templates and senders, run as its main window
	/// runs them; modal windows are answered as a user would.
	/// </summary>
	public class SchedulerScriptsTests : IDisposable
	{
		public SchedulerScriptsTests()
		{
			Program.Start().Show();
		}

		public void Dispose()
		{
			m.MainForm.Close();
		}

		/// <summary>
		/// Runs each step on the next window that opens (a modal dialog or a message box), once shown.
		/// </summary>
		private static void OnWindows(params Action<Form>[] steps)
		{
			Queue<Action<Form>> queue = new Queue<Action<Form>>(steps);
			HashSet<Form> seen = new HashSet<Form>();
			foreach (Form form in Application.OpenForms)
				seen.Add(form);
			EventHandler idle = null;
			idle = delegate
			{
				foreach (Form form in Application.OpenForms)
					if (form.Visible && seen.Add(form))
					{
						if (queue.Count == 1)
							Application.Idle -= idle;
						queue.Dequeue()(form);
						return;
					}
			};
			Application.Idle += idle;
		}

		private static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true)[0];
		}

		private static void Click(ToolBar toolBar, int button)
		{
			typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(toolBar, new object[] { new ToolBarButtonClickEventArgs(toolBar.Buttons[button]) });
		}

		[Fact]
		public void ScriptIsWrittenInScriptsBoxSavedAndRun()
		{
			ScriptsBox box = new ScriptsBox();
			box.Bind(m.Scripts);
			int count = m.Scripts.Count;
			string name = "Greeting" + Guid.NewGuid().ToString("N");
			bool warned = false;
			OnWindows(dlg =>
			{
				Find<ComboBox>(dlg, "CBLanguage").Text = "JScript";
				Find<TextBox>(dlg, "textBoxEdit").Text = "'Dear ' + Parameters(\"who\")";
				Click(Find<ToolBar>(dlg, "ToolBaredit"), 0);
				Assert.NotEqual(DialogResult.OK, dlg.DialogResult);
				Assert.Equal(count, m.Scripts.Count);
				Find<TextBox>(dlg, "textBoxName").Text = name;
				Click(Find<ToolBar>(dlg, "ToolBaredit"), 0);
			}, warning => { warned = true; warning.Close(); });
			Click(box.toolBar, 0);

			Assert.True(warned);

			Assert.Equal(count + 1, m.Scripts.Count);
			Script script = Scripts.Deserialize(FileNames.Scripts)[name];
			Parameters parameters = new Parameters();
			parameters.Add("who", "Ann");
			Assert.Equal("Dear Ann", script.Run(parameters));
		}
	
		[Fact]
		public void SenderIsAddedAndChosen()
		{
			int count = m.Settings.FromList.Count;
			FromsDlg dlg = new FromsDlg();
			bool warned = false;
			OnWindows(form =>
			{
				dlg.fromsBox.textBoxName.Text = "Sales";
				dlg.fromsBox.textBoxEmail.Text = "sales at shop.example";
				dlg.fromsBox.buttonAdd.PerformClick();
				Assert.Equal(count, m.Settings.FromList.Count);
				dlg.fromsBox.textBoxEmail.Text = "sales@shop.example";
				dlg.fromsBox.buttonAdd.PerformClick();
				Find<Button>(dlg, "buttonOk").PerformClick();
			}, warning => { warned = true; warning.Close(); });
			Assert.Equal(DialogResult.OK, dlg.Open(m.Settings.FromList));

			Assert.True(warned);
			Assert.Equal("sales@shop.example", dlg.fromsBox.fromItem.Email);
			Assert.Equal(count + 1, Settings.Load(FileNames.Settings).FromList.Count);
		}
	}
}
