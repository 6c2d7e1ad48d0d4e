/*
 * A user control that lays out three option groups: sending a message as a snapshot with a click
 * URL, HTML options (adding a text alternative and loading Internet resources), and a follow-up
 * delay in days, hours and minutes. The day spinner starts at 1 and goes up to 1000, hours go up
 * to 23 and minutes up to 59. Only the load-resources checkbox is public.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Mailer
{
	public class AdvancedBox : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.GroupBox groupBoxDelay;
		private System.Windows.Forms.NumericUpDown numericHours;
		private System.Windows.Forms.NumericUpDown numericMinutes;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.NumericUpDown numericDay;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.GroupBox groupBoxAltern;
		/// <summary>
		/// Public, unlike the other inputs, so the owning form can read or set the load-resources
		/// choice directly.
		/// </summary>
		public System.Windows.Forms.CheckBox checkBoxLoadRes;
		private System.Windows.Forms.CheckBox checkBoxAlternative;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox textBoxUrlForClick;
		private System.Windows.Forms.CheckBox checkBoxSnapshot;
		private System.Windows.Forms.Label labelURLforClick;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AdvancedBox()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not during
			// finalization.
			if( disposing )
			{
				if (components != null) 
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
			this.groupBoxDelay = new System.Windows.Forms.GroupBox();
			this.numericHours = new System.Windows.Forms.NumericUpDown();
			this.numericMinutes = new System.Windows.Forms.NumericUpDown();
			this.label10 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.numericDay = new System.Windows.Forms.NumericUpDown();
			this.label12 = new System.Windows.Forms.Label();
			this.groupBoxAltern = new System.Windows.Forms.GroupBox();
			this.checkBoxLoadRes = new System.Windows.Forms.CheckBox();
			this.checkBoxAlternative = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.textBoxUrlForClick = new System.Windows.Forms.TextBox();
			this.checkBoxSnapshot = new System.Windows.Forms.CheckBox();
			this.labelURLforClick = new System.Windows.Forms.Label();
			this.groupBoxDelay.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericHours)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericMinutes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericDay)).BeginInit();
			this.groupBoxAltern.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			
			// 
			// groupBoxDelay
			// 
			this.groupBoxDelay.Controls.Add(this.numericHours);
			this.groupBoxDelay.Controls.Add(this.numericMinutes);
			this.groupBoxDelay.Controls.Add(this.label10);
			this.groupBoxDelay.Controls.Add(this.label11);
			this.groupBoxDelay.Controls.Add(this.numericDay);
			this.groupBoxDelay.Controls.Add(this.label12);
			this.groupBoxDelay.Location = new System.Drawing.Point(2, 200);
			this.groupBoxDelay.Name = "groupBoxDelay";
			this.groupBoxDelay.Size = new System.Drawing.Size(712, 80);
			this.groupBoxDelay.TabIndex = 35;
			this.groupBoxDelay.TabStop = false;
			this.groupBoxDelay.Text = " Follow-Up Delay ";
			// 
			// numericHours
			// 
			this.numericHours.Location = new System.Drawing.Point(140, 30);
			this.numericHours.Maximum = new System.Decimal(new int[] {
																		 23,
																		 0,
																		 0,
																		 0});
			
			this.numericHours.Name = "numericHours";
			this.numericHours.Size = new System.Drawing.Size(48, 20);
			this.numericHours.TabIndex = 15;
			// 
			// numericMinutes
			// 
			this.numericMinutes.Location = new System.Drawing.Point(244, 30);
			this.numericMinutes.Maximum = new System.Decimal(new int[] {
																		   59,
																		   0,
																		   0,
																		   0});
			
			this.numericMinutes.Name = "numericMinutes";
			this.numericMinutes.Size = new System.Drawing.Size(48, 20);
			this.numericMinutes.TabIndex = 16;

			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(198, 32);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(44, 16);
			this.label10.TabIndex = 20;
			this.label10.Text = "Minutes";
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(14, 32);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(30, 16);
			this.label11.TabIndex = 18;
			this.label11.Text = "Days";
			// 
			// numericDay
			// 
			this.numericDay.Location = new System.Drawing.Point(48, 30);
			this.numericDay.Maximum = new System.Decimal(new int[] {
																	   1000,
																	   0,
																	   0,
																	   0});
			
			this.numericDay.Name = "numericDay";
			this.numericDay.Size = new System.Drawing.Size(48, 20);
			this.numericDay.TabIndex = 14;
			this.numericDay.Value = new System.Decimal(new int[] {
																	 1,
																	 0,
																	 0,
																	 0});
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(104, 32);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(34, 16);
			this.label12.TabIndex = 16;
			this.label12.Text = "Hours";
			// 
			// groupBoxAltern
			// 
			this.groupBoxAltern.Controls.Add(this.checkBoxLoadRes);
			this.groupBoxAltern.Controls.Add(this.checkBoxAlternative);
			this.groupBoxAltern.Location = new System.Drawing.Point(2, 80);
			this.groupBoxAltern.Name = "groupBoxAltern";
			this.groupBoxAltern.Size = new System.Drawing.Size(712, 108);
			this.groupBoxAltern.TabIndex = 36;
			this.groupBoxAltern.TabStop = false;
			this.groupBoxAltern.Text = " HTML options ";
			// 
			// checkBoxLoadRes
			// 
			this.checkBoxLoadRes.Location = new System.Drawing.Point(16, 58);
			this.checkBoxLoadRes.Name = "checkBoxLoadRes";
			this.checkBoxLoadRes.Size = new System.Drawing.Size(213, 24);
			this.checkBoxLoadRes.TabIndex = 20;
			this.checkBoxLoadRes.Text = "Load Internet resources into message";
			// 
			// checkBoxAlternative
			// 
			this.checkBoxAlternative.Checked = true;
			this.checkBoxAlternative.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxAlternative.Location = new System.Drawing.Point(16, 34);
			this.checkBoxAlternative.Name = "checkBoxAlternative";
			this.checkBoxAlternative.Size = new System.Drawing.Size(381, 20);
			this.checkBoxAlternative.TabIndex = 18;
			this.checkBoxAlternative.Text = "Include \"Text format\"  for  \"Non HTML email clients\"";
			
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.textBoxUrlForClick);
			this.groupBox1.Controls.Add(this.checkBoxSnapshot);
			this.groupBox1.Controls.Add(this.labelURLforClick);
			this.groupBox1.Location = new System.Drawing.Point(2, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(712, 66);
			this.groupBox1.TabIndex = 37;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = " Snapshot options ";
			// 
			// textBoxUrlForClick
			// 
			this.textBoxUrlForClick.Enabled = false;
			this.textBoxUrlForClick.Location = new System.Drawing.Point(297, 26);
			this.textBoxUrlForClick.Name = "textBoxUrlForClick";
			this.textBoxUrlForClick.Size = new System.Drawing.Size(387, 20);
			this.textBoxUrlForClick.TabIndex = 22;
			this.textBoxUrlForClick.Text = "";
			// 
			// checkBoxSnapshot
			// 
			this.checkBoxSnapshot.Location = new System.Drawing.Point(16, 28);
			this.checkBoxSnapshot.Name = "checkBoxSnapshot";
			this.checkBoxSnapshot.Size = new System.Drawing.Size(168, 18);
			this.checkBoxSnapshot.TabIndex = 21;
			this.checkBoxSnapshot.Text = "Send message as snapshot";
			// 
			// labelURLforClick
			// 
			this.labelURLforClick.AutoSize = true;
			this.labelURLforClick.Enabled = false;
			this.labelURLforClick.Location = new System.Drawing.Point(222, 30);
			this.labelURLforClick.Name = "labelURLforClick";
			this.labelURLforClick.Size = new System.Drawing.Size(68, 16);
			this.labelURLforClick.TabIndex = 23;
			this.labelURLforClick.Text = "URL for click";
			// 
			// AdvancedBox
			// 
			this.Controls.Add(this.groupBoxDelay);
			this.Controls.Add(this.groupBoxAltern);
			this.Controls.Add(this.groupBox1);
			this.Name = "AdvancedBox";
			this.Size = new System.Drawing.Size(714, 280);
			this.groupBoxDelay.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericHours)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericMinutes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericDay)).EndInit();
			this.groupBoxAltern.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
