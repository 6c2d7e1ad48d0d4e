namespace Common.Query
{
	/// <summary>
	/// The database connections for a query, each opened so its status shows whether it works.
	/// </summary>
	public class DatabasesBox : Common.DatabasesBox
	{
		public Database SelectedDatabase
		{
			get { return SelectedListViewItem == null ? null : databases[SelectedListViewItem]; }
		}

		public override void Open(Databases databases)
		{
			for (int i = 0; i < databases.Count; i++)
				databases[i].Open();
			base.Open(databases);
		}
	}
}
