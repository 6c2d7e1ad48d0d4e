/*
 * Shows a modal dialog of per-link click counts for one tracked message. Open fills the list with
 * one row per link call. Selecting a row rebinds the statistics box below to that message and link
 * URL. Open selects the first row, so details appear before the dialog shows.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

using Common;
using Mailer.Track;

namespace Mailer
{
	public class LinksStatisticDlg : Common.DialogBase
	{
		private System.Windows.Forms.ListView listViewLinks;
		private System.Windows.Forms.ColumnHeader columnHeaderURL;
		private System.Windows.Forms.ColumnHeader columnHeaderCliced;
		private Mailer.TrackingStatisticsBox TrackingStatisticsBox;
		private Mailer.TrackProxy					TrackProxy;
		private Mailer.TrackLinkCalls			TrackLinkCalls;
		
		private System.ComponentModel.Container components = null;

		public LinksStatisticDlg()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LinksStatisticDlg));
			this.listViewLinks = new System.Windows.Forms.ListView();
			this.columnHeaderURL = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderCliced = new System.Windows.Forms.ColumnHeader();
			this.TrackingStatisticsBox = new Mailer.TrackingStatisticsBox();
			this.SuspendLayout();
			// 
			// listViewLinks
			// 
			this.listViewLinks.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						   this.columnHeaderURL,
																						   this.columnHeaderCliced});
			this.listViewLinks.Dock = System.Windows.Forms.DockStyle.Top;
			this.listViewLinks.Location = new System.Drawing.Point(0, 0);
			this.listViewLinks.Name = "listViewLinks";
			this.listViewLinks.Size = new System.Drawing.Size(896, 160);
			this.listViewLinks.TabIndex = 1;
			this.listViewLinks.View = System.Windows.Forms.View.Details;
			this.listViewLinks.SelectedIndexChanged += new System.EventHandler(this.listViewLinks_SelectedIndexChanged);
			// 
			// columnHeaderURL
			// 
			this.columnHeaderURL.Text = "Link URL";
			this.columnHeaderURL.Width = 250;
			// 
			// columnHeaderCliced
			// 
			this.columnHeaderCliced.Text = "Clicked";
			this.columnHeaderCliced.Width = 100;
			// 
			// TrackingStatisticsBox
			// 
			this.TrackingStatisticsBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TrackingStatisticsBox.Location = new System.Drawing.Point(0, 160);
			this.TrackingStatisticsBox.Name = "TrackingStatisticsBox";
			this.TrackingStatisticsBox.Size = new System.Drawing.Size(896, 237);
			this.TrackingStatisticsBox.TabIndex = 2;
			// 
			// LinksStatisticDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(896, 397);
			this.Controls.Add(this.TrackingStatisticsBox);
			this.Controls.Add(this.listViewLinks);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LinksStatisticDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Clicks Statistics";
			this.ResumeLayout(false);

		}
		
		private ListViewItem GetListViewItem(TrackLinkCall trackLinkCall)
		{
			// Both subitems are created empty so SetListViewItem can write columns 0 and 1 by
			// index.
			ListViewItem li = new ListViewItem(new string[]{String.Empty, String.Empty});
			SetListViewItem(li, trackLinkCall);
			li.Tag = trackLinkCall;
			return li;
		}

		private void SetListViewItem(ListViewItem item, TrackLinkCall trackLinkCall)
		{
			item.SubItems[0].Text = trackLinkCall.Link;
			// The count is looked up by campaign, message and link, so TrackLinkCalls must be
			// assigned before rows are built, as Open does.
			item.SubItems[1].Text = TrackingManager.GetLinkClickCount(TrackLinkCalls.CampaingID, TrackLinkCalls.MessageID, trackLinkCall.Link).ToString();
		}

		public void Open(TrackLinkCalls trackLinkCalls, TrackProxy trackProxy)
		{
			this.TrackLinkCalls = trackLinkCalls;
			this.TrackProxy		= trackProxy;
			
			listViewLinks.Items.Clear();
						
			for(int i=0; i<this.TrackLinkCalls.Count; i++)
			{
				listViewLinks.Items.Add(GetListViewItem(this.TrackLinkCalls[i]));
			}
			
			if(listViewLinks.Items.Count > 0)
			{
				// Selecting a row fires SelectedIndexChanged, which binds the statistics box to
				// the first link.
				listViewLinks.Items[0].Selected = true;
			}
			
			this.ShowDialog();
		}

		private void listViewLinks_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				if(listViewLinks.SelectedIndices.Count < 1)
					return;

				// An item's Text is its first subitem, the link URL set in SetListViewItem.
				string link = listViewLinks.SelectedItems[0].Text;

				TrackingStatisticsBox.Bind(TrackLinkCalls.MessageID, link);
			}
			catch(Exception ex)
			{
				// Binding errors go to an alert, so a failed lookup does not close the dialog.
				ExMgr.Alert(ex);
			}
		}
	}
}
