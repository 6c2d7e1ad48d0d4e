using System.Windows.Forms;

namespace Common
{
	/// <summary>
	/// The list of DataListViewBox, drawn through a buffer so paging through rows doesn't flicker.
	/// </summary>
	public class DataListView : ListView
	{
		public DataListView()
		{
			DoubleBuffered = true;
		}
	}
}
