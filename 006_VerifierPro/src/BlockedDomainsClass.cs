/*
 * Holds a set of domain names, locking the instance for each call; Add throws ArgumentException on
 * a domain already present, and Remove ignores absent ones.
 */
using System.Collections;

namespace VerifierPro
{
	public class BlockedDomainsClass
	{
		private Hashtable items = new Hashtable();

		public BlockedDomainsClass()
		{
		}

		public bool IsBlocked( string domain )
		{
			lock( this )
			{
				return this.items.ContainsKey( domain );
			}
		}

		public void Add( string domain )
		{
			lock( this )
			{
				items.Add( domain, true );
			}
		}

		public void Remove( string domain )
		{
			lock( this )
			{
				items.Remove( domain );
			}
		}
	}
}
