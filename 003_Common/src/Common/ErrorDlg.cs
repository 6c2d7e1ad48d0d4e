/*
 * Shows an error message in a modal, top-most dialog that Enter closes with OK, and lets the user
 * open the stored exception in ExceptionDlg or pass the message and its description to a
 * bug-report handler. Open fills the text box, the exception and the description before
 * ShowDialog; the two button handlers read those fields later.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using System.Resources;
using System.Text;
using DevExpress.XtraEditors;

namespace Common
{
	public class ErrorDlg : XtraForm
	{
		private System.Windows.Forms.Button buttonOk;
		protected internal System.Windows.Forms.TextBox textBoxMessage;
		private System.Windows.Forms.Button buttonException;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button buttonSendBugReport;
		private System.Windows.Forms.ToolTip toolTip;
		private System.ComponentModel.IContainer components;

		private System.Exception ex;
		private string message_desc;
		/// <summary>
		/// Static, so one handler assigned anywhere serves every instance; while it is null the
		/// send button does nothing.
		/// </summary>
		public static Common.delegateSendBugReport handlerSendBugReport;

		#region Constructor and main procedures

		/// <summary>
		/// Constructor
		/// </summary>
		public ErrorDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Common.ErrorDlg));
			this.buttonOk = new System.Windows.Forms.Button();
			this.textBoxMessage = new System.Windows.Forms.TextBox();
			this.buttonException = new System.Windows.Forms.Button();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.label4 = new System.Windows.Forms.Label();
			this.buttonSendBugReport = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// buttonOk
			// 
			this.buttonOk.AccessibleDescription = null;
			this.buttonOk.AccessibleName = null;
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.BackColor = System.Drawing.SystemColors.Control;
			this.buttonOk.BackgroundImage = null;
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Font = null;
			this.buttonOk.Name = "buttonOk";
			this.toolTip.SetToolTip(this.buttonOk, resources.GetString("buttonOk.ToolTip"));
			this.buttonOk.UseVisualStyleBackColor = false;
			// 
			// textBoxMessage
			// 
			this.textBoxMessage.AccessibleDescription = null;
			this.textBoxMessage.AccessibleName = null;
			resources.ApplyResources(this.textBoxMessage, "textBoxMessage");
			this.textBoxMessage.BackColor = System.Drawing.SystemColors.Control;
			this.textBoxMessage.BackgroundImage = null;
			this.textBoxMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxMessage.Font = null;
			this.textBoxMessage.Name = "textBoxMessage";
			this.textBoxMessage.ReadOnly = true;
			this.textBoxMessage.TabStop = false;
			this.toolTip.SetToolTip(this.textBoxMessage, resources.GetString("textBoxMessage.ToolTip"));
			// 
			// buttonException
			// 
			this.buttonException.AccessibleDescription = null;
			this.buttonException.AccessibleName = null;
			resources.ApplyResources(this.buttonException, "buttonException");
			this.buttonException.BackColor = System.Drawing.SystemColors.Control;
			this.buttonException.BackgroundImage = null;
			this.buttonException.Font = null;
			this.buttonException.Name = "buttonException";
			this.toolTip.SetToolTip(this.buttonException, resources.GetString("buttonException.ToolTip"));
			this.buttonException.UseVisualStyleBackColor = false;
			this.buttonException.Click += new System.EventHandler(this.buttonException_Click);
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "");
			this.imageList.Images.SetKeyName(1, "");
			// 
			// label4
			// 
			this.label4.AccessibleDescription = null;
			this.label4.AccessibleName = null;
			resources.ApplyResources(this.label4, "label4");
			this.label4.Font = null;
			this.label4.ImageList = this.imageList;
			this.label4.Name = "label4";
			this.toolTip.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
			// 
			// buttonSendBugReport
			// 
			this.buttonSendBugReport.AccessibleDescription = null;
			this.buttonSendBugReport.AccessibleName = null;
			resources.ApplyResources(this.buttonSendBugReport, "buttonSendBugReport");
			this.buttonSendBugReport.BackColor = System.Drawing.SystemColors.Control;
			this.buttonSendBugReport.BackgroundImage = null;
			this.buttonSendBugReport.Font = null;
			this.buttonSendBugReport.Name = "buttonSendBugReport";
			this.toolTip.SetToolTip(this.buttonSendBugReport, resources.GetString("buttonSendBugReport.ToolTip"));
			this.buttonSendBugReport.UseVisualStyleBackColor = false;
			this.buttonSendBugReport.Click += new System.EventHandler(this.buttonSendBugReport_Click);
			// 
			// ErrorDlg
			// 
			this.AcceptButton = this.buttonOk;
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buttonSendBugReport);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.buttonException);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.textBoxMessage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = null;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ErrorDlg";
			this.ShowInTaskbar = false;
			this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.TopMost = true;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Open dialog
		/// </summary>
		public void Open(string msg, string desc, Exception e)
		{
			// ShowDialog blocks until the user closes the form; any exception from setting the
			// text through Close is swallowed, so the caller learns of no failure.
			try
			{
				textBoxMessage.Text = msg;
				this.ex = e;
				message_desc = desc;
				ShowDialog();
				Close();
			}
 			catch{}
		}
		#endregion

		#region Form events

		private void buttonException_Click(object sender, EventArgs e)
		{
			(new ExceptionDlg()).Open(ex);
		}

		private void buttonSendBugReport_Click(object sender, EventArgs e)
		{
			try
			{
				if (handlerSendBugReport != null)
					handlerSendBugReport(textBoxMessage.Text, message_desc);
			}
			catch{}
		}
		#endregion
	}
}
