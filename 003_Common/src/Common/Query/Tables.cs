using System;
using System.Collections.Generic;

namespace Common.Query
{
	/// <summary>
	/// The tables of a database.
	/// </summary>
	public class Tables : List<Table>
	{
	}
}
