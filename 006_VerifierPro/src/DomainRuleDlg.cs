using System;
using System.Drawing;
using System.Windows.Forms;
using Common;
using VerifierPro.Properties;

namespace VerifierPro
{
	/// <summary>
	/// Edits a domain rule: its domain and its action. OK refuses an empty domain or no action and
	/// writes the rule only when both are given.
	/// </summary>
	public class DomainRuleDlg : DialogBase
	{
		public TextBox textBoxDomain = new TextBox();
		public ComboBox comboBoxAction = new ComboBox();
		public Button buttonOK = new Button();
		private Button buttonCancel = new Button();
		private DomainRule domainRule;

		public DomainRuleDlg( DomainRule domainRule )
		{
			this.domainRule = domainRule;
			Text = "Domain rule";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			ClientSize = new Size( 300, 105 );
			Label labelDomain = new Label();
			labelDomain.Text = "Domain:";
			labelDomain.SetBounds( 10, 13, 60, 20 );
			Label labelAction = new Label();
			labelAction.Text = "Action:";
			labelAction.SetBounds( 10, 43, 60, 20 );
			textBoxDomain.SetBounds( 75, 10, 215, 20 );
			textBoxDomain.Text = domainRule.Domain;
			comboBoxAction.SetBounds( 75, 40, 215, 20 );
			comboBoxAction.DropDownStyle = ComboBoxStyle.DropDownList;
			// Fills the actions from 0 through MarkGood, so each item's position equals its
			// DomainAction value, which the selection below and OK rely on.
			for( int i = 0; i <= (int)DomainAction.MarkGood; i++ )
				comboBoxAction.Items.Add( DomainRule.ActionNames[i] );
			// The rule's Action must lie within 0 through MarkGood.
			comboBoxAction.SelectedIndex = (int)domainRule.Action;
			buttonOK.Text = "OK";
			buttonOK.SetBounds( 130, 72, 75, 23 );
			buttonOK.Click += new EventHandler( buttonOK_Click );
			buttonCancel.Text = "Cancel";
			buttonCancel.SetBounds( 215, 72, 75, 23 );
			buttonCancel.DialogResult = DialogResult.Cancel;
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			Controls.AddRange( new Control[]{ labelDomain, textBoxDomain, labelAction, comboBoxAction, buttonOK, buttonCancel } );
		}

		private void buttonOK_Click( object sender, EventArgs e )
		{
			string domain = textBoxDomain.Text.Trim();
			// A blank domain is refused first. Then position 0, the first DomainAction value,
			// counts as no action, as does -1. Both keep the dialog open.
			if( domain.Length == 0 )
				Dialogs.Warning( messages.Please__enter_domain_ );
			else if( comboBoxAction.SelectedIndex <= 0 )
				Dialogs.Warning( messages.Please__select_action_ );
			else
			{
				// The rule changes only here, so a warning or Cancel leaves it as it was.
				domainRule.Domain = domain;
				domainRule.Action = (DomainAction)comboBoxAction.SelectedIndex;
				DialogResult = DialogResult.OK;
			}
		}
	}
}
