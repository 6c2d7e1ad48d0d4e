// Stands in for ADODB.Fields and ADODB.Field: the columns of the current row of a Recordset.
using System.Collections;

namespace ADODB
{
	public class Fields : IEnumerable
	{
		Recordset rs;

		internal Fields(Recordset rs)
		{
			this.rs = rs;
		}

		public int Count
		{
			get { return rs.Count; }
		}

		public Field this[object Index]
		{
			get { return new Field(rs, rs.Index(Index)); }
		}

		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < Count; i++) yield return new Field(rs, i);
		}
	}

	public class Field
	{
		Recordset rs;
		int i;

		internal Field(Recordset rs, int i)
		{
			this.rs = rs;
			this.i = i;
		}

		public string Name
		{
			get { return rs.names[i]; }
		}

		public DataTypeEnum Type
		{
			get { return (DataTypeEnum)rs.types[i]; }
		}

		public object Value
		{
			get { return rs.Get(i); }
			set { rs.Set(i, value); }
		}
	}
}
