using System.Windows.Forms;

namespace Common.Query
{
	/// <summary>
	/// The joins of the query: a field of one table matched with a field of another.
	/// </summary>
	public class JoinsBox : UserControl
	{
		public ComboBox comboBoxField1;
		public ComboBox comboBoxField2;
		public Button buttonAdd;
		public ListBox listBoxJoins;
		/// <summary>
		/// Set by InitializeQuery, which must come before Activate or Add.
		/// </summary>
		private Query query;

		public JoinsBox()
		{
			comboBoxField1 = new ComboBox();
			comboBoxField1.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBoxField1.SetBounds(8, 8, 200, 21);
			comboBoxField2 = new ComboBox();
			comboBoxField2.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBoxField2.SetBounds(240, 8, 200, 21);
			Label label = new Label();
			label.Text = "=";
			label.SetBounds(216, 11, 16, 16);
			buttonAdd = new Button();
			buttonAdd.Text = "Add";
			buttonAdd.SetBounds(448, 7, 75, 23);
			buttonAdd.Click += delegate { AddJoin(); };
			listBoxJoins = new ListBox();
			listBoxJoins.SetBounds(8, 40, 515, 150);
			Controls.AddRange(new Control[] { comboBoxField1, label, comboBoxField2, buttonAdd, listBoxJoins });
		}

		public void InitializeQuery(Query query)
		{
			this.query = query;
		}

		/// <summary>
		/// Offers the fields of the checked tables as "table.field".
		/// </summary>
		public void Activate()
		{
			comboBoxField1.Items.Clear();
			comboBoxField2.Items.Clear();
			// Only the checked tables offer fields, but every join already in query.Joins is still
			// listed.
			foreach (Table table in query.Tables)
				if (table.Checked)
					foreach (Field field in table.Fields)
					{
						comboBoxField1.Items.Add(table.Name + "." + field.Name);
						comboBoxField2.Items.Add(table.Name + "." + field.Name);
					}
			// Rebuilt from query.Joins on each activation, so the box always shows the stored
			// joins.
			listBoxJoins.Items.Clear();
			foreach (Join join in query.Joins)
				listBoxJoins.Items.Add(join);
		}

		/// <summary>
		/// Two fields of one table make no join.
		/// </summary>
		private void AddJoin()
		{
			if (comboBoxField1.SelectedItem == null || comboBoxField2.SelectedItem == null)
				return;
			// Splits at the first dot only, so "Orders.Ship.Date" gives table "Orders" and field
			// "Ship.Date"; every item holds a dot, so there is always a second part.
			string[] left = comboBoxField1.SelectedItem.ToString().Split(new char[] { '.' }, 2);
			string[] right = comboBoxField2.SelectedItem.ToString().Split(new char[] { '.' }, 2);
			// Table names are compared with case.
			if (left[0] == right[0])
			{
				Dialogs.Information("Select fields of two different tables.");
				return;
			}
			Join join = new Join();
			join.Table1 = left[0];
			join.Field1 = left[1];
			join.Table2 = right[0];
			join.Field2 = right[1];
			// No check for a join already present; the same pair can be added twice.
			query.Joins.Add(join);
			listBoxJoins.Items.Add(join);
		}
	}
}
