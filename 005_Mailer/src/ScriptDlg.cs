/*
 * Hosts a modal editor for one Script: its name, language, source text and list of parameter
 * names. New or Edit loads a Script into the controls through RefreshView and shows the form. The
 * parameter buttons change script.Parameters at once, while name, text and language are copied
 * back by Save only when the Save or Test button is pressed. The Save button closes the dialog
 * with OK, and callers then read the result from the script field. One shared Instance is reused
 * for every call.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel; 
using System.IO;
using System.Collections;

namespace Mailer
{
	public class ScriptDlg : Common.DialogBase
	{
		private System.Windows.Forms.ImageList Images;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolBar ToolBaredit;
		private System.Windows.Forms.ToolBarButton toolBarButtonSave;
		private System.Windows.Forms.ToolBarButton toolBarButtonLoad;
		
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.ToolBarButton toolBarButtonTest;
		
		/// <summary>
		/// Test window reused for every press of the Test button in this dialog.
		/// </summary>
		private TestScriptsDlg test = new TestScriptsDlg();
		
		/// <summary>
		/// Names already found by auto-detect, used only to skip duplicates during one scan and
		/// cleared at the start of each scan.
		/// </summary>
		private System.Collections.ArrayList ListOfParameters=new System.Collections.ArrayList();
		
		
		/// <summary>
		/// Script being edited; replaced by New and Edit, and read by callers after the dialog
		/// returns OK.
		/// </summary>
		public Script script;
		public Scripts scripts;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ListView listViewParam;
		private System.Windows.Forms.Button buttonAuto;
		private System.Windows.Forms.Button buttonRename;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.TextBox textBoxEdit;
		private System.Windows.Forms.StatusBar SBEdit;
		private System.Windows.Forms.ComboBox CBLanguage;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.StatusBarPanel SBPanelRow;
		private System.Windows.Forms.StatusBarPanel SBPanelColumn;
		private System.Windows.Forms.StatusBarPanel SBPanelAll;
		private System.Windows.Forms.StatusBarPanel SBPanelBlocked;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ToolTip toolTip1;

		/// <summary>
		/// Shared dialog that ScriptsBox opens for both new and edited scripts; RefreshView resets
		/// its controls before each use.
		/// </summary>
		public static ScriptDlg Instance = new ScriptDlg();

		public ScriptDlg()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ScriptDlg));
			this.Images = new System.Windows.Forms.ImageList(this.components);
			this.ToolBaredit = new System.Windows.Forms.ToolBar();
			this.toolBarButtonSave = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonLoad = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonTest = new System.Windows.Forms.ToolBarButton();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.label5 = new System.Windows.Forms.Label();
			this.listViewParam = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.buttonAuto = new System.Windows.Forms.Button();
			this.buttonRename = new System.Windows.Forms.Button();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.textBoxEdit = new System.Windows.Forms.TextBox();
			this.SBEdit = new System.Windows.Forms.StatusBar();
			this.CBLanguage = new System.Windows.Forms.ComboBox();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.SBPanelRow = new System.Windows.Forms.StatusBarPanel();
			this.SBPanelColumn = new System.Windows.Forms.StatusBarPanel();
			this.SBPanelAll = new System.Windows.Forms.StatusBarPanel();
			this.SBPanelBlocked = new System.Windows.Forms.StatusBarPanel();
			this.label1 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.SBPanelRow)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SBPanelColumn)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SBPanelAll)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SBPanelBlocked)).BeginInit();
			this.SuspendLayout();
			// 
			// Images
			// 
			this.Images.ImageSize = new System.Drawing.Size(16, 16);
			this.Images.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("Images.ImageStream")));
			this.Images.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ToolBaredit
			// 
			this.ToolBaredit.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.ToolBaredit.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						   this.toolBarButtonSave,
																						   this.toolBarButtonLoad,
																						   this.toolBarButtonTest});
			this.ToolBaredit.Divider = false;
			this.ToolBaredit.DropDownArrows = true;
			this.ToolBaredit.ImageList = this.Images;
			this.ToolBaredit.Location = new System.Drawing.Point(0, 0);
			this.ToolBaredit.Name = "ToolBaredit";
			this.ToolBaredit.ShowToolTips = true;
			this.ToolBaredit.Size = new System.Drawing.Size(741, 40);
			this.ToolBaredit.TabIndex = 60;
			this.ToolBaredit.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.ToolBaredit_ButtonClick);
			// 
			// toolBarButtonSave
			// 
			this.toolBarButtonSave.ImageIndex = 0;
			this.toolBarButtonSave.Text = "Save";
			this.toolBarButtonSave.ToolTipText = "Save script";
			// 
			// toolBarButtonLoad
			// 
			this.toolBarButtonLoad.ImageIndex = 1;
			this.toolBarButtonLoad.Text = "Open";
			this.toolBarButtonLoad.ToolTipText = "Open file";
			// 
			// toolBarButtonTest
			// 
			this.toolBarButtonTest.Enabled = false;
			this.toolBarButtonTest.ImageIndex = 2;
			this.toolBarButtonTest.Text = "Test";
			this.toolBarButtonTest.ToolTipText = "Test Script";
			// 
			// openFileDialog
			// 
			this.openFileDialog.DefaultExt = "*.vbs";
			this.openFileDialog.Filter = "VBScript files(*.vbs)|*.vbs|JScript (.js)|*.js|All files(*.*)|*.*";
			this.openFileDialog.Title = "Open script";
			// 
			// label5
			// 
			this.label5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label5.Dock = System.Windows.Forms.DockStyle.Top;
			this.label5.Location = new System.Drawing.Point(0, 40);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(741, 2);
			this.label5.TabIndex = 61;
			// 
			// listViewParam
			// 
			this.listViewParam.AutoArrange = false;
			this.listViewParam.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							this.columnHeader1});
			this.listViewParam.FullRowSelect = true;
			this.listViewParam.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listViewParam.HideSelection = false;
			this.listViewParam.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																						  new System.Windows.Forms.ListViewItem("1"),
																						  new System.Windows.Forms.ListViewItem("2"),
																						  new System.Windows.Forms.ListViewItem("3")});
			this.listViewParam.Location = new System.Drawing.Point(3, 104);
			this.listViewParam.MultiSelect = false;
			this.listViewParam.Name = "listViewParam";
			this.listViewParam.Size = new System.Drawing.Size(546, 48);
			this.listViewParam.TabIndex = 66;
			this.listViewParam.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Parameter";
			this.columnHeader1.Width = 279;
			// 
			// buttonAuto
			// 
			this.buttonAuto.Location = new System.Drawing.Point(213, 153);
			this.buttonAuto.Name = "buttonAuto";
			this.buttonAuto.Size = new System.Drawing.Size(76, 21);
			this.buttonAuto.TabIndex = 70;
			this.buttonAuto.Text = "Auto detect";
			this.buttonAuto.Click += new System.EventHandler(this.buttonAuto_Click);
			// 
			// buttonRename
			// 
			this.buttonRename.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonRename.ImageIndex = 4;
			this.buttonRename.ImageList = this.Images;
			this.buttonRename.Location = new System.Drawing.Point(72, 153);
			this.buttonRename.Name = "buttonRename";
			this.buttonRename.Size = new System.Drawing.Size(68, 21);
			this.buttonRename.TabIndex = 69;
			this.buttonRename.Text = "Rename";
			this.buttonRename.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonRename.Click += new System.EventHandler(this.buttonRename_Click);
			// 
			// buttonDelete
			// 
			this.buttonDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonDelete.ImageIndex = 5;
			this.buttonDelete.ImageList = this.Images;
			this.buttonDelete.Location = new System.Drawing.Point(141, 153);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Size = new System.Drawing.Size(68, 21);
			this.buttonDelete.TabIndex = 68;
			this.buttonDelete.Text = "Delete";
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// buttonAdd
			// 
			this.buttonAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonAdd.ImageIndex = 3;
			this.buttonAdd.ImageList = this.Images;
			this.buttonAdd.Location = new System.Drawing.Point(3, 153);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new System.Drawing.Size(68, 21);
			this.buttonAdd.TabIndex = 67;
			this.buttonAdd.Text = "Add";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// textBoxEdit
			// 
			this.textBoxEdit.AcceptsReturn = true;
			this.textBoxEdit.AcceptsTab = true;
			this.textBoxEdit.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.textBoxEdit.Location = new System.Drawing.Point(3, 182);
			this.textBoxEdit.Multiline = true;
			this.textBoxEdit.Name = "textBoxEdit";
			this.textBoxEdit.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxEdit.Size = new System.Drawing.Size(736, 279);
			this.textBoxEdit.TabIndex = 0;
			this.textBoxEdit.Text = "";
			this.textBoxEdit.WordWrap = false;
			this.textBoxEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TBEdit_KeyDown);
			this.textBoxEdit.TextChanged += new System.EventHandler(this.TBEdit_TextChanged);
			this.textBoxEdit.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TBEdit_MouseUp);
			this.textBoxEdit.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TBEdit_KeyUp);
			this.textBoxEdit.Enter += new System.EventHandler(this.TBEdit_Enter);
			// 
			// SBEdit
			// 
			this.SBEdit.Location = new System.Drawing.Point(0, 466);
			this.SBEdit.Name = "SBEdit";
			this.SBEdit.ShowPanels = true;
			this.SBEdit.Size = new System.Drawing.Size(741, 22);
			this.SBEdit.TabIndex = 63;
			// 
			// CBLanguage
			// 
			this.CBLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.CBLanguage.Items.AddRange(new object[] {
															"VBScript",
															"JScript"});
			this.CBLanguage.Location = new System.Drawing.Point(421, 63);
			this.CBLanguage.Name = "CBLanguage";
			this.CBLanguage.Size = new System.Drawing.Size(128, 21);
			this.CBLanguage.TabIndex = 1;
			this.CBLanguage.SelectedIndexChanged += new System.EventHandler(this.CBLanguage_SelectedIndexChanged);
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(2, 63);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(403, 21);
			this.textBoxName.TabIndex = 64;
			this.textBoxName.Text = "";
			this.textBoxName.TextChanged += new System.EventHandler(this.textBoxName_TextChanged);
			// 
			// SBPanelRow
			// 
			this.SBPanelRow.Text = "Row :";
			this.SBPanelRow.Width = 80;
			// 
			// SBPanelColumn
			// 
			this.SBPanelColumn.Text = "Column :";
			this.SBPanelColumn.Width = 80;
			// 
			// SBPanelAll
			// 
			this.SBPanelAll.Text = "Total rows :";
			this.SBPanelAll.Width = 120;
			// 
			// SBPanelBlocked
			// 
			this.SBPanelBlocked.Text = "Not Blocked";
			this.SBPanelBlocked.Width = 500;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(0, 49);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(33, 17);
			this.label1.TabIndex = 71;
			this.label1.Text = "Name";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(419, 49);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(53, 17);
			this.label4.TabIndex = 74;
			this.label4.Text = "Language";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(1, 90);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(61, 17);
			this.label2.TabIndex = 76;
			this.label2.Text = "Parameters";
			// 
			// ScriptDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(741, 488);
			this.Controls.Add(this.listViewParam);
			this.Controls.Add(this.textBoxEdit);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.ToolBaredit);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.buttonRename);
			this.Controls.Add(this.SBEdit);
			this.Controls.Add(this.buttonAuto);
			this.Controls.Add(this.buttonDelete);
			this.Controls.Add(this.CBLanguage);
			this.Controls.Add(this.label4);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ScriptDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Script";
			((System.ComponentModel.ISupportInitialize)(this.SBPanelRow)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SBPanelColumn)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SBPanelAll)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SBPanelBlocked)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Starts editing a new Script and shows the dialog modally, owned by m.MainForm; the
		/// result is OK only when Save succeeded.
		/// </summary>
		public DialogResult New()
		{
			script=new Script();
			RefreshView();
			return ShowDialog(m.MainForm);
		}

		/// <summary>
		/// Edits the given object in place: parameter changes land on it at once, and name, text
		/// and language land on it at Save, so a cancelled edit still keeps parameter changes made
		/// to it.
		/// </summary>
		public DialogResult Edit(Script script)
		{
			this.script = script;
			RefreshView();
			return ShowDialog(m.MainForm);
		}

		public void RefreshView()
		{
			textBoxEdit.Clear();
			listViewParam.Items.Clear();
			// Rows are filled in the same order as script.Parameters, which delete and rename rely
			// on to address both by one index.
			for(int i=0;i<script.Parameters.Count;i++)
			{
				listViewParam.Items.Add(script.Parameters[i].Name);
			}
			textBoxName.Text = script.Name;
			textBoxEdit.Text = script.Text;
			CBLanguage.Text = script.Language;
			// An empty name marks a script not yet named, so the name stays editable and the
			// language defaults to VBScript; a named script keeps its name read-only.
			if(textBoxName.Text.Equals(""))
			{
				textBoxName.ReadOnly = false;
				textBoxName.Select();
				CBLanguage.Text = "VBScript";
			}
			else
			{
				textBoxName.ReadOnly = true;
			}
		}

		/// <summary>
		/// Replaces the editor text with the whole content of a file chosen by the user, asking
		/// first when the editor is not empty; a No answer or a cancelled file dialog leaves the
		/// text unchanged.
		/// </summary>
		public void Load()
		{
			DialogResult dr;
			
			if(textBoxEdit.Text != null && textBoxEdit.Text.Length != 0  && textBoxEdit.Text != null )
			{
				dr = MessageBox.Show(this, "You want to replace selected script?","Open dialog", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3);
				if(dr == System.Windows.Forms.DialogResult.No)
					return;
			}

			dr = openFileDialog.ShowDialog(this);
			if(dr != DialogResult.OK)
				return;

			TextReader textReader = new StreamReader(openFileDialog.FileName);
			textBoxEdit.Text = textReader.ReadToEnd();
			textReader.Close();
		}

        /// <summary>
        /// Copies the editor fields into script; with an empty name it warns and returns false, and
        /// nothing is written.
        /// </summary>
        private bool Save()
		{
			if(textBoxName.Text.Length == 0)
			{
                Common.Dialogs.ThreadSafeWarning(this, "You must enter name of script");
				return false;
			}

			script.Name = textBoxName.Text;
			script.Text = textBoxEdit.Text;
			script.Language = CBLanguage.Text;

			return true;
		}

		private void ToolBaredit_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if ( e.Button == toolBarButtonSave ) 
			{
				bool saved = Save();
					
				// Setting DialogResult on a modal form closes it, so New or Edit returns OK.
				if(saved)
					DialogResult = DialogResult.OK;			
			}
			else if ( e.Button == toolBarButtonLoad )
				Load();
			else if ( e.Button == toolBarButtonTest )
				Test();
		}

		private void TBEdit_TextChanged(object sender, System.EventArgs e)
		{
			// Lines of an empty box has length zero, so the total then reads 0.
			SBPanelAll.Text = "Total rows : " + textBoxEdit.Lines.Length.ToString();
			toolBarButtonSave.Enabled = true;
		}

		/// <summary>
		/// Saves first so the test window receives the current text and language, then passes the
		/// parameter names in list order.
		/// </summary>
		private void Test()
		{
			bool saved = Save();
					
			if(!saved)
				return;
			ArrayList tempList = new ArrayList();
			for(int i =0;i<listViewParam.Items.Count;i++)
			{
				tempList.Add(listViewParam.Items[i].Text);
			}
			test.Open(script,tempList);
		}
				
		private void CBLanguage_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			toolBarButtonSave.Enabled = true;
		}

		private void TBEdit_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The key-up handler does not read its event argument, so null is passed; a click
			// moves the caret, so row and column are refreshed as for keys.
			TBEdit_KeyUp(sender, null);
		
		}

		/// <summary>
		/// Derives the caret position from the text before SelectionStart: the row is the number of
		/// pieces split at '\n' and the column is the length of the last piece. For "ab\ncd" with
		/// the caret at 4, the prefix "ab\nc" splits into "ab" and "c", giving Row 2, Column 1.
		/// Exceptions are swallowed, so the display then stays as it was.
		/// </summary>
		private void TBEdit_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			
			try
			{
				int i = textBoxEdit.SelectionStart;
				string TempText = textBoxEdit.Text.Substring(0, i);
				String [] TempLines = TempText.Split('\n');
				int Number = TempLines.Length;
				SBPanelRow.Text = "Row: " + Number;
				Number = TempLines[TempLines.Length -1].Length ;
				SBPanelColumn.Text = "Column: " + Number;
			}
			catch{}
		}

		private void TBEdit_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.Control && e.KeyCode == Keys.A)
				textBoxEdit.SelectAll();
		}

		private void TBEdit_Enter(object sender, System.EventArgs e)
		{
			TBEdit_KeyUp(sender, null);
		}

		private void textBoxName_TextChanged(object sender, System.EventArgs e)
		{
			// Test saves first, and that fails on an empty name, so Test is only enabled while a
			// name is present.
			if(textBoxName.Text.Length > 0)
				toolBarButtonTest.Enabled = true;
			else
				toolBarButtonTest.Enabled = false;
		}

		/// <summary>
		/// A cancelled parameter dialog adds nothing; otherwise the name goes into
		/// script.Parameters with an empty value and the new row is selected.
		/// </summary>
		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			ParametrDlg parametrDlg = new ParametrDlg();
			if(parametrDlg.New() == DialogResult.Cancel)
				return;
			script.Parameters.Add(parametrDlg.ParameterName, "");
			listViewParam.Items.Add(parametrDlg.ParameterName).Selected = true;
		}

		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			if(listViewParam.SelectedIndices.Count == 0)
				return;
			
			int selectedIndex = listViewParam.SelectedIndices[0];

			if(selectedIndex < 0)
				return;
			// Removes the same index from script.Parameters and from the list, then selects the
			// row above unless the first row was deleted.
			script.Parameters.RemoveAt(selectedIndex);
			listViewParam.Items.RemoveAt(selectedIndex);
			if(selectedIndex > 0)
				listViewParam.Items[selectedIndex-1].Selected = true;
		}

		private void buttonRename_Click(object sender, System.EventArgs e)
		{
			if(listViewParam.SelectedIndices.Count == 0)
				return;
			ParametrDlg parametrDlg = new ParametrDlg();
			string oldName = listViewParam.SelectedItems[0].Text;
			if(parametrDlg.Edit(oldName) == DialogResult.Cancel)
				return;
			// The selected row index addresses script.Parameters because both lists share their
			// order.
			script.Parameters[listViewParam.SelectedIndices[0]].Name = parametrDlg.ParameterName;
			listViewParam.SelectedItems[0].Text = parametrDlg.ParameterName;
		}

		/// <summary>
		/// Rebuilds the parameter list from the editor text and discards all existing parameters
		/// first. Each case-insensitive match of "parameters" is taken as followed by two
		/// characters, and the name runs from there to the next double quote, read from the
		/// original-case text.
		/// </summary>
		private void buttonAuto_Click(object sender, System.EventArgs e)
		{
			string temp;
			listViewParam.Items.Clear();
			ListOfParameters.Clear();
			script.Parameters.Clear();
			temp = "parameters";
			string text = textBoxEdit.Text;
			string TempValue = textBoxEdit.Text.ToLower();
			int parameters_start = 0;
			while(parameters_start >= 0)
			{
				parameters_start = TempValue.IndexOf(temp, parameters_start);
				if(parameters_start >= 0)
				{
					// Example: in x = Parameters("Host") the match is at 4, so the name starts at
					// 4+10+2 = 16, the closing quote is at 20, and the name is Host.
					int start_for_text = parameters_start+temp.Length+2;
					// The search resumes after the match, so a match with no closing quote is
					// skipped and the loop still advances.
					parameters_start = parameters_start+temp.Length;
					int end_for_text = start_for_text <= TempValue.Length ? TempValue.IndexOf("\"", start_for_text) : -1;
					if(end_for_text < 0)
						continue;
					int count_for_text = end_for_text - start_for_text;
					string par_name = text.Substring(start_for_text,count_for_text);
					// Duplicates are compared case-sensitively, so Host and host are both kept.
					if(!ListOfParameters.Contains(par_name))
					{
						ListOfParameters.Add(par_name);
						listViewParam.Items.Add(par_name);
						script.Parameters.Add(par_name, "");
					}
				}
			}
			if(listViewParam.Items.Count > 0)
				listViewParam.Items[0].Selected = true;
		}

	
	}
}
