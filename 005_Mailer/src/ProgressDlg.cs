using System.Threading;
using System.Windows.Forms;

namespace Mailer
{
	/// <summary>
	/// Shows that a long job runs: Start runs the job on a thread of its own and shows the window
	/// until the caller hides it.
	/// </summary>
	public class ProgressDlg : Form
	{
		private Label labelText;
		private ProgressBar progressBar;

		public ProgressDlg()
		{
			labelText = new Label();
			labelText.Dock = DockStyle.Top;
			progressBar = new ProgressBar();
			progressBar.Dock = DockStyle.Bottom;
			progressBar.Style = ProgressBarStyle.Marquee;
			Controls.Add(labelText);
			Controls.Add(progressBar);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new System.Drawing.Size(300, 60);
			ControlBox = false;
			ShowInTaskbar = false;
		}

		public void Start(ThreadStart threadStart, string text)
		{
			Text = labelText.Text = text;
			Thread thread = new Thread(threadStart);
			thread.Name = text;
			thread.IsBackground = true;
			thread.Start();
			Show(m.MainForm);
		}
	}
}
