/*
 * Holds the tracked link entries for one campaign and message ID pair, as an ArrayList whose
 * index-based indexer casts items to TrackLinkCall. Lookups by link text are linear scans
 * comparing Link with ordinal string equality.
 */
namespace Mailer {
	using System;

	[Serializable]
	public class TrackLinkCall {
		public string Link;
		public TrackLinkCall( string link ) {
			Link = link;
		}
	}

	[Serializable]
	public class TrackLinkCalls : System.Collections.ArrayList {
		public int CampaingID;
		public int MessageID;

		public TrackLinkCalls( int campaingID, int massageID ) {
			CampaingID = campaingID;
			MessageID = massageID;
		}

		public new TrackLinkCall this[ int index ] {
			get {
				return ( TrackLinkCall )base[ index ];
			}
			set {
				base[ index ] = value;
			}
		}
		/// <summary>
		/// The getter returns the first entry whose Link equals key, or null when none does. The
		/// setter replaces every matching entry and adds nothing when nothing matches.
		/// </summary>
		public TrackLinkCall this[ string key ] {
			get {
				for( int i = 0; i < this.Count; i++ )
					if( this[ i ].Link == key )
						return this[ i ];
				return null;
			}
			set {
				for( int i = 0; i < this.Count; i++ )
					if( this[ i ].Link == key )
						this[ i ] = value;
			}
		}

		public override void RemoveAt( int index ) {
			base.RemoveAt( index );
		}

		public void RemoveAt( string link ) {
		}

		public void Add( string link ) {
			base.Add( new TrackLinkCall( link ) );
		}
		public void Add( TrackLinkCall TrackLinkCall ) {
			base.Add( TrackLinkCall );
		}

		public bool Contains( string link ) {
			for( int i = 0; i < this.Count; i++ )
				if( this[ i ].Link == link )
					return true;
			return false;
		}

		/// <summary>
		/// Each entry is rebuilt from a String.Copy of its link, so the clone shares no
		/// TrackLinkCall objects with this list.
		/// </summary>
		public TrackLinkCalls Clone() {
			TrackLinkCalls nsc = new TrackLinkCalls( CampaingID, MessageID );
			for( int i = 0; i < this.Count; i++ ) {
				nsc.Add( String.Copy( this[ i ].Link ) );
			}
			return nsc;
		}

		public override void Clear() {
			base.Clear();
		}
	}
}
