/*
 * A modal name-entry form: a caption label, a text box for the name, and OK and Cancel buttons
 * whose DialogResult values close the form with that result when it is shown with ShowDialog.
 * Texts, positions and sizes are applied from the form's resources in InitializeComponent.
 */
namespace Common
{
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// 输入名称
	/// </summary>
	public class EnterNameDlg : Common.DialogBase
	{
        /// <summary>
        /// Public, like the label, so callers can set it before showing the dialog and read it
        /// after OK.
        /// </summary>
        public System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Button buttonOK;
        public System.Windows.Forms.Label label; 
		
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        
		public EnterNameDlg()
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnterNameDlg));
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.label = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            // 
            // label
            // 
            resources.ApplyResources(this.label, "label");
            this.label.Name = "label";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            // 
            // EnterNameDlg
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.label);
            this.Name = "EnterNameDlg";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
