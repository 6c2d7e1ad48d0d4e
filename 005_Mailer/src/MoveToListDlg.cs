/*
 * Dialog that lets the user choose where contacts go: an existing list, a newly named list, or the
 * list named "Recycle". Open fills the embedded MoveToBox from m.Lists, preselects the move option
 * and shows the dialog modally. The OK handler turns the choice into the public fields ListName
 * and ResultList, which the caller reads after Open returns.
 */
using System;
using System.Windows.Forms;
using ContactLists;

using Common;

namespace Mailer
{
	/// <summary>
	/// Summary description for MoveToListDlg.
	/// </summary>
	public class MoveToListDlg : Common.DialogBase
	{
		private ContactLists.MoveToBox moveToBox;
		private DevExpress.XtraEditors.SimpleButton buttonCancel;
		private DevExpress.XtraEditors.SimpleButton buttonOK;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Stays null when the dialog is cancelled or the new-list name is empty; for a new list it
		/// is the object just added to m.Lists.
		/// </summary>
		public ContactLists.List ResultList=null;
		public string ListName = string.Empty;

		public MoveToListDlg()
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
			if( disposing )
			{
				if(components != null)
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MoveToListDlg));
			this.moveToBox = new ContactLists.MoveToBox();
			this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
			this.buttonOK = new DevExpress.XtraEditors.SimpleButton();
			this.SuspendLayout();
			// 
			// moveToBox
			// 
			resources.ApplyResources(this.moveToBox, "moveToBox");
			this.moveToBox.Name = "moveToBox";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// MoveToListDlg
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.moveToBox);
			this.Name = "MoveToListDlg";
			this.ResumeLayout(false);

		}
		#endregion


		public DialogResult Open()
		{
			moveToBox.Open(m.Lists);
			// Move is preselected on every Open, whatever was chosen last time.
			moveToBox.radioButtonMove.Checked = true;

			return ShowDialog();
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			switch(moveToBox.Destination)
			{
				case ContactLists.ToListChoiceEnum.Existing:
					ListName = moveToBox.NameExistList;
					ResultList = m.Lists[ListName];
					break;
				case ContactLists.ToListChoiceEnum.New:
					ListName = moveToBox.NameNewList;

					// An empty name shows an error and forces DialogResult to Cancel, replacing
					// the OK result the button set, so the dialog closes as cancelled and no list
					// is created.
					if (ListName.Length == 0)
					{
						Common.Dialogs.ThreadSafeError(this, "List name is invalid!");
						DialogResult = DialogResult.Cancel;
						return;
					}
					ResultList = new ContactLists.List(ListName, "");

					// The new list goes into m.Lists right away, before the dialog has closed.
					m.Lists.Add(ResultList);

					// Заврешились успешно выставляем результат!
					break;
				case ContactLists.ToListChoiceEnum.Recycle:
					ListName = "Recycle";
					ResultList = m.Lists[ListName];
					break;
			}
		}
	}
}
