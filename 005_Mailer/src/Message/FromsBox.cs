using System;
using System.Windows.Forms;

namespace Mailer.Message
{
	/// <summary>
	/// The senders a message can be sent from: a list of name, e-mail and reply-to, where one is
	/// added from the fields below it or the selected one removed. The list is edited in place.
	/// </summary>
	public class FromsBox : UserControl
	{
		public ListView listViewSender;
		public TextBox textBoxName;
		public TextBox textBoxEmail;
		public TextBox textBoxReplyTo;
		public Button buttonAdd;
		public Button buttonRemove;
		public FromItem fromItem;
		private FromList fromList;

		public FromsBox()
		{
			this.listViewSender = new ListView();
			this.textBoxName = new TextBox();
			this.textBoxEmail = new TextBox();
			this.textBoxReplyTo = new TextBox();
			this.buttonAdd = new Button();
			this.buttonRemove = new Button();
			this.listViewSender.View = View.Details;
			this.listViewSender.FullRowSelect = true;
			this.listViewSender.HideSelection = false;
			this.listViewSender.MultiSelect = false;
			this.listViewSender.Columns.Add("Name", 140);
			this.listViewSender.Columns.Add("E-mail", 150);
			this.listViewSender.Columns.Add("Reply to", 150);
			this.listViewSender.SetBounds(4, 4, 452, 170);
			Label[] labels = { new Label(), new Label(), new Label() };
			labels[0].Text = "Name";
			labels[1].Text = "E-mail";
			labels[2].Text = "Reply to";
			TextBox[] boxes = { this.textBoxName, this.textBoxEmail, this.textBoxReplyTo };
			for (int i = 0; i < 3; i++)
			{
				// Each label and box pair sits 152 pixels right of the previous one: at x = 4, 156
				// and 308.
				labels[i].SetBounds(4 + 152 * i, 180, 140, 16);
				boxes[i].SetBounds(4 + 152 * i, 198, 148, 20);
			}
			this.buttonAdd.Text = "Add";
			this.buttonAdd.SetBounds(300, 226, 75, 23);
			this.buttonAdd.Click += new EventHandler(this.buttonAdd_Click);
			this.buttonRemove.Text = "Remove";
			this.buttonRemove.SetBounds(381, 226, 75, 23);
			this.buttonRemove.Click += new EventHandler(this.buttonRemove_Click);
			this.Controls.AddRange(labels);
			this.Controls.AddRange(boxes);
			this.Controls.AddRange(new Control[] { this.listViewSender, this.buttonAdd, this.buttonRemove });
			this.Size = new System.Drawing.Size(460, 256);
		}

		/// <summary>
		/// Shows the list and selects its default sender.
		/// </summary>
		public void Open(FromList fromList)
		{
			this.fromList = fromList;
			listViewSender.Items.Clear();
			for (int i = 0; i < fromList.Count; i++)
				listViewSender.Items.Add(GetItem(fromList[i])).Selected = fromList[i].IsDefault;
		}

		private ListViewItem GetItem(FromItem from)
		{
			ListViewItem item = new ListViewItem(new string[] { from.Name, from.Email, from.ReplyTo });
			item.Tag = from;
			return item;
		}

		private void buttonAdd_Click(object sender, EventArgs e)
		{
			// Only the e-mail is checked. The name and reply-to may be anything, including empty.
			if (!Common.EmailTools.IsEmail(textBoxEmail.Text))
			{
				Common.Dialogs.Warning("Please enter a valid e-mail address.");
				return;
			}
			// The e-mail is trimmed, and the first sender added to an empty list becomes the
			// default.
			FromItem from = new FromItem(textBoxName.Text, textBoxEmail.Text.Trim(), textBoxReplyTo.Text, fromList.Count == 0);
			fromList.Add(from);
			listViewSender.Items.Add(GetItem(from)).Selected = true;
		}

		private void buttonRemove_Click(object sender, EventArgs e)
		{
			if (listViewSender.SelectedItems.Count == 0)
				return;
			// The Tag holds the FromItem, so the same object leaves the list and the view.
			fromList.Remove(listViewSender.SelectedItems[0].Tag);
			listViewSender.SelectedItems[0].Remove();
		}
	}
}
