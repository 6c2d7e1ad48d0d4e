using System.Windows.Forms;

namespace ContactLists
{
	/// <summary>
	/// Asks whether to move or copy addresses, and to which list: one that exists, a new one,
	/// or Recycle.
	/// </summary>
	public class MoveToBox : UserControl
	{
		public RadioButton radioButtonMove = new RadioButton();
		public RadioButton radioButtonCopy = new RadioButton();
		public RadioButton radioButtonExisting = new RadioButton();
		public ComboBox comboBoxExistingList = new ComboBox();
		public RadioButton radioButtonNew = new RadioButton();
		public TextBox textBoxNewList = new TextBox();
		public RadioButton radioButtonRecycle = new RadioButton();

		public MoveToBox()
		{
			// Move and Copy sit in their own panel, because radio buttons in one container exclude
			// each other; without it, choosing a destination would clear Move.
			Panel operation = new Panel();
			operation.SetBounds(0, 0, 360, 30);
			radioButtonMove.Text = "Move";
			radioButtonCopy.Text = "Copy";
			radioButtonMove.SetBounds(8, 4, 100, 24);
			radioButtonCopy.SetBounds(128, 4, 100, 24);
			operation.Controls.AddRange(new Control[] { radioButtonMove, radioButtonCopy });
			radioButtonExisting.Text = "Existing list:";
			radioButtonNew.Text = "New list:";
			radioButtonRecycle.Text = "Recycle";
			radioButtonExisting.Checked = radioButtonMove.Checked = true;
			comboBoxExistingList.DropDownStyle = ComboBoxStyle.DropDownList;
			Control[] controls = { radioButtonExisting, comboBoxExistingList, radioButtonNew, textBoxNewList, radioButtonRecycle };
			for (int i = 0; i < controls.Length; i++)
				controls[i].SetBounds(8 + (i % 2) * 120, 38 + (i / 2) * 30, i % 2 == 0 ? 115 : 220, 24);
			Controls.Add(operation);
			Controls.AddRange(controls);
			Height = 130;
		}

		public void Open(Lists lists)
		{
			comboBoxExistingList.Items.Clear();
			for (int i = 0; i < lists.Count; i++)
				if (lists[i] != lists.Recycle)
					comboBoxExistingList.Items.Add(lists[i].Name);
			// With no other list, nothing is selected and NameExistList is "".
			if (comboBoxExistingList.Items.Count > 0)
				comboBoxExistingList.SelectedIndex = 0;
		}

		public ToListChoiceEnum Destination
		{
			get
			{
				if (radioButtonNew.Checked)
					return ToListChoiceEnum.New;
				// New wins over Recycle; when neither is checked, the destination is Existing.
				return radioButtonRecycle.Checked ? ToListChoiceEnum.Recycle : ToListChoiceEnum.Existing;
			}
		}

		public string NameExistList
		{
			get { return comboBoxExistingList.Text; }
		}

		public string NameNewList
		{
			get { return textBoxNewList.Text; }
		}
	}
}
