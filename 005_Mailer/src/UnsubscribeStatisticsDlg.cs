/*
 * Shows a modal dialog with the unsubscribe tracking statistics for one message. It also offers a
 * toolbar button that opens UnsubscribeDlg for that same message.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Mailer
{
	public class UnsubscribeStatisticsDlg : Common.DialogBase
	{
		private TrackingStatisticsBox TrackingStatisticsBox;
		private System.ComponentModel.Container components;

		public int MessageID;
		public UnsubscribeStatisticsDlg()
		{
			InitializeComponent();

			// The handler is attached here because the button belongs to the embedded
			// TrackingStatisticsBox control.
			this.TrackingStatisticsBox.toolStripButtonUnsubscribe.Click += new System.EventHandler(this.toolStripButtonUnsubscribe_Click);
		}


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


		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UnsubscribeStatisticsDlg));
			this.TrackingStatisticsBox = new TrackingStatisticsBox();
			this.SuspendLayout();
			// 
			// TrackingStatisticsBox
			// 
			resources.ApplyResources(this.TrackingStatisticsBox, "TrackingStatisticsBox");
			this.TrackingStatisticsBox.Name = "TrackingStatisticsBox";
			// 
			// UnsubscribeStatisticsDlg
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.TrackingStatisticsBox);
			this.Name = "UnsubscribeStatisticsDlg";
			this.ResumeLayout(false);

		}

		/// <summary>
		/// The message ID is stored first so that the button handler can reuse it after Bind has
		/// loaded the records.
		/// </summary>
		public void Open(int messageID)
		{
			MessageID = messageID;

			TrackingStatisticsBox.Bind(messageID, "Unsubscribe");
			TrackingStatisticsBox.toolStripButtonUnsubscribe.Visible = true;
			// recordsCount is read after Bind. If no unsubscribe records were found, the button is
			// disabled.
			TrackingStatisticsBox.toolStripButtonUnsubscribe.Enabled = (this.TrackingStatisticsBox.recordsCount > 0);
							
			ShowDialog();
		}

		private void toolStripButtonUnsubscribe_Click(object sender, System.EventArgs e)
		{
			UnsubscribeDlg dlg = new UnsubscribeDlg();
			dlg.Open(MessageID, "Unsubscribe");
		}
	}
}
