namespace VerifierPro
{
	public enum ConveyerState
	{
		/// <summary>
		/// Stopped is 0, so an unset field of this type reads Stopped.
		/// </summary>
		Stopped,
		Working,
		Finished
	}
}
