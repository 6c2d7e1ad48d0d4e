/*
 * Runs a one-step modal dialog that creates or edits an opt-in item. Open stores the new/edit flag
 * and the item, moves to the "Settings" step and shows the dialog. Do reacts to the current tab's
 * name and the action: on INIT it sets labels and buttons and loads the settings box, and on NEXT
 * it finishes. Callers read the edited item from the public optInItem field after an OK result.
 */
using Common;
using DevExpress.XtraTab;
using Mailer.Properties;
using System;
using System.ComponentModel;
using System.Windows.Forms;
namespace Mailer.OptInForm
{
	public class OptInFormsWizard : WizardBase
	{
		private System.ComponentModel.Container components = null;
		private bool isNew;
		public OptInItem optInItem;
		private XtraTabPage xtraTabPage1;
		private XtraTabPage xtraTabPage2;
		private OptInSettingsBox optInSettingsBox;
		private OptInGenerationBox optInGenerationBox;
		public int lastID;
		public OptInFormsWizard()
		{
			this.InitializeComponent();
			base.tabsHelper = new TabsHelper(this, this.xtraTabControl, this.panel);
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptInFormsWizard));
			this.xtraTabPage1 = new XtraTabPage();
			this.optInSettingsBox = new OptInSettingsBox();
			this.xtraTabPage2 = new XtraTabPage();
			this.optInGenerationBox = new OptInGenerationBox();
			this.panel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.xtraTabControl).BeginInit();
			this.xtraTabControl.SuspendLayout();
			this.panelButtons.SuspendLayout();
			this.xtraTabPage1.SuspendLayout();
			this.xtraTabPage2.SuspendLayout();
			base.SuspendLayout();
			resources.ApplyResources(this.labelStep, "labelStep");
			resources.ApplyResources(this.panel, "panel");
			resources.ApplyResources(this.labelDescription, "labelDescription");
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			resources.ApplyResources(this.buttonNext, "buttonNext");
			resources.ApplyResources(this.buttonPrev, "buttonPrev");
			this.xtraTabControl.SelectedTabPage = this.xtraTabPage1;
			resources.ApplyResources(this.xtraTabControl, "xtraTabControl");
			this.xtraTabControl.TabPages.AddRange(new XtraTabPage[]
			{
				this.xtraTabPage1,
				this.xtraTabPage2
			});
			resources.ApplyResources(this.panelButtons, "panelButtons");
			this.xtraTabPage1.Controls.Add(this.optInSettingsBox);
			this.xtraTabPage1.Name = "xtraTabPage1";
			resources.ApplyResources(this.xtraTabPage1, "xtraTabPage1");
			resources.ApplyResources(this.optInSettingsBox, "optInSettingsBox");
			this.optInSettingsBox.Name = "optInSettingsBox";
			this.xtraTabPage2.Controls.Add(this.optInGenerationBox);
			this.xtraTabPage2.Name = "xtraTabPage2";
			resources.ApplyResources(this.xtraTabPage2, "xtraTabPage2");
			resources.ApplyResources(this.optInGenerationBox, "optInGenerationBox");
			this.optInGenerationBox.Name = "optInGenerationBox";
			resources.ApplyResources(this, "$this");
			base.Name = "OptInFormsWizard";
			this.panel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.xtraTabControl).EndInit();
			this.xtraTabControl.ResumeLayout(false);
			this.panelButtons.ResumeLayout(false);
			this.xtraTabPage1.ResumeLayout(false);
			this.xtraTabPage2.ResumeLayout(false);
			base.ResumeLayout(false);
		}
		/// <summary>
		/// The result is OK after a successful Settings save, because that path sets
		/// DialogResult.OK before closing; Cancel just closes.
		/// </summary>
		public new DialogResult Open(bool isNew, OptInItem optInItem)
		{
			this.isNew = isNew;
			this.optInItem = optInItem;
			base.Go("Settings");
			return base.ShowDialog();
		}
		protected override void Do(WizardBase.ActionType actionType)
		{
			if (base.tabsHelper.curTabName == "Settings")
			{
				ActionType action = actionType;
				if (action != ActionType.INIT)
				{
					if (action == ActionType.NEXT)
					{
						// A failed Save leaves the wizard open on the Settings step; on success
						// the box's item replaces optInItem for the caller.
						if (!this.optInSettingsBox.Save())
						{
							return;
						}
						this.optInItem = this.optInSettingsBox.item;
						base.DialogResult = DialogResult.OK;
						base.Close();
					}
				}
				else
				{
					this.labelStep.Text = messages.Settings;
					this.labelDescription.Text = messages.Select_fields_you_would_like_to_appear_on_the_opt_in_form;
					this.buttonPrev.Visible = false;
					// Next shows the finish text because this step's NEXT saves and closes the
					// dialog.
					this.buttonNext.Text = WizardBase.FinishText;
					this.buttonNext.Enabled = true;
					// lastID is handed to the settings box before Add or Edit runs.
					this.optInSettingsBox.lastID = this.lastID;
					if (this.isNew)
					{
						this.optInSettingsBox.Add();
						return;
					}
					this.optInSettingsBox.Edit(this.optInItem);
					return;
				}
			}
			else
			{
				if (base.tabsHelper.curTabName == "Generation")
				{
					ActionType action = actionType;
					if (action != ActionType.INIT)
					{
						if (action == ActionType.NEXT)
						{
							base.DialogResult = DialogResult.OK;
							base.Close();
						}
					}
					else
					{
						this.labelStep.Text = messages.HTML_code_generation;
						this.labelDescription.Text = messages.Copy_and_paste_the_code_to_your_web_site;
						this.buttonNext.Text = WizardBase.FinishText;
						this.buttonNext.Enabled = true;
						// Prev is disabled on the code step, and NEXT there closes with OK.
						this.buttonPrev.Enabled = false;
						this.optInGenerationBox.Open(this.optInItem, OptInGenerationType.Html);
					}
				}
			}
		}
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			base.Close();
		}
	}
}
