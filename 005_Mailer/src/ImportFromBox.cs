/*
 * A user control with five radio buttons inside one group box, where the user picks an import
 * source. Captions and layout come from the resource file, and the text-file option starts
 * checked.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Mailer
{
	public class ImportFromBox : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// These are public so the host can test Checked directly. All five share groupBox1 as
		/// parent, so checking one clears the others.
		/// </summary>
		public System.Windows.Forms.RadioButton radioButtonWAB;
		public System.Windows.Forms.RadioButton radioButtonOutlook;
		public System.Windows.Forms.RadioButton radioButtonImportExcel;
		public System.Windows.Forms.RadioButton radioButtonImportTextFile;
		public System.Windows.Forms.RadioButton radioButtonImportDatabase;
		private System.Windows.Forms.GroupBox groupBox1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ImportFromBox()
		{
			// This call is required by the Windows.Forms Designer.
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportFromBox));
			this.radioButtonWAB = new System.Windows.Forms.RadioButton();
			this.radioButtonOutlook = new System.Windows.Forms.RadioButton();
			this.radioButtonImportExcel = new System.Windows.Forms.RadioButton();
			this.radioButtonImportTextFile = new System.Windows.Forms.RadioButton();
			this.radioButtonImportDatabase = new System.Windows.Forms.RadioButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// radioButtonWAB
			// 
			this.radioButtonWAB.AccessibleDescription = null;
			this.radioButtonWAB.AccessibleName = null;
			resources.ApplyResources(this.radioButtonWAB, "radioButtonWAB");
			this.radioButtonWAB.BackgroundImage = null;
			this.radioButtonWAB.Font = null;
			this.radioButtonWAB.Name = "radioButtonWAB";
			// 
			// radioButtonOutlook
			// 
			this.radioButtonOutlook.AccessibleDescription = null;
			this.radioButtonOutlook.AccessibleName = null;
			resources.ApplyResources(this.radioButtonOutlook, "radioButtonOutlook");
			this.radioButtonOutlook.BackgroundImage = null;
			this.radioButtonOutlook.Font = null;
			this.radioButtonOutlook.Name = "radioButtonOutlook";
			// 
			// radioButtonImportExcel
			// 
			this.radioButtonImportExcel.AccessibleDescription = null;
			this.radioButtonImportExcel.AccessibleName = null;
			resources.ApplyResources(this.radioButtonImportExcel, "radioButtonImportExcel");
			this.radioButtonImportExcel.BackgroundImage = null;
			this.radioButtonImportExcel.Font = null;
			this.radioButtonImportExcel.Name = "radioButtonImportExcel";
			// 
			// radioButtonImportTextFile
			// 
			this.radioButtonImportTextFile.AccessibleDescription = null;
			this.radioButtonImportTextFile.AccessibleName = null;
			resources.ApplyResources(this.radioButtonImportTextFile, "radioButtonImportTextFile");
			this.radioButtonImportTextFile.BackgroundImage = null;
			this.radioButtonImportTextFile.Checked = true;
			this.radioButtonImportTextFile.Font = null;
			this.radioButtonImportTextFile.Name = "radioButtonImportTextFile";
			this.radioButtonImportTextFile.TabStop = true;
			// 
			// radioButtonImportDatabase
			// 
			this.radioButtonImportDatabase.AccessibleDescription = null;
			this.radioButtonImportDatabase.AccessibleName = null;
			resources.ApplyResources(this.radioButtonImportDatabase, "radioButtonImportDatabase");
			this.radioButtonImportDatabase.BackgroundImage = null;
			this.radioButtonImportDatabase.Font = null;
			this.radioButtonImportDatabase.Name = "radioButtonImportDatabase";
			// 
			// groupBox1
			// 
			this.groupBox1.AccessibleDescription = null;
			this.groupBox1.AccessibleName = null;
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.BackgroundImage = null;
			this.groupBox1.Controls.Add(this.radioButtonWAB);
			this.groupBox1.Controls.Add(this.radioButtonImportExcel);
			this.groupBox1.Controls.Add(this.radioButtonOutlook);
			this.groupBox1.Controls.Add(this.radioButtonImportDatabase);
			this.groupBox1.Controls.Add(this.radioButtonImportTextFile);
			this.groupBox1.Font = null;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// ImportFromBox
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Controls.Add(this.groupBox1);
			this.Name = "ImportFromBox";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
