/*
 * Builds one row per field mapping: a name label, a combo box of table columns, and an asterisk
 * for required fields, so the user can choose which table column feeds each field. Open first
 * fills empty mappings whose name matches a column, then lays out the rows and a legend label
 * under them. Each combo box carries its FieldMapping in Tag, and its handlers write the chosen
 * text back into that object, so the caller's FieldMappings changes in place. Validate is run
 * afterwards to reject repeated columns and unmapped required fields.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Common
{
	public class MappingBox : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private FieldMappings FieldMappings;
		private List<string> TableFields;
		/// <summary>
		/// GetItem reads this while it builds the rows, so CanEnter must be set before Open to take
		/// effect.
		/// </summary>
		bool canEnter=true;

		public MappingBox()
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

		public bool CanEnter
		{
			set
			{
				canEnter = value;
			}
		}

		public void Open(FieldMappings fieldMappings, List<string> tableFields)
		{
			this.FieldMappings = fieldMappings;
			TableFields = tableFields;
			this.Controls.Clear();
			for(int i=0; i<FieldMappings.Count; i++)
			{
				// Auto-match only fills mappings that have no column yet; e.g. a mapping named
				// Email gets TableField Email when the column list contains Email, while a mapping
				// already set keeps its choice.
				if (this.FieldMappings[i].TableField.Length == 0)
				{
					string fieldName = FieldMappings[i].Name;
					for(int j=0; j<TableFields.Count; j++)
					{
						if (TableFields[j]==fieldName)
						{
							FieldMappings[i].TableField = fieldName;
						}
					}
				}
				this.Controls.AddRange(GetItem(i, this.FieldMappings[i].Name, this.FieldMappings[i].Required));
			}
			this.Controls.Add(GetLabel(FieldMappings.Count));
		}

		public Control GetLabel(int count)
		{
			Label label = new Label();
			label.AutoSize = true;
			// Places the legend 30 px below the top of the last row: with 3 mappings the last row
			// sits at 12+25*2=62 and the legend at 92.
			label.Location = new System.Drawing.Point(4, 12 + 25*(count-1)+30);
            label.Name = "labelDescription";
			label.Size = new System.Drawing.Size(15, 5);
			label.TabIndex = 0;
			label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            label.Text = "* - required";

			Control control = new Control();
			control = label;
			
			return control;
		}

		public Control[] GetItem(int i, string Name, bool required)
		{
			Label labelName = new Label();
			Label labelAsterisk = new Label();
			ComboBox comboBox = new ComboBox();

			labelName.AutoSize = true;
			labelName.Location = new System.Drawing.Point(4, 12 + 25*i);
			labelName.Name = "LabelFieldName";
			labelName.Size = new System.Drawing.Size(100, 24);
			labelName.TabIndex = 0;
			labelName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			labelName.Text = Name;

			labelAsterisk.AutoSize = true;
			labelAsterisk.Location = new System.Drawing.Point(255, 12 + 25*i);
            labelAsterisk.Name = "LabelRequired";
			labelAsterisk.Size = new System.Drawing.Size(10, 10);
			labelAsterisk.TabIndex = 0;
			labelAsterisk.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            labelAsterisk.Text = "*";

            // When true, the box only accepts the listed columns; otherwise it keeps the default
            // editable style, and the TextChanged hookup below carries typed text into the
            // mapping.
            if (canEnter)
            {
                comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            }
			comboBox.Location = new System.Drawing.Point(128, 12 + 25*i);
			comboBox.Name = Name;
            comboBox.Size = new System.Drawing.Size(121, 21);
			comboBox.TabIndex = 1;
			comboBox.SelectedIndexChanged += new System.EventHandler(ComboBox_SelectedIndexChanged);
			comboBox.TextChanged += new System.EventHandler(ComboBox_SelectedIndexChanged);
			comboBox.Tag = FieldMappings[i];
			comboBox.Items.Clear();
			// The blank first entry lets the user clear a mapping, and an empty TableField counts
			// as unmapped in Validate.
			comboBox.Items.Add("");
			for (int j=0; j<TableFields.Count; j++)
			{
                comboBox.Items.Add(TableFields[j]);
			}
			comboBox.Text=FieldMappings[i].TableField;
			// The third slot stays null unless the field is required, so only required rows get an
			// asterisk.
			Control[] controls = new Control[] {labelName, comboBox, null};
			if (required) controls[2] = labelAsterisk;

			return controls;
		}

		public bool Validate()
		{
			try
			{
				// The pairwise check ignores empty or null columns; e.g. two mappings both set to
				// Phone show the repeat message and return false before the required check runs.
				for (int i=0; i<FieldMappings.Count; i++)
				{
					string tableField = FieldMappings[i].TableField;
					for (int j=0; j<FieldMappings.Count; j++)
					{
						string tableField2 = FieldMappings[j].TableField;
						if ((i!=j) && (tableField==tableField2) && (tableField!=null) && (tableField.Length>0) && (tableField2!=null) && (tableField2.Length>0))
						{
							Dialogs.Information(Common.Properties.messages.Selected_fields_must_not_be_repeated_);
							return false;
						}
					}
				}

				for (int i=0; i<FieldMappings.Count; i++)
				{
					if (FieldMappings[i].TableField.Length==0 && FieldMappings[i].Required)
					{
                        Dialogs.Information(string.Format("{0}: {1}", Common.Properties.messages.Please_specify_field, FieldMappings[i].Name));
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception raised while checking is passed to ExMgr.Alert and counts as a
				// failed validation.
				ExMgr.Alert(ex);
				return false;
			}
			return true;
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
