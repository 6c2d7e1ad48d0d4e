/*
 * Runs a query-building dialog on top of WizardBaseOld and TabsHelperOld, and passes one shared
 * Query through steps for database connection, tables, fields, joins, a test run and the query
 * name. The base class calls Do with Activate, Next or Back for the current tab name. Each branch
 * checks its box, updates flags on the Query and calls Go with the tab to show next.
 * InitializeQuery must run before the steps, because most branches of Do read the query field. The
 * static createQuery flag picks the create flow, which ends on Name, or the edit flow, which
 * starts at Tables and closes from Test.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Common.Query 
{
	public class QueryWizard : WizardBaseOld
	{
		private System.Windows.Forms.Panel panelTab;
		private System.Windows.Forms.TabPage tabPageJoins;
		private System.Windows.Forms.TabPage tabPageTables;
		private System.Windows.Forms.TabPage tabPageFields;
		private System.Windows.Forms.TabPage tabPageDatabase;
		private System.Windows.Forms.TabPage tabPageTest;
		private TablesBox tablesBox;       
		private JoinsBox joinsBox;
		private TestBox testBox;      
		private Databases databases;
		private Query query;
		private FieldsBox fieldsBox;
		/// <summary>
		/// Stays true until the first Next on the Database tab, so the first connection chosen is
		/// never compared with connectionNameLast.
		/// </summary>
		public  bool flFirstIn = true;
		/// <summary>
		/// Copied from fieldsBox when Fields is left; a value of 1 makes both Fields Next and Test
		/// Back skip the Joins tab.
		/// </summary>
		private int CountCheckedFiels;
		///<summary>
		/// Здесь хранится состояние,выбранной окна аоединения в данный момент.
		///</summary>
		public string connectionNameLast;		
		///<summary>
		/// Здесь хранится состояние,выбранной окна аоединения в данный момент.
		///</summary>
		public string connectionNameCurrent;

		///<summary>
		/// Откыты вкладки базы данных или нет.
		///</summary>
		private bool flOpenDatabases;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox textBoxQueryName;
		private System.Windows.Forms.TabPage tabPageName;
		private DatabasesBox databasesBox;

		/// <summary> 
		/// Necessary designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Static, so every wizard instance shares it; true selects the create flow and false the
		/// edit flow.
		/// </summary>
		public static bool createQuery = true;

		public QueryWizard(Databases databases)
		{
			InitializeComponent();

			// Created after InitializeComponent, by which point the six tab pages have been added
			// to tabControl.
			this.tabsHelper = new TabsHelperOld(this, tabControl, panel);

			this.databases = databases;
			this.CountCheckedFiels = 0;	
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueryWizard));
			this.panelTab = new System.Windows.Forms.Panel();
			this.tabPageName = new System.Windows.Forms.TabPage();
			this.textBoxQueryName = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.tabPageTables = new System.Windows.Forms.TabPage();
			this.tablesBox = new Common.Query.TablesBox();
			this.tabPageJoins = new System.Windows.Forms.TabPage();
			this.joinsBox = new Common.Query.JoinsBox();
			this.tabPageFields = new System.Windows.Forms.TabPage();
			this.fieldsBox = new Common.Query.FieldsBox();
			this.tabPageDatabase = new System.Windows.Forms.TabPage();
			this.databasesBox = new Common.Query.DatabasesBox();
			this.tabPageTest = new System.Windows.Forms.TabPage();
			this.testBox = new Common.Query.TestBox();
			this.panel.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.panelButtons.SuspendLayout();
			this.tabPageName.SuspendLayout();
			this.tabPageTables.SuspendLayout();
			this.tabPageJoins.SuspendLayout();
			this.tabPageFields.SuspendLayout();
			this.tabPageDatabase.SuspendLayout();
			this.tabPageTest.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonNext
			// 
			this.buttonNext.Location = new System.Drawing.Point(1166, 13);
			this.buttonNext.Size = new System.Drawing.Size(75, 21);
			// 
			// buttonPrev
			// 
			this.buttonPrev.Location = new System.Drawing.Point(1092, 13);
			this.buttonPrev.Size = new System.Drawing.Size(75, 21);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(1252, 13);
			this.buttonCancel.Size = new System.Drawing.Size(75, 21);
			// 
			// labelStep
			// 
			this.labelStep.Size = new System.Drawing.Size(297, 14);
			// 
			// panel
			// 
			this.panel.Size = new System.Drawing.Size(624, 290);
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabPageDatabase);
			this.tabControl.Controls.Add(this.tabPageFields);
			this.tabControl.Controls.Add(this.tabPageJoins);
			this.tabControl.Controls.Add(this.tabPageName);
			this.tabControl.Controls.Add(this.tabPageTables);
			this.tabControl.Controls.Add(this.tabPageTest);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.Size = new System.Drawing.Size(624, 290);
			// 
			// labelDescription
			// 
			this.labelDescription.Location = new System.Drawing.Point(25, 22);
			this.labelDescription.Size = new System.Drawing.Size(522, 24);
			// 
			// panelButtons
			// 
			this.panelButtons.Location = new System.Drawing.Point(0, 348);
			this.panelButtons.Size = new System.Drawing.Size(624, 45);
			// 
			// panelTab
			// 
			this.panelTab.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelTab.Location = new System.Drawing.Point(0, 58);
			this.panelTab.Name = "panelTab";
			this.panelTab.Size = new System.Drawing.Size(624, 290);
			this.panelTab.TabIndex = 3;
			// 
			// tabPageName
			// 
			this.tabPageName.Controls.Add(this.textBoxQueryName);
			this.tabPageName.Controls.Add(this.label9);
			this.tabPageName.Location = new System.Drawing.Point(4, 22);
			this.tabPageName.Name = "tabPageName";
			this.tabPageName.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.tabPageName.Size = new System.Drawing.Size(616, 264);
			this.tabPageName.TabIndex = 0;
			this.tabPageName.Text = "Name";
			// 
			// textBoxQueryName
			// 
			this.textBoxQueryName.Location = new System.Drawing.Point(16, 28);
			this.textBoxQueryName.Name = "textBoxQueryName";
			this.textBoxQueryName.Size = new System.Drawing.Size(306, 20);
			this.textBoxQueryName.TabIndex = 0;
			this.textBoxQueryName.Text = "textBox1";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(14, 14);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(35, 13);
			this.label9.TabIndex = 7;
			this.label9.Text = "Name";
			// 
			// tabPageTables
			// 
			this.tabPageTables.Controls.Add(this.tablesBox);
			this.tabPageTables.Location = new System.Drawing.Point(4, 22);
			this.tabPageTables.Name = "tabPageTables";
			this.tabPageTables.Size = new System.Drawing.Size(616, 264);
			this.tabPageTables.TabIndex = 2;
			this.tabPageTables.Text = "Tables";
			// 
			// tablesBox
			// 
			this.tablesBox.Location = new System.Drawing.Point(6, 6);
			this.tablesBox.Name = "tablesBox";
			this.tablesBox.Size = new System.Drawing.Size(232, 246);
			this.tablesBox.TabIndex = 0;
			// 
			// tabPageJoins
			// 
			this.tabPageJoins.Controls.Add(this.joinsBox);
			this.tabPageJoins.Location = new System.Drawing.Point(4, 22);
			this.tabPageJoins.Name = "tabPageJoins";
			this.tabPageJoins.Size = new System.Drawing.Size(616, 264);
			this.tabPageJoins.TabIndex = 4;
			this.tabPageJoins.Text = "Joins";
			// 
			// joinsBox
			// 
			this.joinsBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.joinsBox.Location = new System.Drawing.Point(0, 0);
			this.joinsBox.Name = "joinsBox";
			this.joinsBox.Size = new System.Drawing.Size(616, 264);
			this.joinsBox.TabIndex = 0;
			// 
			// tabPageFields
			// 
			this.tabPageFields.Controls.Add(this.fieldsBox);
			this.tabPageFields.Location = new System.Drawing.Point(4, 22);
			this.tabPageFields.Name = "tabPageFields";
			this.tabPageFields.Size = new System.Drawing.Size(616, 264);
			this.tabPageFields.TabIndex = 3;
			this.tabPageFields.Text = "Fields";
			// 
			// fieldsBox
			// 
			this.fieldsBox.AutoScroll = true;
			this.fieldsBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fieldsBox.Location = new System.Drawing.Point(0, 0);
			this.fieldsBox.Name = "fieldsBox";
			this.fieldsBox.Size = new System.Drawing.Size(616, 264);
			this.fieldsBox.TabIndex = 0;
			// 
			// tabPageDatabase
			// 
			this.tabPageDatabase.Controls.Add(this.databasesBox);
			this.tabPageDatabase.Location = new System.Drawing.Point(4, 22);
			this.tabPageDatabase.Name = "tabPageDatabase";
			this.tabPageDatabase.Size = new System.Drawing.Size(616, 264);
			this.tabPageDatabase.TabIndex = 1;
			this.tabPageDatabase.Text = "Database";
			// 
			// databasesBox
			// 
			this.databasesBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.databasesBox.Location = new System.Drawing.Point(0, 0);
			this.databasesBox.Name = "databasesBox";
			this.databasesBox.Size = new System.Drawing.Size(616, 264);
			this.databasesBox.TabIndex = 0;
			// 
			// tabPageTest
			// 
			this.tabPageTest.Controls.Add(this.testBox);
			this.tabPageTest.Location = new System.Drawing.Point(4, 22);
			this.tabPageTest.Name = "tabPageTest";
			this.tabPageTest.Size = new System.Drawing.Size(616, 264);
			this.tabPageTest.TabIndex = 5;
			this.tabPageTest.Text = "Test";
			// 
			// testBox
			// 
			this.testBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.testBox.Location = new System.Drawing.Point(0, 0);
			this.testBox.Name = "testBox";
			this.testBox.Size = new System.Drawing.Size(616, 264);
			this.testBox.TabIndex = 0;
			// 
			// QueryWizard
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(624, 393);
			this.Controls.Add(this.panelTab);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "QueryWizard";
			this.Text = "Query Wizard";
			this.Controls.SetChildIndex(this.panelButtons, 0);
			this.Controls.SetChildIndex(this.panelTab, 0);
			this.Controls.SetChildIndex(this.panel, 0);
			this.panel.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			this.panelButtons.ResumeLayout(false);
			this.tabPageName.ResumeLayout(false);
			this.tabPageName.PerformLayout();
			this.tabPageTables.ResumeLayout(false);
			this.tabPageJoins.ResumeLayout(false);
			this.tabPageFields.ResumeLayout(false);
			this.tabPageDatabase.ResumeLayout(false);
			this.tabPageTest.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		public DialogResult New()
		{
	
		
			// Starts at the first step. Within this class, DialogResult.OK is set only by Name
			// Next, or by Test Next when createQuery is false.
			Go("Database");
			return this.ShowDialog();
		}
		
		public DialogResult Edit()
		{
			// Skips the Database tab; the Tables Activate opens the databases list itself if it
			// has not been opened yet.
			Go("Tables");
			return this.ShowDialog();
		}


		/// <summary>
		/// Dispatches on the current tab name and the action; any exception from a step is passed
		/// to ExMgr.Error.
		/// </summary>
		protected override void Do(WizardBaseOld.ActionType actionType)
		{
			try
			{
				if(tabsHelper.curTabName == "Database")
				{
					switch( actionType )
					{
						case WizardBaseOld.ActionType.Activate:
							labelStep.Text = "Database connection";
							labelDescription.Text = "Select database conection or create a new one";
							databasesBox.listView.Select(); 
							// The list is filled only on the first activation; flOpenDatabases
							// stops it being opened again when the user comes back to this tab.
							if(!flOpenDatabases)
							{
								databasesBox.Open(databases);
								SelectConnectionListViewItem();
							}												
							// In edit mode NewTable is cleared here, so the following Next reloads
							// tables only if its own connection check sets the flag again.
							if(createQuery ==false )
							{
								query.NewTable = false;
							}						
							flOpenDatabases = true;
							buttonPrev.Enabled = false;
							break;									
						case WizardBaseOld.ActionType.Next:
							// Next stays on this tab when no connection exists or the selected one
							// is not open.
							if(databasesBox.listView.Items.Count == 0)
							{
								Dialogs.Information("Please, create new connection!");
								Go("Database");
								return;
							}
							if(databasesBox.SelectedDatabase.Status != DatabaseStatusEnum.Open)
							{
								Dialogs.Information("Please, select other conection where Status is \"OK\"! ");
								Go("Database");
								return;
							}
							// Example: the first Next with connection A skips the check, and A is
							// stored as last. After Back, choosing B sets ChangeConnection and
							// NewTable, so tables reload. Choosing A again only sets
							// ChangeConnection to false.
							this.connectionNameCurrent =  databasesBox.SelectedDatabase.Name;
							if(!this.flFirstIn)
							{								
								if(connectionNameCurrent != connectionNameLast)
								{
									query.ChangeConnection = true;
									query.NewTable = true;
								}
								else
								{
									query.ChangeConnection = false;
								}													  
							}													
							query.Database = databasesBox.SelectedDatabase;
							// Tables load only when NewTable is set; NewDatabase_Field then marks
							// the fields for a reload on the Tables step.
							if(query.NewTable)
							{
								query.LoadTables();	
								query.NewTable = false;	
								query.NewDatabase_Field = true;
							}											
							this.connectionNameLast = this.connectionNameCurrent; 							
							this.flFirstIn = false; 

							Go("Tables");
							break;	
					}
				}	
				else if(tabsHelper.curTabName == "Tables")
				{
					switch( actionType )
					{
						case WizardBaseOld.ActionType.Activate:
							labelStep.Text = "Tables";
							labelDescription.Text = "Select tables";
							// In edit mode, which opens on this tab, Back is disabled.
							if(createQuery)
							{
								buttonPrev.Enabled = true;
							}
							else
							{
								buttonPrev.Enabled = false;
							}
							// Edit mode never activates the Database tab, so the databases list is
							// opened here instead.
							if(!createQuery)
							{
								if(!this.flOpenDatabases)
								{
									databasesBox.Open(databases);
								}
							}
							flOpenDatabases = true;
							tablesBox.Activate();
							break;						
						case WizardBaseOld.ActionType.Next:
							// Copies the checkbox state into query.Tables before the
							// empty-selection check, so a failed Next still keeps what the user
							// checked.
							GetCheckedTable();
							if(tablesBox.cbTables.CheckedItems.Count == 0)
							{
								Dialogs.Information("Tables are not selected.");
								return;
							}
							// In create mode fields reload after any new table load; in edit mode
							// they reload only when the connection also changed.
							if(createQuery)
							{
								if(query.NewDatabase_Field)
								{
									query.LoadFields();
									query.NewDatabase_Field = false;
								}
							}
							else
							{
								if(query.NewDatabase_Field && query.ChangeConnection)
								{
									query.LoadFields();
									query.NewDatabase_Field = false;
								}
							}
							query.DeleteJoin();
							Go("Fields");
							break;
						case WizardBaseOld.ActionType.Back:
							GetCheckedTable();
							Go("Database");
							break;		
					}
				}
				else if(tabsHelper.curTabName == "Fields")
				{
					switch( actionType )
					{
						case WizardBaseOld.ActionType.Activate:
							labelStep.Text = "Fields";
							labelDescription.Text = "Select fields";
							buttonPrev.Enabled = true;
							fieldsBox.Activate();
							break;							
						case WizardBaseOld.ActionType.Next:
							// The count is read before the box's controls and cr list are cleared.
							// For example, 3 checked fields lead to Joins, while 1 goes straight
							// to Test and, in edit mode, turns Next into Finish.
							this.CountCheckedFiels = fieldsBox.CountCheckedFiels;
							if(this.CountCheckedFiels ==  0 )
							{
								Dialogs.Information("Fields are not selected.");
								return;
							}
							fieldsBox.Controls.Clear();
							fieldsBox.cr.Clear();
							if(this.CountCheckedFiels ==  1)
							{
								if(!createQuery)
								{
									buttonNext.Text = FinishText;
								}
								query.DeleteJoin();
				
								Go("Test");
							}
							else
							{	
								Go("Joins");
							}


							break;
						case WizardBaseOld.ActionType.Back:
							// Before going back, each cr entry passes its checked items and table
							// name to GetCheckField, and then the box is cleared as on Next.
							for(int i=0; i<fieldsBox.cr.Count; i++)
							{
								fieldsBox.GetCheckField(fieldsBox.cr[i].CheckedListBox.CheckedItems, fieldsBox.cr[i].NameTable);
							}
							fieldsBox.Controls.Clear();
							fieldsBox.cr.Clear();
							Go("Tables");
							break;		
					}
				}
				else if(tabsHelper.curTabName == "Joins")
				{
					switch( actionType )
					{
						case WizardBaseOld.ActionType.Activate:
							labelStep.Text = "Joins";
							labelDescription.Text = "Specify joins";
							joinsBox.Activate();
							break;							
						case WizardBaseOld.ActionType.Next:
							// In edit mode Test is the last step, so the Finish label is set
							// before moving there.
							if(!createQuery)
							{
								buttonNext.Text = FinishText;
							}

							Go("Test");
							break;
						
						case WizardBaseOld.ActionType.Back:
							Go("Fields");
							break;		
					}
				}
				else if(tabsHelper.curTabName == "Test")
				{
					switch( actionType )
					{
						case WizardBaseOld.ActionType.Activate:
							this.labelStep.Text = "Query Data";
							this.labelDescription.Text = "";
							testBox.Activate();
							
							break;						
						case WizardBaseOld.ActionType.Next:
							// Create mode goes on to Name; edit mode closes the dialog with OK.
							if(createQuery)
							{
								buttonNext.Text = FinishText;
								Go("Name");
							}
							else
							{
								this.DialogResult = DialogResult.OK;
							}
							break;	
						case WizardBaseOld.ActionType.Back:
							// Puts back the label changed on the way forward, and returns along
							// the same route Fields Next chose from CountCheckedFiels.
							buttonNext.Text = "Next >";
							if(this.CountCheckedFiels ==  1)
							{
								Go("Fields");
							}
							else
							{
								Go("Joins");
							}
							break;		
					}
				}
				else if(tabsHelper.curTabName == "Name")
				{
					switch( actionType )
					{
						case WizardBaseOld.ActionType.Activate:
							labelStep.Text = "Query name";
							labelDescription.Text = "Enter query name";

							// Both modes show the current name; only edit mode makes it read-only.
							if(createQuery)
							{
								textBoxQueryName.Text = query.Name;
							}
							else
							{
								textBoxQueryName.Text = query.Name;
							  textBoxQueryName.ReadOnly = true;
						
							}



							break;						
						case WizardBaseOld.ActionType.Next:
							// An empty name keeps the wizard on this tab.
							if(textBoxQueryName.Text != null && textBoxQueryName.Text.Length == 0)
							{
								Dialogs.Information("Please, Enter query name!");
								Go("Name");
								return;
							}
							query.Name =  textBoxQueryName.Text;
							this.DialogResult = DialogResult.OK;
							break;						
						case WizardBaseOld.ActionType.Back:
							// Saves the typed name into the query, so it is shown again when the
							// user returns.
							query.Name =  textBoxQueryName.Text;
							Go("Test");
							break;		
					}
				}
			}
			catch(Exception ex)
			{
				ExMgr.Error(ex);
			}          
		}
		
		
		private void GetCheckedTable()
		{
		    // For each table, sets Checked if its Name equals the text of any checked item in
		    // cbTables, and otherwise calls CheckedClearItem at that index; the work grows as
		    // tables times checked items.
		    for(int i=0; i<query.Tables.Count; i++)
			{
				bool findItem = false;
				for(int j=0; j < tablesBox.cbTables.CheckedItems.Count; j++ )
				{
					if(query.Tables[i].Name == tablesBox.cbTables.CheckedItems[j].ToString())
					{
						query.Tables[i].Checked = true;									
						findItem = true;							
					}
				}
				if(findItem == false)
				{
					query.Tables.CheckedClearItem(i);
				}
			}
		}	
		
		public void InitializeQuery(Query query)
		{
			// All four boxes get the same Query object, so a change made in one step is seen by
			// the later ones.
			this.query = query;		
			this.tablesBox.InitializeQuery(query);
			this.fieldsBox.InitializeQuery(query);
			this.joinsBox.InitializeQuery(query);
			this.testBox.InitializeQuery(query);
		}

	
		private void SelectConnectionListViewItem()
		{
			// In edit mode this selects every list item whose first column equals query.Name; in
			// create mode it selects the first item when the list is not empty.
			if(!createQuery)
			{
				for(int i=0; i < databasesBox.listView.Items.Count; i++)
				{
					if(databasesBox.listView.Items[i].SubItems[0].Text == query.Name)
					{
						databasesBox.listView.Items[i].Selected = true;
						databasesBox.listView.Select();
					}
				}
			}
			else
			{
				if(databasesBox.listView.Items.Count > 0)
				{
					databasesBox.listView.Items[0].Selected = true;
					databasesBox.listView.Select();
				}
			}
		}

	}
}
