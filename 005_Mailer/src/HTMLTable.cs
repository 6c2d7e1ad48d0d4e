/*
 * Holds the settings for one HTML table: size, attribute strings and caption.
 */
namespace Mailer
{
	public class HTMLTable
	{
		public int NumRows;
		public int NumCols;
		public string TableAttrs;
		public string CellAttrs;
		public string Caption;

		public HTMLTable()
		{
		}
	}
}
