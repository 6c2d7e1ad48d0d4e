using System.Collections;
using Common;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The common core's jobs: finding and checking addresses.
	/// </summary>
	public class CommonCoreTests
	{
		[Fact]
		public void AddressesAreFoundAndCheckedAsSendingAndImportsUseThem()
		{
			// Manager.Check: a value holding an address is applied as the bare address.
			string result = null;
			Assert.True(EmailTools.ValidateEmail(" Ann Lee <ann.lee@mail.example> ", ref result));
			Assert.Equal("ann.lee@mail.example", result);
			Assert.Equal("mail.example", EmailTools.GetDomain(result));
			Assert.Equal("ann.lee", EmailTools.GetAccountName(result));

			// The imports take every address of a line or text, in order.
			ArrayList emails = EmailTools.FindEmails("bob@b.example; \"Cy\" <cy_2@sub.c.example>, none@, @x.example");
			Assert.Equal(new object[] { "bob@b.example", "cy_2@sub.c.example" }, emails.ToArray());
		}

		[Fact]
		public void ValueWithoutAnAddressIsRefused()
		{
			string result = "kept";
			Assert.False(EmailTools.ValidateEmail("ann at mail.example", ref result));
			Assert.Equal("kept", result);
			Assert.False(EmailTools.IsEmail("ann@mail"));
			Assert.False(EmailTools.IsEmail("ann@mail.example bob@mail.example"));
			Assert.True(EmailTools.IsEmail(" ann@mail.example "));
		}
	}
}
