/*
 * An empty Windows Forms user control of 462 by 360 pixels; its designer container, when present,
 * is disposed together with the control.
 */
using System.Windows.Forms;

namespace Mailer.HTMLEditor
{
	public class MessageEditorBox : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;

		public MessageEditorBox()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		private void InitializeComponent()
		{
			// 
			// MessageEditorBox
			// 
			this.Name = "MessageEditorBox";
			this.Size = new System.Drawing.Size(462, 360);
		}
		#endregion
	}
}
