using System.Windows.Forms;
using Common;

namespace ContactLists
{
	/// <summary>
	/// The addresses of the list chosen on the contact lists screen.
	/// </summary>
	public class ContactListBox : UserControl
	{
		public EmailListBox emailListBox = new EmailListBox();
		public List List;

		public ContactListBox()
		{
			emailListBox.Dock = DockStyle.Fill;
			Controls.Add(emailListBox);
		}

		/// <summary>
		/// Shows the list's addresses in the columns of viewInfo, List.TableViewInfo for null.
		/// </summary>
		public void Bind(List list, ContactListsBox contactListsBox, TableViewInfo viewInfo)
		{
			List = list;
			list.needRefresh = false;
			emailListBox.Bind(list.GetTable(), viewInfo == null ? List.TableViewInfo : viewInfo, List.FieldMappings);
		}

		public void Unbind(ContactListsBox contactListsBox)
		{
			List = null;
			emailListBox.Unbind();
		}
	}
}
