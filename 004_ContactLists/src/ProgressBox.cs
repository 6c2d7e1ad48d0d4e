using System.Windows.Forms;

namespace ContactLists
{
	/// <summary>
	/// A status line over a progress bar. The TS members may be set from a worker thread.
	/// </summary>
	public class ProgressBox : UserControl
	{
		private Label labelStatus = new Label();
		private ProgressBar progressBar = new ProgressBar();
		private delegate void SetDelegate();

		public ProgressBox()
		{
			labelStatus.SetBounds(8, 8, 340, 20);
			progressBar.SetBounds(8, 32, 340, 20);
			progressBar.Anchor = labelStatus.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
			Controls.AddRange(new Control[] { labelStatus, progressBar });
		}

		public int Maximum
		{
			set { progressBar.Maximum = value; }
		}

		/// <summary>
		/// Values past the maximum show as full.
		/// </summary>
		public int Value
		{
			get { return progressBar.Value; }
			set { progressBar.Value = value < 0 ? 0 : value > progressBar.Maximum ? progressBar.Maximum : value; }
		}

		public int MaximumTS
		{
			set { Run(delegate { Maximum = value; }); }
		}

		public int ValueTS
		{
			get { return value; }
			set
			{
				this.value = value;
				Run(delegate { Value = value; });
			}
		}
		private int value;

		public string StatusTS
		{
			set { Run(delegate { labelStatus.Text = value; }); }
		}

		private void Run(SetDelegate set)
		{
			if (InvokeRequired)
				Invoke(set);
			else
				set();
		}
	}
}
