/*
 * A modal wizard that leads the user through five tabs to subscribe or unsubscribe addresses: pick
 * a database, a table, the column holding email addresses, the direction and scope, and then run
 * the update. Do branches on tabsHelper.curTabName and the action (Load, Next, Prev). Each Next
 * stores the chosen database, tableName or fieldName, then calls Go with the next tab's name, so
 * later steps depend on the earlier ones. Loading the Progress tab starts a background thread that
 * walks every row of the chosen table and calls Unsubscribe against the contact lists connection.
 * When the thread ends, it returns to the UI thread to enable Finish.
 */
namespace Mailer 
{
	using ADODB;
	using Common;
	using Common.Data;
	using ContactLists;
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Threading;

	public class SubscriptionWizard : WizardBaseOld
	{
		Common.DatabasesBox databasesBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TabPage tabPageDatabase;
		private System.Windows.Forms.TabPage tabPageTable;
		private System.Windows.Forms.TabPage tabPageUnsubscription;
		private System.Windows.Forms.TabPage tabPageProgress;
		private ContactLists.ProgressBox progressBox;
		Common.DatabaseExplorerBox databaseExplorerBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox comboBoxFields;
		Common.TableBox tableBox;
		private System.Windows.Forms.TabPage tabPageEmailField;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.RadioButton radioButtonUnsubscribe;
		private System.Windows.Forms.RadioButton radioButtonSubscribe;
		private SubscriptionFromBox subscriptionFromBox;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// database, tableName and fieldName are filled in this order by the Next steps and read by
		/// the worker thread.
		/// </summary>
		public Common.Database database;
		string tableName;
		string fieldName;
		/// <summary>
		/// Set when the worker thread starts, so Cancel aborts the thread only after it exists.
		/// </summary>
		bool execute;
		Thread thread;
		public SubscriptionWizard()
		{
			InitializeComponent();

			// tabsHelper supplies curTabName, which Do uses to decide which step is active.
			tabsHelper = new Common.TabsHelperOld(this, tabControl, panel);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubscriptionWizard));
			this.tabPageDatabase = new System.Windows.Forms.TabPage();
			this.databasesBox = new Common.DatabasesBox();
			this.tabPageTable = new System.Windows.Forms.TabPage();
			this.databaseExplorerBox = new Common.DatabaseExplorerBox();
			this.tabPageEmailField = new System.Windows.Forms.TabPage();
			this.tableBox = new Common.TableBox();
			this.label2 = new System.Windows.Forms.Label();
			this.comboBoxFields = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tabPageUnsubscription = new System.Windows.Forms.TabPage();
			this.subscriptionFromBox = new SubscriptionFromBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.radioButtonSubscribe = new System.Windows.Forms.RadioButton();
			this.radioButtonUnsubscribe = new System.Windows.Forms.RadioButton();
			this.tabPageProgress = new System.Windows.Forms.TabPage();
			this.progressBox = new ContactLists.ProgressBox();
			this.panel.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.panelButtons.SuspendLayout();
			this.tabPageDatabase.SuspendLayout();
			this.tabPageTable.SuspendLayout();
			this.tabPageEmailField.SuspendLayout();
			this.tabPageUnsubscription.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.tabPageProgress.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonNext
			// 
			this.buttonNext.AccessibleDescription = null;
			this.buttonNext.AccessibleName = null;
			resources.ApplyResources(this.buttonNext, "buttonNext");
			this.buttonNext.BackgroundImage = null;
			this.buttonNext.Font = null;
			// 
			// buttonPrev
			// 
			this.buttonPrev.AccessibleDescription = null;
			this.buttonPrev.AccessibleName = null;
			resources.ApplyResources(this.buttonPrev, "buttonPrev");
			this.buttonPrev.BackgroundImage = null;
			this.buttonPrev.Font = null;
			// 
			// buttonCancel
			// 
			this.buttonCancel.AccessibleDescription = null;
			this.buttonCancel.AccessibleName = null;
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.BackgroundImage = null;
			this.buttonCancel.Font = null;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// labelStep
			// 
			this.labelStep.AccessibleDescription = null;
			this.labelStep.AccessibleName = null;
			resources.ApplyResources(this.labelStep, "labelStep");
			// 
			// panel
			// 
			this.panel.AccessibleDescription = null;
			this.panel.AccessibleName = null;
			resources.ApplyResources(this.panel, "panel");
			this.panel.BackgroundImage = null;
			this.panel.Font = null;
			// 
			// tabControl
			// 
			this.tabControl.AccessibleDescription = null;
			this.tabControl.AccessibleName = null;
			resources.ApplyResources(this.tabControl, "tabControl");
			this.tabControl.BackgroundImage = null;
			this.tabControl.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.tabPageDatabase,
																					 this.tabPageTable,
																					 this.tabPageEmailField,
																					 this.tabPageUnsubscription,
																					 this.tabPageProgress});
			this.tabControl.Font = null;
			// 
			// labelDescription
			// 
			this.labelDescription.AccessibleDescription = null;
			this.labelDescription.AccessibleName = null;
			resources.ApplyResources(this.labelDescription, "labelDescription");
			this.labelDescription.Font = null;
			// 
			// panelButtons
			// 
			this.panelButtons.AccessibleDescription = null;
			this.panelButtons.AccessibleName = null;
			resources.ApplyResources(this.panelButtons, "panelButtons");
			this.panelButtons.BackgroundImage = null;
			this.panelButtons.Font = null;
			// 
			// tabPageDatabase
			// 
			this.tabPageDatabase.AccessibleDescription = null;
			this.tabPageDatabase.AccessibleName = null;
			resources.ApplyResources(this.tabPageDatabase, "tabPageDatabase");
			this.tabPageDatabase.BackgroundImage = null;
			this.tabPageDatabase.Controls.Add(this.databasesBox);
			this.tabPageDatabase.Font = null;
			this.tabPageDatabase.Name = "tabPageDatabase";
			// 
			// databasesBox
			// 
			this.databasesBox.AccessibleDescription = null;
			this.databasesBox.AccessibleName = null;
			resources.ApplyResources(this.databasesBox, "databasesBox");
			this.databasesBox.BackgroundImage = null;
			this.databasesBox.Font = null;
			this.databasesBox.Name = "databasesBox";
			// 
			// tabPageTable
			// 
			this.tabPageTable.AccessibleDescription = null;
			this.tabPageTable.AccessibleName = null;
			resources.ApplyResources(this.tabPageTable, "tabPageTable");
			this.tabPageTable.BackgroundImage = null;
			this.tabPageTable.Controls.Add(this.databaseExplorerBox);
			this.tabPageTable.Font = null;
			this.tabPageTable.Name = "tabPageTable";
			// 
			// databaseExplorerBox
			// 
			this.databaseExplorerBox.AccessibleDescription = null;
			this.databaseExplorerBox.AccessibleName = null;
			resources.ApplyResources(this.databaseExplorerBox, "databaseExplorerBox");
			this.databaseExplorerBox.BackgroundImage = null;
			this.databaseExplorerBox.Name = "databaseExplorerBox";
			// 
			// tabPageEmailField
			// 
			this.tabPageEmailField.AccessibleDescription = null;
			this.tabPageEmailField.AccessibleName = null;
			resources.ApplyResources(this.tabPageEmailField, "tabPageEmailField");
			this.tabPageEmailField.BackgroundImage = null;
			this.tabPageEmailField.Controls.Add(this.tableBox);
			this.tabPageEmailField.Controls.Add(this.label2);
			this.tabPageEmailField.Controls.Add(this.comboBoxFields);
			this.tabPageEmailField.Controls.Add(this.label1);
			this.tabPageEmailField.Font = null;
			this.tabPageEmailField.Name = "tabPageEmailField";
			// 
			// tableBox
			// 
			this.tableBox.AccessibleDescription = null;
			this.tableBox.AccessibleName = null;
			resources.ApplyResources(this.tableBox, "tableBox");
			this.tableBox.BackgroundImage = null;
			this.tableBox.Name = "tableBox";
			// 
			// label2
			// 
			this.label2.AccessibleDescription = null;
			this.label2.AccessibleName = null;
			resources.ApplyResources(this.label2, "label2");
			this.label2.Font = null;
			this.label2.Name = "label2";
			// 
			// comboBoxFields
			// 
			this.comboBoxFields.AccessibleDescription = null;
			this.comboBoxFields.AccessibleName = null;
			resources.ApplyResources(this.comboBoxFields, "comboBoxFields");
			this.comboBoxFields.BackgroundImage = null;
			this.comboBoxFields.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxFields.Font = null;
			this.comboBoxFields.Name = "comboBoxFields";
			// 
			// label1
			// 
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Font = null;
			this.label1.Name = "label1";
			// 
			// tabPageUnsubscription
			// 
			this.tabPageUnsubscription.AccessibleDescription = null;
			this.tabPageUnsubscription.AccessibleName = null;
			resources.ApplyResources(this.tabPageUnsubscription, "tabPageUnsubscription");
			this.tabPageUnsubscription.BackgroundImage = null;
			this.tabPageUnsubscription.Controls.Add(this.subscriptionFromBox);
			this.tabPageUnsubscription.Controls.Add(this.groupBox2);
			this.tabPageUnsubscription.Font = null;
			this.tabPageUnsubscription.Name = "tabPageUnsubscription";
			// 
			// subscriptionFromBox
			// 
			this.subscriptionFromBox.AccessibleDescription = null;
			this.subscriptionFromBox.AccessibleName = null;
			resources.ApplyResources(this.subscriptionFromBox, "subscriptionFromBox");
			this.subscriptionFromBox.BackgroundImage = null;
			this.subscriptionFromBox.Font = null;
			this.subscriptionFromBox.Name = "subscriptionFromBox";
			// 
			// groupBox2
			// 
			this.groupBox2.AccessibleDescription = null;
			this.groupBox2.AccessibleName = null;
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.BackgroundImage = null;
			this.groupBox2.Controls.Add(this.radioButtonSubscribe);
			this.groupBox2.Controls.Add(this.radioButtonUnsubscribe);
			this.groupBox2.Font = null;
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// radioButtonSubscribe
			// 
			this.radioButtonSubscribe.AccessibleDescription = null;
			this.radioButtonSubscribe.AccessibleName = null;
			resources.ApplyResources(this.radioButtonSubscribe, "radioButtonSubscribe");
			this.radioButtonSubscribe.BackgroundImage = null;
			this.radioButtonSubscribe.Font = null;
			this.radioButtonSubscribe.Name = "radioButtonSubscribe";
			// 
			// radioButtonUnsubscribe
			// 
			this.radioButtonUnsubscribe.AccessibleDescription = null;
			this.radioButtonUnsubscribe.AccessibleName = null;
			resources.ApplyResources(this.radioButtonUnsubscribe, "radioButtonUnsubscribe");
			this.radioButtonUnsubscribe.BackgroundImage = null;
			this.radioButtonUnsubscribe.Checked = true;
			this.radioButtonUnsubscribe.Font = null;
			this.radioButtonUnsubscribe.Name = "radioButtonUnsubscribe";
			this.radioButtonUnsubscribe.TabStop = true;
			// 
			// tabPageProgress
			// 
			this.tabPageProgress.AccessibleDescription = null;
			this.tabPageProgress.AccessibleName = null;
			resources.ApplyResources(this.tabPageProgress, "tabPageProgress");
			this.tabPageProgress.BackgroundImage = null;
			this.tabPageProgress.Controls.Add(this.progressBox);
			this.tabPageProgress.Font = null;
			this.tabPageProgress.Name = "tabPageProgress";
			// 
			// progressBox
			// 
			this.progressBox.AccessibleDescription = null;
			this.progressBox.AccessibleName = null;
			resources.ApplyResources(this.progressBox, "progressBox");
			this.progressBox.BackgroundImage = null;
			this.progressBox.Maximum = 100;
			this.progressBox.MaximumTS = 100;
			this.progressBox.Name = "progressBox";
			this.progressBox.StatusTS = "Progress";
			this.progressBox.Value = 0;
			this.progressBox.ValueTS = 0;
			// 
			// SubscriptionWizard
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Name = "SubscriptionWizard";
			this.panel.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			this.panelButtons.ResumeLayout(false);
			this.tabPageDatabase.ResumeLayout(false);
			this.tabPageTable.ResumeLayout(false);
			this.tabPageEmailField.ResumeLayout(false);
			this.tabPageEmailField.PerformLayout();
			this.tabPageUnsubscription.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.tabPageProgress.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// True means subscribe. The Unsubscribe radio button starts checked, so the default is
		/// false. The worker thread also reads this property.
		/// </summary>
		public bool SubscriptionStatus
		{
			get
			{
				if (radioButtonUnsubscribe.Checked)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
		}

		public DialogResult Open()
		{
			// Sets the first step before the dialog becomes modal.
			Go("Database");
			return ShowDialog();
		}

		protected override void Do(ActionType actionType)
		{
			if (tabsHelper.curTabName == "Database")
			{
				switch(actionType)
				{
					case ActionType.Load:
						labelStep.Text = Common.DatabasesBox.WizardStepName;
						labelDescription.Text = Common.DatabasesBox.WizardStepDescription;
						buttonPrev.Enabled = false;

						this.databasesBox.Open(m.Databases);
						break;

					case ActionType.Next:

						// With nothing selected, the wizard stays on this page without a warning,
						// unlike the later steps.
						if (this.databasesBox.listView.SelectedIndices.Count < 1)
						{
							return;
						}

						int listViewIndex = this.databasesBox.listView.SelectedIndices[0];
						if (listViewIndex < 0) return;
						string databaseName = this.databasesBox.listView.Items[listViewIndex].Text;

						// The database is looked up by the text of the selected list item.
						database = m.Databases[databaseName];

						Go("Table");

						break;
				}
				return;
			}

			if (tabsHelper.curTabName == "Table")
			{
				switch(actionType)
				{
					case ActionType.Load:
						labelStep.Text = Common.DatabaseExplorerBox.WizardStepName;
						labelDescription.Text = "";
						buttonPrev.Enabled = true;

						databaseExplorerBox.Open(database);

						break;

					case ActionType.Next:

						tableName = databaseExplorerBox.tablesBox.SelectedTableName;
					
						if (tableName == null)
						{
							Dialogs.ThreadSafeWarning(this, "Please select table");
							return;
						}
					
						Go("EmailField");

						break;

					case ActionType.Prev:
					
						Go("Database");

						break;
				}
				return;
			}
			if (tabsHelper.curTabName == "EmailField")
			{
				switch(actionType)
				{
					case ActionType.Load:
						labelStep.Text = "Select field";
						labelDescription.Text = "Select field from data table, which contains the list of email addresses.";
						buttonPrev.Enabled = true;

						tableBox.Open(database, tableName);

						comboBoxFields.Items.Clear();
						// Column objects are added as items, and their ToString supplies the
						// column name. A column named exactly "Email" is preselected. Otherwise
						// nothing is selected, because the list was just cleared, and Next shows a
						// warning.
						for(int i = 0; i < tableBox.dt.Columns.Count; i++)
						{
							comboBoxFields.Items.Add(tableBox.dt.Columns[i]);
							if (comboBoxFields.Items[i].ToString() == "Email")
							{
								comboBoxFields.SelectedIndex = i;
							}
						}

						break;

					case ActionType.Next:

						if (comboBoxFields.SelectedItem == null)
						{
							Dialogs.ThreadSafeWarning(this, "Please select field, which contains the list of email addresses!");
							return;
						}

						fieldName = comboBoxFields.SelectedItem.ToString();

						Go("Unsubscription");

						break;

					case ActionType.Prev:
					
						Go("Table");

						break;
				}
				return;
			}
			if (tabsHelper.curTabName == "Unsubscription")
			{
				switch(actionType)
				{
					case ActionType.Load:
						labelStep.Text = "Select unsubscribtion type";
						labelDescription.Text = "Please set unsubscribtion type of email addresses.";
						buttonPrev.Enabled = true;

						subscriptionFromBox.Open();
						break;

					case ActionType.Next:
						Go("Progress");
						break;

					case ActionType.Prev:
						Go("EmailField");
						break;
				}
				return;
			}
			if (tabsHelper.curTabName == "Progress")
			{
				switch(actionType)
				{
					case ActionType.Load:
						labelStep.Text = "Unsubscription";
						labelDescription.Text = "";
						// Finish stays disabled until the worker calls EnableButtonNext. Because
						// IsBackground is true, the thread does not keep the process alive.
						buttonNext.Text = FinishText;
						buttonNext.Enabled = false;
						buttonPrev.Enabled = false;
						execute = true;

						thread = new Thread(new ThreadStart(UnsubscribeFunc));
						thread.Name = "Unsubscribe (subscribe) emails";
						thread.IsBackground = true;
						thread.Start();
						break;

					case ActionType.Next:

						// For a list scope, the main form's contact lists are rebound and the list
						// named by UnsubscriptionValue is selected.
						if (subscriptionFromBox.radioButtonList.Checked)
						{
							ContactLists.List list = m.Lists[subscriptionFromBox.UnsubscriptionValue];
							m.MainForm.contactListsBox.Bind(m.Lists);
							m.MainForm.contactListsBox.SelectList(list);
						}

						DialogResult = DialogResult.OK;
						Close();
						break;
				}
				return;
			}
		}

		public void UnsubscribeFunc()
		{
			if (SubscriptionStatus)
			{
				progressBox.StatusTS = "Subscribe...";
			}
			else
			{
				progressBox.StatusTS = "Unsubscribe...";
			}
			// Resets the shown progress and the local counter together, both to 0.
			int step = progressBox.ValueTS = 0;

			ConnectionClass cn_Lists = null;
			RecordsetClass rs = null;
			ConnectionClass cn_Database = null;
			
			try
			{
				cn_Lists = new ConnectionClass();
				cn_Lists.Open(ContactLists.Lists.cnstring, "", "", -1);
				
				cn_Database = new ConnectionClass();
				cn_Database.Open(database.cnstring, "", "", -1);

				rs = new RecordsetClass();
				// Brackets around the table name allow names with spaces. The whole table is
				// opened as the recordset.
				rs.Open("[" + tableName + "]", cn_Database, CursorTypeEnum.adOpenDynamic, LockTypeEnum.adLockOptimistic, -1);			

				// An empty table skips the loop, but the status still reports completion.
				if (rs.State == (int)ObjectStateEnum.adStateOpen && !rs.EOF && !rs.BOF)
				{
					progressBox.MaximumTS = rs.RecordCount;

					while (!rs.EOF)
					{
						string address = rs.Fields[fieldName].Value.ToString();
						// Unsubscribe catches its own errors and returns false, and that result is
						// ignored, so a failing row does not stop the loop.
						this.Unsubscribe(cn_Lists, 
							address,
							this.SubscriptionStatus, 
							subscriptionFromBox.UnsubscriptionType, 
							subscriptionFromBox.UnsubscriptionValue);

						progressBox.ValueTS = ++step;


						rs.MoveNext();
					}	
				}
			}
			catch(Exception ex)
			{
				// Errors from opening connections or reading fields end the loop and are shown,
				// and the finally block still closes all three objects.
				ExMgr.Alert(ex);
			}
			finally
			{
				Common.Tools.Close(cn_Lists);
				Common.Tools.Close(rs);
				Common.Tools.Close(cn_Database);	
			}
			if (SubscriptionStatus)
			{
				progressBox.StatusTS = "Subscribe completed";
			}
			else
			{
				progressBox.StatusTS = "Unsubscribe completed";
			}

			// The button belongs to the UI thread, so the change is marshalled with Invoke.
			Invoke(new VoidDelegate(EnableButtonNext));
		}

		private void EnableButtonNext()
		{
			buttonNext.Enabled = true;
		}
	
		/// <summary>
		/// Builds and runs an UPDATE on Addresses, with status written through bool's ToString.
		/// Single quotes in the address and the list name are doubled, and both values are trimmed,
		/// so " o'a@x " becomes 'o''a@x'. Global updates every row with that email, while Lists
		/// also requires a matching ListName. Campaign returns true without updating anything. The
		/// method returns false on an exception or an unlisted type.
		/// </summary>
		public bool Unsubscribe(ADODB.ConnectionClass cn, string address, bool status, SubscriptionFromBox.UnsubscriptionTypeEnum unsubscriptionType, string CampaignOrListName)
		{
			try
			{
				switch(unsubscriptionType)        
				{
					case SubscriptionFromBox.UnsubscriptionTypeEnum.Global :
						string sql = "UPDATE Addresses SET SubscriptionStatus = " + status + " WHERE Email = '" + address.Trim().Replace("'", "''") + "'";
						Common.Data.DBTools.Execute(cn, sql);
						return true;
					case SubscriptionFromBox.UnsubscriptionTypeEnum.Lists :
						sql = "UPDATE Addresses SET SubscriptionStatus = " + status + " WHERE Email = '" + address.Trim().Replace("'", "''") + "' and ListName = '" + CampaignOrListName.Trim().Replace("'", "''") + "'";
						Common.Data.DBTools.Execute(cn, sql);
						return true;
					case SubscriptionFromBox.UnsubscriptionTypeEnum.Campaign :
						return true;
				}
			}
			catch(Exception)
			{
				return false;
			}
			return false;
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// Aborts the worker only if the Progress step has started it; otherwise the wizard
			// just closes.
			if (execute)
			{
				thread.Abort();
				execute = false;
			}

			Close();
		}
	}
}
