namespace Mailer
{
	/// <summary>
	/// The kind of snapshot a message is sent as; no kind is named by the code that is left.
	/// </summary>
	public enum SnapShotTypeEnum
	{
	}
}
