using System;

namespace Interfaces
{
	/// <summary>
	/// Sent by a wizard step when the moves it allows have changed.
	/// </summary>
	public class StatusEventArgs : EventArgs
	{
	}
}
