using System.Collections;
using System.Collections.Generic;

namespace Common
{
	/// <summary>
	/// A record held in memory: its fields, found by position or by name.
	/// </summary>
	public class MemFields : List<MemField>
	{
		/// <summary>
		/// Name of the field that identifies the record.
		/// </summary>
		public string IDFieldName;

		public MemFields()
		{
		}

		/// <summary>
		/// Copies the current values of a recordset's fields (anything with Name and Value).
		/// </summary>
		public MemFields(IEnumerable fields)
		{
			foreach (dynamic field in fields)
				Add((string)field.Name, (object)field.Value);
		}

		/// <summary>
		/// The field of that name, or null.
		/// </summary>
		public MemField this[string name]
		{
			get { return Find(field => field.Name == name); }
		}

		public void Add(string name, object value)
		{
			Add(new MemField(name, value));
		}

		public bool ContainsField(string name)
		{
			return this[name] != null;
		}
	}
}
