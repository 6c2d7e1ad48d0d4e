using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Mailer
{
	public class SubscriptionFromBox : UserControl
	{
		private System.Windows.Forms.ComboBox comboBoxLists;
		public System.Windows.Forms.RadioButton radioButtonList;
		public System.Windows.Forms.RadioButton radioButtonGlobal;
		private System.Windows.Forms.GroupBox groupBoxScope;
		private System.ComponentModel.Container components = null;

		public SubscriptionFromBox()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubscriptionFromBox));
			this.groupBoxScope = new System.Windows.Forms.GroupBox();
			this.comboBoxLists = new System.Windows.Forms.ComboBox();
			this.radioButtonList = new System.Windows.Forms.RadioButton();
			this.radioButtonGlobal = new System.Windows.Forms.RadioButton();
			this.groupBoxScope.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxScope
			// 
			this.groupBoxScope.AccessibleDescription = null;
			this.groupBoxScope.AccessibleName = null;
			resources.ApplyResources(this.groupBoxScope, "groupBoxScope");
			this.groupBoxScope.BackgroundImage = null;
			this.groupBoxScope.Controls.Add(this.comboBoxLists);
			this.groupBoxScope.Controls.Add(this.radioButtonList);
			this.groupBoxScope.Controls.Add(this.radioButtonGlobal);
			this.groupBoxScope.Font = null;
			this.groupBoxScope.Name = "groupBoxScope";
			this.groupBoxScope.TabStop = false;
			// 
			// comboBoxLists
			// 
			this.comboBoxLists.AccessibleDescription = null;
			this.comboBoxLists.AccessibleName = null;
			resources.ApplyResources(this.comboBoxLists, "comboBoxLists");
			this.comboBoxLists.BackgroundImage = null;
			this.comboBoxLists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxLists.Font = null;
			this.comboBoxLists.Name = "comboBoxLists";
			// 
			// radioButtonList
			// 
			this.radioButtonList.AccessibleDescription = null;
			this.radioButtonList.AccessibleName = null;
			resources.ApplyResources(this.radioButtonList, "radioButtonList");
			this.radioButtonList.BackgroundImage = null;
			this.radioButtonList.Checked = true;
			this.radioButtonList.Font = null;
			this.radioButtonList.Name = "radioButtonList";
			this.radioButtonList.TabStop = true;
			this.radioButtonList.CheckedChanged += new System.EventHandler(this.radioButtonList_CheckedChanged);
			// 
			// radioButtonGlobal
			// 
			this.radioButtonGlobal.AccessibleDescription = null;
			this.radioButtonGlobal.AccessibleName = null;
			resources.ApplyResources(this.radioButtonGlobal, "radioButtonGlobal");
			this.radioButtonGlobal.BackgroundImage = null;
			this.radioButtonGlobal.Font = null;
			this.radioButtonGlobal.Name = "radioButtonGlobal";
			this.radioButtonGlobal.CheckedChanged += new System.EventHandler(this.radioButtonGlobal_CheckedChanged);
			// 
			// SubscriptionFromBox
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Controls.Add(this.groupBoxScope);
			this.Font = null;
			this.Name = "SubscriptionFromBox";
			this.groupBoxScope.ResumeLayout(false);
			this.groupBoxScope.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		public UnsubscriptionTypeEnum UnsubscriptionType
		{
			get
			{
				if ( radioButtonGlobal.Checked )
					return UnsubscriptionTypeEnum.Global;
				else
					return UnsubscriptionTypeEnum.Lists;
			}
		}

		public string UnsubscriptionValue
		{
			get
			{
				if ( radioButtonList.Checked )
					return comboBoxLists.SelectedItem.ToString();
				else
					return "";
			}
		}

		public void Open()
		{
			comboBoxLists.Items.Clear();
			for( int i = 0; i < m.Lists.Count; i++ )
			{
				if ( m.Lists[i].Name != "Recycle" )
					comboBoxLists.Items.Add( m.Lists[i].Name );
			}
			if ( comboBoxLists.Items.Count > 0 )
				comboBoxLists.SelectedIndex = 0;
		}

		public enum UnsubscriptionTypeEnum
		{
			Global
			, Lists
			, Campaign
		}

		private void radioButtonGlobal_CheckedChanged(object sender, System.EventArgs e)
		{
			comboBoxLists.Enabled = !radioButtonGlobal.Checked;
		}

		private void radioButtonList_CheckedChanged(object sender, System.EventArgs e)
		{
			comboBoxLists.Enabled = radioButtonList.Checked;
		}
	}
}
