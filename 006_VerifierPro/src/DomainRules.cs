/*
 * Keeps a list of DomainRule objects and writes it to fileName with the binary serializer after
 * each Add, Clear, RemoveAt or indexer set. Deserialize loads the file, or starts an empty list
 * when loading fails, and records fileName so later changes save there.
 */
using System;
using System.Collections;

namespace VerifierPro
{
	[Serializable]
	public class DomainRules : ArrayList
	{
		public string fileName;

		public new DomainRule this[ int index ]		// indexer declaration
		{
			get	{ return (DomainRule)base[index]; }
			set { base[index] = value; Serialize(); }
		}
		/// <summary>
		/// The search is linear and returns the first rule whose Domain equals the argument
		/// exactly, with case counting; it returns null when none does.
		/// </summary>
		public DomainRule this[ string domain ]		// indexer declaration
		{
			get
			{
				for( int i = 0; i < this.Count; i++ )
				{
					if( this[i].Domain == domain )
						return this[i];
				}
				return null;
			}
			set
			{
				// Every matching rule is replaced, and each replacement rewrites the file.
				for( int i = 0; i < this.Count; i++ )
				{
					if( this[i].Domain == domain )
					{
						this[i] = value;
						this.Serialize();
					}
				}
			}
		}

		// Clone
		public DomainRules Clone()
		{
			// The rules are deep copies, but the copy's fileName is left unset.
			DomainRules rules = new DomainRules();
			for( int i = 0; i < Count; i++ )
			{
				rules.Add( this[i].Clone() );
			}
			return rules;
		}

		// Methods
		public override void Clear()
		{
			base.Clear();
			this.Serialize();
		}
		public override void RemoveAt( int index )
		{
			base.RemoveAt( index );
			this.Serialize();
		}
		public void Add( DomainRule domainRule )
		{
			base.Add( domainRule );
			this.Serialize();
		}


		// Operations
		public DomainRules()
		{
		}
		public void Serialize()
		{
			Common.BinarySerializer.Serialize( fileName, this );
		}
		public static DomainRules Deserialize( string fileName )
		{
			DomainRules domainRules = null;
			try
			{
				domainRules = (DomainRules)Common.BinarySerializer.Deserialize( fileName );
			}
			catch
			{}
			// A missing or unreadable file gives an empty list instead of an error.
			if( domainRules == null )
				domainRules = new DomainRules();
			domainRules.fileName = fileName;

			return domainRules;
		}
	}
}
