// Stands in for ADODB.Recordset / RecordsetClass (ADO over Jet and OLE DB): the rows are read
// whole from the SQLite layer in stubs/Jet; edits, new rows and deletes are written back to the
// one table the recordset was opened on, found by its rowid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Stubs.Jet;

namespace ADODB
{
	public class Recordset
	{
		Connection cn;
		bool ownCn;
		object source;
		int options;
		CursorTypeEnum cursor;
		LockTypeEnum lockType;
		string table;
		internal string[] names;
		internal int[] types;
		List<object[]> rows = new List<object[]>();
		List<long> rowids = new List<long>();
		int pos = -1;
		object[] edit;
		bool adding;
		bool open;
		public CursorLocationEnum CursorLocation = CursorLocationEnum.adUseServer;

		public int State
		{
			get { return open ? (int)ObjectStateEnum.adStateOpen : (int)ObjectStateEnum.adStateClosed; }
		}

		public Fields Fields
		{
			get { return new Fields(this); }
		}

		public void Open(object Source, object ActiveConnection, CursorTypeEnum CursorType, LockTypeEnum LockType, int Options)
		{
			if (open) throw Fail("Operation is not allowed when the object is open.");
			cn = ActiveConnection as Connection;
			ownCn = cn == null;
			if (ownCn)
			{
				if (!(ActiveConnection is string)) throw Fail("The connection cannot be used to perform this operation.");
				cn = new Connection();
				cn.Open((string)ActiveConnection, "", "", -1);
			}
			source = Source;
			options = Options;
			string sql = Source.ToString();
			table = null;
			if (Connection.IsTable(sql, Options))
			{
				table = sql.Trim().Trim('[', ']');
				sql = "SELECT * FROM [" + table + "]";
			}
			else
			{
				Match m = Regex.Match(sql, @"^\s*SELECT\s+(TOP\s+\d+\s+)?([^()]+?)\s+FROM\s+(\[[^\]]+\]|[\w$.]+)\s*((WHERE|ORDER\s+BY)\b.*)?$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				if (m.Success && !Regex.IsMatch(m.Groups[2].Value, @"^\s*DISTINCT\b", RegexOptions.IgnoreCase))
					table = m.Groups[3].Value.Trim('[', ']');
			}
			if (LockType == LockTypeEnum.adLockReadOnly || LockType == LockTypeEnum.adLockUnspecified) table = null;
			JetDb.Rows r = null;
			if (table != null)
			{
				try { r = Read(Regex.Replace(sql, @"^\s*SELECT\s+(TOP\s+\d+\s+)?", "$0rowid AS [__rowid], ", RegexOptions.IgnoreCase)); }
				catch { table = null; }
			}
			try
			{
				if (r == null) r = Read(sql);
			}
			catch (Exception e)
			{
				if (ownCn) cn.Close();
				throw cn.Fail(e.Message, e);
			}
			Fill(cn, r, table, CursorType, LockType);
		}

		JetDb.Rows Read(string sql)
		{
			if (cn.Db == null) throw new InvalidOperationException("Operation is not allowed when the object is closed.");
			using (SqliteCommand cmd = JetDb.Command(cn.Db, sql, null))
				return JetDb.Read(cmd);
		}

		internal void Fill(Connection cn, JetDb.Rows r, string table, CursorTypeEnum cursor, LockTypeEnum lockType)
		{
			this.cn = cn;
			this.table = table;
			this.cursor = cursor;
			this.lockType = lockType;
			int skip = table != null ? 1 : 0;
			names = new string[r.Names.Length - skip];
			types = new int[names.Length];
			Array.Copy(r.Names, skip, names, 0, names.Length);
			Array.Copy(r.Types, skip, types, 0, types.Length);
			rows.Clear();
			rowids.Clear();
			foreach (object[] row in r.Data)
			{
				object[] v = new object[names.Length];
				Array.Copy(row, skip, v, 0, v.Length);
				rows.Add(v);
				rowids.Add(skip == 1 ? Convert.ToInt64(row[0]) : 0);
			}
			edit = null;
			adding = false;
			open = true;
			pos = rows.Count > 0 ? 0 : -1;
		}

		public void Close()
		{
			if (!open) throw Fail("Operation is not allowed when the object is closed.");
			open = false;
			edit = null;
			rows.Clear();
			if (ownCn && cn.State == 1) cn.Close();
		}

		public bool BOF
		{
			get { Check(); return rows.Count == 0 || pos < 0; }
		}

		public bool EOF
		{
			get { Check(); return rows.Count == 0 || pos >= rows.Count; }
		}

		public int RecordCount
		{
			get
			{
				Check();
				if (cursor == CursorTypeEnum.adOpenForwardOnly && CursorLocation != CursorLocationEnum.adUseClient) return -1;
				return rows.FindAll(delegate(object[] x) { return x != null; }).Count;
			}
		}

		public void MoveFirst()
		{
			Go(0, 1);
		}

		public void MoveLast()
		{
			Go(rows.Count - 1, -1);
		}

		public void MoveNext()
		{
			if (EOF) throw Fail("Either BOF or EOF is True, or the current record has been deleted. Requested operation requires a current record.");
			Go(pos + 1, 1);
		}

		public void MovePrevious()
		{
			// This stub also moves back on a forward-only cursor, where ADO raises an error.
			if (BOF) throw Fail("Either BOF or EOF is True, or the current record has been deleted. Requested operation requires a current record.");
			Go(pos - 1, -1);
		}

		/// <summary>Moves to row i, or on in the given direction past deleted rows; saves a pending edit first.</summary>
		void Go(int i, int step)
		{
			Check();
			if (edit != null) Update(Type.Missing, Type.Missing);
			if (rows.FindIndex(delegate(object[] x) { return x != null; }) < 0)
				throw Fail("Either BOF or EOF is True, or the current record has been deleted. Requested operation requires a current record.");
			while (i >= 0 && i < rows.Count && rows[i] == null) i += step;
			pos = i < 0 ? -1 : i > rows.Count ? rows.Count : i;
		}

		public bool Supports(CursorOptionEnum CursorOptions)
		{
			// The option asked about is ignored: any option gives true on an open, updatable
			// recordset, unlike ADO, which answers for each option.
			return open && table != null;
		}

		/// <summary>Sorts the rows by "field [ASC|DESC], ..." and moves to the first.</summary>
		public string Sort
		{
			// Sort only has a setter in this stub; in ADO it can also be read back.
			set
			{
				Check();
				List<int> cols = new List<int>();
				List<int> dirs = new List<int>();
				foreach (string part in (value ?? "").Split(','))
				{
					Match m = Regex.Match(part, @"^\s*\[?(.+?)\]?(\s+(ASC|DESC))?\s*$", RegexOptions.IgnoreCase);
					if (!m.Success || part.Trim().Length == 0) continue;
					cols.Add(Index(m.Groups[1].Value));
					dirs.Add(m.Groups[3].Value.ToUpperInvariant() == "DESC" ? -1 : 1);
				}
				List<int> order = new List<int>();
				for (int i = 0; i < rows.Count; i++) if (rows[i] != null) order.Add(i);
				order.Sort(delegate(int a, int b)
				{
					for (int k = 0; k < cols.Count; k++)
					{
						object x = rows[a][cols[k]], y = rows[b][cols[k]];
						int c = x == DBNull.Value ? (y == DBNull.Value ? 0 : -1) : y == DBNull.Value ? 1 : Comparer.DefaultInvariant.Compare(x, y);
						if (c != 0) return c * dirs[k];
					}
					return a.CompareTo(b);
				});
				List<object[]> r = new List<object[]>();
				List<long> ids = new List<long>();
				foreach (int i in order) { r.Add(rows[i]); ids.Add(rowids[i]); }
				rows = r;
				rowids = ids;
				pos = rows.Count > 0 ? 0 : -1;
			}
		}

		/// <summary>
		/// The Options argument is ignored in this stub, unlike ADO.
		/// </summary>
		public void Requery(int Options)
		{
			Check();
			bool own = ownCn;
			ownCn = false;
			open = false;
			Open(source, cn, cursor, lockType, options);
			ownCn = own;
		}

		public void AddNew(object FieldList, object Values)
		{
			Check();
			if (table == null) throw Fail("Current Recordset does not support updating. This may be a limitation of the provider, or of the selected locktype.");
			if (edit != null) Update(Type.Missing, Type.Missing);
			edit = new object[names.Length];
			for (int i = 0; i < edit.Length; i++) edit[i] = DBNull.Value;
			adding = true;
			if (FieldList is Array) Update(FieldList, Values);
		}

		/// <summary>Writes the pending edit or new row back to its table.</summary>
		public void Update(object Fields, object Values)
		{
			Check();
			if (Fields is Array)
			{
				Array f = (Array)Fields, v = (Array)Values;
				for (int i = 0; i < f.Length; i++) Set(Index(f.GetValue(i)), v.GetValue(i));
			}
			if (edit == null) return;
			List<object> args = new List<object>();
			string sql;
			if (adding)
			{
				string cols = "", marks = "";
				for (int i = 0; i < names.Length; i++)
				{
					if (edit[i] == DBNull.Value) continue;
					cols += (cols.Length > 0 ? ", " : "") + "[" + names[i] + "]";
					marks += (marks.Length > 0 ? ", " : "") + "?";
					args.Add(edit[i]);
				}
				sql = cols.Length == 0 ? "INSERT INTO [" + table + "] DEFAULT VALUES" : "INSERT INTO [" + table + "] (" + cols + ") VALUES (" + marks + ")";
			}
			else
			{
				string set = "";
				for (int i = 0; i < names.Length; i++)
				{
					if (Equals(edit[i], rows[pos][i])) continue;
					set += (set.Length > 0 ? ", " : "") + "[" + names[i] + "] = ?";
					args.Add(edit[i]);
				}
				if (set.Length == 0) { edit = null; return; }
				args.Add(rowids[pos]);
				sql = "UPDATE [" + table + "] SET " + set + " WHERE rowid = ?";
			}
			object[] row;
			long id;
			try
			{
				using (SqliteCommand cmd = JetDb.Command(cn.Db, sql, args))
					cmd.ExecuteNonQuery();
				id = adding ? Scalar("SELECT last_insert_rowid()", null) : rowids[pos];
				string cols = "";
				foreach (string n in names) cols += (cols.Length > 0 ? ", " : "") + "[" + n + "]";
				JetDb.Rows r = Read("SELECT " + cols + " FROM [" + table + "] WHERE rowid = " + id);
				row = r.Data.Count > 0 ? r.Data[0] : edit;
				for (int i = 0; i < row.Length; i++) row[i] = JetDb.FromDb(row[i], types[i]);
			}
			catch (Exception e) { throw cn.Fail(e.Message, e); }
			if (adding)
			{
				rows.Add(row);
				rowids.Add(id);
				pos = rows.Count - 1;
			}
			else
				rows[pos] = row;
			edit = null;
			adding = false;
		}

		long Scalar(string sql, object[] args)
		{
			using (SqliteCommand cmd = JetDb.Command(cn.Db, sql, args))
				return Convert.ToInt64(cmd.ExecuteScalar());
		}

		public void Delete(AffectEnum AffectRecords)
		{
			// AffectRecords is ignored: only the current row is deleted, whatever is asked, unlike
			// ADO.
			Current();
			if (table == null) throw Fail("Current Recordset does not support updating. This may be a limitation of the provider, or of the selected locktype.");
			try
			{
				using (SqliteCommand cmd = JetDb.Command(cn.Db, "DELETE FROM [" + table + "] WHERE rowid = ?", new object[] { rowids[pos] }))
					cmd.ExecuteNonQuery();
			}
			catch (Exception e) { throw cn.Fail(e.Message, e); }
			rows[pos] = null;
			edit = null;
		}

		internal int Count
		{
			get { Check(); return names.Length; }
		}

		internal int Index(object index)
		{
			Check();
			if (index is string)
			{
				for (int i = 0; i < names.Length; i++)
					if (string.Equals(names[i], (string)index, StringComparison.OrdinalIgnoreCase)) return i;
			}
			else if (index is IConvertible)
			{
				int i = Convert.ToInt32(index);
				if (i >= 0 && i < names.Length) return i;
			}
			throw Fail("Item cannot be found in the collection corresponding to the requested name or ordinal.");
		}

		void Current()
		{
			Check();
			if (adding) return;
			if (pos < 0 || pos >= rows.Count || rows[pos] == null)
				throw Fail("Either BOF or EOF is True, or the current record has been deleted. Requested operation requires a current record.");
		}

		internal object Get(int i)
		{
			Current();
			return edit != null ? edit[i] : rows[pos][i];
		}

		internal void Set(int i, object value)
		{
			Current();
			if (table == null) throw Fail("Current Recordset does not support updating. This may be a limitation of the provider, or of the selected locktype.");
			if (edit == null) edit = (object[])rows[pos].Clone();
			edit[i] = value == null ? DBNull.Value : JetDb.FromDb(value, types[i]);
		}

		void Check()
		{
			if (!open) throw Fail("Operation is not allowed when the object is closed.");
		}

		static Exception Fail(string message)
		{
			return new COMException(message, unchecked((int)0x800A0BCD));
		}
	}

	public class RecordsetClass : Recordset
	{
	}
}
