/*
 * A list of TextSource items that writes itself to fileName through BinarySerializer after each
 * change made through its own Add(TextSource), RemoveAt or int indexer setter. Deserialize loads
 * the list back and always returns a usable one.
 */
using System;
using System.Collections;

namespace Common
{
	[Serializable]
	public class TextSources: ArrayList
	{
		public string fileName;

		public TextSources()
		{
		}

		public TextSource this[int index] 
		{
			get 
			{
				return (TextSource)base[index];
			}
			set 
			{
				base[index] = value;
				Serialize();
			}
		}

		/// <summary>
		/// Finds an item by FileName and returns null if none matches; the setter replaces every
		/// match, and each replacement serializes.
		/// </summary>
		public TextSource this[string key] 
		{
			get 
			{
				for(int i=0; i < Count; i++)
				{
					if(this[i].FileName == key)
					{
						return this[i];
					}
				}
				return null;
			}
			set 
			{
				for(int i=0; i < Count; i++)
				{
					if(this[i].FileName == key)
					{
						this[i] = value;
					}
				}
			}
		}

		public new TextSources Clone()
		{
			// Copies each item through TextSource.Clone; fileName is not copied.
			TextSources TextSources = new TextSources();
			for(int i=0; i < this.Count; i++)
			{
				TextSources.Add(this[i].Clone());
			}
			return TextSources;
		}
		  
		public override void RemoveAt(int index)
		{
			base.RemoveAt(index);
			Serialize();
		}

		public void Add(TextSource TextSource)
		{
			base.Add(TextSource);
			Serialize();
		}

		public void Serialize()
		{
			BinarySerializer.Serialize(fileName, this);
		}

		public static TextSources Deserialize(string fileName)
		{
			// A failed or null load is replaced by an empty list, and fileName is set in both
			// cases so later changes save to this path.
			TextSources TextSources = null;

			try
			{
				TextSources = (TextSources)BinarySerializer.Deserialize(fileName);
			}
			catch(Exception ex)
			{
				ExMgr.Alert(ex);
			}

			if(TextSources == null)
			{
				TextSources = new TextSources();
			}

			TextSources.fileName = fileName;

			return TextSources;
		}
	}
}
