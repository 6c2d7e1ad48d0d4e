/*
 * Modal, fixed-size dialog whose single tab hosts a bounce-rules editor laid out from resources.
 * Open binds the editor to a manager and only then shows the dialog, so the editor has data when
 * it appears.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using BounceEmailProcessor;

namespace Mailer.Bounced
{
	public class BouncedSettingsDlg : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblPattern;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabControl tabControl;
		private BounceEmailProcessor.Rules.Forms.BouncedRulesBox bouncedRulesBox;
	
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

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BouncedSettingsDlg));
			this.lblPattern = new System.Windows.Forms.Label();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.bouncedRulesBox = new BounceEmailProcessor.Rules.Forms.BouncedRulesBox();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPage2.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblPattern
			// 
			this.lblPattern.AccessibleDescription = null;
			this.lblPattern.AccessibleName = null;
			resources.ApplyResources(this.lblPattern, "lblPattern");
			this.lblPattern.Font = null;
			this.lblPattern.Name = "lblPattern";
			// 
			// tabPage2
			// 
			this.tabPage2.AccessibleDescription = null;
			this.tabPage2.AccessibleName = null;
			resources.ApplyResources(this.tabPage2, "tabPage2");
			this.tabPage2.BackgroundImage = null;
			this.tabPage2.Controls.Add(this.bouncedRulesBox);
			this.tabPage2.Font = null;
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// bouncedRulesBox
			// 
			this.bouncedRulesBox.AccessibleDescription = null;
			this.bouncedRulesBox.AccessibleName = null;
			resources.ApplyResources(this.bouncedRulesBox, "bouncedRulesBox");
			this.bouncedRulesBox.BackgroundImage = null;
			this.bouncedRulesBox.Font = null;
			this.bouncedRulesBox.Name = "bouncedRulesBox";
			// 
			// tabControl
			// 
			this.tabControl.AccessibleDescription = null;
			this.tabControl.AccessibleName = null;
			resources.ApplyResources(this.tabControl, "tabControl");
			this.tabControl.BackgroundImage = null;
			this.tabControl.Controls.Add(this.tabPage2);
			this.tabControl.Font = null;
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			// 
			// BouncedSettingsDlg
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.lblPattern);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = null;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BouncedSettingsDlg";
			this.ShowInTaskbar = false;
			this.tabPage2.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#region Constructor and destructor

		public BouncedSettingsDlg()
		{
			InitializeComponent();
		}
	
		#endregion

		#region Public methods

		public void Open(BouncedManager bounceManager)
		{
			// Binding comes before ShowDialog because ShowDialog blocks until the dialog closes.
			bouncedRulesBox.Bind(bounceManager);
			ShowDialog();
		}
		#endregion

	}
}
