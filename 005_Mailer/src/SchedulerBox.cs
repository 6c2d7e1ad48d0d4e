/*
 * A user control that lists scheduled campaign messages in a checkbox list view, with one row per
 * message whose scheduler task is Scheduled. Each row's Tag holds its CampaignMessage, and every
 * handler casts it back to reach the task. Bind fills the list, and the toolbar, menu items and
 * Delete key lead to NewTask, EditTask and DeleteTask. These change the message's task, refresh
 * the row through SetListViewItem and call Serialize on the message. Start-time changes arrive
 * through the static SendingTimeChanged event and are marshalled to the control's thread with
 * Invoke before the start-time column is updated.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Web.Services;
using System.Xml.Serialization;
using Common;

namespace Mailer
{
	/// <summary>
	/// Box to view/edit shedulers
	/// </summary>
	public class SchedulerBox : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ToolBarButton TBBAdd;
		private System.Windows.Forms.ToolBarButton TBBDel;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.ColumnHeader CHName;
		private System.Windows.Forms.ColumnHeader CHStartTime;
		private System.Windows.Forms.ToolBarButton TBBEdit;
		private System.ComponentModel.IContainer components;
		private SchedulerTask VNodeTask;
		private System.Windows.Forms.MenuItem MTNew;
        private System.Windows.Forms.MenuItem MTEdit;
        private System.Windows.Forms.MenuItem MTRemove;
        private MenuItem MTLine;
        private MenuItem MTRun;
        private MenuItem MTStop;
        private MenuItem MTRestart;
        public System.Windows.Forms.ListView ListViewShedules;
        public System.Windows.Forms.ToolBar TBFirst;
		public int NodeImageIndex, NodeSelImageIndex;
		public System.Windows.Forms.MenuItem MenuSheduler;
		public System.Windows.Forms.TreeView VTree;
        private StatusBar SBShedule;
        private StatusBarPanel PanelText;
        private StatusBarPanel PanelDescription;
        private bool IsRefreshedMeniu;
        /// <summary>
        /// True - select new sheduler control, False - refresh shedulers box
        /// </summary>
        public bool flSelectSchedulerBox;
        private Icon MyIcon1;
		private System.Windows.Forms.ToolBarButton tbTest;
		private System.Windows.Forms.Panel panel1;
        private Icon MyIcon2;
        private ColumnHeader columnHeaderMessage;
        /// <summary>
        /// Holds the collection last given to Bind, while NewTask looks campaigns up in
        /// m.Campaigns.
        /// </summary>
        private Campaigns Campaings;

		public SchedulerBox()
		{
			InitializeComponent();
			// The delegate is created once so ThreadSafeOnSendingTimeChanged can hand it to Invoke
			// on every event.
			handleOnSendingTimeChangedDelegate = new SchedulerTask.CampaignMessageTimeChangedDelegate(OnSendingTimeChanged);
			// The event is subscribed through the Invoke wrapper rather than OnSendingTimeChanged,
			// so list view updates run on the thread that owns the control.
			SchedulerTask.SendingTimeChanged += new SchedulerTask.CampaignMessageTimeChangedDelegate(ThreadSafeOnSendingTimeChanged);
		}

		protected override void Dispose( bool disposing ) 
		{
            if( disposing && components != null ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }


		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SchedulerBox));
            this.CHName = new System.Windows.Forms.ColumnHeader();
            this.TBBAdd = new System.Windows.Forms.ToolBarButton();
            this.TBBDel = new System.Windows.Forms.ToolBarButton();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.ListViewShedules = new System.Windows.Forms.ListView();
            this.columnHeaderMessage = new System.Windows.Forms.ColumnHeader();
            this.CHStartTime = new System.Windows.Forms.ColumnHeader();
            this.TBFirst = new System.Windows.Forms.ToolBar();
            this.TBBEdit = new System.Windows.Forms.ToolBarButton();
            this.tbTest = new System.Windows.Forms.ToolBarButton();
            this.MenuSheduler = new System.Windows.Forms.MenuItem();
            this.MTNew = new System.Windows.Forms.MenuItem();
            this.MTEdit = new System.Windows.Forms.MenuItem();
            this.MTRemove = new System.Windows.Forms.MenuItem();
            this.MTLine = new System.Windows.Forms.MenuItem();
            this.MTRun = new System.Windows.Forms.MenuItem();
            this.MTStop = new System.Windows.Forms.MenuItem();
            this.MTRestart = new System.Windows.Forms.MenuItem();
            this.SBShedule = new System.Windows.Forms.StatusBar();
            this.PanelText = new System.Windows.Forms.StatusBarPanel();
            this.PanelDescription = new System.Windows.Forms.StatusBarPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.PanelText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelDescription)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // CHName
            // 
            this.CHName.Text = "Campaign";
            this.CHName.Width = 203;
            // 
            // TBBAdd
            // 
            this.TBBAdd.ImageIndex = 0;
            this.TBBAdd.Text = "New";
            this.TBBAdd.ToolTipText = "Add shedule task";
            // 
            // TBBDel
            // 
            this.TBBDel.ImageIndex = 2;
            this.TBBDel.Text = "Delete";
            this.TBBDel.ToolTipText = "Delete selected sheduled task";
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ListViewShedules
            // 
            this.ListViewShedules.CheckBoxes = true;
            this.ListViewShedules.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.CHName,
            this.columnHeaderMessage,
            this.CHStartTime});
            this.ListViewShedules.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ListViewShedules.FullRowSelect = true;
            this.ListViewShedules.HideSelection = false;
            this.ListViewShedules.Location = new System.Drawing.Point(0, 38);
            this.ListViewShedules.MultiSelect = false;
            this.ListViewShedules.Name = "ListViewShedules";
            this.ListViewShedules.Size = new System.Drawing.Size(512, 250);
            this.ListViewShedules.TabIndex = 0;
            this.ListViewShedules.View = System.Windows.Forms.View.Details;
            this.ListViewShedules.KeyDown += new System.Windows.Forms.KeyEventHandler(this.LVShedules_KeyDown);
            this.ListViewShedules.DoubleClick += new System.EventHandler(this.LVShedules_DoubleClick);
            this.ListViewShedules.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.LVShedules_ItemCheck);
            // 
            // columnHeaderMessage
            // 
            this.columnHeaderMessage.Text = "Message";
            this.columnHeaderMessage.Width = 138;
            // 
            // CHStartTime
            // 
            this.CHStartTime.Text = "Start time";
            this.CHStartTime.Width = 130;
            // 
            // TBFirst
            // 
            this.TBFirst.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.TBFirst.AutoSize = false;
            this.TBFirst.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.TBBAdd,
            this.TBBEdit,
            this.TBBDel});
            this.TBFirst.DropDownArrows = true;
            this.TBFirst.ImageList = this.imageList;
            this.TBFirst.Location = new System.Drawing.Point(0, 0);
            this.TBFirst.Name = "TBFirst";
            this.TBFirst.ShowToolTips = true;
            this.TBFirst.Size = new System.Drawing.Size(512, 38);
            this.TBFirst.TabIndex = 56;
            this.TBFirst.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.TBFirst_ButtonClick);
            // 
            // TBBEdit
            // 
            this.TBBEdit.ImageIndex = 1;
            this.TBBEdit.Text = "Edit";
            this.TBBEdit.ToolTipText = "Edit selected sheduled task";
            // 
            // tbTest
            // 
            this.tbTest.ImageIndex = 9;
            // 
            // MenuSheduler
            // 
            this.MenuSheduler.Index = -1;
            this.MenuSheduler.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.MTNew,
            this.MTEdit,
            this.MTRemove,
            this.MTLine,
            this.MTRun,
            this.MTStop,
            this.MTRestart});
            this.MenuSheduler.Text = "Scheduler";
            // 
            // MTNew
            // 
            this.MTNew.Index = 0;
            this.MTNew.Text = "New sheduled task";
            this.MTNew.Click += new System.EventHandler(this.NewTask);
            // 
            // MTEdit
            // 
            this.MTEdit.Enabled = false;
            this.MTEdit.Index = 1;
            this.MTEdit.Text = "Edit sheduled task";
            this.MTEdit.Click += new System.EventHandler(this.EditTask);
            // 
            // MTRemove
            // 
            this.MTRemove.Enabled = false;
            this.MTRemove.Index = 2;
            this.MTRemove.Text = "Remove sheduled task";
            this.MTRemove.Click += new System.EventHandler(this.DeleteTask);
            // 
            // MTLine
            // 
            this.MTLine.Index = 3;
            this.MTLine.Text = "-";
            // 
            // MTRun
            // 
            this.MTRun.Enabled = false;
            this.MTRun.Index = 4;
            this.MTRun.Text = "Run sheduled task";
            // 
            // MTStop
            // 
            this.MTStop.Enabled = false;
            this.MTStop.Index = 5;
            this.MTStop.Text = "Stop sheduled task";
            // 
            // MTRestart
            // 
            this.MTRestart.Enabled = false;
            this.MTRestart.Index = 6;
            this.MTRestart.Text = "Restart sheduled task";
            // 
            // SBShedule
            // 
            this.SBShedule.Location = new System.Drawing.Point(0, 288);
            this.SBShedule.Name = "SBShedule";
            this.SBShedule.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.PanelText,
            this.PanelDescription});
            this.SBShedule.ShowPanels = true;
            this.SBShedule.Size = new System.Drawing.Size(512, 24);
            this.SBShedule.TabIndex = 4;
            this.SBShedule.Visible = false;
            // 
            // PanelText
            // 
            this.PanelText.Text = "Ready";
            this.PanelText.Width = 150;
            // 
            // PanelDescription
            // 
            this.PanelDescription.Width = 1000;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.ListViewShedules);
            this.panel1.Controls.Add(this.TBFirst);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(512, 288);
            this.panel1.TabIndex = 29;
            // 
            // SchedulerBox
            // 
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.SBShedule);
            this.Name = "SchedulerBox";
            this.Size = new System.Drawing.Size(512, 312);
            ((System.ComponentModel.ISupportInitialize)(this.PanelText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelDescription)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#region ListView handle methodes

		/// <summary>
		/// Three empty cells are created so SetListViewItem can index SubItems 0 to 2 (campaign,
		/// subject, start time).
		/// </summary>
		private ListViewItem GetListViewItem(CampaignMessage Message)
		{
			ListViewItem item = new ListViewItem(
				new string [] {
								  string.Empty,
								  string.Empty,
								  string.Empty});
			SetListViewItem(item, Message);
			item.Tag = Message;

			return item;
		}

		private void SetListViewItem(ListViewItem item, CampaignMessage message)
		{
			item.SubItems[0].Text = message.Campaign.Name;
			item.SubItems[1].Text = message.Message.Subject;
			// Unscheduled tasks show an empty start time.
			if (message.SchedulerTask.Scheduled)
				item.SubItems[2].Text = message.SchedulerTask.StartTime.ToString();
			else
				item.SubItems[2].Text = "";
			// When the item is already in the list, setting Checked raises ItemCheck, which only
			// acts while flSelectSchedulerBox is true.
			item.Checked = message.SchedulerTask.Enabled;
		}

		#endregion
		/// <summary>
		/// Rows follow campaign order, then message order, and skip unscheduled messages. For
		/// example, campaigns with messages [scheduled, unscheduled] and [scheduled] give two rows.
		/// Any exception goes to ExMgr.Error and leaves the rows added so far.
		/// </summary>
		public void Bind(Campaigns campaigns)
		{
            try{
                this.Campaings = campaigns;
                ListViewShedules.Items.Clear();
                for(int i = 0; i < Campaings.Count; i++)
                    for(int j = 0; j < Campaings[i].Messages.Count; j++)
                        if(Campaings[i].Messages[j].SchedulerTask.Scheduled)
                            ListViewShedules.Items.Add(GetListViewItem(Campaings[i].Messages[j]));
                        
                if(ListViewShedules.Items.Count > 0){
                    ListViewShedules.Items[0].Selected = true;
                    ListViewShedules.Select();
                }
            }
            catch(Exception e){
                ExMgr.Error(e);                                
            }
		}

		public void OnSendingTimeChanged(SchedulerTask schedulerTask)
		{
			// Rows are matched by reference to the task object, and only the start-time column is
			// rewritten.
			for (int i = 0; i < ListViewShedules.Items.Count; i++)
				if(((CampaignMessage)ListViewShedules.Items[i].Tag).SchedulerTask == schedulerTask)
					ListViewShedules.Items[i].SubItems[2].Text = schedulerTask.StartTime.ToString();
		}
		
        SchedulerTask.CampaignMessageTimeChangedDelegate handleOnSendingTimeChangedDelegate;
        
		public void ThreadSafeOnSendingTimeChanged(SchedulerTask schedulerTask)
		{
			try
			{
				// Invoke waits until the control's thread has run OnSendingTimeChanged. It throws
				// if the control has no window handle, and that exception is passed to
				// ExMgr.Alert.
				this.Invoke(handleOnSendingTimeChangedDelegate, new object[]{schedulerTask});
			}
			catch (Exception e)
			{
                ExMgr.Alert(e);
				return;
			}
		}

		#region Commands handle methods
		private void TBFirst_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Toolbar buttons other than these three do nothing.
			if(e.Button == this.TBBAdd)
				NewTask(null, null);
			else if(e.Button == this.TBBEdit)
				EditTask(null, null);
			else if(e.Button == this.TBBDel)
				DeleteTask(null, null);
		}
        /// <summary>
        /// The task object of the chosen message is used as it stands, and its Sent flag is
        /// cleared. If a row already holds that task, the row is refreshed, the message is
        /// serialized and the method returns. Otherwise a new row is appended.
        /// </summary>
        public void NewTask(object sender, EventArgs e)
        {
            try{
                if(m.Campaigns.Count == 0){
                    MessageBox.Show("There is no campaign difined!", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Asterisk );
                    return;
                }
                SchedulerTask newTask;
                SchedulerTaskDlg taskDlg = new SchedulerTaskDlg(m.Campaigns);
                // A false result from SetSetup is reported as every campaign already being
                // scheduled.
                if(taskDlg.SetSetup()){
                    if(taskDlg.ShowDialog(this.ParentForm) == DialogResult.OK || taskDlg.SelectedCampaingName == ""){
                        string selCampName = taskDlg.SelectedCampaingName;
                        int selMessageIndex = taskDlg.SelectedMessageIndex;                        
                        try{                            
                            newTask = m.Campaigns[selCampName].Messages[selMessageIndex].SchedulerTask;
                            newTask.Sent = false;
                            // A row is found by reference equality of the task, so the same
                            // message never gets two rows.
                            for(int i = 0; i < ListViewShedules.Items.Count; i++)
                                if(((CampaignMessage)ListViewShedules.Items[i].Tag).SchedulerTask == newTask){
                                    CampaignMessage message = (CampaignMessage)ListViewShedules.Items[i].Tag;
                                    SetListViewItem(ListViewShedules.Items[i], message);
                                    ((CampaignMessage)ListViewShedules.Items[i].Tag).Serialize();
                                    return;
                                }

                            ListViewShedules.Items.Add(GetListViewItem(m.Campaigns[selCampName].Messages[selMessageIndex]));
                        }catch(Exception){}
                    }
                    else
                        taskDlg.Dispose();
                }
                else
                    MessageBox.Show("All campaigns was already sheduled ", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Asterisk );
            }
            catch(Exception ex){
				Common.ExMgr.Alert(ex);
			}
        }
		/// <summary>
		/// The dialog edits the object returned by Clone, which is assigned back to the message
		/// only on OK. On OK, Sent is cleared, the row is refreshed and the message is serialized.
		/// </summary>
		public void EditTask(object sender, EventArgs e)
		{
			try
			{
                if(ListViewShedules.SelectedItems.Count == 0)
                    return;
                // MultiSelect is false, so there is at most one selected index.
                int selIndex = ListViewShedules.SelectedIndices[0];
                if(selIndex < 0)
                    return;

                SchedulerTask schedulerTask = ((CampaignMessage)ListViewShedules.Items[selIndex].Tag).SchedulerTask.Clone();
				MessageSchedulerTaskDlg dlg =	new MessageSchedulerTaskDlg(schedulerTask);
				// Load the task's time into the dialog
				dlg.schedulerTaskBox.LoadTime(schedulerTask);
				if(dlg.ShowDialog() == DialogResult.OK)
				{
					// Take the data back
					dlg.schedulerTaskBox.SaveTime(schedulerTask);
                    schedulerTask.Sent = false;
                    ((CampaignMessage)ListViewShedules.Items[selIndex].Tag).SchedulerTask = schedulerTask;
					
					CampaignMessage message = ((CampaignMessage)ListViewShedules.Items[selIndex].Tag);
					SetListViewItem(ListViewShedules.Items[selIndex], message);

					((CampaignMessage)ListViewShedules.Items[selIndex].Tag).Serialize();
				}
                else
                    dlg.Dispose();
                
			}
			catch(Exception ex)
			{
				Common.ExMgr.Alert(ex);			
			}
		}
		/// <summary>
		/// The confirmation box defaults to No (Button2). On Yes, the task is cleared, the message
		/// is serialized and the row is removed. The selection then moves to the previous row, or
		/// to the new first row when the first row was deleted. For example, deleting index 2 of 5
		/// selects index 1, and deleting index 0 selects the row now at index 0.
		/// </summary>
		public void DeleteTask(object sender, EventArgs e)
		{
			try
			{
                if(ListViewShedules.SelectedItems.Count == 0)
                    return;
                int selIndex = ListViewShedules.SelectedIndices[0];
                if(selIndex < 0)
                    return;

                if(MessageBox.Show("Do you want delete selected task?", "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    return;
                ((CampaignMessage)ListViewShedules.Items[selIndex].Tag).SchedulerTask.Clear();
                ((CampaignMessage)ListViewShedules.Items[selIndex].Tag).Serialize();

                ListViewShedules.Items.RemoveAt(selIndex);
                if(ListViewShedules.Items.Count == 0)
                    return;
                else if(selIndex == 0)
                    ListViewShedules.Items[0].Selected = true;
                else
                    ListViewShedules.Items[selIndex - 1].Selected = true;
			}
			catch(Exception ex)
			{
				Common.ExMgr.Alert(ex);			
			}
        }

        private void LVShedules_DoubleClick(object sender, System.EventArgs e)
		{
		}

		private void LVShedules_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Delete)
				DeleteTask(null, null);
		}

        /// <summary>
        /// ItemCheck is raised before the check state changes, so Checked still holds the old
        /// state. An unchecked row is being checked and so enables its task. Enabled is changed in
        /// memory only, without Serialize.
        /// </summary>
        private void LVShedules_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            try
            {
                if(flSelectSchedulerBox){
                    // An index past the end of the list is ignored.
                    if(ListViewShedules.Items.Count <= e.Index)
                        return;
                    
                    CampaignMessage message = ((CampaignMessage)ListViewShedules.Items[e.Index].Tag);
                    if(!ListViewShedules.Items[e.Index].Checked)
                        message.SchedulerTask.Enabled = true;
                    else
                        message.SchedulerTask.Enabled = false;
                }
            }
            catch(Exception ex)
            {
                Common.ExMgr.Alert(ex);
            }
        }
		#endregion
	}
}
