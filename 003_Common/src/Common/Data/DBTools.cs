using ADODB;

namespace Common.Data
{
	/// <summary>
	/// Runs a statement that returns no rows on an open connection.
	/// </summary>
	public static class DBTools
	{
		public static void Execute(Connection cn, string sql)
		{
			object recordsAffected;
			cn.Execute(sql, out recordsAffected, (int)ExecuteOptionEnum.adExecuteNoRecords);
		}
	}
}
