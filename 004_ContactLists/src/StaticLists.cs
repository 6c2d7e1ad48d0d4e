using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace ContactLists
{
	/// <summary>
	/// The contact lists' globals; the program sets Lists and MainForm at start.
	/// </summary>
	public static class StaticLists
	{
		public static Lists Lists;
		public static Form MainForm;
		public static ListManager ListManager = new ListManager();
		/// <summary>
		/// Outlook's address lists, read once when first needed.
		/// </summary>
		public static List<Import.AddressList> OutlookContacts;
		public static CultureInfo cultureInfo = CultureInfo.CurrentCulture;
	}
}
