/*
 * Lays out one label-over-combo pair per field mapping, stacked down the control, so the user can
 * pick a table column for each field. Each combo box holds its FieldMapping in Tag and writes the
 * selected column back into it, so the caller's FieldMappings is updated in place. Validate here
 * reports whether any column is chosen twice, and it shows no message.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Common
{
	public class MappingLabelUpBox : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private FieldMappings fieldMappings;
		private string[] TableFields;

		public MappingLabelUpBox()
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
			// 
			// MappingBox
			// 
			this.Name = "MappingBox";
			this.Size = new System.Drawing.Size(440, 288);

		}
		#endregion

		public void Open(FieldMappings fieldMappings, string[] tableFields)
		{
			this.fieldMappings = fieldMappings;
			TableFields = tableFields;
			this.Controls.Clear();
			for(int i=0; i<this.fieldMappings.Count; i++)
				this.Controls.AddRange(GetItem(i, this.fieldMappings[i].Name));
		}

		public Control[] GetItem(int i, string Name)
		{
			Label label = new Label();
			ComboBox comboBox = new ComboBox();

            label.AutoSize = true;
			// Rows are 40 px apart and the combo sits 17 px under its label: row 2 has the label
			// at y 92 and the combo at y 109.
			label.Location = new System.Drawing.Point(14, 12 + 40*i);
            label.Name = "label" + Name;
			label.Size = new System.Drawing.Size(100, 24);
			label.TabIndex = 0;
			label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            label.Text = Name;

			// Only listed entries can be chosen, so SelectedIndexChanged alone is enough to track
			// the value.
			comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			comboBox.Location = new System.Drawing.Point(14, 12 + 40*i+17);
			comboBox.Name = Name;
			comboBox.Size = new System.Drawing.Size(121, 21);
			comboBox.TabIndex = 1;
			comboBox.SelectedIndexChanged += new System.EventHandler(ComboBox_SelectedIndexChanged);
			comboBox.Tag = this.fieldMappings[i];
			comboBox.Items.Clear();
			// The blank first entry lets the user clear a mapping.
			comboBox.Items.Add("");
			for (int j=0; j<TableFields.Length; j++)
			{
				comboBox.Items.Add(TableFields[j]);
			}
			comboBox.Text=this.fieldMappings[i].TableField;
			return new Control[] {label, comboBox};
		}

		/// <summary>
		/// Returns true when two mappings share the same non-empty column, and false otherwise,
		/// including when there are no mappings.
		/// </summary>
		public bool Validate()
		{
			for (int i=0; i<fieldMappings.Count; i++)
			{
				string tableField = fieldMappings[i].TableField;
				for (int j=0; j<fieldMappings.Count; j++)
				{
					string tableField2 = fieldMappings[j].TableField;
					if ((i!=j) && (tableField==tableField2) && (tableField!=null) && (tableField.Length>0) && (tableField2!=null) && (tableField2.Length>0))
					{
						return true;
					}
				}
			}
			return false;
		}


		private void ComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				ComboBox comboBox = (ComboBox)sender;
				FieldMapping fieldMapping = (FieldMapping)comboBox.Tag;
				fieldMapping.TableField = comboBox.Text;
			}
			catch (Exception ex)
			{
				ExMgr.Alert(ex);
			}
		}
	}
}
