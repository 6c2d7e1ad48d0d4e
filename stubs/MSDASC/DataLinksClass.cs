// Stands in for the OLE DB Data Links dialog (MSDASC.DataLinks): asks for a connection string in a
// plain box and gives a connection that carries it, not opened.
using System.Windows.Forms;

namespace MSDASC
{
	public class DataLinksClass
	{
		public int hWnd;

		/// <summary>Null when the box is cancelled.</summary>
		public object PromptNew()
		{
			using (Form form = new Form())
			{
				TextBox text = new TextBox();
				text.SetBounds(8, 8, 400, 20);
				Button ok = new Button();
				ok.Text = "OK";
				ok.DialogResult = DialogResult.OK;
				ok.SetBounds(252, 36, 75, 23);
				Button cancel = new Button();
				cancel.Text = "Cancel";
				cancel.DialogResult = DialogResult.Cancel;
				cancel.SetBounds(333, 36, 75, 23);
				form.Text = "Data Link: connection string";
				form.ClientSize = new System.Drawing.Size(416, 68);
				form.Controls.AddRange(new Control[] { text, ok, cancel });
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				form.StartPosition = FormStartPosition.CenterScreen;
				if (form.ShowDialog() != DialogResult.OK)
					return null;
				ADODB.Connection cn = new ADODB.Connection();
				cn.ConnectionString = text.Text;
				return cn;
			}
		}
	}
}
