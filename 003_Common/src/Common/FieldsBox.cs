/*
 * Shows a checkable list of field names above a TableBox for one table, and keeps each field's
 * Checked flag in the shared Fields collection in step with the list. Open fills both parts, and
 * the ItemCheck handler then writes every toggle straight into that collection, so the caller
 * reads the choices from the Fields object it passed in.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Common.Query;

namespace Common
{
	public class FieldsBox : System.Windows.Forms.UserControl
	{
		public System.Windows.Forms.ListView listView;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panel1;
		public Common.TableBox tableBox;
		private System.Windows.Forms.ColumnHeader columnHeaderFields;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Fields Fields;

		public FieldsBox()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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
			this.listView = new System.Windows.Forms.ListView();
			this.columnHeaderFields = new System.Windows.Forms.ColumnHeader();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panel1 = new System.Windows.Forms.Panel();
			this.tableBox = new Common.TableBox();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// listView
			// 
			this.listView.CheckBoxes = true;
			this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					   this.columnHeaderFields});
			this.listView.Dock = System.Windows.Forms.DockStyle.Top;
			this.listView.Location = new System.Drawing.Point(0, 0);
			this.listView.Name = "listView";
			this.listView.Size = new System.Drawing.Size(448, 136);
			this.listView.TabIndex = 0;
			this.listView.View = System.Windows.Forms.View.Details;
			this.listView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listView_ItemCheck);
			// 
			// columnHeaderFields
			// 
			this.columnHeaderFields.Text = "Fields";
			this.columnHeaderFields.Width = 442;
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 136);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(448, 3);
			this.splitter1.TabIndex = 2;
			this.splitter1.TabStop = false;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.tableBox);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 139);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(448, 157);
			this.panel1.TabIndex = 3;
			// 
			// tableBox
			// 
			this.tableBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableBox.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.tableBox.Location = new System.Drawing.Point(0, 0);
			this.tableBox.Name = "tableBox";
			this.tableBox.Size = new System.Drawing.Size(448, 157);
			this.tableBox.TabIndex = 0;
			// 
			// FieldsBox
			// 
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.listView);
			this.Name = "FieldsBox";
			this.Size = new System.Drawing.Size(448, 296);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public void Open(Database database, string TableName, Fields memFields)
		{
			// Assigned before the items are filled, because setting Checked below raises
			// ItemCheck, and that handler looks up fields in this collection.
			this.Fields = memFields;
			this.listView.Items.Clear();
			for(int i=0; i<memFields.Count; i++)
			{
				listView.Items.Add(memFields[i].Name);
				listView.Items[i].Checked = memFields[i].Checked;
			}
			this.tableBox.Open(database, TableName);
		}

		private void listView_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			if (listView.Items.Count<=e.Index || e.Index<0) return;
			// ItemCheck fires before the state changes, so Checked still holds the old value and
			// the field gets its inverse.
			if (listView.Items[e.Index].Checked)
				Fields[listView.Items[e.Index].Text].Checked = false;
			else
				Fields[listView.Items[e.Index].Text].Checked = true;
		}
	}
}
