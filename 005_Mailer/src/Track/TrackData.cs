/*
 * Holds tracking arguments for one message: TracksData is an ArrayList of TrackData pairs, each an
 * argument string with an integer value, tagged with the message ID given at construction.
 */
using System.Collections;

namespace Mailer.Track
{
	public class TrackData
	{
		public string Argument;
		public int ArgValue;

		public TrackData( string argument, int argValue )
		{
			Argument = argument;
			ArgValue = argValue;
		}
	}

	public class TracksData : ArrayList
	{
		public int MessageID;

		public TracksData( int massageID )
		{
			MessageID = massageID;
		}

		public new TrackData this[int index]
		{
			get
			{
				return ( TrackData ) base[index];
			}
			set
			{
				base[index] = value;
			}
		}
		public void Add( string argument, int argValue )
		{
			base.Add( new TrackData( argument, argValue ) );
		}

		public override void Clear()
		{
			base.Clear();
		}
	}
}
