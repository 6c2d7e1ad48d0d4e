/*
 * AdoStore keeps a folder tree in one database table whose rows hold id, parentid, name and the
 * folder's elements table. The constructor opens the connection, and Open(name) must be called
 * next. Open loads every row under an in-memory root with id 0 and prepares parameterized insert,
 * delete and update commands on that table. AddFolder, RenameFolder and RemoveFolder write through
 * those commands and then change the loaded tree. The integer indexer searches that loaded tree,
 * not the table. Create and Delete make or drop a table with the layout Open reads.
 */
using System;
using System.Collections.Generic;

namespace ADODBComponents
{
    public class AdoStore : Interfaces.iStore
    {
        /// <summary>
        /// AddChildFolders reuses this string to open a separate connection for each folder's
        /// elements table.
        /// </summary>
        public string cnstring;
        /// <summary>
        /// Public because AdoDirectFolders.Count runs its count query on this connection.
        /// </summary>
        public ADODB.Connection cn;
        private ADODB.Recordset rs;
        private Folder rootFolder;
        /// <summary>
        /// 0 before Open and after Close, 1 once Open has loaded the tree.
        /// </summary>
        private int state;
        private string name;
        /// <summary>
        /// Receives the records-affected count from each Execute call.
        /// </summary>
        private object ra;
        /// <summary>
        /// Passed by ref as the Parameters argument, so each command runs with the values already
        /// set on its own Parameters collection.
        /// </summary>
        private object prms = System.Reflection.Missing.Value;
        /// <summary>
        /// These three commands get their connection, parameters and SQL in Open, so the folder
        /// edit methods need Open to have run first.
        /// </summary>
        private ADODB.Command cmdRenameFolder = new ADODB.Command();
        private ADODB.Command cmdAddFolder = new ADODB.Command();
        private ADODB.Command cmdRemoveFolder = new ADODB.Command();

        public AdoStore(string cnstring)
        {
            state = 0;
            this.cnstring = cnstring;
            cn = new ADODB.Connection();
            // Uses synchronous open (-1 is unspecified options), and a failure throws out of the
            // constructor.
            cn.Open(cnstring, null, null, -1);
        }

        /// <summary>
        /// Loads the rows whose parentid equals id, adds a Folder for each under folder, and
        /// recurses into it depth first. For example, rows (1,0) and (2,1) put folder 1 under root
        /// and folder 2 under folder 1. The parentid links must form a tree, or the recursion does
        /// not end. Any error goes to ExMgr.Error and stops loading at that point, leaving a
        /// partial tree.
        /// </summary>
        private void AddChildFolders(Interfaces.iFolder folder, int id)
        {
            try
            {
                ADODB.Recordset rs = new ADODB.Recordset();
                // "id <> 0" keeps a table row with id 0 from being loaded again as a child of the
                // in-memory root.
                string query = "select * from " + name + " where id <> 0 and parentid = " + Convert.ToString(id);
                rs.Open(query, cn, ADODB.CursorTypeEnum.adOpenStatic, ADODB.LockTypeEnum.adLockUnspecified, -1);
                while (!rs.EOF)
                {
                    AdoFolderElements aE = new AdoFolderElements();
                    // A null elementsTable gives "" here, because DBNull converts to an empty
                    // string. Such a folder keeps an unopened elements object, and Folders.Remove
                    // checks for that before clearing.
                    string table = rs.Fields["elementstable"].Value.ToString().Trim();
                    if (table.Length > 0)
                    {
                        aE.Open(cnstring, table, "*", "");
                    }
                    // The casts need the id column to hold an integer and the name column a
                    // non-null string. Otherwise they throw, and the catch below logs the error.
                    Folder nf = new Folder((int)rs.Fields["id"].Value, (string)rs.Fields["name"].Value, aE);
                    folder.Folders.Add(nf);
                    AddChildFolders(nf, (int)rs.Fields["id"].Value);
                    rs.MoveNext();
                }
            }
            catch (Exception ex)
            {
                Common.ExMgr.Error(ex);
            }
        }

        public string Name
        {
            get { return name; }
        }

        public int State
        {
            get { return state; }
        }

        public Interfaces.iFolder RootFolder
        {
            get { return rootFolder; }
        }

        public void InsertAttributes(Interfaces.iFields fields)
        {
        }

        public void Open(string name)
        {
            this.name = name;
            string query = "select id, parentid, name, elementsTable, elementsFlds, elementsCondition from " + name;
            rs = new ADODB.Recordset();
            // Option 1 marks the query as command text.
            rs.Open(query, cn, ADODB.CursorTypeEnum.adOpenDynamic, ADODB.LockTypeEnum.adLockOptimistic, 1);

            AdoFolderElements fe = new AdoFolderElements();
            // The root exists only in memory, with id 0. It has an elements object that is never
            // opened.
            rootFolder = new Folder(0, "root", fe);
            // Store is set on the root and its collection before loading, so Folders.Add gives
            // each direct child of the root this store.
            rootFolder.Store = this;
            rootFolder.Folders.Store = this;
            AddChildFolders(rootFolder, 0);

            // Set even when AddChildFolders logged an error, because it catches its own
            // exceptions.
            state = 1;

            cmdAddFolder.ActiveConnection = cn;
            // ADO binds "?" placeholders by position, so the parameters are appended in the order
            // of the VALUES list. Their names are used only to set values later.
            cmdAddFolder.Parameters.Append(cmdAddFolder.CreateParameter("id", ADODB.DataTypeEnum.adInteger, ADODB.ParameterDirectionEnum.adParamInput, 4, null));
            cmdAddFolder.Parameters.Append(cmdAddFolder.CreateParameter("parentid", ADODB.DataTypeEnum.adInteger, ADODB.ParameterDirectionEnum.adParamInput, 4, null));
            // Size 50 matches the varchar(50) name column that Create defines.
            cmdAddFolder.Parameters.Append(cmdAddFolder.CreateParameter("name", ADODB.DataTypeEnum.adVarChar, ADODB.ParameterDirectionEnum.adParamInput, 50, null));
            cmdAddFolder.CommandText = "INSERT INTO " + name + " (id,parentid,name) VALUES (?,?,?)";

            cmdRemoveFolder.ActiveConnection = cn;
            cmdRemoveFolder.Parameters.Append(cmdRemoveFolder.CreateParameter("id", ADODB.DataTypeEnum.adInteger, ADODB.ParameterDirectionEnum.adParamInput, 4, null));
            cmdRemoveFolder.CommandText = "DELETE FROM " + name + " WHERE (id=?)";

            cmdRenameFolder.ActiveConnection = cn;
            // name comes before id because "SET name=?" precedes "WHERE (id=?)" in the text.
            cmdRenameFolder.Parameters.Append(cmdRenameFolder.CreateParameter("name", ADODB.DataTypeEnum.adVarChar, ADODB.ParameterDirectionEnum.adParamInput, 50, null));
            cmdRenameFolder.Parameters.Append(cmdRenameFolder.CreateParameter("id", ADODB.DataTypeEnum.adInteger, ADODB.ParameterDirectionEnum.adParamInput, 4, null));
            cmdRenameFolder.CommandText = "UPDATE " + name + " SET name=? WHERE (id=?)";
        }

        public void Close()
        {
            state = 0;
            // Only this connection is closed. Each folder's elements object opened its own
            // connection in AddChildFolders.
            Common.Tools.Close(cn);
        }

        public void Create(string name)
        {
            // Creates the six columns Open reads. AddFolder fills only id, parentid and name, so
            // the elements columns stay null.
            string query = "create table " + name + " (id integer, parentid integer, name varchar(50), elementsTable varchar(50), elementsFlds varchar(50), elementsCondition varchar(50))";
            cn.Execute(query, out ra, (int)ADODB.ExecuteOptionEnum.adExecuteNoRecords);
        }

        public void Delete(string name)
        {
            string query = "drop table " + name;
            cn.Execute(query, out ra, (int)ADODB.ExecuteOptionEnum.adExecuteNoRecords);
        }

        private void CmdExecute(ADODB.Command cmd)
        {
            cmd.Execute(out ra, ref prms, (int)ADODB.ExecuteOptionEnum.adExecuteNoRecords);
        }

        /// <summary>
        /// The row is updated first. If Execute throws, the exception propagates and the in-memory
        /// name stays unchanged.
        /// </summary>
        public void RenameFolder(Interfaces.iFolder folder, string newName)
        {
            cmdRenameFolder.Parameters["name"].Value = newName;
            cmdRenameFolder.Parameters["id"].Value = folder.Id;
            CmdExecute(cmdRenameFolder);
            folder.Name = newName;
        }

        /// <summary>
        /// The row takes newFolder's Id, as the table's id is not generated, and its parentid from
        /// parentFolder.Id. Folders.Add then sets Store and Parent on newFolder.
        /// </summary>
        public void AddFolder(Interfaces.iFolder parentFolder, Interfaces.iFolder newFolder)
        {
            cmdAddFolder.Parameters["id"].Value = newFolder.Id;
            cmdAddFolder.Parameters["parentid"].Value = parentFolder.Id;
            cmdAddFolder.Parameters["name"].Value = newFolder.Name;
            CmdExecute(cmdAddFolder);
            parentFolder.Folders.Add(newFolder);
        }

        /// <summary>
        /// Removes the subtree depth first: for each child row it finds the loaded folder by id and
        /// recurses, then deletes this folder's row, then drops the folder from its parent
        /// collection. For 1→2→3, the rows go in the order 3, 2, 1. If a child row has no loaded
        /// folder, the nested call gets null, throws, and logs inside its own catch, and the loop
        /// goes on.
        /// </summary>
        public void RemoveFolder(Interfaces.iFolder folder)
        {
            try
            {
                ADODB.Recordset rs = new ADODB.Recordset();
                string query = "select * from " + name + " where id <> 0 and parentid = " + folder.Id.ToString();
                // A static cursor is a snapshot, so the nested deletes do not disturb this loop.
                rs.Open(query, cn, ADODB.CursorTypeEnum.adOpenStatic, ADODB.LockTypeEnum.adLockUnspecified, -1);
                int id;
                while (!rs.EOF)
                {
                    id = (int)rs.Fields["id"].Value;
                    RemoveFolder(this[id]);
                    rs.MoveNext();
                }

                cmdRemoveFolder.Parameters["id"].Value = folder.Id;
                CmdExecute(cmdRemoveFolder);
                // Parent is the containing Folders collection. Its Remove also clears the open
                // elements tables in this subtree.
                folder.Parent.Remove(folder);
            }
            catch (Exception ex)
            {
                Common.ExMgr.Error(ex);
            }
        }

        /// <summary>
        /// Searches the loaded tree only. Id 0 returns the root, and an unknown id returns null.
        /// </summary>
        public Interfaces.iFolder this[int id]
        {
            get
            {
                return SearchFolderById(RootFolder, id);
            }
        }

        public Interfaces.iFolder this[string name]
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Pre-order depth-first search that tests each child's id before descending into it. With
        /// duplicate ids, the first one met in that order wins. Looking for 3 in root→1→3, root and
        /// 1 fail, the search descends into 1, and child 3 matches.
        /// </summary>
        private Interfaces.iFolder SearchFolderById(Interfaces.iFolder folder, int id)
		{
			if (folder.Id == id)
				return folder;
			else
				for (int i = 0; i < folder.Folders.Count; i ++)
				{
					Interfaces.iFolder targetfolder = folder.Folders[i];
					if (targetfolder.Id == id)
						return targetfolder;
					Interfaces.iFolder fFolder = SearchFolderById(targetfolder, id);
					if (fFolder != null)
                        return fFolder;
				}
			return null;
		}

    }
}
