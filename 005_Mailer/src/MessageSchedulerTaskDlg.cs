using System;
using System.Windows.Forms;

namespace Mailer
{
	/// <summary>
	/// Edits when one message is sent: the caller loads the task into schedulerTaskBox and saves
	/// it back on OK. A start time already gone by is refused.
	/// </summary>
	public class MessageSchedulerTaskDlg : Common.DialogBase
	{
		public SchedulerTaskBox schedulerTaskBox;
		protected Button buttonOk;
		protected Button buttonCancel;

		public MessageSchedulerTaskDlg(SchedulerTask schedulerTask) : this()
		{
		}

		protected MessageSchedulerTaskDlg()
		{
			this.schedulerTaskBox = new SchedulerTaskBox();
			this.buttonOk = new Button();
			this.buttonCancel = new Button();
			this.schedulerTaskBox.Dock = DockStyle.Top;
			this.buttonOk.Text = "OK";
			this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
			this.buttonCancel.Text = "Cancel";
			// Cancel closes the dialog directly. OK sets the result only after the checks below
			// pass.
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(360, 186);
			this.buttonOk.SetBounds(196, 156, 75, 23);
			this.buttonCancel.SetBounds(277, 156, 75, 23);
			this.Controls.AddRange(new Control[] { this.schedulerTaskBox, this.buttonOk, this.buttonCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Schedule";
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			// With "None" chosen, the time is not checked. Otherwise SetDataTime returning false
			// means the start time is refused.
			if (!schedulerTaskBox.radioButtonNone.Checked && !schedulerTaskBox.SetDataTime())
			{
				Common.Dialogs.Warning("The start time has already passed. Please choose a later time.");
				return;
			}
			// The base Save does nothing and returns true. An override that returns false keeps
			// the dialog open.
			if (Save())
				DialogResult = DialogResult.OK;
		}

		protected virtual bool Save()
		{
			return true;
		}
	}
}
