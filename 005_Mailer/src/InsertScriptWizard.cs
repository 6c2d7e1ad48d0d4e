/*
 * A two-step modal wizard: the user picks a script, then maps its parameters to recipient fields,
 * and the text to insert ends up in ScriptText. Do handles every step. It branches on the current
 * tab name ("Scripts" or "Parameters") and on the action: Load, TryGotoNext or TryGotoPrev. The
 * Scripts step stores the chosen script in script and the field names on offer in fields. The
 * Parameters step reads both, so it can only load after the Scripts step has run. Open starts at
 * Scripts and shows the dialog modally.
 */
namespace Mailer
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class InsertScriptWizard : Common.WizardBaseOld
	{
		private System.Windows.Forms.TabPage tabPageParametrs;
		private System.Windows.Forms.ComboBox comboBoxSelectScript;
		private System.Windows.Forms.Label label1;
		private Common.MappingBox mappingBox;
		private System.Windows.Forms.TabPage tabPageScripts;
		private System.ComponentModel.Container components = null;

		public bool InsertAttributeInSubject = false;
		/// <summary>
		/// Result of the wizard: the chosen script name, followed on Finish by one " /Name=Field"
		/// pair for each mapped parameter.
		/// </summary>
		public string ScriptText;

		/// <summary>
		/// Must be set by the caller before Next is pressed on the Scripts step, because its Type
		/// decides where the field names come from.
		/// </summary>
		public RecipientsSource RecipientSource;

		Script script;
		public Common.FieldMappings fieldMappings = new Common.FieldMappings();
		string[] fields;

		public InsertScriptWizard()
		{
            InitializeComponent();
            tabsHelper = new Common.TabsHelperOld(this, tabControl, panel);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabPageScripts = new System.Windows.Forms.TabPage();
			this.comboBoxSelectScript = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tabPageParametrs = new System.Windows.Forms.TabPage();
			this.mappingBox = new Common.MappingBox();
			this.panel.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.panelButtons.SuspendLayout();
			this.tabPageScripts.SuspendLayout();
			this.tabPageParametrs.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonNext
			// 
			this.buttonNext.Location = new System.Drawing.Point(110, 13);
			this.buttonNext.Size = new System.Drawing.Size(75, 21);
			// 
			// buttonPrev
			// 
			this.buttonPrev.Location = new System.Drawing.Point(36, 13);
			this.buttonPrev.Size = new System.Drawing.Size(75, 21);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(196, 13);
			this.buttonCancel.Size = new System.Drawing.Size(75, 21);
			// 
			// labelStep
			// 
			this.labelStep.Size = new System.Drawing.Size(297, 14);
			// 
			// panel
			// 
			this.panel.Location = new System.Drawing.Point(0, 54);
			this.panel.Size = new System.Drawing.Size(332, 158);
			// 
			// tabControl
			// 
			this.tabControl.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.tabPageScripts,
																				 this.tabPageParametrs});
			this.tabControl.Size = new System.Drawing.Size(332, 158);
			// 
			// labelDescription
			// 
			this.labelDescription.Location = new System.Drawing.Point(25, 22);
			this.labelDescription.Size = new System.Drawing.Size(284, 24);
			// 
			// panelButtons
			// 
			this.panelButtons.Location = new System.Drawing.Point(0, 212);
			this.panelButtons.Size = new System.Drawing.Size(332, 45);
			// 
			// tabPageScripts
			// 
			this.tabPageScripts.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.comboBoxSelectScript,
																						 this.label1});
			this.tabPageScripts.Location = new System.Drawing.Point(4, 22);
			this.tabPageScripts.Name = "tabPageScripts";
			this.tabPageScripts.Size = new System.Drawing.Size(324, 132);
			this.tabPageScripts.TabIndex = 0;
			this.tabPageScripts.Text = "Scripts";
			// 
			// comboBoxSelectScript
			// 
			this.comboBoxSelectScript.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxSelectScript.Location = new System.Drawing.Point(14, 33);
			this.comboBoxSelectScript.Name = "comboBoxSelectScript";
			this.comboBoxSelectScript.Size = new System.Drawing.Size(222, 21);
			this.comboBoxSelectScript.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(34, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Script";
			// 
			// tabPageParametrs
			// 
			this.tabPageParametrs.Controls.AddRange(new System.Windows.Forms.Control[] {
																						   this.mappingBox});
			this.tabPageParametrs.Location = new System.Drawing.Point(4, 22);
			this.tabPageParametrs.Name = "tabPageParametrs";
			this.tabPageParametrs.Size = new System.Drawing.Size(324, 114);
			this.tabPageParametrs.TabIndex = 1;
			this.tabPageParametrs.Text = "Parameters";
			// 
			// mappingBox
			// 
			this.mappingBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mappingBox.Location = new System.Drawing.Point(0, 0);
			this.mappingBox.Name = "mappingBox";
			this.mappingBox.Size = new System.Drawing.Size(324, 114);
			this.mappingBox.TabIndex = 0;
			// 
			// InsertScriptWizard
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(332, 257);
			this.Name = "InsertScriptWizard";
			this.Text = "Insert Script Wizard";
			this.panel.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			this.panelButtons.ResumeLayout(false);
			this.tabPageScripts.ResumeLayout(false);
			this.tabPageScripts.PerformLayout();
			this.tabPageParametrs.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		protected override void Do(Common.WizardBaseOld.ActionType actionType)
		{
			if (tabsHelper.curTabName == "Scripts")
			{
				switch(actionType)
				{
						//Load
					case Common.WizardBaseOld.ActionType.Load:
						labelStep.Text = "Select script";
						labelDescription.Text = "";
						buttonPrev.Enabled = false;
						buttonNext.Text = "Next";
						comboBoxSelectScript.Items.Clear();
						
						for(int i=0; i<m.Scripts.Count; i++)
							comboBoxSelectScript.Items.Add(m.Scripts[i].Name);
						// The first script is selected only when at least one script exists.
						if(comboBoxSelectScript.Items.Count > 0)
							comboBoxSelectScript.SelectedIndex = 0;
						break;
						//Next
					case Common.WizardBaseOld.ActionType.TryGotoNext:
						// With no script to choose, Next stays on this step.
						if(comboBoxSelectScript.SelectedItem == null)
							return;
						// Scripts are looked up by the displayed name, so the combo items and the
						// m.Scripts names must match.
						script = m.Scripts[comboBoxSelectScript.SelectedItem.ToString()];
						ScriptText = script.Name;

						if(script.Parameters.Count == 0)
						{
							this.DialogResult = DialogResult.OK;
							this.Close();
						}

						// Field names come from the list's user fields or from the named query's
						// fields. Any other source type ends the wizard with OK and the bare
						// script name.
						switch(RecipientSource.Type)
						{
								//List
							case RecipientsSourceType.List:
							{
								ArrayList list = new ArrayList();
								list = m.listManager.GetUserFields();
								fields = new string[list.Count];
								for(int i=0; i<list.Count; i++)
									fields[i] = list[i].ToString();

								Go("Parameters");
								break;
							}
							case RecipientsSourceType.Query:
							{
								fields = ((Common.ASource)m.Queries[RecipientSource.Name]).fields;
								Go("Parameters");
								break;
							}
							default:
							{
								this.DialogResult = DialogResult.OK;
								this.Close();
								return;
							}
						}
						break;
				}
			}
			else if (tabsHelper.curTabName == "Parameters")
			{
				switch(actionType)
				{
						//Load
					case Common.WizardBaseOld.ActionType.Load:
						labelStep.Text = "Select values for parameters";
						labelDescription.Text = "Please specify parameters which will be use in the letter";
						buttonPrev.Enabled = true;
						buttonNext.Text = "Finish";
						// The mappings are rebuilt each time this step loads, so returning here
						// after Prev drops earlier choices.
						fieldMappings.Clear();
						for(int i=0; i<script.Parameters.Count; i++)
							fieldMappings.Add(script.Parameters[i].Name);
						mappingBox.Open(fieldMappings, new System.Collections.Generic.List<string>(fields));
						break;
						//Finish
					case Common.WizardBaseOld.ActionType.TryGotoNext:
					{
						// Only parameters mapped to a non-empty field are emitted. For example,
						// City mapped to "town" and Zip left empty give " /City=town".
						string sparams = "";

						for(int i=0; i<fieldMappings.Count; i++)
							if(fieldMappings[i].TableField.Length > 0)
							{
								string sparam;
								sparam = string.Format(" /{0}={1}", fieldMappings[i].Name, fieldMappings[i].TableField);
								sparams += sparam;
							}

						ScriptText += sparams;
						this.DialogResult = DialogResult.OK;
						this.Close();
						break;
					}
						//Prev
					case Common.WizardBaseOld.ActionType.TryGotoPrev:
						Go("Scripts");
						break;

				}
			}
		}

		public DialogResult Open()
		{
			Go("Scripts");
			return ShowDialog();
		}
	}
}
