using System;
using System.Collections.Generic;

namespace Common
{
	/// <summary>
	/// The field mappings of a data source, in order.
	/// </summary>
	[Serializable]
	public class FieldMappings : List<FieldMapping>
	{
		/// <summary>
		/// Adds an unmapped field; a field added by name alone is required.
		/// </summary>
		public void Add(string name, bool required = true)
		{
			Add(new FieldMapping(name, required));
		}

		/// <summary>
		/// The mapping of that field, or null.
		/// </summary>
		public FieldMapping this[string name]
		{
			get { return Find(mapping => mapping.Name == name); }
		}

		/// <summary>
		/// Unmaps every field.
		/// </summary>
		public void ClearValue()
		{
			foreach (FieldMapping mapping in this)
				mapping.TableField = "";
		}

		/// <summary>
		/// The mapping to that column, or null.
		/// </summary>
		public FieldMapping GetByTableField(string tableField)
		{
			return Find(mapping => mapping.TableField == tableField);
		}

		public FieldMappings Clone()
		{
			FieldMappings clone = new FieldMappings();
			foreach (FieldMapping mapping in this)
				clone.Add(new FieldMapping(mapping.Name, mapping.Required) { TableField = mapping.TableField });
			return clone;
		}
	}
}
