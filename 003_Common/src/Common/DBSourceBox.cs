using System.Windows.Forms;

namespace Common
{
	/// <summary>
	/// The rows of an OleDb DB source (DBSource2), a page at a time.
	/// </summary>
	public class DBSourceBox : UserControl
	{
		private EmailListBox2 emailListBox;

		public DBSourceBox()
		{
			emailListBox = new EmailListBox2();
			emailListBox.Dock = DockStyle.Fill;
			Controls.Add(emailListBox);
		}

		public void Bind(TableViewInfo viewInfo, FieldMappings maps, DBSource2 dbSource)
		{
			emailListBox.Bind(viewInfo, maps, dbSource);
		}
	}
}
