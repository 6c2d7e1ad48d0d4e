/*
 * A read-only collection of bounce results, plus a bounce count and a cancelled index that only
 * code in this assembly can set.
 */
namespace BounceEmailProcessor {
	public class BounceResultCollection : ReadonlyCollection<BounceResult> {
		internal int _bouncedEmailsCount;
		public int BounceCount { get { return this._bouncedEmailsCount; } }
		internal int _cancelledIndex = -1;
		public int CancelledIndex { get { return this._cancelledIndex; } }
	}
}
