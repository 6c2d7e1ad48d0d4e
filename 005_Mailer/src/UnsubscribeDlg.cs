/*
 * Dialog that unsubscribes every address tied to a message and link. Open stores the message ID
 * and link and prepares the subscription box. Clicking OK reads the matching addresses from
 * TrackingManager and unsubscribes each one with the type and value chosen in the box.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Mailer.Track;

namespace Mailer
{
	public class UnsubscribeDlg : Common.DialogBase
	{
		private Mailer.SubscriptionFromBox subscriptionFromBox;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.ComponentModel.Container components = null;

		public UnsubscribeDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UnsubscribeDlg));
			this.subscriptionFromBox = new Mailer.SubscriptionFromBox();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// subscriptionFromBox
			// 
			resources.ApplyResources(this.subscriptionFromBox, "subscriptionFromBox");
			this.subscriptionFromBox.Name = "subscriptionFromBox";
			// 
			// buttonOk
			// 
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			// 
			// UnsubscribeDlg
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.subscriptionFromBox);
			this.Name = "UnsubscribeDlg";
			this.ResumeLayout(false);

		}
		#endregion

		#region Private properties

		/// <summary>
		/// Both stay at 0 and null until Open sets them; buttonOk_Click reads them.
		/// </summary>
		private int MessageID;
		private string Link;

		#endregion

		#region Public methods

		public void Open(int messageID, string link)
		{
			MessageID = messageID;
			Link = link;
			subscriptionFromBox.Open();
			ShowDialog();
		}
	
		#endregion

		#region Event handlers

		private void buttonOk_Click(object sender, System.EventArgs e)
		{	
			System.Data.DataTable data = Mailer.Track.TrackingManager.GetEmailList(MessageID, Link, true);
			for(int i = 0; i < data.Rows.Count; i++)
			{
				// Each address is read from the first column of its returned row.
				string email = data.Rows[i][0].ToString();
				TrackingManager.Unsubscribe(email,
					false,
					subscriptionFromBox.UnsubscriptionType,
					subscriptionFromBox.UnsubscriptionValue);
			
			}
			this.Close();
		}
	
		#endregion

	}
}
