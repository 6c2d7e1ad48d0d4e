using System;
using System.Collections;
using System.Windows.Forms;

namespace Mailer
{
	/// <summary>
	/// Runs a script on parameter values the user types and shows its value or its error.
	/// </summary>
	public class TestScriptsDlg : Common.DialogBase
	{
		public DataGridView gridParameters;
		public TextBox textBoxResult;
		public Button buttonRun;
		private Button buttonClose;
		private Script script;

		public TestScriptsDlg()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.gridParameters = new DataGridView();
			this.textBoxResult = new TextBox();
			this.buttonRun = new Button();
			this.buttonClose = new Button();
			this.gridParameters.Dock = DockStyle.Top;
			this.gridParameters.Height = 150;
			this.gridParameters.AllowUserToAddRows = false;
			this.gridParameters.Columns.Add("Name", "Parameter");
			this.gridParameters.Columns.Add("Value", "Value");
			this.gridParameters.Columns[0].ReadOnly = true;
			this.textBoxResult.Multiline = true;
			this.textBoxResult.ReadOnly = true;
			this.textBoxResult.ScrollBars = ScrollBars.Both;
			this.textBoxResult.SetBounds(4, 156, 392, 100);
			this.buttonRun.Text = "Run";
			this.buttonRun.SetBounds(240, 264, 75, 23);
			this.buttonRun.Click += new EventHandler(this.buttonRun_Click);
			this.buttonClose.Text = "Close";
			this.buttonClose.DialogResult = DialogResult.Cancel;
			this.buttonClose.SetBounds(321, 264, 75, 23);
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(400, 292);
			this.Controls.AddRange(new Control[] { this.gridParameters, this.textBoxResult, this.buttonRun, this.buttonClose });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Test script";
		}

		public void Open(Script script, ArrayList parameterNames)
		{
			this.script = script;
			gridParameters.Rows.Clear();
			foreach (string name in parameterNames)
				gridParameters.Rows.Add(name, "");
			textBoxResult.Text = "";
			// Modal; returns when the dialog is closed.
			ShowDialog();
		}

		private void buttonRun_Click(object sender, EventArgs e)
		{
			// Commits a cell still being edited, so the value just typed is read.
			gridParameters.EndEdit();
			Parameters parameters = new Parameters();
			foreach (DataGridViewRow row in gridParameters.Rows)
				parameters.Add((string)row.Cells[0].Value, Convert.ToString(row.Cells[1].Value));
			try
			{
				textBoxResult.Text = script.Run(parameters);
			}
			catch (Exception ex)
			{
				// The error is shown, not thrown, and the dialog stays open.
				textBoxResult.Text = ex.Message;
			}
		}
	}
}
