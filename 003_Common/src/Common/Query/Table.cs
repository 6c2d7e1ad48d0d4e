using System;
using System.Collections.Generic;

namespace Common.Query
{
	/// <summary>
	/// A table of a data source with its columns.
	/// </summary>
	[Serializable]
	public class Table
	{
		public string Name;
		public Fields Fields = new Fields();
		public bool Checked;

		public Table(string name)
		{
			Name = name;
		}

		/// <summary>
		/// The names of all columns, checked or not.
		/// </summary>
		public List<string> AllFields
		{
			get { return Fields.ConvertAll(delegate(Field f) { return f.Name; }); }
		}

		public Table Clone()
		{
			Table table = new Table(Name);
			foreach (Field f in Fields)
			{
				Field field = new Field(f.Name);
				field.Checked = f.Checked;
				table.Fields.Add(field);
			}
			return table;
		}
	}
}
