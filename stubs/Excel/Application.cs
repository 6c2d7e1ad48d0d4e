// Stands in for the Excel automation interop (Excel.Application and its workbooks): no Excel runs;
// a workbook is the sheets' cells held in memory, read from and saved to an .xlsx file
// (Office Open XML), whatever the file's extension.
using System.Collections.Generic;

namespace Excel
{
	public class _Application
	{
		public Workbooks Workbooks = new Workbooks();

		public void Quit()
		{
			Workbooks.Clear();
		}
	}

	public class ApplicationClass : _Application
	{
	}

	public class Workbooks : List<Workbook>
	{
		/// <summary>A new workbook of one empty sheet.</summary>
		public Workbook Add(object Template)
		{
			Workbook book = new Workbook(null);
			book.Worksheets.Add(null, null, null, null);
			base.Add(book);
			return book;
		}

		public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password, object WriteResPassword,
			object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable, object Notify, object Converter, object AddToMru)
		{
			Workbook book = new Workbook(Filename);
			book.Load();
			base.Add(book);
			return book;
		}
	}

	public enum XlFileFormat { xlExcel3 = 29 }

	public enum XlSaveAsAccessMode { xlExclusive = 3 }
}
