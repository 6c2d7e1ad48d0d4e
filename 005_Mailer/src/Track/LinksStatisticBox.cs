/*
 * Lists one message's tracked entries in a three-column list view and, when a row is selected,
 * tells the embedded statistics box to show data for that row's argument. Open must run first: it
 * stores the data that the selection handler reads, rebuilds the rows and selects the first one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Mailer.Track
{
    public class LinksStatisticBox : UserControl
    {
        private TracksData TracksData;
        private IContainer components;
        private ColumnHeader columnHeaderURL;
        private TrackingStatisticsBox TrackingStatisticsBox;
        private ListView listViewLinks;
        private ColumnHeader columnHeaderCliced;
        private ColumnHeader columnHeaderID;

        public LinksStatisticBox()
        {
            InitializeComponent();
        }

        public void Open(TracksData tracksData)
        {
            TracksData = tracksData;

            listViewLinks.Items.Clear();

            // Row numbers are one-based, so the entry at index 0 is shown as 1.
            for (int i = 0; i < TracksData.Count; i++)
                listViewLinks.Items.Add(GetListViewItem(i + 1, TracksData[i]));

            if (listViewLinks.Items.Count > 0)
                listViewLinks.Items[0].Selected = true;
        }

        private ListViewItem GetListViewItem(int index, TrackData trackData)
        {
            // Three empty sub-items are made up front so SetListViewItem can write to indexes 0 to
            // 2.
            ListViewItem item = new ListViewItem(new string[] { string.Empty, string.Empty, string.Empty });

            SetListViewItem(item, index, trackData);

            return item;
        }

        private void SetListViewItem(ListViewItem item, int index, TrackData trackData)
        {
            item.SubItems[0].Text = index.ToString();
            item.SubItems[1].Text = trackData.Argument;
            item.SubItems[2].Text = trackData.ArgValue.ToString();
        }

        private void listViewLinks_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Deselection also raises this event, and with no row selected there is nothing to
                // bind.
                if (this.listViewLinks.SelectedIndices.Count < 1)
                    return;

                // The argument is read back from the second column's text, as written by
                // SetListViewItem.
                string argument = this.listViewLinks.SelectedItems[0].SubItems[1].Text;

                this.TrackingStatisticsBox.Bind(this.TracksData.MessageID, argument);
            }
            catch (Exception ex)
            {
                // Errors are reported through the alert call and are not rethrown out of the event
                // handler.
                Common.ExMgr.Alert(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LinksStatisticBox));
            this.columnHeaderURL = new ColumnHeader();
            this.TrackingStatisticsBox = new TrackingStatisticsBox();
            this.listViewLinks = new ListView();
            this.columnHeaderID = new ColumnHeader();
            this.columnHeaderCliced = new ColumnHeader();
            this.SuspendLayout();
            // 
            // columnHeaderURL
            // 
            resources.ApplyResources(this.columnHeaderURL, "columnHeaderURL");
            // 
            // TrackingStatisticsBox
            // 
            resources.ApplyResources(this.TrackingStatisticsBox, "TrackingStatisticsBox");
            this.TrackingStatisticsBox.Name = "TrackingStatisticsBox";
            // 
            // listViewLinks
            // 
            this.listViewLinks.Columns.AddRange(new ColumnHeader[] {
                this.columnHeaderID,
                this.columnHeaderURL,
                this.columnHeaderCliced});
            resources.ApplyResources(this.listViewLinks, "listViewLinks");
            this.listViewLinks.FullRowSelect = true;
            this.listViewLinks.Name = "listViewLinks";
            this.listViewLinks.UseCompatibleStateImageBehavior = false;
            this.listViewLinks.View = View.Details;
            this.listViewLinks.SelectedIndexChanged += new EventHandler(this.listViewLinks_SelectedIndexChanged);
            // 
            // columnHeaderID
            // 
            resources.ApplyResources(this.columnHeaderID, "columnHeaderID");
            // 
            // columnHeaderCliced
            // 
            resources.ApplyResources(this.columnHeaderCliced, "columnHeaderCliced");
            // 
            // LinksStatisticBox
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.TrackingStatisticsBox);
            this.Controls.Add(this.listViewLinks);
            this.Name = "LinksStatisticBox";
            this.ResumeLayout(false);
        }
    }
}
