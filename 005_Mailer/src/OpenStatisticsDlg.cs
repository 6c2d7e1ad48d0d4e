/*
 * Shows open statistics for one message in a modal dialog that a single statistics box fills.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

using Common;
using Mailer.Track;

namespace Mailer
{
	public class OpenStatisticsDlg : Common.DialogBase
	{
		public  Mailer.TrackingStatisticsBox TrackingStatisticsBox;
		
		private System.ComponentModel.Container components = null;

		public OpenStatisticsDlg()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OpenStatisticsDlg));
			this.TrackingStatisticsBox = new Mailer.TrackingStatisticsBox();
			this.SuspendLayout();
			// 
			// TrackingStatisticsBox
			// 
			this.TrackingStatisticsBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TrackingStatisticsBox.Location = new System.Drawing.Point(0, 0);
			this.TrackingStatisticsBox.Name = "TrackingStatisticsBox";
			this.TrackingStatisticsBox.Size = new System.Drawing.Size(896, 285);
			this.TrackingStatisticsBox.TabIndex = 0;
			// 
			// OpenStatisticsDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(896, 285);
			this.Controls.Add(this.TrackingStatisticsBox);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OpenStatisticsDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Opens Statistics";
			this.ResumeLayout(false);

		}
		
		public void Open(int messageID)
		{
			// An empty link string is passed, whereas the clicks dialog passes the selected URL.
			TrackingStatisticsBox.Bind(messageID, "");
			this.ShowDialog();
		}
	}
}
