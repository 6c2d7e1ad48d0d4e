/*
 * Runs a modal wizard that configures one Database2 connection through a series of named steps:
 * Provider, then File, Server or cnstring, optionally cnstringMySql and Database, and then Preview
 * and Finish. New and Edit set the mode and call Open, which stores the database and its
 * collection, clears the text boxes, calls Go with "Provider" and shows the dialog. Do is the
 * single handler for every step: it branches on tabsHelper.curTabName and then on the action.
 * Activate fills the step from the database, Next writes the controls back, tests and opens the
 * connection and picks the next step, and Back returns to an earlier step. The dialog ends with OK
 * in only two places: Preview in Edit mode, or Finish when the name is unique.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Common;

namespace Common
{
	public class DatabaseWizard2 : WizardBase
	{
		private System.ComponentModel.Container components = null;

		// external objects
		private Database2					database;
		/// <summary>
		/// The collection the caller passes in; it is read only at Finish, to reject a name that is
		/// already taken.
		/// </summary>
		private Databases2					databases;

		private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
		private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
		private DevExpress.XtraTab.XtraTabPage xtraTabPage3;
		private DevExpress.XtraTab.XtraTabPage xtraTabPage4;
		private DevExpress.XtraTab.XtraTabPage xtraTabPage6;
		private System.Windows.Forms.GroupBox groupBox1;
		public System.Windows.Forms.RadioButton radioButtonFoxpro;
		public System.Windows.Forms.RadioButton radioButtonText;
		public System.Windows.Forms.RadioButton radioButtonAccess;
		public System.Windows.Forms.RadioButton radioButtonDBase;
		public System.Windows.Forms.RadioButton radioButtonMySQL;
		public System.Windows.Forms.RadioButton radioButtonOracle;
		public System.Windows.Forms.RadioButton radioButtonExcel;
		public System.Windows.Forms.RadioButton radioButtonMSSQL;
		public System.Windows.Forms.RadioButton radioButtonOther;
		private DevExpress.XtraTab.XtraTabPage xtraTabPage7;
		private DevExpress.XtraTab.XtraTabPage xtraTabPage5;
		private System.Windows.Forms.Button buttonSelectFile;
		private System.Windows.Forms.TextBox textBoxFileName;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxPassword;
		private System.Windows.Forms.TextBox textBoxUserName;
		private System.Windows.Forms.TextBox textBoxServerName;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.ComboBox comboBoxDatabase;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxDatabaseName;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button buttonWizard;
		private System.Windows.Forms.TextBox textBoxCnString;
		private System.Windows.Forms.Label label4;
		private DevExpress.XtraTab.XtraTabPage xtraTabPage8;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox textBoxConnectionStringMySql;
		private DevExpress.XtraEditors.SimpleButton simpleButtonTestMySql;
		private DatabaseExplorerBox2 databaseExplorerBox;	
	    private DBLocationType	dbLocation;

		public DatabaseWizard2()
		{
			// tabsHelper is created after InitializeComponent so that xtraTabControl already holds
			// its eight pages when the helper receives it.
			InitializeComponent();
			
			tabsHelper = new TabsHelper(this, xtraTabControl, panel);
	}
		//-----------------------------------------------------------------------
		public DialogResult New(Database2 database, Databases2 databases)
		{
	        // In New mode, Next on Preview leads to the Finish step, where the connection gets its
	        // name.
	        mode = WizardMode.New;
			return Open(database, databases);
		}
		//-----------------------------------------------------------------------
		public DialogResult Edit(Database2 database, Databases2 databases)
		{
	        // In Edit mode, Next on Preview closes the dialog with OK and skips Finish, so the
	        // existing name is kept.
	        mode = WizardMode.Edit;
			
			return Open(database, databases);
		}
		//-----------------------------------------------------------------------
		public DialogResult Open(Database2 database, Databases2 databases)
		{
			// Open does not set mode, so a direct call keeps whatever mode the previous New or
			// Edit left behind.
			this.database	= database;
            this.databases  = databases;

			// Clearing these keeps values from an earlier run from showing; the Server step
			// refills its fields from the database when it activates.
			textBoxFileName.Text	= "";
			textBoxServerName.Text	= "";
			textBoxUserName.Text	= "";
			textBoxPassword.Text	= "";

			Go("Provider");

			return base.ShowDialog();
		}

		//-----------------------------------------------------------------------
		//							Do
		//-----------------------------------------------------------------------
		protected override void Do(ActionType actionType)
		{
			try
			{
				//-------------------------------------------------------------------
				//								Provider
				//-------------------------------------------------------------------
				if (tabsHelper.curTabName == "Provider")
				{
					switch(actionType)
					{
						//-------------------------------------------------------------------
						case ActionType.Activate:
							labelStep.Text			= Common.Properties.messages.Select_data_provider;
							labelDescription.Text	= "";
	
							buttonNext.Text	= WizardBase.NextText;

							// Preselects the button for the stored provider; any value other than
							// these eight selects Other.
							switch(database.DataProvider)
							{
								case DataProviderEnum.Access : radioButtonAccess.Checked = true;
									break;
	
								case DataProviderEnum.DBase : radioButtonDBase.Checked = true;
									break;
	
								case DataProviderEnum.Excel : radioButtonExcel.Checked = true;
									break;
	
								case DataProviderEnum.MSSQL : radioButtonMSSQL.Checked = true;
									break;
	
								case DataProviderEnum.MySQL : radioButtonMySQL.Checked = true;
									break;
	
								case DataProviderEnum.Oracle : radioButtonOracle.Checked = true;
									break;

								case DataProviderEnum.Text : radioButtonText.Checked = true;
									break;
	
								case DataProviderEnum.Foxpro : radioButtonFoxpro.Checked = true;
									break;
	
								default:   radioButtonOther.Checked = true;
									break;
							}
							break;
	                        //-------------------------------------------------------------------
						case ActionType.Next:
							// Maps the checked radio button back to a provider; when none of the
							// eight named buttons is checked, the provider becomes Other.
							if (radioButtonAccess.Checked)
							{
								database.DataProvider	= DataProviderEnum.Access;
							}
							else if (radioButtonDBase.Checked)
							{
								database.DataProvider	= DataProviderEnum.DBase;
							}
							else if (radioButtonExcel.Checked)
							{
								database.DataProvider	= DataProviderEnum.Excel;
							}
							else if (radioButtonMSSQL.Checked)
							{
								database.DataProvider	= DataProviderEnum.MSSQL;
							}
							else if (radioButtonMySQL.Checked)
							{
								database.DataProvider	= DataProviderEnum.MySQL;
							}
							else if (radioButtonOracle.Checked)
							{
								database.DataProvider	= DataProviderEnum.Oracle;
							}
							else if (radioButtonText.Checked)
							{
								database.DataProvider	= DataProviderEnum.Text;
							}
							else if (radioButtonFoxpro.Checked)
							{
								database.DataProvider	= DataProviderEnum.Foxpro;
							}
							else
							{
								database.DataProvider = DataProviderEnum.Other;
							}
							//--------------------
							switch(database.DataProvider)
							{
								case DataProviderEnum.Access:
								case DataProviderEnum.Excel:
								case DataProviderEnum.DBase:
								case DataProviderEnum.Text:
								case DataProviderEnum.Foxpro:	Go("File");
									break;

								case DataProviderEnum.MSSQL:
								case DataProviderEnum.Oracle:
								case DataProviderEnum.MySQL:	Go("Server");
									break;

								default:						Go("cnstring");
									break;
							}
							break;
					}
				}
				//-------------------------------------------------------------------
				//								cnstring
				//-------------------------------------------------------------------
				else if (tabsHelper.curTabName == "cnstring")
				{
					switch(actionType)
					{
						//--------------------
						case ActionType.Activate:
							labelStep.Text			= Common.Properties.messages.Connection_string;
							labelDescription.Text	= Common.Properties.messages.Specify_connection_string_or_generate_it_using_Data_Link_Wizard;

							// With no stored connection string, the Data Link dialog opens at
							// once; if DataLinkWizard returns null, the text box ends up empty.
							if (database.cnstring.Length == 0)
							{
								textBoxCnString.Text = DataLinkWizard();
							}
							else
							{
								textBoxCnString.Text = database.cnstring;
							}
							//--------------------
							break;

						//--------------------
						case ActionType.Next:

							// The typed text replaces the connection string as it is. If
							// TestConnection fails, the wizard stays on this step.
							database.cnstring = textBoxCnString.Text;
							
							if (database.TestConnection())
							{								
								database.Open();

								Go("Preview");
							}
							break;

						//--------------------
						case ActionType.Back:
							Go("Provider"); break;
					}
				}

				//-------------------------------------------------------------------
				//								File
				//-------------------------------------------------------------------
				else if (tabsHelper.curTabName == "File")
				{
					switch(actionType)
					{
						//--------------------
						case ActionType.Activate:
							labelStep.Text			= Common.Properties.messages.Select_database_file;
							labelDescription.Text	= "";

							// The file dialog opens on its own only when DataSource is an empty
							// string; a null DataSource takes the else branch instead.
							if (database.DataSource != null && database.DataSource.Length == 0)
							{
                                OpenFileDialog openFileDialog = new OpenFileDialog();

								switch(database.DataProvider)
								{
									// Each filter alternates display text and pattern, separated
									// by bars, so Access offers two entries, .mdb and .accdb.
									case DataProviderEnum.Access : openFileDialog.Filter = "Access (*.mdb)|*.mdb|(*.accdb)|*.accdb";
										break;

									case DataProviderEnum.Excel : 	openFileDialog.Filter = "Excel (*.xls)|*.xls|(*.xlsx)|*.xlsx";
										break;
	 
									case DataProviderEnum.DBase : 	openFileDialog.Filter = "DBase|*.dbf";
										break;
									
									case DataProviderEnum.Foxpro : 	openFileDialog.Filter = "DBase|*.dbf";
										break;
	
									// This step uses std.TextFilesFilterExt for text files, while
									// the Select File button uses its own "Text|*.txt" filter.
									case DataProviderEnum.Text : 	openFileDialog.Filter = std.TextFilesFilterExt;
										break;
								}
								
							// Cancelling leaves Do early with the file name box unchanged. A later
							// Next is then stopped by the File.Exists check if the box holds no
							// existing file.
							if (openFileDialog.ShowDialog() != DialogResult.OK) return;

							textBoxFileName.Text = openFileDialog.FileName;
							}
							else
								textBoxFileName.Text = database.DataSource;
							break;

						//--------------------
						case ActionType.Next:
							// File.Exists is false for an empty or missing path, so the user gets
							// a message and stays on this step.
							if (System.IO.File.Exists(textBoxFileName.Text) == false)
							{
								Dialogs.ThreadSafeFileNotExist(this, textBoxFileName.Text);
								return;
							}

							// The path becomes both DatabaseName and DataSource before
							// InitConnectionString is called, so that call runs with the chosen
							// file in place.
							database.DatabaseName	= textBoxFileName.Text;
							database.DataSource		= textBoxFileName.Text;
                            
							// Init connection string
							database.InitConnectionString();
                             
							// This proposes the name used on Finish, for example C:\data\sales.mdb
							// gives "sales".
							textBoxDatabaseName.Text = System.IO.Path.GetFileNameWithoutExtension(textBoxFileName.Text);

							if (database.TestConnection())
							{
								// An open connection is closed before reopening, for example after
								// going Back from Preview to choose another file.
								if (database.Status == DatabaseStatusEnum.Open)
									database.Close();

								database.Open();
						
								Go("Preview");
							}
							break;

						//--------------------
						case ActionType.Back:	Go("Provider"); break;
					}
				}

				//-------------------------------------------------------------------
				//								Server
				//-------------------------------------------------------------------
				else if (tabsHelper.curTabName == "Server")
				{
					switch(actionType)
					{
						//--------------------
						case ActionType.Activate:
							labelStep.Text			= Common.Properties.messages.Enter_information_required_by_server;
							labelDescription.Text	= "";
							
							// Prefills the fields from the database object; in New mode they show
							// whatever that object already holds.
							textBoxServerName.Text	= database.DataSource;
							textBoxUserName.Text	= database.UserID;
							textBoxPassword.Text	= database.Password;

							textBoxServerName.Select();
							break;

						//--------------------
						case ActionType.Next:
							database.DataSource		= textBoxServerName.Text;
							database.UserID			= textBoxUserName.Text;
							database.Password		= textBoxPassword.Text;

							// The connection string is rebuilt from the three fields just stored
							// before it is tested.
							database.InitConnectionString();

							if (database.TestConnection())
							{
								database.Open();
                                
								// The list is cleared first so that running Next again does not
								// add the database names twice.
								comboBoxDatabase.Items.Clear();

								foreach(string tempDatabaseName in database.GetDatabaseNames())
								{
									comboBoxDatabase.Items.Add(tempDatabaseName);
								}

								Go("Database");
							}
							else
							{
								// A failed test offers a hand-typed connection string only for
								// MySQL; the other server providers stay on Server.
								if (database.DataProvider == DataProviderEnum.MySQL)
								{
									Go("cnstringMySql");
								}
							}
							break;

						//--------------------
						case ActionType.Back:
							Go("Provider"); break;
					}
				}

				//-------------------------------------------------------------------
				//								cnstringMySql
				//-------------------------------------------------------------------
				else if (tabsHelper.curTabName == "cnstringMySql")
				{
					switch(actionType)
					{
						//--------------------
						case ActionType.Activate:
							labelStep.Text			= Common.Properties.messages.Connection_string;
							labelDescription.Text	= "";

							// The page starts from the string built on the Server step, ready for
							// the user to edit.
							textBoxConnectionStringMySql.Text  = database.cnstring;

							break;

						//--------------------
						case ActionType.Next:

							// Unlike the Server step, InitConnectionString is not called here, so
							// the typed string is used directly.
							database.cnstring = textBoxConnectionStringMySql.Text;

							//--------------------
							if(database.TestConnection())
							{
								database.Open();

								comboBoxDatabase.Items.Clear();

								foreach(string tempDatabaseName in database.GetDatabaseNames())
								{
									comboBoxDatabase.Items.Add(tempDatabaseName);
								}

								Go("Database");
							}
							break;

						//--------------------
						case ActionType.Back:
							Go("Server"); break;
					}
				}

				//-------------------------------------------------------------------
				//								Database
				//-------------------------------------------------------------------
				else if (tabsHelper.curTabName == "Database")
				{
					switch(actionType)
					{
						//--------------------
						case ActionType.Activate:
							labelStep.Text			= Common.Properties.messages.Select_database;
							labelDescription.Text	= "";
							// Tries to reselect the stored database name among the names loaded on
							// the previous step.
							comboBoxDatabase.Text	= database.DatabaseName;
							break;

						//--------------------
						case ActionType.Next:

							database.DatabaseName	= comboBoxDatabase.Text;

							// The connection is closed before its string is extended and reopened
							// against the chosen database.
							database.Close();

							if (database.DataProvider == DataProviderEnum.MySQL)
							{
								// MySQL selects the database with DATABASE=, and the others use
								// Initial Catalog=, for example "Server=s;User ID=u" with "sales"
								// becomes "Server=s;User ID=u;Initial Catalog=sales".
								database.cnstring			= database.cnstring + String.Format(";DATABASE={0}", comboBoxDatabase.Text);
							}
							else
							{
								database.cnstring			= database.cnstring + String.Format(";Initial Catalog={0}", comboBoxDatabase.Text);
							}

							// Proposes a name built from server and database, for example
							// "srv01-sales", for the Finish step.
							textBoxDatabaseName.Text = textBoxServerName.Text + "-" + comboBoxDatabase.Text;

							//--------------------
							if(database.TestConnection())
							{
								database.Open();

								Go("Preview");
							}
							break;

						//--------------------
						case ActionType.Back:
							Go("Server"); break;
					}
				}
				//-------------------------------------------------------------------
				//								Preview
				//-------------------------------------------------------------------
				else if (tabsHelper.curTabName == "Preview")
				{
					switch(actionType)
					{
						//--------------------
						case ActionType.Activate:
							labelStep.Text			= Common.Properties.messages.Preview_database;
							labelDescription.Text	= "";

							// Shows the opened database in the explorer box so the user can check
							// it before going on.
							databaseExplorerBox.Open(database);
						
							break;

						//--------------------
						case ActionType.Next:
							
							if (mode == WizardMode.New)
							{
								Go("Finish");
							}
							else
							{
								// Setting DialogResult on a modal form closes it and makes
								// ShowDialog return this value to Open's caller.
								DialogResult = DialogResult.OK;
							}
							break;

						//--------------------
						case ActionType.Back:
							// Server providers go back to Database, not Server, so the database
							// can be picked again without retyping credentials.
							switch(database.DataProvider)
							{
								case DataProviderEnum.Access:
								case DataProviderEnum.Excel:
								case DataProviderEnum.DBase:
								case DataProviderEnum.Text:
								case DataProviderEnum.Foxpro:	Go("File");
									break;

								case DataProviderEnum.MSSQL:
								case DataProviderEnum.Oracle:
								case DataProviderEnum.MySQL:	Go("Database");
									break;

								default:    					Go("cnstring");
									break;
							}
							break;
					}
				}
				//-------------------------------------------------------------------
				//								Finish
				//-------------------------------------------------------------------
				else if (tabsHelper.curTabName == "Finish")
				{
					switch(actionType)
					{
						//--------------------
						case ActionType.Activate:
							labelStep.Text			= Common.Properties.messages.Assign_name_for_configured_database_connection;
							labelDescription.Text	= "";

							// The Next button reads Finish only on this step; Back restores the
							// normal text before leaving.
							buttonNext.Text = WizardBase.FinishText;

							break;

						//--------------------
						case ActionType.Next:

							// An empty name is rejected with a message, and the step stays open.
							if ((textBoxDatabaseName.Text != null)&&(textBoxDatabaseName.Text.Length == 0))
							{
								System.Windows.Forms.MessageBox.Show(Common.Properties.messages.Please_specify_database_name_);
							
								return;
							}

							//-------------------
							if (databases.Contains(textBoxDatabaseName.Text) == false)
							{
								database.Name		=  textBoxDatabaseName.Text;

								DialogResult = DialogResult.OK;
							}
							else
							{
								Dialogs.Information(Common.Properties.messages.This_name_already_exists);
							}
							break;

						//--------------------
						case ActionType.Back:
							buttonNext.Text = WizardBase.NextText;

							Go("Preview");
							break;
					}
				}
			}
			catch(Exception exception)
			{
				// Any exception from a step is reported through ExMgr.Error instead of leaving the
				// dialog, and the wizard stays where it was.
				ExMgr.Error(exception);
			}	
		}
		//-----------------------------------------------------------------------
		protected override void Dispose( bool disposing )
		{
			// components is disposed only on an explicit Dispose, not from a finalizer.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		//-----------------------------------------------------------------------
		#region Windows Form Designer generated code
		//-----------------------------------------------------------------------
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatabaseWizard2));
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButtonFoxpro = new System.Windows.Forms.RadioButton();
            this.radioButtonText = new System.Windows.Forms.RadioButton();
            this.radioButtonAccess = new System.Windows.Forms.RadioButton();
            this.radioButtonDBase = new System.Windows.Forms.RadioButton();
            this.radioButtonMySQL = new System.Windows.Forms.RadioButton();
            this.radioButtonOracle = new System.Windows.Forms.RadioButton();
            this.radioButtonExcel = new System.Windows.Forms.RadioButton();
            this.radioButtonMSSQL = new System.Windows.Forms.RadioButton();
            this.radioButtonOther = new System.Windows.Forms.RadioButton();
            this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
            this.buttonSelectFile = new System.Windows.Forms.Button();
            this.textBoxFileName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.xtraTabPage3 = new DevExpress.XtraTab.XtraTabPage();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.textBoxUserName = new System.Windows.Forms.TextBox();
            this.textBoxServerName = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.xtraTabPage4 = new DevExpress.XtraTab.XtraTabPage();
            this.comboBoxDatabase = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.xtraTabPage6 = new DevExpress.XtraTab.XtraTabPage();
            this.xtraTabPage7 = new DevExpress.XtraTab.XtraTabPage();
            this.textBoxDatabaseName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.xtraTabPage5 = new DevExpress.XtraTab.XtraTabPage();
            this.buttonWizard = new System.Windows.Forms.Button();
            this.textBoxCnString = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.xtraTabPage8 = new DevExpress.XtraTab.XtraTabPage();
            this.simpleButtonTestMySql = new DevExpress.XtraEditors.SimpleButton();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxConnectionStringMySql = new System.Windows.Forms.TextBox();
            this.databaseExplorerBox = new DatabaseExplorerBox2();
            this.panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).BeginInit();
            this.xtraTabControl.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.xtraTabPage1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.xtraTabPage2.SuspendLayout();
            this.xtraTabPage3.SuspendLayout();
            this.xtraTabPage4.SuspendLayout();
            this.xtraTabPage6.SuspendLayout();
            this.xtraTabPage7.SuspendLayout();
            this.xtraTabPage5.SuspendLayout();
            this.xtraTabPage8.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelStep
            // 
            resources.ApplyResources(this.labelStep, "labelStep");
            // 
            // panel
            // 
            resources.ApplyResources(this.panel, "panel");
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            // 
            // buttonNext
            // 
            resources.ApplyResources(this.buttonNext, "buttonNext");
            // 
            // buttonPrev
            // 
            resources.ApplyResources(this.buttonPrev, "buttonPrev");
            // 
            // xtraTabControl
            // 
            this.xtraTabControl.SelectedTabPage = this.xtraTabPage1;
            resources.ApplyResources(this.xtraTabControl, "xtraTabControl");
            this.xtraTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage1,
            this.xtraTabPage2,
            this.xtraTabPage3,
            this.xtraTabPage4,
            this.xtraTabPage6,
            this.xtraTabPage7,
            this.xtraTabPage5,
            this.xtraTabPage8});
            // 
            // panelButtons
            // 
            resources.ApplyResources(this.panelButtons, "panelButtons");
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.Controls.Add(this.groupBox1);
            this.xtraTabPage1.Name = "xtraTabPage1";
            resources.ApplyResources(this.xtraTabPage1, "xtraTabPage1");
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButtonFoxpro);
            this.groupBox1.Controls.Add(this.radioButtonText);
            this.groupBox1.Controls.Add(this.radioButtonAccess);
            this.groupBox1.Controls.Add(this.radioButtonDBase);
            this.groupBox1.Controls.Add(this.radioButtonMySQL);
            this.groupBox1.Controls.Add(this.radioButtonOracle);
            this.groupBox1.Controls.Add(this.radioButtonExcel);
            this.groupBox1.Controls.Add(this.radioButtonMSSQL);
            this.groupBox1.Controls.Add(this.radioButtonOther);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // radioButtonFoxpro
            // 
            resources.ApplyResources(this.radioButtonFoxpro, "radioButtonFoxpro");
            this.radioButtonFoxpro.Name = "radioButtonFoxpro";
            // 
            // radioButtonText
            // 
            resources.ApplyResources(this.radioButtonText, "radioButtonText");
            this.radioButtonText.Name = "radioButtonText";
            // 
            // radioButtonAccess
            // 
            resources.ApplyResources(this.radioButtonAccess, "radioButtonAccess");
            this.radioButtonAccess.Checked = true;
            this.radioButtonAccess.Name = "radioButtonAccess";
            this.radioButtonAccess.TabStop = true;
            // 
            // radioButtonDBase
            // 
            resources.ApplyResources(this.radioButtonDBase, "radioButtonDBase");
            this.radioButtonDBase.Name = "radioButtonDBase";
            // 
            // radioButtonMySQL
            // 
            resources.ApplyResources(this.radioButtonMySQL, "radioButtonMySQL");
            this.radioButtonMySQL.Name = "radioButtonMySQL";
            // 
            // radioButtonOracle
            // 
            resources.ApplyResources(this.radioButtonOracle, "radioButtonOracle");
            this.radioButtonOracle.Name = "radioButtonOracle";
            // 
            // radioButtonExcel
            // 
            resources.ApplyResources(this.radioButtonExcel, "radioButtonExcel");
            this.radioButtonExcel.Name = "radioButtonExcel";
            // 
            // radioButtonMSSQL
            // 
            resources.ApplyResources(this.radioButtonMSSQL, "radioButtonMSSQL");
            this.radioButtonMSSQL.Name = "radioButtonMSSQL";
            // 
            // radioButtonOther
            // 
            resources.ApplyResources(this.radioButtonOther, "radioButtonOther");
            this.radioButtonOther.Name = "radioButtonOther";
            // 
            // xtraTabPage2
            // 
            this.xtraTabPage2.Controls.Add(this.buttonSelectFile);
            this.xtraTabPage2.Controls.Add(this.textBoxFileName);
            this.xtraTabPage2.Controls.Add(this.label1);
            this.xtraTabPage2.Name = "xtraTabPage2";
            resources.ApplyResources(this.xtraTabPage2, "xtraTabPage2");
            // 
            // buttonSelectFile
            // 
            resources.ApplyResources(this.buttonSelectFile, "buttonSelectFile");
            this.buttonSelectFile.Name = "buttonSelectFile";
            this.buttonSelectFile.Click += new System.EventHandler(this.buttonSelectFile_Click);
            // 
            // textBoxFileName
            // 
            resources.ApplyResources(this.textBoxFileName, "textBoxFileName");
            this.textBoxFileName.Name = "textBoxFileName";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.label1.Name = "label1";
            // 
            // xtraTabPage3
            // 
            this.xtraTabPage3.Controls.Add(this.textBoxPassword);
            this.xtraTabPage3.Controls.Add(this.textBoxUserName);
            this.xtraTabPage3.Controls.Add(this.textBoxServerName);
            this.xtraTabPage3.Controls.Add(this.label16);
            this.xtraTabPage3.Controls.Add(this.label17);
            this.xtraTabPage3.Controls.Add(this.label15);
            this.xtraTabPage3.Name = "xtraTabPage3";
            resources.ApplyResources(this.xtraTabPage3, "xtraTabPage3");
            // 
            // textBoxPassword
            // 
            resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
            this.textBoxPassword.Name = "textBoxPassword";
            // 
            // textBoxUserName
            // 
            resources.ApplyResources(this.textBoxUserName, "textBoxUserName");
            this.textBoxUserName.Name = "textBoxUserName";
            // 
            // textBoxServerName
            // 
            resources.ApplyResources(this.textBoxServerName, "textBoxServerName");
            this.textBoxServerName.Name = "textBoxServerName";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.label16.Name = "label16";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.label17.Name = "label17";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.label15.Name = "label15";
            // 
            // xtraTabPage4
            // 
            this.xtraTabPage4.Controls.Add(this.comboBoxDatabase);
            this.xtraTabPage4.Controls.Add(this.label2);
            this.xtraTabPage4.Name = "xtraTabPage4";
            resources.ApplyResources(this.xtraTabPage4, "xtraTabPage4");
            // 
            // comboBoxDatabase
            // 
            this.comboBoxDatabase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxDatabase, "comboBoxDatabase");
            this.comboBoxDatabase.Name = "comboBoxDatabase";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.label2.Name = "label2";
            // 
            // xtraTabPage6
            // 
            this.xtraTabPage6.Controls.Add(this.databaseExplorerBox);
            this.xtraTabPage6.Name = "xtraTabPage6";
            resources.ApplyResources(this.xtraTabPage6, "xtraTabPage6");
            // 
            // xtraTabPage7
            // 
            this.xtraTabPage7.Controls.Add(this.textBoxDatabaseName);
            this.xtraTabPage7.Controls.Add(this.label3);
            this.xtraTabPage7.Name = "xtraTabPage7";
            resources.ApplyResources(this.xtraTabPage7, "xtraTabPage7");
            // 
            // textBoxDatabaseName
            // 
            resources.ApplyResources(this.textBoxDatabaseName, "textBoxDatabaseName");
            this.textBoxDatabaseName.Name = "textBoxDatabaseName";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.label3.Name = "label3";
            // 
            // xtraTabPage5
            // 
            this.xtraTabPage5.Controls.Add(this.buttonWizard);
            this.xtraTabPage5.Controls.Add(this.textBoxCnString);
            this.xtraTabPage5.Controls.Add(this.label4);
            this.xtraTabPage5.Name = "xtraTabPage5";
            resources.ApplyResources(this.xtraTabPage5, "xtraTabPage5");
            // 
            // buttonWizard
            // 
            resources.ApplyResources(this.buttonWizard, "buttonWizard");
            this.buttonWizard.Name = "buttonWizard";
            this.buttonWizard.Click += new System.EventHandler(this.buttonWizard_Click);
            // 
            // textBoxCnString
            // 
            resources.ApplyResources(this.textBoxCnString, "textBoxCnString");
            this.textBoxCnString.Name = "textBoxCnString";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.label4.Name = "label4";
            // 
            // xtraTabPage8
            // 
            this.xtraTabPage8.Controls.Add(this.simpleButtonTestMySql);
            this.xtraTabPage8.Controls.Add(this.label5);
            this.xtraTabPage8.Controls.Add(this.textBoxConnectionStringMySql);
            this.xtraTabPage8.Name = "xtraTabPage8";
            resources.ApplyResources(this.xtraTabPage8, "xtraTabPage8");
            // 
            // simpleButtonTestMySql
            // 
            resources.ApplyResources(this.simpleButtonTestMySql, "simpleButtonTestMySql");
            this.simpleButtonTestMySql.Name = "simpleButtonTestMySql";
            this.simpleButtonTestMySql.Click += new System.EventHandler(this.simpleButtonTestMySql_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.label5.Name = "label5";
            // 
            // textBoxConnectionStringMySql
            // 
            resources.ApplyResources(this.textBoxConnectionStringMySql, "textBoxConnectionStringMySql");
            this.textBoxConnectionStringMySql.Name = "textBoxConnectionStringMySql";
            // 
            // databaseExplorerBox
            // 
            resources.ApplyResources(this.databaseExplorerBox, "databaseExplorerBox");
            this.databaseExplorerBox.Name = "databaseExplorerBox";
            // 
            // DatabaseWizard2
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "DatabaseWizard2";
            this.panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).EndInit();
            this.xtraTabControl.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.xtraTabPage1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.xtraTabPage2.ResumeLayout(false);
            this.xtraTabPage2.PerformLayout();
            this.xtraTabPage3.ResumeLayout(false);
            this.xtraTabPage3.PerformLayout();
            this.xtraTabPage4.ResumeLayout(false);
            this.xtraTabPage4.PerformLayout();
            this.xtraTabPage6.ResumeLayout(false);
            this.xtraTabPage7.ResumeLayout(false);
            this.xtraTabPage7.PerformLayout();
            this.xtraTabPage5.ResumeLayout(false);
            this.xtraTabPage5.PerformLayout();
            this.xtraTabPage8.ResumeLayout(false);
            this.xtraTabPage8.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
		//-----------------------------------------------------------------------
		private void buttonSelectFile_Click(object sender, System.EventArgs e)
		{
			// Opens a file picker for the current provider. Providers outside these five get no
			// filter, and cancelling leaves the file name unchanged.
			OpenFileDialog openFileDialog = new OpenFileDialog();

				switch(database.DataProvider)
				{
					case DataProviderEnum.Access:	openFileDialog.Filter = "Access (*.mdb)|*.mdb|(*.accdb)|*.accdb"; break;
					case DataProviderEnum.Excel:	openFileDialog.Filter = "Excel (*.xls)|*.xls|(*.xlsx)|*.xlsx"; break;
					case DataProviderEnum.DBase:	openFileDialog.Filter = "DBase|*.dbf"; break;
					case DataProviderEnum.Foxpro:	openFileDialog.Filter = "DBase|*.dbf"; break;
					case DataProviderEnum.Text:		openFileDialog.Filter = "Text|*.txt"; break;
				}
	
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				textBoxFileName.Text = openFileDialog.FileName;
			}
		}

		//-----------------------------------------------------------------------
		public string DataLinkWizard()
		{
			// Shows the COM Data Links dialog, owned by this window through its handle, and
			// returns the ConnectionString of the ADODB connection it produces. It returns null
			// when no connection comes back or an exception is caught; a failed cast or COM error
			// is shown through ExMgr.Alert.
			object connection = null;

			try
			{
				MSDASC.DataLinksClass dataLinks	= new MSDASC.DataLinksClass();
				dataLinks.hWnd					= (int)this.Handle;

				connection = (ADODB.Connection) dataLinks.PromptNew();
			}
			catch(Exception exception)
			{
				ExMgr.Alert(exception);	
			}

			if (connection != null)
			{
				return ((ADODB.Connection) connection).ConnectionString;
			}
			else
			{
				return null;
			}
		}
	
		//-----------------------------------------------------------------------
		private void buttonWizard_Click(object sender, System.EventArgs e)
		{
			// Replaces the typed string with the dialog's result, so a cancelled or failed dialog
			// empties the box.
			textBoxCnString.Text = DataLinkWizard();
		}

		private void simpleButtonTestMySql_Click(object sender, System.EventArgs e)
		{
			// The typed string is stored in the database before testing, so it stays in place even
			// if the user never presses Next.
			database.cnstring = textBoxConnectionStringMySql.Text;

			if (database.TestConnection())
			{
				Dialogs.Information("Connection is OK");
			}
		}
		//-----------------------------------------------------------------------
	}
}
