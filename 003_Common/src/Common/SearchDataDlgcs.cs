/*
 * Lets the user filter a bound data source by one column and shows the result in the embedded
 * DBSourceBox. Open stores the view, mappings and data source, fills the field list with the
 * column captions, binds the box and shows the dialog modally. The Search button then turns the
 * typed text and the chosen caption into a condition, asks the source for a count and rebinds the
 * box. Search uses the fields that Open stored, so Open must run first.
 */
using System;
using System.Windows.Forms;
using Common;
using System.ComponentModel;
using DevExpress.XtraEditors;

namespace Common
{
	public class SearchDataDlgcs : DialogBase
	{
		private DBSource2 DBSource;
		TableViewInfo ViewInfo;
		FieldMappings Maps;
		private System.Windows.Forms.Panel panelTop;

		private DevExpress.XtraEditors.ComboBoxEdit comboBoxFields;
		private DevExpress.XtraEditors.TextEdit textBoxText;
		private DevExpress.XtraEditors.CheckEdit checkBoxExactMatch;
		private DevExpress.XtraEditors.SimpleButton buttonSearch;
		private System.Windows.Forms.Label labelField;
		private System.Windows.Forms.Label labelText;
		private DBSourceBox dbSourceBox;
		private System.ComponentModel.IContainer components = null;
		public string text = string.Empty;
		public string field = string.Empty;
        
		public SearchDataDlgcs()
		{
			InitializeComponent();
		}

        public void Open(TableViewInfo viewInfo, FieldMappings maps, DBSource2 dbSource)
		{
            this.DBSource = dbSource;
			Maps = maps;
			ViewInfo = viewInfo;

			comboBoxFields.Properties.Items.Clear();

			for(int i = 0; i < viewInfo.Count; i++)
				comboBoxFields.Properties.Items.Add(viewInfo[i].Caption);

			comboBoxFields.SelectedIndex = 0;

			dbSourceBox.Bind(ViewInfo, Maps, this.DBSource);

			ShowDialog();
		}
        
		private void Search()
		{
			// Doubling single quotes keeps the text inside the quoted literal; for example, O'Neil
			// becomes O''Neil.
			string value = text.Replace("'", "''");
			// An exact match gives [Name] = 'abc'. Otherwise it gives [Name] like  '%abc%' (with
			// two spaces), so any row that contains the text matches. The selected caption is used
			// as the column name.
			string str = string.Format("[{0}] {1} '{2}'", field,
				(checkBoxExactMatch.Checked ? "=" : "like "),
				(checkBoxExactMatch.Checked ? value : "%" + value + "%"));

			string sql = string.Format("{0} Where {1}", this.DBSource.SelectCountQueryText, str);

            this.DBSource.GetCount(sql);
            this.DBSource.condition = str;
			dbSourceBox.Bind(ViewInfo, Maps, DBSource);

		}
        
        private void buttonSearch_Click(object sender, System.EventArgs e)
        {
            text = textBoxText.Text.Trim();
            field = comboBoxFields.SelectedItem.ToString();

            if (text.Length == 0) 
            {
                Dialogs.ThreadSafeWarning(this, "Please specify text to search.");
                return;
            }

            Search();
        }

		#region Windows Code

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelText = new System.Windows.Forms.Label();
            this.labelField = new System.Windows.Forms.Label();
            this.buttonSearch = new DevExpress.XtraEditors.SimpleButton();
            this.checkBoxExactMatch = new DevExpress.XtraEditors.CheckEdit();
            this.textBoxText = new DevExpress.XtraEditors.TextEdit();
            this.comboBoxFields = new DevExpress.XtraEditors.ComboBoxEdit();
            this.dbSourceBox = new DBSourceBox();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxExactMatch.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxText.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxFields.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.comboBoxFields);
            this.panelTop.Controls.Add(this.textBoxText);
            this.panelTop.Controls.Add(this.checkBoxExactMatch);
            this.panelTop.Controls.Add(this.buttonSearch);
            this.panelTop.Controls.Add(this.labelField);
            this.panelTop.Controls.Add(this.labelText);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(687, 76);
            this.panelTop.TabIndex = 7;
            // 
            // labelText
            // 
            this.labelText.AutoSize = true;
            this.labelText.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelText.Location = new System.Drawing.Point(14, 10);
            this.labelText.Name = "labelText";
            this.labelText.Size = new System.Drawing.Size(29, 13);
            this.labelText.TabIndex = 2;
            this.labelText.Text = "Text";
            // 
            // labelField
            // 
            this.labelField.AutoSize = true;
            this.labelField.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelField.Location = new System.Drawing.Point(402, 10);
            this.labelField.Name = "labelField";
            this.labelField.Size = new System.Drawing.Size(29, 13);
            this.labelField.TabIndex = 4;
            this.labelField.Text = "Field";
            // 
            // buttonSearch
            // 
            this.buttonSearch.Location = new System.Drawing.Point(605, 24);
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.Size = new System.Drawing.Size(68, 23);
            this.buttonSearch.TabIndex = 7;
            this.buttonSearch.Text = "Search";
            this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);
            // 
            // checkBoxExactMatch
            // 
            this.checkBoxExactMatch.Location = new System.Drawing.Point(15, 51);
            this.checkBoxExactMatch.Name = "checkBoxExactMatch";
            this.checkBoxExactMatch.Properties.Caption = "Exact Match";
            this.checkBoxExactMatch.Size = new System.Drawing.Size(87, 19);
            this.checkBoxExactMatch.TabIndex = 8;
            // 
            // textBoxText
            // 
            this.textBoxText.Location = new System.Drawing.Point(17, 24);
            this.textBoxText.Name = "textBoxText";
            this.textBoxText.Size = new System.Drawing.Size(371, 20);
            this.textBoxText.TabIndex = 9;
            // 
            // comboBoxFields
            // 
            this.comboBoxFields.Location = new System.Drawing.Point(405, 24);
            this.comboBoxFields.Name = "comboBoxFields";
            this.comboBoxFields.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxFields.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxFields.Size = new System.Drawing.Size(186, 20);
            this.comboBoxFields.TabIndex = 10;
            // 
            // dbSourceBox
            // 
            this.dbSourceBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dbSourceBox.Location = new System.Drawing.Point(0, 76);
            this.dbSourceBox.Name = "dbSourceBox";
            this.dbSourceBox.Size = new System.Drawing.Size(687, 392);
            this.dbSourceBox.TabIndex = 8;
            // 
            // SearchDataDlgcs
            // 
            this.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(687, 468);
            this.Controls.Add(this.dbSourceBox);
            this.Controls.Add(this.panelTop);
            this.Name = "SearchDataDlgcs";
            this.Text = "SearchDataDlgcs";
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxExactMatch.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxText.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxFields.Properties)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion


	}
}
