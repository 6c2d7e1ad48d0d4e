namespace Interfaces
{
	/// <summary>
	/// A change in a set of elements as a whole (an element added or deleted, the set cleared),
	/// with no fields of its own.
	/// </summary>
	public class ElementChanges : iElementChanges
	{
		public ElementChangeType ChangeType;

		public ElementChanges(ElementChangeType changeType)
		{
			ChangeType = changeType;
		}

		public iFields IDFields
		{
			get { return null; }
		}

		public iFields ChangedFields
		{
			get { return null; }
		}

		public iElementsWithChangesNotification Sender
		{
			get { return null; }
		}
	}
}
