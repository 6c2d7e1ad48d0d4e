/*
 * A user control that lists domain rules, one row per rule with its domain and action name, and
 * lets the user add, edit and delete them through toolbar buttons or a double-click. Bind must be
 * called first, because Add, Edit and Remove all work on the collection it stores. Rows are kept
 * in the same order as that collection, so Edit and Remove use the selected row's index to address
 * both the row and the rule. Each row's Tag holds the rule it shows.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace VerifierPro
{
	/// <summary>
	/// Summary description for DomainRulesBox.
	/// </summary>
	public class DomainRulesBox : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ToolBarButton toolBarButtonNew;
		private System.Windows.Forms.ToolBarButton toolBarButtonEdit;
		private System.Windows.Forms.ToolBarButton toolBarButtonDelete;
		public  System.Windows.Forms.ListView listView;
		private System.Windows.Forms.ColumnHeader columnHeaderMask;
		private System.Windows.Forms.ColumnHeader columnHeadeAction;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.ToolBar toolBar;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The collection given to Bind; it stays null until Bind runs, and Add, Edit and Remove
		/// use it without checking.
		/// </summary>
		private VerifierPro.DomainRules DomainRules;
		private VerifierPro.DomainRuleDlg DomainRuleDlg;

		public DomainRulesBox()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DomainRulesBox));
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.toolBarButtonNew = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonEdit = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.listView = new System.Windows.Forms.ListView();
			this.columnHeaderMask = new System.Windows.Forms.ColumnHeader();
			this.columnHeadeAction = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// toolBar
			// 
			this.toolBar.AccessibleDescription = null;
			this.toolBar.AccessibleName = null;
			resources.ApplyResources(this.toolBar, "toolBar");
			this.toolBar.BackgroundImage = null;
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					   this.toolBarButtonNew,
																					   this.toolBarButtonEdit,
																					   this.toolBarButtonDelete});
			this.toolBar.Divider = false;
			this.toolBar.Font = null;
			this.toolBar.ImageList = this.imageList;
			this.toolBar.Name = "toolBar";
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			// 
			// toolBarButtonNew
			// 
			resources.ApplyResources(this.toolBarButtonNew, "toolBarButtonNew");
			this.toolBarButtonNew.Name = "toolBarButtonNew";
			// 
			// toolBarButtonEdit
			// 
			resources.ApplyResources(this.toolBarButtonEdit, "toolBarButtonEdit");
			this.toolBarButtonEdit.Name = "toolBarButtonEdit";
			// 
			// toolBarButtonDelete
			// 
			resources.ApplyResources(this.toolBarButtonDelete, "toolBarButtonDelete");
			this.toolBarButtonDelete.Name = "toolBarButtonDelete";
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "");
			this.imageList.Images.SetKeyName(1, "");
			this.imageList.Images.SetKeyName(2, "");
			// 
			// listView
			// 
			this.listView.AccessibleDescription = null;
			this.listView.AccessibleName = null;
			resources.ApplyResources(this.listView, "listView");
			this.listView.AutoArrange = false;
			this.listView.BackgroundImage = null;
			this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					   this.columnHeaderMask,
																					   this.columnHeadeAction});
			this.listView.Font = null;
			this.listView.FullRowSelect = true;
			this.listView.HideSelection = false;
			this.listView.MultiSelect = false;
			this.listView.Name = "listView";
			this.listView.UseCompatibleStateImageBehavior = false;
			this.listView.View = System.Windows.Forms.View.Details;
			this.listView.DoubleClick += new System.EventHandler(this.listView_DoubleClick);
			// 
			// columnHeaderMask
			// 
			resources.ApplyResources(this.columnHeaderMask, "columnHeaderMask");
			// 
			// columnHeadeAction
			// 
			resources.ApplyResources(this.columnHeadeAction, "columnHeadeAction");
			// 
			// DomainRulesBox
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Controls.Add(this.listView);
			this.Controls.Add(this.toolBar);
			this.Font = null;
			this.Name = "DomainRulesBox";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Builds a row with two empty cells, fills them from the rule and keeps the rule itself in
		/// Tag.
		/// </summary>
		private ListViewItem GetItem(DomainRule domainRule)
		{
			ListViewItem item = new ListViewItem(new string[]{ String.Empty, String.Empty});
			SetListViewItem(item, domainRule);
			item.Tag = domainRule;
			return item;
		}

		private void SetListViewItem(ListViewItem item, DomainRule domainRule)
		{
			item.SubItems[0].Text = domainRule.Domain;
			item.SubItems[1].Text = domainRule.ActionName;
		}

		/// <summary>
		/// Replaces the bound collection and rebuilds every row in collection order, so row i
		/// always shows DomainRules[i]; the first row is selected when there is one.
		/// </summary>
		public void Bind(DomainRules domainRules)
		{
			DomainRules = domainRules;
			
			listView.Items.Clear();

			for (int i=0; i<DomainRules.Count; i++)
				listView.Items.Add(GetItem(DomainRules[i]));

			if (listView.Items.Count>0)
				listView.Items[0].Selected = true;
		}

		/// <summary>
		/// The clicked button is matched by reference against the three toolbar buttons; any other
		/// button does nothing.
		/// </summary>
		private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button == toolBarButtonNew) 
				Add();
			else if (e.Button == toolBarButtonEdit)
				Edit();
			else if (e.Button == toolBarButtonDelete)
				Remove();
		}
		
		public void Add()
		{
			DomainRule domainRule = new DomainRule();
			DomainRuleDlg = new DomainRuleDlg(domainRule);
			// The rule is appended to the collection and the list only when the dialog returns OK,
			// so both grow together; the new last row is then selected.
			if (DomainRuleDlg.ShowDialog() == DialogResult.OK)
			{
				DomainRules.Add(domainRule);
				listView.Items.Add(GetItem(domainRule));
				listView.Items[listView.Items.Count-1].Selected = true;
			}
			DomainRuleDlg.Close();
		}
		
		public void Edit()
		{
			try
			{
				if (listView.SelectedIndices.Count<1)
					return;
				int selindex = listView.SelectedIndices[0];
				if (selindex<0)
					return;
				// The dialog edits a clone, so Cancel leaves the stored rule untouched; on OK the
				// clone replaces the original at the same index and that row's text is refreshed.
				DomainRule domainRule = (DomainRule)DomainRules[selindex].Clone();
				DomainRuleDlg = new DomainRuleDlg(domainRule);
				if (DomainRuleDlg.ShowDialog() == DialogResult.OK)
				{
					DomainRules[selindex] = domainRule;
					SetListViewItem(listView.Items[selindex], DomainRules[selindex]);
				}
				else
					DomainRuleDlg.Dispose();
			}
			catch (Exception exception)
			{
				// Errors are shown to the user rather than passed to the caller.
				Common.ExMgr.Alert(exception);
			}
		}
		
		public void Remove()
		{
			try
			{
				if (listView.SelectedIndices.Count<1)
					return;
				if (Common.Dialogs.Confirm(Common.std.AreYouSure) != DialogResult.OK)
					return;
				int selindex = listView.SelectedIndices[0];
				if (selindex<0)
					return;
				string delname = listView.SelectedItems[0].Text;
				// The row and the collection entry are removed at the same index to keep them
				// aligned; the previous row is then selected, or the new first row when the first
				// was removed, so deleting index 3 of 5 selects index 2.
				listView.Items.RemoveAt(selindex);
				DomainRules.RemoveAt(selindex);
				if (listView.Items.Count == 0)
					return;
				if (selindex == 0)
					listView.Items[0].Selected = true;
				else
					listView.Items[selindex-1].Selected = true;
			}
			catch (Exception exception)
			{
				Common.ExMgr.Alert(exception);
			}
		}

		private void listView_DoubleClick(object sender, System.EventArgs e)
		{
			Edit();
		}
	}
}
