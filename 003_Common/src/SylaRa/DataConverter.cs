/*
 * Runs data transfers on one background worker thread at a time, between text files, Excel
 * workbooks, ADO database tables, DataTables and DataRow arrays. Each public starter clears the
 * Cancel flag and refuses to start while the previous worker is alive. It then copies the
 * subscribed progress handlers into the fields the workers raise, snapshots Source and
 * Destination, and parks its input in shared fields (Results, Table, RowArray, ColumnNames) before
 * starting the matching thread method. Workers report a total, one step per record, completion and
 * coded failures through events, and they poll Cancel between steps. Convert picks a path from the
 * source and destination formats, and ImportText blocks until its worker ends and hands back the
 * recordset it filled.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using System.Data;
using Excel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Globalization;
using DataConversion;
// Releases only what is a COM object: the Excel stand-in's objects are plain ones.
using Marshal = Common.Tools;

namespace SylaRa
{
	/// <summary>
	/// Holds at most one transfer's state at a time. The fields below are written by a starter on
	/// the caller's thread and read by the worker, so a new transfer reuses them and may only begin
	/// once the previous worker has ended.
	/// </summary>
	public class DataConverter
	{
		/// <summary>
		/// Values set through the Source and Destination properties; the setters reject changes
		/// while a worker is alive.
		/// </summary>
		private DataSource source = null;
		private DataSource destination = null;
        /// <summary>
        /// Snapshots of Source and Destination taken by each starter and read by the worker
        /// methods. ImportRecordset falls back to _Source when it is passed null.
        /// </summary>
        private DataSource _Source = null;
        private DataSource _Destination = null;
        /// <summary>
        /// The one worker thread; every starter checks IsAlive on it and throws code 143 instead of
        /// starting a second one.
        /// </summary>
        private Thread thread;
		/// <summary>
		/// Set by CancelConvertion and cleared by every starter. Workers test it between steps and
		/// return early, so a cancelled run never reaches its completion event except in
		/// ExportToExcelThread.
		/// </summary>
		private bool Cancel;

		#region EVENT HANDLERS
		/// <summary>
		/// Fields the workers actually invoke: bary for each record, initbar with the total, bar on
		/// completion. ChangeHandlers overwrites them from the public events at each start, so
		/// handlers subscribed during a run only take effect from the next run.
		/// </summary>
		private ProgressEventHandler bary;
		private InitProgressHandler initbar;
		private ProgressCompletedHandler bar;
		/// <summary>
		/// Backing fields of the public Progress, InitProgress and ProgressCompleted events;
		/// workers never invoke these directly, only their copies.
		/// </summary>
		private ProgressEventHandler convert;
		private InitProgressHandler bconvert;
		private ProgressCompletedHandler cconvert;
		/// <summary>
		/// Backing field of Error. Unlike the other public events it is invoked directly by the
		/// workers, so a handler added during a run is called at once.
		/// </summary>
		private ErrorHandler error;
		/// <summary>
		/// Public subscription for per-record progress. The lock(this) accessors keep a concurrent
		/// add and remove from losing a handler; the combined delegate reaches the worker only when
		/// ChangeHandlers copies it at the next start.
		/// </summary>
		public event ProgressEventHandler Progress
		{
			add
			{
				lock(this)
				{
					convert = (ProgressEventHandler)Delegate.Combine(convert, value);
				}
			}
			remove
			{
				lock(this)
				{
					convert = (ProgressEventHandler)Delegate.Remove(convert, value);
				}
			}
		}
		/// <summary>
		/// Private event writing straight into bary; anything added here is replaced by the next
		/// ChangeHandlers call.
		/// </summary>
		private event ProgressEventHandler ProgressEvent
		{
			add
			{
				lock(this)
				{
					bary = (ProgressEventHandler)Delegate.Combine(bary, value);
				}
			}
			remove
			{
				lock(this)
				{
					bary = (ProgressEventHandler)Delegate.Remove(bary, value);
				}
			}
		}

		/// <summary>
		/// Receives the step total a worker computes before its record loop, as an
		/// InitProgressEventArgs whose lower bound is always 0.
		/// </summary>
		public event InitProgressHandler InitProgress
		{
			add
			{
				lock(this)
				{
					bconvert = (InitProgressHandler)Delegate.Combine(bconvert, value);
				}
			}
			remove
			{
				lock(this)
				{
					bconvert = (InitProgressHandler)Delegate.Remove(bconvert, value);
				}
			}
		}
		/// <summary>
		/// Writes straight into initbar and, like ProgressEvent, is overwritten whenever a transfer
		/// starts.
		/// </summary>
		private event InitProgressHandler InitProgressEvent
		{
			add
			{
				lock(this)
				{
					initbar = (InitProgressHandler)Delegate.Combine(initbar, value);
				}
			}
			remove
			{
				lock(this)
				{
					initbar = (InitProgressHandler)Delegate.Remove(initbar, value);
				}
			}
		}
		/// <summary>
		/// Raised after the output is closed. ExportToExcelThread raises it even after a caught
		/// exception or a cancellation; the other workers return without it when they fail or are
		/// cancelled.
		/// </summary>
		public event ProgressCompletedHandler ProgressCompleted
		{
			add
			{
				lock(this)
				{
					cconvert = (ProgressCompletedHandler)Delegate.Combine(cconvert, value);
				}
			}
			remove
			{
				lock(this)
				{
					cconvert = (ProgressCompletedHandler)Delegate.Remove(cconvert, value);
				}
			}
		}
		/// <summary>
		/// Writes straight into bar; replaced at the next ChangeHandlers call.
		/// </summary>
		private event ProgressCompletedHandler ProgressCompletedEvent
		{
			add
			{
				lock(this)
				{
					bar = (ProgressCompletedHandler)Delegate.Combine(bar, value);
				}
			}
			remove
			{
				lock(this)
				{
					bar = (ProgressCompletedHandler)Delegate.Remove(bar, value);
				}
			}
		}
		/// <summary>
		/// Failure reports carry a numeric code, a context label and a message. Workers raise it on
		/// their own thread, so a handler that touches Windows Forms controls has to marshal back
		/// to the UI thread itself.
		/// </summary>
		public event ErrorHandler Error
		{
			add
			{
				lock(this)
				{
					error = (ErrorHandler)Delegate.Combine(error, value);
				}
			}
			remove
			{
				lock(this)
				{
					error = (ErrorHandler)Delegate.Remove(error, value);
				}
			}
		}
		#endregion

		#region PRIVATE DATA MEMBERS
		/// <summary>
		/// Input of the DataTable exports; the starter stores the caller's table reference, so the
		/// table must not change while the worker reads it.
		/// </summary>
		private System.Data.DataTable Table;
		/// <summary>
		/// Row input of the row-array exports; ColumnNames chooses which columns are read from each
		/// row and in what order.
		/// </summary>
		private DataRow[] RowArray;
		private string[] ColumnNames;
		private int AffectedRecords;
		/// <summary>
		/// Shared recordset: input of the recordset exports and of ExportToTextThread, output of
		/// ImportTextThread and of Convert's import paths.
		/// </summary>
		private ADODB.Recordset Results; 
		#endregion

		#region PUBLIC PROPERTIES
		/// <summary>
		/// A transfer snapshots this value when it starts, so the setter throws code 143 instead of
		/// changing it while a worker is alive.
		/// </summary>
		public DataSource Source
		{
			get
			{
				return source;
			}
			set
			{
				if(thread!=null && thread.IsAlive==true)
				{
					throw new DataConvertionException(143,"Convert","Another converting process is running!");
				}
				else
					source = value;
			}
		}

		/// <summary>
		/// Same guard as Source: code 143 while a worker is alive.
		/// </summary>
		public DataSource Destination
		{
			get
			{
				return destination;
			}
			set
			{
				if(thread!=null && thread.IsAlive==true)
				{
					throw new DataConvertionException(143,"Convert","Another convertsion process is running!");
				}
				else
					destination = value;
			}
		}
		#endregion

		#region CONSTRUCTORS
		/// <summary>
		/// Goes through the property setters, which cannot throw here because no thread exists yet.
		/// </summary>
		public DataConverter(DataSource source, DataSource destination)
		{
			Source = source;
			Destination = destination;
			Cancel = false;
		}

		/// <summary>
		/// Source and Destination stay null until set; ConvertThread reports codes 101 and 102 if
		/// they are still missing when it runs.
		/// </summary>
		public DataConverter()
		{
			Cancel = false;
		}
		#endregion

		#region PRIVATE METHOD
		/// <summary>
		/// Publishes the currently subscribed public handlers to the fields the workers invoke. It
		/// must run before a worker starts; otherwise the worker would raise a previous run's
		/// handlers or a null field.
		/// </summary>
		private void ChangeHandlers()
		{
			this.bary=this.convert;
			this.initbar=this.bconvert;
			this.bar=this.cconvert;	
		}

		/// <summary>
		/// Counts rows by walking from the first to EOF, leaving the cursor at EOF, so the caller
		/// must MoveFirst again before reading. ExportToTextThread checks BOF and EOF first, so
		/// this is not reached with an empty recordset.
		/// </summary>
		private int GetRecordsetCount(ADODB.Recordset rs)
		{
			rs.MoveFirst();
			int count=0;
			while(rs.EOF==false)
			{
				count++;
				rs.MoveNext();
			}
			return count;
		}
		#endregion

		#region EXPORT TO TEXT
		/// <summary>
		/// Exports a recordset the caller already opened. The worker reads it from Results and does
		/// not close it, so the caller keeps ownership.
		/// </summary>
		public void ExportToText(ADODB.Recordset recSource)
		{
			Cancel = false;
			if(thread==null || thread.IsAlive==false)
			{
				ChangeHandlers();
				_Source = Source;
				_Destination = Destination;
				Results = recSource;
				thread = new Thread(new ThreadStart(this.ExportToTextThread));
				thread.IsBackground = true;
				thread.Start();
			}
			else
				throw new DataConvertionException(143,"Convert","Another conversion process is running!");
		}

		/// <summary>
		/// Writes Results to the file named by _Destination.Name, overwriting it. It runs on its
		/// own worker when started by ExportToText, and inline from ConvertThread after that method
		/// filled Results from the source table.
		/// </summary>
		private void ExportToTextThread()
		{		
			// A missing destination or format ends the run through Error without raising
			// ProgressCompleted.
			if(_Destination == null)
			{
				error(this, new ErrorArgs(132, "Export to text", "Destination is missing"));
				return;
			}
			if(Cancel)
				return;

			ADODB.Recordset recSource = this.Results;
			string fileName = _Destination.Name;
			TextFormat format = _Destination.txtFormat;
			string fieldSeparator;

			// Setting en-US on the worker fixes how ToString and Convert.ToDecimal below read and
			// write numbers and dates before the format's own symbols are applied.
			System.Globalization.CultureInfo customCulture = new System.Globalization.CultureInfo("en-US");
			Thread.CurrentThread.CurrentCulture = customCulture;
				
			if(format == null) 
			{
				error(this, new ErrorArgs(105, "Export to text", "Text format is missing"));
				return;
			}
			// Fixed-width files use a run of Width spaces as the separator rather than padded
			// columns: with Width 3, fields are joined by three spaces whatever their lengths.
			if(format.FixedWidth)
			{
				fieldSeparator = "";
				for(int i = 0; i < format.Width; i++)
				{
					fieldSeparator += " ";
				}
			}
			else
				fieldSeparator = format.FieldSeparator.ToString();
				
			if(Cancel)
				return;
			
			StreamWriter sw;
			try
			{
				// false opens the file for overwriting rather than appending.
				sw = new StreamWriter(fileName, false);
			}
			catch(Exception e)
			{
				error(this, new ErrorArgs(124, "Text export", "Error opening file!\nPlease verify if the file exists or have access permissions." +
					"\nNative error: " + e.Message));
				return;
			}
			if(Cancel)
			{
				if(sw != null) sw.Close();
				return;
			}
			string txtRecord="";
			// Header line: field names joined by the separator, with none after the last name.
			if(format.IncludeFieldName)
			{
				for(int i = 0; i < recSource.Fields.Count; i++)
				{
					if(i == recSource.Fields.Count - 1)
					{
						txtRecord +=  recSource.Fields[i].Name;
					}
					else
						txtRecord +=  recSource.Fields[i].Name + fieldSeparator;
				}
				sw.WriteLine(txtRecord);
			}
			if(Cancel)
			{
				if(sw != null) sw.Close();
				return;
			}
			// BOF and EOF both true is ADO's sign of a recordset with no rows; the run ends with
			// code 104. This check comes after the header has been handled.
			if(recSource.BOF==true && recSource.EOF==true)
			{
				error(this, new ErrorArgs(104,"ExportToText","The datasource is empty."));
				return;
			}
			if(Cancel)
			{
				if(sw != null) sw.Close();
				return;
			}
			// Counting walks the whole recordset once before export, so the progress total matches
			// the rows written.
			int totalLenght = GetRecordsetCount(recSource);
			recSource.MoveFirst();
			initbar(this, new InitProgressEventArgs(0, totalLenght));
			while(recSource.EOF == false)
			{
				txtRecord = "";
				// separatorActual becomes empty for the last field, so no line ends with a
				// separator.
				string separatorActual = fieldSeparator;
				for(int i = 0; i < recSource.Fields.Count; i++)
				{
					if(i  == recSource.Fields.Count-1)
					{
						separatorActual = "";
					}
					// Only character types are wrapped in the text qualifier; with qualifier '"',
					// the value abc is written "abc".
					if(recSource.Fields[i].Type == ADODB.DataTypeEnum.adBSTR ||
						recSource.Fields[i].Type == ADODB.DataTypeEnum.adChar ||
						recSource.Fields[i].Type == ADODB.DataTypeEnum.adLongVarChar ||
						recSource.Fields[i].Type == ADODB.DataTypeEnum.adLongVarWChar ||
						recSource.Fields[i].Type == ADODB.DataTypeEnum.adVarChar ||
						recSource.Fields[i].Type == ADODB.DataTypeEnum.adVarWChar ||
						recSource.Fields[i].Type == ADODB.DataTypeEnum.adWChar)
					{
						if(format.HaveTextQualifier)
							txtRecord += format.TextQualifier + 
								recSource.Fields[i].Value.ToString() +
								format.TextQualifier + separatorActual;
						else
							txtRecord += recSource.Fields[i].Value.ToString() + separatorActual;
					}
					else
					{
						string convertedValue = "";
						if( recSource.Fields[i].Type == ADODB.DataTypeEnum.adDBDate || 
							recSource.Fields[i].Type == ADODB.DataTypeEnum.adDate ||
							recSource.Fields[i].Type == ADODB.DataTypeEnum.adDBTimeStamp ||
							recSource.Fields[i].Type == ADODB.DataTypeEnum.adDBTime)
						{
							// An empty date value stays empty; any other is converted to DateTime
							// and written month/day/year with the format's date delimiter.
							if(recSource.Fields[i].Value.ToString() == null || 
								recSource.Fields[i].Value.ToString().Length == 0)
							{
							}
							else
							{
								DateTime dateTime = (DateTime) System.Convert.ChangeType ( recSource.Fields[i].Value, typeof(System.DateTime) );
								convertedValue = FormatDateTime(dateTime, format.DateDelimiter);
							}
				
						}
						else if(	recSource.Fields[i].Type == ADODB.DataTypeEnum.adDecimal ||
							recSource.Fields[i].Type == ADODB.DataTypeEnum.adNumeric)
						{
							// DBNull decimals go through ToString, which yields an empty string.
							// Other values are reparsed under en-US and printed with the format's
							// decimal symbol, so 12.5 with ',' is written 12,5.
							if(recSource.Fields[i].Value != System.DBNull.Value )
								convertedValue = FormatDecimal(recSource.Fields[i].Value.ToString(), format.DecimalSymbol);
							else
								convertedValue = recSource.Fields[i].Value.ToString();

						}
						else
						{
							// All other types, integers and booleans included, use ToString under
							// the en-US culture.
							convertedValue = recSource.Fields[i].Value.ToString();
						}
						txtRecord += convertedValue + separatorActual;				
					}
				}
				sw.WriteLine(txtRecord);
				
				// Cancel is checked after each line is written, so a cancelled file keeps the rows
				// already written.
				if(Cancel)
				{
					if(sw != null) sw.Close();
					return;
				}
				recSource.MoveNext();
				// One progress step per record, raised after the cursor has moved.
				bary(this, new ProgressEventArgs(1)); 
			}
			sw.Close();
			bar(this, new EventArgs());
		}
		
		/// <summary>
		/// Same export as ExportToText but reading a DataTable.
		/// </summary>
		public void ExportTableToText(System.Data.DataTable SourceTable)
		{
			Cancel = false;
			if(thread==null || thread.IsAlive==false)
			{
				ChangeHandlers();
				_Source = Source;
				_Destination = Destination;
				Table = SourceTable;
				thread = new Thread(new ThreadStart(this.ExportTableToTextThread));
				thread.IsBackground = true;
				thread.Start();
			}
			else
				throw new DataConvertionException(143,"Convert","Another conversion process is running!");
		}
		
		/// <summary>
		/// Mirrors ExportToTextThread, taking column types from DataColumn.DataType instead of ADO
		/// field types. The row count is known up front, so no counting pass is needed.
		/// </summary>
		private void ExportTableToTextThread()
		{
			if(_Destination == null)
			{
				error(this, new ErrorArgs(132, "Export to text", "Destination is missing"));
				return;
			}
			if(Cancel)
				return;

			string fileName = _Destination.Name;
			TextFormat format = _Destination.txtFormat;
			string fieldSeparator;

			System.Globalization.CultureInfo customCulture = new System.Globalization.CultureInfo("en-US");
			Thread.CurrentThread.CurrentCulture = customCulture;
				
			if(format == null) 
			{
				error(this, new ErrorArgs(105, "Export to text", "Text format is missing"));
				return;
			}
			if(format.FixedWidth)
			{
				fieldSeparator = "";
				for(int i = 0; i < format.Width; i++)
				{
					fieldSeparator += " ";
				}
			}
			else
				fieldSeparator = format.FieldSeparator.ToString();
				
			if(Cancel)
				return;
			
			StreamWriter sw;
			try
			{
				sw = new StreamWriter(fileName, false);
			}
			catch(Exception e)
			{
				error(this, new ErrorArgs(124, "Text export", "Error opening file!\nPlease verify if the file exists or have access permissions." +
					"\nNative error: " + e.Message));
				return;
			}
			if(Cancel)
			{
				if(sw != null) sw.Close();
				return;
			}
			string txtRecord="";
			if(format.IncludeFieldName)
			{
				for(int i = 0; i < Table.Columns.Count ; i++)
				{
					if(i == Table.Columns.Count-1 )
					{
						txtRecord +=  Table.Columns[i].ColumnName;
					}
					else
						txtRecord +=  Table.Columns[i].ColumnName + fieldSeparator;
				}
				sw.WriteLine(txtRecord);
			}
			if(Cancel)
			{
				if(sw != null) sw.Close();
				return;
			}
			if(Table.Rows.Count==0)
			{
				error(this, new ErrorArgs(104,"ExportTableToText","The datasource is empty."));
				return;
			}
			if(Cancel)
			{
				if(sw != null) sw.Close();
				return;
			}
			int totalLenght = Table.Rows.Count;
			initbar(this, new InitProgressEventArgs(0, totalLenght));
			for(int i = 0 ; i < Table.Rows.Count ; i++)
			{
				txtRecord="";
				string separatorActual = fieldSeparator;
				for(int j = 0; j < Table.Columns.Count ; j++)
				{
					if(j  == Table.Columns.Count -1 )
					{
						separatorActual = "";
					}
					// Only string columns receive the text qualifier.
					if( Table.Columns[j].DataType.Equals( typeof(string)) )
					{
						if(format.HaveTextQualifier)
							txtRecord += format.TextQualifier + Table.Rows[i][j].ToString() +
								format.TextQualifier + separatorActual;
						else
							txtRecord += Table.Rows[i][j].ToString() + separatorActual;
					}
					else
					{
						string convertedValue = "";
						// A DBNull in a DateTime column has an empty ToString, so it is written as
						// an empty value and never reaches the cast.
						if( Table.Columns[j].DataType.Equals(typeof(DateTime)) )
						{
							if(Table.Rows[i][j].ToString() == null || 
								Table.Rows[i][j].ToString().Length == 0)
							{
							}
							else
								convertedValue = FormatDateTime( (DateTime) Table.Rows[i][j], format.DateDelimiter);				
						}
						else if( Table.Columns[j].DataType.Equals(typeof(decimal)) && Table.Rows[i][j] != System.DBNull.Value )
						{
							// Non-null decimals are rewritten with the format's decimal symbol;
							// DBNull ones fall to the branch below and come out empty.
							convertedValue = FormatDecimal(Table.Rows[i][j].ToString(), format.DecimalSymbol );
						}
						else
						{
							convertedValue = Table.Rows[i][j].ToString();
						}
						txtRecord += convertedValue + separatorActual;				
					}
				}
				sw.WriteLine(txtRecord);
				
				if(Cancel)
				{
					if(sw != null) sw.Close();
					return;
				}
				bary(this, new ProgressEventArgs(1));
			}
			sw.Close();
			bar(this, new EventArgs());
		}
		
		/// <summary>
		/// Exports only the named columns of each row, in the order given. Rows are indexed by
		/// column name, so every name must exist in each row's table.
		/// </summary>
		public void ExportRowsToText(DataRow[] SourceRows,string[] Columns)
		{
			Cancel = false;
			if(thread==null || thread.IsAlive==false)
			{
				ChangeHandlers();
				_Source = Source;
				_Destination = Destination;
				RowArray = SourceRows;
				ColumnNames = Columns;
                thread = new Thread(new ThreadStart(this.ExportRowsToTextThread));
				thread.IsBackground = true;
				thread.Start();
			}
			else
				throw new DataConvertionException(143,"Convert","Another conversion process is running!");
		}
		
		/// <summary>
		/// Unlike the table export, each value's type comes from the value itself, so a DBNull is
		/// typed DBNull and is written through ToString as empty text.
		/// </summary>
		private void ExportRowsToTextThread()
		{
			if(_Destination == null)
			{
                error(this, new ErrorArgs(132, "Export to text", "Destination is missing"));
				return;
			}
			if(Cancel)
				return;

			string fileName = _Destination.Name;
			TextFormat format = _Destination.txtFormat;
			string fieldSeparator;

			System.Globalization.CultureInfo customCulture = new System.Globalization.CultureInfo("en-US");
			Thread.CurrentThread.CurrentCulture = customCulture;
				
			if(format == null) 
			{
                error(this, new ErrorArgs(105, "Export to text", "Text format is missing"));
				return;
			}
			if(format.FixedWidth)
			{
				fieldSeparator = "";
				for(int i = 0; i < format.Width; i++)
				{
					fieldSeparator += " ";
				}
			}
			else
				fieldSeparator = format.FieldSeparator.ToString();
				
			if(Cancel)
				return;
			
			StreamWriter sw;
			try
			{
				sw = new StreamWriter(fileName, false);
			}
			catch(Exception e)
			{
                error(this, new ErrorArgs(124, "Text export", "Error opening file!\nPlease verify if the file exists or have access permissions." +
					"\nNative error: " + e.Message));
				return;
			}
			if(Cancel)
			{
				if(sw != null) sw.Close();
				return;
			}
			string txtRecord="";
			if(format.IncludeFieldName)
			{
				for(int i = 0; i < ColumnNames.Length ; i++)
				{
					if(i == ColumnNames.Length-1 )
					{
						txtRecord +=  ColumnNames[i];
					}
					else
						txtRecord +=  ColumnNames[i] + fieldSeparator;
				}
				sw.WriteLine(txtRecord);
			}
			if(Cancel)
			{
				if(sw != null) sw.Close();
				return;
			}
			if(RowArray.Length==0)
			{
                error(this, new ErrorArgs(104, "ExportRowsToText", "The datasource is empty."));
				return;
			}
			if(Cancel)
			{
				if(sw != null) sw.Close();
				return;
			}
			int totalLenght = RowArray.Length;
			initbar(this, new InitProgressEventArgs(0, totalLenght));
			for(int i = 0 ; i < RowArray.Length ; i++)
			{
				txtRecord="";
				string separatorActual = fieldSeparator;
				for(int j = 0; j < ColumnNames.Length ; j++)
				{
					if(j  == ColumnNames.Length -1 )
					{
						separatorActual = "";
					}
					// GetTypeArray on a one-element array returns the runtime type of that
					// element.
					Type[] typeArray = Type.GetTypeArray(new Object[] {RowArray[i][ColumnNames[j]]});
					if( typeArray[0].Equals( typeof(string)) )
					{
						if(format.HaveTextQualifier)
							txtRecord += format.TextQualifier + RowArray[i][ColumnNames[j]].ToString() +
								format.TextQualifier + separatorActual;
						else
							txtRecord += RowArray[i][ColumnNames[j]].ToString() + separatorActual;
					}
					else
					{
						string convertedValue = "";
						if( typeArray[0].Equals(typeof(DateTime)) )
						{
							if(RowArray[i][ColumnNames[j]].ToString() == null || 
								RowArray[i][ColumnNames[j]].ToString().Length == 0)
							{
							}
							else
								convertedValue = FormatDateTime((DateTime)RowArray[i][ColumnNames[j]], format.DateDelimiter);								
						}
						else if( typeArray[0].Equals(typeof(decimal)) && RowArray[i][ColumnNames[j]] != null)
						{
							convertedValue = FormatDecimal(RowArray[i][ColumnNames[j]].ToString(), format.DecimalSymbol );
						}
						else
						{
							convertedValue = RowArray[i][ColumnNames[j]].ToString();
						}
						txtRecord += convertedValue + separatorActual;				
					}
				}
				sw.WriteLine(txtRecord);
				
				if(Cancel)
				{
					if(sw != null) sw.Close();
					return;
				}
				bary(this, new ProgressEventArgs(1));
			}
			sw.Close();
			bar(this, new EventArgs());
		}
		#endregion

		#region GENERAL
		/// <summary>
		/// Sets the flag the workers poll, then waits at most two seconds for the worker. It
		/// returns after that time even if the worker has not stopped.
		/// </summary>
		public void CancelConvertion()
		{
			Cancel = true;
			if(thread != null)
				thread.Join(2000);
		}

		/// <summary>
		/// Runs the transfer chosen in ConvertThread by the pair of formats, on a background
		/// worker; throws code 143 if one is already running.
		/// </summary>
		public void Convert()
		{
			Cancel = false;
			if(thread == null || thread.IsAlive==false)
			{
				_Source = Source;
				_Destination = Destination;
				ChangeHandlers();
                thread = new Thread(new ThreadStart(this.ConvertThread));
				thread.IsBackground = true;
				thread.Start();
			}
			else
				throw new DataConvertionException(143,"Convert","Another conversion process is running!");
		}

		/// <summary>
		/// Dispatches on the format pair: text to database imports the file, database to text
		/// exports a table, and text to text rewrites the file. Any other pair copies a table
		/// between two ADO sources. Each branch runs inline on this worker, so its own Cancel
		/// checks and events apply.
		/// </summary>
		private void ConvertThread()
		{

			if(_Source==null)
			{
				error(this, new ErrorArgs(101,"Converter","The source is not specified!"));
				return;
			}
			if(_Destination==null)
			{
				error(this, new ErrorArgs(102,"Converter","The destination is not specified!"));
				return;
			}
			// This connection is opened only in the database-to-text branch; the other branches
			// open their own.
			ADODB.Connection Connector;
			Type tConnection = typeof(ADODB.Connection);
			Connector =(ADODB.Connection)Activator.CreateInstance(tConnection);
			if(Cancel)
				return;
			if(_Source.dsFormat == DataSourceFormat.Text && _Destination.dsFormat != DataSourceFormat.Text)
			{
				try
				{
					ImportTextThread();
				}
				catch(Exception e)
				{
					// ImportTextThread reports its own failures. Here, only exceptions of other
					// types become code 124, and a DataConvertionException ends the run without an
					// Error event.
					if(e.GetType() != typeof(DataConvertionException))
						error(this, new ErrorArgs(124, "Text import", e.Message));
					return;
				}
				// Results may be null or already closed if the import ended early, so a failure to
				// close is ignored.
				try
				{
					Results.Close();
				}
				catch(Exception){}
			}
			else if(_Source.dsFormat != DataSourceFormat.Text && _Destination.dsFormat == DataSourceFormat.Text)
			{
				try
				{
					// -1 leaves ADO's connect options unspecified.
					Connector.Open( _Source.ConnectionString,"","",-1);
				}
				catch(Exception e)
				{
					error(this, new ErrorArgs(125, "Export to text","Error connecting to source database!\nPlease verify if connection string is correct or data source exists." +
						"\nNative error: " + e.Message));
					return;
				}
				object recsaffec;
				ADODB.Recordset recset;
				try
				{
					// adCmdTable makes ADO treat TableName as a table name and return all of its
					// rows.
					recset = Connector.Execute(_Source.TableName, out recsaffec,(int)ADODB.CommandTypeEnum.adCmdTable);
				}
				catch(Exception ex)
				{
					error(this, new ErrorArgs(126, "Export to text","Error opening data source!\nNative error: " + ex.Message));
					if(Connector != null) Connector.Close();
					return;
				}
				if(Cancel)
				{
					if(recset != null)
						recset.Close();
					if(Connector != null) 
						Connector.Close();
					return;
				}
				// ExportToTextThread reads its input from Results, so the field is set before the
				// inline call.
				Results = recset;
				ExportToTextThread();
				try
				{
					Results.Close();
				}
				catch(Exception){}
				if(Connector != null) Connector.Close();
			}
			else if(_Source.dsFormat == DataSourceFormat.Text && _Destination.dsFormat == DataSourceFormat.Text)
			{
				try
				{
					TextConvertThread();				
				}
				catch(Exception e)
				{
					if(e.GetType() != typeof(DataConvertionException))
						error(this, new ErrorArgs(124, "Text import", e.Message));
					return;
				}
			}
			else
			{
				// The source table is read with ImportRecordset and appended row by row to the
				// destination by ExportRecordsetThread.
				Results = ImportRecordset(_Source);
				if(Cancel)
				{
					if(Results != null)
						Results.Close();
					return;
				}
				ExportRecordsetThread();
				try
				{
					Results.Close();
				}
				catch(Exception){}
			}
			// Final sweep closes whatever a branch left open; comparing State with adStateClosed
			// avoids closing an object twice.
			if(Results != null && Results.State != (int)ADODB.ObjectStateEnum.adStateClosed)
				Results.Close();
			if(Connector != null && Connector.State != (int)ADODB.ObjectStateEnum.adStateClosed) 
				Connector.Close();
		}

        /// <summary>
        /// Returns the last path segment minus its final four characters, which fits a three-letter
        /// extension: C:\data\list.txt gives list. Backslash and slash both count as separators.
        /// </summary>
        public static string GetBaseName(string str)
        {
            char[] ch;
            string[] fold;
            ch = new char[] { '\\', '/' };
            fold = str.Split(ch);
            return fold[fold.Length - 1].Substring(0,fold[fold.Length - 1].Length -4);
        }
        /// <summary>
        /// Returns the last segment after either slash; a string with no separator is returned
        /// whole.
        /// </summary>
        public static string GetFileName(string str)
        {
            char[] ch;
            string[] fold;
            ch = new char[] { '\\', '/' };
            fold = str.Split(ch);
            return fold[fold.Length - 1];
        }
        /// <summary>
        /// Rejoins all segments but the last with backslashes, so a/b/c.txt gives a\b. The input
        /// must contain at least one separator.
        /// </summary>
        public static string GetPath(string str)
        {
            char[] ch;
            string[] fold;
            string tmp;
            ch = new char[] { '\\', '/' };
            fold = str.Split(ch);
            tmp = "";
            for (int i = 0; i < fold.Length - 2; i++)
                tmp += fold[i] + "\\";
            tmp += fold[fold.Length - 2];
            return tmp;
        }
		#endregion

		#region PRIVATE METHODES
		/// <summary>
		/// Writes month/day/year with the chosen separator and a 24-hour clock. With '-', a
		/// 15:30:00 time prints its time part as "15:30:00".
		/// </summary>
		private string FormatDateTime(System.DateTime dateTime, char separator)
		{
			string s = "MM" + separator + "dd" + separator + "yyyy HH:mm:ss";
			return dateTime.ToString(s);
		}

		/// <summary>
		/// Parses the string under the thread culture, which is en-US on the workers, and prints it
		/// with only the decimal separator replaced. "1234.50" with ',' gives "1234,50", since the
		/// default format adds no group separators.
		/// </summary>
		private string FormatDecimal(string number, char symbol)
		{
			System.Globalization.NumberFormatInfo number_format = new System.Globalization.NumberFormatInfo();
			number_format.NumberDecimalSeparator = symbol.ToString();
			return System.Convert.ToDecimal(number).ToString(number_format);
		}

		/// <summary>
		/// Same output as the string overload, for a value TextConvertThread has already parsed.
		/// </summary>
		private string FormatDecimal(decimal number, char symbol)
		{
			System.Globalization.NumberFormatInfo number_format = new System.Globalization.NumberFormatInfo();
			number_format.NumberDecimalSeparator = symbol.ToString();
			return number.ToString(number_format);
		}

		/// <summary>
		/// Scans every row of the types recordset, comparing the int in column 1 with the code, and
		/// leaves the cursor at EOF. Duplicate rows do not matter, since the result only records
		/// whether any row matched.
		/// </summary>
		private bool TypeIsSupported(int typeValue,ADODB.Recordset TypesRec)
		{
			bool res = false;
			TypesRec.MoveFirst();
			while(TypesRec.EOF == false)
			{
				object val = TypesRec.Fields[1].Value;
				if(typeValue == (int)val)
					res = true;
				TypesRec.MoveNext();
			}

			return res;
		}

		/// <summary>
		/// Returns the first supported character type in a fixed order, wide variable-length first;
		/// 0 means the list has none.
		/// </summary>
		private int GetStringTypeSupported(ADODB.Recordset TypesRec)
		{
			if( TypeIsSupported( (int)ADODB.DataTypeEnum.adVarWChar,TypesRec ) )
				return (int)ADODB.DataTypeEnum.adVarWChar;
			else if( TypeIsSupported( (int)ADODB.DataTypeEnum.adWChar,TypesRec ) )
				return (int)ADODB.DataTypeEnum.adWChar;
			else if( TypeIsSupported( (int)ADODB.DataTypeEnum.adVarChar,TypesRec ) )
				return (int)ADODB.DataTypeEnum.adVarChar;
			else if( TypeIsSupported( (int)ADODB.DataTypeEnum.adBSTR,TypesRec ) )
				return (int)ADODB.DataTypeEnum.adBSTR;
			else if( TypeIsSupported( (int)ADODB.DataTypeEnum.adLongVarChar,TypesRec ) )
				return (int)ADODB.DataTypeEnum.adLongVarChar;
			else if( TypeIsSupported( (int)ADODB.DataTypeEnum.adLongVarWChar,TypesRec ) )
				return (int)ADODB.DataTypeEnum.adLongVarWChar;
			else if( TypeIsSupported( (int)ADODB.DataTypeEnum.adChar,TypesRec ) )
				return (int)ADODB.DataTypeEnum.adChar;
			else 
				return 0;
		}

		/// <summary>
		/// Returns the code itself when it is listed. Otherwise it maps the code to a group and
		/// returns the best listed member, falling back to a character type. For example, an
		/// unlisted adSingle lands in group 4 and gives adDouble if listed, else a string type.
		/// </summary>
		private int GetSupportedType(int typeValue, ADODB.Recordset TypesRec)
		{
			if(TypeIsSupported(typeValue,TypesRec) == true)
				return typeValue;
			// wanted starts at 0, so codes outside every group fall back to a character type in
			// the same way string codes do.
			int wanted = 0;

			if(typeValue == (int)ADODB.DataTypeEnum.adBSTR || typeValue == (int)ADODB.DataTypeEnum.adChar || 
				typeValue == (int)ADODB.DataTypeEnum.adLongVarChar || typeValue == (int)ADODB.DataTypeEnum.adLongVarWChar || 
				typeValue == (int)ADODB.DataTypeEnum.adVarChar || typeValue == (int)ADODB.DataTypeEnum.adVarWChar || 
				typeValue == (int)ADODB.DataTypeEnum.adWChar)
				wanted = 0;
			if(	typeValue == (int)ADODB.DataTypeEnum.adDate || 
				typeValue == (int)ADODB.DataTypeEnum.adDBDate || 
				typeValue == (int)ADODB.DataTypeEnum.adDBTimeStamp)
				wanted = 1;
			if(typeValue == (int)ADODB.DataTypeEnum.adBoolean || typeValue == (int)ADODB.DataTypeEnum.adInteger || 
				typeValue == (int)ADODB.DataTypeEnum.adSmallInt || typeValue == (int)ADODB.DataTypeEnum.adTinyInt)
				wanted = 2;
			if(typeValue == (int)ADODB.DataTypeEnum.adDecimal || typeValue == (int)ADODB.DataTypeEnum.adNumeric)
				wanted = 3;
			if(typeValue == (int)ADODB.DataTypeEnum.adDouble || typeValue == (int)ADODB.DataTypeEnum.adSingle)
				wanted = 4;
            if (typeValue == (int)ADODB.DataTypeEnum.adUnsignedInt || typeValue == (int)ADODB.DataTypeEnum.adUnsignedSmallInt || typeValue == (int)ADODB.DataTypeEnum.adUnsignedTinyInt)
                wanted = 5;
			switch(wanted)
			{
				case 0:
					return GetStringTypeSupported(TypesRec);
				case 1:
					if( TypeIsSupported( (int)ADODB.DataTypeEnum.adDate,TypesRec ) )
						return (int)ADODB.DataTypeEnum.adDate;
					else if( TypeIsSupported( (int)ADODB.DataTypeEnum.adDBDate,TypesRec ) )
						return (int)ADODB.DataTypeEnum.adDBDate;
					else if( TypeIsSupported( (int)ADODB.DataTypeEnum.adDBTimeStamp,TypesRec ) )
						return (int)ADODB.DataTypeEnum.adDBTimeStamp;
					else
						return GetStringTypeSupported(TypesRec);
				case 2:
					if( TypeIsSupported( (int)ADODB.DataTypeEnum.adInteger,TypesRec ) )
						return (int)ADODB.DataTypeEnum.adInteger;
					else
						return GetStringTypeSupported(TypesRec);
				case 3:
					if( TypeIsSupported( (int)ADODB.DataTypeEnum.adDecimal,TypesRec ) )
						return (int)ADODB.DataTypeEnum.adDecimal;
					else if( TypeIsSupported( (int)ADODB.DataTypeEnum.adNumeric,TypesRec ) )
						return (int)ADODB.DataTypeEnum.adNumeric;
					else
						return GetStringTypeSupported(TypesRec);
				case 4:
					if( TypeIsSupported( (int)ADODB.DataTypeEnum.adDouble,TypesRec ) )
						return (int)ADODB.DataTypeEnum.adDouble;
					else
						return GetStringTypeSupported(TypesRec);
				case 5:
					if( TypeIsSupported( (int)ADODB.DataTypeEnum.adUnsignedInt,TypesRec ) )
						return (int)ADODB.DataTypeEnum.adUnsignedInt;
					else
						return GetStringTypeSupported(TypesRec);
			}
			return 0;
		}
		#endregion

		#region EXPORT RECORDSET TO EXCEL WORKSHEET
        /// <summary>
        /// Writes a recordset to a workbook: an existing file is opened and saved in place, and a
        /// missing one is created.
        /// </summary>
        public void ExportToExcel(ADODB.Recordset rs)
        {
            Cancel = false;
            if (thread == null || thread.IsAlive == false)
            {
                ChangeHandlers();
                _Source = Source;
                _Destination = Destination;
                
                Results = rs;
                thread = new Thread(new ThreadStart(this.ExportToExcelThread));
                thread.IsBackground = true;
                thread.Start();
            }
            else
                throw new DataConvertionException(143, "Convert", "Another conversion process is running!");
        }
        /// <summary>
        /// Opens or creates the workbook, picks the sheet named TableName or adds one, writes field
        /// names in row 1 and values from row 2, then saves. A caught exception goes to an alert
        /// instead of Error. Excel is then quit and each COM wrapper released whether or not the
        /// export succeeded.
        /// </summary>
        private void ExportToExcelThread()
        {
            string fileName = _Destination.Name;
            FileInfo fileInfo = new FileInfo(fileName);

            // The thread's culture is switched to en-US for the Excel calls and restored at the
            // end of the method.
            System.Globalization.CultureInfo captureCult = Thread.CurrentThread.CurrentCulture;
            System.Globalization.CultureInfo customCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            Thread.CurrentThread.CurrentCulture = customCulture;  

            Excel._Application ExcelAppl = new  Excel.ApplicationClass();
            Excel.Workbooks ExcelWorkBooks = ExcelAppl.Workbooks;
            Excel.Workbook ExcelWorkBook = null;
            Excel.Sheets ExcelSheets = null;
            Excel.Worksheet ExcelSheet = null;
            try
            {
                if (fileInfo.Exists == false)
                {
                    ExcelWorkBook = ExcelWorkBooks.Add(Missing.Value);
                }
                else
                {
                    // Missing.Value passes each optional argument as omitted; the third argument,
                    // false, opens the file read-write so Save can write it back.
                    ExcelWorkBook = ExcelWorkBooks.Open(fileName, Missing.Value, false, Missing.Value, Missing.Value, Missing.Value,
                        Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
                }
                ExcelSheets = ExcelWorkBook.Worksheets;
                // Default sheet, replaced below by a sheet whose name equals TableName, or by a
                // newly added sheet when none matches.
                ExcelSheet = (Excel.Worksheet)ExcelSheets[1];
                if (Cancel == false)
                {
                    bool newSheet = true;
                    foreach (Excel.Worksheet sheet in ExcelSheets)
                    {
                        if (sheet.Name.Equals(_Destination.TableName))
                        {
                            ExcelSheet = sheet;
                            newSheet = false;
                            break;
                        }
                    }
                    // The added sheet is created with every argument omitted and is not renamed to
                    // TableName.
                    if (newSheet)
                        ExcelSheet = (Excel.Worksheet)ExcelSheets.Add(Missing.Value, Missing.Value, Missing.Value, Missing.Value);
                    Results.MoveFirst();
                    // Excel cells are 1-based, hence o + 1: field names go in row 1 and data
                    // starts in row 2.
                    int row = 1;

                    int tcount = 0;
                    // Si <recSource.RecordCount == -1> entonces la temporal utilizada es <dynamic>
                    // El cual no soporta esta propiedad
                    // Por lo tanto hay que hacer el conteo recorriendo el recordset
                    if (Results.RecordCount != -1)
                        initbar(this, new InitProgressEventArgs(0, Results.RecordCount)); 
                    else
                    {
                        while (Results.EOF == false)
                        {
                            tcount++;
                            Results.MoveNext();
                        }
                        initbar(this, new InitProgressEventArgs(0, tcount));
                        Results.MoveFirst();
                    }
                    // Fin del manejo de total de registros
                    if (Cancel == false)
                    {
                        for (int o = 0; o < Results.Fields.Count; o++)
                        {
                            // Each Range wrapper is released right after its write instead of
                            // being held until the end.
                            Excel.Range myRange = (Excel.Range)ExcelSheet.Cells[row, o + 1];
                            myRange.Value = Results.Fields[o].Name;
                            Marshal.ReleaseComObject(myRange);
                            myRange = null;
                        }
                        row++;
                        while (Results.EOF == false)
                        {
                            for (int o = 0; o < Results.Fields.Count; o++)
                            {
                                Excel.Range myRange = (Excel.Range)ExcelSheet.Cells[row, o + 1];
                                // Every value goes through ToString under en-US before being
                                // written to its cell.
                                myRange.Value = Results.Fields[o].Value.ToString();
                                Marshal.ReleaseComObject(myRange);
                                myRange = null;
                            }
                            bary(this, new ProgressEventArgs(1));
                            Results.MoveNext();
                            row++;
                            // Cancel stops the row loop, but the workbook is still saved below
                            // with the rows written so far.
                            if (Cancel == true) break;
                        }
                    }
                }
                // A new file goes through SaveAs with exclusive access mode; an existing file is
                // saved in place.
                if (fileInfo.Exists == false)
                    ExcelWorkBook.SaveAs(fileName, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Excel.XlSaveAsAccessMode.xlExclusive, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
                else
                    ExcelWorkBook.Save();
            }
            catch (Exception e)
            {
                // Exceptions go to Common.ExMgr.Alert rather than the Error event, and cleanup
                // continues below.
                Common.ExMgr.Alert(e);
            }
            // ProgressCompleted is raised here even after a caught exception or a cancellation.
            bar(this, new EventArgs());
            // Cleanup closes the workbook without saving again, quits Excel, releases the wrappers
            // from sheet to application, drops the references and forces a collection.
            if (ExcelWorkBook != null) ExcelWorkBook.Close(false, fileName, Missing.Value); 
            ExcelAppl.Quit(); 
            if (ExcelSheet != null) Marshal.ReleaseComObject(ExcelSheet);
            if (ExcelSheets != null) Marshal.ReleaseComObject(ExcelSheets); 
            if (ExcelWorkBook != null) Marshal.ReleaseComObject(ExcelWorkBook);
            Marshal.ReleaseComObject(ExcelWorkBooks);
            Marshal.ReleaseComObject(ExcelAppl);
            ExcelSheet = null;
            ExcelSheets = null;
            ExcelWorkBook = null;
            ExcelWorkBooks = null;
            ExcelAppl = null;
            GC.Collect();

            Thread.CurrentThread.CurrentCulture = captureCult;
        }

        /// <summary>
        /// Writes a DataTable to a workbook, filling each cell from the value's ToString.
        /// </summary>
        public void ExportTableToExcel(System.Data.DataTable SourceTable)
        {
            Cancel = false;
            if (thread == null || thread.IsAlive == false)
            {
                ChangeHandlers();
                _Source = Source;
                _Destination = Destination;
                Table = SourceTable;
                thread = new Thread(new ThreadStart(this.ExportTableToExcelThread));
                thread.IsBackground = true;
                thread.Start();
            }
            else
                throw new DataConvertionException(143, "Convert", "Another conversion process is running!");
        }
        /// <summary>
        /// Differs from ExportToExcelThread in its sheet choice, save and cancel rules. An empty
        /// TableName adds a new sheet; otherwise the sheet of that name is used, or the first sheet
        /// when none matches. A cancelled run neither saves nor raises ProgressCompleted, and the
        /// finally block closes and releases Excel even when a write throws.
        /// </summary>
        private void ExportTableToExcelThread()
        {
            string fileName = _Destination.Name;
            FileInfo fileInfo = new FileInfo(fileName);

            System.Globalization.CultureInfo captureCult = Thread.CurrentThread.CurrentCulture;
            System.Globalization.CultureInfo customCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            Thread.CurrentThread.CurrentCulture = customCulture; 

            Excel._Application ExcelAppl = new Excel.ApplicationClass();
            Excel.Workbooks ExcelWorkBooks = ExcelAppl.Workbooks;
            Excel.Workbook ExcelWorkBook;
            if (fileInfo.Exists == false)
            {
                ExcelWorkBook = ExcelWorkBooks.Add(Missing.Value);
            }
            else
            {
                ExcelWorkBook = ExcelWorkBooks.Open(fileName, Missing.Value, false, Missing.Value, Missing.Value, Missing.Value,
                    Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
            }
            Excel.Worksheet ExcelSheet;
            Excel.Sheets ExcelSheets = ExcelWorkBook.Worksheets;
            // An empty TableName adds a fresh sheet. Any other name falls back to the first sheet
            // when no sheet bears it.
            if (_Destination.TableName.Equals(""))
                ExcelSheet = (Excel.Worksheet)ExcelSheets.Add(Missing.Value, Missing.Value, Missing.Value, Missing.Value);
            else
                ExcelSheet = (Excel.Worksheet)ExcelSheets[1];
            try
            {
            if (Cancel == false)
            {
                foreach (Excel.Worksheet sheet in ExcelSheets)
                {
                    if (sheet.Name.Equals(_Destination.TableName))
                    {
                        ExcelSheet = sheet;
                        break;
                    }
                }
                int row = 1;
                int totallenght = Table.Rows.Count;
                // The total is the row count; the header row is not counted as a step.
                initbar(this, new InitProgressEventArgs(0, Table.Rows.Count));
                if (Cancel == false)
                {
                    for (int o = 0; o < Table.Columns.Count; o++)
                    {
                        Excel.Range myRange = (Excel.Range)ExcelSheet.Cells[row, o + 1];
                        myRange.Value = Table.Columns[o].ColumnName;
                        Marshal.ReleaseComObject(myRange);
                        myRange = null;
                    }
                    row++;
                    bool canceled = false;
                    for (int j = 0; j < Table.Rows.Count; j++)
                    {
                        for (int o = 0; o < Table.Columns.Count; o++)
                        {
                            Excel.Range myRange = (Excel.Range)ExcelSheet.Cells[row, o + 1];
                            myRange.Value = Table.Rows[j][o].ToString();
                            Marshal.ReleaseComObject(myRange);
                            myRange = null;
                        }
                        bary(this, new ProgressEventArgs(1));
                        row++;
                        if (Cancel == true)
                        {
                            canceled = true;
                            break;
                        }
                    }
                    // A cancelled run skips saving, and the workbook is then closed without
                    // saving, so an existing file keeps its previous contents.
                    if (canceled == false)
                    {
                        // xlExcel3 is the file format given when the file is created; an existing
                        // file keeps its own format through Save.
                        if (fileInfo.Exists == false)
                            ExcelWorkBook.SaveAs(fileName, Excel.XlFileFormat.xlExcel3, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Excel.XlSaveAsAccessMode.xlExclusive, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
                        else
                            ExcelWorkBook.Save();
                        bar(this, new EventArgs());
                    }
                }
            }
            }
            finally
            {
            // Closing without saving and releasing each wrapper happen here even when a cell write
            // throws.
            ExcelWorkBook.Close(false, fileName, Missing.Value); 
            ExcelAppl.Quit(); 
            Marshal.ReleaseComObject(ExcelSheet);
            Marshal.ReleaseComObject(ExcelSheets); 
            Marshal.ReleaseComObject(ExcelWorkBook);
            Marshal.ReleaseComObject(ExcelWorkBooks);
            Marshal.ReleaseComObject(ExcelAppl);
            ExcelSheet = null;
            ExcelSheets = null;
            ExcelWorkBook = null;
            ExcelWorkBooks = null;
            ExcelAppl = null;
            GC.Collect();
            }

            Thread.CurrentThread.CurrentCulture = captureCult;
        }


        /// <summary>
        /// Writes the named columns of each row to a workbook, in ColumnNames order, with the names
        /// as the header row.
        /// </summary>
        public void ExportRowsToExcel(DataRow[] SourceRows, string[] Columns)
        {
            Cancel = false;
            if (thread == null || thread.IsAlive == false)
            {
                ChangeHandlers();
                _Source = Source;
                _Destination = Destination;
                RowArray = SourceRows;
                ColumnNames = Columns;
                thread = new Thread(new ThreadStart(this.ExportRowsToExcelThread));
                thread.IsBackground = true;
                thread.Start();
            }
            else
                throw new DataConvertionException(143, "Convert", "Another conversion process is running!");
        }
        /// <summary>
        /// Same sheet choice, save and cancel rules as ExportTableToExcelThread, reading values by
        /// column name from each row.
        /// </summary>
        private void ExportRowsToExcelThread()
        {
            string fileName = _Destination.Name;
            FileInfo fileInfo = new FileInfo(fileName);

            System.Globalization.CultureInfo captureCulture = Thread.CurrentThread.CurrentCulture;
            System.Globalization.CultureInfo customCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            Thread.CurrentThread.CurrentCulture = customCulture; 

            Excel._Application ExcelAppl = new Excel.ApplicationClass();
            Excel.Workbooks ExcelWorkBooks = ExcelAppl.Workbooks;
            Excel.Workbook ExcelWorkBook;
            if (fileInfo.Exists == false)
            {
                ExcelWorkBook = ExcelWorkBooks.Add(Missing.Value);
            }
            else
            {
                ExcelWorkBook = ExcelWorkBooks.Open(fileName, Missing.Value, false, Missing.Value, Missing.Value, Missing.Value,
                    Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
            }
            Excel.Worksheet ExcelSheet;
            Excel.Sheets ExcelSheets = ExcelWorkBook.Worksheets;
            if (_Destination.TableName.Equals(""))
                ExcelSheet = (Excel.Worksheet)ExcelSheets.Add(Missing.Value, Missing.Value, Missing.Value, Missing.Value);
            else
                ExcelSheet = (Excel.Worksheet)ExcelSheets[1];
            if (Cancel == false)
            {
                foreach (Excel.Worksheet sheet in ExcelSheets)
                {
                    if (sheet.Name.Equals(_Destination.TableName))
                    {
                        ExcelSheet = sheet;
                        break;
                    }
                }
                int row = 1;
                int totalsize = RowArray.Length;
                initbar(this, new InitProgressEventArgs(0, RowArray.Length));
                if (Cancel == false)
                {
                    for (int i = 0; i < ColumnNames.Length; i++)
                    {
                        Excel.Range myRange = (Excel.Range)ExcelSheet.Cells[row, i + 1];
                        myRange.Value = ColumnNames[i];
                        Marshal.ReleaseComObject(myRange);
                        myRange = null;
                    }
                    row++;
                    bool canceled = false;
                    for (int j = 0; j < RowArray.Length; j++)
                    {
                        for (int o = 0; o < ColumnNames.Length; o++)
                        {
                            Excel.Range myRange = (Excel.Range)ExcelSheet.Cells[row, o + 1];
                            // Values are looked up by name, so every entry of ColumnNames must be
                            // a column of each row's table.
                            myRange.Value = RowArray[j][ColumnNames[o]].ToString();
                            Marshal.ReleaseComObject(myRange);
                            myRange = null;
                        }
                        bary(this, new ProgressEventArgs(1));
                        row++;
                        if (Cancel == true)
                        {
                            canceled = true;
                            break;
                        }
                    }
                    if (canceled == false)
                    {
                        if (fileInfo.Exists == false)
                            ExcelWorkBook.SaveAs(fileName, Excel.XlFileFormat.xlExcel3, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Excel.XlSaveAsAccessMode.xlExclusive, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
                        else
                            ExcelWorkBook.Save();
                        bar(this, new EventArgs());
                    }
                }
            }
            ExcelWorkBook.Close(false, fileName, Missing.Value);
            ExcelAppl.Quit(); 
            Marshal.ReleaseComObject(ExcelSheet); 
            Marshal.ReleaseComObject(ExcelSheets);
            Marshal.ReleaseComObject(ExcelWorkBook);
            Marshal.ReleaseComObject(ExcelWorkBooks);
            Marshal.ReleaseComObject(ExcelAppl);
            ExcelSheet = null;
            ExcelSheets = null;
            ExcelWorkBook = null;
            ExcelWorkBooks = null;
            ExcelAppl = null;
            GC.Collect();

            Thread.CurrentThread.CurrentCulture = captureCulture;

        }
		#endregion

		#region EXPORT RECORDSET TO DATABASE


		/// <summary>
		/// Appends the rows of a recordset to the table named by Destination.TableName over
		/// Destination.ConnectionString.
		/// </summary>
		public void ExportRecordset(ADODB.Recordset rs)
		{
			Cancel = false;
			if(thread == null || thread.IsAlive==false)
			{
                ChangeHandlers();
				_Source = Source;
				_Destination = Destination;
				Results = rs;
                thread = new Thread(new ThreadStart(this.ExportRecordsetThread));
				thread.IsBackground = true;
				thread.Start();
			}
			else
				throw new DataConvertionException(143,"Convert","Another conversion process is running!");
		}

		/// <summary>
		/// Opens the destination connection and the destination table as an updatable cursor, then
		/// performs AddNew and Update for each source row. Fields are copied either through the
		/// Destination's column mapping or by position. It is used both by ExportRecordset and
		/// inline by ConvertThread.
		/// </summary>
		private void ExportRecordsetThread()
		{
			ADODB.Recordset recSource = Results;
			ADODB.Connection Connector;
			ADODB.Recordset rs;
			Type tConnection = typeof(ADODB.Connection);
			Type trecordset = typeof(ADODB.Recordset);
			// Activator.CreateInstance on the interop type creates the ADO COM object.
			Connector =(ADODB.Connection)Activator.CreateInstance(tConnection);
			rs = (ADODB.Recordset)Activator.CreateInstance(trecordset);
			try
			{
				// A connection failure reports code 113 with the exception's own Source as the
				// context label.
				Connector.Open( _Destination.ConnectionString,"","",-1);
			}
			catch(Exception e)
			{
				error(this, new ErrorArgs(113,e.Source,e.Message));
				return;
			}
			if(Cancel)
				return;
			// A null TableName passes this check; only an empty name is rejected, with code 120.
			if(_Destination.TableName != null && _Destination.TableName.Length == 0)
			{
				error(this, new ErrorArgs(120,"Export","Table name can not be empty."));
				if(Connector != null) Connector.Close();
				return;
			}
			bool UseKey = false;
			try
			{
				// Brackets quote the table name so names containing spaces can be opened; -1
				// leaves the command type unspecified for ADO to work out.
				rs.Open(
					"[" + _Destination.TableName + "]",
					Connector,	
					ADODB.CursorTypeEnum.adOpenDynamic,
					ADODB.LockTypeEnum.adLockOptimistic,
					-1
					);
			}
			catch(Exception e)
			{
				error(this,new ErrorArgs(137,"Data transfer","Error opening destination table!\nNative errors: " + e.Message + "\n"
					+ GetError(Connector)));
				if(Connector != null) Connector.Close();
				return;
			}
			if(Cancel)
			{
				if(rs != null)
					rs.Close();
				if(Connector != null) 
					Connector.Close();
				return;
			}			
			// UseKey is false here, so the cursor is not moved before AddNew.
			if(UseKey)
				if((rs.BOF && rs.EOF) == false)
					rs.MoveLast();

			// An empty source still drives a full progress bar: ten steps against a total of ten,
			// then completion.
			if(recSource.EOF && recSource.BOF)
			{
				initbar(this, new InitProgressEventArgs(0, 10) );
				for(int i = 0 ; i < 10 ; i++)
					bary(this, new ProgressEventArgs(1));
				bar(this, new EventArgs());
				return;
			}
			recSource.MoveFirst();
			// RecordCount is -1 when the cursor type cannot report it; the rows are then counted
			// by walking and the cursor is rewound.
			if(recSource.RecordCount != -1)
				initbar(this, new InitProgressEventArgs(0, recSource.RecordCount));
			else
			{
				int count=0;
				while(recSource.EOF == false)
				{
					count ++;
					recSource.MoveNext();
				}
				initbar(this, new InitProgressEventArgs(0, count));
				recSource.MoveFirst();
			}
			if(Cancel)
			{
				if(rs !=null)
					rs.Close();
				if(Connector != null) Connector.Close();
				return;
			}
			while(recSource.EOF == false)
			{
				try
				{
					rs.AddNew(Missing.Value, Missing.Value);
					// With a mapping, only the Email, Name and URL source fields are copied, into
					// the destination fields named by the mapping values. Email is always written;
					// Name and URL are written only when mapped to a non-empty name. Without a
					// mapping, fields are copied by position, so the destination needs at least as
					// many fields in the same order.
					if(_Destination.ColumnsMapping.Count !=0) 
					{
						string email = Destination.ColumnsMapping["Email"].ToString();
						string name = Destination.ColumnsMapping["Name"].ToString();
						string url = Destination.ColumnsMapping["URL"].ToString();
						rs.Fields[email].Value = recSource.Fields["Email"].Value;
						if(name.Length > 0) rs.Fields[name].Value = recSource.Fields["Name"].Value;
						if(url.Length > 0) rs.Fields[url].Value = recSource.Fields["URL"].Value;
					}
					else
					{
						for(int i = 0; i < recSource.Fields.Count; i ++)
							rs.Fields[i].Value = recSource.Fields[i].Value;
					}
					// Update commits each row at once. A failure stops the run with code 124 and
					// ADO's error list, and the rows inserted before it stay in the table.
					rs.Update(Missing.Value,Missing.Value);
				}
				catch(Exception e)
				{
					error(this, new ErrorArgs(124,"Data transfer","Error inserting data.\nNative errors: " + e.Message + "\n" + GetError(Connector)));
					return;
				}
				// One progress step per inserted row, raised after the source cursor moves.
				recSource.MoveNext();
				bary(this, new ProgressEventArgs(1));
				if(Cancel)
				{
					if(rs !=null)
						rs.Close();
					if(Connector != null) Connector.Close();
					return;
				}
			}
			if(rs != null)
				rs.Close();
			if(Connector != null) Connector.Close();
			bar(this, new EventArgs());
		}
		#endregion

		#region EXPORT A DATATABLE TO DATABASE
		/// <summary>
		/// Appends every row of a DataTable to the destination table, copying columns by position.
		/// </summary>
		public void ExportTable(System.Data.DataTable ExportedTable)
		{
			Cancel = false;
			if(thread == null || thread.IsAlive==false)
			{
				ChangeHandlers();
				_Source = Source;
				_Destination = Destination;
				Table = ExportedTable;
                thread = new Thread(new ThreadStart(this.ExportTableThread));
				thread.IsBackground = true;
				thread.Start();
			}
			else
				throw new DataConvertionException(143,"Convert","Another conversion process is running!");
		}

		/// <summary>
		/// Same flow as ExportRecordsetThread, but opens a static cursor with adCmdTable and an
		/// unbracketed table name. The total comes from the DataTable, so there is no counting
		/// pass.
		/// </summary>
		private void ExportTableThread()
		{
			ADODB.Connection Connector;
			ADODB.Recordset rs;
			Type tConnection = typeof(ADODB.Connection);
			Type trecordset = typeof(ADODB.Recordset);
			Connector =(ADODB.Connection)Activator.CreateInstance(tConnection);
			rs = (ADODB.Recordset)Activator.CreateInstance(trecordset);
			try
			{
				Connector.Open(_Destination.ConnectionString,"","",-1);
			}
			catch(Exception e)
			{
				error(this,new ErrorArgs(113,e.Source,e.Message));
				return;
			}
			if(Cancel)
				return;
			if(_Destination.TableName != null && _Destination.TableName.Length == 0)
			{
				error(this,new ErrorArgs(120,"Export","Table name can not be empty."));
				if(Connector != null) Connector.Close();
				return;
			}
			bool UseKey = false;
			try
			{
				rs.Open(
					_Destination.TableName,
					Connector,	
					ADODB.CursorTypeEnum.adOpenStatic,
					ADODB.LockTypeEnum.adLockOptimistic,
					(int)ADODB.CommandTypeEnum.adCmdTable
					);
			}
			catch(Exception e)
			{
				error(this,new ErrorArgs(137,"Data transfer","Error opening destination table!\nNative errors: " + e.Message + "\n"
					+ GetError(Connector)));
				if(Connector != null) Connector.Close();
				return;
			}
			if(Cancel)
			{
				if(rs != null)
					rs.Close();
				if(Connector != null) 
					Connector.Close();
				return;
			}			
			if(UseKey)
				if((rs.BOF && rs.EOF) == false)
					rs.MoveLast();

			if(Table.Rows.Count == 0)
			{
				initbar(this, new InitProgressEventArgs(0, 10) );
				for(int i = 0 ; i < 10 ; i++)
					bary(this, new ProgressEventArgs(1));
				bar(this, new EventArgs());
				return;
			}

			initbar(this, new InitProgressEventArgs(0, Table.Rows.Count));
			if(Cancel)
			{
				if(rs !=null)
					rs.Close();
				if(Connector != null) Connector.Close();
				return;
			}
			for(int i=0; i<Table.Rows.Count; i++)
			{
				try
				{
					rs.AddNew(Missing.Value, Missing.Value);
					// Column j of the row goes to field j of the destination, so the two column
					// orders must line up.
					for(int j=0; j<Table.Columns.Count; j++)
						rs.Fields[j].Value = Table.Rows[i][j];
					rs.Update(Missing.Value,Missing.Value);
				}
				catch(Exception e)
				{
					error(this, new ErrorArgs(124,"Data transfer","Error inserting data.\nNative errors: " + e.Message + "\n" + GetError(Connector)));
					return;
				}
				bary(this, new ProgressEventArgs(1));
				if(Cancel)
				{
					if(rs !=null)
						rs.Close();
					if(Connector != null) Connector.Close();
					return;
				}
			}
			if(rs != null)
				rs.Close();
			if(Connector != null) Connector.Close();
			bar(this, new EventArgs());
		}
		#endregion

		#region EXPORT A ARRAY OF ROWS TO DATABASE
		/// <summary>
		/// Appends the chosen columns of each row to the destination table.
		/// </summary>
		public void ExportRowArray(DataRow[] ExportedRows, string[] columnNames)
		{
			Cancel = false;
			if(thread == null || thread.IsAlive==false)
			{
				ChangeHandlers();
				_Source = Source;
				_Destination = Destination;
				RowArray = ExportedRows;
				ColumnNames = columnNames;
                thread = new Thread(new ThreadStart(this.ExportRowArrayThread));
				thread.IsBackground = true;
				thread.Start();
			}
			else
				throw new DataConvertionException(143,"Convert","Another conversion process is running!");
		}

		/// <summary>
		/// Same flow as ExportTableThread; the column named ColumnNames[j] goes to destination
		/// field j, so the names fix the order.
		/// </summary>
		private void ExportRowArrayThread()
		{
			ADODB.Connection Connector;
			ADODB.Recordset rs;
			Type tConnection = typeof(ADODB.Connection);
			Type trecordset = typeof(ADODB.Recordset);
			Connector =(ADODB.Connection)Activator.CreateInstance(tConnection);
			rs = (ADODB.Recordset)Activator.CreateInstance(trecordset);
			try
			{
				Connector.Open(_Destination.ConnectionString,"","",-1);
			}
			catch(Exception e)
			{
				error(this,new ErrorArgs(113,e.Source,e.Message));
				return;
			}
			if(Cancel)
				return;
			if(_Destination.TableName != null && _Destination.TableName.Length == 0)
			{
				error(this,new ErrorArgs(120,"Export","Table name can not be empty."));
				if(Connector != null) Connector.Close();
				return;
			}
			bool UseKey = false; 
			try
			{
				rs.Open(
					_Destination.TableName,
					Connector,	
					ADODB.CursorTypeEnum.adOpenStatic,
					ADODB.LockTypeEnum.adLockOptimistic,
					(int)ADODB.CommandTypeEnum.adCmdTable
					);
			}
			catch(Exception e)
			{
				error(this,new ErrorArgs(137,"Data transfer","Error opening destination table!\nNative errors: " + e.Message + "\n"
					+ GetError(Connector)));
				if(Connector != null) Connector.Close();
				return;
			}
			if(Cancel)
			{
				if(rs != null)
					rs.Close();
				if(Connector != null) 
					Connector.Close();
				return;
			}			
			if(UseKey)
				if((rs.BOF && rs.EOF) == false)
					rs.MoveLast();

			if(RowArray.Length == 0)
			{
				initbar(this, new InitProgressEventArgs(0, 10) );
				for(int i = 0 ; i < 10 ; i++)
					bary(this, new ProgressEventArgs(1));
				bar(this, new EventArgs());
				return;
			}

			initbar(this, new InitProgressEventArgs(0, RowArray.Length));
			if(Cancel)
			{
				if(rs !=null)
					rs.Close();
				if(Connector != null) Connector.Close();
				return;
			}
			for(int i=0; i<RowArray.Length; i++)
			{
				try
				{
					rs.AddNew(Missing.Value, Missing.Value);
					object[] oArray = RowArray[i].ItemArray;
					// Values are read by name and written by position.
					for(int j=0; j<ColumnNames.Length; j++)
						rs.Fields[j].Value = RowArray[i][ColumnNames[j]];
					rs.Update(Missing.Value,Missing.Value);
				}
				catch(Exception e)
				{
					error(this, new ErrorArgs(124, "Data transfer", "Error inserting data.\nNative errors: " + e.Message + "\n" + GetError(Connector)));
					return;
				}
				bary(this, new ProgressEventArgs(1));
				if(Cancel)
				{
					if(rs !=null)
						rs.Close();
					if(Connector != null) Connector.Close();
					return;
				}
			}
			if(rs != null)
				rs.Close();
			if(Connector != null) Connector.Close();
			bar(this, new EventArgs());
		}
		#endregion

		#region IMPORT RECORDSET
		/// <summary>
		/// Runs on the caller's thread and returns an open server-side recordset over the whole
		/// table. The connection is not closed here, because the recordset still reads through it.
		/// It also clears Cancel, dropping any pending cancellation.
		/// </summary>
		public ADODB.Recordset ImportRecordset(DataSource source)
		{
			Cancel = false; 
			// A null argument falls back to the snapshot taken by the last started transfer.
			if(source==null) source = _Source;
			ADODB.Connection Connector;
			Type tConnection = typeof(ADODB.Connection);
			Connector =(ADODB.Connection)Activator.CreateInstance(tConnection);
			if(source !=null)
			{
				try
				{
                    // With a server-side cursor, rows are fetched from the source as the recordset
                    // is read.
                    Connector.CursorLocation = ADODB.CursorLocationEnum.adUseServer;
					Connector.Open(source.ConnectionString, "", "", -1);
				}
				catch(Exception e)
				{
					throw new DataConvertionException(124, "Import data", "Error connecting to data source.\nNative errors: " 
						+ e.Message + "\n" + GetError(Connector));
				}
			}

			if(Cancel)
			{
				if(Connector != null)
					Connector.Close();
				return null;
			}
			// Checked after connecting: a null or blank TableName throws ApplicationException
			// rather than DataConvertionException.
			if(source.TableName == null || source.TableName.Trim() != null &&  source.TableName.Trim().Length==0)
				throw new ApplicationException("Table name not specified!");
			try
			{
				object rAffected;
				return Connector.Execute(source.TableName, out rAffected, (int)ADODB.CommandTypeEnum.adCmdTable);
			}
			catch(Exception e)
			{
				// Failures are rethrown as DataConvertionException code 124 with ADO's error list
				// appended.
				if(Connector != null)
					Connector.Close();
				throw new DataConvertionException(124, "Import data", "Error to retrieve data.\nNative errors: " 
					+ e.Message + "\n" + GetError(Connector));
			}
		}
        /// <summary>
        /// Same as the overload above, but runs a free SQL command with a forward-only, read-only
        /// cursor, so the result can be read once from start to end.
        /// </summary>
        public ADODB.Recordset ImportRecordset(DataSource source, string command)
        {
            Cancel = false;
            if (source == null) source = _Source;
            ADODB.Connection Connector;
            Type tConnection = typeof(ADODB.Connection);
            Connector = (ADODB.Connection)Activator.CreateInstance(tConnection);
            if (source != null)
            {
                try
                {
                    Connector.CursorLocation = ADODB.CursorLocationEnum.adUseServer;
                    Connector.Open(source.ConnectionString, "", "", -1);
                }
                catch (Exception e)
                {
                    throw new DataConvertionException(124, "Import data", "Error connecting to data source.\nNative errors: "
                        + e.Message + "\n" + GetError(Connector));
                }
            }

            if (Cancel)
            {
                if (Connector != null)
                    Connector.Close();
                return null;
            }
            try
            {
                ADODB.Recordset tempRec = new ADODB.Recordset();
                tempRec.Open(command, Connector, ADODB.CursorTypeEnum.adOpenForwardOnly, ADODB.LockTypeEnum.adLockReadOnly, (int)ADODB.CommandTypeEnum.adCmdText);
                return tempRec;

            }
            catch (Exception e)
            {
                if (Connector != null)
                    Connector.Close();
                throw new DataConvertionException(124, "Import data", "Error to retrieve data.\nNative errors: "
                    + e.Message + "\n" + GetError(Connector));
            }
        }
        /// <summary>
        /// Removes the qualifier from a value whose trimmed form starts with it and whose next
        /// qualifier is its last character. With '"', a padded "ab" gives ab, while "a"b" is
        /// returned unchanged because its second qualifier is not last. Values left unchanged keep
        /// their surrounding spaces.
        /// </summary>
        private string LeaveCommas(string str,bool HaveTextQualifier,char TextQualifier)
		{
			string val;
			val = "";
			if(HaveTextQualifier && str.Trim().IndexOf(TextQualifier) == 0 && str.Trim().IndexOf(TextQualifier,1) == str.Trim().Length - 1)
			{
				val = str.Trim().Remove(0,1);
				val = val.Remove(val.Length -1,1);
				return val;
			}
			else
				return str;
		}
		#endregion

		#region IMPORT TEXT
		public ADODB.Recordset ImportText()
		{
			Cancel = false;
            if (thread == null || thread.IsAlive == false)
            {
                ChangeHandlers();
                _Source = Source;
                _Destination = Destination;
                thread = new Thread(new ThreadStart(this.ImportTextThread));
                thread.IsBackground = true;
                thread.Start();
            }
            else
                throw new DataConvertionException(143, "Convert", "Another conversion process is running!");
            // Join has no timeout, so the caller blocks until the import finishes, fails or is
            // cancelled.
            thread.Join();
			return Results;
		}

		/// <summary>
		/// Splits on a regex built from the delimiter; spaces have no special meaning in a pattern,
		/// so a run of spaces matches literally. Two spaces split "a", three spaces and "b" into
		/// "a" and " b". Pieces equal to the delimiter are dropped.
		/// </summary>
		private string[] SplitString(string Delimiter, string input)
		{
			Regex delim = new Regex(Delimiter);
			string[] array = delim.Split(input);
			ArrayList list = new ArrayList();
			foreach(string _s in array)
			{
				if(_s != Delimiter) list.Add(_s);
			}
			return (string[])list.ToArray(typeof(String));
		}
		/// <summary>
		/// Reads one record. The first empty line is treated as end of data. When the last field
		/// opens a text qualifier but does not close it, the following lines are appended, without
		/// the line break, until it closes or the file ends. A last field that is blank after
		/// trimming is returned as it is.
		/// </summary>
		private string[] GetRaw(TextFormat format, ref StreamReader rd)
		{
			string ln = rd.ReadLine();
			if( ( ln == null ) || (ln != null && ln.Length == 0) )
				return null;
			string newLn;
			string[] strArray;
			if(format.FixedWidth)
			{
				string delim = "";
				for(int i = 0; i < format.Width; i++)
				{
					delim += " ";
				}
				strArray = SplitString(delim, ln);
			}
			else
			{
				// Split keeps empty fields, so a,,b with ',' yields three fields.
				strArray= ln.Split(format.FieldSeparator);
			}
			if(format.HaveTextQualifier)
			{
				string valuecomp = strArray[strArray.Length - 1].Trim();
				// Loops while the last field starts with the qualifier but does not end with it,
				// re-splitting the joined text after each appended line.
				while(valuecomp.Length > 0 && valuecomp[0] == format.TextQualifier && valuecomp[valuecomp.Length - 1] != format.TextQualifier)
				{
					newLn = rd.ReadLine();
					if(newLn == null)
						return strArray;
					ln += newLn;
					if(format.FixedWidth)
					{
						string delim = "";
						for(int i = 0; i < format.Width; i++)
						{
							delim += " ";
						}
						strArray = SplitString(delim, ln);
					}
					else
					{
						strArray= ln.Split(format.FieldSeparator);
					}
					valuecomp = strArray[strArray.Length - 1].Trim();
				}
			}
			return strArray;
		}
		/// <summary>
		/// Imports the text file named by _Source into the table of _Destination. A first pass
		/// checks that the file has a record. A second pass takes the field count from the first
		/// record, skips a header if the format has one, and inserts each row, converting values to
		/// the destination field types. The filled recordset is left in Results.
		/// </summary>
		private void ImportTextThread()
		{
			// en-US on this worker fixes how DateTime.Parse and int.Parse in ConvertTo read
			// values.
			System.Globalization.CultureInfo customCulture = new System.Globalization.CultureInfo("en-US");
			Thread.CurrentThread.CurrentCulture = customCulture;
			string fileName = _Source.Name;
			TextFormat format = _Source.txtFormat;
			if(format == null) 
			{
				error(this, new ErrorArgs(105,"ExportToText","Text format is missing"));
				return;
			}
			if(Cancel)
				return;
			StreamReader rd;
			string rawValue;
			char[] Separator = new char[1];
			Separator[0] = format.FieldSeparator;
			try
			{
				// true lets StreamReader detect the encoding from a byte order mark.
				rd = new StreamReader(fileName, true);
			}
			catch(Exception)
			{
				error(this, new ErrorArgs(124, "Text import", "Error opening source file. Please verify if file exists or access permissions."));
				return;
			}
			if(Cancel)
			{
				if(rd != null)
					rd.Close();
				return;
			}
			string [] Cells;
			int nLines = 0;
			int maxLength = 0;
			// First pass over at most 100 records, measuring the longest field; an empty first
			// record ends the import with code 124.
			for(int j = 0; j < 100; j++)
			{
				Cells = GetRaw(format, ref rd);
				if(Cells != null)
				{
					foreach ( string value in Cells )
					{
						rawValue = value;
						if(maxLength < rawValue.Length)
							maxLength = rawValue.Length;
					}
				}
				else if(j == 0)
				{
					error(this, new ErrorArgs(124, "Text import","Invalid file format or file is empty!"));
					if(rd != null)
						rd.Close();
					return;
				}
				else
					break;
				if(Cancel)
				{
					if(rd != null)
						rd.Close();
					return;
				}
			}
			// The file is reopened so the import starts again from its first line.
			rd.Close();
			rd = new StreamReader(fileName, true);
			ADODB.Connection Connector;
			try
			{
				Type tConnection = typeof(ADODB.Connection);
				Connector =(ADODB.Connection)Activator.CreateInstance(tConnection);
			}
			catch(Exception)
			{
				error(this, new ErrorArgs(124,"Text import", "Error creating connection object. Please verify if ADO library is installed."));
				if(rd != null)
					rd.Close();
				return;
			}
			if(Cancel)
			{
				if(rd != null) rd.Close();
				return;
			}
			ADODB.Recordset rs;
			try
			{
				Type trecordset = typeof(ADODB.Recordset);
				rs = (ADODB.Recordset)Activator.CreateInstance(trecordset);
			}
			catch(Exception)
			{
				error(this, new ErrorArgs(124, "Text import", "Error creating recordset object. Please verify if ADO library is installed."));
				if(rd != null)
					rd.Close();
				return;
			}
			if(Cancel)
			{
				if(rd != null) rd.Close();
				return;
			}
			try
			{
				// The connection string and table come from _Destination; only the file name and
				// format come from _Source.
				Connector.Open( _Destination.ConnectionString,"","",-1);
			}
			catch(Exception)
			{
				error(this, new ErrorArgs(113, "Text import", "Error connecting to database. Please verify if connection string is correct or datasource exists."));
				if(rd != null)
					rd.Close();
				return;
			}
			if(Cancel)
			{
				if(rd != null)
					rd.Close();
				if(Connector != null) Connector.Close();
				return;
			}
			if(Cancel)
			{
				if(rd != null)
					rd.Close();
				if(Connector != null) Connector.Close();
				return;
			}
			if(_Destination.TableName != null && _Destination.TableName.Length == 0)
			{
				error(this, new ErrorArgs(120, "Export", "Table name can not be empty."));
				if(rd != null)
					rd.Close();
				if(Connector != null) Connector.Close();
				return;
			}
			if(Cancel)
			{
				if(rd != null)
					rd.Close();
				if(Connector != null) Connector.Close();
				return;
			}
			// UseKey turns on typed conversion: each value is parsed by ConvertTo for its
			// destination field type, and empty values leave the field unset.
			bool UseKey = true;
			Cells = GetRaw(format, ref rd);
			if(Cells == null)
			{
				error(this, new ErrorArgs(124, "Text import","File is empty or invalid file format!"));
				if(rd != null)
					rd.Close();
				if(Connector != null) Connector.Close();
				return;
			}
			if(Cancel)
			{
				if(rd != null)
					rd.Close();
				if(Connector != null) Connector.Close();
				return;
			}
			// The first record's field count fixes how many fields every row fills; extra fields
			// in later rows are ignored, and missing ones are left unset.
			int sizer =  Cells.GetLength(0);
			// With a header line, the first record only supplied the count, and the next record
			// becomes the first data row.
			if(format.IncludeFieldName)
				Cells = GetRaw(format, ref rd);
			try
			{
				rs.Open(
					_Destination.TableName,
					Connector,	
					ADODB.CursorTypeEnum.adOpenStatic,
					ADODB.LockTypeEnum.adLockOptimistic, 
					-1
					);
			}
			catch(Exception e)
			{
				error(this, new ErrorArgs(124, "Text import", "Error opening destination table.\nNative error: " + e.Message));
				if(rd != null)
					rd.Close();
				if(Connector != null) 
					Connector.Close();
				return;
			}
			if(Cancel)
			{
				if(rd != null)
					rd.Close();
				if(rs != null)
					rs.Close();
				if(Connector != null) 
					Connector.Close();
				return;
			}
			// The progress total is an estimate: file size divided by the character count of the
			// first data row without separators, minus one for a header. A 1000-byte file whose
			// first row holds "ab" and "cd" gives 1000 / 4 - 1 = 249 with a header.
			FileInfo fileinf = new FileInfo(fileName);
			int calcedLength = 0;
			int totalLenght = 0;
			int cont = 0;
			// Cells is null only when a header line has no data row after it.
			if(Cells != null)
			{
				string calcLength ="";
				foreach(string calCell in Cells)
					calcLength +=calCell;
				calcedLength = calcLength.Length;
				if(format.IncludeFieldName)
					totalLenght = ((int)fileinf.Length / calcedLength) - 1;
				else
					totalLenght = ((int)fileinf.Length / calcedLength);
				initbar(this, new InitProgressEventArgs(0, totalLenght));
			}
			else
			{
				String str;
				// A header with nothing after it imports no rows and reports ten steps against a
				// total of ten; any further line, even a blank one, is reported as a bad format.
				str = rd.ReadLine();
				if(str == null)
				{
					rd.Close();
					initbar(this, new InitProgressEventArgs(0, 10) );
					for(int i = 0 ; i < 10 ; i++)
						bary(this, new ProgressEventArgs(1));
					bar(this, new EventArgs());
					Results = rs;
					return;
				}			
				else
				{
					error(this, new ErrorArgs(124, "Text import","Invalid file format!"));
					if(rd != null)
						rd.Close();
					if(rs != null)
						rs.Close();
					if(Connector != null) Connector.Close();
					return;
				}
			}                
			if(Cancel)
			{
				if(rd != null)
					rd.Close();
				if(rs != null)
					rs.Close();
				if(Connector != null) Connector.Close();
				return;
			}
			// MoveLast positions the cursor on the last existing row before AddNew.
			if(UseKey)
				if((rs.BOF && rs.EOF) == false)
					rs.MoveLast();
			try
			{
				// The first data row is inserted here, before the loop, because its cells were
				// already read above.
				rs.AddNew(Missing.Value, Missing.Value);
				for(int i = 0; i < sizer; i++)
				{
					if(i < Cells.Length)
					{
						if(UseKey == false)
							rs.Fields[i].Value = LeaveCommas(Cells[i], format.HaveTextQualifier, format.TextQualifier);
						else
						{
							string element = LeaveCommas(Cells[i], format.HaveTextQualifier, format.TextQualifier);
							if(element != null && element.Length != 0)
								rs.Fields[i].Value=ConvertTo(rs.Fields[i].Type, element);
						}
					}
				}
				rs.Update(Missing.Value,Missing.Value);
			}
			catch(Exception e)
			{
				error(this, new ErrorArgs(124, "Text import", "Error inserting raw.\nNative error: " + e.Message + "\n" + GetError(Connector)
					+ "\nPlease check if the format is correct"));
				if(rd != null)
					rd.Close();
				if(rs != null)
					rs.Close();
				if(Connector != null) 
					Connector.Close();
				return;
			}
			if(Cancel)
			{
				if(rd != null)
					rd.Close();
				if(rs != null)
					rs.Close();
				if(Connector != null) Connector.Close();
				return;
			}
			// Steps stop at the estimated total so the bar never passes it; the loop after the
			// file ends tops up any shortfall.
			if(cont < totalLenght)
				bary(this, new ProgressEventArgs(1));
			cont++;
			for(;;)
			{
				Cells = GetRaw(format, ref rd);
				if(Cells == null)
				{
					rd.Close();
					break;
				}
				try
				{
					rs.AddNew(Missing.Value, Missing.Value);
					for(int i = 0; i < sizer; i++)
					{
						if(i < Cells.Length)
						{
							if(UseKey == false)
								rs.Fields[i].Value = LeaveCommas(Cells[i], format.HaveTextQualifier, format.TextQualifier);
							else 
							{
								string element = LeaveCommas(Cells[i], format.HaveTextQualifier, format.TextQualifier);
								if(element != null && element.Length != 0)
									rs.Fields[i].Value=ConvertTo(rs.Fields[i].Type, element);
							}
						}
					}
					rs.Update(Missing.Value,Missing.Value);
				}
				catch(Exception e)
				{
					error(this, new ErrorArgs(124,"Text import","Error inserting raw.\nNative error: " + e.Message + "\n" + GetError(Connector)
						+ "\nPlease check if the format is correct"));
					if(rd != null)
						rd.Close();
					if(rs != null)
						rs.Close();
					if(Connector != null) 
						Connector.Close();
					return;
				}
				if(Cancel)
				{
					if(rd != null)
						rd.Close();
					if(rs != null)
						rs.Close();
					if(Connector != null) 
						Connector.Close();
					return;
				}
				if(cont < totalLenght)
					bary(this, new ProgressEventArgs(1));
				cont++;
			}
			// If the estimate was above the number of rows read, the remaining steps are reported
			// now so the bar reaches its total before completion.
			while(cont < totalLenght)
			{
				bary(this, new ProgressEventArgs(1));
				cont++;
				if(Cancel)
				{
					if(rd != null)
						rd.Close();
					if(rs != null)
						rs.Close();
					if(Connector != null) 
						Connector.Close();
					return;
				}
			}

			bar(this, new EventArgs());
			// The recordset and its connection are left open for the caller: ImportText returns
			// it, and ConvertThread closes it.
			Results = rs;
			if(rd != null)
				rd.Close();
		}

		/// <summary>
		/// Turns one text field into a value for an ADO field of the given type. A parse failure
		/// becomes code 142 naming the offending string, and types outside the listed cases give
		/// null.
		/// </summary>
		private object ConvertTo(ADODB.DataTypeEnum typeValue, string Value)
		{
			switch(typeValue)
			{
				case ADODB.DataTypeEnum.adBSTR:
				case ADODB.DataTypeEnum.adChar:
				case ADODB.DataTypeEnum.adLongVarChar:
				case ADODB.DataTypeEnum.adLongVarWChar:
				case ADODB.DataTypeEnum.adVarChar:
				case ADODB.DataTypeEnum.adVarWChar:
				case ADODB.DataTypeEnum.adWChar:
					return Value;
				case ADODB.DataTypeEnum.adDate:
				case ADODB.DataTypeEnum.adDBDate:		
				case ADODB.DataTypeEnum.adDBTimeStamp:
					System.Globalization.DateTimeFormatInfo formatInfo;
					formatInfo = new System.Globalization.DateTimeFormatInfo();
					formatInfo.DateSeparator = _Source.txtFormat.DateDelimiter.ToString();
					DateTime date;
					try
					{
						// DateTime.Parse uses the thread culture, en-US on the import worker, so a
						// numeric date is read month first.
						date = DateTime.Parse(Value);
					}
					catch(FormatException e)
					{
						throw new DataConvertionException(142, e.Source, e.Message 
							+ "\nThe String is " + Value + ".\n");
					} 
					return date;
				case ADODB.DataTypeEnum.adSmallInt:
				case ADODB.DataTypeEnum.adInteger:
				case ADODB.DataTypeEnum.adTinyInt:
					int intValue;
					try
					{
						intValue = int.Parse(Value); 
					}
					catch(Exception e2)
					{
						throw new DataConvertionException(142, e2.Source, e2.Message 
							+ "\nThe String is " + Value + ".\n");
					}
					return intValue;
				case ADODB.DataTypeEnum.adDecimal:
				case ADODB.DataTypeEnum.adNumeric:
					// Decimals accept the source's decimal symbol and a space as the group
					// separator: with ',', the text "1 234,5" gives 1234.5.
					System.Globalization.NumberFormatInfo tempNumber=new System.Globalization.NumberFormatInfo();
					tempNumber.NumberDecimalSeparator= _Source.txtFormat.DecimalSymbol.ToString();
					tempNumber.NumberGroupSeparator = " ";
					decimal decimalValue;
					try
					{
						decimalValue = Decimal.Parse(Value, tempNumber);
					}
					catch(Exception e3)
					{
						throw new DataConvertionException(142, e3.Source, e3.Message 
							+ "\nThe String is " + Value + ".\n");
					}
					return decimalValue;
				case ADODB.DataTypeEnum.adDouble:
				case ADODB.DataTypeEnum.adSingle:
					System.Globalization.NumberFormatInfo tempFloat=new System.Globalization.NumberFormatInfo();	
					tempFloat.NumberDecimalSeparator= _Source.txtFormat.DecimalSymbol.ToString();
					// Single and double fields are parsed as decimal with the source's decimal
					// symbol and returned as decimal.
					decimal doubleValue;
					try
					{
						doubleValue = Decimal.Parse(Value, tempFloat);
					}
					catch(Exception e4)
					{
						throw new DataConvertionException(142, e4.Source, e4.Message 
							+ "\nThe String is " + Value + ".\n");
					}
					return doubleValue;
				case ADODB.DataTypeEnum.adBoolean:
					bool boolValue;
					try
					{
						// bool.Parse accepts True or False in any letter case, with surrounding
						// spaces.
						boolValue = bool.Parse(Value);
					}
					catch(Exception e5)
					{
						throw new DataConvertionException(142, e5.Source, e5.Message 
							+ "\nThe String is " + Value + ".\n");
					}
					return boolValue;
				case ADODB.DataTypeEnum.adUnsignedTinyInt:
				case ADODB.DataTypeEnum.adUnsignedSmallInt:
				case ADODB.DataTypeEnum.adUnsignedInt:
					uint uvalue;
					try
					{
						uvalue = uint.Parse(Value);
					}
					catch(Exception e6)
					{
						throw new DataConvertionException(142, e6.Source, e6.Message 
							+ "\nThe String is " + Value + ".\n");
					}
					return uvalue;
			}
			return null;
		}

		/// <summary>
		/// Lists every error in the connection's Errors collection, numbered from 0, as in "0)Error
		/// number: ..."; with no errors only the heading line is returned.
		/// </summary>
		private string GetError(ADODB.Connection cnn)
		{
			string errors = "Database errors:\n";
			int cont = 0;
			foreach(ADODB.Error err in cnn.Errors)
			{
				errors += cont + ")" + string.Format("Error number: {0}\nSource: {1}\nState: {2}\nNativeError:{3}\nDescription:{4}",
					err.Number, err.Source, err.SQLState, err.NativeError, err.Description);
				cont++;
			}
			return errors;
		}
		#endregion

		#region COPY A TEXT FILE
		/// <summary>
		/// Rewrites the text file of Source into the text format of Destination on a background
		/// worker.
		/// </summary>
		public void TextConvert()
		{
			Cancel = false;
			if(thread == null || thread.IsAlive==false)
			{
				ChangeHandlers();
				_Source = Source;
				_Destination = Destination;
				thread = new Thread(new ThreadStart(this.TextConvertThread));
				thread.IsBackground = true;
				thread.Start();
			}
			else
				throw new DataConvertionException(143,"Convert","Another conversion process is running!");
		}

		/// <summary>
		/// Reads records with the source format and writes them with the destination format. It
		/// copies the header when both formats want one, detects numbers and dates in each field to
		/// rewrite them with the destination's symbols, and adds or strips qualifiers as the two
		/// formats require. A row count estimated from the file size drives the progress bar.
		/// </summary>
		private void TextConvertThread()
		{
			System.Globalization.CultureInfo customCulture = new System.Globalization.CultureInfo("en-US");
			Thread.CurrentThread.CurrentCulture = customCulture;
			string fileNameSource = _Source.Name;
			TextFormat formatSource = _Source.txtFormat;
			string fileNameDestination = _Destination.Name;
			TextFormat formatDestination = _Destination.txtFormat;
			if(formatSource == null)
			{
				error(this, new ErrorArgs(124, "Text conversion", "Source format is not specified!"));
				return;
			}
			if(Cancel)
				return;
			if(formatDestination == null)
			{
				error(this, new ErrorArgs(124, "Text conversion", "Source format is not specified!"));
				return;
			}
			char[] Separator = new char[1];
			Separator[0] = formatSource.FieldSeparator;

			StreamReader reader;
			StreamWriter writer;
			string[] Values;
			try
			{
				reader = new StreamReader(fileNameSource, true);
			}
			catch(Exception e)
			{
				error(this, new ErrorArgs(124, "Text conversion", "Error opening source file.\nNative error :" + e.Message));
				return;
			}
			if(Cancel)
			{
				if(reader != null)
					reader.Close();
				return;
			}
			try
			{
				writer = new StreamWriter(fileNameDestination, false);
			}
			catch(Exception e)
			{
				error(this, new ErrorArgs(124, "Text conversion", "Error opening destination file.\nNative error :" + e.Message));
				if(reader != null)
					reader.Close();
				return;
			}
			if(Cancel)
			{
				if(reader != null)
					reader.Close();
				if(writer != null)
					writer.Close();
				return;
			}
			Values = GetRaw(formatSource, ref reader);
			if(Values == null)
			{
				error(this, new ErrorArgs(124, "Text conversion","Invalid file format or file is empty!"));
				if(reader != null)
					reader.Close();
				if(writer != null)
					writer.Close();
				return;
			}
			if(Cancel)
			{
				if(reader != null)
					reader.Close();
				if(writer != null)
					writer.Close();
				return;
			}
			// The first record's field count sets how many fields each following row is read for.
			int sizer =  Values.GetLength(0);
			string str="";
			if(formatSource.FixedWidth)
			{
				for(int i = 0; i < formatSource.Width; i++)
				{
					str += " ";
				}
			}
			else
				str = formatSource.FieldSeparator.ToString();
			string strDest="";

			if(formatDestination.FixedWidth)
			{
				for(int i=0 ; i < formatDestination.Width ; i++)
					strDest += " ";
			}
			else
				strDest = formatDestination.FieldSeparator.ToString();
			// The source header is written only when the destination also wants one, joined with
			// the destination separator; either way, the next record becomes the first data row.
			if(formatSource.IncludeFieldName)
			{
				if(formatDestination.IncludeFieldName)
				{
					string txtRecord = "";
					for(int i = 0; i < Values.Length; i++)
					{
						if(i == Values.Length - 1 )
						{
							txtRecord +=  Values[i];
						}
						else
							txtRecord +=  Values[i] + strDest;
					}
					writer.WriteLine(txtRecord);
				}
				Values = GetRaw(formatSource, ref reader);
			}
			if(Cancel)
			{
				if(reader != null)
					reader.Close();
				if(writer != null)
					writer.Close();
				return;
			}
			// The progress total is the file size over the first data row's character count;
			// unlike ImportTextThread, no header line is subtracted.
			FileInfo fileinf = new FileInfo(fileNameSource);
			int ln = 0;
			int totalLenght = 0;
			if(Values != null)
			{
				string calcLength ="";
				foreach(string calCell in Values)
					calcLength +=calCell;
				int calcedLength = calcLength.Length;
				totalLenght = ((int)fileinf.Length / calcedLength);
				initbar(this, new InitProgressEventArgs(0, totalLenght));
			}
			else
			{
				if(reader.ReadLine() == null)
				{
					initbar(this, new InitProgressEventArgs(0, 10));
					for(int i = 0 ; i < 10 ; i++)
						bary(this, new ProgressEventArgs(1));
					bar(this, new EventArgs());
					reader.Close();
					writer.Close();
					return;
				}			
				else
				{
					error(this, new ErrorArgs(124, "Text conversion","Invalid file format!"));
					if(reader != null)
						reader.Close();
					if(writer != null)
						writer.Close();
					throw new DataConvertionException(124, "Text conversion","Invalid file format!");
				}
			}                
			if(Cancel)
			{
				if(reader != null)
					reader.Close();
				if(writer != null)
					writer.Close();
				return;
			}
			
			{
				string txtRecord="";
				// From here str holds the destination separator, emptied for the last field of
				// each row.
				str = strDest;
				for(int i = 0; i < sizer; i++)
				{
					if(i == sizer-1)
					{
						str = "";
					}
					decimal number = new decimal();
					DateTime datet = new DateTime();
					bool isNumber = false;
					bool isDate = false;
					// Fields already enclosed in the source qualifier, and empty fields, skip type
					// detection. They keep their qualifier when the destination has one; otherwise
					// the first and last characters are removed.
					if((formatSource.HaveTextQualifier && Values[i].Trim().IndexOf(formatSource.TextQualifier) == 0 && 
						Values[i].Trim().IndexOf(formatSource.TextQualifier,1) == Values[i].Trim().Length - 1) ||
						Values[i] != null && Values[i].Length == 0)
						/*and it is a text expression with text qualifier already delimited*/
					{
						if(formatDestination.HaveTextQualifier || Values[i] != null &&  Values[i].Length == 0)
							txtRecord += Values[i] + str;
						else
						{
							string valuenew;
							valuenew = Values[i].Trim().Remove(0,1);
							txtRecord += valuenew.Remove(valuenew.Length - 1,1) + str;
						}
					}
					else
					{
						// Detection order matters: a value is tried as a decimal with the source
						// symbol first, then as a date, so all-digit values stay numbers. With
						// source '.' and destination ',', 3.5 is written 3,5.
						try
						{
							System.Globalization.NumberFormatInfo formatone = new System.Globalization.NumberFormatInfo();
							formatone.NumberDecimalSeparator = formatSource.DecimalSymbol.ToString();
							number = System.Convert.ToDecimal(Values[i], formatone);
							isNumber = true;
						}
						catch(Exception)
						{
							try
							{
								// Convert.ToDateTime reads with the thread culture, set to en-US
								// at the top of this method.
								datet = System.Convert.ToDateTime(Values[i]);
								isDate = true;
							}
							catch(Exception)
							{
							}
						}
						if(isNumber)
						{
							txtRecord += FormatDecimal(number, formatDestination.DecimalSymbol) + str;
							/*use destination format for decimals*/
						}
						else
							if(isDate)
						{
							txtRecord += FormatDateTime(datet, formatDestination.DateDelimiter) + str;
						}
						else
							if(formatDestination.HaveTextQualifier && !formatSource.HaveTextQualifier)/*Must add text qualifier*/
						{
							// Wrapping uses a literal double quote, not the destination's
							// configured qualifier.
							txtRecord += '"' + Values[i] + '"' + str;
						}
						else
							if((formatDestination.HaveTextQualifier && formatSource.HaveTextQualifier) ||
							(!formatDestination.HaveTextQualifier && !formatSource.HaveTextQualifier))
						{
							txtRecord += Values[i] + str;
						}
						else
						{
							// Source with a qualifier, destination without: surrounding double
							// quotes are removed when both are present.
							string valuenew;
							valuenew = Values[i].Trim();
							if(Values[i].Trim()[0] == '"' && Values[i].Trim()[Values[i].Trim().Length - 1] ==
								'"')
							{
								valuenew = Values[i].Trim().Remove(0,1);
								valuenew = valuenew.Remove(valuenew.Length - 1,1);
							}
							txtRecord += valuenew + str;
						}
					}
				}
				writer.WriteLine(txtRecord);
				bary(this, new ProgressEventArgs(1));
				ln++;
				if(Cancel)
				{
					if(reader != null)
						reader.Close();
					if(writer != null)
						writer.Close();
					return;
				}
				// The remaining records are converted exactly like the first one.
				for(;;)
				{
					Values = GetRaw(formatSource, ref reader);
					if(Values == null)
					{
						// An empty record is accepted only as the last line of the file. Any line
						// after it makes the conversion report code 124 and then throw.
						if(reader.ReadLine() == null)
						{
							reader.Close();
							writer.Close();
							break;
						}
						else
						{
							error(this, new ErrorArgs(124, "Text conversion","Invalid file format!"));
							if(reader != null)
								reader.Close();
							if(writer != null)
								writer.Close();
							throw new DataConvertionException(124, "Text conversion", "Invalid file format!");
						}
					}
					txtRecord = "";
					str = strDest;
					for(int i = 0; i < sizer; i++)
					{
						if(i == sizer-1)
						{
							str = "";
						}
						decimal number = new decimal();
						DateTime datet = new DateTime();
						bool isNumber = false;
						bool isDate = false;
						if((formatSource.HaveTextQualifier && Values[i].Trim().IndexOf(formatSource.TextQualifier) == 0 && 
							Values[i].Trim().IndexOf(formatSource.TextQualifier,1) == Values[i].Trim().Length - 1) ||
							Values[i] != null && Values[i].Length == 0)
							/*and it is a text expression with text qualifier already delimited*/
						{
							if(formatDestination.HaveTextQualifier || Values[i] != null && Values[i].Length == 0)
								txtRecord += Values[i] + str;
							else
							{
								string valuenew;
								valuenew = Values[i].Trim().Remove(0,1);
								txtRecord += valuenew.Remove(valuenew.Length - 1,1) + str;
							}
						}
						else
						{
							try
							{
								System.Globalization.NumberFormatInfo tempnumber=new System.Globalization.NumberFormatInfo();
								tempnumber.NumberDecimalSeparator = formatSource.DecimalSymbol.ToString();
								number = System.Convert.ToDecimal(Values[i], tempnumber);
								isNumber = true;
							}
							catch(Exception)
							{
								try
								{
									datet = System.Convert.ToDateTime(Values[i]);
									isDate = true;
								}
								catch(Exception)
								{
								}
							}
							if(isNumber)
							{
								txtRecord += FormatDecimal(number, formatDestination.DecimalSymbol) + str;
								/*use destination format for decimals*/
							}
							else
								if(isDate)
							{
								txtRecord += FormatDateTime(datet, formatDestination.DateDelimiter) + str;
							}
							else
								if(formatDestination.HaveTextQualifier && !formatSource.HaveTextQualifier)/*Must add text qualifier*/
							{
								txtRecord += '"' + Values[i] + '"' + str;
							}
							else
								if((formatDestination.HaveTextQualifier && formatSource.HaveTextQualifier) ||
								(!formatDestination.HaveTextQualifier && !formatSource.HaveTextQualifier))
							{
								txtRecord += Values[i] + str;
							}
							else
							{
								string valuenew;
								valuenew = Values[i].Trim();
								if(Values[i].Trim()[0] == '"' && Values[i].Trim()[Values[i].Trim().Length - 1]
									== '"')
								{
									valuenew = Values[i].Trim().Remove(0,1);
									valuenew = valuenew.Remove(valuenew.Length - 1,1);
								}
								txtRecord += valuenew + str;
							}
						}
					}
					writer.WriteLine(txtRecord);
					ln++;
					bary(this, new ProgressEventArgs(1));
					if(Cancel)
					{
						if(reader != null)
							reader.Close();
						if(writer != null)
							writer.Close();
						return;
					}
				}
				// Tops the progress up to the estimated total when fewer rows were read.
				while(ln < totalLenght)
				{
					ln++;
					bary(this, new ProgressEventArgs(1));
					if(Cancel)
					{
						if(reader != null)
							reader.Close();
						if(writer != null)
							writer.Close();
						return;
					}
				}
				bar(this, new EventArgs());
				if(reader != null)
					reader.Close();
				if(writer != null)
					writer.Close();
				return;
			}
		}
		#endregion

		#region TYPE GROUPS
		/// <summary>
		/// Groups ADO type codes by kind, the same kinds GetSupportedType and ConvertTo branch on.
		/// </summary>
		private enum dateEnum : int
		{
			adDate = 7,
			adDBDate = 133,
			adDBTimeStamp = 135,
		}
		private enum floatEnum : int
		{
			adSingle = 4,
			adDouble = 5,
		}
		private enum fractEnum : int
		{
			adDecimal = 14,
			adNumeric = 131,
		}
		private enum intEnum : int
		{
			adBoolean = 11,
			adTinyInt = 16,
			adSmallInt = 2,
			adInteger = 3,
		}
		private enum strEnum : int
		{
			adChar = 129,
			adWChar = 130,
			adVarChar = 200,
			adVarWChar = 202,
			adLongVarWChar = 203,
			adLongVarChar = 201,
			adBSTR = 8,
		}
		private enum uEnum : int
		{
			adUnsignedTinyInt = 17,
			adUnsignedSmallInt = 18,
			adUnsignedInt = 19,
		}
		#endregion

	}
}
