using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Common
{
	/// <summary>
	/// Saves an object graph to a file and reads it back with the BinaryFormatter.
	/// </summary>
	public static class BinarySerializer
	{
		/// <summary>
		/// Overwrites the file; its folder must exist.
		/// </summary>
		public static void Serialize(string fileName, object obj)
		{
			using (FileStream stream = File.Create(fileName))
				new BinaryFormatter().Serialize(stream, obj);
		}

		/// <summary>
		/// A file that does not exist gives null; an unreadable one throws.
		/// </summary>
		public static object Deserialize(string fileName)
		{
			if (!File.Exists(fileName))
				return null;
			using (FileStream stream = File.OpenRead(fileName))
				return new BinaryFormatter().Deserialize(stream);
		}
	}
}
