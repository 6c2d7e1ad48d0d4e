using System;

namespace CDO
{
	/// <summary>
	/// The decoded content of a body part, read from its start.
	/// </summary>
	public class Stream
	{
		private byte[] content;
		private int position = 0;

		public Stream(byte[] content)
		{
			this.content = content;
		}

		public int Size
		{
			get{ return content.Length; }
		}

		/// <summary>
		/// Gives the next count bytes, or fewer at the end.
		/// </summary>
		public byte[] Read(int count)
		{
			count = Math.Min(count, content.Length - position);
			byte[] buffer = new byte[count];
			Array.Copy(content, position, buffer, 0, count);
			position += count;
			return buffer;
		}
	}
}
