using System;
using System.Windows.Forms;

using Common;

namespace Mailer.OptInForm
{
	/// <summary>
	/// The settings of an opt-in form: its name, the list its subscribers go to, what it does and
	/// the fields it asks for beside the address. Save writes them into item (a new one for Add).
	/// </summary>
	public class OptInSettingsBox : UserControl
	{
		public OptInItem item;
		public int lastID;

		public TextBox textBoxName = new TextBox();
		public ComboBox comboBoxLists = new ComboBox();
		public RadioButton radioButtonSubscribe = new RadioButton();
		public RadioButton radioButtonUnsubscribe = new RadioButton();
		public RadioButton radioButtonBoth = new RadioButton();
		public CheckedListBox checkedListBoxFields = new CheckedListBox();

		/// <summary>
		/// This array and fieldCaptions run in parallel: index i pairs a field name with its
		/// caption, so both must keep the same length and order.
		/// </summary>
		private static string[] fieldNames = { "Name", "Title", "FirstName", "MiddleName", "LastName", "Company", "Address", "City",
			"State", "Zip", "Country", "Phone", "Fax", "JobTitle", "Department", "Office" };
		private static string[] fieldCaptions = { "Name", "Title", "First name", "Middle name", "Last name", "Company", "Address", "City",
			"State", "Zip", "Country", "Phone", "Fax", "Job title", "Department", "Office" };

		public OptInSettingsBox()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			Label labelName = new Label { Text = "Form name:", Left = 8, Top = 11, Width = 90 };
			Label labelList = new Label { Text = "Contact list:", Left = 8, Top = 39, Width = 90 };
			Label labelFields = new Label { Text = "Fields:", Left = 8, Top = 120, Width = 90 };
			textBoxName.SetBounds( 100, 8, 250, 20 );
			comboBoxLists.SetBounds( 100, 36, 250, 20 );
			comboBoxLists.DropDownStyle = ComboBoxStyle.DropDownList;
			radioButtonSubscribe.Text = "Subscribe";
			radioButtonUnsubscribe.Text = "Unsubscribe";
			radioButtonBoth.Text = "Subscribe and unsubscribe";
			radioButtonSubscribe.SetBounds( 100, 64, 250, 18 );
			radioButtonUnsubscribe.SetBounds( 100, 82, 250, 18 );
			radioButtonBoth.SetBounds( 100, 100, 250, 18 );
			checkedListBoxFields.SetBounds( 100, 122, 250, 150 );
			checkedListBoxFields.CheckOnClick = true;
			Controls.AddRange( new Control[] { labelName, textBoxName, labelList, comboBoxLists, radioButtonSubscribe,
				radioButtonUnsubscribe, radioButtonBoth, labelFields, checkedListBoxFields } );
			Name = "OptInSettingsBox";
			Size = new System.Drawing.Size( 360, 280 );
		}

		public void Add()
		{
			OptInFields fields = new OptInFields();
			for ( int i = 0; i < fieldNames.Length; i++ )
				fields.Add( new OptInField( fieldNames[i], fieldCaptions[i], false ) );
			item = null;
			// A new form gets lastID + 1. Item is cleared so that Save creates the form.
			Bind( new OptInItem( lastID + 1, "", "", OptInAction.Subscribe, fields ) );
		}

		public void Edit( OptInItem item )
		{
			this.item = item;
			Bind( item );
		}

		private void Bind( OptInItem optInItem )
		{
			textBoxName.Text = optInItem.Name;
			comboBoxLists.Items.Clear();
			for ( int i = 0; i < m.Lists.Count; i++ )
			{
				// The "Recycle" list is never offered as a target.
				if ( m.Lists[i].Name != "Recycle" )
					comboBoxLists.Items.Add( m.Lists[i].Name );
			}
			// If the form's list is no longer among the items, nothing is selected and Save
			// refuses.
			comboBoxLists.SelectedItem = optInItem.ListName;
			radioButtonSubscribe.Checked = optInItem.OptInAction == OptInAction.Subscribe;
			radioButtonUnsubscribe.Checked = optInItem.OptInAction == OptInAction.Unsubscribe;
			radioButtonBoth.Checked = optInItem.OptInAction == OptInAction.Subscribe_UnSubscribe;
			checkedListBoxFields.Items.Clear();
			for ( int i = 0; i < optInItem.OptInFields.Count; i++ )
				checkedListBoxFields.Items.Add( optInItem.OptInFields[i].Caption, optInItem.OptInFields[i].IsChecked );
			// Save writes the checks back by index, so the items must stay in the order of these
			// fields.
			checkedListBoxFields.Tag = optInItem.OptInFields;
		}

		/// <summary>
		/// A form needs a name no other form has, and a list.
		/// </summary>
		public bool Save()
		{
			string name = textBoxName.Text.Trim();
			OptInItem other = m.Settings.OptInList[name];
			// A name found on this same form is allowed, so an edited form can keep its name.
			if ( name.Length == 0 || ( other != null && other != item ) )
			{
				Dialogs.Warning( Properties.messages.Please__enter_other_name_ );
				return false;
			}
			if ( comboBoxLists.SelectedItem == null )
			{
				Dialogs.Warning( "Please select contact list" );
				return false;
			}
			OptInFields fields = ( OptInFields ) checkedListBoxFields.Tag;
			for ( int i = 0; i < fields.Count; i++ )
				fields[i].IsChecked = checkedListBoxFields.GetItemChecked( i );
			if ( item == null )
				item = new OptInItem( lastID + 1, name, "", OptInAction.Subscribe, fields );
			item.Name = name;
			item.ListName = comboBoxLists.SelectedItem.ToString();
			// Unsubscribe wins over Both, and Subscribe is the result whenever neither is checked.
			item.OptInAction = radioButtonUnsubscribe.Checked ? OptInAction.Unsubscribe
				: radioButtonBoth.Checked ? OptInAction.Subscribe_UnSubscribe : OptInAction.Subscribe;
			return true;
		}
	}
}
