using System;
using System.Security.Cryptography;
using System.Text;

namespace Common
{
	/// <summary>
	/// The product's licence. The rule that tells a valid key is lost, so no key is accepted:
	/// the product runs as a trial.
	/// </summary>
	public class Registration
	{
		public string ProductKey = "";
		public string Name = "";
		public string Email = "";

		public bool Registered
		{
			get { return false; }
		}

		public bool IsTrial
		{
			get { return !Registered; }
		}

		public Edition VersionType
		{
			get { return Edition.Free; }
		}

		public string RegistartionText
		{
			get { return Registered ? "Registered version" : "Trial version"; }
		}

		/// <summary>
		/// This computer's ID, shown to the user for the key: a hash of the machine name, e.g.
		/// "1A2B-3C4D-5E6F-7A8B".
		/// </summary>
		public string PCID
		{
			get
			{
				byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName));
				string hex = BitConverter.ToString(hash, 0, 8).Replace("-", "");
				return string.Format("{0}-{1}-{2}-{3}", hex.Substring(0, 4), hex.Substring(4, 4), hex.Substring(8, 4), hex.Substring(12, 4));
			}
		}

		/// <summary>
		/// Refuses every key (see the class comment).
		/// </summary>
		public bool CheckRegistration()
		{
			return Registered;
		}
	}
}
