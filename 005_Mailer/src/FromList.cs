/*
 * Serializable data types for mail settings. FromList holds FromItem sender identities (name,
 * address, reply-to, default flag). OptInList holds OptInItem entries that tie an ID and a name to
 * a contact list, and it keeps the date of the last fetched subscription. Both lists offer typed
 * access by position and a linear lookup by Name. Each ISerializable type hands its field reading
 * and writing to SerialHelper, through a private constructor the formatter calls on load and an
 * explicit GetObjectData on save.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;

using Common;

namespace Mailer
{
	[Serializable]
	public class FromList : ArrayList
	{
		public FromList() 
		{
		}


		/// <summary>
		/// Casts the stored object, so an element added through the untyped ArrayList API that is
		/// not a FromItem throws InvalidCastException on read.
		/// </summary>
		public new FromItem  this[int index] 
		{
			get { return ( FromItem ) base[index]; }
			set { base[index] = value; }
		}

		/// <summary>
		/// Linear search by Name with ordinal, case-sensitive string equality. The getter returns
		/// the first match or null. The setter replaces every item with that Name and does nothing
		/// when none matches.
		/// </summary>
		public new FromItem this[string key]
		{
			get
			{
				for( int i = 0; i < Count; i++ )
				{
					if ( this[i].Name == key )
					{
						return this[i];
					}
				}
				return null;
			}
			set
			{
				for( int i = 0; i < Count; i++ )
				{
					if ( this[i].Name == key )
					{
						this[i] = value;
					}
				}
			}
		}

		public override void RemoveAt( int index )
		{
			base.RemoveAt( index );
		}
		/// <summary>
		/// An overload beside ArrayList.Add(object), which stays callable, so the element type is
		/// only checked for calls that resolve to this overload.
		/// </summary>
		public void Add( FromItem fromItem )
		{
			base.Add( fromItem );
		}
	}

	[Serializable()]
	public class FromItem : ISerializable
	{
		public bool IsDefault;
		public string Name = string.Empty;
		public string Email = string.Empty;
		public string ReplyTo = string.Empty;

		public FromItem()
		{
		}

		public FromItem( string name, string email, string reply, bool isdefault )
		{
			Name = name;
			Email = email;
			ReplyTo = reply;
			IsDefault = isdefault;
		}

		/// <summary>
		/// Builds an independent copy: String.Copy makes new string instances, so the clone shares
		/// no string references with the original. A null field would make String.Copy throw
		/// ArgumentNullException.
		/// </summary>
		public FromItem Clone()
		{
			FromItem item = new FromItem();

			item.Name = System.String.Copy( Name );
			item.Email = System.String.Copy( Email );
			item.ReplyTo = System.String.Copy( ReplyTo );
			item.IsDefault = IsDefault;

			return item;
		}
		#region ISerializable Members

		// Deserialization constructor.
		[System.Security.Permissions.SecurityPermissionAttribute( System.Security.Permissions.SecurityAction.Demand,SerializationFormatter = true )]
		private FromItem( SerializationInfo info, StreamingContext context )
		{
			SerialHelper.SetObjectData( this, info, context );
		}

		// Custom serialization method.
		[System.Security.Permissions.SecurityPermissionAttribute( System.Security.Permissions.SecurityAction.Demand,SerializationFormatter = true )]
        void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
            SerialHelper.GetObjectData( this, info, context );
		}
		#endregion
	}

	//# opt-in
	[Serializable()]
	public class OptInList : ISerializable
	{
		/// <summary>
		/// XmlArrayItem tells XmlSerializer the element type of the untyped ArrayList, so OptInItem
		/// entries can round-trip through XML.
		/// </summary>
		[System.Xml.Serialization.XmlArrayItem( typeof( OptInItem ) )]
		public ArrayList items = new ArrayList();
		/// <summary>
		/// MinValue means no subscription has been fetched yet. TrackProxy.GetSubscribers then
		/// queries from MinValue and afterwards stores the date of the last row it processed here.
		/// </summary>
		public DateTime lastSubscriptionDate = DateTime.MinValue;

		public OptInList() 
		{
		}

		public int Count
		{
			get { return items.Count; }
		}

		public OptInItem  this[int index] 
		{
			get { return ( OptInItem ) items[index]; }
			set { items[index] = value; }
		}

		/// <summary>
		/// Same rule as FromList's key indexer: on read, the first match by Name or null; on write,
		/// every match is replaced.
		/// </summary>
		public OptInItem this[string key]
		{
			get
			{
				for( int i = 0; i < Count; i++ )
				{
					if ( this[i].Name == key )
					{
						return this[i];
					}
				}
				return null;
			}
			set
			{
				for( int i = 0; i < Count; i++ )
				{
					if ( this[i].Name == key )
					{
						this[i] = value;
					}
				}
			}
		}

		/// <summary>
		/// Matches on ID rather than Name and returns the first hit, or null. TrackProxy uses it to
		/// map a subscriber row's FormID to a list name.
		/// </summary>
		public OptInItem GetItem( int id )
		{
			for( int i = 0; i < Count; i++ )
			{
				if ( this[i].ID == id )
				{
					return this[i];
				}
			}
			return null;
		}

		public void Add( OptInItem optInItem )
		{
			items.Add( optInItem );
		}

		public void Remove( OptInItem optInItem )
		{
			items.Remove( optInItem );
		}

		/// <summary>
		/// True when any item's ListName equals name exactly; false for an empty collection.
		/// </summary>
		public bool OnUsedList( string name )
		{
			for( int i = 0; i < Count; i++ )
			{
				if ( this[i].ListName == name )
				{
					return true;
				}
			}
			return false;
		}

		#region ISerializable Members

		// Deserialization constructor.
		[System.Security.Permissions.SecurityPermissionAttribute( System.Security.Permissions.SecurityAction.Demand,SerializationFormatter = true )]
		private OptInList( SerializationInfo info, StreamingContext context )
		{
			SerialHelper.SetObjectData( this, info, context );
		}

		// Custom serialization method.
		[System.Security.Permissions.SecurityPermissionAttribute( System.Security.Permissions.SecurityAction.Demand,SerializationFormatter = true )]
		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
			SerialHelper.GetObjectData2( this, info, context );
		}
		#endregion
	}

	[Serializable()]
	public class OptInItem : ISerializable
	{
		public int ID;
		public string Name = string.Empty;
		public string ListName = string.Empty;
		
		public OptInAction OptInAction;
		public OptInFields OptInFields;
		
		public OptInItem()
		{
		}

		public OptInItem( int id, string name, string listname, OptInAction optInAction, OptInFields optInFields )
		{
			ID = id;
			Name = name;
			ListName = listname;
			OptInAction = optInAction;
			OptInFields = optInFields;
		}

		#region ISerializable Members

		// Deserialization constructor.
		[System.Security.Permissions.SecurityPermissionAttribute( System.Security.Permissions.SecurityAction.Demand,SerializationFormatter = true )]
		private OptInItem( SerializationInfo info, StreamingContext context )
		{
			SerialHelper.SetObjectData( this, info, context );
		}

		// Custom serialization method.
		[System.Security.Permissions.SecurityPermissionAttribute( System.Security.Permissions.SecurityAction.Demand,SerializationFormatter = true )]
		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
			SerialHelper.GetObjectData( this, info, context );
		}
		#endregion

	}

	/// <summary>
	/// A named, captioned field with a checked flag; Name and Caption start as empty strings rather
	/// than null.
	/// </summary>
	[Serializable()]
	public class OptInField : ISerializable
	{
		public bool IsChecked;
		public string Name = "";
		public string Caption = "";

		public OptInField()
		{
		}

		public OptInField( string name, string caption, bool ischecked )
		{
			Name = name;
			Caption = caption;
			IsChecked = ischecked;
		}
		
		#region ISerializable Members

		// Deserialization constructor.
		[System.Security.Permissions.SecurityPermissionAttribute( System.Security.Permissions.SecurityAction.Demand,SerializationFormatter = true )]
		private OptInField( SerializationInfo info, StreamingContext context )
		{
			SerialHelper.SetObjectData( this, info, context );
		}

		// Custom serialization method.
		[System.Security.Permissions.SecurityPermissionAttribute( System.Security.Permissions.SecurityAction.Demand,SerializationFormatter = true )]
		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
			SerialHelper.GetObjectData( this, info, context );
		}
		#endregion
	}
}
