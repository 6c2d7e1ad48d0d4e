using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace Common
{
	/// <summary>
	/// Finds e-mail addresses in text, checks them, and splits them into account and domain.
	/// </summary>
	public static class EmailTools
	{
		private const string emailPattern = @"[A-Za-z0-9_!#$%&'*+/=?^`{|}~-]+(\.[A-Za-z0-9_!#$%&'*+/=?^`{|}~-]+)*@([A-Za-z0-9]([A-Za-z0-9-]*[A-Za-z0-9])?\.)+[A-Za-z]{2,}";

		/// <summary>
		/// Matches each address in a text, e.g. both in "Ann &lt;ann@a.com&gt;; bob@b.org".
		/// </summary>
		public static Regex regexFindEmail = new Regex(emailPattern, RegexOptions.Compiled);
		private static Regex regexIsEmail = new Regex("^" + emailPattern + "$", RegexOptions.Compiled);

		/// <summary>
		/// True when the whole text, spaces around it aside, is one address.
		/// </summary>
		public static bool IsEmail(string text)
		{
			return text != null && regexIsEmail.IsMatch(text.Trim());
		}

		/// <summary>
		/// Every address found in the text, in order.
		/// </summary>
		public static ArrayList FindEmails(string text)
		{
			ArrayList emails = new ArrayList();
			if (text != null)
				for (Match match = regexFindEmail.Match(text); match.Success; match = match.NextMatch())
					emails.Add(match.Value);
			return emails;
		}

		/// <summary>
		/// The address in a "Name &lt;address&gt;" or plain value; the text itself when there is
		/// none.
		/// </summary>
		public static string GetEmail(string text)
		{
			ArrayList emails = FindEmails(text);
			return emails.Count > 0 ? (string)emails[0] : text;
		}

		/// <summary>
		/// A value holding an address is valid: result gets the bare address ("Ann &lt;ann@a.com&gt;"
		/// gives "ann@a.com"). A value without one is not, and result is left as it was.
		/// </summary>
		public static bool ValidateEmail(string text, ref string result)
		{
			ArrayList emails = FindEmails(text);
			if (emails.Count == 0)
				return false;
			result = (string)emails[0];
			return true;
		}

		/// <summary>
		/// The part after '@': "ann@mail.com" gives "mail.com".
		/// </summary>
		public static string GetDomain(string email)
		{
			return email.Substring(email.LastIndexOf('@') + 1).Trim();
		}

		/// <summary>
		/// The part before '@': "ann@mail.com" gives "ann".
		/// </summary>
		public static string GetAccountName(string email)
		{
			int at = email.LastIndexOf('@');
			return (at < 0 ? email : email.Substring(0, at)).Trim();
		}
	}
}
