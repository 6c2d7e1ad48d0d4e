/*
 * A WinForms user control that lists data sources in one grid, shows the focused source's field
 * mappings in a second grid, and shows its table in an embedded EmailListBox. Bind loads a
 * DBSources collection into dtDBSource, and Bind must run before any ribbon command, since each
 * command reads DBSources and Databases. Ribbon clicks pass through barButtonItem_Click to Add,
 * Edit, Rename, Remove or Statistics. Each command acts on the RowIndex kept by the focused-row
 * handler and serializes the collection after a change. Start and Stop switch the ribbon between
 * an idle state and a running state.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ADODBComponents;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace Common
{
    public class DBSourcesBoxOld : UserControl
    {
        private System.ComponentModel.IContainer components;
        private ImageList imageList;
        private Splitter splitter2;
        private Splitter splitter1;
        public EmailListBox emailListBox;
        private Splitter splitter4;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAdd;
        private DevExpress.XtraBars.BarButtonItem barButtonItemEdit;
        public DevExpress.XtraBars.BarButtonItem barButtonItemRemove;
        private DevExpress.XtraBars.BarButtonItem barButtonItemRename;
        public DevExpress.XtraBars.BarButtonItem barButtonItemStart;
        public DevExpress.XtraBars.BarButtonItem barButtonItemStop;
        public DevExpress.XtraBars.BarButtonItem barButtonItemClearResults;
        public DevExpress.XtraBars.BarButtonItem barButtonItemMonitor;
        public DevExpress.XtraBars.BarButtonItem barButtonItemStatistics;
        private DevExpress.XtraGrid.GridControl gridControlMapping;
        private GridView gridViewMapping;
        private GridColumn gridColumn1;
        private GridColumn gridColumn2;
        private DevExpress.XtraGrid.GridControl gridControlDBSource;
        private GridView gridViewDBSource;
        private GridColumn gridColumn3;
        private GridColumn gridColumn4;
        private GridColumn gridColumn5;

        /// <summary>
        /// Backing table for gridControlDBSource; its row order matches DBSources, because RowIndex
        /// indexes both.
        /// </summary>
        private DataTable dtDBSource = new DataTable();
        /// <summary>
        /// Grid row handle of the focused row, set only by gridViewDBSource_FocusedRowChanged; a
        /// negative value means no row is focused.
        /// </summary>
        private int RowIndex;
        private DBSourceWizard DBSourceWizard;
        /// <summary>
        /// The source most recently added, edited, renamed or refreshed.
        /// </summary>
        public DBSource DBSource;
        private DBSources DBSources;
        private Databases Databases;
        private DataTable dtMapping = new DataTable();
        private TableViewInfo TableViewInfo;
        /// <summary>
        /// Name of the source loaded by the last Refresh; Remove passes it to the in-use check.
        /// </summary>
        private string dBSName = string.Empty;

        /// <summary>
        /// Column names here must equal the FieldName values set on gridColumn1 to gridColumn5 in
        /// InitializeComponent, or the grids show empty cells.
        /// </summary>
        public DBSourcesBoxOld()
        {
            InitializeComponent();
            dtDBSource.Columns.Add("Name", typeof(string));
            dtDBSource.Columns.Add("Database", typeof(string));
            dtDBSource.Columns.Add("Status", typeof(string));
            dtMapping.Columns.Add("Mapping", typeof(string));
            dtMapping.Columns.Add("TableField", typeof(string));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: ribbon items get Ids 0 to 8 (MaxItemId 9), and only Add, Edit, Remove,
        /// Rename and Statistics get a click handler here; Start, Stop, ClearResults and Monitor
        /// are public fields with no handler attached in this class.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DBSourcesBoxOld));
            this.imageList = new ImageList(this.components);
            this.splitter2 = new Splitter();
            this.splitter1 = new Splitter();
            this.emailListBox = new EmailListBox();
            this.splitter4 = new Splitter();
            this.ribbonControl = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.barButtonItemAdd = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemEdit = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemRemove = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemRename = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemStart = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemStop = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemClearResults = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemMonitor = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemStatistics = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.gridControlMapping = new DevExpress.XtraGrid.GridControl();
            this.gridViewMapping = new GridView();
            this.gridColumn1 = new GridColumn();
            this.gridColumn2 = new GridColumn();
            this.gridControlDBSource = new DevExpress.XtraGrid.GridControl();
            this.gridViewDBSource = new GridView();
            this.gridColumn3 = new GridColumn();
            this.gridColumn4 = new GridColumn();
            this.gridColumn5 = new GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlMapping)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewMapping)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlDBSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDBSource)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = Color.Transparent;
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "");
            this.imageList.Images.SetKeyName(2, "");
            this.imageList.Images.SetKeyName(3, "");
            this.imageList.Images.SetKeyName(4, "");
            this.imageList.Images.SetKeyName(5, "");
            this.imageList.Images.SetKeyName(6, "");
            this.imageList.Images.SetKeyName(7, "");
            // 
            // splitter2
            // 
            resources.ApplyResources(this.splitter2, "splitter2");
            this.splitter2.Name = "splitter2";
            this.splitter2.TabStop = false;
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // emailListBox
            // 
            resources.ApplyResources(this.emailListBox, "emailListBox");
            this.emailListBox.LogVisible = true;
            this.emailListBox.Name = "emailListBox";
            // 
            // splitter4
            // 
            resources.ApplyResources(this.splitter4, "splitter4");
            this.splitter4.Name = "splitter4";
            this.splitter4.TabStop = false;
            // 
            // ribbonControl
            // 
            this.ribbonControl.ExpandCollapseItem.Id = 0;
            this.ribbonControl.ExpandCollapseItem.Name = "";
            this.ribbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbonControl.ExpandCollapseItem,
            this.barButtonItemAdd,
            this.barButtonItemEdit,
            this.barButtonItemRemove,
            this.barButtonItemRename,
            this.barButtonItemStart,
            this.barButtonItemStop,
            this.barButtonItemClearResults,
            this.barButtonItemMonitor,
            this.barButtonItemStatistics});
            resources.ApplyResources(this.ribbonControl, "ribbonControl");
            this.ribbonControl.MaxItemId = 9;
            this.ribbonControl.Name = "ribbonControl";
            this.ribbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPage1});
            this.ribbonControl.ShowPageHeadersMode = DevExpress.XtraBars.Ribbon.ShowPageHeadersMode.Show;
            this.ribbonControl.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
            // 
            // barButtonItemAdd
            // 
            resources.ApplyResources(this.barButtonItemAdd, "barButtonItemAdd");
            this.barButtonItemAdd.Id = 0;
            this.barButtonItemAdd.LargeGlyph = Common.Properties.Resources.New;
            this.barButtonItemAdd.Name = "barButtonItemAdd";
            this.barButtonItemAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Click);
            // 
            // barButtonItemEdit
            // 
            resources.ApplyResources(this.barButtonItemEdit, "barButtonItemEdit");
            this.barButtonItemEdit.Id = 1;
            this.barButtonItemEdit.LargeGlyph = Common.Properties.Resources.Edit;
            this.barButtonItemEdit.Name = "barButtonItemEdit";
            this.barButtonItemEdit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Click);
            // 
            // barButtonItemRemove
            // 
            resources.ApplyResources(this.barButtonItemRemove, "barButtonItemRemove");
            this.barButtonItemRemove.Id = 2;
            this.barButtonItemRemove.LargeGlyph = Common.Properties.Resources.Delete;
            this.barButtonItemRemove.Name = "barButtonItemRemove";
            this.barButtonItemRemove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Click);
            // 
            // barButtonItemRename
            // 
            resources.ApplyResources(this.barButtonItemRename, "barButtonItemRename");
            this.barButtonItemRename.Id = 3;
            this.barButtonItemRename.LargeGlyph = Common.Properties.Resources.Edit;
            this.barButtonItemRename.Name = "barButtonItemRename";
            this.barButtonItemRename.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Click);
            // 
            // barButtonItemStart
            // 
            this.barButtonItemStart.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.barButtonItemStart, "barButtonItemStart");
            this.barButtonItemStart.Id = 4;
            this.barButtonItemStart.LargeGlyph = Common.Properties.Resources.Send;
            this.barButtonItemStart.Name = "barButtonItemStart";
            // 
            // barButtonItemStop
            // 
            resources.ApplyResources(this.barButtonItemStop, "barButtonItemStop");
            this.barButtonItemStop.Enabled = false;
            this.barButtonItemStop.Id = 5;
            this.barButtonItemStop.LargeGlyph = Common.Properties.Resources.stop;
            this.barButtonItemStop.Name = "barButtonItemStop";
            // 
            // barButtonItemClearResults
            // 
            resources.ApplyResources(this.barButtonItemClearResults, "barButtonItemClearResults");
            this.barButtonItemClearResults.Id = 6;
            this.barButtonItemClearResults.LargeGlyph = Common.Properties.Resources.Clear;
            this.barButtonItemClearResults.Name = "barButtonItemClearResults";
            // 
            // barButtonItemMonitor
            // 
            resources.ApplyResources(this.barButtonItemMonitor, "barButtonItemMonitor");
            this.barButtonItemMonitor.Enabled = false;
            this.barButtonItemMonitor.Id = 7;
            this.barButtonItemMonitor.LargeGlyph = Common.Properties.Resources.Monitoring;
            this.barButtonItemMonitor.Name = "barButtonItemMonitor";
            // 
            // barButtonItemStatistics
            // 
            resources.ApplyResources(this.barButtonItemStatistics, "barButtonItemStatistics");
            this.barButtonItemStatistics.Id = 8;
            this.barButtonItemStatistics.LargeGlyph = Common.Properties.Resources.Table;
            this.barButtonItemStatistics.Name = "barButtonItemStatistics";
            this.barButtonItemStatistics.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Click);
            // 
            // ribbonPage1
            // 
            this.ribbonPage1.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup1});
            this.ribbonPage1.Name = "ribbonPage1";
            resources.ApplyResources(this.ribbonPage1, "ribbonPage1");
            // 
            // ribbonPageGroup1
            // 
            this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemAdd);
            this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemEdit);
            this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemRemove);
            this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemRename);
            this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemStart, true);
            this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemStop);
            this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemClearResults);
            this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemMonitor);
            this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemStatistics);
            this.ribbonPageGroup1.Name = "ribbonPageGroup1";
            this.ribbonPageGroup1.ShowCaptionButton = false;
            // 
            // gridControlMapping
            // 
            resources.ApplyResources(this.gridControlMapping, "gridControlMapping");
            this.gridControlMapping.MainView = this.gridViewMapping;
            this.gridControlMapping.MenuManager = this.ribbonControl;
            this.gridControlMapping.Name = "gridControlMapping";
            this.gridControlMapping.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewMapping});
            // 
            // gridViewMapping
            // 
            this.gridViewMapping.Columns.AddRange(new GridColumn[] {
            this.gridColumn1,
            this.gridColumn2});
            this.gridViewMapping.GridControl = this.gridControlMapping;
            this.gridViewMapping.Name = "gridViewMapping";
            this.gridViewMapping.OptionsBehavior.Editable = false;
            this.gridViewMapping.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewMapping.OptionsCustomization.AllowColumnResizing = false;
            this.gridViewMapping.OptionsCustomization.AllowFilter = false;
            this.gridViewMapping.OptionsCustomization.AllowGroup = false;
            this.gridViewMapping.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridViewMapping.OptionsCustomization.AllowSort = false;
            this.gridViewMapping.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewMapping.OptionsView.ShowGroupPanel = false;
            // 
            // gridColumn1
            // 
            resources.ApplyResources(this.gridColumn1, "gridColumn1");
            this.gridColumn1.FieldName = "Mapping";
            this.gridColumn1.Name = "gridColumn1";
            // 
            // gridColumn2
            // 
            resources.ApplyResources(this.gridColumn2, "gridColumn2");
            this.gridColumn2.FieldName = "TableField";
            this.gridColumn2.Name = "gridColumn2";
            // 
            // gridControlDBSource
            // 
            resources.ApplyResources(this.gridControlDBSource, "gridControlDBSource");
            this.gridControlDBSource.MainView = this.gridViewDBSource;
            this.gridControlDBSource.MenuManager = this.ribbonControl;
            this.gridControlDBSource.Name = "gridControlDBSource";
            this.gridControlDBSource.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewDBSource});
            // 
            // gridViewDBSource
            // 
            this.gridViewDBSource.Columns.AddRange(new GridColumn[] {
            this.gridColumn3,
            this.gridColumn4,
            this.gridColumn5});
            this.gridViewDBSource.GridControl = this.gridControlDBSource;
            this.gridViewDBSource.Name = "gridViewDBSource";
            this.gridViewDBSource.OptionsBehavior.Editable = false;
            this.gridViewDBSource.OptionsCustomization.AllowFilter = false;
            this.gridViewDBSource.OptionsCustomization.AllowSort = false;
            this.gridViewDBSource.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewDBSource.OptionsView.ShowGroupPanel = false;
            this.gridViewDBSource.FocusedRowChanged += new FocusedRowChangedEventHandler(this.gridViewDBSource_FocusedRowChanged);
            // 
            // gridColumn3
            // 
            resources.ApplyResources(this.gridColumn3, "gridColumn3");
            this.gridColumn3.FieldName = "Name";
            this.gridColumn3.Name = "gridColumn3";
            // 
            // gridColumn4
            // 
            resources.ApplyResources(this.gridColumn4, "gridColumn4");
            this.gridColumn4.FieldName = "Database";
            this.gridColumn4.Name = "gridColumn4";
            // 
            // gridColumn5
            // 
            resources.ApplyResources(this.gridColumn5, "gridColumn5");
            this.gridColumn5.FieldName = "Status";
            this.gridColumn5.Name = "gridColumn5";
            // 
            // DBSourcesBoxOld
            // 
            this.Controls.Add(this.gridControlDBSource);
            this.Controls.Add(this.gridControlMapping);
            this.Controls.Add(this.ribbonControl);
            this.Controls.Add(this.splitter2);
            this.Controls.Add(this.emailListBox);
            this.Controls.Add(this.splitter4);
            this.Controls.Add(this.splitter1);
            resources.ApplyResources(this, "$this");
            this.Name = "DBSourceBox";
            this.Resize += new EventHandler(this.DBSourceBox_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlMapping)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewMapping)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlDBSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDBSource)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Value order must follow the Name, Database, Status column order added in the
        /// constructor.
        /// </summary>
        private object[] CreateDBSourceRow(DBSource DBSource)
        {
            object[] row = new object[3];
            row[0] = DBSource.Name;
            row[1] = DBSource.Database.Name;
            row[2] = DBSource.Database.StatusName;
            return row;
        }

        private object[] CreateFieldMappingRow(FieldMapping fieldMapping)
        {
            object[] row = new object[2];
            row[0] = fieldMapping.Name;
            row[1] = fieldMapping.TableField;
            return row;
        }

        /// <summary>
        /// Rebuilds the grid from scratch each time, so calling it again replaces rather than
        /// appends.
        /// </summary>
        public void Bind(Databases Databases, DBSources DBSources)
        {
            try
            {
                this.DBSources = DBSources;
                this.Databases = Databases;
                this.dtDBSource.Rows.Clear();
                for (int i = 0; i < this.DBSources.Count; i++)
                {
                    this.dtDBSource.Rows.Add(this.CreateDBSourceRow(this.DBSources[i]));
                }
                this.gridControlDBSource.DataSource = this.dtDBSource;
                // An empty table focuses no row and so raises no focus change, so the row commands
                // are disabled here instead.
                if (this.dtDBSource.Rows.Count == 0)
                {
                    this.SetButtonEnabled(false);
                }
            }
            catch (Exception ex)
            {
                ExMgr.Error(ex);
            }
        }

        public void Add()
        {
            try
            {
                // Static flag on the wizard, shared by every instance, and set before
                // construction; Add always puts the wizard in create mode.
                DBSourceWizard.createDBSource = true; 
                // The wizard fills this new object in place; it only joins the collection if the
                // dialog returns OK.
                DBSource dBSource = new DBSource();
                this.DBSourceWizard = new DBSourceWizard(this.Databases, dBSource);
                if (this.DBSourceWizard.New() == DialogResult.OK)
                {
                    this.DBSources.Add(dBSource);
                    this.DBSources.Serialize();
                    this.DBSource = dBSource;
                    this.dtDBSource.Rows.Add(this.CreateDBSourceRow(dBSource));
                    // Focusing the new last row raises FocusedRowChanged, which loads its mappings
                    // and table; with 3 rows, the new row has handle 3.
                    this.gridViewDBSource.FocusedRowHandle = this.dtDBSource.Rows.Count - 1;
                }
                // The wizard is closed whether the dialog was accepted or cancelled.
                this.DBSourceWizard.Close();
            }
            catch (Exception ex)
            {
                ExMgr.Error(ex);
            }
        }

        private void Edit()
        {
            try
            {
                // Editing a source whose database status is Failed puts the wizard back in create
                // mode; any other status opens it in edit mode.
                if (this.DBSources[this.RowIndex].Database.Status == DatabaseStatusEnum.Failed)
                {
                    DBSourceWizard.createDBSource = true;
                }
                else
                {
                    DBSourceWizard.createDBSource = false;
                }

                // The wizard works on a clone, so a cancelled edit leaves the stored source and
                // its grid row unchanged.
                DBSource dBSource = this.DBSources[this.RowIndex].Clone();
                this.DBSourceWizard = new DBSourceWizard(this.Databases, dBSource);
                if (this.DBSourceWizard.Edit() == DialogResult.OK)
                {
                    this.DBSources.Serialize();
                    this.DBSource = dBSource;
                    // Replaces the item at the focused position, then copies the three displayed
                    // values into the same grid row.
                    this.DBSources[this.RowIndex] = dBSource;
                    this.dtDBSource.Rows[this.RowIndex]["Name"] = dBSource.Name;
                    this.dtDBSource.Rows[this.RowIndex]["Database"] = dBSource.Database.Name;
                    this.dtDBSource.Rows[this.RowIndex]["Status"] = dBSource.Database.StatusName;
                    // The mapping grid is refreshed for the edited source, but the email list is
                    // not rebound here.
                    this.RefreshMappings();
                }

                this.DBSourceWizard.Close();
            }
            catch (Exception ex)
            {
                ExMgr.Error(ex);
            }
        }

        private void Rename()
        {
            try
            {
                // The rename dialog gets a clone plus the whole collection, so it can compare the
                // new name with the existing ones.
                this.DBSource = this.DBSources[this.RowIndex].Clone();
                RenameDBSourceDlg renameDBSourceDlg = new RenameDBSourceDlg();
                if (renameDBSourceDlg.Open(this.DBSource, this.DBSources) == DialogResult.OK)
                {
                    // The chained assignment writes the new name to the collection item first,
                    // then to the grid cell.
                    this.dtDBSource.Rows[this.RowIndex]["Name"] = this.DBSources[this.RowIndex].Name = renameDBSourceDlg.DBSourceNewName;
                    this.DBSources.Serialize();
                }

                renameDBSourceDlg.Close();
            }
            catch (Exception ex)
            {
                ExMgr.Error(ex);
            }
        }

        private void Remove()
        {
            try
            {
                // The in-use callback is optional; when set, it is asked about the source last
                // loaded by Refresh, not necessarily the row at RowIndex.
                if (DBSources.isUsed != null && DBSources.isUsed(dBSName))
                {
                    Dialogs.ThreadSafeWarning(this, Common.Properties.messages.Can_t_remove__data_source_is_currently_in_use_);
                    return;
                }
                if (Dialogs.Confirm(std.AreYouSure) != DialogResult.OK)
                {
                    return;
                }
                this.DBSources.RemoveAt(this.RowIndex);
                this.DBSources.Serialize();
                // Removing a row from the bound table can itself raise FocusedRowChanged and
                // change RowIndex, so the old value is kept for the comparison below.
                int removedIndex = this.RowIndex;
                this.dtDBSource.Rows.RemoveAt(removedIndex);
                // If focus stayed at the same handle, the row that slid into that position is
                // loaded by calling the handler directly; for example, after removing row 1 of 4,
                // the former row 2 becomes row 1 and gets loaded.
                if (removedIndex == this.RowIndex)
                {
                    this.gridViewDBSource_FocusedRowChanged(null, new FocusedRowChangedEventArgs(0, this.RowIndex));
                }
            }
            catch (Exception ex)
            {
                ExMgr.Error(ex);
            }
        }

        private void Statistics()
        {
            try
            {
                DBSourceStatistics dBSourceStatistics = new DBSourceStatistics();
                dBSourceStatistics.Open(this.DBSources[this.RowIndex]);
            }
            catch (Exception ex)
            {
                ExMgr.Error(ex);
            }
        }

        /// <summary>
        /// The email list takes the full width and two thirds of the height by integer division; a
        /// height of 500 gives 333.
        /// </summary>
        private void DBSourceBox_Resize(object sender, EventArgs e)
        {
            emailListBox.Size = new Size(this.Width, this.Height * 2 / 3);
        }

        /// <summary>
        /// The clicked item is matched by reference against each button field; unmatched items do
        /// nothing.
        /// </summary>
        private void barButtonItem_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (e.Item == barButtonItemAdd)
            {
                this.Add();
            }
            else if (e.Item == barButtonItemEdit)
            {
                this.Edit();
             
            }
            else if (e.Item == barButtonItemRemove)
            {
                this.Remove();
             
            }
            else if (e.Item == barButtonItemRename)
            {
                this.Rename();
            }
            else if (e.Item == barButtonItemStatistics)
            {
                this.Statistics();
            }
        }

        private void gridViewDBSource_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            this.RowIndex = e.FocusedRowHandle;
            // A negative handle means nothing is focused, for example an empty grid, so the
            // mappings are cleared and the list is unbound.
            if (this.RowIndex >= 0)
            {
                this.SetButtonEnabled(true);
                this.Refresh();
            }
            else
            {
                this.SetButtonEnabled(false);
                this.dtMapping.Rows.Clear();
                this.emailListBox.Unbind();
            }
        }

        /// <summary>
        /// Only the commands that need a focused row are switched; Add is left as it is.
        /// </summary>
        private void SetButtonEnabled(bool isEnabled)
        {
            this.barButtonItemEdit.Enabled = isEnabled;
            this.barButtonItemRemove.Enabled = isEnabled;
            this.barButtonItemRename.Enabled = isEnabled;
            this.barButtonItemStatistics.Enabled = isEnabled;
        }

        /// <summary>
        /// This method hides Control.Refresh. It looks the source up by the name in the grid row
        /// rather than by index. Errors go to ExMgr.Alert, while the other commands use
        /// ExMgr.Error.
        /// </summary>
        public void Refresh()
        {
            try
            {
                dBSName = this.dtDBSource.Rows[this.RowIndex]["Name"].ToString();
                this.DBSource = this.DBSources[dBSName];
                this.RefreshMappings();
                // A Failed database still shows its mappings, but the previously bound table stays
                // in the email list.
                if (this.DBSource.Database.Status == DatabaseStatusEnum.Failed)
                {
                    return;
                }
                AdoDynamicTable table = this.DBSource.GetTable();
                // Static switch: when set, the list is bound with the mappings only; otherwise a
                // view is built that marks every table field as visible.
                if (Common.DBSource.Verifier)
                {
                    this.emailListBox.Bind(table, this.DBSource.fieldMappings);
                }
                else
                {
                    TableViewInfo info = new TableViewInfo();
                    for (int i = 0; i < table.Fields.Count; i++)
                    {
                        info.Add(new ColumnViewInfo(table.Fields[i].Name, true));
                    }
                    this.emailListBox.Bind(table, info, this.DBSource.fieldMappings);
                }
            }
            catch (Exception ex)
            {
                ExMgr.Alert(ex);
            }
        }

        private void RefreshMappings()
        {
            // Reuses one DataTable and reassigns it as the grid source after each reload.
            this.dtMapping.Rows.Clear();
            for (int i = 0; i < this.DBSource.fieldMappings.Count; i++)
            {
                this.dtMapping.Rows.Add(this.CreateFieldMappingRow(this.DBSource.fieldMappings[i]));
            }
            this.gridControlMapping.DataSource = this.dtMapping;
        }

        /// <summary>
        /// Running state: Stop and Monitor become the only enabled buttons among those switched
        /// here.
        /// </summary>
        public void Start()
        {
            this.barButtonItemStart.Enabled = false;
            this.barButtonItemRemove.Enabled = false;
            this.barButtonItemRename.Enabled = false;
            this.barButtonItemEdit.Enabled = false;
            this.barButtonItemClearResults.Enabled = false;
            this.barButtonItemStatistics.Enabled = false;
            this.barButtonItemStop.Enabled = true;
            this.barButtonItemMonitor.Enabled = true;
        }

        public void Stop()
        {
            this.barButtonItemStart.Enabled = true;
            // The row commands come back only when the grid has at least one row, matching the
            // state Bind sets.
            this.SetButtonEnabled(this.dtDBSource.Rows.Count > 0);
            this.barButtonItemClearResults.Enabled = true;
            this.barButtonItemStop.Enabled = false;
            this.barButtonItemMonitor.Enabled = false;
        }
    }
}
