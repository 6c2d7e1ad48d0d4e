/*
 * Read-only dialog that shows one message text: Open puts the given string into the memo editor
 * and then shows the form modally.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Mailer.Bounced
{
	public class BouncedMessageDlg : Common.DialogBase
	{
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.MemoEdit memoEditMessage;

		protected override void Dispose( bool disposing )
		{
			if ( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BouncedMessageDlg));
			this.memoEditMessage = new DevExpress.XtraEditors.MemoEdit();
			((System.ComponentModel.ISupportInitialize)(this.memoEditMessage.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// memoEditMessage
			// 
			resources.ApplyResources(this.memoEditMessage, "memoEditMessage");
			this.memoEditMessage.Name = "memoEditMessage";
			this.memoEditMessage.Properties.ReadOnly = true;
			// 
			// BouncedMessageDlg
			// 
			this.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Appearance.Options.UseFont = true;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.memoEditMessage);
			this.Name = "BouncedMessageDlg";
			((System.ComponentModel.ISupportInitialize)(this.memoEditMessage.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public BouncedMessageDlg()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Blocks until the dialog closes; InitializeComponent sets the memo read-only, so the user
		/// cannot change the shown text.
		/// </summary>
		public void Open( string message )
		{
			memoEditMessage.Text = message;
			ShowDialog();
		}
	}
}
