namespace DataConversion
{
	/// <summary>
	/// Layout of a text data file: fields split by FieldSeparator, or by Width spaces when
	/// FixedWidth; values optionally quoted by TextQualifier; a first line of field names.
	/// </summary>
	public class TextFormat
	{
		public bool FixedWidth;
		public int Width;
		public char FieldSeparator = ',';
		public bool HaveTextQualifier = true;
		public char TextQualifier = '"';
		public bool IncludeFieldName = true;
		public char DecimalSymbol = '.';
		public char DateDelimiter = '/';
	}
}
