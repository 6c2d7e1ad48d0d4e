/*
 * Keeps a list of name and e-mail pairs parsed from a header-style address string and, once bound
 * to a Message, writes the joined list back into one of that message's address properties.
 * InitializeFor records the message and which property to feed. After that, every Insert, Add,
 * RemoveAll and RemoveAt rebuilds the string with GetAllAddressesTogether and assigns it through
 * SynchronizeWithMessage. Parsing in the constructor or in BuildOn changes the list without
 * writing anything back. AddressCollection is a read-only indexer over the same list, reached
 * through Item.
 */
using System;
using System.Collections;

namespace CDO
{
	[Serializable]
	public class Address
	{
		public string Name = "";
		public string EmailBox = "";

		public Address(string name, string emailbox)
		{
			Name = name;
			EmailBox = emailbox;
		}
	}
	
	[Serializable]
	public class Addresses
	{
		[Serializable]
		public class AddressCollection
		{
			/// <summary>
			/// Back-reference to the owning list; the indexer reads its private addrarr directly,
			/// so it shows the current contents rather than a snapshot.
			/// </summary>
			Addresses addresses;
			public AddressCollection(Addresses addressest)
			{
				addresses = addressest;
			}

			public Address this[int index]
			{
				get{ return (Address)(addresses.addrarr[index]); }
			}
		}

		public AddressCollection Item
		{
			get{ return addrcoll; }
		}
		

		private Message.Addresses_Property addrpr;
		private Message mess;
		private ArrayList addrarr = new ArrayList();
		private AddressCollection addrcoll;

		#region Constructors
		public Addresses(string straddr)
		{
			addrcoll = new AddressCollection(this);
			SplitNamesAndEmails(straddr);
		}
		public Addresses()
		{
			addrcoll = new AddressCollection(this);
		}
		#endregion

		public void BuildOn( string straddr )
		{
			SplitNamesAndEmails( straddr );
		}

		#region Initialization after properties are modified
		internal void InitializeFor(Message messt, Message.Addresses_Property addrprt)
		{
			mess = messt;
			addrpr = addrprt;
		}
		
		/// <summary>
		/// Only bcc, cc, from and replyto are written back; with no message bound, or with any
		/// other property value, the change stays in the local list.
		/// </summary>
		private void SynchronizeWithMessage()
		{
			if (mess != null)
				switch (addrpr)
				{
					case Message.Addresses_Property.bcc:
						mess.BCC = GetAllAddressesTogether();
						break;
					case Message.Addresses_Property.cc:
						mess.CC = GetAllAddressesTogether();
						break;
					case Message.Addresses_Property.from:
						mess.From = GetAllAddressesTogether();
						break;
					case Message.Addresses_Property.replyto:
						mess.ReplyTo = GetAllAddressesTogether();
						break;
				}
		}
		#endregion

		#region Methods
		public void Insert(int index, Address addr)
		{
			addrarr.Insert(index, addr);
			SynchronizeWithMessage();
		}
		public void Add(Addresses addr)
		{
			if (addr != null)
			{
				int count = addr.Count;
				for (int i=0; i<count; i++)
					addrarr.Add(addr.Item[i]);
			}
			//don't use addrarr.AddRange(addr) because it can't convert Addresses object to ArrayList
			SynchronizeWithMessage();
		}
		public void RemoveAll()
		{
			addrarr.Clear();
			SynchronizeWithMessage();
		}
		public void RemoveAt(int index)
		{
			addrarr.RemoveAt(index);
			SynchronizeWithMessage();
		}
		#endregion

		#region Properties
		public int Count{ get {return addrarr.Count;} }
		#endregion

		#region Helpers
		/// <summary>
		/// A null string clears the list; otherwise pieces are appended to whatever the list
		/// already holds. If a colon is present, the text before the first colon is parsed as one
		/// pair. That pair is added only when it yields a non-blank e-mail, and then the text up to
		/// and including the colon is cut off.
		/// </summary>
		protected void SplitNamesAndEmails(string straddr)
		{
			if (straddr == null)
			{
				addrarr.Clear();
				return;
			}
			string name = "";
			string email = "";
			straddr = straddr.Trim();

			// check for "From: name <name@domain.com>, "
			// used for BodyFormat = HTML
			int ix = straddr.IndexOf(":");
			if (ix != -1)
			{
				// put the piece "From: name <name@domain.com>" by itself
				// into one pair of name and email
				CDO.Message.ExtractName_and_Email(straddr.Substring(0,ix), ref name, ref email);
				if (email != null && email.Trim() != null && email.Trim() != "")
				{
					addrarr.Add(new Address(name, email));
					ix++;	// to remove the ':'
					if (straddr.Length-ix >= 0)
						straddr = straddr.Substring(ix, straddr.Length-ix);
				}
			}

			// now check for separators between each recipient
			string[] pairnames = null;
			// Separators are tried in order and the first that gives more than one piece wins, so
			// "Ann; Bob" passes the comma and colon unsplit and splits on the semicolon into two
			// entries. If none splits, the whole string becomes one entry. The count argument
			// equals the string length, so an empty string yields no pieces and adds nothing.
			string[] seps = new string[] {",", ":", ";"};
			for (int sep=0; sep<seps.Length; sep++)
			{
				pairnames = straddr.Split(seps[sep].ToCharArray(), straddr.Length);
				if (pairnames.Length > 1) break;
			}
			for (int d=0; d < pairnames.Length; d++)
			{
				CDO.Message.ExtractName_and_Email(pairnames[d].Trim(), ref name, ref email);
				addrarr.Add(new Address(name, email));
			}
		}

		/// <summary>
		/// Joins entries with ", " and skips those whose name and e-mail are both blank. An entry
		/// with both becomes the quoted name followed by the e-mail in angle brackets; otherwise
		/// whichever part is non-blank is used. For example, Ann with box plus a blank name with
		/// box2 gives "Ann" &lt;box&gt;, box2.
		/// </summary>
		private string GetAllAddressesTogether()
		{
			string allpair = "";
			for (int i=0; i<Count; i++)
			{
				if ((Item[i].EmailBox != null && Item[i].EmailBox.Trim() != null && Item[i].EmailBox.Trim() != "")
					|| (Item[i].Name != null && Item[i].Name.Trim() != null && Item[i].Name.Trim() != ""))
				{
					if (allpair != null && allpair != "") allpair += ", ";
					if ((Item[i].EmailBox != null && Item[i].EmailBox.Trim() != null && Item[i].EmailBox.Trim() != "")
						&& (Item[i].Name != null && Item[i].Name.Trim() != null && Item[i].Name.Trim() != "") )
						allpair += "\"" + Item[i].Name + "\" <" + Item[i].EmailBox + ">";
					else if (Item[i].EmailBox != null && Item[i].EmailBox.Trim() != null && Item[i].EmailBox.Trim() != "")
						allpair += Item[i].EmailBox;
					else
						allpair += Item[i].Name;
				}
			}
			return allpair;
		}
		#endregion
	}
}
