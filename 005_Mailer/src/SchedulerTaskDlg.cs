using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Mailer
{
	/// <summary>
	/// Puts a message that is not scheduled yet on the schedule: choose its campaign and message,
	/// then when it is sent. On OK the message's task is saved.
	/// </summary>
	public class SchedulerTaskDlg : MessageSchedulerTaskDlg
	{
		public ComboBox comboBoxCampaign;
		public ComboBox comboBoxMessage;
		private Campaigns campaigns;
		/// <summary>
		/// Maps each position in comboBoxMessage to the message's index in its campaign, since only
		/// unscheduled messages are listed. If message 0 is scheduled and 1 and 2 are not,
		/// positions 0 and 1 map to 1 and 2.
		/// </summary>
		private List<int> messageIndexes = new List<int>();

		public SchedulerTaskDlg(Campaigns campaigns)
		{
			this.campaigns = campaigns;
			this.comboBoxCampaign = new ComboBox();
			this.comboBoxMessage = new ComboBox();
			this.comboBoxCampaign.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxMessage.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxCampaign.SetBounds(8, 8, 168, 21);
			this.comboBoxMessage.SetBounds(184, 8, 168, 21);
			this.comboBoxCampaign.SelectedIndexChanged += new EventHandler(this.comboBoxCampaign_SelectedIndexChanged);
			this.schedulerTaskBox.Dock = DockStyle.None;
			this.schedulerTaskBox.Top = 36;
			this.ClientSize = new System.Drawing.Size(360, 222);
			this.buttonOk.Top = this.buttonCancel.Top = 192;
			this.Controls.AddRange(new Control[] { this.comboBoxCampaign, this.comboBoxMessage });
			this.Text = "New scheduled task";
		}

		public string SelectedCampaingName
		{
			get { return comboBoxCampaign.Text; }
		}

		public int SelectedMessageIndex
		{
			// Valid only while a message is selected; both fill paths select the first.
			get { return messageIndexes[comboBoxMessage.SelectedIndex]; }
		}

		/// <summary>
		/// Lists the campaigns that have a message not scheduled yet; false when there is none.
		/// </summary>
		public bool SetSetup()
		{
			for (int i = 0; i < campaigns.Count; i++)
				for (int j = 0; j < campaigns[i].Messages.Count; j++)
					if (!campaigns[i].Messages[j].SchedulerTask.Scheduled)
					{
						comboBoxCampaign.Items.Add(campaigns[i].Name);
						// Each campaign is listed once, as soon as one unscheduled message is
						// found.
						break;
					}
			if (comboBoxCampaign.Items.Count == 0)
				return false;
			// Fires comboBoxCampaign_SelectedIndexChanged, which fills the messages; every listed
			// campaign has at least one, so index 0 exists there.
			comboBoxCampaign.SelectedIndex = 0;
			schedulerTaskBox.LoadTime(new SchedulerTask());
			schedulerTaskBox.DefaultControlsValue();
			return true;
		}

		private void comboBoxCampaign_SelectedIndexChanged(object sender, EventArgs e)
		{
			comboBoxMessage.Items.Clear();
			messageIndexes.Clear();
			CampaignMessages messages = campaigns[SelectedCampaingName].Messages;
			for (int j = 0; j < messages.Count; j++)
				if (!messages[j].SchedulerTask.Scheduled)
				{
					comboBoxMessage.Items.Add(messages[j].Message.Subject);
					messageIndexes.Add(j);
				}
			comboBoxMessage.SelectedIndex = 0;
		}

		protected override bool Save()
		{
			CampaignMessage message = campaigns[SelectedCampaingName].Messages[SelectedMessageIndex];
			schedulerTaskBox.SaveTime(message.SchedulerTask);
			message.Serialize();
			return true;
		}
	}
}
