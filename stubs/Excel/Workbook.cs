// Stands in for the Excel automation interop's workbook, sheets and cells (see Application.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security;
using System.Text;
using ExcelDataReader;

namespace Excel
{
	public class _Workbook
	{
		public Sheets Worksheets = new Sheets();
		protected string path;

		internal _Workbook(string path)
		{
			this.path = path;
		}

		public void Close(object SaveChanges, object Filename, object RouteWorkbook)
		{
			// Filename is ignored here; Excel saves under Filename when SaveChanges is true and
			// one is given.
			if (SaveChanges is bool && (bool)SaveChanges)
				Save();
		}

		public void Save()
		{
			Write(path);
		}

		public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended,
			object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution, object AddToMru, object TextCodepage, object TextVisualLayout)
		{
			// Only the path is used: the file is always written as xlsx, and FileFormat and the
			// password arguments are ignored, unlike in Excel.
			path = (string)Filename;
			Write(path);
		}

		internal void Load()
		{
			using (FileStream fs = File.OpenRead(path))
			using (IExcelDataReader rd = ExcelReaderFactory.CreateReader(fs))
				do
				{
					Worksheet sheet = (Worksheet)Worksheets.Add(null, null, null, null);
					sheet.Name = rd.Name;
					for (int row = 1; rd.Read(); row++)
						for (int col = 0; col < rd.FieldCount; col++)
							if (rd.GetValue(col) != null)
								sheet.cells[Tuple.Create(row, col + 1)] = rd.GetValue(col);
				}
				while (rd.NextResult());
		}

		void Write(string fileName)
		{
			File.Delete(fileName);
			using (ZipArchive zip = ZipFile.Open(fileName, ZipArchiveMode.Create))
			{
				StringBuilder types = new StringBuilder(), sheets = new StringBuilder(), rels = new StringBuilder();
				for (int i = 1; i <= Worksheets.Count; i++)
				{
					Worksheet sheet = (Worksheet)Worksheets[i];
					types.AppendFormat("<Override PartName=\"/xl/worksheets/sheet{0}.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/>", i);
					sheets.AppendFormat("<sheet name=\"{0}\" sheetId=\"{1}\" r:id=\"rId{1}\"/>", SecurityElement.Escape(sheet.Name), i);
					rels.AppendFormat("<Relationship Id=\"rId{0}\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet{0}.xml\"/>", i);
					Entry(zip, "xl/worksheets/sheet" + i + ".xml", "<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>" + sheet.Xml() + "</sheetData></worksheet>");
				}
				Entry(zip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>" + types + "</Types>");
				Entry(zip, "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
				Entry(zip, "xl/workbook.xml", "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets>" + sheets + "</sheets></workbook>");
				Entry(zip, "xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" + rels + "</Relationships>");
			}
		}

		static void Entry(ZipArchive zip, string name, string xml)
		{
			using (StreamWriter w = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
				w.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + xml);
		}
	}

	public class Workbook : _Workbook
	{
		internal Workbook(string path) : base(path)
		{
		}
	}

	/// <summary>The sheets of a workbook, numbered from 1.</summary>
	public class Sheets : IEnumerable<Worksheet>
	{
		List<Worksheet> list = new List<Worksheet>();

		public int Count
		{
			get { return list.Count; }
		}

		public object this[object Index]
		{
			// Only a number works here; Excel also takes a sheet name, which here throws a
			// FormatException.
			get { return list[Convert.ToInt32(Index) - 1]; }
		}

		/// <summary>A new empty sheet, named "SheetN", put first as Excel puts it before the active one.</summary>
		public object Add(object Before, object After, object Count, object Type)
		{
			Worksheet sheet = new Worksheet();
			for (int n = 1; sheet.Name == null; n++)
				if (!list.Exists(delegate(Worksheet s) { return s.Name == "Sheet" + n; }))
					sheet.Name = "Sheet" + n;
			list.Insert(0, sheet);
			return sheet;
		}

		public IEnumerator<Worksheet> GetEnumerator()
		{
			return list.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return list.GetEnumerator();
		}
	}

	public class Worksheet
	{
		public string Name;
		internal SortedDictionary<Tuple<int, int>, object> cells = new SortedDictionary<Tuple<int, int>, object>();

		public Range Cells
		{
			get { return new Range(this, 0, 0); }
		}

		internal string Xml()
		{
			StringBuilder sb = new StringBuilder();
			int row = 0;
			foreach (KeyValuePair<Tuple<int, int>, object> cell in cells)
			{
				if (cell.Key.Item1 != row)
				{
					if (row > 0)
						sb.Append("</row>");
					row = cell.Key.Item1;
					sb.AppendFormat("<row r=\"{0}\">", row);
				}
				sb.AppendFormat("<c r=\"{0}{1}\" t=\"inlineStr\"><is><t>{2}</t></is></c>", Column(cell.Key.Item2), row, SecurityElement.Escape(Convert.ToString(cell.Value)));
			}
			if (row > 0)
				sb.Append("</row>");
			return sb.ToString();
		}

		static string Column(int col)
		{
			string s = "";
			for (; col > 0; col = (col - 1) / 26)
				s = (char)('A' + (col - 1) % 26) + s;
			return s;
		}
	}

	/// <summary>A cell of a sheet; the sheet's Cells gives each by row and column, from 1.</summary>
	public class Range
	{
		Worksheet sheet;
		int row, col;

		internal Range(Worksheet sheet, int row, int col)
		{
			this.sheet = sheet;
			this.row = row;
			this.col = col;
		}

		public object this[object RowIndex, object ColumnIndex]
		{
			get { return new Range(sheet, row + Convert.ToInt32(RowIndex), col + Convert.ToInt32(ColumnIndex)); }
		}

		public object Value
		{
			get
			{
				object value;
				return sheet.cells.TryGetValue(Tuple.Create(row, col), out value) ? value : null;
			}
			set { sheet.cells[Tuple.Create(row, col)] = value; }
		}
	}
}
