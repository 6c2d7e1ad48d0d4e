/*
 * A Windows Forms control that pages through report rows from TrackProxy.GetReport for one message
 * and link, and can save that link's email list to a text file. Bind must run first: it sets the
 * message, link and page size, resets paging and loads the first page. ViewData fetches a page
 * from StartID and moves StartID to the last row's ID. Next pushes a start value onto BackID, and
 * Back pops it to reload the earlier page.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;


namespace Mailer
{
	public class OpenStatisticsBox : System.Windows.Forms.UserControl
	{
		public System.Windows.Forms.DataGrid DataGrid;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button buttonNext;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnID;
		private System.Data.DataTable dataTable;
		private System.Data.DataSet dataSet;
		private System.Data.DataColumn dataColumnID;
		private System.Data.DataColumn dataColumnDataReport;
		private System.Data.DataColumn dataColumnEmail;
		private System.Data.DataColumn dataColumnIP;
		private System.Data.DataColumn dataColumnCountry;
		private System.Data.DataColumn dataColumnAgent;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnDateReport;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnEmail;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnIP;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnCountry;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnAgent;
		private System.Windows.Forms.Button buttonBack;
		private System.Windows.Forms.Button buttonSaveToFile;

		private int MessageID;
		private string Link;
		/// <summary>
		/// Rows per page, computed in Bind from the grid height.
		/// </summary>
		private int pageSize;
		/// <summary>
		/// Start value passed to GetReport; after a full page it holds that page's last
		/// first-column ID.
		/// </summary>
		private int StartID;
		/// <summary>
		/// Stack of start values for earlier pages; Bind seeds it with 0, so a count of 1 means the
		/// first page is showing.
		/// </summary>
		private System.Collections.ArrayList BackID;
		public System.Data.DataTable Table;

		private System.ComponentModel.Container components = null;

		public OpenStatisticsBox()
		{
			InitializeComponent();
		}


		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.DataGrid = new System.Windows.Forms.DataGrid();
			this.dataTable = new System.Data.DataTable();
			this.dataColumnID = new System.Data.DataColumn();
			this.dataColumnDataReport = new System.Data.DataColumn();
			this.dataColumnEmail = new System.Data.DataColumn();
			this.dataColumnIP = new System.Data.DataColumn();
			this.dataColumnCountry = new System.Data.DataColumn();
			this.dataColumnAgent = new System.Data.DataColumn();
			this.dataGridTableStyle = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTextBoxColumnID = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumnDateReport = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumnEmail = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumnIP = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumnCountry = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumnAgent = new System.Windows.Forms.DataGridTextBoxColumn();
			this.panel1 = new System.Windows.Forms.Panel();
			this.buttonSaveToFile = new System.Windows.Forms.Button();
			this.buttonBack = new System.Windows.Forms.Button();
			this.buttonNext = new System.Windows.Forms.Button();
			this.dataSet = new System.Data.DataSet();
			((System.ComponentModel.ISupportInitialize)(this.DataGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataTable)).BeginInit();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
			this.SuspendLayout();
			// 
			// DataGrid
			// 
			this.DataGrid.BackgroundColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.DataGrid.CaptionBackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.DataGrid.CaptionForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.DataGrid.CaptionVisible = false;
			this.DataGrid.DataMember = "";
			this.DataGrid.DataSource = this.dataTable;
			this.DataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.DataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.DataGrid.Location = new System.Drawing.Point(0, 0);
			this.DataGrid.Name = "DataGrid";
			this.DataGrid.ReadOnly = true;
			this.DataGrid.RowHeaderWidth = 16;
			this.DataGrid.Size = new System.Drawing.Size(776, 240);
			this.DataGrid.TabIndex = 0;
			this.DataGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
                                                                                                 this.dataGridTableStyle});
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
			this.dataColumnID.DataType = typeof(int);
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
			// dataGridTableStyle
			// 
			this.dataGridTableStyle.DataGrid = this.DataGrid;
			this.dataGridTableStyle.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																												 this.dataGridTextBoxColumnID,
																												 this.dataGridTextBoxColumnDateReport,
																												 this.dataGridTextBoxColumnEmail,
																												 this.dataGridTextBoxColumnIP,
																												 this.dataGridTextBoxColumnCountry,
																												 this.dataGridTextBoxColumnAgent});
			this.dataGridTableStyle.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle.MappingName = "Track";
			this.dataGridTableStyle.RowHeaderWidth = 16;
			// 
			// dataGridTextBoxColumnID
			// 
			this.dataGridTextBoxColumnID.Format = "";
			this.dataGridTextBoxColumnID.FormatInfo = null;
			this.dataGridTextBoxColumnID.HeaderText = "ID";
			this.dataGridTextBoxColumnID.MappingName = "ID";
			this.dataGridTextBoxColumnID.Width = 60;
			// 
			// dataGridTextBoxColumnDateReport
			// 
			this.dataGridTextBoxColumnDateReport.Format = "";
			this.dataGridTextBoxColumnDateReport.FormatInfo = null;
			this.dataGridTextBoxColumnDateReport.HeaderText = "Date";
			this.dataGridTextBoxColumnDateReport.MappingName = "Date Report";
			this.dataGridTextBoxColumnDateReport.Width = 120;
			// 
			// dataGridTextBoxColumnEmail
			// 
			this.dataGridTextBoxColumnEmail.Format = "";
			this.dataGridTextBoxColumnEmail.FormatInfo = null;
			this.dataGridTextBoxColumnEmail.HeaderText = "Email";
			this.dataGridTextBoxColumnEmail.MappingName = "Email";
			this.dataGridTextBoxColumnEmail.Width = 170;
			// 
			// dataGridTextBoxColumnIP
			// 
			this.dataGridTextBoxColumnIP.Format = "";
			this.dataGridTextBoxColumnIP.FormatInfo = null;
			this.dataGridTextBoxColumnIP.HeaderText = "IP";
			this.dataGridTextBoxColumnIP.MappingName = "IP";
			this.dataGridTextBoxColumnIP.Width = 120;
			// 
			// dataGridTextBoxColumnCountry
			// 
			this.dataGridTextBoxColumnCountry.Format = "";
			this.dataGridTextBoxColumnCountry.FormatInfo = null;
			this.dataGridTextBoxColumnCountry.HeaderText = "Country";
			this.dataGridTextBoxColumnCountry.MappingName = "Country";
			this.dataGridTextBoxColumnCountry.Width = 50;
			// 
			// dataGridTextBoxColumnAgent
			// 
			this.dataGridTextBoxColumnAgent.Format = "";
			this.dataGridTextBoxColumnAgent.FormatInfo = null;
			this.dataGridTextBoxColumnAgent.HeaderText = "Agent";
			this.dataGridTextBoxColumnAgent.MappingName = "UserAgent";
			this.dataGridTextBoxColumnAgent.Width = 475;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.buttonSaveToFile);
			this.panel1.Controls.Add(this.buttonBack);
			this.panel1.Controls.Add(this.buttonNext);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 240);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(776, 32);
			this.panel1.TabIndex = 3;
			// 
			// buttonSaveToFile
			// 
			this.buttonSaveToFile.Enabled = false;
			this.buttonSaveToFile.Location = new System.Drawing.Point(162, 4);
			this.buttonSaveToFile.Name = "buttonSaveToFile";
			this.buttonSaveToFile.Size = new System.Drawing.Size(76, 24);
			this.buttonSaveToFile.TabIndex = 2;
			this.buttonSaveToFile.Text = "Save to file";
			this.buttonSaveToFile.Click += new System.EventHandler(this.buttonSaveToFile_Click);
			// 
			// buttonBack
			// 
			this.buttonBack.Enabled = false;
			this.buttonBack.Location = new System.Drawing.Point(4, 4);
			this.buttonBack.Name = "buttonBack";
			this.buttonBack.Size = new System.Drawing.Size(75, 24);
			this.buttonBack.TabIndex = 1;
			this.buttonBack.Text = "< Back";
			this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
			// 
			// buttonNext
			// 
			this.buttonNext.Enabled = false;
			this.buttonNext.Location = new System.Drawing.Point(80, 4);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(75, 24);
			this.buttonNext.TabIndex = 0;
			this.buttonNext.Text = "Next >";
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// dataSet
			// 
			this.dataSet.DataSetName = "NewDataSet";
			this.dataSet.Locale = new System.Globalization.CultureInfo("en-US");
			this.dataSet.Tables.AddRange(new System.Data.DataTable[] {
                                                                         this.dataTable});
			// 
			// OpenStatisticsBox
			// 
			this.Controls.Add(this.DataGrid);
			this.Controls.Add(this.panel1);
			this.Name = "OpenStatisticsBox";
			this.Size = new System.Drawing.Size(776, 272);
			((System.ComponentModel.ISupportInitialize)(this.DataGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataTable)).EndInit();
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion


		public void Bind(int messageID, String link)
		{
			// With the designer height of 240, (240 - 24) / 18 gives 12 rows.
			this.pageSize = (this.DataGrid.Size.Height - 24) / (18);

			this.MessageID = messageID;
			this.Link = link;
			this.StartID = 0;
			this.BackID = new ArrayList();

			this.buttonBack.Enabled = false;
			this.buttonNext.Enabled = false;
			this.buttonSaveToFile.Enabled = false;
			this.BackID.Add(0);
			this.ViewData();
			if (this.Table != null)
			{
				// A full page may have more rows after it, so Next is enabled; a short page leaves
				// it disabled.
				if (this.Table.Rows.Count >= this.pageSize)
				{
					this.buttonNext.Enabled = true;
				}
				if (this.Table.Rows.Count > 0)
				{
					this.buttonSaveToFile.Enabled = true;
				}
			}
		}

		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			this.buttonBack.Enabled = true;
			if (this.Table != null)
			{
				// Pushes the current page's first ID minus one, the start value that reloads this
				// page when Back is pressed; ViewData then loads the next page from StartID.
				this.BackID.Add(Convert.ToInt32(this.Table.Rows[0][0]) - 1);
			}
			this.ViewData();
		}

		private void buttonBack_Click(object sender, System.EventArgs e)
		{
			this.buttonNext.Enabled = true;
			// The top is read before ViewData and removed only after it, and ViewData resets
			// StartID to the reloaded page's last ID so Next continues from there.
			this.StartID = (int) this.BackID[this.BackID.Count - 1];
			this.ViewData();
			this.BackID.RemoveAt(this.BackID.Count - 1);
			if (this.BackID.Count == 1)
			{
				this.buttonBack.Enabled = false;
				this.buttonNext.Focus() ;

			}
		}

		private void ViewData() 
		{

			// A null result leaves the grid, StartID and buttons as they were.
			this.Table = Mailer.TrackProxy.GetReport(this.MessageID, this.Link, this.pageSize, this.StartID);
			if (this.Table!=null) 
			{
				if (this.DataGrid.DataSource != null)
				{
					((System.Data.DataTable)this.DataGrid.DataSource).Dispose();
				}
				this.DataGrid.DataSource = Table;
				if (this.Table.Rows.Count == 0)
				{
					this.buttonNext.Enabled = false;
				}
				if (this.Table.Rows.Count > 0)
				{
					// A short page is the last page; a full one advances StartID for the next
					// fetch.
					if (this.Table.Rows.Count< pageSize)
					{
						this.buttonNext.Enabled = false;
					}
					else
					{
						this.StartID = Convert.ToInt32(this.Table.Rows[this.Table.Rows.Count - 1][0]);
					}
				}
			}
		}

		private void buttonSaveToFile_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.SaveFileDialog fileDialog = new SaveFileDialog();
			fileDialog.InitialDirectory = ".";
			fileDialog.Filter = "txt files (*.txt)|*.txt";
			fileDialog.FilterIndex = 1;
			fileDialog.RestoreDirectory = false;
			if(fileDialog.ShowDialog() == DialogResult.OK)
			{
				String fileName = fileDialog.FileName;
				// Writes the complete list from GetLinkEmailList, one address per line, not the
				// rows in the grid; CreateText overwrites an existing file.
				string[] EmailList = Mailer.TrackProxy.GetLinkEmailList(this.MessageID, this.Link);
				System.IO.FileInfo f = new System.IO.FileInfo(fileName); 
				System.IO.StreamWriter writer = f.CreateText();
				int count = EmailList.Length;
				for (int i=0; i<count; i++)
				{
					writer.WriteLine(EmailList[i]);
				}
				writer.Close();
			}

		}

	}
}
