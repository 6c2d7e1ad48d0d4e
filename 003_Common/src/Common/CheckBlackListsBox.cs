using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.Win32;

namespace Common
{ 
	/// <summary>
	/// Summary description for CheckBlackListsBox.
	/// </summary>
	public class CheckBlackListsBox : System.Windows.Forms.UserControl
	{
		private BlackLists wi;
		private System.Windows.Forms.TextBox textBoxIP;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.RichTextBox richTextBoxResults;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.LinkLabel linkLabelInfo;
		private System.Windows.Forms.Label lbl;
		private System.Windows.Forms.Button buttonStartCheck;

		private VoidStringDelegate		SetTextHandler;

		public CheckBlackListsBox()
		{
			InitializeComponent();

			wi = new BlackLists();
			// Created once and reused by every SetResults call.
			SetTextHandler = new VoidStringDelegate(SetResultsInMainThread);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBoxIP = new System.Windows.Forms.TextBox();
			this.linkLabelInfo = new System.Windows.Forms.LinkLabel();
			this.richTextBoxResults = new System.Windows.Forms.RichTextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.buttonStartCheck = new System.Windows.Forms.Button();
			this.lbl = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// textBoxIP
			// 
			this.textBoxIP.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.textBoxIP.Location = new System.Drawing.Point(0, 16);
			this.textBoxIP.Name = "textBoxIP";
			this.textBoxIP.Size = new System.Drawing.Size(364, 21);
			this.textBoxIP.TabIndex = 3;
			this.textBoxIP.Text = "";
			this.textBoxIP.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxIP_Validating);
			// 
			// linkLabelInfo
			// 
			this.linkLabelInfo.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.linkLabelInfo.Location = new System.Drawing.Point(374, 42);
			this.linkLabelInfo.Name = "linkLabelInfo";
			this.linkLabelInfo.Size = new System.Drawing.Size(56, 16);
			this.linkLabelInfo.TabIndex = 7;
			this.linkLabelInfo.TabStop = true;
			this.linkLabelInfo.Text = "More info";
			this.linkLabelInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelInfo_LinkClicked);
			// 
			// richTextBoxResults
			// 
			this.richTextBoxResults.Location = new System.Drawing.Point(0, 60);
			this.richTextBoxResults.Name = "richTextBoxResults";
			this.richTextBoxResults.Size = new System.Drawing.Size(488, 236);
			this.richTextBoxResults.TabIndex = 8;
			this.richTextBoxResults.Text = "";
			this.richTextBoxResults.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.richTextBoxResults_LinkClicked);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.label1.Location = new System.Drawing.Point(-2, 2);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(160, 16);
			this.label1.TabIndex = 9;
			this.label1.Text = "IP Address";
			// 
			// buttonStartCheck
			// 
			this.buttonStartCheck.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.buttonStartCheck.Location = new System.Drawing.Point(376, 16);
			this.buttonStartCheck.Name = "buttonStartCheck";
			this.buttonStartCheck.Size = new System.Drawing.Size(112, 24);
			this.buttonStartCheck.TabIndex = 5;
			this.buttonStartCheck.Text = "Check Black Lists";
			this.buttonStartCheck.Click += new System.EventHandler(this.buttonStartCheck_Click);
			// 
			// lbl
			// 
			this.lbl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.lbl.Location = new System.Drawing.Point(-2, 46);
			this.lbl.Name = "lbl";
			this.lbl.Size = new System.Drawing.Size(160, 16);
			this.lbl.TabIndex = 2;
			this.lbl.Text = "Search results";
			// 
			// CheckBlackListsBox
			// 
			this.Controls.Add(this.richTextBoxResults);
			this.Controls.Add(this.linkLabelInfo);
			this.Controls.Add(this.buttonStartCheck);
			this.Controls.Add(this.textBoxIP);
			this.Controls.Add(this.lbl);
			this.Controls.Add(this.label1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.Name = "CheckBlackListsBox";
			this.Size = new System.Drawing.Size(488, 296);
			this.Load += new System.EventHandler(this.CheckBlackListsBox_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void CheckBlackListsBox_Load(object sender, System.EventArgs e)
		{  
			textBoxIP.Text = string.Empty;
			wi.StartGetIP(new VoidDelegate(this.GotIP));
		}

		public void GotIP()
		{
			if(this.InvokeRequired)
			{
				this.Invoke(new VoidDelegate(this.GotIP));
				return;
			}
			textBoxIP.Text = wi.IP;
		}

		private void buttonStartCheck_Click(object sender, System.EventArgs e)
		{
			wi.IP	= textBoxIP.Text;
			// Kept disabled while a lookup runs; BlackListsChecked enables it again.
			buttonStartCheck.Enabled = false;
			SetResults(string.Empty);
			wi.StartGetWhoIs(new VoidDelegate(this.BlackListsChecked));
		}

		public void BlackListsChecked()
		{
			if(this.InvokeRequired)
			{
				this.Invoke(new VoidDelegate(this.BlackListsChecked));
				return;
			}
			StringBuilder sb = new StringBuilder();
			sb.Append("Black lists: \r\n");
			if(wi.Items==null)
			{
				sb.Append("   Connection to server failed. Try later.");
			}
			else if(wi.Items.Count==0)
			{
				sb.Append("   Not found");
			}
			else
			{
				for(int i=0; i<wi.Items.Count; i++)
				{ 
					sb.AppendFormat("   {0}. {1} \r\n", i, wi.Items[i]);
				}
				sb.Append("\r\n");
				sb.Append("   Click to open description...");
			}
			SetResults(sb.ToString());
			buttonStartCheck.Enabled = true;
		}

		private void SetResultsInMainThread(string value)
		{ 
			richTextBoxResults.Text = value;
		}

		/// <summary>
		/// Invoke runs the update on the UI thread and waits for it, so this can be called from the
		/// worker thread.
		/// </summary>
		private void SetResults(string value)
		{
			try
			{
				this.Invoke(SetTextHandler, new object[] { value });
			}
			catch(Exception x)
			{
				ExMgr.Alert(x);
			}
		}

		private void richTextBoxResults_LinkClicked(object sender, System.Windows.Forms.LinkClickedEventArgs e)
		{
			Common.Tools.ShellExecute(e.LinkText);
		}

		private void linkLabelInfo_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Common.Tools.ShellExecute("http://openrbl.org/client/#" + textBoxIP.Text); 
		}

		/// <summary>
		/// Text that IPAddress.Parse rejects, empty text included, cancels validation and keeps
		/// focus in the box.
		/// </summary>
		private void textBoxIP_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{ 
			try
			{
				System.Net.IPAddress.Parse(textBoxIP.Text);
			}
			catch
			{ 
				Dialogs.ThreadSafeInformation(this.ParentForm, "Invalid IP Address.");
				e.Cancel = true;
			}
		}
	}
}
