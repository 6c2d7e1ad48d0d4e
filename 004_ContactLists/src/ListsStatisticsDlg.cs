using System.Collections;
using System.Windows.Forms;
using Common;
using Common.Data;

namespace ContactLists
{
	/// <summary>
	/// The figures of a list: its addresses, their subscription, and how many have each status.
	/// </summary>
	public class ListsStatisticsDlg : DialogBase
	{
		public ListView listView = new ListView();

		public ListsStatisticsDlg()
		{
			listView.View = View.Details;
			listView.Dock = DockStyle.Fill;
			listView.Columns.Add("", 220);
			listView.Columns.Add("Addresses", 100);
			Controls.Add(listView);
			Text = "List statistics";
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new System.Drawing.Size(340, 420);
		}

		public void Open(List list)
		{
			list.GetListStatistics();
			Text = list.Name;
			Add("Addresses", list.Count);
			Add("Subscribed", list.GetRecordsCountByCriteria(List.Subscribed));
			Add("Unsubscribed", list.GetRecordsCountByCriteria("NOT " + List.Subscribed));
			Hashtable domains = new Hashtable();
			ADODB.Recordset rs = DBTools.Query(Lists.cn, "SELECT Email FROM Addresses WHERE ListName = ?", list.Name);
			for (; !rs.EOF; rs.MoveNext())
				domains[EmailTools.GetDomain(System.Convert.ToString(rs.Fields[0].Value)).ToLower()] = null;
			rs.Close();
			Add("Domains", domains.Count);
			SendingResults results = new SendingResults();
			// A status code is an index into both statescnt and results; statuses with no
			// addresses are left out.
			for (int code = 0; code < list.statescnt.Length; code++)
				if (list.statescnt[code] > 0)
					Add(results[code].Name, list.statescnt[code]);
			ShowDialog(StaticLists.MainForm);
		}

		private void Add(string name, int count)
		{
			listView.Items.Add(new ListViewItem(new string[] { name, count.ToString() }));
		}
	}
}
