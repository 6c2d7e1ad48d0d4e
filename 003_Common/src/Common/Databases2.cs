/*
 * Holds named Database2 entries sorted by name and rewrites the whole list to fileName through
 * BinarySerializer after each change made via its own indexers, Add, Remove and RemoveAt.
 * Deserialize loads a saved list, or starts an empty one when loading fails, and records the file
 * name so that later changes are written back there.
 */
using System;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Data.OleDb;

using ADODB;
using Common.Query;
using Microsoft.Win32;

namespace Common
{
	[Serializable()]
	public class Databases2 : SortedList
	{
		public string fileName;
		[NonSerialized]
		public IsUsed isUsed;

		public delegate bool IsUsed(string name);

		public new Database2 this[int index]
		{
			set
			{
				SetByIndex(index, value);
				Serialize();
			}
			get
			{
				return (Database2)GetByIndex(index);
			}
		}
		public new Database2 this[string name]
		{
			set
			{
				base[name] = value;
				Serialize();
			}
			get
			{
				return (Database2)base[name];
			}
		}
		public void Add(Database2 item)
		{
			// Entries are keyed by Name, so a duplicate name makes SortedList.Add throw before
			// anything is saved.
			base.Add(item.Name, item);
			Serialize();
		}
		public new void RemoveAt(int i)
		{
			base.RemoveAt(i);
			Serialize();
		}
		public new void Remove(string key)
		{
			base.Remove(key);
			Serialize();
		}
		public void Serialize()
		{
			BinarySerializer.Serialize(fileName, this);
		}
		static public Databases2 Deserialize(string fileName)
		{
			Databases2 databases = null;
			try
			{
				databases = (Databases2)BinarySerializer.Deserialize(fileName);
			}
			catch (Exception e)
			{
				ExMgr.Alert(e);
			}
			if (databases == null)
				databases = new Databases2();
			databases.fileName = fileName;
			return databases;
		}
	}
}
