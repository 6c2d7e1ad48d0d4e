/*
 * Edits a single bounce rule in a modal dialog. The caller sets CategoryCode, TypeCode, Pattern,
 * Part and ModifyMode, and OnLoad copies them into the controls. On OK, the handler checks the
 * inputs and maps the chosen category and type names back to codes through the shared
 * BouncedManager, registering a new code when a name has no entry. It then writes the results back
 * into the same properties for the caller to read. The choice lists are filled from the manager's
 * registries when the dialog is constructed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BounceEmailProcessor.Rules;
using BounceEmailProcessor;

namespace BounceEmailProcessor.Rules.Forms
{
    public class BouncedRuleDlg : DevExpress.XtraEditors.XtraForm
    {
        #region private

        /// <summary>
        /// Source of the category and type lists, and the registry that new names are added to; it
        /// is shared with the caller, so additions outlive the dialog.
        /// </summary>
        private BouncedManager _bounceManager;
        private bool _modifyMode = false;
        private int _categoryCode;
        private int _typeCode;
        private string _pattern;
        private bool _delete;
        private BouncePart _part;
        /// <summary>
        /// Static counter for new codes, shared by every dialog instance and by both categories and
        /// types. It is incremented before use, so the first new code is 1001.
        /// </summary>
        private static int _uniqueCode = 1000;
        #endregion

        #region designer

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label labelExp;
        private System.Windows.Forms.TextBox textboxPattern;
        private System.Windows.Forms.Label lblPattern;
        private System.Windows.Forms.Label labelCategory;
        private System.Windows.Forms.ComboBox comboBoxCategory;
        private System.Windows.Forms.ComboBox comboBoxType;
        private System.Windows.Forms.Label labelType;
        private System.Windows.Forms.GroupBox grbSignature;
        private System.Windows.Forms.Label labelRegExpr;
        private System.Windows.Forms.RadioButton radioButtonCheckBody;
        private System.Windows.Forms.RadioButton radioButtonCheckSubject;

        #endregion

        /// <summary>
        /// Nothing has set _categoryCode or _typeCode yet at this point, so both are zero and only
        /// an entry with code zero is preselected; OnLoad sets the real selection in modify mode.
        /// </summary>
        public BouncedRuleDlg(BouncedManager bounceManager, bool modifyMode)
            : base()
        {
            InitializeComponent();
            
            _bounceManager = bounceManager;
            foreach (BounceCategory category in _bounceManager.BounceCategories.Values)
            {
                comboBoxCategory.Items.Add(category.Name);                

                if ( category.Code == _categoryCode )
                    comboBoxCategory.Text = category.Name;
            }

            foreach (BounceType type in _bounceManager.BounceTypes.Values)
            {
                comboBoxType.Items.Add(type.Name);                

                if ( type.Code == _typeCode )
                    comboBoxType.Text = type.Name;
            }

            _modifyMode = modifyMode;
        }

        /// <summary>
        /// Raises the Load event of the dialog.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The properties must be set before the dialog is shown, because the controls are
            // filled from them here.
            if (_modifyMode)
            {
                this.Text = "Modify rule";

                textboxPattern.Text = _pattern;
                // A Part with both flags set equals neither value, so both buttons end up cleared,
                // and OK then saves Subject.
                radioButtonCheckBody.Checked = (_part == BouncePart.Body);
                radioButtonCheckSubject.Checked = (_part == BouncePart.Subject);

                // Looks the codes up by key, so in modify mode they must be codes present in the
                // manager's registries.
                comboBoxCategory.Text = _bounceManager.BounceCategories[_categoryCode].Name;
                comboBoxType.Text = _bounceManager.BounceTypes[_typeCode].Name;
            }
            else
            {
                this.Text = "Add a new rule";
            }
        }

        /// <summary>
        /// Gets or sets the modify mode.
        /// </summary>
        /// <value>The modify mode.</value>
        public bool ModifyMode
        {
            get { return _modifyMode; }
            set { _modifyMode = value; }
        }

        /// <summary>
        /// Gets or sets the category code.
        /// </summary>
        /// <value>The category code.</value>
        public int CategoryCode
        {
            get { return _categoryCode; }
            set { _categoryCode = value; }
        }

        /// <summary>
        /// Gets or sets the type code.
        /// </summary>
        /// <value>The type code.</value>
        public int TypeCode
        {
            get { return _typeCode; }
            set { _typeCode = value; }
        }

        /// <summary>
        /// Gets or sets the pattern.
        /// </summary>
        /// <value>The pattern.</value>
        public string Pattern
        {
            get { return _pattern; }
            set { _pattern = value; }
        }

        /// <summary>
        /// Gets or sets the part.
        /// </summary>
        /// <value>The part.</value>
        public BouncePart Part
        {
            get { return _part; }
            set { _part = value; }
        }

        /// <summary>
        /// Handles the Click event of the btnOK control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnOK_Click(object sender, EventArgs e)
        {            
            // The OK button carries DialogResult.Cancel, which it assigns to the form before this
            // handler runs; resetting to None keeps the dialog open when a check below fails.
            this.DialogResult = DialogResult.None;

            if (textboxPattern.Text.Length == 0)
            {
                Common.Dialogs.Information("Please enter a regular expression");
                return;
            }

            if (comboBoxCategory.Text.Length == 0)
            {
                Common.Dialogs.Information("Please choose a category");
                return;
            }

            if (comboBoxType.Text.Length == 0)
            {
                MessageBox.Show("Please choose a type", "BounceFilter", MessageBoxButtons.OK);
                return;
            }

            bool found = false;
            // Maps the chosen name back to its code, matching case-insensitively and taking the
            // first entry with that name, since the list holds only names.
            foreach(BounceCategory category in _bounceManager.BounceCategories.Values)
            {
                if(String.Compare(category.Name, comboBoxCategory.Text, true) == 0)
                {
                    found = true;
                    _categoryCode = category.Code;

                    break;
                }
            }

            // A name with no entry is registered under a new code from the shared counter.
            if (!found)
            {
                _uniqueCode += 1;

                _bounceManager.AddBounceCategory(_uniqueCode, comboBoxCategory.Text);
                _categoryCode = _uniqueCode;
            }

            found = false;
            foreach(BounceType type in _bounceManager.BounceTypes.Values)
            {
                if(String.Compare(type.Name, comboBoxType.Text, true) == 0)
                {
                    found = true;
                    _typeCode = type.Code;

                    break;
                }
            }

            if (!found)
            {
                _uniqueCode += 1;

                _bounceManager.AddBounceType(_uniqueCode, comboBoxType.Text);
                _typeCode = _uniqueCode;
            }
            
            // default to email subject
            _part = BouncePart.Subject;
            // Only one part is saved, so rules made here match on the body or the subject but not
            // both.
            if (radioButtonCheckBody.Checked)
                _part = BouncePart.Body;
            
            _pattern = textboxPattern.Text;
            // Setting OK closes the modal dialog; the caller reads the results from the
            // properties.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Both combo boxes are sorted drop-down lists, so their Text can only take a name already
        /// in the list, and the Subject button starts checked.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BouncedRuleDlg));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelExp = new System.Windows.Forms.Label();
            this.textboxPattern = new System.Windows.Forms.TextBox();
            this.lblPattern = new System.Windows.Forms.Label();
            this.labelCategory = new System.Windows.Forms.Label();
            this.comboBoxCategory = new System.Windows.Forms.ComboBox();
            this.comboBoxType = new System.Windows.Forms.ComboBox();
            this.labelType = new System.Windows.Forms.Label();
            this.grbSignature = new System.Windows.Forms.GroupBox();
            this.radioButtonCheckBody = new System.Windows.Forms.RadioButton();
            this.radioButtonCheckSubject = new System.Windows.Forms.RadioButton();
            this.labelRegExpr = new System.Windows.Forms.Label();
            this.grbSignature.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // labelExp
            // 
            resources.ApplyResources(this.labelExp, "labelExp");
            this.labelExp.Name = "labelExp";
            // 
            // textboxPattern
            // 
            resources.ApplyResources(this.textboxPattern, "textboxPattern");
            this.textboxPattern.Name = "textboxPattern";
            // 
            // lblPattern
            // 
            resources.ApplyResources(this.lblPattern, "lblPattern");
            this.lblPattern.Name = "lblPattern";
            // 
            // labelCategory
            // 
            resources.ApplyResources(this.labelCategory, "labelCategory");
            this.labelCategory.Name = "labelCategory";
            // 
            // comboBoxCategory
            // 
            this.comboBoxCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCategory.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxCategory, "comboBoxCategory");
            this.comboBoxCategory.Name = "comboBoxCategory";
            this.comboBoxCategory.Sorted = true;
            // 
            // comboBoxType
            // 
            this.comboBoxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxType.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxType, "comboBoxType");
            this.comboBoxType.Name = "comboBoxType";
            this.comboBoxType.Sorted = true;
            // 
            // labelType
            // 
            resources.ApplyResources(this.labelType, "labelType");
            this.labelType.Name = "labelType";
            // 
            // grbSignature
            // 
            this.grbSignature.Controls.Add(this.radioButtonCheckBody);
            this.grbSignature.Controls.Add(this.radioButtonCheckSubject);
            this.grbSignature.Controls.Add(this.labelCategory);
            this.grbSignature.Controls.Add(this.comboBoxType);
            this.grbSignature.Controls.Add(this.labelType);
            this.grbSignature.Controls.Add(this.comboBoxCategory);
            this.grbSignature.Controls.Add(this.labelExp);
            this.grbSignature.Controls.Add(this.labelRegExpr);
            this.grbSignature.Controls.Add(this.textboxPattern);
            resources.ApplyResources(this.grbSignature, "grbSignature");
            this.grbSignature.Name = "grbSignature";
            this.grbSignature.TabStop = false;
            // 
            // radioButtonCheckBody
            // 
            resources.ApplyResources(this.radioButtonCheckBody, "radioButtonCheckBody");
            this.radioButtonCheckBody.Name = "radioButtonCheckBody";
            this.radioButtonCheckBody.UseVisualStyleBackColor = true;
            // 
            // radioButtonCheckSubject
            // 
            resources.ApplyResources(this.radioButtonCheckSubject, "radioButtonCheckSubject");
            this.radioButtonCheckSubject.Checked = true;
            this.radioButtonCheckSubject.Name = "radioButtonCheckSubject";
            this.radioButtonCheckSubject.TabStop = true;
            this.radioButtonCheckSubject.UseVisualStyleBackColor = true;
            // 
            // labelRegExpr
            // 
            resources.ApplyResources(this.labelRegExpr, "labelRegExpr");
            this.labelRegExpr.Name = "labelRegExpr";
            // 
            // BouncedRuleDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.grbSignature);
            this.Controls.Add(this.lblPattern);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BouncedRuleDlg";
            this.ShowInTaskbar = false;
            this.grbSignature.ResumeLayout(false);
            this.grbSignature.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
