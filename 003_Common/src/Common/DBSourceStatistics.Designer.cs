using System;
using System.ComponentModel;

namespace Common
{
	public class DBSourceStatistics : DialogBase
	{
		EmailStatisticsBox emailStatisticsBox;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private Container components = null;

		public DBSourceStatistics()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null)
					components.Dispose();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DBSourceStatistics));
			this.emailStatisticsBox = new Common.EmailStatisticsBox();
			this.SuspendLayout();
			// 
			// emailStatisticsBox
			// 
			resources.ApplyResources(this.emailStatisticsBox, "emailStatisticsBox");
			this.emailStatisticsBox.Name = "emailStatisticsBox";
			this.emailStatisticsBox.SetCheckBoxes = false;
			// 
			// DBSourceStatistics
			// 
			this.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.Appearance.Options.UseFont = true;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.emailStatisticsBox);
			this.Name = "DBSourceStatistics";
			this.ResumeLayout(false);

		}
		#endregion

		public void Open(DBSource db)
		{
			db.GetDBStatistics();
			emailStatisticsBox.Open(db.statescnt, db.Count);
			this.ShowDialog();
		}
	}
}
