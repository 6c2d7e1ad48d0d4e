using System;
using System.Drawing;
using System.Windows.Forms;
using Common;


namespace VerifierPro
{
	/// <summary>
	/// Shows per-result address counts for a database or a contact list in a checkable list,
	/// modally. When Verify is clicked, the ticked result names are turned into result codes in
	/// states, and the dialog closes with OK.
	/// </summary>
	public class EmailStatisticsDlg : Common.DialogBase
	{
		private System.Windows.Forms.ImageList imageList;
		private EmailStatisticsBox emailStatisticsBox;
		private System.Windows.Forms.Panel panel1;
        private DevExpress.XtraEditors.SimpleButton buttonVerify;
		private System.ComponentModel.IContainer components;
		public int[] states;


		public EmailStatisticsDlg()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( EmailStatisticsDlg ) );
			this.imageList = new System.Windows.Forms.ImageList( this.components );
			this.emailStatisticsBox = new Common.EmailStatisticsBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.buttonVerify = new DevExpress.XtraEditors.SimpleButton();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)( resources.GetObject( "imageList.ImageStream" ) ));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName( 0, "" );
			// 
			// emailStatisticsBox
			// 
			this.emailStatisticsBox.AccessibleDescription = null;
			this.emailStatisticsBox.AccessibleName = null;
			resources.ApplyResources( this.emailStatisticsBox, "emailStatisticsBox" );
			this.emailStatisticsBox.BackgroundImage = null;
			this.emailStatisticsBox.Font = null;
			this.emailStatisticsBox.Name = "emailStatisticsBox";
			this.emailStatisticsBox.SetCheckBoxes = true;
			// 
			// panel1
			// 
			this.panel1.AccessibleDescription = null;
			this.panel1.AccessibleName = null;
			resources.ApplyResources( this.panel1, "panel1" );
			this.panel1.BackgroundImage = null;
			this.panel1.Controls.Add( this.buttonVerify );
			this.panel1.Font = null;
			this.panel1.Name = "panel1";
			// 
			// buttonVerify
			// 
			this.buttonVerify.AccessibleDescription = null;
			this.buttonVerify.AccessibleName = null;
			resources.ApplyResources( this.buttonVerify, "buttonVerify" );
			this.buttonVerify.BackgroundImage = null;
			this.buttonVerify.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonVerify.ImageIndex = 0;
			this.buttonVerify.ImageList = this.imageList;
			this.buttonVerify.Name = "buttonVerify";
			this.buttonVerify.Click += new System.EventHandler( this.buttonVerify_Click );
			// 
			// EmailStatisticsDlg
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			this.Appearance.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F );
			this.Appearance.Options.UseFont = true;
			resources.ApplyResources( this, "$this" );
			this.Controls.Add( this.emailStatisticsBox );
			this.Controls.Add( this.panel1 );
			this.Icon = null;
			this.Name = "EmailStatisticsDlg";
			this.panel1.ResumeLayout( false );
			this.ResumeLayout( false );
		}
		#endregion


		// Open
		public void OpenDB( DBSource db )
		{
			db.GetDBStatistics();
			// The database total is db.Count, while a list uses GetCleanCount.
			this.Open( db.statescnt, db.Count );
		}
		public void OpenList( ContactLists.List list )
		{
			list.GetListStatistics();
			this.Open( list.statescnt, list.GetCleanCount() );
		}

		private void Open( int[] emailState, int countTotal )
		{
			emailStatisticsBox.Open(emailState, countTotal);
			// The call blocks until the dialog closes, so states is ready when OpenDB or OpenList
			// returns.
			this.ShowDialog();
		}


		private void buttonVerify_Click( object sender, System.EventArgs e )
		{
			string result = "";
			int code = 0;
			// states stays null unless Verify is clicked; an empty tick list gives an empty array.
			this.states = new int[emailStatisticsBox.listView.CheckedItems.Count];
			for( int i = 0; i < emailStatisticsBox.listView.CheckedItems.Count; i++ )
			{
				result = emailStatisticsBox.listView.CheckedItems[i].Text;
				// Each ticked item's text must be a name m.SendingResults can look up.
				code = m.SendingResults[result].Code;
				states[i] = code;
			}
		}
	}
}
