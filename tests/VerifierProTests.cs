extern alias VerifierApp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VerifierApp::VerifierPro;
using Xunit;

// The programs' globals (m, StaticCommon) are process-wide: their tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// VerifierPro's jobs, started as its Program does, with its files in a folder of their own.
	/// </summary>
	public class VerifierProTests
	{
		public VerifierProTests()
		{
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
			Program.Start().Show();
		}

		/// <summary>
		/// Runs job and, while it waits on modal windows, hands each to answer; message boxes are
		/// closed and their texts returned.
		/// </summary>
		static List<string> Answering(Action<Form> answer, Action job)
		{
			List<string> messages = new List<string>();
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
					if (form.GetType().Name == "MessageBoxForm")
					{
						messages.Add((string)form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form));
						form.Close();
					}
					else
						form.BeginInvoke(new Action(() => answer(form)));
			};
			timer.Start();
			job();
			timer.Stop();
			return messages;
		}

		[Fact]
		public void DomainRuleWithNoDomainIsRefused()
		{
			DomainRulesBox box = new DomainRulesBox();
			box.Bind(m.DomainRules);
			bool refused = false;
			List<string> messages = Answering(form =>
			{
				DomainRuleDlg dlg = (DomainRuleDlg)form;
				dlg.comboBoxAction.SelectedIndex = (int)DomainAction.MarkGood;
				if (refused)
					dlg.Close();
				else
				{
					refused = true;
					dlg.buttonOK.PerformClick();
				}
			}, box.Add);
			Assert.Equal(new[] { "Please, enter domain!" }, messages);
			Assert.Empty(m.DomainRules);
			Assert.Equal(0, box.listView.Items.Count);
		}
	}
}
