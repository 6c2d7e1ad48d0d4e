using System;
using System.ComponentModel;

namespace Common
{
	public class RenameDBSourceDlg : DialogBase
	{
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Button buttonOK;
		private RenameBox renameBox;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private Container components = null;

		public string DBSourceNewName = null;
		private DBSources dbSources;

		public RenameDBSourceDlg()
		{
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RenameDBSourceDlg));
			this.button2 = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.renameBox = new Common.RenameBox();
			this.SuspendLayout();
			// 
			// button2
			// 
            resources.ApplyResources(this.button2, "button2");
			this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button2.Name = "button2";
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
			// RenameDBSourceDlg
			// 
			this.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.Appearance.Options.UseFont = true;
            resources.ApplyResources(this, "$this");
			this.Controls.Add(this.renameBox);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.buttonOK);
			this.Name = "RenameDBSourceDlg";
			this.ResumeLayout(false);

		}
		#endregion

		public System.Windows.Forms.DialogResult Open(DBSource dbSource, DBSources dbSources)
		{
			this.dbSources = dbSources;
			if (dbSource.Name!=null && dbSource.Name.Length==0) return System.Windows.Forms.DialogResult.Cancel;
			renameBox.OldName = dbSource.Name;
			return base.ShowDialog();
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			DBSourceNewName = renameBox.NewName;
			if (dbSources.Contains(DBSourceNewName))
			{
				Dialogs.Warning(Common.Properties.messages.Can_t_use_a_name_which_is_in_use, Common.Properties.messages.Attention);
				renameBox.NewName = "";
				return;
			}
			if (DBSourceNewName!=null && DBSourceNewName.Length==0) return;
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}
	}
}
