using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms; 
 
namespace Common
{
	/// <summary>
	/// Summary description for CheckBlackListsDlg.
	/// </summary>
	public class CheckBlackListsDlg : DialogBase
	{
		private CheckBlackListsBox checkBlackListsBox1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Hosts one CheckBlackListsBox, which starts fetching the public address as soon as it
		/// loads, so opening this dialog makes a web request.
		/// </summary>
		public CheckBlackListsDlg()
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CheckBlackListsDlg));
			this.checkBlackListsBox1 = new Common.CheckBlackListsBox();
			this.SuspendLayout();
			// 
			// checkBlackListsBox1
			// 
			this.checkBlackListsBox1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.checkBlackListsBox1.Location = new System.Drawing.Point(12, 8);
			this.checkBlackListsBox1.Name = "checkBlackListsBox1";
			this.checkBlackListsBox1.Size = new System.Drawing.Size(488, 296);
			this.checkBlackListsBox1.TabIndex = 0;
			// 
			// CheckBlackListsDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(514, 321);
			this.Controls.Add(this.checkBlackListsBox1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "CheckBlackListsDlg";
			this.Text = "Check IP address in Spam black lists";
			this.ResumeLayout(false);

		}
		#endregion

	}
}
