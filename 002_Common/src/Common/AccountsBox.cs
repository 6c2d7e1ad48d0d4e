/*
 * Shows a collection of Account objects as a checkable two-column list of host and user, and edits
 * that collection in place through dialog boxes. Open must be called first to hand over the
 * collection, and Refresh rebuilds every row from it. Row positions are used directly as indexes
 * into the collection, so each handler changes the list and the collection at the same position.
 * The toolbar dispatches to the same handlers as the hidden button panel, and each row's check box
 * is mirrored into Account.Checked.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using Common;

namespace Common
{
  public class AccountsBox : System.Windows.Forms.UserControl
  {
    private System.Windows.Forms.Button buttonEdit;
    private System.Windows.Forms.Button buttonRemove;
    private System.Windows.Forms.Button buttonAdd;
    private System.Windows.Forms.ToolBar toolBar;
    private System.Windows.Forms.ToolBarButton toolBarButtonEdit;
    public System.Windows.Forms.ListView listView;
    private System.Windows.Forms.ToolBarButton toolBarButtonAdd;
    private System.Windows.Forms.ToolBarButton toolBarButtonRemove;
    private System.Windows.Forms.ToolBarButton toolBarButtonSeparator;
    private System.Windows.Forms.ToolBarButton toolBarButtonImport;
    private System.Windows.Forms.ImageList imageList;
    private Panel panelButtons;
    private ColumnHeader columnHeaderServer;
    private ColumnHeader columnHeaderUser;
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// The edited collection, shared with the caller of Open; account and item are scratch fields
    /// reused by the handlers.
    /// </summary>
    public Accounts accounts;
    private Account account;
    private ListViewItem item;

    public AccountsBox()
    {
      InitializeComponent();
    }

    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null) 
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
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AccountsBox));
      this.panelButtons = new System.Windows.Forms.Panel();
      this.buttonEdit = new System.Windows.Forms.Button();
      this.imageList = new System.Windows.Forms.ImageList(this.components);
      this.buttonRemove = new System.Windows.Forms.Button();
      this.buttonAdd = new System.Windows.Forms.Button();
      this.toolBar = new System.Windows.Forms.ToolBar();
      this.toolBarButtonAdd = new System.Windows.Forms.ToolBarButton();
      this.toolBarButtonEdit = new System.Windows.Forms.ToolBarButton();
      this.toolBarButtonRemove = new System.Windows.Forms.ToolBarButton();
      this.toolBarButtonSeparator = new System.Windows.Forms.ToolBarButton();
      this.toolBarButtonImport = new System.Windows.Forms.ToolBarButton();
      this.listView = new System.Windows.Forms.ListView();
      this.columnHeaderServer = new System.Windows.Forms.ColumnHeader();
      this.columnHeaderUser = new System.Windows.Forms.ColumnHeader();
      this.panelButtons.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelButtons
      // 
      this.panelButtons.Controls.Add(this.buttonEdit);
      this.panelButtons.Controls.Add(this.buttonRemove);
      this.panelButtons.Controls.Add(this.buttonAdd);
      this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panelButtons.Location = new System.Drawing.Point(0, 230);
      this.panelButtons.Name = "panelButtons";
      this.panelButtons.Size = new System.Drawing.Size(364, 29);
      this.panelButtons.TabIndex = 3;
      this.panelButtons.Visible = false;
      // 
      // buttonEdit
      // 
      this.buttonEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.buttonEdit.ImageIndex = 1;
      this.buttonEdit.ImageList = this.imageList;
      this.buttonEdit.Location = new System.Drawing.Point(75, 3);
      this.buttonEdit.Name = "buttonEdit";
      this.buttonEdit.Size = new System.Drawing.Size(74, 23);
      this.buttonEdit.TabIndex = 35;
      this.buttonEdit.Text = "Edit";
      this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
      // 
      // imageList
      // 
      this.imageList.ImageSize = new System.Drawing.Size(16, 16);
      this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
      this.imageList.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // buttonRemove
      // 
      this.buttonRemove.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.buttonRemove.ImageIndex = 2;
      this.buttonRemove.ImageList = this.imageList;
      this.buttonRemove.Location = new System.Drawing.Point(149, 3);
      this.buttonRemove.Name = "buttonRemove";
      this.buttonRemove.Size = new System.Drawing.Size(74, 23);
      this.buttonRemove.TabIndex = 34;
      this.buttonRemove.Text = "Remove";
      this.buttonRemove.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
      // 
      // buttonAdd
      // 
      this.buttonAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.buttonAdd.ImageIndex = 0;
      this.buttonAdd.ImageList = this.imageList;
      this.buttonAdd.Location = new System.Drawing.Point(1, 3);
      this.buttonAdd.Name = "buttonAdd";
      this.buttonAdd.Size = new System.Drawing.Size(74, 23);
      this.buttonAdd.TabIndex = 33;
      this.buttonAdd.Text = "Add";
      this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
      // 
      // toolBar
      // 
      this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
      this.toolBar.AutoSize = false;
      this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonAdd,
            this.toolBarButtonEdit,
            this.toolBarButtonRemove,
            this.toolBarButtonSeparator,
            this.toolBarButtonImport});
      this.toolBar.Divider = false;
      this.toolBar.DropDownArrows = true;
      this.toolBar.ImageList = this.imageList;
      this.toolBar.Location = new System.Drawing.Point(0, 0);
      this.toolBar.Name = "toolBar";
      this.toolBar.ShowToolTips = true;
      this.toolBar.Size = new System.Drawing.Size(364, 38);
      this.toolBar.TabIndex = 5;
      this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
      // 
      // toolBarButtonAdd
      // 
      this.toolBarButtonAdd.ImageIndex = 0;
      this.toolBarButtonAdd.Tag = "Add";
      this.toolBarButtonAdd.Text = "New";
      this.toolBarButtonAdd.ToolTipText = "New account";
      // 
      // toolBarButtonEdit
      // 
      this.toolBarButtonEdit.ImageIndex = 1;
      this.toolBarButtonEdit.Tag = "Edit";
      this.toolBarButtonEdit.Text = "Edit";
      this.toolBarButtonEdit.ToolTipText = "Edit";
      // 
      // toolBarButtonRemove
      // 
      this.toolBarButtonRemove.ImageIndex = 2;
      this.toolBarButtonRemove.Tag = "Remove";
      this.toolBarButtonRemove.Text = "Remove";
      this.toolBarButtonRemove.ToolTipText = "Delete";
      // 
      // toolBarButtonSeparator
      // 
      this.toolBarButtonSeparator.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
      // 
      // toolBarButtonImport
      // 
      this.toolBarButtonImport.ImageIndex = 3;
      this.toolBarButtonImport.Text = "Import";
      this.toolBarButtonImport.ToolTipText = "Import Accounts Wizard";
      // 
      // listView
      // 
      this.listView.AutoArrange = false;
      this.listView.CheckBoxes = true;
      this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderServer,
            this.columnHeaderUser});
      this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.listView.FullRowSelect = true;
      this.listView.HideSelection = false;
      this.listView.Location = new System.Drawing.Point(0, 38);
      this.listView.MultiSelect = false;
      this.listView.Name = "listView";
      this.listView.Size = new System.Drawing.Size(364, 192);
      this.listView.TabIndex = 6;
      this.listView.View = System.Windows.Forms.View.Details;
      this.listView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listView_ItemCheck);
      // 
      // columnHeaderServer
      // 
      this.columnHeaderServer.Text = "Server name";
      this.columnHeaderServer.Width = 173;
      // 
      // columnHeaderUser
      // 
      this.columnHeaderUser.Text = "User name";
      this.columnHeaderUser.Width = 185;
      // 
      // AccountsBox
      // 
      this.Controls.Add(this.listView);
      this.Controls.Add(this.toolBar);
      this.Controls.Add(this.panelButtons);
      this.Name = "AccountsBox";
      this.Size = new System.Drawing.Size(364, 259);
      this.panelButtons.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
    
    /// <summary>
    /// Column order is host then user, matching the two headers; the check box starts from
    /// account.Checked.
    /// </summary>
    private ListViewItem GetItem(Account account)
    {
      ListViewItem item;
      item = new ListViewItem(new string[]{account.Host, account.User});
      item.Checked = account.Checked;
      return item;
    }

    public void Open(Accounts accounts)
    {
      this.accounts = accounts;

      Refresh();
    }

    /// <summary>
    /// Throws if called before Open because accounts is still null; BeginUpdate and EndUpdate hold
    /// repaints until all rows are in.
    /// </summary>
    public void Refresh()
    {
      listView.BeginUpdate();
      listView.Items.Clear();
      for (int i=0; i<accounts.Count; i++)
      {
        Account current = accounts[i];
        item = GetItem(current);
        listView.Items.Add(item);
      }
      if (listView.Items.Count>0)listView.Items[0].Selected = true;
      listView.EndUpdate();
    }

    #region event routines
    public void buttonAdd_Click(object sender, System.EventArgs e)
    {
      // The new account joins the collection only when the dialog returns OK; its row is then
      // appended, shown checked and selected.
      account = new Account();
      AccountDlg dlg = new AccountDlg();
      if (dlg.Open(account)==DialogResult.OK)
      {
        accounts.Add(account);
        item = GetItem(account);
        item.Checked = true;
        listView.Items.Add(item);
        listView.Items[listView.Items.Count-1].Selected = true;
      }
    }

    private void buttonEdit_Click(object sender, System.EventArgs e)
    {
      // Nothing happens without a selection; the first selected row index picks the account, which
      // is then stored back at the same index and its row replaced.
      if (listView.SelectedIndices.Count<1) return;
      int index = listView.SelectedIndices[0];
      if (index<0) return;
      account = accounts[index];
      AccountDlg dlg = new AccountDlg();
      if (dlg.Open(account)==DialogResult.OK)
      {
        accounts[index] = account;
        item = GetItem(account);
        listView.Items[index] = item;
        listView.Items[index].Selected = true;
      }
    }

    private void buttonRemove_Click(object sender, System.EventArgs e)
    {
      if (listView.SelectedIndices.Count<1) return;
      // Removal needs both a selection and confirmation; the same index is then removed from the
      // collection and from the list.
      if (Dialogs.Confirm(std.AreYouSure)!=DialogResult.OK) return;
      int index = listView.SelectedIndices[0];
      if (index<0) return;
      accounts.RemoveAt(index);
      listView.Items.RemoveAt(index);
    }

    private void listView_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
    {
      // NewValue is the state being applied, so the account is updated before the box visibly
      // changes and is written back through the indexer.
      account = accounts[e.Index];
                
      account.Checked = (e.NewValue==CheckState.Checked);
      accounts[e.Index] = account;
    }

    #region Toolbar events
    private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
    {
      if (e.Button == toolBarButtonAdd)
        buttonAdd_Click(null, null);
      else if (e.Button == toolBarButtonEdit)
        buttonEdit_Click(null, null);
      else if (e.Button == toolBarButtonRemove)
        buttonRemove_Click(null, null);
      else if (e.Button == toolBarButtonImport)
      {
        // The wizard gets the whole collection, so every row is rebuilt afterwards rather than
        // patched.
        ImportAccountsWizard wizard = new ImportAccountsWizard();
        wizard.Open(accounts);
        Refresh();
      }
    }
    #endregion
    #endregion
  }
}
