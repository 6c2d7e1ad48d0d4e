/*
 * Models the in-memory folder tree. Folder is a node with an id, name, child collection and
 * elements object. Folders is an ArrayList-backed child collection that sets Store and Parent on
 * each folder added to it. A folder's Parent is the Folders collection holding it, and that
 * collection's Parent is the folder that owns it. AdoStore builds the tree with Folders.Add and
 * removes from it with Folders.Remove, which also clears the elements of removed folders.
 * AdoDirectFolder and AdoDirectFolders implement the same interfaces, and AdoDirectFolders.Count
 * asks the store's table rather than a list.
 */
using System;
using System.Collections;

namespace ADODBComponents
{
    public class Folder : Interfaces.iFolder
    {
        private int id;
        private string name;
        private Interfaces.iFolders folders;
        private Interfaces.iFolderElements elements;
        private int status;
        private Interfaces.iStore store;
        private Interfaces.iFolders parent;
        private Interfaces.iFields attributes;

        public Folder(int id, string name, Interfaces.iFolderElements elements)
        {
            this.id = id;
            this.name = name;
            folders = new Folders();
            folders.Parent = this;
            // store is still null here, so the child collection starts without a store.
            // Folders.Add sets Store on the added folder, not on that folder's own collection.
            folders.Store = store;
            this.elements = elements;
            parent = null;
            attributes = null;
            status = 0;   // Valor por defecto.
        }

        public void Delete()
        {
        }

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public Interfaces.iFields Attributes
        {
            get { return attributes; }
            set { attributes = value; }
        }

        public Interfaces.iStore Store
        {
            get { return store; }
            set { store = value; }
        }

        /// <summary>
        /// Points to the containing Folders collection, not to the parent folder, so callers reach
        /// the parent folder through Parent.Parent.
        /// </summary>
        public Interfaces.iFolders Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        public Interfaces.iFolders Folders
        {
            get { return folders; }
        }

        public Interfaces.iFolderElements Elements
        {
            get { return elements; }
        }

        public int Status
        {
            get { return status; }
        }

        public Interfaces.iElementsWithOper GetCopyForOperation()
        {
            return null;
        }

        public void Destructor()
        {
        }

        public void LoadFoldersAndElements()
        {
        }

        public void FreeFoldersAndElements()
        {
        }
    }

    public class Folders : Interfaces.iFolders
    {
		// Campo: Array de folderes
		private ArrayList folders;
        private Interfaces.iStore store;
        private Interfaces.iFolder parent;

		// Constructor.-
		public Folders()
		{
			folders = new ArrayList();
		}
		
        public Interfaces.iStore Store
        {
            get { return store; }
            set { store = value; }
        }

        public Interfaces.iFolder Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        public int Count
		{
			get 
			{ 
				return folders.Count;
			}
		}
		
		/// <summary>
		/// Despite its name, id is a list position, not a folder Id. SearchFolderById loops over
		/// positions with it. ArrayList throws ArgumentOutOfRangeException outside 0..Count-1.
		/// </summary>
		public Interfaces.iFolder this[int id]
		{
			get
			{
				return (Interfaces.iFolder) folders[id];	// ... devolvemos el folder con índice id
			}
			set 
			{
				folders[id] = value;	// ... cambiamos el folder con índice id
			}
		}
		
		/// <summary>
		/// The getter returns the first exact, case-sensitive match, or null. The setter replaces
		/// every match, does nothing when none matches, and does not set Store or Parent on the new
		/// folder.
		/// </summary>
		public Interfaces.iFolder this[string name]
		{
			get
			{
				for (int i = 0; i < folders.Count; i++)
					if (((Interfaces.iFolder) folders[i]).Name == name)
						return (Interfaces.iFolder) folders[i];

				return null;
			}
			set 
			{
				for (int i = 0; i < folders.Count; i++)
					if (((Interfaces.iFolder) folders[i]).Name == name)
						folders[i] = value;
			}
		}

		/// <summary>
		/// The folder gets this collection's Store, which may be null, and this collection as its
		/// Parent. The list accepts the same folder twice.
		/// </summary>
		public void Add(Interfaces.iFolder folder)
		{
            folder.Store = Store;
            folder.Parent = this;
			folders.Add(folder);	// ... añadimos un nuevo folder
		}

		/// <summary>
		/// Descendants are visited depth first, so every open elements table in the subtree is
		/// cleared before the folder leaves the list. Clear deletes all rows of those tables in the
		/// database. ArrayList.Remove drops the first equal entry and does nothing if there is
		/// none.
		/// </summary>
		public void Remove(Interfaces.iFolder folder)
		{
            for (int i = 0; i < folder.Folders.Count; i++)
                Remove(folder.Folders[i]);

            if (folder.Elements.State == Interfaces.ElementsState.Opened)
                folder.Elements.Clear();

            folders.Remove(folder);
		}

        /// <summary>
        /// Adds to the target first, which resets Parent and Store, and then removes the folder
        /// from the old list directly. This skips Folders.Remove, which would clear the folder's
        /// elements. Other iFolders implementations are asked to remove it themselves. The database
        /// parentid is not changed.
        /// </summary>
        public void Move(Interfaces.iFolder folder, Interfaces.iFolder toFolder)
        {
            Interfaces.iFolders oldParent = folder.Parent;
            toFolder.Folders.Add(folder);
            Folders oldFolders = oldParent as Folders;
            if (oldFolders != null)
                oldFolders.folders.Remove(folder);
            else if (oldParent != null)
                oldParent.Remove(folder);
        }
    }

    /// <summary>
    /// Has no constructor, so Folders and Elements return null unless other code sets those fields.
    /// </summary>
    public class AdoDirectFolder : Interfaces.iFolder
    {
        private int id;
        private string name;
        private Interfaces.iFolders folders;
        private Interfaces.iFolderElements elements;
        private int status;
        private Interfaces.iStore store;
        private Interfaces.iFolders parent;
        private Interfaces.iFields attributes;

        public void Delete()
        {
        }

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public Interfaces.iFields Attributes
        {
            get { return attributes; }
            set { attributes = value; }
        }

        public Interfaces.iStore Store
        {
            get { return store; }
            set { store = value; }
        }

        public Interfaces.iFolders Parent
        {
            get { return parent; }
            set { parent = value; }
        }
        
        public Interfaces.iFolders Folders
        {
            get { return folders; }
        }

        public Interfaces.iFolderElements Elements
        {
            get { return elements; }
        }

        public int Status
        {
            get { return status; }
        }

        public Interfaces.iElementsWithOper GetCopyForOperation()
        {
            return null;
        }

        public void Destructor()
        {
        }

        public void LoadFoldersAndElements()
        {
        }

        public void FreeFoldersAndElements()
        {
        }
    }

    public class AdoDirectFolders : Interfaces.iFolders
    {
        private string countQuery;
        private AdoStore store;
        private Interfaces.iFolder parent;
        private object ra;

		// Cantidad de folders.
		public int Count
		{
			get
			{
				// Counts every row in the store's table, not only the children of Parent. A null
				// store throws NullReferenceException. Errors are not caught, and the cast needs a
				// 32-bit integer result.
				countQuery = "select count(*) from " + store.Name;
                int count = (int)store.cn.Execute(countQuery, out ra, (int)(ADODB.CommandTypeEnum.adCmdUnspecified)).Fields[0].Value;
                return count;
            }
		}
		
		public Interfaces.iStore Store
		{
            get { return store; }
            // The setter keeps the value only when it is an AdoStore.
            set { store = value as AdoStore; }
        }

        public Interfaces.iFolder Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        public Interfaces.iFolder this[int id]
        {
            get 
            { 
                return null; 
            }
            set 
            {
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

		public void Add(Interfaces.iFolder folder)
        {
        }

		public void Remove(Interfaces.iFolder folder)
        {
        }

        public void Move(Interfaces.iFolder fodler, Interfaces.iFolder toFolder)
        {
        }

    }
}
