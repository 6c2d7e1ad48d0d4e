namespace BounceEmailProcessor.Rules.Forms
{
  partial class BouncedRulesBox
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ImageList imageList;
    public System.Windows.Forms.ListView listViewRules;
    private System.Windows.Forms.Panel panelBottom;
    private System.Windows.Forms.ToolTip toolTip;
    private System.Windows.Forms.Button buttonAdd;
    private System.Windows.Forms.Button buttonDelete;
    private System.Windows.Forms.Button buttonEdit;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.ColumnHeader columnHeader1;
    private System.Windows.Forms.ColumnHeader columnHeader2;
    private System.Windows.Forms.ColumnHeader columnHeader3;
    private System.Windows.Forms.ColumnHeader columnHeader4;
    private System.Windows.Forms.Button buttonSetDefault;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BouncedRulesBox));
      this.imageList = new System.Windows.Forms.ImageList(this.components);
      this.listViewRules = new System.Windows.Forms.ListView();
      this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
      this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
      this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
      this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
      this.panelBottom = new System.Windows.Forms.Panel();
      this.buttonSetDefault = new System.Windows.Forms.Button();
      this.buttonAdd = new System.Windows.Forms.Button();
      this.buttonDelete = new System.Windows.Forms.Button();
      this.buttonEdit = new System.Windows.Forms.Button();
      this.label10 = new System.Windows.Forms.Label();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.panelBottom.SuspendLayout();
      this.SuspendLayout();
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
      // 
      // listViewRules
      // 
      this.listViewRules.AccessibleDescription = null;
      this.listViewRules.AccessibleName = null;
      resources.ApplyResources(this.listViewRules, "listViewRules");
      this.listViewRules.BackgroundImage = null;
      this.listViewRules.CheckBoxes = true;
      this.listViewRules.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
      this.listViewRules.Font = null;
      this.listViewRules.FullRowSelect = true;
      this.listViewRules.HideSelection = false;
      this.listViewRules.MultiSelect = false;
      this.listViewRules.Name = "listViewRules";
      this.toolTip.SetToolTip(this.listViewRules, resources.GetString("listViewRules.ToolTip"));
      this.listViewRules.UseCompatibleStateImageBehavior = false;
      this.listViewRules.View = System.Windows.Forms.View.Details;
      this.listViewRules.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listViewRules_ItemChecked);
      // 
      // columnHeader1
      // 
      resources.ApplyResources(this.columnHeader1, "columnHeader1");
      // 
      // columnHeader2
      // 
      resources.ApplyResources(this.columnHeader2, "columnHeader2");
      // 
      // columnHeader3
      // 
      resources.ApplyResources(this.columnHeader3, "columnHeader3");
      // 
      // columnHeader4
      // 
      resources.ApplyResources(this.columnHeader4, "columnHeader4");
      // 
      // panelBottom
      // 
      this.panelBottom.AccessibleDescription = null;
      this.panelBottom.AccessibleName = null;
      resources.ApplyResources(this.panelBottom, "panelBottom");
      this.panelBottom.BackgroundImage = null;
      this.panelBottom.Controls.Add(this.buttonSetDefault);
      this.panelBottom.Controls.Add(this.buttonAdd);
      this.panelBottom.Controls.Add(this.buttonDelete);
      this.panelBottom.Controls.Add(this.buttonEdit);
      this.panelBottom.Font = null;
      this.panelBottom.Name = "panelBottom";
      this.toolTip.SetToolTip(this.panelBottom, resources.GetString("panelBottom.ToolTip"));
      // 
      // buttonSetDefault
      // 
      this.buttonSetDefault.AccessibleDescription = null;
      this.buttonSetDefault.AccessibleName = null;
      resources.ApplyResources(this.buttonSetDefault, "buttonSetDefault");
      this.buttonSetDefault.BackgroundImage = null;
      this.buttonSetDefault.Font = null;
      this.buttonSetDefault.Name = "buttonSetDefault";
      this.toolTip.SetToolTip(this.buttonSetDefault, resources.GetString("buttonSetDefault.ToolTip"));
      this.buttonSetDefault.Click += new System.EventHandler(this.buttonSetDefault_Click);
      // 
      // buttonAdd
      // 
      this.buttonAdd.AccessibleDescription = null;
      this.buttonAdd.AccessibleName = null;
      resources.ApplyResources(this.buttonAdd, "buttonAdd");
      this.buttonAdd.BackgroundImage = null;
      this.buttonAdd.Font = null;
      this.buttonAdd.ImageList = this.imageList;
      this.buttonAdd.Name = "buttonAdd";
      this.toolTip.SetToolTip(this.buttonAdd, resources.GetString("buttonAdd.ToolTip"));
      this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
      // 
      // buttonDelete
      // 
      this.buttonDelete.AccessibleDescription = null;
      this.buttonDelete.AccessibleName = null;
      resources.ApplyResources(this.buttonDelete, "buttonDelete");
      this.buttonDelete.BackgroundImage = null;
      this.buttonDelete.Font = null;
      this.buttonDelete.ImageList = this.imageList;
      this.buttonDelete.Name = "buttonDelete";
      this.toolTip.SetToolTip(this.buttonDelete, resources.GetString("buttonDelete.ToolTip"));
      this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
      // 
      // buttonEdit
      // 
      this.buttonEdit.AccessibleDescription = null;
      this.buttonEdit.AccessibleName = null;
      resources.ApplyResources(this.buttonEdit, "buttonEdit");
      this.buttonEdit.BackgroundImage = null;
      this.buttonEdit.Font = null;
      this.buttonEdit.ImageList = this.imageList;
      this.buttonEdit.Name = "buttonEdit";
      this.toolTip.SetToolTip(this.buttonEdit, resources.GetString("buttonEdit.ToolTip"));
      this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
      // 
      // label10
      // 
      this.label10.AccessibleDescription = null;
      this.label10.AccessibleName = null;
      resources.ApplyResources(this.label10, "label10");
      this.label10.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.label10.Font = null;
      this.label10.Name = "label10";
      this.toolTip.SetToolTip(this.label10, resources.GetString("label10.ToolTip"));
      // 
      // BouncedRulesBox
      // 
      this.AccessibleDescription = null;
      this.AccessibleName = null;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackgroundImage = null;
      this.Controls.Add(this.listViewRules);
      this.Controls.Add(this.panelBottom);
      this.Controls.Add(this.label10);
      this.Font = null;
      this.Name = "BouncedRulesBox";
      this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
      this.panelBottom.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
