/*
 * A four-step modal wizard that fills in the DBSource passed to its constructor: choose a
 * database, choose a table, map fields, then name the source. WizardBase calls Do with an action
 * type. Do branches first on the current tab name held by tabsHelper, then on the action, and
 * moves between steps with Go. The DBSource is edited in place at every step, so its Database,
 * table, field mappings and Name carry state from one tab to the next. New and Edit pick the
 * starting tab and show the form modally. Setting DialogResult to OK on the Name step closes it.
 */
using System;
using System.Drawing;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;

using System.Xml.Serialization;

using Common.Properties;

using ADODB;

namespace Common
{
	public class DBSourceWizard : WizardBase
	{
		private System.ComponentModel.Container components = null;
		private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
		private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
		private DevExpress.XtraTab.XtraTabPage xtraTabPage3;
		private DevExpress.XtraTab.XtraTabPage xtraTabPage4;
		private DatabasesBox databasesBox;
		private DatabaseExplorerBox databaseExplorerBox;
		private MappingBox mappingBox;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label labelName;
		/// <summary>
		/// This is static, so it is shared by every wizard instance. When it is false, Edit skips
		/// the Database step and opens on Table.
		/// </summary>
		public static bool createDBSource = true;
		private DBSource DBSource;
		public Databases Databases;
		public DataTable DataTable = new DataTable();
		public string email;
		public string name;
		public string url;
		public bool IsImportExcel = false;

		public bool threadIsExecuted = false;
		public bool execute = false;

		public DBSourceWizard(Databases Databases, DBSource DBSource)
		{
			InitializeComponent();

			// This is created after InitializeComponent because it needs xtraTabControl and panel
			// to already exist. Its curTabName is what Do branches on.
			tabsHelper =
				new TabsHelper(this, xtraTabControl, panel);

			this.DBSource = DBSource;
			this.Databases = Databases;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DBSourceWizard));
			this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
			this.databasesBox = new DatabasesBox();
			this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
			this.databaseExplorerBox = new DatabaseExplorerBox();
			this.xtraTabPage3 = new DevExpress.XtraTab.XtraTabPage();
			this.mappingBox = new MappingBox();
			this.xtraTabPage4 = new DevExpress.XtraTab.XtraTabPage();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.labelName = new System.Windows.Forms.Label();
			this.panel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).BeginInit();
			this.xtraTabControl.SuspendLayout();
			this.panelButtons.SuspendLayout();
			this.xtraTabPage1.SuspendLayout();
			this.xtraTabPage2.SuspendLayout();
			this.xtraTabPage3.SuspendLayout();
			this.xtraTabPage4.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelStep
			// 
			this.labelStep.Size = new System.Drawing.Size(350, 18);
			// 
			// panel
			// 
			this.panel.Size = new System.Drawing.Size(480, 260);
			// 
			// labelDescription
			// 
			this.labelDescription.Size = new System.Drawing.Size(343, 26);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(479, 12);
			this.buttonCancel.Size = new System.Drawing.Size(76, 26);
			// 
			// buttonNext
			// 
			this.buttonNext.Location = new System.Drawing.Point(397, 12);
			this.buttonNext.Size = new System.Drawing.Size(76, 26);
			// 
			// buttonPrev
			// 
			this.buttonPrev.Location = new System.Drawing.Point(321, 12);
			this.buttonPrev.Size = new System.Drawing.Size(76, 26);
			// 
			// xtraTabControl
			// 
			this.xtraTabControl.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.xtraTabControl.SelectedTabPage = this.xtraTabPage1;
			this.xtraTabControl.Size = new System.Drawing.Size(480, 260);
			this.xtraTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
																						   this.xtraTabPage1,
																						   this.xtraTabPage2,
																						   this.xtraTabPage3,
																						   this.xtraTabPage4});
			// 
			// panelButtons
			// 
			this.panelButtons.Location = new System.Drawing.Point(0, 318);
			this.panelButtons.Size = new System.Drawing.Size(480, 50);
			// 
			// xtraTabPage1
			// 
			this.xtraTabPage1.Controls.Add(this.databasesBox);
			this.xtraTabPage1.Name = "xtraTabPage1";
			this.xtraTabPage1.Size = new System.Drawing.Size(473, 231);
			this.xtraTabPage1.Text = "Database";
			// 
			// databasesBox
			// 
			this.databasesBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.databasesBox.Location = new System.Drawing.Point(0, 0);
			this.databasesBox.Name = "databasesBox";
			this.databasesBox.Size = new System.Drawing.Size(473, 231);
			this.databasesBox.TabIndex = 1;
			// 
			// xtraTabPage2
			// 
			this.xtraTabPage2.Controls.Add(this.databaseExplorerBox);
			this.xtraTabPage2.Name = "xtraTabPage2";
			this.xtraTabPage2.Size = new System.Drawing.Size(473, 231);
			this.xtraTabPage2.Text = "Table";
			// 
			// databaseExplorerBox
			// 
			this.databaseExplorerBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.databaseExplorerBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.databaseExplorerBox.Location = new System.Drawing.Point(0, 0);
			this.databaseExplorerBox.Name = "databaseExplorerBox";
			this.databaseExplorerBox.Size = new System.Drawing.Size(473, 231);
			this.databaseExplorerBox.TabIndex = 1;
			// 
			// xtraTabPage3
			// 
			this.xtraTabPage3.Controls.Add(this.mappingBox);
			this.xtraTabPage3.Name = "xtraTabPage3";
			this.xtraTabPage3.Size = new System.Drawing.Size(473, 231);
			this.xtraTabPage3.Text = "Mapping";
			// 
			// mappingBox
			// 
			this.mappingBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mappingBox.Location = new System.Drawing.Point(0, 0);
			this.mappingBox.Name = "mappingBox";
			this.mappingBox.Size = new System.Drawing.Size(473, 231);
			this.mappingBox.TabIndex = 1;
			// 
			// xtraTabPage4
			// 
			this.xtraTabPage4.Controls.Add(this.textBoxName);
			this.xtraTabPage4.Controls.Add(this.labelName);
			this.xtraTabPage4.Name = "xtraTabPage4";
			this.xtraTabPage4.Size = new System.Drawing.Size(473, 231);
			this.xtraTabPage4.Text = "Name";
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(15, 22);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(358, 21);
			this.textBoxName.TabIndex = 2;
			// 
			// labelName
			// 
			this.labelName.AutoSize = true;
			this.labelName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelName.Location = new System.Drawing.Point(13, 9);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(34, 13);
			this.labelName.TabIndex = 3;
			this.labelName.Text = "Name";
			// 
			// DBSourceWizard
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(480, 368);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "DBSourceWizard";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Database Source Wizard";
			this.panel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).EndInit();
			this.xtraTabControl.ResumeLayout(false);
			this.panelButtons.ResumeLayout(false);
			this.xtraTabPage1.ResumeLayout(false);
			this.xtraTabPage2.ResumeLayout(false);
			this.xtraTabPage3.ResumeLayout(false);
			this.xtraTabPage4.ResumeLayout(false);
			this.xtraTabPage4.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#region public
		public DialogResult New()
		{
			// Always starts at the first step. The result is whatever ShowDialog returns, which is
			// OK only when the Name step finishes.
			Go("Database");
			return ShowDialog();
		}

		public DialogResult Edit()
		{
			if (!createDBSource)
			{
				Go("Table");
			}
			else
			{
				Go("Database");
			}
			return ShowDialog();
		}
		#endregion

		#region override
		/// <summary>
		/// Any exception from a step is passed to ExMgr.Error instead of propagating out of the
		/// button handler.
		/// </summary>
		protected override void Do(WizardBase.ActionType actionType)
		{
			try
			{
                if (tabsHelper.curTabName == "Database")
                {
                    switch (actionType)
                    {
                        case ActionType.Activate:
                            labelStep.Text = messages.Select_database;
							labelDescription.Text = messages.Please_select_database_or_create_a_new_one;
							buttonPrev.Enabled = false;

                            databasesBox.Open(Databases);

                            // With no database chosen yet, the Excel and Text radio buttons are
                            // disabled. Otherwise the current database is preselected in the list.
                            if (DBSource.Database == null)
                            {
                                databasesBox.DatabaseWizard.radioButtonExcel.Enabled =
                                    databasesBox.DatabaseWizard.radioButtonText.Enabled = false;
                            }
                            else
                            {
                                databasesBox.SelectDatabase(DBSource.Database.Name);
                            }
                            break;

                        case ActionType.Next:
                            // Without a selection, Next returns early and the wizard stays on this
                            // tab.
                            if (databasesBox.listView.SelectedIndices.Count < 1)
                            {
                                return;
                            }
                            int index = databasesBox.listView.SelectedIndices[0];
                            if (index < 0)
                            {
                                return;
                            }
                            // Switching to a different database drops the previously chosen table.
                            // Otherwise the Table step would try to preselect a table from the old
                            // database.
                            if (DBSource.Database != null && DBSource.Database.Name != databasesBox.SelectedListViewItem)
                            {
                                DBSource.table = null;
                            }
                            DBSource.Database = Databases[databasesBox.SelectedListViewItem];
                            // A database whose status is Failed blocks moving on. A warning is
                            // shown and the wizard stays on Database.
                            if (DBSource.Database.Status == DatabaseStatusEnum.Failed) {
                                Dialogs.ThreadSafeWarning(this, messages.Can_t_open_database);
                                return;
                            }
                            Go("Table");
                            break;
                    }
                    return;
                }

                if (tabsHelper.curTabName == "Table")
                {
                    switch (actionType)
                    {
                        case ActionType.Activate:
                            labelStep.Text = messages.Select_table;
							labelDescription.Text = messages.Please_select_table;
							buttonPrev.Enabled = true;

                            // The database is opened each time this step is activated, before the
                            // explorer lists its tables.
                            DBSource.Database.Open();
                            databaseExplorerBox.Open(DBSource.Database);
                            // If a table was chosen earlier, it is preselected by matching its
                            // name against the first column of the tables list.
                            if (DBSource.table != null)
                            {
                                SelectConnectionListViewItem(databaseExplorerBox.tablesBox.listView,
                                    DBSource.table.Name);
                            }
                            break;

                        case ActionType.Next:
                            // Store the name of the selected table
                            string selectedName = databaseExplorerBox.tablesBox.SelectedTableName;
                            DBSource.table = DBSource.Database.GetTable(selectedName);
                            // Mapping values are cleared before mappingBox is opened with the new
                            // table's AllFields.
                            DBSource.fieldMappings.ClearValue();
							mappingBox.Open(DBSource.fieldMappings, DBSource.table.AllFields);
							Go("Mapping");
                            break;

                        case ActionType.Back :
                            // Going Back still records the selected table. It is reloaded only
                            // when its name differs from the stored one, so the same table is
                            // preselected when the user returns.
                            selectedName = databaseExplorerBox.tablesBox.SelectedTableName;
                            if (DBSource.table == null ||
                                DBSource.table.Name != selectedName)
                            {
                                DBSource.table = DBSource.Database.GetTable(selectedName);
                            }
                            Go("Database");
                            break;
                    }
                    return;
                }

                if (tabsHelper.curTabName == "Mapping")
                {
                    switch (actionType)
                    {
                        case ActionType.Activate:
							labelStep.Text = messages.Select_Mapping;
							labelDescription.Text = messages.Specify_correspondent_fields__Fill_in_all_required_fields;
							buttonPrev.Enabled = true;
							
							break;

						case ActionType.Next:
                            // If validation fails, the user is kept on the Mapping tab.
                            if (!mappingBox.Validate())
                            {
                                Go("Mapping");
                                break;
                            }
                            
                            // Each mapping with a non-empty TableField marks that field as Checked
                            // in table.Fields. Mappings with an empty TableField are skipped. This
                            // runs before CreateSqlText and Refresh.
                            for (int i = 0; i < DBSource.fieldMappings.Count; i++)
                            {
                                if (DBSource.fieldMappings[i].TableField.Length > 0) 
                                {
									DBSource.table.Fields[DBSource.fieldMappings[i].TableField].Checked
										= true;
                                }
                            }
                            DBSource.CreateSqlText();
							DBSource.Refresh();
							// Name is the last step, so Next is relabelled Finish here. Back on
							// the Name step restores "Next >".
							buttonNext.Text = WizardBase.FinishText;
                            Go("Name");
                            break;

                        case ActionType.Back :
							Go("Table");
                            break;
                    }

					return;
                }
                if (tabsHelper.curTabName == "Name")
                {

                    switch (actionType)
                    {
                        case ActionType.Activate:

                            labelStep.Text = messages.Name;
							labelDescription.Text = messages.Enter_name;
							buttonPrev.Enabled = true;

                            // If both the text box and DBSource.Name are empty, the table name is
                            // the default. If DBSource.Name is set, it overwrites the box. For
                            // example, with Name "" and the box holding "Orders", the typed text
                            // is kept.
                            if (textBoxName.Text.Length == 0 && DBSource.Name.Length == 0)
                            {
                                textBoxName.Text = DBSource.table.Name;
                            }
                            else if (DBSource.Name.Length > 0)
                            {
                                textBoxName.Text = DBSource.Name;
                            }
                            break;

                        case ActionType.Next:
                            // An empty name shows a message and keeps the user on Name, leaving
                            // DBSource.Name unchanged.
                            if (textBoxName.Text != null && textBoxName.Text.Length == 0)
                            {
                                Dialogs.Information(messages.Please__enter_database_sourse_name_);
                                Go("Name");
                                return;
                            }
							DBSource.Name = textBoxName.Text;
							// Setting DialogResult on a modal form closes it, and this value
							// becomes the return of ShowDialog in New or Edit.
							DialogResult= DialogResult.OK;
							break;

                        case ActionType.Back:
							buttonNext.Text = messages.Next + " >" ;
							Go("Mapping");
							break;
                    }
                }
			}
			catch (Exception ex)
			{
                ExMgr.Error(ex);
			}
		}

		/// <summary>
		/// Selects the first item whose first column text equals str exactly, then gives the list
		/// focus. If no item matches, the selection is left as it was.
		/// </summary>
		private void SelectConnectionListViewItem(ListView listView, string str)
		{
			for (int i = 0; i < listView.Items.Count; i++)
			{
				if (listView.Items[i].SubItems[0].Text == str)
				{
					listView.Items[i].Selected = true;
					listView.Select();
					return;
				}
			}
		}

		#endregion

	}
}
