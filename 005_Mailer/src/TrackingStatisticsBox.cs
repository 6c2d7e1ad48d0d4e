/*
 * User control that shows tracking records for one message and link, and exports them to a
 * tab-separated text file. Bind stores the message ID and link, then ViewData fetches the report
 * from TrackingManager, records its row count and passes the table to the embedded EmailListBox.
 * The list uses the opens view or the clicks view depending on the link. Save is enabled only when
 * the report has rows. Saving asks for options and a file, fetches a fresh table through
 * GetEmailList and writes one line per row.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Common;
using Mailer.Track;

namespace Mailer
{
	/// <summary>
	/// Summary description for TrackingStatisticsBox.
	/// </summary>
	public class TrackingStatisticsBox : System.Windows.Forms.UserControl
	{
		private System.Data.DataTable dataTable;
		private System.Data.DataSet dataSet;
		private System.Data.DataColumn dataColumnID;
		private System.Data.DataColumn dataColumnDataReport;
		private System.Data.DataColumn dataColumnEmail;
		private System.Data.DataColumn dataColumnIP;
		private System.Data.DataColumn dataColumnCountry;
		private System.Windows.Forms.ToolStrip toolStrip1;
		public System.Windows.Forms.ToolStripButton toolStripButtonSave;
		public System.Windows.Forms.ToolStripButton toolStripButtonUnsubscribe;
		private Common.EmailListBox emailListBox;
		private System.Data.DataColumn dataColumnAgent;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Конструктор собственно для алгоритма
		/// </summary>
		public TrackingStatisticsBox()
		{
			InitializeComponent();
			emailListBox.richTextBoxLog.Visible=false;
		}

		// Данные о текущей рассылке
		private int MessageID;
		private string Link;

		/// <summary>
		/// Row count of the last report loaded by ViewData; Bind uses it to enable or disable Save.
		/// </summary>
		public int recordsCount = 0;
		

		/// <summary>
		/// Dispose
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrackingStatisticsBox));
			this.dataTable = new System.Data.DataTable();
			this.dataColumnID = new System.Data.DataColumn();
			this.dataColumnDataReport = new System.Data.DataColumn();
			this.dataColumnEmail = new System.Data.DataColumn();
			this.dataColumnIP = new System.Data.DataColumn();
			this.dataColumnCountry = new System.Data.DataColumn();
			this.dataColumnAgent = new System.Data.DataColumn();
			this.dataSet = new System.Data.DataSet();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonUnsubscribe = new System.Windows.Forms.ToolStripButton();
			this.emailListBox = new Common.EmailListBox();
			((System.ComponentModel.ISupportInitialize)(this.dataTable)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// dataTable
			// 
			this.dataTable.Columns.AddRange(new System.Data.DataColumn[] {
																			 this.dataColumnID,
																			 this.dataColumnDataReport,
																			 this.dataColumnEmail,
																			 this.dataColumnIP,
																			 this.dataColumnCountry,
																			 this.dataColumnAgent});
			this.dataTable.TableName = "Track";
			// 
			// dataColumnID
			// 
			this.dataColumnID.ColumnName = "ID";
			this.dataColumnID.DataType = typeof(System.Int32);
			// 
			// dataColumnDataReport
			// 
			this.dataColumnDataReport.ColumnName = "Date";
			this.dataColumnDataReport.DataType = typeof(System.DateTime);
			// 
			// dataColumnEmail
			// 
			this.dataColumnEmail.ColumnName = "Email";
			// 
			// dataColumnIP
			// 
			this.dataColumnIP.ColumnName = "IP";
			// 
			// dataColumnCountry
			// 
			this.dataColumnCountry.ColumnName = "Country";
			// 
			// dataColumnAgent
			// 
			this.dataColumnAgent.ColumnName = "UserAgent";
			// 
			// dataSet
			// 
			this.dataSet.DataSetName = "NewDataSet";
			this.dataSet.Locale = new System.Globalization.CultureInfo("en-US");
			this.dataSet.Tables.AddRange(new System.Data.DataTable[] {
																		 this.dataTable});
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
																						this.toolStripButtonSave,
																						this.toolStripButtonUnsubscribe});
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.toolStrip1.Name = "toolStrip1";
			// 
			// toolStripButtonSave
			// 
			this.toolStripButtonSave.Image = global::Mailer.Properties.Resources.Save;
			resources.ApplyResources(this.toolStripButtonSave, "toolStripButtonSave");
			this.toolStripButtonSave.Name = "toolStripButtonSave";
			this.toolStripButtonSave.Click += new System.EventHandler(this.toolStripButtonSave_Click);
			// 
			// toolStripButtonUnsubscribe
			// 
			this.toolStripButtonUnsubscribe.Image = global::Mailer.Properties.Resources.Unsubscribe;
			resources.ApplyResources(this.toolStripButtonUnsubscribe, "toolStripButtonUnsubscribe");
			this.toolStripButtonUnsubscribe.Name = "toolStripButtonUnsubscribe";
			// 
			// emailListBox
			// 
			resources.ApplyResources(this.emailListBox, "emailListBox");
			this.emailListBox.LogVisible = true;
			this.emailListBox.Name = "emailListBox";
			// 
			// TrackingStatisticsBox
			// 
			this.Controls.Add(this.emailListBox);
			this.Controls.Add(this.toolStrip1);
			this.Name = "TrackingStatisticsBox";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.dataTable)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public void Bind(int messageID, string link)
		{
			MessageID=messageID;
			Link=link;
			ViewData();

			// The Unsubscribe button is hidden on every Bind, and Save stays disabled for an empty
			// report.
			toolStripButtonUnsubscribe.Visible=false;
			toolStripButtonSave.Enabled = recordsCount > 0;
		}

		// получаем данные
		private void ViewData()
		{
			ADODBComponents.AdoDynamicTable table=TrackingManager.GetTrackingReport(	MessageID, Link);
			recordsCount = table.Count;
			BindData(table);
		}

		// заполняем существующие данные в таблицу на форме
		private void BindData(ADODBComponents.AdoDynamicTable table)
		{
			// An empty link or the literal "Unsubscribe" selects the opens view; any other link
			// selects the clicks view. Link is read here, so Bind must set it first.
			if (Link.Length == 0 || Link == "Unsubscribe")
				emailListBox.Bind(table, TrackingManager.viewInfoOpens, TrackingManager.FieldMappings);
			else
				emailListBox.Bind(table, TrackingManager.viewInfoClicks, TrackingManager.FieldMappings);
		}

		// сохранение всего что есть email
		private void toolStripButtonSave_Click(object sender, System.EventArgs e)
		{
			// выбрать откуда....
			SaveOptionsDlg dlg = new SaveOptionsDlg();
			if(dlg.ShowDialog()!=DialogResult.OK) return;

			try
			{
				SaveFileDialog sfd = new SaveFileDialog();
				sfd.InitialDirectory = ".";
				sfd.Filter = Common.std.TextFilesFilter;
				sfd.FilterIndex = 1 ;
				sfd.RestoreDirectory = false ;

				if(sfd.ShowDialog() == DialogResult.OK)
				{
					// Достаем путь выбранного файла
					string path = sfd.FileName;
					// The export queries GetEmailList again instead of reusing the displayed
					// table, passing the dialog's saveOnlyEmail choice.
					DataTable table = TrackingManager.GetEmailList(MessageID, Link, dlg.saveOnlyEmail);

					System.IO.FileInfo f = new System.IO.FileInfo(path);
					// CreateText creates the file or overwrites an existing one.
					System.IO.StreamWriter file=f.CreateText();
					for(int i=0;i<table.Rows.Count;i++)
					{
						string s = "";
						DataRow dr = table.Rows[i];
						foreach(DataColumn dc in table.Columns)
							s += dr[dc] + "\t";
						s = s.Remove(s.Length-1, 1);
						file.WriteLine(s);
					}

					file.Close();
				}			

			}catch(System.Exception ex)
			{
				Common.ExMgr.Alert(ex);
			}	
		}
	}
}
