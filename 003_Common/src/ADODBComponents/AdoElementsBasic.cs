/*
 * Wraps an ADO recordset over one table as a list of elements. A chain of subclasses adds write
 * operations, then change events, then a parent folder link. Open builds a select query and a
 * matching count query from the table, field list and optional condition, opens a client-side
 * recordset, and moves to the first row. The connection either comes from a connection string, in
 * which case Close also closes it, or is shared by the caller. Current wraps the live row's fields
 * in AdoFields and AdoField. Count queries the database on each read rather than counting the
 * recordset.
 */
using System;

namespace ADODBComponents
{
    public class AdoElementsBasic : Interfaces.iElementsBasic
    {
        public ADODB.Connection cn;
        public ADODB.Recordset rs;
        private string name;
        private Interfaces.iField idField;
        protected string table;
        private string selectQuery;
        private string countQuery;
        private Interfaces.ElementsState state;
        private int count;
        /// <summary>
        /// True only after this object opened its own connection, which tells Close whether it owns
        /// cn.
        /// </summary>
        private bool closeCn;
        public Interfaces.iFields current;

        private object ra;

        /// <summary>
        /// closeCn is set after the inner Open, which catches its own errors. So it becomes true
        /// even if the recordset failed to open. A failure in cn.Open throws before that.
        /// </summary>
        public void Open(string cnString, string table, string flds, string condition)
        {
            cn = new ADODB.Connection();
            cn.Open(cnString, null, null, -1);
            Open(table,flds,condition);
            closeCn = true;
        }

        /// <summary>
        /// The caller keeps ownership of cn. closeCn is not changed here, so Close leaves this
        /// connection open unless an earlier string Open on this object set the flag.
        /// </summary>
        public void Open(ADODB.Connection cn, string table, string flds, string condition)
        {
            this.cn = cn;
            Open(table,flds,condition);
        }
        

        private void Open(string table, string flds, string condition)
        {
            try
            {
                name = table;
                this.table = table;
                // A null or empty condition gives no where clause. Table "t", fields "*" and
                // condition "a=1" give "select * from t where a=1" and "select count(*) from t
                // where a=1".
                string cond = (condition != null && condition.Length > 0) ? " where " + condition : "";
                this.selectQuery = "select " + flds + " from " + table + cond;
                countQuery = "select count(*) from " + table + cond;
                rs = new ADODB.Recordset();
                // A client-side, optimistic cursor lets Add and Delete write through this recordset
                // and lets Sort order it.
                rs.CursorLocation = ADODB.CursorLocationEnum.adUseClient;
                // ADO serves client-side cursors as static, so the dynamic type asked for here
                // behaves as a snapshot until Requery or Refresh.
                rs.Open(selectQuery, cn, ADODB.CursorTypeEnum.adOpenDynamic, ADODB.LockTypeEnum.adLockOptimistic, -1);
                // On any failure above, the error goes to ExMgr.Error and this call does not set
                // the state to Opened.
                state = Interfaces.ElementsState.Opened;
                MoveFirst();
            }
            catch (Exception ex)
            {
                Common.ExMgr.Error(ex);
            }
        }

        /// <summary>
        /// The recordset is always closed. The connection is closed only when this object opened
        /// it.
        /// </summary>
        public void Close()
        {
            state = Interfaces.ElementsState.Closed;
            Common.Tools.Close(rs);
            if (closeCn)
            {
                Common.Tools.Close(cn);
            }
        }

        public void Requery()
        {
            // Re-runs selectQuery, so the rows reflect changes made in the database since Open.
            rs.Requery(-1);
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public Interfaces.iField IDField
        {
            get { return idField; }
            set { idField = value; }
        }
        
        public Interfaces.ElementsState State
        {
            get { return (state); }
        }

        public Interfaces.iFields Current
        {
            get 
            {
                // Each read builds a new wrapper over the recordset's live Fields, so its values
                // follow the cursor after a Move call.
                return (new AdoFields(rs.Fields));
            }
        }

		public bool BOF
		{
			get { return	rs.BOF; }
		}
		public bool EOF
		{
			get 
			{ 
				return	rs.EOF;
			}
		}
		/// <summary>
		/// Returns false only when the call throws. It does not check EOF.
		/// </summary>
		public bool MoveFirst()
		{
			try
			{
				rs.MoveFirst();
				return	true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Two rows, at the first: MoveNext reaches the second and returns true, and the next call
		/// passes the end and returns false. A call already at EOF throws and also returns false.
		/// </summary>
		public bool MoveNext()
		{
			try
			{
				rs.MoveNext();
				return	!rs.EOF;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Mirrors MoveNext: false once the cursor moves before the first row or the call throws.
		/// </summary>
		public bool MovePrevious()
		{
			try
			{
				rs.MovePrevious();
				return	!rs.BOF;
			}
			catch
			{
				return false;
			}
		}

		public bool MoveLast()
		{
			try
			{
				rs.MoveLast();
				return	true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Runs countQuery on each read, so the result counts rows in the database under the same
		/// condition, not rows held in rs. On failure the error is logged and the last good count
		/// is returned, which starts at 0. The unboxing cast needs the provider to return a 32-bit
		/// integer.
		/// </summary>
		public int Count
		{
			get
			{
                try
                {
                    count = (int)cn.Execute(countQuery,out ra,(int)(ADODB.CommandTypeEnum.adCmdUnspecified)).Fields[0].Value;
                }
                catch (Exception ex)
                {
                    Common.ExMgr.Error(ex);
                }
                return count;
			}
		}
    }

    public class AdoElementsWithOper : AdoElementsBasic, Interfaces.iElementsWithOper
    {
        /// <summary>
        /// Each column is written as its name, the name of the DataTypeEnum member from
        /// ConvertSystemTypeToAdo, and a fixed size of 10. A field type that the converter does not
        /// map throws ArgumentException before any SQL runs.
        /// </summary>
        public void Create(string name, Interfaces.iFields fields)
        {
            object ra;
            string query = "create table " + name + " (";
            for (int i = 0; i < fields.Count; i++)
                query += (i > 0 ? ", " : "") + fields[i].Name + " " + AdoFunctions.ConvertSystemTypeToAdo(fields[i].Type) + "(" + 10 + ")";
            query += ")";
            cn.Execute(query, out ra, (int)ADODB.ExecuteOptionEnum.adExecuteNoRecords);
        }

        public void Update(Interfaces.iFields element)
        {            
        }

        /// <summary>
        /// When the recordset does not support AddNew, nothing happens and nothing is reported.
        /// Passing names and values to AddNew saves the row at once in immediate update mode, and
        /// the new row becomes current.
        /// </summary>
        public void Add(Interfaces.iFields element)
        {
            try
            {
                if (rs.Supports(ADODB.CursorOptionEnum.adAddNew))
                {
                    object[] names = new object[element.Count];
                    object[] values = new object[element.Count];
                    for (int i = 0; i < element.Count; i++)
                    {
                        names[i] = element[i].Name;
                        values[i] = element[i].Value;
                    }
                    rs.AddNew(names, values);
                }
            }
            catch (Exception ex)
            {
                Common.ExMgr.Error(ex);
            }
        }
        
        /// <summary>
        /// Deletes the row under the cursor. With no current row, ADO throws and the error is not
        /// caught here.
        /// </summary>
        public void Delete()
        {
            rs.Delete(ADODB.AffectEnum.adAffectCurrent);
        }
        
        public void Sort(Interfaces.iField sortField)
        {
            // The field name is the sort string, so the order is ascending by that field. Sort
            // works because Open chose a client-side cursor.
            rs.Sort = sortField.Name;
        }
        
        public void Clear()
        {
            object ra;
            // Ignores the Open condition and deletes every row in the table. The open recordset
            // keeps its old rows until Refresh or Requery.
            string deleteQuery = "delete from " + table;
            cn.Execute(deleteQuery, out ra, (int)ADODB.ExecuteOptionEnum.adExecuteNoRecords);
        }

        public void Refresh()
        {
            rs.Requery(-1);
        }
    }

    /// <summary>
    /// Each operation raises its event only after the base call returns. The base Add catches its
    /// errors, so Add raises the event even when nothing was added. Delete and Clear throw before
    /// raising it. These methods hide the base ones rather than override them, so a call through an
    /// AdoElementsWithOper reference raises no event.
    /// </summary>
    public class AdoElementsWithChangesNotification : AdoElementsWithOper, Interfaces.iElementsWithChangesNotification
    {
        private Interfaces.ChangeEventHandler changeEvent;

        public event Interfaces.ChangeEventHandler ChangeEvent
        {
            add
            {
                changeEvent += value;
            }
            remove
            {
                changeEvent -= value;
            }
        }

        public new void Add(Interfaces.iFields element)
        {
            base.Add(element);
            // With no subscribers the delegate is null and no event is raised.
            if (changeEvent != null)
                changeEvent.Invoke(new Interfaces.ElementChanges(Interfaces.ElementChangeType.Add));
        }

        public new void Delete()
        {
            base.Delete();
            if (changeEvent != null)
                changeEvent.Invoke(new Interfaces.ElementChanges(Interfaces.ElementChangeType.Delete));
        }

        public new void Clear()
        {
            base.Clear();
            if (changeEvent != null)
                changeEvent.Invoke(new Interfaces.ElementChanges(Interfaces.ElementChangeType.Clear));
        }

        public void InitializeOn(Interfaces.iElementsWithOper elemNavigOper)
        {
        }
    }

    /// <summary>
    /// AdoStore creates one of these for each folder.
    /// </summary>
    public class AdoFolderElements : AdoElementsWithChangesNotification, Interfaces.iFolderElements
    {
        private Interfaces.iFolder parent;

        public Interfaces.iFolder Parent
        {
            get { return parent; }
            set { parent = value; }
        }
    }

    public class NotImplEx : Exception
    {
        public NotImplEx()
            : base("Not implemented.")
        {
        }
    }

    /// <summary>
    /// Indexer getters build a new AdoField on each access. Every setter, Add, Delete and Clear
    /// throws NotImplEx. Field values can still be written through AdoField.Value.
    /// </summary>
    public class AdoFields : Interfaces.iFields
    {
        private ADODB.Fields fields;

        public AdoFields(ADODB.Fields fields)
        {
            this.fields = fields;
        }

        public int Count
        {
            get { return fields.Count; }
        }

        public Interfaces.iField this[int idx]
        {
            get { return new AdoField(fields[idx]); }
            set { throw new NotImplEx(); }
        }

        public Interfaces.iField this[string name]
        {
            get { return new AdoField(fields[name]); }
            set { throw new NotImplEx(); }
        }

        public void Add(Interfaces.iField field)
        {
            throw new NotImplEx();
        }

        public void Delete(Interfaces.iField field)
        {
            throw new NotImplEx();
        }

        public void Clear()
        {
            throw new NotImplEx();
        }
    }

    /// <summary>
    /// Members are implemented explicitly, so they are reachable only through an iField reference.
    /// Type throws ArgumentException for ADO types that ConvertADOTypeToSystem does not map. The
    /// Value getter returns null on any error but returns DBNull as it is, so null here means the
    /// read failed. The setter writes the current row and lets errors propagate.
    /// </summary>
    public class AdoField : Interfaces.iField
    {
        private ADODB.Field field;

        public AdoField(ADODB.Field field)
        {
            this.field = field;
        }

        string Interfaces.iField.Name
        {
            get { return field.Name; }
            set { throw new NotImplEx(); }
        }

        Type Interfaces.iField.Type
        {
            get { return AdoFunctions.ConvertADOTypeToSystem(field.Type); }
        }

        object Interfaces.iField.Value
        {
            get
            {
                try
                {
                    return field.Value;
                }
                catch
                {
                    return null;
                }
            }
            set { field.Value = value; }
        }
    }
}
