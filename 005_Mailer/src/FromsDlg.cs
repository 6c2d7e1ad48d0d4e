/*
 * A modal dialog that shows a FromsBox and an OK button. Open hands the sender list to the box and
 * shows the dialog. OK saves the settings and records the first selected sender as the box's
 * fromItem.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Mailer.Message;
using Mailer;

namespace Mailer
{
	/// <summary>
	/// Summary description for FromsDlg.
	/// </summary>
	public class FromsDlg : Common.DialogBase
	{
		public FromsBox fromsBox;
		private DevExpress.XtraEditors.SimpleButton buttonOk;
		private System.ComponentModel.IContainer components;
		public FromsDlg()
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
				if (components != null) 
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FromsDlg));
            this.buttonOk = new DevExpress.XtraEditors.SimpleButton();
            this.fromsBox = new Mailer.Message.FromsBox();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.AccessibleDescription = null;
            this.buttonOk.AccessibleName = null;
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.BackgroundImage = null;
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Image = Mailer.Properties.Resources.Ok_small;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // fromsBox
            // 
            this.fromsBox.AccessibleDescription = null;
            this.fromsBox.AccessibleName = null;
            resources.ApplyResources(this.fromsBox, "fromsBox");
            this.fromsBox.BackgroundImage = null;
            this.fromsBox.Font = null;
            this.fromsBox.Name = "fromsBox";
            // 
            // FromsDlg
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Appearance.Options.UseFont = true;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.fromsBox);
            this.Icon = null;
            this.Name = "FromsDlg";
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Loads the list into the box before the dialog is shown, so callers use this instead of
		/// calling ShowDialog directly.
		/// </summary>
		public DialogResult Open(FromList fromList)
		{
			fromsBox.Open(fromList);
			return ShowDialog();
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// Settings are saved on OK whether or not a sender is selected.
			m.Settings.Save();
			// With no selection, fromItem keeps whatever value it already had.
			if(this.fromsBox.listViewSender.SelectedItems.Count>0)
			{
				// Each list item's Tag must hold a FromItem, or this cast throws.
				this.fromsBox.fromItem = (FromItem)this.fromsBox.listViewSender.SelectedItems[0].Tag;
			}
		}
	}
}
