/*
 * Modal dialog that renames a campaign in place. Open shows the current name. The OK handler
 * checks the new name and, when it is accepted, writes it straight into the Campaign object before
 * closing with OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Mailer
{
	public class RenameCampaignDlg : Common.DialogBase
	{
		private Button buttonCancel;
		private Button buttonOK;
		private Common.RenameBox renameBox;
		private System.ComponentModel.Container components = null;
		public string CampaignNewName;
		public Campaign campaign;

		public RenameCampaignDlg()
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

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RenameCampaignDlg));
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.renameBox = new Common.RenameBox();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// renameBox
			// 
			resources.ApplyResources(this.renameBox, "renameBox");
			this.renameBox.Name = "renameBox";
			this.renameBox.NewName = "";
			// 
			// RenameCampaignDlg
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.renameBox);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Name = "RenameCampaignDlg";
			this.ResumeLayout(false);

		}
		#endregion

		public DialogResult Open( Campaign campaign )
		{
			this.campaign = campaign;
			renameBox.OldName = campaign.Name;

			return ShowDialog();
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			CampaignNewName = renameBox.NewName;

			// The duplicate lookup runs before the empty check. A clash warns, clears the box and
			// keeps the dialog open, as an empty name also does, so the user must cancel or enter
			// a usable name.
			if ( m.Campaigns[CampaignNewName] != null )
			{
				Common.Dialogs.Warning( Properties.messages.This_name_aready_exists, 
					Properties.messages.Attention );

				renameBox.NewName = "";
				return;
			}

			if ( CampaignNewName.Length == 0 )
			{
				return;
			}

			campaign.Name = CampaignNewName;

			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
