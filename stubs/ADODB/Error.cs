// Stands in for ADODB.Error: one provider error of a Connection's Errors.
namespace ADODB
{
	public class Error
	{
		public string Description;
		public int NativeError;
		public int Number;
		public string SQLState;
		public string Source;
	}
}
