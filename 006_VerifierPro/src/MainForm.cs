using System;
using System.Windows.Forms;

namespace VerifierPro
{
	/// <summary>
	/// VerifierPro's main window.
	/// </summary>
	public class MainForm : Form
	{
		public MainForm()
		{
			Text = "VerifierPro";
			ClientSize = new System.Drawing.Size(900, 600);
		}
	}
}
