// Stands in for ADODB.Command / CommandClass, ADODB.Parameters and ADODB.Parameter: a statement
// with positional '?' parameters, run on a Connection.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ADODB
{
	public class Command
	{
		public Connection ActiveConnection;
		public string CommandText = "";
		public Parameters Parameters;

		public Command()
		{
			Parameters = new Parameters(this);
		}

		/// <summary>
		/// Direction and Size are ignored in this stub; ADO keeps both on the Parameter it returns.
		/// </summary>
		public Parameter CreateParameter(string Name, DataTypeEnum Type, ParameterDirectionEnum Direction, int Size, object Value = null)
		{
			Parameter p = new Parameter();
			p.Name = Name;
			p.Type = Type;
			p.Value = Value;
			return p;
		}

		/// <summary>Runs the command with the values of Parameters, or with those of an array given instead.</summary>
		public Recordset Execute(out object RecordsAffected, ref object Parameters, int Options)
		{
			if (ActiveConnection == null) throw new COMException("The connection cannot be used to perform this operation. It is either closed or invalid in this context.", unchecked((int)0x800A0E7D));
			List<object> args = new List<object>();
			if (Parameters is Array)
				foreach (object v in (Array)Parameters) args.Add(v);
			else
				foreach (Parameter p in this.Parameters.List) args.Add(p.Value);
			return ActiveConnection.Run(CommandText, args, out RecordsAffected, Options);
		}
	}

	public class CommandClass : Command
	{
	}

	public class Parameters
	{
		Command cmd;
		internal List<Parameter> List = new List<Parameter>();

		internal Parameters(Command cmd)
		{
			this.cmd = cmd;
		}

		public void Append(object Object)
		{
			List.Add((Parameter)Object);
		}

		/// <summary>As the provider describes them: one input parameter for each '?' of the command text.</summary>
		public void Refresh()
		{
			List.Clear();
			int n;
			Stubs.Jet.JetSql.Translate(cmd.CommandText, out n);
			for (int i = 0; i < n; i++)
				List.Add(cmd.CreateParameter("Param" + (i + 1), DataTypeEnum.adVariant, ParameterDirectionEnum.adParamInput, 0));
		}

		public Parameter this[object Index]
		{
			get
			{
				if (Index is string)
				{
					Parameter p = List.Find(delegate(Parameter x) { return string.Equals(x.Name, (string)Index, StringComparison.OrdinalIgnoreCase); });
					if (p != null) return p;
				}
				else if (Convert.ToInt32(Index) >= 0 && Convert.ToInt32(Index) < List.Count)
					return List[Convert.ToInt32(Index)];
				throw new COMException("Item cannot be found in the collection corresponding to the requested name or ordinal.", unchecked((int)0x800A0CC1));
			}
		}
	}

	public class Parameter
	{
		public string Name;
		public DataTypeEnum Type;
		public object Value;
	}
}
