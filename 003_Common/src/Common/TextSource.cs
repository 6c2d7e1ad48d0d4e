using System;
using System.IO;

namespace Common
{
	/// <summary>
	/// A text file of addresses; a check writes the good and the bad ones to two files beside it.
	/// </summary>
	[Serializable]
	public class TextSource : ASource
	{
		public string FileName = "";

		public string GoodFileName
		{
			get { return Sibling("_good"); }
		}

		public string BadFileName
		{
			get { return Sibling("_bad"); }
		}

		private string Sibling(string suffix)
		{
			return Path.Combine(Path.GetDirectoryName(FileName), Path.GetFileNameWithoutExtension(FileName) + suffix + Path.GetExtension(FileName));
		}

		public TextSource Clone()
		{
			return (TextSource)MemberwiseClone();
		}
	}
}
