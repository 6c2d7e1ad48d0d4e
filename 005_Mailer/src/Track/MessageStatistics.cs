/*
 * Per-message counters of opens, clicks and unsubscribes.
 */
namespace Mailer.Track
{
	public class MessageStatistics
	{
		public int MessageID;
		public int OpenCount;
		public int ClickCount;
		public int UnsubscribeCount;

		public MessageStatistics()
		{

		}

	}
}
