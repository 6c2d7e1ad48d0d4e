/*
 * A modal dialog that shows a Registration object's product key, name, e-mail and read-only PC
 * identifier, and on OK writes the edited values back and asks the object to validate them. Open
 * binds and then shows the dialog, while Bind alone only fills the fields. Bind must run before OK
 * is pressed, because the click handler writes through the stored reg.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Resources;

namespace Common
{
	public class RegistrationDlg : DialogBase
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.TextBox textBoxKey;
		private System.Windows.Forms.Label labelRegistered;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBoxEmail;
		private System.Windows.Forms.TextBox textBoxPCID;
		private System.ComponentModel.Container components = null;

		private Registration reg;

		/// <summary>
		/// Characters stripped from a pasted key: carriage return, line feed and tab.
		/// </summary>
		string exclude = "\r\n\t";

		public RegistrationDlg()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegistrationDlg));
            this.label1 = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.textBoxKey = new System.Windows.Forms.TextBox();
            this.labelRegistered = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxEmail = new System.Windows.Forms.TextBox();
            this.textBoxPCID = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            //
            // label1
            //
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            //
            // buttonOK
            //
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            //
            // textBoxKey
            //
            resources.ApplyResources(this.textBoxKey, "textBoxKey");
            this.textBoxKey.Name = "textBoxKey";
            //
            // labelRegistered
            //
            resources.ApplyResources(this.labelRegistered, "labelRegistered");
            this.labelRegistered.ForeColor = System.Drawing.Color.Navy;
            this.labelRegistered.Name = "labelRegistered";
            //
            // textBoxName
            //
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            //
            // label2
            //
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            //
            // label3
            //
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            //
            // textBoxEmail
            //
            resources.ApplyResources(this.textBoxEmail, "textBoxEmail");
            this.textBoxEmail.Name = "textBoxEmail";
            //
            // textBoxPCID
            //
            resources.ApplyResources(this.textBoxPCID, "textBoxPCID");
            this.textBoxPCID.Name = "textBoxPCID";
            this.textBoxPCID.ReadOnly = true;
            //
            // RegistrationDlg
            //
            this.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("RegistrationDlg.Appearance.Font")));
            this.Appearance.Options.UseFont = true;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.textBoxPCID);
            this.Controls.Add(this.textBoxEmail);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.textBoxKey);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelRegistered);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Name = "RegistrationDlg";
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion

		public void Open(Registration reg)
		{
			Bind(reg);
			base.ShowDialog();
		}

		public void Bind(Registration reg)
		{
			this.reg = reg;
			labelRegistered.Visible = reg.Registered;
			textBoxKey.Text = reg.ProductKey;
			textBoxName.Text = reg.Name;
			textBoxEmail.Text = reg.Email;
			textBoxPCID.Text = reg.PCID;

		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			textBoxKey.Text = str.RemSymbols(textBoxKey.Text, exclude).Trim();
			reg.ProductKey = textBoxKey.Text;
			reg.Name = textBoxName.Text.Trim();
			reg.Email = textBoxEmail.Text.Trim();


			// On failure the dialog stays open so the user can correct the key.
			if (reg.CheckRegistration())
			{
				Dialogs.ThreadSafeInformation(this, Properties.messages.Registration_successful_);
				this.Close();
			}
			else
			{
				Dialogs.ThreadSafeWarning(this, Properties.messages.Registration_failed_);
				return;
			}
		}

	}
}
