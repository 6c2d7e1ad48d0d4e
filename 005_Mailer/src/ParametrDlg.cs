using System.Windows.Forms;

namespace Mailer
{
	/// <summary>
	/// Asks for the name of a script parameter, new or renamed.
	/// </summary>
	public class ParametrDlg : Common.EnterNameDlg
	{
		public string ParameterName
		{
			get { return textBoxName.Text; }
		}

		public DialogResult New()
		{
			return Edit("");
		}

		public DialogResult Edit(string name)
		{
			Text = "Parameter";
			label.Text = "Parameter name";
			textBoxName.Text = name;
			return ShowDialog();
		}
	}
}
