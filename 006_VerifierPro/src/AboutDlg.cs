/*
 * Shows the About dialog with the product version and the text from
 * m.Registration.RegistartionText, plus two links and a register button. The constructor fills the
 * labels and sets the register button's visibility once; nothing is re-read while the dialog is
 * open. The link handlers pass a page or a mailto address to Tools.ShellExecute, and the register
 * button calls m.Register().
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Common;

namespace VerifierPro
{
	public class AboutDlg : XtraForm
	{
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.Windows.Forms.LinkLabel linkLabel2;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.Label labelVersion;
		private System.Windows.Forms.Label labelRegistered;
        private DevExpress.XtraEditors.SimpleButton OkBtn;
		private DevExpress.XtraEditors.SimpleButton buttonRegister;
		private System.ComponentModel.Container components;


		public AboutDlg()
		{
			InitializeComponent();
			// Application.ProductVersion comes from the entry assembly's version attributes.
			labelVersion.Text = "Version " + Application.ProductVersion;
			labelRegistered.Text = m.Registration.RegistartionText;
			// The register button is visible only in the trial.
			buttonRegister.Visible = m.Registration.IsTrial;
		}

		// dispose disposes of the components
		protected override void Dispose( bool disposing )
		{
			// Only a Dispose(true) call releases the designer components; on the finalizer path
			// just the base class runs.
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( AboutDlg ) );
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.linkLabel2 = new System.Windows.Forms.LinkLabel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.labelName = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.labelRegistered = new System.Windows.Forms.Label();
			this.OkBtn = new DevExpress.XtraEditors.SimpleButton();
			this.buttonRegister = new DevExpress.XtraEditors.SimpleButton();
			( (System.ComponentModel.ISupportInitialize)( this.pictureBox1 ) ).BeginInit();
			this.SuspendLayout();
			// 
			// linkLabel1
			// 
			this.linkLabel1.AccessibleDescription = null;
			this.linkLabel1.AccessibleName = null;
			resources.ApplyResources( this.linkLabel1, "linkLabel1" );
			this.linkLabel1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.linkLabel1.Font = null;
			this.linkLabel1.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.TabStop = true;
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler( this.linkLabel1_LinkClicked );
			// 
			// linkLabel2
			// 
			this.linkLabel2.AccessibleDescription = null;
			this.linkLabel2.AccessibleName = null;
			resources.ApplyResources( this.linkLabel2, "linkLabel2" );
			this.linkLabel2.Font = null;
			this.linkLabel2.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.linkLabel2.Name = "linkLabel2";
			this.linkLabel2.TabStop = true;
			this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler( this.linkLabel2_LinkClicked );
			// 
			// pictureBox1
			// 
			this.pictureBox1.AccessibleDescription = null;
			this.pictureBox1.AccessibleName = null;
			resources.ApplyResources( this.pictureBox1, "pictureBox1" );
			this.pictureBox1.BackgroundImage = null;
			this.pictureBox1.Font = null;
			this.pictureBox1.ImageLocation = null;
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// labelName
			// 
			this.labelName.AccessibleDescription = null;
			this.labelName.AccessibleName = null;
			resources.ApplyResources( this.labelName, "labelName" );
			this.labelName.Name = "labelName";
			// 
			// labelVersion
			// 
			this.labelVersion.AccessibleDescription = null;
			this.labelVersion.AccessibleName = null;
			resources.ApplyResources( this.labelVersion, "labelVersion" );
			this.labelVersion.Font = null;
			this.labelVersion.Name = "labelVersion";
			// 
			// labelRegistered
			// 
			this.labelRegistered.AccessibleDescription = null;
			this.labelRegistered.AccessibleName = null;
			resources.ApplyResources( this.labelRegistered, "labelRegistered" );
			this.labelRegistered.Font = null;
			this.labelRegistered.Name = "labelRegistered";
			// 
			// OkBtn
			// 
			this.OkBtn.AccessibleDescription = null;
			this.OkBtn.AccessibleName = null;
			resources.ApplyResources( this.OkBtn, "OkBtn" );
			this.OkBtn.BackgroundImage = null;
			this.OkBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.OkBtn.Name = "OkBtn";
			this.OkBtn.Click += new System.EventHandler( this.OkBtn_Click );
			// 
			// buttonRegister
			// 
			this.buttonRegister.AccessibleDescription = null;
			this.buttonRegister.AccessibleName = null;
			resources.ApplyResources( this.buttonRegister, "buttonRegister" );
			this.buttonRegister.BackgroundImage = null;
			this.buttonRegister.Name = "buttonRegister";
			this.buttonRegister.Click += new System.EventHandler( this.buttonRegister_Click );
			// 
			// AboutDlg
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources( this, "$this" );
			this.Controls.Add( this.buttonRegister );
			this.Controls.Add( this.OkBtn );
			this.Controls.Add( this.labelRegistered );
			this.Controls.Add( this.labelVersion );
			this.Controls.Add( this.labelName );
			this.Controls.Add( this.linkLabel2 );
			this.Controls.Add( this.linkLabel1 );
			this.Controls.Add( this.pictureBox1 );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutDlg";
			( (System.ComponentModel.ISupportInitialize)( this.pictureBox1 ) ).EndInit();
			this.ResumeLayout( false );
			this.PerformLayout();
		}
		#endregion


		private void OkBtn_Click( object sender, System.EventArgs e )
		{
			// OkBtn also has DialogResult Cancel, so a modal ShowDialog call returns Cancel when
			// it is clicked.
			Close();
		}

		private void linkLabel1_LinkClicked( object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e )
		{
			Tools.ShellExecute( m.HomePage );
		}

		private void linkLabel2_LinkClicked( object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e )
		{
			// The "mailto:" prefix makes the shell open the default mail client, addressed to
			// m.SupportEmail.
			Tools.ShellExecute( "mailto:" + m.SupportEmail );
		}


		#region Event Handlers

		#region Button buttonRegister Events

		private void buttonRegister_Click( object sender, System.EventArgs e )
		{
			// The dialog stays open after registering, and its labels keep the values set in the
			// constructor.
			m.Register();
		}

		#endregion Button buttonRegister Events
		
		#endregion
	}
}
