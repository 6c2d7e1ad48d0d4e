/*
 * Lets the user pick one field name of a recipient source for insertion. The caller sets
 * RecipientSource before showing the dialog, because the Load handler reads its Type and Name to
 * fill the drop-down. On Insert the chosen item's text is copied into FieldName and the dialog
 * returns OK. Cancel returns Cancel and leaves FieldName unchanged.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Mailer
{
	/// <summary>
	/// Dialog for choosing a recipient field to insert.
	/// </summary>
	public class InsertAttributeDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ComboBox ComboBox;
		private System.Windows.Forms.Button CancelSendTobtn;
		private System.Windows.Forms.Button OkSendTobtn;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Must be assigned before the form loads, since InsertAttribute_Load dereferences it
		/// without a null check.
		/// </summary>
		public RecipientsSource RecipientSource;
		public string FieldName = "";

		public InsertAttributeDlg()
		{
			InitializeComponent();
		}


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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ComboBox = new System.Windows.Forms.ComboBox();
			this.CancelSendTobtn = new System.Windows.Forms.Button();
			this.OkSendTobtn = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ComboBox
			// 
			this.ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboBox.Location = new System.Drawing.Point(10, 12);
			this.ComboBox.Name = "ComboBox";
			this.ComboBox.Size = new System.Drawing.Size(236, 21);
			this.ComboBox.TabIndex = 18;
			// 
			// CancelSendTobtn
			// 
			this.CancelSendTobtn.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.CancelSendTobtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelSendTobtn.Location = new System.Drawing.Point(170, 42);
			this.CancelSendTobtn.Name = "CancelSendTobtn";
			this.CancelSendTobtn.TabIndex = 20;
			this.CancelSendTobtn.Text = "&Cancel";
			// 
			// OkSendTobtn
			// 
			this.OkSendTobtn.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.OkSendTobtn.Location = new System.Drawing.Point(92, 42);
			this.OkSendTobtn.Name = "OkSendTobtn";
			this.OkSendTobtn.TabIndex = 19;
			this.OkSendTobtn.Text = "Insert";
			this.OkSendTobtn.Click += new System.EventHandler(this.Ok_Click);
			// 
			// InsertAttributeDlg
			// 
			this.AcceptButton = this.OkSendTobtn;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(254, 75);
			this.Controls.Add(this.CancelSendTobtn);
			this.Controls.Add(this.OkSendTobtn);
			this.Controls.Add(this.ComboBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InsertAttributeDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Insert attribute";
			this.Load += new System.EventHandler(this.InsertAttribute_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void Ok_Click(object sender, System.EventArgs e)
		{
			// With nothing selected, the click is ignored and the dialog stays open.
			if (ComboBox.SelectedItem == null)
				return ;

			FieldName = ComboBox.SelectedItem.ToString();
			DialogResult = DialogResult.OK;
		}

		private void InsertAttribute_Load(object sender, System.EventArgs e)
		{
			ComboBox.Items.Clear();
			// Only list and query sources fill the list. For other types it stays empty and Insert
			// does nothing.
			if (RecipientSource.Type == RecipientsSourceType.List)
			{
				ArrayList fields = m.listManager.GetUserFields();
				foreach (string field in fields)
					ComboBox.Items.Add(field);
				// Preselects the first field, so Insert works without an explicit choice.
				ComboBox.SelectedIndex = 0;
			} 
			else if (RecipientSource.Type == RecipientsSourceType.Query)
			{
				// The query is looked up in m.Queries by the source's name, and its fields array
				// fills the list.
				ComboBox.Items.AddRange(((Common.ASource)m.Queries[RecipientSource.Name]).fields);
				ComboBox.SelectedIndex = 0;
			}
			
		}
	}
}
