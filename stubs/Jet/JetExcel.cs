// Stands in for the Jet Excel ISAM: loads a workbook (read with ExcelDataReader) into a SQLite
// database, each sheet a table "SheetName$", its first row the column names unless HDR=No.
using System;
using System.Collections.Generic;
using System.IO;
using ExcelDataReader;
using Microsoft.Data.Sqlite;

namespace Stubs.Jet
{
	static class JetExcel
	{
		public static void Load(SqliteConnection cn, string path, bool header)
		{
			using (FileStream fs = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			using (IExcelDataReader rd = ExcelReaderFactory.CreateReader(fs))
			{
				do
				{
					List<object[]> rows = new List<object[]>();
					int width = 0;
					while (rd.Read())
					{
						object[] row = new object[rd.FieldCount];
						for (int i = 0; i < row.Length; i++) row[i] = rd.GetValue(i);
						rows.Add(row);
						for (int i = row.Length; i > width; i--)
							if (row[i - 1] != null && row[i - 1] != DBNull.Value) { width = i; break; }
					}
					List<string> names = new List<string>();
					for (int i = 0; i < width; i++)
					{
						object h = header && rows.Count > 0 && i < rows[0].Length ? rows[0][i] : null;
						string name = h == null || h == DBNull.Value || h.ToString().Trim().Length == 0 ? "F" + (i + 1) : h.ToString().Trim();
						while (names.Exists(delegate(string x) { return string.Equals(x, name, StringComparison.OrdinalIgnoreCase); })) name += "_";
						names.Add(name);
					}
					if (header && rows.Count > 0) rows.RemoveAt(0);
					string cols = "";
					for (int i = 0; i < width; i++)
						cols += (i > 0 ? ", " : "") + "[" + names[i] + "] " + ColumnType(rows, i);
					if (width == 0) cols = "[F1] TEXT";
					Exec(cn, "CREATE TABLE [" + rd.Name + "$] (" + cols + ")", null);
					foreach (object[] row in rows)
					{
						object[] vals = new object[Math.Max(width, 1)];
						for (int i = 0; i < width; i++) vals[i] = i < row.Length ? row[i] : null;
						Exec(cn, "INSERT INTO [" + rd.Name + "$] VALUES (" + new string('?', vals.Length).Replace("?", "?,").TrimEnd(',') + ")", vals);
					}
				} while (rd.NextResult());
			}
		}

		/// <summary>
		/// Types come from every row, with mixed ones becoming TEXT; Jet guesses from the first
		/// eight rows.
		/// </summary>
		static string ColumnType(List<object[]> rows, int i)
		{
			string type = null;
			foreach (object[] row in rows)
			{
				object v = i < row.Length ? row[i] : null;
				if (v == null || v == DBNull.Value) continue;
				string t = v is double || v is int || v is long || v is decimal ? "DOUBLE" : v is DateTime ? "DATETIME" : v is bool ? "BIT" : "TEXT";
				if (type != null && type != t) return "TEXT";
				type = t;
			}
			return type ?? "TEXT";
		}

		static void Exec(SqliteConnection cn, string sql, object[] args)
		{
			using (SqliteCommand cmd = JetDb.Command(cn, sql, args))
				cmd.ExecuteNonQuery();
		}
	}
}
