/*
 * A modal monitor for a sending campaign. Open binds it to a CampaignMessage and its manager's
 * task list, fills the counters and shows it over the main form. While it is loaded, it listens to
 * events from the mailers and the manager. Each handler uses Invoke to run the refresh on the UI
 * thread. Full refreshes are limited to one per 500 ms, with counter-only updates in between. A
 * full refresh copies up to 15 tasks into a fixed 15-row table bound to the grid, moves the
 * progress bar and enables Stop; closing removes the same handlers.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using Common;
using Network;
using Network.SMTP;

namespace Mailer
{
	public class SMTPProgressDlg : DialogBase
	{
        public System.Windows.Forms.DataGrid dataGrid;
        public System.Windows.Forms.StatusBar SBMain;
        private System.Windows.Forms.Panel PanelToolBox;
        private System.Windows.Forms.TextBox TBLog;
        private System.ComponentModel.IContainer components;

		private System.Windows.Forms.DataGridTextBoxColumn DGTBColumnRecipient;
		private System.Windows.Forms.DataGridTextBoxColumn DGTBStatus;
		private DataGridTableStyle DGTSStatus;
        private System.Windows.Forms.DataGridTextBoxColumn DGTBCRecipient;
        private System.Windows.Forms.DataGridTextBoxColumn DGTBCStatus;
        private System.Windows.Forms.StatusBarPanel SBPLastSentText;
        private System.Windows.Forms.StatusBarPanel SBPLastSent;
        private System.Windows.Forms.StatusBarPanel SBPLastErrText;
        private System.Windows.Forms.StatusBarPanel SBPLastErr;
        private System.Windows.Forms.Label LabelUnsub;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label LabelTotal;
        private System.Windows.Forms.Label LabelErr;
        private System.Windows.Forms.Label LabelSucc;
        private System.Windows.Forms.Button buttonHide;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonDetails;
        private System.Windows.Forms.DataGridTextBoxColumn DGTBCTaskID;
        private System.Windows.Forms.Splitter splitter1;
		public bool MustBeVisible;

        private System.Windows.Forms.ProgressBar progressBar;

        /// <summary>
        /// The manager's task list, set in Open; Refresh_ locks this object while reading it.
        /// </summary>
        private SMTPTasks Tasks;
        CampaignMessage CampaignMessage;

        private System.Data.DataTable dataTable;
        private System.Windows.Forms.Label LabelProcessed;
        private System.Windows.Forms.Label labelTasks;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label labelDirectThreads;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label labelDirectQueue;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel panelMain;
        private DevExpress.XtraEditors.SimpleButton buttonStop;
        private System.Windows.Forms.Label labelSMTPServerPool;
        private System.Windows.Forms.Label labelSMTPServerQueue;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label labelDirectProcessed;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label labelSMTPServerProcessed;

        /// <summary>
        /// Attempt number last put into the title; the title is rewritten only when the report's
        /// attempt differs, so an attempt of 0 at first open leaves the title unchanged.
        /// </summary>
        public int LastAttempt;

        private TimeSpan RefreshInterval = new TimeSpan(0, 0, 0, 0, 500); // every 500 msec
        /// <summary>
        /// Starts at MinValue so the first event after opening always takes the full-refresh path.
        /// </summary>
        private DateTime LastRefreshTime = DateTime.MinValue;

		/// <summary>
		/// Exactly 15 blank rows are created once, so Refresh_ only overwrites cells by index and
		/// never adds or removes rows; its loop bound must not exceed this row count.
		/// </summary>
		public SMTPProgressDlg()
		{
			InitializeComponent();
            dataTable = new System.Data.DataTable("Status");
            dataTable.Columns.Add("Id", typeof(string));
            dataTable.Columns.Add("Recipient", typeof(string));
            dataTable.Columns.Add("Status", typeof(string));
            dataTable.Columns.Add("Log", typeof(string));
            for (int i = 0; i < 15; i++)
            {
                dataTable.Rows.Add(new object[] { "", "", "", "" });
            }
            dataGrid.DataSource = dataTable;
		}

		protected override void Dispose( bool disposing )
		{
            if ( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        
        private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMTPProgressDlg));
            this.dataGrid = new System.Windows.Forms.DataGrid();
            this.DGTSStatus = new System.Windows.Forms.DataGridTableStyle();
            this.DGTBCTaskID = new System.Windows.Forms.DataGridTextBoxColumn();
            this.DGTBCRecipient = new System.Windows.Forms.DataGridTextBoxColumn();
            this.DGTBCStatus = new System.Windows.Forms.DataGridTextBoxColumn();
            this.SBMain = new System.Windows.Forms.StatusBar();
            this.SBPLastSentText = new System.Windows.Forms.StatusBarPanel();
            this.SBPLastSent = new System.Windows.Forms.StatusBarPanel();
            this.SBPLastErrText = new System.Windows.Forms.StatusBarPanel();
            this.SBPLastErr = new System.Windows.Forms.StatusBarPanel();
            this.PanelToolBox = new System.Windows.Forms.Panel();
            this.buttonStop = new DevExpress.XtraEditors.SimpleButton();
            this.label4 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.labelDirectProcessed = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.labelSMTPServerProcessed = new System.Windows.Forms.Label();
            this.labelSMTPServerQueue = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.LabelSucc = new System.Windows.Forms.Label();
            this.buttonDetails = new System.Windows.Forms.Button();
            this.buttonHide = new System.Windows.Forms.Button();
            this.LabelProcessed = new System.Windows.Forms.Label();
            this.LabelUnsub = new System.Windows.Forms.Label();
            this.LabelTotal = new System.Windows.Forms.Label();
            this.LabelErr = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelSMTPServerPool = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.labelDirectQueue = new System.Windows.Forms.Label();
            this.labelTasks = new System.Windows.Forms.Label();
            this.labelDirectThreads = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.TBLog = new System.Windows.Forms.TextBox();
            this.DGTBColumnRecipient = new System.Windows.Forms.DataGridTextBoxColumn();
            this.DGTBStatus = new System.Windows.Forms.DataGridTextBoxColumn();
            this.panelMain = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SBPLastSentText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SBPLastSent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SBPLastErrText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SBPLastErr)).BeginInit();
            this.PanelToolBox.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGrid
            // 
            this.dataGrid.AccessibleDescription = null;
            this.dataGrid.AccessibleName = null;
            resources.ApplyResources(this.dataGrid, "dataGrid");
            this.dataGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGrid.BackgroundImage = null;
            this.dataGrid.CaptionFont = null;
            this.dataGrid.CaptionVisible = false;
            this.dataGrid.DataMember = "";
            this.dataGrid.Font = null;
            this.dataGrid.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
            this.dataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.ReadOnly = true;
            this.dataGrid.RowHeaderWidth = 16;
            this.dataGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.DGTSStatus});
            this.dataGrid.CurrentCellChanged += new System.EventHandler(this.DGProgress_CurrentCellChanged);
            // 
            // DGTSStatus
            // 
            this.DGTSStatus.DataGrid = this.dataGrid;
            this.DGTSStatus.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
            this.DGTBCTaskID,
            this.DGTBCRecipient,
            this.DGTBCStatus});
            this.DGTSStatus.HeaderFont = null;
            this.DGTSStatus.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.DGTSStatus.MappingName = "Status";
            resources.ApplyResources(this.DGTSStatus, "DGTSStatus");
            // 
            // DGTBCTaskID
            // 
            resources.ApplyResources(this.DGTBCTaskID, "DGTBCTaskID");
            this.DGTBCTaskID.Format = "";
            this.DGTBCTaskID.FormatInfo = null;
            // 
            // DGTBCRecipient
            // 
            resources.ApplyResources(this.DGTBCRecipient, "DGTBCRecipient");
            this.DGTBCRecipient.Format = "";
            this.DGTBCRecipient.FormatInfo = null;
            // 
            // DGTBCStatus
            // 
            resources.ApplyResources(this.DGTBCStatus, "DGTBCStatus");
            this.DGTBCStatus.Format = "";
            this.DGTBCStatus.FormatInfo = null;
            // 
            // SBMain
            // 
            this.SBMain.AccessibleDescription = null;
            this.SBMain.AccessibleName = null;
            resources.ApplyResources(this.SBMain, "SBMain");
            this.SBMain.BackgroundImage = null;
            this.SBMain.Font = null;
            this.SBMain.Name = "SBMain";
            this.SBMain.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.SBPLastSentText,
            this.SBPLastSent,
            this.SBPLastErrText,
            this.SBPLastErr});
            this.SBMain.ShowPanels = true;
            this.SBMain.SizingGrip = false;
            // 
            // SBPLastSentText
            // 
            resources.ApplyResources(this.SBPLastSentText, "SBPLastSentText");
            this.SBPLastSentText.Icon = null;
            // 
            // SBPLastSent
            // 
            resources.ApplyResources(this.SBPLastSent, "SBPLastSent");
            this.SBPLastSent.Icon = null;
            // 
            // SBPLastErrText
            // 
            resources.ApplyResources(this.SBPLastErrText, "SBPLastErrText");
            this.SBPLastErrText.Icon = null;
            // 
            // SBPLastErr
            // 
            resources.ApplyResources(this.SBPLastErr, "SBPLastErr");
            this.SBPLastErr.Icon = null;
            // 
            // PanelToolBox
            // 
            this.PanelToolBox.AccessibleDescription = null;
            this.PanelToolBox.AccessibleName = null;
            resources.ApplyResources(this.PanelToolBox, "PanelToolBox");
            this.PanelToolBox.BackgroundImage = null;
            this.PanelToolBox.Controls.Add(this.buttonStop);
            this.PanelToolBox.Controls.Add(this.label4);
            this.PanelToolBox.Controls.Add(this.label6);
            this.PanelToolBox.Controls.Add(this.label10);
            this.PanelToolBox.Controls.Add(this.label11);
            this.PanelToolBox.Controls.Add(this.labelDirectProcessed);
            this.PanelToolBox.Controls.Add(this.label12);
            this.PanelToolBox.Controls.Add(this.labelSMTPServerProcessed);
            this.PanelToolBox.Controls.Add(this.labelSMTPServerQueue);
            this.PanelToolBox.Controls.Add(this.label5);
            this.PanelToolBox.Controls.Add(this.LabelSucc);
            this.PanelToolBox.Controls.Add(this.buttonDetails);
            this.PanelToolBox.Controls.Add(this.buttonHide);
            this.PanelToolBox.Controls.Add(this.LabelProcessed);
            this.PanelToolBox.Controls.Add(this.LabelUnsub);
            this.PanelToolBox.Controls.Add(this.LabelTotal);
            this.PanelToolBox.Controls.Add(this.LabelErr);
            this.PanelToolBox.Controls.Add(this.label1);
            this.PanelToolBox.Controls.Add(this.label3);
            this.PanelToolBox.Controls.Add(this.label7);
            this.PanelToolBox.Controls.Add(this.label2);
            this.PanelToolBox.Controls.Add(this.labelSMTPServerPool);
            this.PanelToolBox.Controls.Add(this.label13);
            this.PanelToolBox.Controls.Add(this.label9);
            this.PanelToolBox.Controls.Add(this.labelDirectQueue);
            this.PanelToolBox.Controls.Add(this.labelTasks);
            this.PanelToolBox.Controls.Add(this.labelDirectThreads);
            this.PanelToolBox.Font = null;
            this.PanelToolBox.Name = "PanelToolBox";
            // 
            // buttonStop
            // 
            this.buttonStop.AccessibleDescription = null;
            this.buttonStop.AccessibleName = null;
            resources.ApplyResources(this.buttonStop, "buttonStop");
            this.buttonStop.BackgroundImage = null;
            this.buttonStop.Image = global::Mailer.Properties.Resources.stop;
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // label4
            // 
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label4.Name = "label4";
            // 
            // label6
            // 
            this.label6.AccessibleDescription = null;
            this.label6.AccessibleName = null;
            resources.ApplyResources(this.label6, "label6");
            this.label6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label6.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label6.Name = "label6";
            // 
            // label10
            // 
            this.label10.AccessibleDescription = null;
            this.label10.AccessibleName = null;
            resources.ApplyResources(this.label10, "label10");
            this.label10.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label10.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label10.Name = "label10";
            // 
            // label11
            // 
            this.label11.AccessibleDescription = null;
            this.label11.AccessibleName = null;
            resources.ApplyResources(this.label11, "label11");
            this.label11.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label11.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label11.Name = "label11";
            // 
            // labelDirectProcessed
            // 
            this.labelDirectProcessed.AccessibleDescription = null;
            this.labelDirectProcessed.AccessibleName = null;
            resources.ApplyResources(this.labelDirectProcessed, "labelDirectProcessed");
            this.labelDirectProcessed.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelDirectProcessed.Name = "labelDirectProcessed";
            // 
            // label12
            // 
            this.label12.AccessibleDescription = null;
            this.label12.AccessibleName = null;
            resources.ApplyResources(this.label12, "label12");
            this.label12.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label12.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label12.Name = "label12";
            // 
            // labelSMTPServerProcessed
            // 
            this.labelSMTPServerProcessed.AccessibleDescription = null;
            this.labelSMTPServerProcessed.AccessibleName = null;
            resources.ApplyResources(this.labelSMTPServerProcessed, "labelSMTPServerProcessed");
            this.labelSMTPServerProcessed.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelSMTPServerProcessed.Name = "labelSMTPServerProcessed";
            // 
            // labelSMTPServerQueue
            // 
            this.labelSMTPServerQueue.AccessibleDescription = null;
            this.labelSMTPServerQueue.AccessibleName = null;
            resources.ApplyResources(this.labelSMTPServerQueue, "labelSMTPServerQueue");
            this.labelSMTPServerQueue.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelSMTPServerQueue.Name = "labelSMTPServerQueue";
            // 
            // label5
            // 
            this.label5.AccessibleDescription = null;
            this.label5.AccessibleName = null;
            resources.ApplyResources(this.label5, "label5");
            this.label5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label5.Name = "label5";
            // 
            // LabelSucc
            // 
            this.LabelSucc.AccessibleDescription = null;
            this.LabelSucc.AccessibleName = null;
            resources.ApplyResources(this.LabelSucc, "LabelSucc");
            this.LabelSucc.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.LabelSucc.ForeColor = System.Drawing.Color.Navy;
            this.LabelSucc.Name = "LabelSucc";
            // 
            // buttonDetails
            // 
            this.buttonDetails.AccessibleDescription = null;
            this.buttonDetails.AccessibleName = null;
            resources.ApplyResources(this.buttonDetails, "buttonDetails");
            this.buttonDetails.BackgroundImage = null;
            this.buttonDetails.Font = null;
            this.buttonDetails.Name = "buttonDetails";
            this.buttonDetails.Click += new System.EventHandler(this.buttonDetails_Click);
            // 
            // buttonHide
            // 
            this.buttonHide.AccessibleDescription = null;
            this.buttonHide.AccessibleName = null;
            resources.ApplyResources(this.buttonHide, "buttonHide");
            this.buttonHide.BackgroundImage = null;
            this.buttonHide.Font = null;
            this.buttonHide.Name = "buttonHide";
            this.buttonHide.Click += new System.EventHandler(this.buttonHide_Click);
            // 
            // LabelProcessed
            // 
            this.LabelProcessed.AccessibleDescription = null;
            this.LabelProcessed.AccessibleName = null;
            resources.ApplyResources(this.LabelProcessed, "LabelProcessed");
            this.LabelProcessed.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.LabelProcessed.Name = "LabelProcessed";
            // 
            // LabelUnsub
            // 
            this.LabelUnsub.AccessibleDescription = null;
            this.LabelUnsub.AccessibleName = null;
            resources.ApplyResources(this.LabelUnsub, "LabelUnsub");
            this.LabelUnsub.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.LabelUnsub.Name = "LabelUnsub";
            // 
            // LabelTotal
            // 
            this.LabelTotal.AccessibleDescription = null;
            this.LabelTotal.AccessibleName = null;
            resources.ApplyResources(this.LabelTotal, "LabelTotal");
            this.LabelTotal.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.LabelTotal.Name = "LabelTotal";
            // 
            // LabelErr
            // 
            this.LabelErr.AccessibleDescription = null;
            this.LabelErr.AccessibleName = null;
            resources.ApplyResources(this.LabelErr, "LabelErr");
            this.LabelErr.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.LabelErr.Name = "LabelErr";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Name = "label1";
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label3.Name = "label3";
            // 
            // label7
            // 
            this.label7.AccessibleDescription = null;
            this.label7.AccessibleName = null;
            resources.ApplyResources(this.label7, "label7");
            this.label7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label7.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label7.Name = "label7";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label2.Name = "label2";
            // 
            // labelSMTPServerPool
            // 
            this.labelSMTPServerPool.AccessibleDescription = null;
            this.labelSMTPServerPool.AccessibleName = null;
            resources.ApplyResources(this.labelSMTPServerPool, "labelSMTPServerPool");
            this.labelSMTPServerPool.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelSMTPServerPool.Name = "labelSMTPServerPool";
            // 
            // label13
            // 
            this.label13.AccessibleDescription = null;
            this.label13.AccessibleName = null;
            resources.ApplyResources(this.label13, "label13");
            this.label13.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label13.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label13.Name = "label13";
            // 
            // label9
            // 
            this.label9.AccessibleDescription = null;
            this.label9.AccessibleName = null;
            resources.ApplyResources(this.label9, "label9");
            this.label9.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label9.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label9.Name = "label9";
            // 
            // labelDirectQueue
            // 
            this.labelDirectQueue.AccessibleDescription = null;
            this.labelDirectQueue.AccessibleName = null;
            resources.ApplyResources(this.labelDirectQueue, "labelDirectQueue");
            this.labelDirectQueue.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelDirectQueue.Name = "labelDirectQueue";
            // 
            // labelTasks
            // 
            this.labelTasks.AccessibleDescription = null;
            this.labelTasks.AccessibleName = null;
            resources.ApplyResources(this.labelTasks, "labelTasks");
            this.labelTasks.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelTasks.Name = "labelTasks";
            // 
            // labelDirectThreads
            // 
            this.labelDirectThreads.AccessibleDescription = null;
            this.labelDirectThreads.AccessibleName = null;
            resources.ApplyResources(this.labelDirectThreads, "labelDirectThreads");
            this.labelDirectThreads.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelDirectThreads.Name = "labelDirectThreads";
            // 
            // progressBar
            // 
            this.progressBar.AccessibleDescription = null;
            this.progressBar.AccessibleName = null;
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.BackgroundImage = null;
            this.progressBar.Font = null;
            this.progressBar.Name = "progressBar";
            // 
            // TBLog
            // 
            this.TBLog.AccessibleDescription = null;
            this.TBLog.AccessibleName = null;
            resources.ApplyResources(this.TBLog, "TBLog");
            this.TBLog.BackColor = System.Drawing.SystemColors.HighlightText;
            this.TBLog.BackgroundImage = null;
            this.TBLog.Font = null;
            this.TBLog.Name = "TBLog";
            this.TBLog.ReadOnly = true;
            // 
            // DGTBColumnRecipient
            // 
            resources.ApplyResources(this.DGTBColumnRecipient, "DGTBColumnRecipient");
            this.DGTBColumnRecipient.Format = "";
            this.DGTBColumnRecipient.FormatInfo = null;
            // 
            // DGTBStatus
            // 
            resources.ApplyResources(this.DGTBStatus, "DGTBStatus");
            this.DGTBStatus.Format = "";
            this.DGTBStatus.FormatInfo = null;
            // 
            // panelMain
            // 
            this.panelMain.AccessibleDescription = null;
            this.panelMain.AccessibleName = null;
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.BackgroundImage = null;
            this.panelMain.Controls.Add(this.splitter1);
            this.panelMain.Controls.Add(this.dataGrid);
            this.panelMain.Controls.Add(this.TBLog);
            this.panelMain.Controls.Add(this.progressBar);
            this.panelMain.Font = null;
            this.panelMain.Name = "panelMain";
            // 
            // splitter1
            // 
            this.splitter1.AccessibleDescription = null;
            this.splitter1.AccessibleName = null;
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.BackgroundImage = null;
            this.splitter1.Font = null;
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // SMTPProgressDlg
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.Appearance.Options.UseFont = true;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.PanelToolBox);
            this.Controls.Add(this.SBMain);
            this.Name = "SMTPProgressDlg";
            this.Load += new System.EventHandler(this.SMTPProgressDlg_Load);
            this.Closing += new CancelEventHandler(this.ProgressForm_Closing);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SBPLastSentText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SBPLastSent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SBPLastErrText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SBPLastErr)).EndInit();
            this.PanelToolBox.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// CampaignMessage and Tasks must be set before ShowDialog, because the Load handler
        /// subscribes to this campaign's manager. ShowDialog blocks until the dialog closes and
        /// returns OK when Stop was pressed.
        /// </summary>
        public DialogResult Open(CampaignMessage CampaignMessage)
        {
            this.CampaignMessage = CampaignMessage;
            Tasks = CampaignMessage.manager.tasks;
            progressBar.Value = progressBar.Minimum;
            buttonStop.Enabled = true;
            TBLog.Text = "";
            SetStatistics();
            Refresh();
            return ShowDialog(m.MainForm);
        }

        void SetStatistics()
        {
            // Maximum is synced with the total before Refresh_ assigns Value, so the bar's range
            // tracks a total that changes between attempts.
            if (progressBar.Maximum != CampaignMessage.Report.CountTotal) progressBar.Maximum = CampaignMessage.Report.CountTotal;
            if (LastAttempt != CampaignMessage.Report.Attempt)
            {
                LastAttempt = CampaignMessage.Report.Attempt;
                // For example, attempt 2 gives "Sending Monitor - Resending Attempt 2", and
                // attempt 0 gives just "Sending Monitor".
                this.Text = "Sending Monitor" + ((CampaignMessage.Report.Attempt == 0) ?
                    "" : (" - Resending Attempt " + CampaignMessage.Report.Attempt.ToString()));
            }
            LabelTotal.Text = CampaignMessage.Report.CountTotal.ToString();
            LabelProcessed.Text = CampaignMessage.Report.CountProcessed.ToString();
            LabelSucc.Text = CampaignMessage.Report.CountOK.ToString();
            LabelErr.Text = CampaignMessage.Report.CountFailed.ToString();
            LabelUnsub.Text = CampaignMessage.Report.CountUnsubscribed.ToString();

            // Relay counters are read once into locals, so the task sum and the relay labels show
            // the same values.
            int threads = m.Mailer.RelayMailer.ThreadsCount;
            int queue = m.Mailer.RelayMailer.QueueCount;
            int processed = m.Mailer.RelayMailer.ProcessedCount;
            // The sum counts direct queue and pool plus relay threads, queue and processed, but
            // not direct processed; for example, 3 + 2 + 4 + 5 + 10 = 24.
            labelTasks.Text = (m.Mailer.DirectMailer.Queue.Count + m.Mailer.DirectMailer.Pool.Count+
                    threads + queue + processed).ToString();

            labelDirectThreads.Text = m.Mailer.DirectMailer.Pool.Count.ToString();
            labelDirectQueue.Text = m.Mailer.DirectMailer.Queue.Count.ToString();
            labelDirectProcessed.Text = m.Mailer.DirectMailer.Processed.Count.ToString();
            labelSMTPServerPool.Text = threads.ToString();
            labelSMTPServerQueue.Text = queue.ToString();
            labelSMTPServerProcessed.Text = processed.ToString();
        }

        private void SMTPProgressDlg_Load(object sender, System.EventArgs e)
        {
            // Subscriptions happen on Load and are paired one-for-one with the removals in
            // ProgressForm_Closing.
            m.Mailer.MessageSent += new SMTPTaskEvent(OnMessageSent);
            m.Mailer.DirectMailer.ThreadCountChanged += new VoidDelegate(OnThreadCountChanged);
            m.Mailer.RelayMailer.ThreadCountChanged += new VoidDelegate(OnThreadCountChanged);
            CampaignMessage.manager.Finished += new VoidDelegate(OnFinished);
        }

        private void ProgressForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Each removal works because a new delegate to the same method on this instance
            // compares equal to the one that was added.
            m.Mailer.MessageSent -= new SMTPTaskEvent(OnMessageSent);
            m.Mailer.DirectMailer.ThreadCountChanged -= new VoidDelegate(OnThreadCountChanged);
            m.Mailer.RelayMailer.ThreadCountChanged -= new VoidDelegate(OnThreadCountChanged);
            CampaignMessage.manager.Finished -= new VoidDelegate(OnFinished);
        }

        void OnMessageSent(SMTPTask smtpTask)
        {
            // Invoke needs a window handle, so events that arrive before the handle exists or
            // after it is gone are dropped.
            if (!IsHandleCreated) return;
            Invoke(new VoidDelegate(RefreshWithDelay));
        }

        void OnThreadCountChanged()
        {
            if (!IsHandleCreated) return;
            Invoke(new VoidDelegate(RefreshWithDelay));
        }

        /// <summary>
        /// The finish event skips the throttle and always runs a full refresh, so the final counts
        /// and task rows are shown.
        /// </summary>
        void OnFinished()
        {
            if (!IsHandleCreated) return;
            Invoke(new VoidDelegate(Refresh_));
        }

        void RefreshWithDelay()
        {
            try
            {
                // If the last full refresh was at t, an event at t+300 ms only updates the
                // counters, while one at t+600 ms does a full refresh and resets the clock.
                if (DateTime.Now > LastRefreshTime.Add(RefreshInterval))
                {
                    Refresh_();
                }
                else
                {
                    SetStatistics();
                }
            }
            catch (Exception e)
            {
                ExMgr.Alert(e);
            }
        }

        void Refresh_()
        {
            try
            {
                LastRefreshTime = DateTime.Now;
                SetStatistics();
                // Assigning a Value above Maximum throws, so if processed ever exceeds total, the
                // bar keeps its previous value.
                if (CampaignMessage.Report.CountProcessed <= progressBar.Maximum)
                {
                    progressBar.Value = CampaignMessage.Report.CountProcessed;
                }
                SMTPTask task;
                // Count and the indexed reads happen under a lock on the list. This excludes only
                // code that locks the same object while changing it.
                lock (Tasks)
                {
                    if (Tasks.Count > 0)
                    {
                        buttonStop.Enabled = true;
                    }
                    else
                    {
                        buttonStop.Enabled = false;
                    }
                    // Only the first 15 tasks are shown; rows past Tasks.Count are blanked so
                    // entries from finished tasks do not linger.
                    for (int i = 0; i < 15; i++)
                    {
                        if (i < Tasks.Count)
                        {
                            task = (SMTPTask)Tasks[i];
                            dataTable.Rows[i][0] = task.ID;
                            dataTable.Rows[i][1] = task.Rcpt;
                            dataTable.Rows[i][2] = task.Status;
                        }
                        else
                        {
                            dataTable.Rows[i][0] = string.Empty;
                            dataTable.Rows[i][1] = string.Empty;
                            dataTable.Rows[i][2] = string.Empty;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExMgr.Alert(e);
            }
        }

		private void DGProgress_CurrentCellChanged(object sender, System.EventArgs e)
		{
        
        }

        /// <summary>
        /// Hides the main form and this dialog without closing it, so the subscriptions stay in
        /// place and refreshes keep running while it is hidden.
        /// </summary>
        private void buttonHide_Click(object sender, EventArgs e)
        {
            m.MainForm.Visible = false;
            Visible = false;
        }

        /// <summary>
        /// Sets OK as Open's return value, and closing also triggers the handler removal; what
        /// stopping means is left to Open's caller.
        /// </summary>
        private void buttonStop_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Toggles the log box and keeps the button text in step with its visibility.
        /// </summary>
        private void buttonDetails_Click(object sender, EventArgs e)
        {
            TBLog.Visible = !TBLog.Visible;
            buttonDetails.Text = TBLog.Visible ? "<< Details" : "Details >>";
        }
    }
}
