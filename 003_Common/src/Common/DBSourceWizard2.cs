/*
 * Runs a modal wizard that fills in or edits a DBSource2: the user picks a database, chooses
 * between a whole table and an SQL query, maps columns, and finally names the source. Do, an
 * override of WizardBase, handles each ActionType for the page named in tabsHelper.curTabName. On
 * Activate it sets captions and loads controls. On Next it writes choices into DBSource and moves
 * on with Go. The static createDBSource flag and the radio buttons behind createSqlDynamic and
 * customStatement decide which pages Edit and Back reach. The query pages share selectedFields and
 * tableName, which the table combo and field checkboxes keep current.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Common.Data.DBSource;
using SourceGrid2;
using System.Data.OleDb;
using System.Data;
using Common.Properties;

namespace Common
{
    public class DBSourceWizard2 : WizardBase
    {
        #region Variables

        /// <summary>
        /// Shared by every wizard instance. When false, Edit resumes at a query page, SqlForm
        /// restores the stored table and fields, and the Name page accepts the source's current
        /// name as a non-duplicate.
        /// </summary>
        public static bool createDBSource = true;

        #region Wizard pages

        private DevExpress.XtraTab.XtraTabPage xtraTabPageDatabase;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageTable;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageMapping;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageName;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageWizardOptions;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageSqlForm;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageCustomSql;

        #endregion

        #region Other

        public DataTable DataTable = new DataTable();

        public Databases2 Databases;
        public string email;
        public string name;
        public string url;
        public bool IsImportExcel;
        public bool threadIsExecuted;
        public bool execute;
        private DBSource2 DBSource;
        private MappingBox mappingBox;
        private System.ComponentModel.Container components;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label labelName;
        private DatabaseExplorerBox2 databaseExplorerBox2;
        private DatabasesBox2 databasesBox;
        private DevExpress.XtraEditors.SimpleButton simpleButtonTestSql;
        private DevExpress.XtraEditors.MemoEdit memoEditSql;
        private System.Windows.Forms.RadioButton radioButtonSqlQuery;
        private System.Windows.Forms.RadioButton radioButtonDatabaseTable;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private Common.Data.DBSource.DBFields dbFields;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditTable;
        private DevExpress.XtraEditors.PanelControl panelControlSql;
        private DevExpress.XtraEditors.MemoEdit memoEditSelectCustomQuery;
        private DevExpress.XtraEditors.SimpleButton simpleButtonTestCustomSql;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private System.Windows.Forms.GroupBox groupBox2;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageSelect;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageUpdate;
        private DevExpress.XtraEditors.MemoEdit memoEditUpdateCustomQuery;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl2;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageSelectCommand;
        private DevExpress.XtraEditors.MemoEdit memoEditSqlQuery;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageUpdateCommand;
        private DevExpress.XtraEditors.MemoEdit memoEditUpdate;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.SimpleButton simpleButtonTestSelectConnection;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radioButtonCustomStatement;
        private System.Windows.Forms.RadioButton radioButtonFromTable;
        /// <summary>
        /// Set by Edit so that the duplicate-name check on the Name page lets an edited source keep
        /// its own name.
        /// </summary>
        private string oldDBSourceName = "";

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Wraps the tab control and panel in a TabsHelper for Go and curTabName. The two Update
        /// query pages start hidden in the designer and are shown only when DBSource2.Verifier is
        /// true.
        /// </summary>
        public DBSourceWizard2(Databases2 Databases, DBSource2 DBSource)
        {
            InitializeComponent();

            tabsHelper = new TabsHelper(this, xtraTabControl, panel);

            this.DBSource = DBSource;
            this.Databases = Databases;
            if (DBSource2.Verifier)
            {
                xtraTabPageUpdate.PageVisible = true;
                xtraTabPageUpdateCommand.PageVisible = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout. It adds seven pages to xtraTabControl and starts both Update pages
        /// hidden. It checks radioButtonDatabaseTable and radioButtonFromTable by default, wires
        /// dbFields.FieldChecked to dbFields_FieldChecked, and makes memoEditSql read-only, so its
        /// text changes only through field checks.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DBSourceWizard2));
            this.xtraTabPageDatabase = new DevExpress.XtraTab.XtraTabPage();
            this.databasesBox = new Common.DatabasesBox2();
            this.xtraTabPageTable = new DevExpress.XtraTab.XtraTabPage();
            this.databaseExplorerBox2 = new Common.DatabaseExplorerBox2();
            this.xtraTabPageMapping = new DevExpress.XtraTab.XtraTabPage();
            this.mappingBox = new Common.MappingBox();
            this.xtraTabPageName = new DevExpress.XtraTab.XtraTabPage();
            this.xtraTabControl2 = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPageSelectCommand = new DevExpress.XtraTab.XtraTabPage();
            this.simpleButtonTestSelectConnection = new DevExpress.XtraEditors.SimpleButton();
            this.memoEditSqlQuery = new DevExpress.XtraEditors.MemoEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.xtraTabPageUpdateCommand = new DevExpress.XtraTab.XtraTabPage();
            this.memoEditUpdate = new DevExpress.XtraEditors.MemoEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelName = new System.Windows.Forms.Label();
            this.xtraTabPageWizardOptions = new DevExpress.XtraTab.XtraTabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.radioButtonSqlQuery = new System.Windows.Forms.RadioButton();
            this.radioButtonDatabaseTable = new System.Windows.Forms.RadioButton();
            this.xtraTabPageSqlForm = new DevExpress.XtraTab.XtraTabPage();
            this.panelControlSql = new DevExpress.XtraEditors.PanelControl();
            this.comboBoxEditTable = new DevExpress.XtraEditors.ComboBoxEdit();
            this.memoEditSql = new DevExpress.XtraEditors.MemoEdit();
            this.simpleButtonTestSql = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.dbFields = new Common.Data.DBSource.DBFields();
            this.xtraTabPageCustomSql = new DevExpress.XtraTab.XtraTabPage();
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPageSelect = new DevExpress.XtraTab.XtraTabPage();
            this.memoEditSelectCustomQuery = new DevExpress.XtraEditors.MemoEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonTestCustomSql = new DevExpress.XtraEditors.SimpleButton();
            this.xtraTabPageUpdate = new DevExpress.XtraTab.XtraTabPage();
            this.memoEditUpdateCustomQuery = new DevExpress.XtraEditors.MemoEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButtonCustomStatement = new System.Windows.Forms.RadioButton();
            this.radioButtonFromTable = new System.Windows.Forms.RadioButton();
            this.panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).BeginInit();
            this.xtraTabControl.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.xtraTabPageDatabase.SuspendLayout();
            this.xtraTabPageTable.SuspendLayout();
            this.xtraTabPageMapping.SuspendLayout();
            this.xtraTabPageName.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl2)).BeginInit();
            this.xtraTabControl2.SuspendLayout();
            this.xtraTabPageSelectCommand.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditSqlQuery.Properties)).BeginInit();
            this.xtraTabPageUpdateCommand.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditUpdate.Properties)).BeginInit();
            this.xtraTabPageWizardOptions.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.xtraTabPageSqlForm.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlSql)).BeginInit();
            this.panelControlSql.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditTable.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditSql.Properties)).BeginInit();
            this.xtraTabPageCustomSql.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.xtraTabPageSelect.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditSelectCustomQuery.Properties)).BeginInit();
            this.xtraTabPageUpdate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditUpdateCustomQuery.Properties)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelStep
            // 
            this.labelStep.Size = new System.Drawing.Size(350, 18);
            // 
            // panel
            // 
            this.panel.Size = new System.Drawing.Size(570, 441);
            // 
            // labelDescription
            // 
            this.labelDescription.Size = new System.Drawing.Size(343, 26);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(427, 12);
            this.buttonCancel.Size = new System.Drawing.Size(76, 26);
            // 
            // buttonNext
            // 
            this.buttonNext.Location = new System.Drawing.Point(330, 12);
            this.buttonNext.Size = new System.Drawing.Size(79, 26);
            // 
            // buttonPrev
            // 
            this.buttonPrev.Location = new System.Drawing.Point(248, 12);
            this.buttonPrev.Size = new System.Drawing.Size(76, 26);
            // 
            // xtraTabControl
            // 
            this.xtraTabControl.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.xtraTabControl.SelectedTabPage = this.xtraTabPageTable;
            this.xtraTabControl.Size = new System.Drawing.Size(570, 441);
            this.xtraTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageDatabase,
            this.xtraTabPageWizardOptions,
            this.xtraTabPageSqlForm,
            this.xtraTabPageTable,
            this.xtraTabPageMapping,
            this.xtraTabPageName,
            this.xtraTabPageCustomSql});
            // 
            // panelButtons
            // 
            this.panelButtons.Location = new System.Drawing.Point(0, 499);
            this.panelButtons.Size = new System.Drawing.Size(570, 50);
            // 
            // xtraTabPageDatabase
            // 
            this.xtraTabPageDatabase.Controls.Add(this.databasesBox);
            this.xtraTabPageDatabase.Name = "xtraTabPageDatabase";
            this.xtraTabPageDatabase.Size = new System.Drawing.Size(564, 415);
            this.xtraTabPageDatabase.Text = "Database";
            // 
            // databasesBox
            // 
            this.databasesBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.databasesBox.Location = new System.Drawing.Point(0, 0);
            this.databasesBox.Name = "databasesBox";
            this.databasesBox.Size = new System.Drawing.Size(564, 415);
            this.databasesBox.TabIndex = 0;
            // 
            // xtraTabPageTable
            // 
            this.xtraTabPageTable.Controls.Add(this.databaseExplorerBox2);
            this.xtraTabPageTable.Name = "xtraTabPageTable";
            this.xtraTabPageTable.Size = new System.Drawing.Size(564, 415);
            this.xtraTabPageTable.Text = "Table";
            // 
            // databaseExplorerBox2
            // 
            this.databaseExplorerBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.databaseExplorerBox2.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.databaseExplorerBox2.Location = new System.Drawing.Point(0, 0);
            this.databaseExplorerBox2.Name = "databaseExplorerBox2";
            this.databaseExplorerBox2.Size = new System.Drawing.Size(564, 415);
            this.databaseExplorerBox2.TabIndex = 0;
            // 
            // xtraTabPageMapping
            // 
            this.xtraTabPageMapping.Controls.Add(this.mappingBox);
            this.xtraTabPageMapping.Name = "xtraTabPageMapping";
            this.xtraTabPageMapping.Size = new System.Drawing.Size(564, 415);
            this.xtraTabPageMapping.Text = "Mapping";
            // 
            // mappingBox
            // 
            this.mappingBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mappingBox.Location = new System.Drawing.Point(0, 0);
            this.mappingBox.Name = "mappingBox";
            this.mappingBox.Size = new System.Drawing.Size(564, 415);
            this.mappingBox.TabIndex = 1;
            // 
            // xtraTabPageName
            // 
            this.xtraTabPageName.Controls.Add(this.xtraTabControl2);
            this.xtraTabPageName.Controls.Add(this.textBoxName);
            this.xtraTabPageName.Controls.Add(this.labelName);
            this.xtraTabPageName.Name = "xtraTabPageName";
            this.xtraTabPageName.Size = new System.Drawing.Size(564, 415);
            this.xtraTabPageName.Text = "Name";
            // 
            // xtraTabControl2
            // 
            this.xtraTabControl2.Location = new System.Drawing.Point(15, 66);
            this.xtraTabControl2.Name = "xtraTabControl2";
            this.xtraTabControl2.SelectedTabPage = this.xtraTabPageSelectCommand;
            this.xtraTabControl2.Size = new System.Drawing.Size(534, 335);
            this.xtraTabControl2.TabIndex = 7;
            this.xtraTabControl2.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageSelectCommand,
            this.xtraTabPageUpdateCommand});
            // 
            // xtraTabPageSelectCommand
            // 
            this.xtraTabPageSelectCommand.Controls.Add(this.simpleButtonTestSelectConnection);
            this.xtraTabPageSelectCommand.Controls.Add(this.memoEditSqlQuery);
            this.xtraTabPageSelectCommand.Controls.Add(this.labelControl5);
            this.xtraTabPageSelectCommand.Name = "xtraTabPageSelectCommand";
            this.xtraTabPageSelectCommand.Size = new System.Drawing.Size(528, 309);
            this.xtraTabPageSelectCommand.Text = "Select";
            // 
            // simpleButtonTestSelectConnection
            // 
            this.simpleButtonTestSelectConnection.Location = new System.Drawing.Point(438, 270);
            this.simpleButtonTestSelectConnection.Name = "simpleButtonTestSelectConnection";
            this.simpleButtonTestSelectConnection.Size = new System.Drawing.Size(75, 23);
            this.simpleButtonTestSelectConnection.TabIndex = 6;
            this.simpleButtonTestSelectConnection.Text = "Test";
            this.simpleButtonTestSelectConnection.Click += new System.EventHandler(this.simpleButtonTestSelectConnection_Click);
            // 
            // memoEditSqlQuery
            // 
            this.memoEditSqlQuery.Location = new System.Drawing.Point(10, 23);
            this.memoEditSqlQuery.Name = "memoEditSqlQuery";
            this.memoEditSqlQuery.Size = new System.Drawing.Size(503, 241);
            this.memoEditSqlQuery.TabIndex = 3;
            // 
            // labelControl5
            // 
            this.labelControl5.Location = new System.Drawing.Point(10, 10);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(64, 13);
            this.labelControl5.TabIndex = 5;
            this.labelControl5.Text = "Select query:";
            // 
            // xtraTabPageUpdateCommand
            // 
            this.xtraTabPageUpdateCommand.Controls.Add(this.memoEditUpdate);
            this.xtraTabPageUpdateCommand.Controls.Add(this.labelControl6);
            this.xtraTabPageUpdateCommand.Name = "xtraTabPageUpdateCommand";
            this.xtraTabPageUpdateCommand.PageVisible = false;
            this.xtraTabPageUpdateCommand.Size = new System.Drawing.Size(528, 309);
            this.xtraTabPageUpdateCommand.Text = "Update";
            // 
            // memoEditUpdate
            // 
            this.memoEditUpdate.Location = new System.Drawing.Point(13, 22);
            this.memoEditUpdate.Name = "memoEditUpdate";
            this.memoEditUpdate.Size = new System.Drawing.Size(503, 244);
            this.memoEditUpdate.TabIndex = 6;
            // 
            // labelControl6
            // 
            this.labelControl6.Location = new System.Drawing.Point(13, 9);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(70, 13);
            this.labelControl6.TabIndex = 7;
            this.labelControl6.Text = "Update query:";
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
            // xtraTabPageWizardOptions
            // 
            this.xtraTabPageWizardOptions.Controls.Add(this.groupBox2);
            this.xtraTabPageWizardOptions.Name = "xtraTabPageWizardOptions";
            this.xtraTabPageWizardOptions.Size = new System.Drawing.Size(564, 415);
            this.xtraTabPageWizardOptions.Text = "WizardOptions";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.radioButtonSqlQuery);
            this.groupBox2.Controls.Add(this.radioButtonDatabaseTable);
            this.groupBox2.Location = new System.Drawing.Point(27, 22);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(285, 74);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            // 
            // radioButtonSqlQuery
            // 
            this.radioButtonSqlQuery.AutoSize = true;
            this.radioButtonSqlQuery.Location = new System.Drawing.Point(6, 46);
            this.radioButtonSqlQuery.Name = "radioButtonSqlQuery";
            this.radioButtonSqlQuery.Size = new System.Drawing.Size(169, 17);
            this.radioButtonSqlQuery.TabIndex = 2;
            this.radioButtonSqlQuery.TabStop = true;
            this.radioButtonSqlQuery.Text = "Select records using Sql query";
            this.radioButtonSqlQuery.UseVisualStyleBackColor = true;
            // 
            // radioButtonDatabaseTable
            // 
            this.radioButtonDatabaseTable.AutoSize = true;
            this.radioButtonDatabaseTable.Checked = true;
            this.radioButtonDatabaseTable.Location = new System.Drawing.Point(6, 21);
            this.radioButtonDatabaseTable.Name = "radioButtonDatabaseTable";
            this.radioButtonDatabaseTable.Size = new System.Drawing.Size(138, 17);
            this.radioButtonDatabaseTable.TabIndex = 2;
            this.radioButtonDatabaseTable.TabStop = true;
            this.radioButtonDatabaseTable.Text = "Select a database table";
            this.radioButtonDatabaseTable.UseVisualStyleBackColor = true;
            // 
            // xtraTabPageSqlForm
            // 
            this.xtraTabPageSqlForm.Controls.Add(this.panelControlSql);
            this.xtraTabPageSqlForm.Name = "xtraTabPageSqlForm";
            this.xtraTabPageSqlForm.Size = new System.Drawing.Size(564, 415);
            this.xtraTabPageSqlForm.Text = "SqlForm";
            // 
            // panelControlSql
            // 
            this.panelControlSql.Controls.Add(this.comboBoxEditTable);
            this.panelControlSql.Controls.Add(this.memoEditSql);
            this.panelControlSql.Controls.Add(this.simpleButtonTestSql);
            this.panelControlSql.Controls.Add(this.labelControl2);
            this.panelControlSql.Controls.Add(this.labelControl1);
            this.panelControlSql.Controls.Add(this.dbFields);
            this.panelControlSql.Location = new System.Drawing.Point(16, 16);
            this.panelControlSql.Name = "panelControlSql";
            this.panelControlSql.Size = new System.Drawing.Size(537, 396);
            this.panelControlSql.TabIndex = 9;
            // 
            // comboBoxEditTable
            // 
            this.comboBoxEditTable.Location = new System.Drawing.Point(5, 18);
            this.comboBoxEditTable.Name = "comboBoxEditTable";
            this.comboBoxEditTable.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditTable.Size = new System.Drawing.Size(100, 20);
            this.comboBoxEditTable.TabIndex = 6;
            this.comboBoxEditTable.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditTable_SelectedIndexChanged);
            // 
            // memoEditSql
            // 
            this.memoEditSql.Location = new System.Drawing.Point(11, 322);
            this.memoEditSql.Name = "memoEditSql";
            this.memoEditSql.Properties.ReadOnly = true;
            this.memoEditSql.Size = new System.Drawing.Size(502, 31);
            this.memoEditSql.TabIndex = 0;
            // 
            // simpleButtonTestSql
            // 
            this.simpleButtonTestSql.Location = new System.Drawing.Point(418, 359);
            this.simpleButtonTestSql.Name = "simpleButtonTestSql";
            this.simpleButtonTestSql.Size = new System.Drawing.Size(95, 28);
            this.simpleButtonTestSql.TabIndex = 1;
            this.simpleButtonTestSql.Text = "Test sql";
            this.simpleButtonTestSql.Click += new System.EventHandler(this.simpleButtonTestSql_Click);
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(5, 6);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(59, 13);
            this.labelControl2.TabIndex = 5;
            this.labelControl2.Text = "Table name:";
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(11, 309);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(49, 13);
            this.labelControl1.TabIndex = 2;
            this.labelControl1.Text = "Sql query:";
            // 
            // dbFields
            // 
            this.dbFields.Location = new System.Drawing.Point(5, 44);
            this.dbFields.MaxLength = 0;
            this.dbFields.Name = "dbFields";
            this.dbFields.Size = new System.Drawing.Size(506, 259);
            this.dbFields.TabIndex = 3;
            this.dbFields.FieldChecked += new VoidStringBoolDelegate(dbFields_FieldChecked);
            // 
            // xtraTabPageCustomSql
            // 
            this.xtraTabPageCustomSql.Controls.Add(this.groupBox1);
            this.xtraTabPageCustomSql.Controls.Add(this.xtraTabControl1);
            this.xtraTabPageCustomSql.Name = "xtraTabPageCustomSql";
            this.xtraTabPageCustomSql.Size = new System.Drawing.Size(564, 415);
            this.xtraTabPageCustomSql.Text = "CustomSql";
            // 
            // xtraTabControl1
            // 
            this.xtraTabControl1.Location = new System.Drawing.Point(16, 15);
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.xtraTabPageSelect;
            this.xtraTabControl1.Size = new System.Drawing.Size(232, 397);
            this.xtraTabControl1.TabIndex = 6;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageSelect,
            this.xtraTabPageUpdate});
            // 
            // xtraTabPageSelect
            // 
            this.xtraTabPageSelect.Controls.Add(this.memoEditSelectCustomQuery);
            this.xtraTabPageSelect.Controls.Add(this.labelControl3);
            this.xtraTabPageSelect.Controls.Add(this.simpleButtonTestCustomSql);
            this.xtraTabPageSelect.Name = "xtraTabPageSelect";
            this.xtraTabPageSelect.Size = new System.Drawing.Size(226, 371);
            this.xtraTabPageSelect.Text = "Select";
            // 
            // memoEditSelectCustomQuery
            // 
            this.memoEditSelectCustomQuery.Location = new System.Drawing.Point(10, 23);
            this.memoEditSelectCustomQuery.Name = "memoEditSelectCustomQuery";
            this.memoEditSelectCustomQuery.Size = new System.Drawing.Size(503, 311);
            this.memoEditSelectCustomQuery.TabIndex = 3;
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(10, 10);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(64, 13);
            this.labelControl3.TabIndex = 5;
            this.labelControl3.Text = "Select query:";
            // 
            // simpleButtonTestCustomSql
            // 
            this.simpleButtonTestCustomSql.Location = new System.Drawing.Point(418, 340);
            this.simpleButtonTestCustomSql.Name = "simpleButtonTestCustomSql";
            this.simpleButtonTestCustomSql.Size = new System.Drawing.Size(95, 28);
            this.simpleButtonTestCustomSql.TabIndex = 4;
            this.simpleButtonTestCustomSql.Text = "Test sql";
            this.simpleButtonTestCustomSql.Click += new System.EventHandler(this.simpleButtonTestCustomSql_Click);
            // 
            // xtraTabPageUpdate
            // 
            this.xtraTabPageUpdate.Controls.Add(this.memoEditUpdateCustomQuery);
            this.xtraTabPageUpdate.Controls.Add(this.labelControl4);
            this.xtraTabPageUpdate.Name = "xtraTabPageUpdate";
            this.xtraTabPageUpdate.PageVisible = false;
            this.xtraTabPageUpdate.Size = new System.Drawing.Size(528, 371);
            this.xtraTabPageUpdate.Text = "Update";
            // 
            // memoEditUpdateCustomQuery
            // 
            this.memoEditUpdateCustomQuery.Location = new System.Drawing.Point(13, 22);
            this.memoEditUpdateCustomQuery.Name = "memoEditUpdateCustomQuery";
            this.memoEditUpdateCustomQuery.Size = new System.Drawing.Size(503, 337);
            this.memoEditUpdateCustomQuery.TabIndex = 6;
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(13, 9);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(70, 13);
            this.labelControl4.TabIndex = 7;
            this.labelControl4.Text = "Update query:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButtonCustomStatement);
            this.groupBox1.Controls.Add(this.radioButtonFromTable);
            this.groupBox1.Location = new System.Drawing.Point(254, 36);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(200, 56);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            // 
            // radioButtonCustomStatement
            // 
            this.radioButtonCustomStatement.AutoSize = true;
            this.radioButtonCustomStatement.Location = new System.Drawing.Point(6, 10);
            this.radioButtonCustomStatement.Name = "radioButtonCustomStatement";
            this.radioButtonCustomStatement.Size = new System.Drawing.Size(174, 17);
            this.radioButtonCustomStatement.TabIndex = 7;
            this.radioButtonCustomStatement.Text = "Specify a custom sql statement";
            this.radioButtonCustomStatement.UseVisualStyleBackColor = true;
            // 
            // radioButtonFromTable
            // 
            this.radioButtonFromTable.AutoSize = true;
            this.radioButtonFromTable.Checked = true;
            this.radioButtonFromTable.Location = new System.Drawing.Point(6, 35);
            this.radioButtonFromTable.Name = "radioButtonFromTable";
            this.radioButtonFromTable.Size = new System.Drawing.Size(153, 17);
            this.radioButtonFromTable.TabIndex = 8;
            this.radioButtonFromTable.TabStop = true;
            this.radioButtonFromTable.Text = "Specify columns from table";
            this.radioButtonFromTable.UseVisualStyleBackColor = true;
            // 
            // DBSourceWizard2
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(570, 549);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DBSourceWizard2";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Database Source Wizard";
            this.panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).EndInit();
            this.xtraTabControl.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.xtraTabPageDatabase.ResumeLayout(false);
            this.xtraTabPageTable.ResumeLayout(false);
            this.xtraTabPageMapping.ResumeLayout(false);
            this.xtraTabPageName.ResumeLayout(false);
            this.xtraTabPageName.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl2)).EndInit();
            this.xtraTabControl2.ResumeLayout(false);
            this.xtraTabPageSelectCommand.ResumeLayout(false);
            this.xtraTabPageSelectCommand.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditSqlQuery.Properties)).EndInit();
            this.xtraTabPageUpdateCommand.ResumeLayout(false);
            this.xtraTabPageUpdateCommand.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditUpdate.Properties)).EndInit();
            this.xtraTabPageWizardOptions.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.xtraTabPageSqlForm.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlSql)).EndInit();
            this.panelControlSql.ResumeLayout(false);
            this.panelControlSql.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditTable.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditSql.Properties)).EndInit();
            this.xtraTabPageCustomSql.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.xtraTabPageSelect.ResumeLayout(false);
            this.xtraTabPageSelect.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditSelectCustomQuery.Properties)).EndInit();
            this.xtraTabPageUpdate.ResumeLayout(false);
            this.xtraTabPageUpdate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditUpdateCustomQuery.Properties)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Dynamic sql

        /// <summary>
        /// True when "Select records using Sql query" is checked. This routes Next from
        /// WizardOptions to SqlForm instead of Table, and Edit and Mapping's Back use the same
        /// test.
        /// </summary>
        public bool createSqlDynamic
        {
            get { return radioButtonSqlQuery.Checked; }
            set { radioButtonSqlQuery.Checked = value; }
        }

        private string sqlstatement { get; set; }

        /// <summary>
        /// Table picked in comboBoxEditTable. It is the FROM target of generated SQL,
        /// DynamicSqlParam.From, the default name, and the update-query table on the query path.
        /// The Table page's Next declares a local with the same name that hides it.
        /// </summary>
        private string tableName { get; set; }

        /// <summary>
        /// Reads and writes the generated memo while "Specify columns from table" is checked,
        /// otherwise the custom select memo. Reads are trimmed, writes are stored as given.
        /// </summary>
        public string sqlQuery
        {
            get
            {
                if (radioButtonFromTable.Checked)
                {
                    return memoEditSql.Text.Trim();
                }
                return memoEditSelectCustomQuery.Text.Trim();
            }
            set
            {
                if (radioButtonFromTable.Checked)
                {
                    memoEditSql.Text = value;
                }
                else
                {
                    memoEditSelectCustomQuery.Text = value;
                }
            }
        }

        /// <summary>
        /// The setter sets both radio buttons explicitly, so the pair stays opposite even when
        /// assigned false.
        /// </summary>
        public bool customStatement
        {
            get { return radioButtonCustomStatement.Checked; }
            set
            {
                radioButtonCustomStatement.Checked = value;
                radioButtonFromTable.Checked = !value;
            }
        }

        #endregion

        #endregion

        #region Open methods

        /// <summary>
        /// A new source always starts at the Database page, whatever createDBSource says.
        /// </summary>
        public DialogResult New()
        {
            Go("Database");
            return ShowDialog();
        }

        /// <summary>
        /// For an existing source, opens its database so later pages can query it, then jumps to
        /// the page for the stored mode. That is Table when not dynamic, SqlForm for columns from a
        /// table, and CustomSql for a custom statement. The mode is read from the radio buttons, so
        /// callers set createSqlDynamic and customStatement first.
        /// </summary>
        public DialogResult Edit()
        {
            if (!createDBSource)
            {
                DBSource.Database.Open();

                oldDBSourceName = DBSource.Name;

                if (!createSqlDynamic)
                {
                    Go("Table");
                }
                else if (!customStatement)
                {
                    Go("SqlForm");
                }
                else
                {
                    Go("CustomSql");
                }
            }
            else
            {
                Go("Database");
            }

            return ShowDialog();
        }

        #endregion

        #region Do - handle page selection

        /// <summary>
        /// Each page block is a separate if on curTabName. Any exception from a step is passed to
        /// ExMgr.Error instead of escaping the dialog.
        /// </summary>
        protected override void Do(ActionType actionType)
        {
            try
            {
                #region Database dialog

                if (tabsHelper.curTabName == "Database")
                {
                    switch (actionType)
                    {
                        case ActionType.Activate:
                            labelStep.Text = messages.Select_database;
                            labelDescription.Text = messages.Please_select_database_or_create_a_new_one;

                            buttonPrev.Enabled = false;

                            // Fills the list from Databases. With no database yet under Verifier,
                            // the Excel and Text choices of the database wizard are disabled;
                            // otherwise the current database is preselected.
                            databasesBox.Open(Databases);

                            if (DBSource.Database == null)
                            {
                                if (DBSource2.Verifier)
                                {
                                    databasesBox.DatabaseWizard.radioButtonExcel.Enabled = databasesBox.DatabaseWizard.radioButtonText.Enabled = false;
                                }
                            }
                            else
                            {
                                databasesBox.SelectDatabase(DBSource.Database.Name);
                            }
                            break;
                        case ActionType.Next:
                            {
                                //check database has been selected
                                if (databasesBox.listView.SelectedIndices.Count < 1)
                                    return;

                                int index = databasesBox.listView.SelectedIndices[0];

                                if (index < 0) return;

                                // A different database invalidates the previously chosen table,
                                // which belonged to the old one.
                                if (DBSource.Database != null && DBSource.Database.Name != databasesBox.SelectedListViewItem)
                                {
                                    DBSource.table = null;
                                }
                                DBSource.Database = Databases[databasesBox.SelectedListViewItem];

                                // The database must open successfully; on Failed status a warning
                                // is shown and the wizard stays on this page.
                                DBSource.Database.Open();

                                if (DBSource.Database.Status == DatabaseStatusEnum.Failed)
                                {
                                    Dialogs.ThreadSafeWarning(this, messages.Can_t_open_database);
                                    return;
                                }

                                Go("WizardOptions");
                                break;
                            }
                    }
                }

                #endregion

                #region wizard option

                if (tabsHelper.curTabName == "WizardOptions")
                {
                    switch (actionType)
                    {
                        case ActionType.Activate:
                            labelStep.Text = "Specidy data";

                            labelDescription.Text = "Select a database table or records using Sql query";

                            buttonPrev.Enabled = true;
                            break;
                        case ActionType.Next:
                            if (!createSqlDynamic)
                            {
                                Go("Table");
                            }
                            else
                            {
                                Go("SqlForm");
                            }
                            // Stores the chosen mode on the source so later pages and Edit can
                            // tell the two paths apart.
                            DBSource.DynamicSql = createSqlDynamic;
                            break;
                        case ActionType.Back:
                            Go("Database");
                            break;
                    }
                }

                #endregion

                #region SQL form dialog

                if (tabsHelper.curTabName == "SqlForm")
                {
                    switch (actionType)
                    {
                        case ActionType.Activate:
                            labelStep.Text = "SQL query";
                            labelDescription.Text = "Enter a valid sql statement to be used to indentify the records in the database";
                            buttonPrev.Enabled = true;

                            // Created lazily so Next can fill its Fields and From.
                            if (DBSource.DynamicSqlParam == null)
                            {
                                DBSource.DynamicSqlParam = new DynamicSqlParam();
                            }

                            string[] tableNames = DBSource.Database.GetTableNames();
                            // The combo is refilled on every activation, so clearing first avoids
                            // duplicate table names.
                            comboBoxEditTable.Properties.Items.Clear();
                            comboBoxEditTable.Properties.Items.AddRange(tableNames);

                            if (!createDBSource)
                            {
                                // When editing, the stored table is preselected: the table's name
                                // when not dynamic, else DynamicSqlParam.From, or "" when that is
                                // null. A selection change runs
                                // comboBoxEditTable_SelectedIndexChanged, which rebinds the field
                                // list.
                                comboBoxEditTable.SelectedItem = !DBSource.DynamicSql ? DBSource.table.Name : DBSource.DynamicSqlParam.From == null ? "" : DBSource.DynamicSqlParam.From;

                                // Previously checked fields are restored only in
                                // columns-from-table mode.
                                if (radioButtonFromTable.Checked)
                                    dbFields.SetCheckedFields(DBSource.DynamicSqlParam.Fields);
                            }
                            else if (tableNames.Length > 0)
                            {
                                // For a new source the first table is selected, loading its
                                // columns; with no tables the combo stays empty.
                                comboBoxEditTable.SelectedIndex = 0;
                            }

                            break;
                        case ActionType.Next:
                            // The query comes from whichever memo sqlQuery selects. Fields are the
                            // checked names unless "*" is among them, in which case they are the
                            // columns the query returns. For example, checking Id and Name gives
                            // Fields = Id, Name. Mappings are cleared so the mapping page starts
                            // from the new column list.
                            DBSource.SelectQuery = sqlQuery;

                            DBSource.DynamicSqlParam.Fields.Clear();

                            List<string> fields = DBSource.GetColumnsByDynamicSql(DBSource.SelectQuery);
                            DBSource.DynamicSqlParam.Fields.AddRange(selectedFields.Contains("*") ? fields : selectedFields);

                            DBSource.DynamicSqlParam.From = tableName;

                            DBSource.CustomStatement = false;

                            DBSource.fieldMappings.ClearValue();

                            mappingBox.Open(DBSource.fieldMappings, DBSource.DynamicSqlParam.Fields);

                            Go("Mapping");
                            break;
                        case ActionType.Back:
                            Go("WizardOptions");
                            break;
                    }
                }

                #endregion

                #region PageCustomSql

                if (tabsHelper.curTabName == "CustomSql")
                {
                    switch (actionType)
                    {
                        case ActionType.Activate:

                            labelStep.Text = "SQL query";
                            labelDescription.Text = "Enter a valid sql statement to be used to indentify the records in the database";
                            buttonPrev.Enabled = true;
                            break;
                        case ActionType.Next:

                            // A custom statement always takes its fields from the columns its
                            // query returns, and CustomStatement marks the source so Edit and Back
                            // return here.
                            DBSource.SelectQuery = sqlQuery;
                            var fields = DBSource.GetColumnsByDynamicSql(DBSource.SelectQuery);
                            DBSource.DynamicSqlParam.Fields.Clear();
                            DBSource.DynamicSqlParam.Fields.AddRange(fields);

                            DBSource.CustomStatement = true;

                            DBSource.fieldMappings.ClearValue();

                            mappingBox.Open(DBSource.fieldMappings, DBSource.DynamicSqlParam.Fields);

                            Go("Mapping");
                            break;
                        case ActionType.Back:
                            Go("SqlForm");
                            break;
                    }
                }

                #endregion

                #region Table dialog

                if (tabsHelper.curTabName == "Table")
                {
                    switch (actionType)
                    {
                        case ActionType.Activate:
                            labelStep.Text = messages.Select_table;
                            labelDescription.Text = messages.Please_select_table;
                            buttonPrev.Enabled = true;

                            databaseExplorerBox2.Open(DBSource.Database);

                            if (DBSource.table != null)
                            {
                                SelectConnectionListViewItem(databaseExplorerBox2.tablesBox.listView, DBSource.table.Name);
                            }

                            break;
                        case ActionType.Next:
                            // Builds a full-table query with the name bracketed; table Orders
                            // gives "Select * From [Orders]". Mapping is then offered over all of
                            // the table's fields.
                            string tableName = databaseExplorerBox2.tablesBox.SelectedTableName;
                            DBSource.SelectQuery = string.Format("Select * From [{0}]", tableName);
                            DBSource.table = DBSource.Database.GetTable(tableName);

                            DBSource.fieldMappings.ClearValue();

                            mappingBox.Open(DBSource.fieldMappings, DBSource.table.AllFields);

                            Go("Mapping");
                            break;
                        case ActionType.Back:
                            // Going back still records the table highlighted in the list, so
                            // returning to this page reselects it.
                            string tableNam = databaseExplorerBox2.tablesBox.SelectedTableName;
                            if (DBSource.table == null || DBSource.table.Name != tableNam)
                            {
                                DBSource.table = DBSource.Database.GetTable(tableNam);
                            }

                            Go("WizardOptions");
                            break;
                    }
                }

                #endregion

                #region Mapping dialog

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

                            // If validation fails, the wizard stays on Mapping and nothing is
                            // written to the table fields.
                            if (!mappingBox.Validate())
                            {
                                Go("Mapping");
                                break;
                            }

                            // In table mode each mapped column is marked Checked on
                            // DBSource.table. A mapping with an empty TableField is unmapped and
                            // skipped.
                            if (!createSqlDynamic)
                            {
                                for (int i = 0; i < DBSource.fieldMappings.Count; i++)
                                {
                                    if (DBSource.fieldMappings[i].TableField.Length > 0)
                                    {
                                        DBSource.table.Fields[DBSource.fieldMappings[i].TableField].Checked = true;
                                    }
                                }
                            }
                            // The Next button becomes the finish button on the last page; the Name
                            // page's Back restores the normal text.
                            buttonNext.Text = FinishText;

                            Go("Name");
                            break;
                        case ActionType.Back:
                            // Returns to the page that led here, chosen by the same radio state
                            // Edit uses.
                            if (!createSqlDynamic)
                            {
                                Go("Table");
                            }
                            else if (!customStatement)
                            {
                                Go("SqlForm");
                            }
                            else
                            {
                                Go("CustomSql");
                            }

                            break;
                    }
                }

                #endregion

                #region Name dialog

                if (tabsHelper.curTabName == "Name")
                {
                    switch (actionType)
                    {
                        case ActionType.Activate:
                            labelStep.Text = messages.Name;
                            labelDescription.Text = messages.Enter_name;
                            buttonPrev.Enabled = true;

                            // Proposes a name only when the box is empty: the table name if the
                            // source has no name yet, otherwise the existing name. Text the user
                            // typed is kept.
                            if (textBoxName.Text.Length == 0 && DBSource.Name.Length == 0)
                            {
                                textBoxName.Text = createSqlDynamic ? tableName : DBSource.table.Name;
                            }
                            else if (textBoxName.Text.Length == 0)
                            {
                                textBoxName.Text = DBSource.Name;
                            }
                            memoEditSqlQuery.Text = DBSource.SelectQuery;
                            // Both memos are refilled on each activation: the current select
                            // query, and an update query built for the same table the name default
                            // used.
                            memoEditUpdate.Text = DBSource.BuildUpdateQuery(createSqlDynamic ? tableName : DBSource.table.Name);
                            break;
                        case ActionType.Next:
                            {
                                string name = textBoxName.Text.Trim();

                                // A blank or whitespace-only name keeps the wizard on this page.
                                if (name != null && name.Length == 0)
                                {
                                    Dialogs.Information(messages.Please__enter_database_sourse_name_);
                                    return;
                                }

                                // Names are compared case-insensitively through ToUpper. Creating
                                // "orders" when "Orders" exists is refused. Editing a source named
                                // "Orders" and saving it as "ORDERS" passes, because it matches
                                // oldDBSourceName. The loop variable shadows the DBSource2 type
                                // name.
                                foreach (DBSource2 DBSource2 in StaticCommon.DBSources2)
                                {
                                    if (DBSource2.Name.ToUpper() == name.ToUpper())
                                    {
                                        if (!createDBSource && oldDBSourceName.ToUpper() == name.ToUpper())
                                        {
                                            //ok
                                        }
                                        else
                                        {
                                            Dialogs.Information("This name is used by another datasource.");
                                            return;
                                        }
                                    }
                                }

                                // Text edited in the two memos replaces the generated queries.
                                // Then CreateSqlText3 and Refresh run, the name is assigned, and
                                // setting DialogResult closes the modal dialog with OK.
                                DBSource.SelectQuery = memoEditSqlQuery.Text;
                                DBSource.UpdateQuery = memoEditUpdate.Text;

                                DBSource.CreateSqlText3();

                                DBSource.Refresh();

                                DBSource.Name = name;

                                DialogResult = DialogResult.OK;
                            }
                            break;
                        case ActionType.Back:
                            buttonNext.Text = messages.Next + " >";
                            Go("Mapping");
                            break;
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                ExMgr.Error(ex);
            }
        }

        #endregion



        /// <summary>
        /// Scans rows in order and compares the first column's text exactly, case included. It
        /// selects the first match and focuses the list; with no match the selection is left
        /// unchanged.
        /// </summary>
        private void SelectConnectionListViewItem(ListView listView, string str)
        {
            for (int i = 0; i < listView.Items.Count; i++)
            {
                if (listView.Items[i].SubItems[0].Text == str)
                {
                    listView.Items[i].Selected = true;
                    listView.Select();
                    break;
                }
            }
        }
        

        private void simpleButtonTestSql_Click(object sender, EventArgs e)
        {
            // Tests the memo chosen by radioButtonFromTable, which may differ from the one visible
            // beside this button.
            TestSql(sqlQuery);
        }



        /// <summary>
        /// An empty table name stops before any columns are loaded. Otherwise the table's columns
        /// replace the checkbox list, and SetFields clears selectedFields so checks from the
        /// previous table do not reach the query.
        /// </summary>
        private void comboBoxEditTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            tableName = comboBoxEditTable.SelectedItem.ToString();

            if (tableName.Length == 0)
            {
                return;
            }

            var fields = DBSource.GetColumns(tableName);
            SetFields(fields);
        }

        /// <summary>
        /// Clears the selection before binding. Any exception from Bind is caught and ignored.
        /// </summary>
        private void SetFields(List<string> fields)
        {
            selectedFields.Clear();
            try
            {
                dbFields.Bind(fields);
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Every check or uncheck regenerates the statement and shows it in the read-only memo.
        /// </summary>
        private void dbFields_FieldChecked(string fieldName, bool isChecked)
        {
            sqlstatement = GetSQLQuery(fieldName, isChecked);
            memoEditSql.Text = sqlstatement;
        }

        /// <summary>
        /// Field names in the order they were checked; GetSQLQuery adds and removes entries and
        /// SqlForm's Next reads them.
        /// </summary>
        private readonly List<string> selectedFields = new List<string>();

        /// <summary>
        /// Adds or removes the field, then builds the column list. For example, checking Id then
        /// Name on Orders yields "SELECT [Id], [Name] From [Orders]". A lone "*" yields "SELECT *
        /// From [Orders]", and an empty list returns "".
        /// </summary>
        public string GetSQLQuery(string fieldName, bool isChecked)
        {
            string statement = "";
            if (isChecked)
            {
                selectedFields.Add(fieldName);
            }
            else
            {
                selectedFields.Remove(fieldName);
            }

            StringBuilder sb = new StringBuilder();

            // A single "*" is written unbracketed; every other entry is bracketed and followed by
            // ", ".
            if (selectedFields.Count == 1 && selectedFields[0] == "*")
            {
                sb.Append(selectedFields[0]);
            }
            else
            {
                foreach (string field in selectedFields)
                {
                    sb.Append("[");
                    sb.Append(field);
                    sb.Append("]");
                    sb.Append(", ");
                }
            }

            if (sb.Length == 0)
                return statement;

            // The guard keeps a lone "*" intact, since that branch appends no trailing separator
            // to remove.
            if (sb.Length > 1)
            {
                sb.Remove(sb.Length - 2, 2);
            }

            statement = string.Format("SELECT {0} From [{1}]", sb.ToString(), tableName);

            return statement;
        }

        private void radioButtonCustomStatement_CheckedChanged(object sender, EventArgs e)
        {
            // Disables the table and field pickers while a custom statement is chosen.
            panelControlSql.Enabled = !customStatement;
        }

        private void simpleButtonTestCustomSql_Click(object sender, EventArgs e)
        {
            TestSql(sqlQuery);
        }

        /// <summary>
        /// Executes the text with ExecuteNonQuery on the source database's connection. Any
        /// exception's message is shown as an error; otherwise a success message appears, meaning
        /// only that the provider accepted and ran it.
        /// </summary>
        private void TestSql(string query)
        {
            try
            {
                OleDbCommand Command = new OleDbCommand(query, DBSource.Database.cn);
                Command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Dialogs.Error(ex.Message);
                return;
            }

            Dialogs.Information("The SQL query is valid");
        }

        private void simpleButtonTestSelectConnection_Click(object sender, EventArgs e)
        {
            // Tests the select query as edited on the Name page, before it is saved to the source.
            TestSql(memoEditSqlQuery.Text.Trim());
        }
    }
}
