using System.Windows.Forms;

namespace Mailer.OptInForm
{
	/// <summary>
	/// Shows the code generated for an opt-in form, to copy onto a web site.
	/// </summary>
	public class OptInGenerationBox : UserControl
	{
		public TextBox textBoxCode = new TextBox();

		public OptInGenerationBox()
		{
			textBoxCode.Multiline = true;
			textBoxCode.ReadOnly = true;
			textBoxCode.ScrollBars = ScrollBars.Both;
			textBoxCode.WordWrap = false;
			textBoxCode.Dock = DockStyle.Fill;
			Controls.Add( textBoxCode );
			Name = "OptInGenerationBox";
		}

		public void Open( OptInItem optInItem, OptInGenerationType optInGenerationType )
		{
			textBoxCode.Text = OptinGeneration.Generate( optInItem, optInGenerationType );
		}
	}
}
