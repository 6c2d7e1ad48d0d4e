/*
 * Shows a Scripts collection as a list and lets the user add, edit and delete its entries. Bind
 * must be called first to set the collection and fill the list. Each row's Tag holds its Script
 * and rows stay in collection order, so one selected index addresses both. Adding and editing go
 * through the shared ScriptDlg.Instance, and deletion is refused while the collection's isUsed
 * check reports the name as in use.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Mailer
{
	public class ScriptsBox : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ImageList imageList;
		private System.ComponentModel.IContainer components;
		public System.Windows.Forms.ToolBar toolBar;
		private System.Windows.Forms.ToolBarButton toolBarButtonAdd;
		private System.Windows.Forms.ToolBarButton toolBarButtonEdit;
		private System.Windows.Forms.ToolBarButton toolBarButtonRemove;
		public System.Windows.Forms.ListView listView;
		private System.Windows.Forms.ColumnHeader columnExtrName;
		private System.Windows.Forms.TreeView treeView;
		public System.Windows.Forms.TreeNode treeNode;
		private System.Windows.Forms.Panel Panel;
		
		/// <summary>
		/// Collection set by Bind; every toolbar action reads or changes it.
		/// </summary>
		private Scripts scripts;
		private Script script;
		private System.Windows.Forms.ListViewItem item;

		public ScriptsBox()
		{

			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ScriptsBox));
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.toolBarButtonAdd = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonEdit = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonRemove = new System.Windows.Forms.ToolBarButton();
			this.listView = new System.Windows.Forms.ListView();
			this.columnExtrName = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// imageList
			// 
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// toolBar
			// 
			this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar.AutoSize = false;
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					   this.toolBarButtonAdd,
																					   this.toolBarButtonEdit,
																					   this.toolBarButtonRemove});
			this.toolBar.DropDownArrows = true;
			this.toolBar.ImageList = this.imageList;
			this.toolBar.Location = new System.Drawing.Point(0, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.ShowToolTips = true;
			this.toolBar.Size = new System.Drawing.Size(522, 38);
			this.toolBar.TabIndex = 66;
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			// 
			// toolBarButtonAdd
			// 
			this.toolBarButtonAdd.ImageIndex = 0;
			this.toolBarButtonAdd.Text = "New";
			// 
			// toolBarButtonEdit
			// 
			this.toolBarButtonEdit.ImageIndex = 1;
			this.toolBarButtonEdit.Text = "Edit";
			// 
			// toolBarButtonRemove
			// 
			this.toolBarButtonRemove.ImageIndex = 2;
			this.toolBarButtonRemove.Text = "Delete";
			// 
			// listView
			// 
			this.listView.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					   this.columnExtrName});
			this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView.FullRowSelect = true;
			this.listView.HideSelection = false;
			this.listView.Location = new System.Drawing.Point(0, 38);
			this.listView.MultiSelect = false;
			this.listView.Name = "listView";
			this.listView.Size = new System.Drawing.Size(522, 385);
			this.listView.StateImageList = this.imageList;
			this.listView.TabIndex = 67;
			this.listView.View = System.Windows.Forms.View.Details;
			this.listView.DoubleClick += new System.EventHandler(this.listView_DoubleClick);
			this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
			// 
			// columnExtrName
			// 
			this.columnExtrName.Text = "Name";
			this.columnExtrName.Width = 455;
			// 
			// ScriptsBox
			// 
			this.Controls.Add(this.listView);
			this.Controls.Add(this.toolBar);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.Name = "ScriptsBox";
			this.Size = new System.Drawing.Size(522, 423);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Clears the list and refills it in collection order, then selects the first row;
		/// BeginUpdate holds redrawing while rows are added. Any exception is passed to
		/// Common.ExMgr.Error.
		/// </summary>
		public void Bind(Scripts scripts)
		{
			try
			{
				this.scripts = scripts;

				listView.BeginUpdate();

				listView.Items.Clear();

				for(int i=0 ; i < scripts.Count; i++)
				{
					Script script = scripts[i];
					ListViewItem item = GetItem( script );
					listView.Items.Add( item );
				}

				if(listView.Items.Count > 0)
					listView.Items[0].Selected = true;


				listView.EndUpdate();
			}
			catch(Exception exc)
			{			
				Common.ExMgr.Error(exc);
			}
		}

		/// <summary>
		/// Builds a row that shows the script's name, with the Script in Tag and state image 0; the
		/// row is also stored in the item field.
		/// </summary>
		private ListViewItem GetItem(Script scriptObject)
		{
			item = new ListViewItem(new string[] { scriptObject.Name });
			item.Tag = scriptObject;
			item.StateImageIndex = 0;
			
			return item;
		}

		private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if ( e.Button == toolBarButtonAdd )
			{
				
				// On OK the dialog's new Script is appended to both the collection and the list,
				// and the new last row is selected.
				if(ScriptDlg.Instance.New() == DialogResult.OK)
				{
					scripts.Add( ScriptDlg.Instance.script);

					item = GetItem(ScriptDlg.Instance.script);
					item.Checked = true;
					listView.Items.Add(item);
                    listView.Items[listView.Items.Count - 1].Selected = true;
				}
			}
			else if ( e.Button == toolBarButtonEdit ) 
			{
				Edit();
			}
			else if ( e.Button == toolBarButtonRemove ) 
			{
				if(listView.SelectedIndices.Count < 1)
					return;

                if(Common.Dialogs.Confirm(Common.std.AreYouSure) != DialogResult.OK)
					return;

				int selectedIndex = listView.SelectedIndices[0];

				if(selectedIndex < 0)
					return;
				
				string queryName = listView.SelectedItems[0].Text;
				
				// isUsed is optional; when it is unset, nothing blocks removal.
				if(scripts.isUsed != null && scripts.isUsed(queryName))
				{
					Common.Dialogs.ThreadSafeWarning(this, "Can't remove: query is currently using!");
					return;				
				}

				// Removes the Script held in the row's Tag, then drops the row at the same index.
				scripts.Remove((Script)listView.SelectedItems[0].Tag);
				
				listView.Items.RemoveAt(selectedIndex);
			}
		}

		public void Edit()
		{
			if(listView.SelectedIndices.Count < 1)
				return;
			
			int selectedIndex = listView.SelectedIndices[0];

			if(selectedIndex < 0)
				return;

			// The dialog edits the object returned by Clone rather than the stored entry; only on
			// OK does that object replace the entry and the row's text and Tag.
			script = scripts[selectedIndex].Clone();

			if(ScriptDlg.Instance.Edit(script) == DialogResult.OK)
			{
				scripts[selectedIndex] = script;
				listView.Items[selectedIndex].Text = script.Name;
				listView.Items[selectedIndex].Tag = script;
			}
		}

		private void listView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Edit and Delete are enabled only while a row is selected.
			if(listView.SelectedItems.Count > 0)
			{
				toolBarButtonRemove.Enabled = true;
				toolBarButtonEdit.Enabled = true;				
			}
			else
			{
				toolBarButtonRemove.Enabled = false;
				toolBarButtonEdit.Enabled = false;					
			}
		}

		private void listView_DoubleClick(object sender, System.EventArgs e)
		{
			Edit();		
		}
	}
}
