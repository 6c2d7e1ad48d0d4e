/*
 * Declares the handler signatures for the progress and processed events.
 */
namespace BounceEmailProcessor {
	public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);
	public delegate void ProcessedEventHandler(object sender, ProcessedEventArgs e);
}
