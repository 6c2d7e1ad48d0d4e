/*
 * Lets the user type a table field name for each field mapping, with one label and one text box
 * per row, inside a scrolling control. Each text box carries its FieldMapping in Tag and writes
 * every keystroke into it, so the caller's FieldMappings holds the typed names as soon as they
 * change. Validate reports whether any name is used twice.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Common
{
	public class MappingTextBox : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private FieldMappings fieldMappings;

		public MappingTextBox()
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
			this.AutoScroll = true;
			// 
			// MappingTextBox
			// 
			this.Name = "MappingTextBox";
			this.Size = new System.Drawing.Size(440, 288);

		}
		#endregion

		public void Open(FieldMappings fieldMappings)
		{
			this.fieldMappings = fieldMappings;
			this.Controls.Clear();
			for(int i=0; i<this.fieldMappings.Count; i++)
				this.Controls.AddRange(GetItem(i, this.fieldMappings[i].Name));
		}

		public Control[] GetItem(int i, string FieldTable)
		{
			Label label = new Label();
			TextBox textBox = new TextBox();

			label.AutoSize = true;
			// Rows are 25 px apart, and the text box starts 2 px higher than its label: row 1 has
			// the label at y 37 and the box at y 35.
			label.Location = new System.Drawing.Point(14, 12 + 25*i);
			label.Name = "label" + FieldTable;
			label.Size = new System.Drawing.Size(100, 24);
			label.TabIndex = 0;
			label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			label.Text = FieldTable;

			textBox.Location = new System.Drawing.Point(128, 10+25*i);
			textBox.Name = FieldTable;
			textBox.Size = new System.Drawing.Size(121, 21);
			textBox.TabIndex = 1;
			textBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
			textBox.Tag = this.fieldMappings[i];
			// Text is set after the handler is attached, so loading the current value raises
			// TextChanged and writes the same string back.
			textBox.Text=this.fieldMappings[i].TableField;
			return new Control[] {label, textBox};
		}

		/// <summary>
		/// True means a repeated non-empty name was found; null or empty entries never count as
		/// repeats.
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

		private void textBox_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				TextBox textBox = (TextBox)sender;
				FieldMapping fieldMapping = (FieldMapping)textBox.Tag;
				fieldMapping.TableField = textBox.Text;
			}
			catch (Exception ex)
			{
				ExMgr.Alert(ex);
			}
		}
	}
}
