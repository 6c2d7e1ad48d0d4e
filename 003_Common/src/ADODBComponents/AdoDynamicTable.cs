using System;

namespace ADODBComponents
{
	/// <summary>
	/// A recordset read whole into memory, walked a page at a time by the list boxes: Move goes
	/// to a record by its position from the first.
	/// </summary>
	public class AdoDynamicTable
	{
		private ADODB.Recordset rs;

		public AdoDynamicTable(ADODB.Recordset rs)
		{
			this.rs = rs;
		}

		public ADODB.Fields Fields
		{
			get { return rs.Fields; }
		}

		public int Count
		{
			get { return rs.RecordCount; }
		}

		public bool BOF
		{
			get { return rs.BOF; }
		}

		public bool EOF
		{
			get { return rs.EOF; }
		}

		public int State
		{
			get { return rs.State; }
		}

		/// <summary>
		/// A position past the last record leaves EOF true.
		/// </summary>
		public void Move(int position)
		{
			if (rs.BOF && rs.EOF)
				return;
			rs.MoveFirst();
			for (int i = 0; i < position && !rs.EOF; i++)
				rs.MoveNext();
		}

		public void MoveNext()
		{
			rs.MoveNext();
		}

		public void MovePrevious()
		{
			rs.MovePrevious();
		}

		public void Close()
		{
			rs.Close();
		}
	}
}
