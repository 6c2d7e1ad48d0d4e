/*
 * A user control that lists the current database's contact lists in a grid under a ribbon of list
 * commands, and shows the focused list's contents in the embedded contactListBox below. Bind
 * stores the Lists object, rebuilds the database-switch menu and refills the grid table through
 * Update. Focusing a grid row runs Refresh, which caches that row, makes its list
 * StaticLists.ListManager.SelectedList, adjusts the toolbar and binds the lower control. The
 * ribbon handlers leave the real work to ListManager, then either rebuild the grid and refocus a
 * list, or patch single cells of the cached row. Edit, delete, clear and UpdateCount depend on the
 * row, rowIndex and listName fields that Refresh last set.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using Common;
using ContactLists.Properties;
using Microsoft.Win32;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;

namespace ContactLists
{
	/// <summary>
	/// Summary description for ContactListsBox.
	/// </summary>
	public class ContactListsBox : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.ImageList imageListViewItem;
		private System.Windows.Forms.Panel panelTop;
		public ContactListBox contactListBox;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Splitter splitter2;
		/// <summary>
		/// Backing table for the grid; Update clears and refills it, and the grid columns bind to
		/// its columns by field name.
		/// </summary>
		private DataTable dtLists = new DataTable();
		private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl1;
		private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage1;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
		private DevExpress.XtraBars.BarButtonItem barButtonItemNew;
		private DevExpress.XtraBars.BarButtonItem barButtonItemEdit;
		private DevExpress.XtraBars.BarButtonItem barButtonItemDelete;
		private DevExpress.XtraBars.BarButtonItem barButtonItemClear;
		private DevExpress.XtraBars.BarButtonItem barButtonItemImport;
		private DevExpress.XtraBars.BarButtonItem barButtonItemExport;
		public DevExpress.XtraBars.BarButtonItem barButtonItemStart;
		public DevExpress.XtraBars.BarButtonItem barButtonItemStop;
		public DevExpress.XtraBars.BarButtonItem barButtonItemClearResults;
		public DevExpress.XtraBars.BarButtonItem barButtonItemMonitor;
		public DevExpress.XtraBars.BarButtonItem barButtonItemStatistics;
		private DevExpress.XtraBars.BarButtonItem barButtonItemRemoveDuplicates;
		private DevExpress.XtraBars.PopupMenu popupMenuExport;
		private DevExpress.XtraBars.BarButtonItem barButtonItemSubscription;
		private DevExpress.XtraBars.BarButtonItem barButtonItemTools;
		private DevExpress.XtraBars.BarButtonItem barButtonItemSwitchDB;
		public DevExpress.XtraBars.BarButtonItem barButtonItemSettings;
		private DevExpress.XtraBars.PopupMenu popupMenuTools;
		private DevExpress.XtraBars.PopupMenu popupMenuSwitchDatabase;
		private DevExpress.XtraBars.BarButtonItem barButtonItemImportAnyFile;
		private DevExpress.XtraBars.BarButtonItem barButtonItemImportTxt;
		private DevExpress.XtraBars.BarButtonItem barButtonItemImportDB;
		private DevExpress.XtraBars.BarButtonItem barButtonItemImportExcel;
		private DevExpress.XtraBars.BarButtonItem barButtonItemImportOutlook;
		private DevExpress.XtraBars.BarButtonItem barButtonItemImportWAB;
		private DevExpress.XtraBars.PopupMenu popupMenuImport;
		private DevExpress.XtraBars.BarButtonItem barButtonItemExportTxt;
		private DevExpress.XtraBars.BarButtonItem barButtonItemExportDB;
		private DevExpress.XtraBars.BarButtonItem barButtonItemExportExcel;
		private DevExpress.XtraBars.BarButtonItem barButtonItemToolsMove;
		private DevExpress.XtraBars.BarButtonItem barButtonItemExtractDuplicates;
		private DevExpress.XtraBars.BarButtonItem barButtonItemExtractDomains;
		private DevExpress.XtraBars.BarButtonItem barButtonItemExtractNames;
		private DevExpress.XtraBars.BarButtonItem barButtonItemExtractSurplus;
		private DevExpress.XtraBars.BarButtonItem barButtonItemSplitList;
		private DevExpress.XtraBars.BarButtonItem barButtonItemExtractNumber;
		private DevExpress.XtraBars.BarButtonItem barButtonItemExtractSubscribed;
		private DevExpress.XtraBars.BarButtonItem barButtonItemExtractUnsubscribed;
		private DevExpress.XtraBars.BarButtonItem barButtonItemExtractGood;
		private DevExpress.XtraBars.BarButtonItem barButtonItemExtractBad;
		private DevExpress.XtraBars.BarButtonItem barButtonItemExtractSpecificStatus;
		private DevExpress.XtraBars.BarButtonItem barButtonItemMerge;
		private DevExpress.XtraBars.BarButtonItem barButtonItemSubstract;
		private DevExpress.XtraBars.BarButtonItem barButtonItemIntersection;
		private DevExpress.XtraGrid.GridControl gridControlLists;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewLists;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Grid row handle of the focused row, copied from FocusedRowChanged; a negative value
		/// means no data row is focused.
		/// </summary>
		private int rowIndex;
		/// <summary>
		/// Name of the focused list; the edit and delete commands use it as the key into lists.
		/// </summary>
		private string listName = "";
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
		private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBox1;
		public DevExpress.XtraBars.BarButtonItem barButtonItemRegister;
		private Lists lists;
		/// <summary>
		/// DataRow behind the focused grid row, cached by Refresh; writing to its cells changes the
		/// grid without a full reload.
		/// </summary>
		private DataRow row;
		/// <summary>
		/// Bound to this class's Update, so ThreadSafeUpdate can hand Update to the main form's
		/// thread.
		/// </summary>
		private DelegateOnRefresh handleOnRefresh;

		/// <summary>
		/// The columns are added in the same positional order (Image, Name, Count, Description)
		/// that CreateListRow fills its arrays, so the two must change together.
		/// </summary>
		public ContactListsBox()
		{
			InitializeComponent();
			// Update and Refresh in this class hide the Control methods of the same name, so a
			// call made through a Control reference reaches the base versions instead.
			handleOnRefresh = new DelegateOnRefresh(Update);
			dtLists.Columns.Add("Image", typeof(int));
			dtLists.Columns.Add("Name", typeof(string));
			dtLists.Columns.Add("Count", typeof(int));
			dtLists.Columns.Add("Description", typeof(string));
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
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContactListsBox));
			this.imageListViewItem = new System.Windows.Forms.ImageList(this.components);
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.panelTop = new System.Windows.Forms.Panel();
			this.gridControlLists = new DevExpress.XtraGrid.GridControl();
			this.gridViewLists = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemImageComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
			this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.ribbonControl1 = new DevExpress.XtraBars.Ribbon.RibbonControl();
			this.barButtonItemNew = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemEdit = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemDelete = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemClear = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemImport = new DevExpress.XtraBars.BarButtonItem();
			this.popupMenuImport = new DevExpress.XtraBars.PopupMenu(this.components);
			this.barButtonItemImportAnyFile = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemImportTxt = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemImportDB = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemImportExcel = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemImportOutlook = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemImportWAB = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemExport = new DevExpress.XtraBars.BarButtonItem();
			this.popupMenuExport = new DevExpress.XtraBars.PopupMenu(this.components);
			this.barButtonItemExportTxt = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemExportDB = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemExportExcel = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemStart = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemStop = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemClearResults = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemMonitor = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemStatistics = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemRemoveDuplicates = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemSubscription = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemTools = new DevExpress.XtraBars.BarButtonItem();
			this.popupMenuTools = new DevExpress.XtraBars.PopupMenu(this.components);
			this.barButtonItemToolsMove = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemExtractDomains = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemExtractDuplicates = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemExtractNames = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemExtractSurplus = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemSplitList = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemExtractNumber = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemExtractSubscribed = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemExtractUnsubscribed = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemExtractGood = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemExtractBad = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemExtractSpecificStatus = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemMerge = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemIntersection = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemSubstract = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemSwitchDB = new DevExpress.XtraBars.BarButtonItem();
			this.popupMenuSwitchDatabase = new DevExpress.XtraBars.PopupMenu(this.components);
			this.barButtonItemSettings = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemRegister = new DevExpress.XtraBars.BarButtonItem();
			this.ribbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
			this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.contactListBox = new ContactLists.ContactListBox();
			this.panelTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridControlLists)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewLists)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ribbonControl1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuImport)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuExport)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuTools)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuSwitchDatabase)).BeginInit();
			this.SuspendLayout();
			// 
			// imageListViewItem
			// 
			this.imageListViewItem.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListViewItem.ImageStream")));
			this.imageListViewItem.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListViewItem.Images.SetKeyName(0, "");
			this.imageListViewItem.Images.SetKeyName(1, "");
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "");
			this.imageList.Images.SetKeyName(1, "");
			this.imageList.Images.SetKeyName(2, "");
			this.imageList.Images.SetKeyName(3, "");
			this.imageList.Images.SetKeyName(4, "");
			this.imageList.Images.SetKeyName(5, "");
			this.imageList.Images.SetKeyName(6, "");
			this.imageList.Images.SetKeyName(7, "");
			this.imageList.Images.SetKeyName(8, "");
			this.imageList.Images.SetKeyName(9, "");
			this.imageList.Images.SetKeyName(10, "");
			this.imageList.Images.SetKeyName(11, "");
			this.imageList.Images.SetKeyName(12, "");
			this.imageList.Images.SetKeyName(13, "");
			this.imageList.Images.SetKeyName(14, "");
			this.imageList.Images.SetKeyName(15, "");
			// 
			// panelTop
			// 
			this.panelTop.AccessibleDescription = null;
			this.panelTop.AccessibleName = null;
			resources.ApplyResources(this.panelTop, "panelTop");
			this.panelTop.BackgroundImage = null;
			this.panelTop.Controls.Add(this.gridControlLists);
			this.panelTop.Controls.Add(this.splitter2);
			this.panelTop.Controls.Add(this.ribbonControl1);
			this.panelTop.Font = null;
			this.panelTop.Name = "panelTop";
			// 
			// gridControlLists
			// 
			this.gridControlLists.AccessibleDescription = null;
			this.gridControlLists.AccessibleName = null;
			resources.ApplyResources(this.gridControlLists, "gridControlLists");
			this.gridControlLists.BackgroundImage = null;
			// 
			// 
			// 
			this.gridControlLists.EmbeddedNavigator.AccessibleDescription = null;
			this.gridControlLists.EmbeddedNavigator.AccessibleName = null;
			this.gridControlLists.EmbeddedNavigator.AllowHtmlTextInToolTip = ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("gridControlLists.EmbeddedNavigator.AllowHtmlTextInToolTip")));
			this.gridControlLists.EmbeddedNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("gridControlLists.EmbeddedNavigator.Anchor")));
			this.gridControlLists.EmbeddedNavigator.BackgroundImage = null;
			this.gridControlLists.EmbeddedNavigator.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("gridControlLists.EmbeddedNavigator.BackgroundImageLayout")));
			this.gridControlLists.EmbeddedNavigator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("gridControlLists.EmbeddedNavigator.ImeMode")));
			this.gridControlLists.EmbeddedNavigator.TextLocation = ((DevExpress.XtraEditors.NavigatorButtonsTextLocation)(resources.GetObject("gridControlLists.EmbeddedNavigator.TextLocation")));
			this.gridControlLists.EmbeddedNavigator.ToolTip = resources.GetString("gridControlLists.EmbeddedNavigator.ToolTip");
			this.gridControlLists.EmbeddedNavigator.ToolTipIconType = ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("gridControlLists.EmbeddedNavigator.ToolTipIconType")));
			this.gridControlLists.EmbeddedNavigator.ToolTipTitle = resources.GetString("gridControlLists.EmbeddedNavigator.ToolTipTitle");
			this.gridControlLists.Font = null;
			this.gridControlLists.MainView = this.gridViewLists;
			this.gridControlLists.MenuManager = this.ribbonControl1;
			this.gridControlLists.Name = "gridControlLists";
			this.gridControlLists.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
																													 this.repositoryItemImageComboBox1});
			this.gridControlLists.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
																											 this.gridViewLists});
			// 
			// gridViewLists
			// 
			resources.ApplyResources(this.gridViewLists, "gridViewLists");
			this.gridViewLists.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
																								 this.gridColumn4,
																								 this.gridColumn1,
																								 this.gridColumn2,
																								 this.gridColumn3});
			this.gridViewLists.GridControl = this.gridControlLists;
			this.gridViewLists.Name = "gridViewLists";
			this.gridViewLists.OptionsBehavior.Editable = false;
			this.gridViewLists.OptionsCustomization.AllowFilter = false;
			this.gridViewLists.OptionsCustomization.AllowGroup = false;
			this.gridViewLists.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.gridViewLists.OptionsView.ShowGroupPanel = false;
			this.gridViewLists.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewLists_FocusedRowChanged);
			// 
			// gridColumn4
			// 
			resources.ApplyResources(this.gridColumn4, "gridColumn4");
			this.gridColumn4.ColumnEdit = this.repositoryItemImageComboBox1;
			this.gridColumn4.FieldName = "Image";
			this.gridColumn4.Name = "gridColumn4";
			this.gridColumn4.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.gridColumn4.OptionsColumn.ShowCaption = false;
			// 
			// repositoryItemImageComboBox1
			// 
			this.repositoryItemImageComboBox1.AccessibleDescription = null;
			this.repositoryItemImageComboBox1.AccessibleName = null;
			resources.ApplyResources(this.repositoryItemImageComboBox1, "repositoryItemImageComboBox1");
			this.repositoryItemImageComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																													  new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemImageComboBox1.Buttons"))))});
			this.repositoryItemImageComboBox1.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
																														new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox1.Items"), ((object)(resources.GetObject("repositoryItemImageComboBox1.Items1"))), ((int)(resources.GetObject("repositoryItemImageComboBox1.Items2")))),
																														new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox1.Items3"), ((object)(resources.GetObject("repositoryItemImageComboBox1.Items4"))), ((int)(resources.GetObject("repositoryItemImageComboBox1.Items5"))))});
			this.repositoryItemImageComboBox1.Name = "repositoryItemImageComboBox1";
			this.repositoryItemImageComboBox1.SmallImages = this.imageListViewItem;
			// 
			// gridColumn1
			// 
			resources.ApplyResources(this.gridColumn1, "gridColumn1");
			this.gridColumn1.FieldName = "Name";
			this.gridColumn1.Name = "gridColumn1";
			this.gridColumn1.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			this.gridColumn1.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
			// 
			// gridColumn2
			// 
			resources.ApplyResources(this.gridColumn2, "gridColumn2");
			this.gridColumn2.FieldName = "Count";
			this.gridColumn2.Name = "gridColumn2";
			this.gridColumn2.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			// 
			// gridColumn3
			// 
			resources.ApplyResources(this.gridColumn3, "gridColumn3");
			this.gridColumn3.FieldName = "Description";
			this.gridColumn3.Name = "gridColumn3";
			this.gridColumn3.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			// 
			// ribbonControl1
			// 
			this.ribbonControl1.AccessibleDescription = null;
			this.ribbonControl1.AccessibleName = null;
			resources.ApplyResources(this.ribbonControl1, "ribbonControl1");
			this.ribbonControl1.ApplicationIcon = null;
			this.ribbonControl1.BackgroundImage = null;
			this.ribbonControl1.Font = null;
			this.ribbonControl1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
																					 this.barButtonItemNew,
																					 this.barButtonItemEdit,
																					 this.barButtonItemDelete,
																					 this.barButtonItemClear,
																					 this.barButtonItemImport,
																					 this.barButtonItemExport,
																					 this.barButtonItemStart,
																					 this.barButtonItemStop,
																					 this.barButtonItemClearResults,
																					 this.barButtonItemMonitor,
																					 this.barButtonItemStatistics,
																					 this.barButtonItemRemoveDuplicates,
																					 this.barButtonItemSubscription,
																					 this.barButtonItemTools,
																					 this.barButtonItemSwitchDB,
																					 this.barButtonItemSettings,
																					 this.barButtonItemImportAnyFile,
																					 this.barButtonItemImportTxt,
																					 this.barButtonItemImportDB,
																					 this.barButtonItemImportExcel,
																					 this.barButtonItemImportOutlook,
																					 this.barButtonItemImportWAB,
																					 this.barButtonItemExportTxt,
																					 this.barButtonItemExportDB,
																					 this.barButtonItemExportExcel,
																					 this.barButtonItemToolsMove,
																					 this.barButtonItemExtractDuplicates,
																					 this.barButtonItemExtractDomains,
																					 this.barButtonItemExtractNames,
																					 this.barButtonItemExtractSurplus,
																					 this.barButtonItemSplitList,
																					 this.barButtonItemExtractNumber,
																					 this.barButtonItemExtractSubscribed,
																					 this.barButtonItemExtractUnsubscribed,
																					 this.barButtonItemExtractGood,
																					 this.barButtonItemExtractBad,
																					 this.barButtonItemExtractSpecificStatus,
																					 this.barButtonItemMerge,
																					 this.barButtonItemSubstract,
																					 this.barButtonItemIntersection,
																					 this.barButtonItemRegister});
			this.ribbonControl1.MaxItemId = 41;
			this.ribbonControl1.Name = "ribbonControl1";
			this.ribbonControl1.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
																							   this.ribbonPage1});
			this.ribbonControl1.SelectedPage = this.ribbonPage1;
			this.ribbonControl1.ShowPageHeadersMode = DevExpress.XtraBars.Ribbon.ShowPageHeadersMode.Show;
			this.ribbonControl1.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
			// 
			// barButtonItemNew
			// 
			this.barButtonItemNew.AccessibleDescription = null;
			this.barButtonItemNew.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemNew, "barButtonItemNew");
			this.barButtonItemNew.Id = 0;
			this.barButtonItemNew.LargeGlyph = global::ContactLists.Properties.Resources.New;
			this.barButtonItemNew.Name = "barButtonItemNew";
			this.barButtonItemNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Click);
			// 
			// barButtonItemEdit
			// 
			this.barButtonItemEdit.AccessibleDescription = null;
			this.barButtonItemEdit.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemEdit, "barButtonItemEdit");
			this.barButtonItemEdit.Id = 1;
			this.barButtonItemEdit.LargeGlyph = global::ContactLists.Properties.Resources.Edit;
			this.barButtonItemEdit.Name = "barButtonItemEdit";
			this.barButtonItemEdit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Click);
			// 
			// barButtonItemDelete
			// 
			this.barButtonItemDelete.AccessibleDescription = null;
			this.barButtonItemDelete.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemDelete, "barButtonItemDelete");
			this.barButtonItemDelete.Id = 2;
			this.barButtonItemDelete.LargeGlyph = global::ContactLists.Properties.Resources.Delete;
			this.barButtonItemDelete.Name = "barButtonItemDelete";
			this.barButtonItemDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Click);
			// 
			// barButtonItemClear
			// 
			this.barButtonItemClear.AccessibleDescription = null;
			this.barButtonItemClear.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemClear, "barButtonItemClear");
			this.barButtonItemClear.Id = 3;
			this.barButtonItemClear.LargeGlyph = global::ContactLists.Properties.Resources.Recycle;
			this.barButtonItemClear.Name = "barButtonItemClear";
			this.barButtonItemClear.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Click);
			// 
			// barButtonItemImport
			// 
			this.barButtonItemImport.AccessibleDescription = null;
			this.barButtonItemImport.AccessibleName = null;
			this.barButtonItemImport.ActAsDropDown = true;
			this.barButtonItemImport.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
			resources.ApplyResources(this.barButtonItemImport, "barButtonItemImport");
			this.barButtonItemImport.DropDownControl = this.popupMenuImport;
			this.barButtonItemImport.Id = 4;
			this.barButtonItemImport.LargeGlyph = global::ContactLists.Properties.Resources.Import;
			this.barButtonItemImport.Name = "barButtonItemImport";
			// 
			// popupMenuImport
			// 
			this.popupMenuImport.ItemLinks.Add(this.barButtonItemImportAnyFile);
			this.popupMenuImport.ItemLinks.Add(this.barButtonItemImportTxt);
			this.popupMenuImport.ItemLinks.Add(this.barButtonItemImportDB);
			this.popupMenuImport.ItemLinks.Add(this.barButtonItemImportExcel);
			this.popupMenuImport.ItemLinks.Add(this.barButtonItemImportOutlook);
			this.popupMenuImport.ItemLinks.Add(this.barButtonItemImportWAB);
			this.popupMenuImport.Name = "popupMenuImport";
			this.popupMenuImport.Ribbon = this.ribbonControl1;
			// 
			// barButtonItemImportAnyFile
			// 
			this.barButtonItemImportAnyFile.AccessibleDescription = null;
			this.barButtonItemImportAnyFile.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemImportAnyFile, "barButtonItemImportAnyFile");
			this.barButtonItemImportAnyFile.Id = 16;
			this.barButtonItemImportAnyFile.Name = "barButtonItemImportAnyFile";
			this.barButtonItemImportAnyFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonImport_ItemClick);
			// 
			// barButtonItemImportTxt
			// 
			this.barButtonItemImportTxt.AccessibleDescription = null;
			this.barButtonItemImportTxt.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemImportTxt, "barButtonItemImportTxt");
			this.barButtonItemImportTxt.Id = 17;
			this.barButtonItemImportTxt.Name = "barButtonItemImportTxt";
			this.barButtonItemImportTxt.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonImport_ItemClick);
			// 
			// barButtonItemImportDB
			// 
			this.barButtonItemImportDB.AccessibleDescription = null;
			this.barButtonItemImportDB.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemImportDB, "barButtonItemImportDB");
			this.barButtonItemImportDB.Id = 18;
			this.barButtonItemImportDB.Name = "barButtonItemImportDB";
			this.barButtonItemImportDB.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonImport_ItemClick);
			// 
			// barButtonItemImportExcel
			// 
			this.barButtonItemImportExcel.AccessibleDescription = null;
			this.barButtonItemImportExcel.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemImportExcel, "barButtonItemImportExcel");
			this.barButtonItemImportExcel.Id = 19;
			this.barButtonItemImportExcel.Name = "barButtonItemImportExcel";
			this.barButtonItemImportExcel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonImport_ItemClick);
			// 
			// barButtonItemImportOutlook
			// 
			this.barButtonItemImportOutlook.AccessibleDescription = null;
			this.barButtonItemImportOutlook.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemImportOutlook, "barButtonItemImportOutlook");
			this.barButtonItemImportOutlook.Id = 20;
			this.barButtonItemImportOutlook.Name = "barButtonItemImportOutlook";
			this.barButtonItemImportOutlook.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonImport_ItemClick);
			// 
			// barButtonItemImportWAB
			// 
			this.barButtonItemImportWAB.AccessibleDescription = null;
			this.barButtonItemImportWAB.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemImportWAB, "barButtonItemImportWAB");
			this.barButtonItemImportWAB.Id = 21;
			this.barButtonItemImportWAB.Name = "barButtonItemImportWAB";
			this.barButtonItemImportWAB.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonImport_ItemClick);
			// 
			// barButtonItemExport
			// 
			this.barButtonItemExport.AccessibleDescription = null;
			this.barButtonItemExport.AccessibleName = null;
			this.barButtonItemExport.ActAsDropDown = true;
			this.barButtonItemExport.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
			resources.ApplyResources(this.barButtonItemExport, "barButtonItemExport");
			this.barButtonItemExport.DropDownControl = this.popupMenuExport;
			this.barButtonItemExport.Id = 5;
			this.barButtonItemExport.LargeGlyph = global::ContactLists.Properties.Resources.Export;
			this.barButtonItemExport.Name = "barButtonItemExport";
			// 
			// popupMenuExport
			// 
			this.popupMenuExport.ItemLinks.Add(this.barButtonItemExportTxt);
			this.popupMenuExport.ItemLinks.Add(this.barButtonItemExportDB);
			this.popupMenuExport.ItemLinks.Add(this.barButtonItemExportExcel);
			this.popupMenuExport.Name = "popupMenuExport";
			this.popupMenuExport.Ribbon = this.ribbonControl1;
			// 
			// barButtonItemExportTxt
			// 
			this.barButtonItemExportTxt.AccessibleDescription = null;
			this.barButtonItemExportTxt.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemExportTxt, "barButtonItemExportTxt");
			this.barButtonItemExportTxt.Id = 22;
			this.barButtonItemExportTxt.Name = "barButtonItemExportTxt";
			this.barButtonItemExportTxt.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonExport_ItemClick);
			// 
			// barButtonItemExportDB
			// 
			this.barButtonItemExportDB.AccessibleDescription = null;
			this.barButtonItemExportDB.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemExportDB, "barButtonItemExportDB");
			this.barButtonItemExportDB.Id = 23;
			this.barButtonItemExportDB.Name = "barButtonItemExportDB";
			this.barButtonItemExportDB.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonExport_ItemClick);
			// 
			// barButtonItemExportExcel
			// 
			this.barButtonItemExportExcel.AccessibleDescription = null;
			this.barButtonItemExportExcel.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemExportExcel, "barButtonItemExportExcel");
			this.barButtonItemExportExcel.Id = 24;
			this.barButtonItemExportExcel.Name = "barButtonItemExportExcel";
			this.barButtonItemExportExcel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonExport_ItemClick);
			// 
			// barButtonItemStart
			// 
			this.barButtonItemStart.AccessibleDescription = null;
			this.barButtonItemStart.AccessibleName = null;
			this.barButtonItemStart.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
			resources.ApplyResources(this.barButtonItemStart, "barButtonItemStart");
			this.barButtonItemStart.Id = 6;
			this.barButtonItemStart.LargeGlyph = global::ContactLists.Properties.Resources.Send;
			this.barButtonItemStart.Name = "barButtonItemStart";
			// 
			// barButtonItemStop
			// 
			this.barButtonItemStop.AccessibleDescription = null;
			this.barButtonItemStop.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemStop, "barButtonItemStop");
			this.barButtonItemStop.Enabled = false;
			this.barButtonItemStop.Id = 7;
			this.barButtonItemStop.LargeGlyph = global::ContactLists.Properties.Resources.stop;
			this.barButtonItemStop.Name = "barButtonItemStop";
			// 
			// barButtonItemClearResults
			// 
			this.barButtonItemClearResults.AccessibleDescription = null;
			this.barButtonItemClearResults.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemClearResults, "barButtonItemClearResults");
			this.barButtonItemClearResults.Id = 8;
			this.barButtonItemClearResults.LargeGlyph = global::ContactLists.Properties.Resources.Clear;
			this.barButtonItemClearResults.Name = "barButtonItemClearResults";
			// 
			// barButtonItemMonitor
			// 
			this.barButtonItemMonitor.AccessibleDescription = null;
			this.barButtonItemMonitor.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemMonitor, "barButtonItemMonitor");
			this.barButtonItemMonitor.Enabled = false;
			this.barButtonItemMonitor.Id = 9;
			this.barButtonItemMonitor.LargeGlyph = global::ContactLists.Properties.Resources.Monitoring;
			this.barButtonItemMonitor.Name = "barButtonItemMonitor";
			// 
			// barButtonItemStatistics
			// 
			this.barButtonItemStatistics.AccessibleDescription = null;
			this.barButtonItemStatistics.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemStatistics, "barButtonItemStatistics");
			this.barButtonItemStatistics.Id = 10;
			this.barButtonItemStatistics.LargeGlyph = global::ContactLists.Properties.Resources.Table;
			this.barButtonItemStatistics.Name = "barButtonItemStatistics";
			this.barButtonItemStatistics.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Click);
			// 
			// barButtonItemRemoveDuplicates
			// 
			this.barButtonItemRemoveDuplicates.AccessibleDescription = null;
			this.barButtonItemRemoveDuplicates.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemRemoveDuplicates, "barButtonItemRemoveDuplicates");
			this.barButtonItemRemoveDuplicates.Id = 11;
			this.barButtonItemRemoveDuplicates.LargeGlyph = global::ContactLists.Properties.Resources.Diplicates;
			this.barButtonItemRemoveDuplicates.Name = "barButtonItemRemoveDuplicates";
			this.barButtonItemRemoveDuplicates.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Click);
			// 
			// barButtonItemSubscription
			// 
			this.barButtonItemSubscription.AccessibleDescription = null;
			this.barButtonItemSubscription.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemSubscription, "barButtonItemSubscription");
			this.barButtonItemSubscription.Id = 12;
			this.barButtonItemSubscription.LargeGlyph = global::ContactLists.Properties.Resources.Subscription;
			this.barButtonItemSubscription.Name = "barButtonItemSubscription";
			this.barButtonItemSubscription.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Click);
			// 
			// barButtonItemTools
			// 
			this.barButtonItemTools.AccessibleDescription = null;
			this.barButtonItemTools.AccessibleName = null;
			this.barButtonItemTools.ActAsDropDown = true;
			this.barButtonItemTools.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
			resources.ApplyResources(this.barButtonItemTools, "barButtonItemTools");
			this.barButtonItemTools.DropDownControl = this.popupMenuTools;
			this.barButtonItemTools.Id = 13;
			this.barButtonItemTools.LargeGlyph = global::ContactLists.Properties.Resources.Tools;
			this.barButtonItemTools.Name = "barButtonItemTools";
			// 
			// popupMenuTools
			// 
			this.popupMenuTools.ItemLinks.Add(this.barButtonItemToolsMove);
			this.popupMenuTools.ItemLinks.Add(this.barButtonItemExtractDomains, true);
			this.popupMenuTools.ItemLinks.Add(this.barButtonItemExtractDuplicates);
			this.popupMenuTools.ItemLinks.Add(this.barButtonItemExtractNames);
			this.popupMenuTools.ItemLinks.Add(this.barButtonItemExtractSurplus);
			this.popupMenuTools.ItemLinks.Add(this.barButtonItemSplitList);
			this.popupMenuTools.ItemLinks.Add(this.barButtonItemExtractNumber);
			this.popupMenuTools.ItemLinks.Add(this.barButtonItemExtractSubscribed, true);
			this.popupMenuTools.ItemLinks.Add(this.barButtonItemExtractUnsubscribed);
			this.popupMenuTools.ItemLinks.Add(this.barButtonItemExtractGood, true);
			this.popupMenuTools.ItemLinks.Add(this.barButtonItemExtractBad);
			this.popupMenuTools.ItemLinks.Add(this.barButtonItemExtractSpecificStatus);
			this.popupMenuTools.ItemLinks.Add(this.barButtonItemMerge, true);
			this.popupMenuTools.ItemLinks.Add(this.barButtonItemIntersection);
			this.popupMenuTools.ItemLinks.Add(this.barButtonItemSubstract);
			this.popupMenuTools.Name = "popupMenuTools";
			this.popupMenuTools.Ribbon = this.ribbonControl1;
			// 
			// barButtonItemToolsMove
			// 
			this.barButtonItemToolsMove.AccessibleDescription = null;
			this.barButtonItemToolsMove.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemToolsMove, "barButtonItemToolsMove");
			this.barButtonItemToolsMove.Id = 25;
			this.barButtonItemToolsMove.Name = "barButtonItemToolsMove";
			this.barButtonItemToolsMove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonTools_ItemClick);
			// 
			// barButtonItemExtractDomains
			// 
			this.barButtonItemExtractDomains.AccessibleDescription = null;
			this.barButtonItemExtractDomains.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemExtractDomains, "barButtonItemExtractDomains");
			this.barButtonItemExtractDomains.Id = 27;
			this.barButtonItemExtractDomains.Name = "barButtonItemExtractDomains";
			this.barButtonItemExtractDomains.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonTools_ItemClick);
			// 
			// barButtonItemExtractDuplicates
			// 
			this.barButtonItemExtractDuplicates.AccessibleDescription = null;
			this.barButtonItemExtractDuplicates.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemExtractDuplicates, "barButtonItemExtractDuplicates");
			this.barButtonItemExtractDuplicates.Id = 26;
			this.barButtonItemExtractDuplicates.Name = "barButtonItemExtractDuplicates";
			this.barButtonItemExtractDuplicates.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonTools_ItemClick);
			// 
			// barButtonItemExtractNames
			// 
			this.barButtonItemExtractNames.AccessibleDescription = null;
			this.barButtonItemExtractNames.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemExtractNames, "barButtonItemExtractNames");
			this.barButtonItemExtractNames.Id = 28;
			this.barButtonItemExtractNames.Name = "barButtonItemExtractNames";
			this.barButtonItemExtractNames.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonTools_ItemClick);
			// 
			// barButtonItemExtractSurplus
			// 
			this.barButtonItemExtractSurplus.AccessibleDescription = null;
			this.barButtonItemExtractSurplus.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemExtractSurplus, "barButtonItemExtractSurplus");
			this.barButtonItemExtractSurplus.Id = 29;
			this.barButtonItemExtractSurplus.Name = "barButtonItemExtractSurplus";
			this.barButtonItemExtractSurplus.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonTools_ItemClick);
			// 
			// barButtonItemSplitList
			// 
			this.barButtonItemSplitList.AccessibleDescription = null;
			this.barButtonItemSplitList.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemSplitList, "barButtonItemSplitList");
			this.barButtonItemSplitList.Id = 30;
			this.barButtonItemSplitList.Name = "barButtonItemSplitList";
			this.barButtonItemSplitList.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonTools_ItemClick);
			// 
			// barButtonItemExtractNumber
			// 
			this.barButtonItemExtractNumber.AccessibleDescription = null;
			this.barButtonItemExtractNumber.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemExtractNumber, "barButtonItemExtractNumber");
			this.barButtonItemExtractNumber.Id = 31;
			this.barButtonItemExtractNumber.Name = "barButtonItemExtractNumber";
			this.barButtonItemExtractNumber.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonTools_ItemClick);
			// 
			// barButtonItemExtractSubscribed
			// 
			this.barButtonItemExtractSubscribed.AccessibleDescription = null;
			this.barButtonItemExtractSubscribed.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemExtractSubscribed, "barButtonItemExtractSubscribed");
			this.barButtonItemExtractSubscribed.Id = 32;
			this.barButtonItemExtractSubscribed.Name = "barButtonItemExtractSubscribed";
			this.barButtonItemExtractSubscribed.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonTools_ItemClick);
			// 
			// barButtonItemExtractUnsubscribed
			// 
			this.barButtonItemExtractUnsubscribed.AccessibleDescription = null;
			this.barButtonItemExtractUnsubscribed.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemExtractUnsubscribed, "barButtonItemExtractUnsubscribed");
			this.barButtonItemExtractUnsubscribed.Id = 33;
			this.barButtonItemExtractUnsubscribed.Name = "barButtonItemExtractUnsubscribed";
			this.barButtonItemExtractUnsubscribed.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonTools_ItemClick);
			// 
			// barButtonItemExtractGood
			// 
			this.barButtonItemExtractGood.AccessibleDescription = null;
			this.barButtonItemExtractGood.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemExtractGood, "barButtonItemExtractGood");
			this.barButtonItemExtractGood.Id = 34;
			this.barButtonItemExtractGood.Name = "barButtonItemExtractGood";
			this.barButtonItemExtractGood.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonTools_ItemClick);
			// 
			// barButtonItemExtractBad
			// 
			this.barButtonItemExtractBad.AccessibleDescription = null;
			this.barButtonItemExtractBad.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemExtractBad, "barButtonItemExtractBad");
			this.barButtonItemExtractBad.Id = 35;
			this.barButtonItemExtractBad.Name = "barButtonItemExtractBad";
			this.barButtonItemExtractBad.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonTools_ItemClick);
			// 
			// barButtonItemExtractSpecificStatus
			// 
			this.barButtonItemExtractSpecificStatus.AccessibleDescription = null;
			this.barButtonItemExtractSpecificStatus.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemExtractSpecificStatus, "barButtonItemExtractSpecificStatus");
			this.barButtonItemExtractSpecificStatus.Id = 36;
			this.barButtonItemExtractSpecificStatus.Name = "barButtonItemExtractSpecificStatus";
			this.barButtonItemExtractSpecificStatus.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonTools_ItemClick);
			// 
			// barButtonItemMerge
			// 
			this.barButtonItemMerge.AccessibleDescription = null;
			this.barButtonItemMerge.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemMerge, "barButtonItemMerge");
			this.barButtonItemMerge.Id = 37;
			this.barButtonItemMerge.Name = "barButtonItemMerge";
			this.barButtonItemMerge.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonTools_ItemClick);
			// 
			// barButtonItemIntersection
			// 
			this.barButtonItemIntersection.AccessibleDescription = null;
			this.barButtonItemIntersection.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemIntersection, "barButtonItemIntersection");
			this.barButtonItemIntersection.Id = 39;
			this.barButtonItemIntersection.Name = "barButtonItemIntersection";
			this.barButtonItemIntersection.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonTools_ItemClick);
			// 
			// barButtonItemSubstract
			// 
			this.barButtonItemSubstract.AccessibleDescription = null;
			this.barButtonItemSubstract.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemSubstract, "barButtonItemSubstract");
			this.barButtonItemSubstract.Id = 38;
			this.barButtonItemSubstract.Name = "barButtonItemSubstract";
			this.barButtonItemSubstract.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonTools_ItemClick);
			// 
			// barButtonItemSwitchDB
			// 
			this.barButtonItemSwitchDB.AccessibleDescription = null;
			this.barButtonItemSwitchDB.AccessibleName = null;
			this.barButtonItemSwitchDB.ActAsDropDown = true;
			this.barButtonItemSwitchDB.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
			resources.ApplyResources(this.barButtonItemSwitchDB, "barButtonItemSwitchDB");
			this.barButtonItemSwitchDB.DropDownControl = this.popupMenuSwitchDatabase;
			this.barButtonItemSwitchDB.Id = 14;
			this.barButtonItemSwitchDB.LargeGlyph = global::ContactLists.Properties.Resources.ContactList;
			this.barButtonItemSwitchDB.Name = "barButtonItemSwitchDB";
			// 
			// popupMenuSwitchDatabase
			// 
			this.popupMenuSwitchDatabase.Name = "popupMenuSwitchDatabase";
			this.popupMenuSwitchDatabase.Ribbon = this.ribbonControl1;
			this.popupMenuSwitchDatabase.Popup += new System.EventHandler(this.popupMenuSwitchDatabase_Popup);
			// 
			// barButtonItemSettings
			// 
			this.barButtonItemSettings.AccessibleDescription = null;
			this.barButtonItemSettings.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemSettings, "barButtonItemSettings");
			this.barButtonItemSettings.Id = 15;
			this.barButtonItemSettings.LargeGlyph = global::ContactLists.Properties.Resources.Settings;
			this.barButtonItemSettings.Name = "barButtonItemSettings";
			this.barButtonItemSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Click);
			// 
			// barButtonItemRegister
			// 
			this.barButtonItemRegister.AccessibleDescription = null;
			this.barButtonItemRegister.AccessibleName = null;
			resources.ApplyResources(this.barButtonItemRegister, "barButtonItemRegister");
			this.barButtonItemRegister.Id = 40;
			this.barButtonItemRegister.LargeGlyph = global::ContactLists.Properties.Resources.help;
			this.barButtonItemRegister.Name = "barButtonItemRegister";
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
			this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemNew);
			this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemEdit);
			this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemDelete);
			this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemClear);
			this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemImport, true);
			this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemExport);
			this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemStart, true);
			this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemStop);
			this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemClearResults);
			this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemMonitor);
			this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemStatistics);
			this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemRemoveDuplicates, true);
			this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemSubscription);
			this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemTools);
			this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemSwitchDB);
			this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemSettings, true);
			this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemRegister, true);
			this.ribbonPageGroup1.Name = "ribbonPageGroup1";
			this.ribbonPageGroup1.ShowCaptionButton = false;
			// 
			// splitter2
			// 
			this.splitter2.AccessibleDescription = null;
			this.splitter2.AccessibleName = null;
			resources.ApplyResources(this.splitter2, "splitter2");
			this.splitter2.BackgroundImage = null;
			this.splitter2.Font = null;
			this.splitter2.Name = "splitter2";
			this.splitter2.TabStop = false;
			// 
			// splitter1
			// 
			this.splitter1.AccessibleDescription = null;
			this.splitter1.AccessibleName = null;
			resources.ApplyResources(this.splitter1, "splitter1");
			this.splitter1.BackgroundImage = null;
			this.splitter1.Font = null;
			this.splitter1.Name = "splitter1";
			this.splitter1.TabStop = false;
			// 
			// contactListBox
			// 
			this.contactListBox.AccessibleDescription = null;
			this.contactListBox.AccessibleName = null;
			resources.ApplyResources(this.contactListBox, "contactListBox");
			this.contactListBox.BackgroundImage = null;
			this.contactListBox.Name = "contactListBox";
			// 
			// ContactListsBox
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Controls.Add(this.contactListBox);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panelTop);
			this.Name = "ContactListsBox";
			this.SizeChanged += new System.EventHandler(this.ContactListsBox_SizeChanged);
			this.panelTop.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridControlLists)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewLists)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ribbonControl1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuImport)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuExport)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuTools)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuSwitchDatabase)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Entry point that attaches a Lists object; it runs again after a database switch and
		/// after commands that create lists, so each step rebuilds its output from scratch.
		/// </summary>
		public void Bind(Lists lists)
		{
			try
			{
				this.lists = lists;
				// The switch menu is rebuilt before the grid; an exception from either step is
				// passed to ExMgr.Error and not rethrown.
				LoadContactsDatabases();
				Update();
			}
			catch(Exception ex)
			{
				ExMgr.Error(ex);
			}
		}

		public void LoadContactsDatabases()
		{
            // Clearing first keeps repeated Bind calls from adding a second copy of each database
            // entry.
            popupMenuSwitchDatabase.ItemLinks.Clear();
			for (int i = 0; i < lists.ContactsDatabases.Count; i++)
			{
				try
				{
					ContactsDatabase contactsDatabase = lists.ContactsDatabases[i];
					DevExpress.XtraBars.BarCheckItem barCheckItemContactsDatabase = new DevExpress.XtraBars.BarCheckItem();
					// The caption doubles as the lookup key: subitem_Click and the popup handler
					// find the database by this text.
					barCheckItemContactsDatabase.Caption = contactsDatabase.Name;
					barCheckItemContactsDatabase.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(subitem_Click);
					popupMenuSwitchDatabase.ItemLinks.Add(barCheckItemContactsDatabase);
				}
				catch(Exception ex)
				{
					// A failure on one database raises an alert and the loop continues with the
					// next one.
					ExMgr.Alert(ex);
				}
			}
		}

		private void subitem_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				//switch to new database
				ContactsDatabase contactsDatabase = lists.ContactsDatabases[e.Item.Caption];

				// The new current database is saved before the old one is closed and the new one
				// opened; Bind then reloads the menu and the grid from the reopened lists.
				lists.ContactsDatabases.Current = contactsDatabase;
				lists.ContactsDatabases.Serialize();

				lists.Close();
				lists.Open(contactsDatabase);
				
				//reset lists
				Bind(lists);
			}
			catch(Exception ex)
			{
				ExMgr.Alert(ex);
			}
		}

		public void Update()
		{
			try
			{
				// Rebuilds every row. Any list named Recycle is skipped inside the loop, and
				// lists.Recycle is added once at the end, so the recycle list is always the last
				// row; for lists A, Recycle, B the rows come out A, B, Recycle.
				dtLists.Rows.Clear();
				
				for (int i = 0; i < lists.Count; i++)
				{
					if (lists[i].Name != "Recycle")
					{
						dtLists.Rows.Add(CreateListRow(lists[i], false));
					}
				}
				dtLists.Rows.Add(CreateListRow(lists.Recycle, true));
				// Assigning the table again makes the grid show the refilled rows.
				gridControlLists.DataSource = dtLists;
			}
			catch(Exception ex)
			{
				ExMgr.Alert(ex);
			}
		}

		/// <summary>
		/// Builds one row in dtLists column order. The Image value 0 or 1 picks between the two
		/// items of the image combo box, so only the recycle row gets the second icon.
		/// </summary>
		private object[] CreateListRow(List list, bool isRecycle)
		{
			object[] row = new object[4];
			if (isRecycle)
			{
				row[0] = 1;
			}
			else
			{
				row[0] = 0;
			}

			row[1] = list.Name;
			row[2] = list.Count.ToString();
			row[3] = list.Comments;
			return row;
		}
		//this method allows to update only count control without reloading everything
		public void UpdateCount()
		{
			try
			{
				// Changes only the Count cell of the cached row. Any exception is swallowed, so a
				// call made before any row has been focused (row still null) leaves the grid
				// unchanged.
				row["Count"] = lists[GetListName()].Count.ToString();
			}
			catch(Exception)
			{
			}
		}

		public void ThreadSafeUpdate()
		{
			try
			{
				// Control.Invoke runs Update on the main form's UI thread and blocks the caller
				// until Update returns.
				StaticCommon.MainForm.Invoke(handleOnRefresh);
			}
			catch(Exception ex)
			{
				ExMgr.Alert(ex);
			}
		}

		private void gridViewLists_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
		{
			try
			{
				rowIndex = e.FocusedRowHandle;
				// A negative handle means no data row is focused (for example, the grid is empty),
				// so the lower control is unbound.
				if (rowIndex >= 0)
				{
					Refresh();
				}
				else
				{
					contactListBox.Unbind(null);
				}
			}
			catch (Exception ex)
			{
				ExMgr.Alert(ex);
			}
		}

		public void Refresh()
		{
			// GetRow returns a DataRowView because the grid is bound to a DataTable; its Row is
			// cached first because GetListName reads it.
			row = (
				(((DevExpress.XtraGrid.Views.Grid.GridView)(gridViewLists)).GetRow(rowIndex) 
				as System.Data.DataRowView)).Row;
			listName = GetListName();
			List l = lists[listName];
			StaticLists.ListManager.SelectedList = l;			

			UpdateToolBar(StaticLists.ListManager.SelectedList);
			// The lower control receives the same list that was just made SelectedList, together
			// with this control.
			contactListBox.Bind(StaticLists.ListManager.SelectedList, this, null);
		}

		private string GetListName()
		{
			return row["Name"].ToString();
		}

		private void ContactListsBox_SizeChanged(object sender, System.EventArgs e)
		{
		}

		private void MoveList()
		{
			try
			{
				List list = null;
				list = StaticLists.ListManager.MoveList();
				if (list != null)
				{
					Update();
					SelectList(list);				
				}
			}
			catch (Exception ex)
			{
				ExMgr.Error(ex);
			}
		}

		public void SelectList(List list)
		{
			if (list == null)
			{
				return;
			}
			
			// The table index i is used as the grid row handle, which assumes the grid shows rows
			// in table order. Setting FocusedRowHandle normally raises FocusedRowChanged, and that
			// event runs Refresh.
			for (int i = 0; i < dtLists.Rows.Count; i++)
			{
				if (object.Equals(dtLists.Rows[i]["Name"], list.Name))
				{
					gridViewLists.FocusedRowHandle = i;
					return;
				}	
			}
		}

		public void UpdateToolBar(List list)
		{
			// The recycle list cannot be edited or deleted, and its Clear button is relabelled.
			// Clearing it removes the addresses, while clearing any other list moves them to
			// Recycle.
			if (list.Name == "Recycle")
			{
				barButtonItemDelete.Enabled = false;
				barButtonItemEdit.Enabled = false;
				barButtonItemClear.Caption = ContactLists.Properties.messages.Clear;
				barButtonItemClear.Description = ContactLists.Properties.messages.Remove_all_addresses;
			}
			else
			{
				barButtonItemDelete.Enabled = true;
				barButtonItemEdit.Enabled = true;
				barButtonItemClear.Caption = ContactLists.Properties.messages.Recycle;
				barButtonItemClear.Description = ContactLists.Properties.messages.Remove_all_addresses_to_Recycle;
			}
		}

		private void barButtonItem_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				if (e.Item == barButtonItemNew)
				{
					List list = StaticLists.ListManager.NewList();
					if (list != null)
					{
						// Bind then rebuilds the whole table from lists, and SelectList focuses
						// the new list's row.
						dtLists.Rows.Add(CreateListRow(list, false));
						Bind(StaticLists.Lists);
						SelectList(list);
					}		
				}
				else if (e.Item == barButtonItemEdit)
				{
					// The in-use check runs only when both callbacks are set; if either is null,
					// editing goes ahead without it.
					if (lists.isUsed != null && lists.isUsedByOptIn != null)
					{
						if (lists.isUsed(listName) ||  lists.isUsedByOptIn(listName))
						{
							Dialogs.ThreadSafeWarning(this, ContactLists.Properties.messages.List_is_in_use_);
							return;
						}		
					}
					if (StaticLists.ListManager.EditList(lists[listName]))
					{
						// Patches the Name and Description cells in place and updates listName, so
						// later commands address the list under its new name.
						row["Name"] = listName = StaticLists.ListManager.SelectedList.Name;
						row["Description"] = StaticLists.ListManager.SelectedList.Comments;
					}
				}
				else if (e.Item == barButtonItemDelete)
				{
					if (lists.isUsed != null && lists.isUsedByOptIn != null)
					{
						if (lists.isUsed(listName) || lists.isUsedByOptIn(listName))
						{
							Dialogs.ThreadSafeWarning(this, ContactLists.Properties.messages.List_is_in_use_);
							return;
						}		
					}

					if (StaticLists.ListManager.RemoveList(listName))
					{
						// Removing the row usually moves focus, which raises FocusedRowChanged and
						// changes rowIndex. If rowIndex is unchanged, the handler is called by
						// hand. Example: with rows A, B, C and B focused at handle 1, removing B
						// moves C to handle 1; focus may stay on handle 1 with no event, and the
						// manual call rebinds to C.
						int n = rowIndex;
						dtLists.Rows.Remove(row);
						//row was not removed, simulated changed event
						if (n == rowIndex)
						{
							gridViewLists_FocusedRowChanged(null, 
								new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs(0, rowIndex));
						}
					}
				}
				else if (e.Item == barButtonItemSubscription)
				{
					StaticLists.ListManager.ManageSubscription();
					// Re-reads the focused row so that the toolbar and the contents show the
					// changed subscription state.
					Refresh();
				}
				else if (e.Item == barButtonItemClear)
				{
					StaticLists.ListManager.Clear();
					// Only the count cell and the contents pane are refreshed; the rest of the
					// grid stays as it is.
					UpdateCount();
					contactListBox.Bind(StaticLists.ListManager.SelectedList, this, null);
				}
				else if (e.Item == barButtonItemRemoveDuplicates)
				{
					// The selected list is captured first because Bind rebuilds the grid and focus
					// is lost. It is reselected afterwards.
					List selectedList = StaticLists.ListManager.SelectedList;
					StaticLists.ListManager.ExtractDublicates();
					Bind(StaticLists.Lists);
					SelectList(selectedList);
				}
				else if (e.Item == barButtonItemStatistics)
				{
					ListsStatisticsDlg statisticsDlg = new ListsStatisticsDlg();
					statisticsDlg.Open(StaticLists.ListManager.SelectedList);
				}
			}
			catch(Exception ex)
			{
				ExMgr.Error(ex);
			}
		}

		private void popupMenuSwitchDatabase_Popup(object sender, System.EventArgs e)
		{
			// Check marks are recomputed each time the menu opens; only entries whose caption
			// equals the current database's name are checked.
			foreach (DevExpress.XtraBars.BarItemLink link in popupMenuSwitchDatabase.ItemLinks)
			{
				((DevExpress.XtraBars.BarCheckItem)link.Item).Checked = (link.Item.Caption == lists.ContactsDatabases.Current.Name);
			}
		}

		private void barButtonImport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				if (e.Item == barButtonItemImportDB)
				{
					StaticLists.ListManager.ImportDB();
				}
				else if (e.Item == barButtonItemImportExcel)
				{
					StaticLists.ListManager.ImportExcel();
				}
				else if (e.Item == barButtonItemImportOutlook)
				{
					StaticLists.ListManager.ImportOutlook();
				}
				else if (e.Item == barButtonItemImportWAB)
				{
					StaticLists.ListManager.ImportWAB();
				}
				else if (e.Item == barButtonItemImportTxt)
				{
					StaticLists.ListManager.ImportFromTextFile();
				}
				else if (e.Item == barButtonItemImportAnyFile)
				{
					StaticLists.ListManager.ImportFromAnyFile();
				}

				// Runs after every import choice. If a list is selected, the grid is rebuilt and
				// that list is refocused, so new rows and counts appear.
				List list = StaticLists.ListManager.SelectedList;

				if (list != null)
				{
					Update();
					SelectList(list);				
				}
			}
			catch (Exception ex)
			{
				ExMgr.Error(ex);
			}
		}

		private void barButtonExport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// There is no local exception handler and no grid refresh, since exporting does not
			// change the lists shown here.
			if (e.Item == barButtonItemExportDB)
			{
				StaticLists.ListManager.ExportDB();
			}
			else if (e.Item == barButtonItemExportExcel)
			{
				StaticLists.ListManager.ExportExcel();
			}
			else if (e.Item == barButtonItemExportTxt)
			{
				StaticLists.ListManager.ExportToTextFile();
			}
		}

		private void barButtonTools_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Each extract or set command returns the list it produced, or null when nothing was
			// produced. Move refreshes itself inside MoveList, so list stays null in that case.
			List list = null;
			if (e.Item == barButtonItemToolsMove)
			{
				MoveList();
			}
			else if (e.Item == barButtonItemExtractDuplicates)
			{
				list = StaticLists.ListManager.ExtractDublicates();
			}
			else if (e.Item == barButtonItemExtractSurplus)
			{
				list = StaticLists.ListManager.ExtractSurplus();
			}
			else if (e.Item == barButtonItemExtractDomains)
			{
				list = StaticLists.ListManager.ExtractFromDomain();
			}
			else if (e.Item == barButtonItemExtractNames)
			{
				list = StaticLists.ListManager.ExtractNames();			
			}
			else if (e.Item == barButtonItemExtractSubscribed)
			{
				list = StaticLists.ListManager.ExtractSubscribedEmails();
			}
			else if (e.Item == barButtonItemExtractUnsubscribed)
			{
				list = StaticLists.ListManager.ExtractUnsubscribedEmails();
			}
			else if (e.Item == barButtonItemExtractGood)
			{
				list = StaticLists.ListManager.ExtractGoodEmails();
			}
			else if (e.Item == barButtonItemExtractBad)
			{
				list = StaticLists.ListManager.ExtractBadEmails();
			}
			else if (e.Item == barButtonItemExtractNumber)
			{
				list = StaticLists.ListManager.ExtractExactNumber();
			}
			else if (e.Item == barButtonItemExtractSpecificStatus)
			{
				list = StaticLists.ListManager.ExtractSpecificStatus();
			}
			else if (e.Item == barButtonItemIntersection)
			{
				list = StaticLists.ListManager.Intersection();
			}
			else if (e.Item == barButtonItemMerge)
			{
				list = StaticLists.ListManager.MergeLists();
			}
			else if (e.Item == barButtonItemSubstract)
			{
				list = StaticLists.ListManager.SubstractList();
			}
			else if (e.Item == barButtonItemSplitList)
			{
				list = StaticLists.ListManager.SplitList();
			}

			if(list != null)
			{
				// A new list is shown by rebuilding everything and then focusing it, which runs
				// Refresh for that list.
				Bind(StaticLists.Lists);

				SelectList(list);
			}
		}

		/// <summary>
		/// Signature matches the parameterless Update, the only method bound to it.
		/// </summary>
		private delegate void DelegateOnRefresh();
	}
}
