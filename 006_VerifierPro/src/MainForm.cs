using System;
using System.Windows.Forms;

namespace VerifierPro
{
	/// <summary>
	/// VerifierPro's main window.
	/// </summary>
	public class MainForm : Form
	{
		public ContactLists.ContactListsBox contactListsBox;

		public MainForm()
		{
			contactListsBox = new ContactLists.ContactListsBox { Dock = DockStyle.Fill };
			Controls.Add(contactListsBox);
			ContactLists.StaticLists.Lists.ContactListsBox = contactListsBox;
			contactListsBox.Bind(ContactLists.StaticLists.Lists);
			Text = "VerifierPro";
			ClientSize = new System.Drawing.Size(900, 600);
		}
	}
}
