using System;
using System.Collections;

namespace Mailer
{
	/// <summary>
	/// The fields an opt-in form may ask for, in form order; the checked ones appear on it.
	/// </summary>
	[Serializable]
	public class OptInFields : ArrayList
	{
		public new OptInField this[int index]
		{
			get { return ( OptInField ) base[index]; }
			set { base[index] = value; }
		}
	}
}
