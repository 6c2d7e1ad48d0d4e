/*
 * Field names used as keys when Conveyer writes a verification result back to its source, plus the
 * OK and Bad result names.
 */
namespace VerifierPro
{
	public class StrFields
	{
		public const string Email = "Email";
		public const string Date = "Date";
		public const string Code = "Code";
		public const string Result = "Result";
		public const string SMTPServerReply = "SMTPServerReply";
		public const string Description = "Description";
		public const string SMTPServer = "SMTPServer";
		public const string Log = "Log";
		public const string OK = "OK";
		public const string Bad = "Marked as Bad";
	}
}
