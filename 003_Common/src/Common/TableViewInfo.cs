/*
 * Ordered list of ColumnViewInfo entries that can write itself to a file through BinarySerializer.
 * Deserialize loads the list, or creates an empty one, and records the file name. After that, each
 * Add or RemoveAt through this type rewrites the file. Lists made with new, as in
 * GetVisibleColumns and Clone, have no file name, so they never write. LoadColumns and
 * SynchronizeColumns build or align the list against ADODB Fields.
 */
using System;
using System.Collections;
using ADODB;

namespace Common
{
	[Serializable]
	public class TableViewInfo : ArrayList
	{
		public new ColumnViewInfo this[int index]
		{
			get
			{
				return (ColumnViewInfo)base[index];
			}
			set
			{
				base[index] = value;
			}
		}

        /// <summary>
        /// Linear scan that returns the first column with an exactly equal name, or null; a later
        /// column with a duplicate name is never returned.
        /// </summary>
        public ColumnViewInfo this[string name]
        {
            get
            {
                for (int i = 0; i < base.Count; i++)
                {
                    ColumnViewInfo columnViewInfo = (ColumnViewInfo)base[i];

                    if (columnViewInfo.Name == name)
                    {
                        return columnViewInfo;
                    }
                }

                return null;
            }
        }

		public bool ContainsColumn(string name)
		{
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].Name == name)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Each add rewrites the whole file when a file name is set, so adding n columns writes it
		/// n times.
		/// </summary>
		public void Add(ColumnViewInfo viewInfo)
		{
			base.Add(viewInfo);
			Serialize();
		}

		public void Add(string name, bool visible)
		{
			base.Add(new ColumnViewInfo(name, visible));
			Serialize();
		}

		public new void RemoveAt(int i)
		{
			base.RemoveAt(i);
			Serialize();
		}

		/// <summary>
		/// Clear does not write the file, but each Add below does; the columns end up hidden, since
		/// ColumnViewInfo(name) leaves Visible false.
		/// </summary>
		public void LoadColumns(Fields fields)
		{
			Clear();

			for (int i = 0; i < fields.Count; i++)
			{
				string name = fields[i].Name;

				this.Add(new ColumnViewInfo(name));
			}
		}

		/// <summary>
		/// Keeps stored settings for columns that still exist. It appends unseen field names as
		/// hidden columns, drops columns no longer in fields, then ensures at least one column is
		/// visible.
		/// </summary>
		public void SynchronizeColumns(Fields fields)
		{
			for (int i = 0; i < fields.Count; i++)
			{
				string name = fields[i].Name;
				
				if (!ContainsColumn(name))
				{
					this.Add(new ColumnViewInfo(name));
				}
			}

			bool anyVisible = false;

			// i advances only when a column is kept, because RemoveAt shifts later items down.
			// Example: columns A,B,C with fields A,C keeps A (i=1), removes B leaving A,C with i
			// still 1, then keeps C.
			for (int i = 0; i < this.Count; )
			{
				bool found = false;

				for (int j = 0; j < fields.Count; j++)
				{
					string fieldName = fields[j].Name;
				
					if (this[i].Name == fieldName)
					{
						found = true;
						break;
					}
				}

				if (!found)
				{
					RemoveAt(i);
				}
				else
				{
					if (this[i].Visible)
					{
						anyVisible = true;
					}

					i++;
				}
			}

			// With fields X and a stored hidden X, no column is visible, so X is shown. Index 0
			// exists whenever fields is not empty, because every field name was added above.
			if (!anyVisible)
			{
				this[0].Visible = true;
			}
		}

		public TableViewInfo GetVisibleColumns()
		{
			// The result shares the same ColumnViewInfo objects, so changing one also changes this
			// list; it has no file name, so its Adds never write.
			TableViewInfo viewInfo = new TableViewInfo();

			foreach (ColumnViewInfo columnViewInfo in this)
			{
				if (columnViewInfo.Visible)
				{
					viewInfo.Add(columnViewInfo);
				}
			}

			return viewInfo;
		}

		public int VisibleCount
		{
			get
			{
				int count = 0;

				foreach (ColumnViewInfo columnViewInfo in this)
				{
					if (columnViewInfo.Visible)
					{
						count++;
					}
				}

				return count;
			}
		}

		/// <summary>
		/// Deep copy through ColumnViewInfo.Clone; the copy has no file name either.
		/// </summary>
		public TableViewInfo Clone()
		{
			TableViewInfo viewInfoNew = new TableViewInfo();

			foreach (ColumnViewInfo columnViewInfo in this)
			{
				viewInfoNew.Add(columnViewInfo.Clone());
			}

			return viewInfoNew;
		}

		public void Serialize()
		{
            // Only lists returned by Deserialize have a file name.
            if (fileName == null)
            {
                return;
            }

			BinarySerializer.Serialize(fileName, this);
		}

		/// <summary>
		/// Any read or cast failure goes to ExMgr.Alert and yields an empty list that still records
		/// fileName, so the next Add or RemoveAt writes to that file.
		/// </summary>
		public static TableViewInfo Deserialize(string fileName)
		{
			TableViewInfo viewInfo = null;

			try
			{
				viewInfo = (TableViewInfo)BinarySerializer.Deserialize(fileName);
			}
			catch (Exception ex)
			{
				ExMgr.Alert(ex);
			}

			if (viewInfo == null)
			{
				viewInfo = new TableViewInfo();
			}
			
			viewInfo.fileName = fileName;
			return viewInfo;
		}
        
		public string Name;
		private string fileName;
	}
}
