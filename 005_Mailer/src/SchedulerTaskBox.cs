/*
 * A control that edits a SchedulerTask. Three radio buttons choose none, once or repeatedly, two
 * pickers give the start date and time of day, and a number with a unit gives the repeat step.
 * LoadTime copies a task into the controls, SaveTime writes the controls back to a task, and
 * SetDataTime checks that the chosen start is not in the past. The radio handlers enable or
 * disable the pickers and the step controls. A second dialog collects test email addresses and
 * stores them in the settings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Mailer;


namespace Mailer
{
	public class SchedulerTaskBox : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Supplies only the time of day, while DTPStartTime supplies only the date; SaveTime and
		/// SetDataTime join the two.
		/// </summary>
		private System.Windows.Forms.DateTimePicker DTPStartTimeTime;		
		private System.Windows.Forms.DateTimePicker DTPStartTime;
		private System.Windows.Forms.NumericUpDown nupTimeStep;
		private System.Windows.Forms.ComboBox cbTypeInterval;
		public System.Windows.Forms.RadioButton radioButtonOnce;
		private System.Windows.Forms.RadioButton radioButtonRrepeatedly;
		public System.Windows.Forms.RadioButton radioButtonNone;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set by LoadTime to the task last loaded; SaveTime writes to its argument instead.
		/// </summary>
		public SchedulerTask SchedulerTask;
		public SchedulerTaskBox()
		{
			InitializeComponent();
			DTPStartTime.Value = DateTime.Now;
			DTPStartTimeTime.Value = DateTime.Now;
			cbTypeInterval.Text = "Day";
			// None is checked in InitializeComponent before its handler is attached, so the
			// handler is called here to disable the pickers and step controls to match.
			radioButtonNone_CheckedChanged(null, null);
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SchedulerTaskBox));
            this.DTPStartTimeTime = new System.Windows.Forms.DateTimePicker();
            this.DTPStartTime = new System.Windows.Forms.DateTimePicker();
            this.nupTimeStep = new System.Windows.Forms.NumericUpDown();
            this.cbTypeInterval = new System.Windows.Forms.ComboBox();
            this.radioButtonOnce = new System.Windows.Forms.RadioButton();
            this.radioButtonRrepeatedly = new System.Windows.Forms.RadioButton();
            this.radioButtonNone = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.nupTimeStep)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // DTPStartTimeTime
            // 
            this.DTPStartTimeTime.AccessibleDescription = null;
            this.DTPStartTimeTime.AccessibleName = null;
            resources.ApplyResources(this.DTPStartTimeTime, "DTPStartTimeTime");
            this.DTPStartTimeTime.BackgroundImage = null;
            this.DTPStartTimeTime.CalendarFont = null;
            this.DTPStartTimeTime.Font = null;
            this.DTPStartTimeTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.DTPStartTimeTime.Name = "DTPStartTimeTime";
            this.DTPStartTimeTime.ShowUpDown = true;
            this.DTPStartTimeTime.Value = new System.DateTime(2003, 4, 22, 0, 0, 0, 0);
            // 
            // DTPStartTime
            // 
            this.DTPStartTime.AccessibleDescription = null;
            this.DTPStartTime.AccessibleName = null;
            this.DTPStartTime.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            resources.ApplyResources(this.DTPStartTime, "DTPStartTime");
            this.DTPStartTime.BackgroundImage = null;
            this.DTPStartTime.CalendarFont = null;
            this.DTPStartTime.Font = null;
            this.DTPStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.DTPStartTime.Name = "DTPStartTime";
            this.DTPStartTime.Value = new System.DateTime(2005, 5, 10, 0, 0, 0, 0);
            // 
            // nupTimeStep
            // 
            this.nupTimeStep.AccessibleDescription = null;
            this.nupTimeStep.AccessibleName = null;
            resources.ApplyResources(this.nupTimeStep, "nupTimeStep");
            this.nupTimeStep.Font = null;
            this.nupTimeStep.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.nupTimeStep.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nupTimeStep.Name = "nupTimeStep";
            this.nupTimeStep.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cbTypeInterval
            // 
            this.cbTypeInterval.AccessibleDescription = null;
            this.cbTypeInterval.AccessibleName = null;
            resources.ApplyResources(this.cbTypeInterval, "cbTypeInterval");
            this.cbTypeInterval.BackgroundImage = null;
            this.cbTypeInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTypeInterval.Font = null;
            this.cbTypeInterval.Items.AddRange(new object[] {
            resources.GetString("cbTypeInterval.Items"),
            resources.GetString("cbTypeInterval.Items1"),
            resources.GetString("cbTypeInterval.Items2"),
            resources.GetString("cbTypeInterval.Items3")});
            this.cbTypeInterval.Name = "cbTypeInterval";
            // 
            // radioButtonOnce
            // 
            this.radioButtonOnce.AccessibleDescription = null;
            this.radioButtonOnce.AccessibleName = null;
            resources.ApplyResources(this.radioButtonOnce, "radioButtonOnce");
            this.radioButtonOnce.BackgroundImage = null;
            this.radioButtonOnce.Font = null;
            this.radioButtonOnce.Name = "radioButtonOnce";
            // 
            // radioButtonRrepeatedly
            // 
            this.radioButtonRrepeatedly.AccessibleDescription = null;
            this.radioButtonRrepeatedly.AccessibleName = null;
            resources.ApplyResources(this.radioButtonRrepeatedly, "radioButtonRrepeatedly");
            this.radioButtonRrepeatedly.BackgroundImage = null;
            this.radioButtonRrepeatedly.Font = null;
            this.radioButtonRrepeatedly.Name = "radioButtonRrepeatedly";
            this.radioButtonRrepeatedly.CheckedChanged += new System.EventHandler(this.radioButtonRrepeatedly_CheckedChanged);
            // 
            // radioButtonNone
            // 
            this.radioButtonNone.AccessibleDescription = null;
            this.radioButtonNone.AccessibleName = null;
            resources.ApplyResources(this.radioButtonNone, "radioButtonNone");
            this.radioButtonNone.BackgroundImage = null;
            this.radioButtonNone.Checked = true;
            this.radioButtonNone.Font = null;
            this.radioButtonNone.Name = "radioButtonNone";
            this.radioButtonNone.TabStop = true;
            this.radioButtonNone.CheckedChanged += new System.EventHandler(this.radioButtonNone_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Controls.Add(this.nupTimeStep);
            this.groupBox1.Controls.Add(this.cbTypeInterval);
            this.groupBox1.Controls.Add(this.radioButtonOnce);
            this.groupBox1.Controls.Add(this.radioButtonRrepeatedly);
            this.groupBox1.Controls.Add(this.radioButtonNone);
            this.groupBox1.Font = null;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.AccessibleDescription = null;
            this.groupBox2.AccessibleName = null;
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.BackgroundImage = null;
            this.groupBox2.Controls.Add(this.DTPStartTimeTime);
            this.groupBox2.Controls.Add(this.DTPStartTime);
            this.groupBox2.Font = null;
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // SchedulerTaskBox
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Font = null;
            this.Name = "SchedulerTaskBox";
            ((System.ComponentModel.ISupportInitialize)(this.nupTimeStep)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
		
		public void DefaultControlsValue()
		{
			nupTimeStep.Value = 1;
			cbTypeInterval.Text = "Day";
			// Checking Once unchecks None in the same group, which fires the None handler and
			// enables the date pickers.
			radioButtonOnce.Checked = true;
		}

		public void LoadTime(SchedulerTask SchedulerTask)
		{
			this.SchedulerTask = SchedulerTask;
			// Enabled maps to Once here; Repeatedly is chosen further down only for a scheduled
			// task.
			if(SchedulerTask.Enabled)
				radioButtonOnce.Checked = true;
			else
				radioButtonNone.Checked=true;
			if(SchedulerTask.Scheduled)
			{
				TimeSpan hour = new TimeSpan(1,0,0,0);//1 day
				TimeSpan hour59 = new TimeSpan(0, 0, 59, 0);
				// Steps longer than 59 minutes and shorter than one day show as hours, using only
				// the Hours part, so 90 minutes shows as 1 Hour.
				if(SchedulerTask.TimeStep<hour && SchedulerTask.TimeStep>hour59)
				{

					cbTypeInterval.Text = "Hour";
					nupTimeStep.Value = SchedulerTask.TimeStep.Hours;
				}
				else
				{
					hour = new TimeSpan(0,1,0,0);//1 hour
					hour59 = new TimeSpan(0, 0, 0, 59);
					// Steps longer than 59 seconds and shorter than one hour show as minutes, so
					// exactly 59 minutes lands here as 59 Minute.
					if(SchedulerTask.TimeStep<hour && SchedulerTask.TimeStep>hour59)
					{
						cbTypeInterval.Text = "Minute";
						nupTimeStep.Value = SchedulerTask.TimeStep.Minutes;
					}
					else
					{
						hour = new TimeSpan(0,0,1,0);//1 min
						// Steps under one minute show as seconds; a zero step would set the
						// spinner below its minimum of 1, which NumericUpDown rejects with an
						// exception.
						if(SchedulerTask.TimeStep<hour)
						{
							cbTypeInterval.Text = "Second";
							nupTimeStep.Value = SchedulerTask.TimeStep.Seconds;
						}
						else
						{
							// Steps of one day or more show only their Days part, so 36 hours
							// shows as 1 Day.
							cbTypeInterval.Text = "Day";
							nupTimeStep.Value = SchedulerTask.TimeStep.Days;
						}
					}
				}
				if(SchedulerTask.Repeatedly && SchedulerTask.Enabled)
				{
					radioButtonRrepeatedly.Checked = true;
					// The next start is recomputed before StartTime is copied into the pickers
					// below.
					SchedulerTask.CreteNextStartTime();
				}
				// Called directly so the step controls match the buttons even when no
				// CheckedChanged event fired.
				radioButtonRrepeatedly_CheckedChanged(null, null);
				DTPStartTime.Value= SchedulerTask.StartTime;
				DTPStartTimeTime.Value = SchedulerTask.StartTime;
			}
			else
			{
				DTPStartTime.Value = DateTime.Now;
				DTPStartTimeTime.Value = DateTime.Now.AddMinutes(1);
			}
		}

		public void SaveTime(SchedulerTask SchedulerTask)
		{
			try
			{
				// Any choice other than None sets both Enabled and Scheduled; None clears only
				// Enabled and leaves Scheduled unchanged.
				if(radioButtonNone.Checked==false)
				{
					SchedulerTask.Enabled = true;
					SchedulerTask.Scheduled = true;
				}
				else
				{
					SchedulerTask.Enabled = false;
				}
				// The step is taken as days first and replaced for the other units, so a step of 5
				// with Minute gives 5 minutes and any unrecognised text counts as days.
				SchedulerTask.TimeStep = new TimeSpan((int)nupTimeStep.Value, 0, 0, 0);
				if(cbTypeInterval.Text=="Hour")
				{
					SchedulerTask.TimeStep = new TimeSpan(0, (int)nupTimeStep.Value, 0, 0);
				}
				else if(cbTypeInterval.Text=="Minute")
				{
					SchedulerTask.TimeStep = new TimeSpan(0,0, (int)nupTimeStep.Value, 0);
				}
				else if(cbTypeInterval.Text=="Second")
				{
					SchedulerTask.TimeStep = new TimeSpan(0,0, 0, (int)nupTimeStep.Value);
				}
				// The date comes from one picker and the time of day from the other.
				SchedulerTask.StartTime= new DateTime(DTPStartTime.Value.Year, DTPStartTime.Value.Month, DTPStartTime.Value.Day, DTPStartTimeTime.Value.Hour, DTPStartTimeTime.Value.Minute, DTPStartTimeTime.Value.Second, DTPStartTimeTime.Value.Millisecond);
				if(radioButtonRrepeatedly.Checked)
				{
					SchedulerTask.Repeatedly = true;
					SchedulerTask.Sent = false;
				}
				else
				{
					SchedulerTask.Repeatedly = false;
				}
			}
			catch(Exception exception)
			{
				// Exceptions are reported and not rethrown, so the task keeps any fields set
				// before the failure.
				Common.ExMgr.Error(exception);
			}
		}

		/// <summary>
		/// Returns true when the combined start is less than 20 seconds in the past; a start of
		/// 12:00:00 passes at 12:00:15 and fails at 12:00:30.
		/// </summary>
		public bool SetDataTime()
		{
			DateTime dateTimeNearest;
			DateTime dateTime = DTPStartTime.Value;
			dateTimeNearest = new DateTime(dateTime.Year, DTPStartTime.Value.Month, DTPStartTime.Value.Day,DTPStartTimeTime.Value.Hour, DTPStartTimeTime.Value.Minute, DTPStartTimeTime.Value.Second,DTPStartTimeTime.Value.Millisecond);
			if(dateTimeNearest.AddSeconds(20)>DateTime.Now)
				return true;
		    return false;
		}
		private void radioButtonRrepeatedly_CheckedChanged(object sender, EventArgs e)
		{
			// The step controls are usable only for repeated sending.
			if(radioButtonRrepeatedly.Checked == true)
			{
				nupTimeStep.Enabled = true;
				cbTypeInterval.Enabled = true;
			}
			else
			{
				nupTimeStep.Enabled = false;
				cbTypeInterval.Enabled = false;
			}
		}
		
		public void radioButtonNone_CheckedChanged(object sender, EventArgs e)
		{
			// Leaving None enables the pickers and lets the Repeatedly handler decide the step
			// controls; choosing None disables all four.
			if(radioButtonNone.Checked==false)
			{
				DTPStartTime.Enabled = true;
				DTPStartTimeTime.Enabled = true;
				radioButtonRrepeatedly_CheckedChanged(null, null);
			}
			else
			{
				DTPStartTime.Enabled = false;
				DTPStartTimeTime.Enabled = false;
				cbTypeInterval.Enabled = false;
				nupTimeStep.Enabled = false;
			}
		}
	}

	public class TestEmailDlg : Common.DialogBase
	{
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label LineTop;
		private System.Windows.Forms.Button buttonSend;
		private System.Windows.Forms.TextBox EmailtextBox;
		private System.Windows.Forms.Label label2;
		private System.ComponentModel.IContainer components;
		public TestEmailDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TestEmailDlg));
            this.buttonSend = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.LineTop = new System.Windows.Forms.Label();
            this.EmailtextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonSend
            // 
            this.buttonSend.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonSend, "buttonSend");
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.Controls.Add(this.label1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // LineTop
            // 
            this.LineTop.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.LineTop, "LineTop");
            this.LineTop.Name = "LineTop";
            // 
            // EmailtextBox
            // 
            resources.ApplyResources(this.EmailtextBox, "EmailtextBox");
            this.EmailtextBox.Name = "EmailtextBox";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // TestEmailDlg
            // 
            this.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.Appearance.Options.UseFont = true;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.EmailtextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.LineTop);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSend);
            this.Name = "TestEmailDlg";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		public void Open()
		{
			// The stored addresses are filled in only if FindEmails finds at least one address in
			// them.
			if(Common.EmailTools.FindEmails(m.Settings.testEmailCollection).Count > 0 )
			{
				EmailtextBox.Text = m.Settings.testEmailCollection;
			}
			EmailtextBox.Select();
			// The dialog's result is not returned, so callers read DialogResult after it closes.
			ShowDialog();
		}

		private void buttonSend_Click(object sender, System.EventArgs e)
		{
			// Only empty text is rejected, and setting DialogResult to None keeps the dialog open
			// even though this button's DialogResult is OK.
			if(EmailtextBox.Text.Length == 0)
			{
				Common.Dialogs.ThreadSafeWarning(this, Mailer.Properties.messages.Enter_a_valid_email_address);
				this.DialogResult = DialogResult.None;
				EmailtextBox.Select();
				return;
			}
			// Non-empty text is saved as typed, with no check of the addresses.
			m.Settings.testEmailCollection = EmailtextBox.Text;
			m.Settings.Save();
			this.DialogResult = DialogResult.OK;
		}
	}
}
