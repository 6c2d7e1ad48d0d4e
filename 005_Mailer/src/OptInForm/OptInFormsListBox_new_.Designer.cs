namespace Mailer.OptInForm
{
    partial class OptInFormsListBox
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptInFormsListBox));
            this.ribbonControl = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.barButtonItemAdd = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemEdit = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemRemove = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemGenerate = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenuGenerate = new DevExpress.XtraBars.PopupMenu();
            this.barButtonItemGenerateHtml = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemGenerateWordpress = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemUpdate = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnListName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.emailListBox = new Common.EmailListBox();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuGenerate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            this.SuspendLayout();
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
            this.barButtonItemGenerate,
            this.barButtonItemUpdate,
            this.barButtonItemGenerateHtml,
            this.barButtonItemGenerateWordpress});
            resources.ApplyResources(this.ribbonControl, "ribbonControl");
            this.ribbonControl.MaxItemId = 8;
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
            this.barButtonItemAdd.LargeGlyph = global::Mailer.Properties.Resources.New;
            this.barButtonItemAdd.Name = "barButtonItemAdd";
            this.barButtonItemAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAdd_ItemClick);
            // 
            // barButtonItemEdit
            // 
            resources.ApplyResources(this.barButtonItemEdit, "barButtonItemEdit");
            this.barButtonItemEdit.Id = 1;
            this.barButtonItemEdit.LargeGlyph = global::Mailer.Properties.Resources.Edit;
            this.barButtonItemEdit.Name = "barButtonItemEdit";
            this.barButtonItemEdit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemEdit_ItemClick);
            // 
            // barButtonItemRemove
            // 
            resources.ApplyResources(this.barButtonItemRemove, "barButtonItemRemove");
            this.barButtonItemRemove.Id = 2;
            this.barButtonItemRemove.LargeGlyph = global::Mailer.Properties.Resources.Delete;
            this.barButtonItemRemove.Name = "barButtonItemRemove";
            this.barButtonItemRemove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemRemove_ItemClick);
            // 
            // barButtonItemGenerate
            // 
            this.barButtonItemGenerate.ActAsDropDown = true;
            this.barButtonItemGenerate.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.barButtonItemGenerate, "barButtonItemGenerate");
            this.barButtonItemGenerate.DropDownControl = this.popupMenuGenerate;
            this.barButtonItemGenerate.Id = 4;
            this.barButtonItemGenerate.LargeGlyph = global::Mailer.Properties.Resources.Settings;
            this.barButtonItemGenerate.Name = "barButtonItemGenerate";
            // 
            // popupMenuGenerate
            // 
            this.popupMenuGenerate.ItemLinks.Add(this.barButtonItemGenerateHtml);
            this.popupMenuGenerate.ItemLinks.Add(this.barButtonItemGenerateWordpress);
            this.popupMenuGenerate.Name = "popupMenuGenerate";
            this.popupMenuGenerate.Ribbon = this.ribbonControl;
            // 
            // barButtonItemGenerateHtml
            // 
            resources.ApplyResources(this.barButtonItemGenerateHtml, "barButtonItemGenerateHtml");
            this.barButtonItemGenerateHtml.Id = 6;
            this.barButtonItemGenerateHtml.Name = "barButtonItemGenerateHtml";
            this.barButtonItemGenerateHtml.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemGenerate_Click);
            // 
            // barButtonItemGenerateWordpress
            // 
            resources.ApplyResources(this.barButtonItemGenerateWordpress, "barButtonItemGenerateWordpress");
            this.barButtonItemGenerateWordpress.Id = 7;
            this.barButtonItemGenerateWordpress.Name = "barButtonItemGenerateWordpress";
            this.barButtonItemGenerateWordpress.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemGenerate_Click);
            // 
            // barButtonItemUpdate
            // 
            resources.ApplyResources(this.barButtonItemUpdate, "barButtonItemUpdate");
            this.barButtonItemUpdate.Id = 5;
            this.barButtonItemUpdate.LargeGlyph = global::Mailer.Properties.Resources.Import;
            this.barButtonItemUpdate.Name = "barButtonItemUpdate";
            this.barButtonItemUpdate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemUpdate_ItemClick);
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
            this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemGenerate, true);
            this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemUpdate);
            this.ribbonPageGroup1.Name = "ribbonPageGroup1";
            this.ribbonPageGroup1.ShowCaptionButton = false;
            // 
            // gridControl
            // 
            resources.ApplyResources(this.gridControl, "gridControl");
            this.gridControl.MainView = this.gridView;
            this.gridControl.MenuManager = this.ribbonControl;
            this.gridControl.Name = "gridControl";
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnID,
            this.gridColumnName,
            this.gridColumnListName});
            this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gridView.GridControl = this.gridControl;
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.Editable = false;
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsCustomization.AllowSort = false;
            this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView_FocusedRowChanged);
            // 
            // gridColumnID
            // 
            resources.ApplyResources(this.gridColumnID, "gridColumnID");
            this.gridColumnID.FieldName = "ID";
            this.gridColumnID.Name = "gridColumnID";
            // 
            // gridColumnName
            // 
            resources.ApplyResources(this.gridColumnName, "gridColumnName");
            this.gridColumnName.FieldName = "Name";
            this.gridColumnName.Name = "gridColumnName";
            // 
            // gridColumnListName
            // 
            resources.ApplyResources(this.gridColumnListName, "gridColumnListName");
            this.gridColumnListName.FieldName = "ListName";
            this.gridColumnListName.Name = "gridColumnListName";
            // 
            // emailListBox
            // 
            resources.ApplyResources(this.emailListBox, "emailListBox");
            this.emailListBox.LogVisible = true;
            this.emailListBox.Name = "emailListBox";
            // 
            // OptInFormsListBox
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.emailListBox);
            this.Controls.Add(this.gridControl);
            this.Controls.Add(this.ribbonControl);
            this.Name = "OptInFormsListBox";
            this.Resize += new System.EventHandler(this.OptInFormsListBoxNew_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuGenerate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAdd;
        private DevExpress.XtraBars.BarButtonItem barButtonItemEdit;
        private DevExpress.XtraBars.BarButtonItem barButtonItemRemove;
        private DevExpress.XtraBars.BarButtonItem barButtonItemGenerate;
        private DevExpress.XtraBars.BarButtonItem barButtonItemUpdate;
        private DevExpress.XtraGrid.GridControl gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        public Common.EmailListBox emailListBox;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnID;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnName;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnListName;
        private DevExpress.XtraBars.BarButtonItem barButtonItemGenerateHtml;
        private DevExpress.XtraBars.BarButtonItem barButtonItemGenerateWordpress;
        private DevExpress.XtraBars.PopupMenu popupMenuGenerate;

    }
}
