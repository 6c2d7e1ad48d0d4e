/*
 * Collection of Template objects built from the subfolders of Folders.Templates. Init clears the
 * collection and adds a Template for each subfolder that holds both Preview.JPG and
 * html/Message.htm, so incomplete folders are skipped. An exception for one folder is reported
 * through Common.ExMgr.Alert and the scan goes on.
 */
using System;
using System.Collections;
using System.IO;

namespace Mailer
{
	/// <summary>
	/// Представляет список шаблонов.
	/// </summary>
	public class Templates : System.Collections.ArrayList
	{
		public Templates()
		{
		}

		/// <summary>
		/// Перегрузка индексатора по целочисленному индексу
		/// </summary>
		public new Template this[int index] // Indexer declaration
		{ 
			get {return (Template)base[index];}
			set {base[index]=value;}
		}
		public Template this[string key] // Indexer declaration
		{ 
			get 
			{
				// Linear search that returns the first Template whose Name equals key, or null if
				// none does.
				for(int i=0;i<Count;i++)
					if (this[i].Name == key)
				return this[i];
				return null;
			}
			set 
			{
				// Replaces every element whose Name equals key; when nothing matches, nothing is
				// added.
				for(int i=0;i<Count ;i++)
					if (((Template)base[i]).Name==key)
						this[i]=value;
			}
		}

		public void Add(Template item)
		{
			base.Add(item);
		}

		public override void RemoveAt(int index)
		{
			base.RemoveAt(index);
		}

		public void Remove(Template item)
		{
			base.Remove(item);
		}

		public void Init()
		{
			DirectoryInfo di=new DirectoryInfo(Folders.Templates);
			DirectoryInfo[] dirs=di.GetDirectories();

			this.Clear();
			for(int i=0;i<dirs.Length;i++)
			{
				try
				{
					Template item=new Template(dirs[i].Name, dirs[i].FullName);
					if(File.Exists(item.ImageFileName) && File.Exists(Path.Combine(item.HTMLDirName, "Message.htm"))) 
					  this.Add(item);
				}
				catch(Exception ex)
				{
					Common.ExMgr.Alert(ex);
				}
			}
		}
	}
}
