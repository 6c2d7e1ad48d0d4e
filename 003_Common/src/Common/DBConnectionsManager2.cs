/*
 * Caches open OleDb connections by connection string, so Database2 objects with the same string
 * share one connection: Open reuses a cached connection, or opens a new one and caches it once its
 * Status is Open.
 */
using System.Data.OleDb;
using ADODB;
using System.Collections;
using Common.Query;

namespace Common
{
	public class DBConnectionsManager2 : Hashtable
	{
		public OleDbConnection this[string cnstring]
		{
			get
			{
				return (OleDbConnection)base[cnstring];
			}
		}

		public void Add(Database2 db)
		{
			base.Add(db.cnstring, db.cn);
		}

		public void Open(Database2 db)
		{
			OleDbConnection cn;
			cn = this[db.cnstring];
			if (cn != null)
			{
				db.cn = cn;
				return;
			}
			db.Open();
			if (db.Status == DatabaseStatusEnum.Open)
			{
				Add(db);
			}
		}
	}
}
