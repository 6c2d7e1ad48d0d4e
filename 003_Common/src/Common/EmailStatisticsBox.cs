using System.Windows.Forms;

namespace Common
{
	/// <summary>
	/// How many addresses have each check result, and their share of all.
	/// </summary>
	public class EmailStatisticsBox : UserControl
	{
		public ListView listView;

		public EmailStatisticsBox()
		{
			listView = new ListView();
			listView.Dock = DockStyle.Fill;
			listView.View = View.Details;
			listView.FullRowSelect = true;
			listView.Columns.Add("Result", 200);
			listView.Columns.Add("Count", 80, HorizontalAlignment.Right);
			listView.Columns.Add("%", 60, HorizontalAlignment.Right);
			Controls.Add(listView);
		}

		public bool SetCheckBoxes
		{
			set { listView.CheckBoxes = value; }
		}

		/// <summary>
		/// states holds a count for each result code.
		/// </summary>
		public void Open(int[] states, int total)
		{
			listView.Items.Clear();
			foreach (SendingResult result in StaticCommon.SendingResults.Values)
			{
				int count = result.Code < states.Length ? states[result.Code] : 0;
				ListViewItem item = new ListViewItem(new string[] { result.Name, count.ToString(), total > 0 ? (count * 100.0 / total).ToString("0.#") : "0" });
				item.ForeColor = result.Color;
				listView.Items.Add(item);
			}
		}
	}
}
