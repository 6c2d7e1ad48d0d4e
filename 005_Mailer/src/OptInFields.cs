using System;
using System.Collections;

namespace Mailer
{
	/// <summary>
	/// The contact fields an opt-in form may ask for, in form order.
	/// </summary>
	[Serializable]
	public class OptInFields : ArrayList
	{
		public new OptInField this[int index]
		{
			get { return (OptInField)base[index]; }
			set { base[index] = value; }
		}
	}
}
