/*
 * A modal dialog that shows tracking reports for one message on three tabs: opens, link clicks and
 * unsubscribes. Open stores the message id, InitTab fills every tab from TrackingManager using
 * that id, and only then is the dialog shown. InitTab therefore must not run before MessageId is
 * set. The unsubscribe tab's toolbar button is wired in the constructor and opens UnsubscribeDlg
 * for the same message.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Mailer.Track
{
	public class ReportsDlg : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		private DevExpress.XtraTab.XtraTabControl xtraTabControl;
		private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
		private Mailer.TrackingStatisticsBox trackingStatisticsBox;
		private Mailer.Track.GraphTrackReportsBox graphTrackReportsBoxForOpens;
		private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
		private DevExpress.XtraTab.XtraTabPage xtraTabPage3;
		private Mailer.Track.LinksStatisticBox linksStatisticBox;
		private Mailer.Track.GraphTrackReportsBox graphTrackReportsBoxForClicks;
		private Mailer.TrackingStatisticsBox trackingStatisticsBoxForUnsubscribed;
		private Mailer.Track.GraphTrackReportsBox graphTrackReportsBoxUnsubscribe;

		private int MessageId;
		private TrackLinkCalls TrackLinksCalls;
		
		#region Dispose

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportsDlg));
            this.xtraTabControl = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.trackingStatisticsBox = new Mailer.TrackingStatisticsBox();
            this.graphTrackReportsBoxForOpens = new Mailer.Track.GraphTrackReportsBox();
            this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
            this.linksStatisticBox = new Mailer.Track.LinksStatisticBox();
            this.graphTrackReportsBoxForClicks = new Mailer.Track.GraphTrackReportsBox();
            this.xtraTabPage3 = new DevExpress.XtraTab.XtraTabPage();
            this.trackingStatisticsBoxForUnsubscribed = new Mailer.TrackingStatisticsBox();
            this.graphTrackReportsBoxUnsubscribe = new Mailer.Track.GraphTrackReportsBox();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).BeginInit();
            this.xtraTabControl.SuspendLayout();
            this.xtraTabPage1.SuspendLayout();
            this.xtraTabPage2.SuspendLayout();
            this.xtraTabPage3.SuspendLayout();
            this.SuspendLayout();
            // 
            // xtraTabControl
            // 
            this.xtraTabControl.AccessibleDescription = null;
            this.xtraTabControl.AccessibleName = null;
            resources.ApplyResources(this.xtraTabControl, "xtraTabControl");
            this.xtraTabControl.BackgroundImage = null;
            this.xtraTabControl.Font = null;
            this.xtraTabControl.Images = null;
            this.xtraTabControl.Name = "xtraTabControl";
            this.xtraTabControl.SelectedTabPage = this.xtraTabPage1;
            this.xtraTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage1,
            this.xtraTabPage2,
            this.xtraTabPage3});
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.AccessibleDescription = null;
            this.xtraTabPage1.AccessibleName = null;
            resources.ApplyResources(this.xtraTabPage1, "xtraTabPage1");
            this.xtraTabPage1.BackgroundImage = null;
            this.xtraTabPage1.Controls.Add(this.trackingStatisticsBox);
            this.xtraTabPage1.Controls.Add(this.graphTrackReportsBoxForOpens);
            this.xtraTabPage1.Font = null;
            this.xtraTabPage1.Name = "xtraTabPage1";
            // 
            // trackingStatisticsBox
            // 
            this.trackingStatisticsBox.AccessibleDescription = null;
            this.trackingStatisticsBox.AccessibleName = null;
            resources.ApplyResources(this.trackingStatisticsBox, "trackingStatisticsBox");
            this.trackingStatisticsBox.BackgroundImage = null;
            this.trackingStatisticsBox.Font = null;
            this.trackingStatisticsBox.Name = "trackingStatisticsBox";
            // 
            // graphTrackReportsBoxForOpens
            // 
            this.graphTrackReportsBoxForOpens.AccessibleDescription = null;
            this.graphTrackReportsBoxForOpens.AccessibleName = null;
            resources.ApplyResources(this.graphTrackReportsBoxForOpens, "graphTrackReportsBoxForOpens");
            this.graphTrackReportsBoxForOpens.BackgroundImage = null;
            this.graphTrackReportsBoxForOpens.Font = null;
            this.graphTrackReportsBoxForOpens.Name = "graphTrackReportsBoxForOpens";
            // 
            // xtraTabPage2
            // 
            this.xtraTabPage2.AccessibleDescription = null;
            this.xtraTabPage2.AccessibleName = null;
            resources.ApplyResources(this.xtraTabPage2, "xtraTabPage2");
            this.xtraTabPage2.BackgroundImage = null;
            this.xtraTabPage2.Controls.Add(this.linksStatisticBox);
            this.xtraTabPage2.Controls.Add(this.graphTrackReportsBoxForClicks);
            this.xtraTabPage2.Font = null;
            this.xtraTabPage2.Name = "xtraTabPage2";
            // 
            // linksStatisticBox
            // 
            this.linksStatisticBox.AccessibleDescription = null;
            this.linksStatisticBox.AccessibleName = null;
            resources.ApplyResources(this.linksStatisticBox, "linksStatisticBox");
            this.linksStatisticBox.BackgroundImage = null;
            this.linksStatisticBox.Font = null;
            this.linksStatisticBox.Name = "linksStatisticBox";
            // 
            // graphTrackReportsBoxForClicks
            // 
            this.graphTrackReportsBoxForClicks.AccessibleDescription = null;
            this.graphTrackReportsBoxForClicks.AccessibleName = null;
            resources.ApplyResources(this.graphTrackReportsBoxForClicks, "graphTrackReportsBoxForClicks");
            this.graphTrackReportsBoxForClicks.BackgroundImage = null;
            this.graphTrackReportsBoxForClicks.Font = null;
            this.graphTrackReportsBoxForClicks.Name = "graphTrackReportsBoxForClicks";
            // 
            // xtraTabPage3
            // 
            this.xtraTabPage3.AccessibleDescription = null;
            this.xtraTabPage3.AccessibleName = null;
            resources.ApplyResources(this.xtraTabPage3, "xtraTabPage3");
            this.xtraTabPage3.BackgroundImage = null;
            this.xtraTabPage3.Controls.Add(this.trackingStatisticsBoxForUnsubscribed);
            this.xtraTabPage3.Controls.Add(this.graphTrackReportsBoxUnsubscribe);
            this.xtraTabPage3.Font = null;
            this.xtraTabPage3.Name = "xtraTabPage3";
            // 
            // trackingStatisticsBoxForUnsubscribed
            // 
            this.trackingStatisticsBoxForUnsubscribed.AccessibleDescription = null;
            this.trackingStatisticsBoxForUnsubscribed.AccessibleName = null;
            resources.ApplyResources(this.trackingStatisticsBoxForUnsubscribed, "trackingStatisticsBoxForUnsubscribed");
            this.trackingStatisticsBoxForUnsubscribed.BackgroundImage = null;
            this.trackingStatisticsBoxForUnsubscribed.Font = null;
            this.trackingStatisticsBoxForUnsubscribed.Name = "trackingStatisticsBoxForUnsubscribed";
            // 
            // graphTrackReportsBoxUnsubscribe
            // 
            this.graphTrackReportsBoxUnsubscribe.AccessibleDescription = null;
            this.graphTrackReportsBoxUnsubscribe.AccessibleName = null;
            resources.ApplyResources(this.graphTrackReportsBoxUnsubscribe, "graphTrackReportsBoxUnsubscribe");
            this.graphTrackReportsBoxUnsubscribe.BackgroundImage = null;
            this.graphTrackReportsBoxUnsubscribe.Font = null;
            this.graphTrackReportsBoxUnsubscribe.Name = "graphTrackReportsBoxUnsubscribe";
            // 
            // ReportsDlg
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.xtraTabControl);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ReportsDlg";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).EndInit();
            this.xtraTabControl.ResumeLayout(false);
            this.xtraTabPage1.ResumeLayout(false);
            this.xtraTabPage2.ResumeLayout(false);
            this.xtraTabPage3.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		#region Constructs

		public ReportsDlg()
		{
			InitializeComponent();
			// Hooks the button on the embedded statistics box so its clicks reach this form, which
			// holds the message id.
			trackingStatisticsBoxForUnsubscribed.toolStripButtonUnsubscribe.Click += new System.EventHandler(this.toolStripButtonUnsubscribe_Click);
		}

		public void Open(int messageId)
		{
			MessageId = messageId;

			InitTab();

			this.ShowDialog();
		}

		#endregion


		private void InitTab()
		{
			
			//OPENED TAB
			graphTrackReportsBoxForOpens.PieDiagramName = "Countries";
			graphTrackReportsBoxForOpens.LineDiagramName = "Opens";
			// The opens tab passes 1 for both its country and date queries, the clicks tab passes
			// 2 for its date query, and the unsubscribe tab passes 3 for both.
			graphTrackReportsBoxForOpens.InitPieDiagramByCountry(TrackingManager.GetCountryStatistics(MessageId, 1));
			graphTrackReportsBoxForOpens.InitLineDiagram(TrackingManager.GetDateStatistics(MessageId, 1));
			trackingStatisticsBox.Bind(MessageId, "");

			//LINKS TAB
			graphTrackReportsBoxForClicks.PieDiagramName = "Links";
			graphTrackReportsBoxForClicks.LineDiagramName = "Clicks";
			// Link statistics are fetched once and shared by the pie diagram and the links list.
			TracksData trackData = TrackingManager.GetLinkStatistics(MessageId);
			graphTrackReportsBoxForClicks.InitPieDiagramByLink(trackData);
			graphTrackReportsBoxForClicks.InitLineDiagram(TrackingManager.GetDateStatistics(MessageId, 2));
			linksStatisticBox.Open(trackData);
								
			//UNSUBSCRIBED TAB
			graphTrackReportsBoxUnsubscribe.PieDiagramName = "Countries";
			graphTrackReportsBoxUnsubscribe.LineDiagramName = "Unsubscribe";
			graphTrackReportsBoxUnsubscribe.InitPieDiagramByCountry(TrackingManager.GetCountryStatistics(MessageId, 3));
			graphTrackReportsBoxUnsubscribe.InitLineDiagram(TrackingManager.GetDateStatistics(MessageId, 3));
            trackingStatisticsBoxForUnsubscribed.Bind(MessageId, "Unsubscribe");
			// The button is shown on this instance only. It is enabled only when Bind found at
			// least one record, so Bind must run first.
			trackingStatisticsBoxForUnsubscribed.toolStripButtonUnsubscribe.Visible = true;
			trackingStatisticsBoxForUnsubscribed.toolStripButtonUnsubscribe.Enabled = trackingStatisticsBoxForUnsubscribed.recordsCount > 0;

		}

		private void toolStripButtonUnsubscribe_Click(object sender, System.EventArgs e)
		{
			UnsubscribeDlg unsubscribeDlg = new UnsubscribeDlg();
            unsubscribeDlg.Open(MessageId, "Unsubscribe");
		}
	}
}
