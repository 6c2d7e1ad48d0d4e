/*
 * A user control that offers a list of field names for the user to pick, filled by Open from
 * RecipientSource. Undefined and list sources get a fixed set of contact field names, database
 * sources get the columns of their table, and any other source hides the control. Choosing an
 * entry, by double-click or with the Insert button, stores its text in FieldName and then raises
 * ButtonClick, so a subscriber reads FieldName inside its handler. RecipientSource must be set
 * before Open is called.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Mailer
{
	/// <summary>
	/// Summary description for Insert_Attribute_Box.
	/// </summary>
	public class InsertAttributeBox : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ListBox listBoxAttributes;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private DevExpress.XtraEditors.SimpleButton buttonInsert;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Source of recipients data, will be set by Mailer_Form
		/// </summary>
		public RecipientsSource RecipientSource;
		/// <summary>
		/// Name of Field that was picked by user
		/// </summary>
		public string FieldName = "";

		public InsertAttributeBox()
		{
			//
			// Required for Windows Form Designer support
			//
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InsertAttributeBox));
			this.listBoxAttributes = new System.Windows.Forms.ListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.buttonInsert = new DevExpress.XtraEditors.SimpleButton();
			this.SuspendLayout();
			// 
			// listBoxAttributes
			// 
			resources.ApplyResources(this.listBoxAttributes, "listBoxAttributes");
			this.listBoxAttributes.Name = "listBoxAttributes";
			this.listBoxAttributes.DoubleClick += new System.EventHandler(this.listBoxAttributes_DoubleClick);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.BackColor = System.Drawing.SystemColors.Control;
			this.label2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.label2.Name = "label2";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// buttonInsert
			// 
			resources.ApplyResources(this.buttonInsert, "buttonInsert");
			this.buttonInsert.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("buttonInsert.Appearance.BackColor")));
			this.buttonInsert.Appearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("buttonInsert.Appearance.GradientMode")));
			this.buttonInsert.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("buttonInsert.Appearance.Image")));
			this.buttonInsert.Appearance.Options.UseBackColor = true;
			this.buttonInsert.Name = "buttonInsert";
			this.buttonInsert.Click += new System.EventHandler(this.buttonInsert_Click);
			// 
			// InsertAttributeBox
			// 
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.buttonInsert);
			this.Controls.Add(this.listBoxAttributes);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Name = "InsertAttributeBox";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Event raised when button Insert was clicked
		/// </summary>
		public event EventHandler ButtonClick;
		/// <summary>
		/// Open(Show) control, fill list of field's names with names of recipient's source
		/// </summary>
		public void Open()
		{
			// Clearing first keeps repeated Open calls from adding to the entries of the previous
			// call.
			listBoxAttributes.Items.Clear();

			// RecipientSource must already be assigned, since reading Type through a null
			// reference throws here.
			if(RecipientSource.Type == RecipientsSourceType.Undefined || RecipientSource.Type == RecipientsSourceType.Lists)
			{
				listBoxAttributes.Items.AddRange(new object [] {
																   "Email",
																   "Name",
																   "URL",
																   "Title",
																   "FirstName",
																   "MiddleName",
																   "LastName",
																   "Company",
																   "Address",
																   "City",
																   "State",
																   "Zip",
																   "Country",
																   "Phone",
																   "Fax",
																   "JobTitle",
																   "Department",
																   "Office",
																   "Comments",
																   "Mobile",
																   "Industry"});
				// Selecting the first entry lets the Insert button work at once, because Insert
				// does nothing while no entry is selected.
				if(listBoxAttributes.Items.Count > 0) listBoxAttributes.SelectedIndex = 0;
				this.Visible = true;
			}
			else if(RecipientSource.Type == RecipientsSourceType.DBSource)
			{
				// The database source is looked up by the recipient source's name, and a null
				// result hides the control instead of showing an empty list.
				Common.DBSource dbsource = m.DBSources[RecipientSource.Name];
				if(dbsource != null)
				{
					// Each column of the table becomes one entry, in column order.
					ADODBComponents.AdoDynamicTable ado = dbsource.GetTable();
					for(int i = 0; i < ado.Fields.Count; i++)
						listBoxAttributes.Items.Add(ado.Fields[i].Name);
                    
					if(listBoxAttributes.Items.Count > 0) listBoxAttributes.SelectedIndex = 0;	
					this.Visible = true;
				}
				else
				{
					this.Visible = false;
				}
			}
			else
			{
				// Other source types hide the control and leave the list empty after the Clear
				// above.
				this.Visible = false;
			}
		}


		// Inserts the selected field name
		private void buttonInsert_Click(object sender, System.EventArgs e)
		{
			Insert(sender, e);
		}

		// Insert the selected string in to parent control
		private void Insert(object sender, System.EventArgs e)
		{
			// With no selection, FieldName keeps its previous value and ButtonClick is not raised.
			if(this.listBoxAttributes.SelectedItem == null)
				return;
			// FieldName is set before the event is raised so handlers read the new choice.
			this.FieldName = this.listBoxAttributes.SelectedItem.ToString();
			if(ButtonClick != null)
			{
				// The sender is passed through unchanged, so it is either the Insert button or the
				// list box.
				ButtonClick(sender,e);
			}
		}

		// Calls Insert(object sender, System.EventArgs e) method
		private void listBoxAttributes_DoubleClick(object sender, System.EventArgs e)
		{
			Insert(sender, e);
		}
	}
}
