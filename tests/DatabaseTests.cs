using Common;
using Xunit;

namespace Tests
{
	/// <summary>
	/// An Access data source opened through Common.Database, as the DB source screens do.
	/// </summary>
	public class DatabaseTests
	{
		[Fact]
		public void AccessDatabaseOpensListsAndReads()
		{
			string path = DataTests.MakeDb("Opened.mdb", "CREATE TABLE Contacts (ID INTEGER PRIMARY KEY AUTOINCREMENT, Email TEXT(100), Visits LONG);"
				+ "INSERT INTO Contacts (Email, Visits) VALUES ('ann@example.com', 3), ('bob@example.com', 5);"
				+ "CREATE TABLE Notes (Body MEMO)");

			Database db = new Database();
			db.DataProvider = DataProviderEnum.Access;
			db.DataSource = path;
			db.InitConnectionString();
			db.Open();
			Assert.Equal(DatabaseStatusEnum.Open, db.Status);
			Assert.Equal(new string[] { "contacts", "notes" }, db.GetTableNames());
			Assert.Equal(new string[] { "ID", "Email", "Visits" }, db.GetColumnNames("contacts"));
			Assert.Equal(new string[] { "id", "email", "visits" }, db.GetColumnNames2("contacts"));
			Assert.Equal(2, db.GetRecordsCount("contacts"));

			ADODB.RecordsetClass rs = db.GetRecordset("contacts");
			Assert.Equal("ann@example.com", rs.Fields["Email"].Value);
			Assert.Equal(3, rs.Fields["Visits"].Value);
			rs.MoveNext();
			Assert.Equal("bob@example.com", rs.Fields["Email"].Value);
			rs.MoveNext();
			Assert.True(rs.EOF);
			rs.Close();
			db.Close();
			Assert.Equal(DatabaseStatusEnum.Closed, db.Status);
		}
	}
}
