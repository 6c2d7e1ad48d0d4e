using System;

/// This module contains DomainRule class.
/// It is used to perform sending rule on given domain.

namespace VerifierPro
{
	[Serializable]
	public class DomainRule
	{
		public DomainAction Action;
		public string Domain = string.Empty;
		public static string[] ActionNames = new string[]{ "None", "Mark Bad", "Mark Good", "Delete From Data Base", "Do Not Load Into VerifierPro" };
		/// <summary>
		/// Indexes ActionNames by the action's integer value, so the enum order must match the
		/// array. A value outside the array throws.
		/// </summary>
		public string ActionName{ get{ return ActionNames[(int)this.Action];} }
		

		// Constructors
		public DomainRule()
		{
		}

		public DomainRule( string domain, DomainAction action )
		{
			this.Domain = domain;
			this.Action = action;
		}


		// Clone
		public DomainRule Clone()
		{
			DomainRule domainRule = new DomainRule();
			domainRule.Domain = string.Copy( this.Domain );
			domainRule.Action = this.Action;
			return domainRule;
		}
	}
}
