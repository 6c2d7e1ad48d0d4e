using System.Windows.Forms;

namespace ContactLists
{
	/// <summary>
	/// Asks the list addresses go to, a new one or one that exists, and the parameter a job
	/// needs (typed, or picked from its items); parts a job does not ask are hidden.
	/// </summary>
	public class ToBox : UserControl
	{
		public static string WizardStepName = "Destination list";
		public static string WizardStepDescription = "Enter the name of the new list the addresses go to.";
		public Label labelParameter = new Label();
		public ComboBox comboBoxParameter = new ComboBox();
		public RadioButton radioButtonNew = new RadioButton();
		public TextBox textBoxNewList = new TextBox();
		public RadioButton radioButtonExisting = new RadioButton();
		public ComboBox comboBoxExistingList = new ComboBox();

		public ToBox()
		{
			radioButtonNew.Text = "New list:";
			radioButtonExisting.Text = "Existing list:";
			radioButtonNew.Checked = true;
			comboBoxExistingList.DropDownStyle = ComboBoxStyle.DropDownList;
			Control[] controls = { labelParameter, comboBoxParameter, radioButtonNew, textBoxNewList, radioButtonExisting, comboBoxExistingList };
			for (int i = 0; i < controls.Length; i++)
			{
				controls[i].SetBounds(8 + (i % 2) * 120, 8 + (i / 2) * 30, i % 2 == 0 ? 115 : 220, 24);
				Controls.Add(controls[i]);
			}
			Height = 100;
		}

		/// <summary>
		/// A null parameterCaption hides the parameter; existing false leaves only a new list.
		/// </summary>
		public void Open(Lists lists, string parameterCaption, string[] parameterItems, bool existing)
		{
			labelParameter.Text = parameterCaption;
			labelParameter.Visible = comboBoxParameter.Visible = parameterCaption != null;
			if (parameterItems != null)
			{
				comboBoxParameter.Items.AddRange(parameterItems);
				if (parameterItems.Length > 0)
					comboBoxParameter.SelectedIndex = 0;
			}
			radioButtonExisting.Visible = comboBoxExistingList.Visible = existing;
			for (int i = 0; i < lists.Count; i++)
				comboBoxExistingList.Items.Add(lists[i].Name);
			comboBoxExistingList.SelectedIndex = 0;
		}

		public string Parameter
		{
			get { return comboBoxParameter.Text; }
		}

		public ToListChoiceEnum Destination
		{
			get { return radioButtonNew.Checked ? ToListChoiceEnum.New : ToListChoiceEnum.Existing; }
		}

		public string NameNewList
		{
			get { return textBoxNewList.Text; }
		}

		public string NameExistList
		{
			get { return comboBoxExistingList.Text; }
		}
	}
}
