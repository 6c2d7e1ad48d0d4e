using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Common
{
	/// <summary>
	/// Field-by-field ISerializable for the suite's saved classes: every instance field of the
	/// class and its bases is kept under its name, except [NonSerialized] fields and event
	/// handlers. Reading sets the fields that the saved data holds, so a file written before a
	/// field was added still loads.
	/// </summary>
	public static class SerialHelper
	{
		private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
		{
			for (Type type = obj.GetType(); type != null && type != typeof(object); type = type.BaseType)
				foreach (FieldInfo field in type.GetFields(Fields))
					if (!field.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(field.FieldType) && !Contains(info, field.Name))
						info.AddValue(field.Name, field.GetValue(obj), field.FieldType);
		}

		/// <summary>
		/// The same data as GetObjectData, which SetObjectData reads.
		/// </summary>
		public static void GetObjectData2(object obj, SerializationInfo info, StreamingContext context)
		{
			GetObjectData(obj, info, context);
		}

		public static void SetObjectData(object obj, SerializationInfo info, StreamingContext context)
		{
			foreach (SerializationEntry entry in info)
				for (Type type = obj.GetType(); type != null && type != typeof(object); type = type.BaseType)
				{
					FieldInfo field = type.GetField(entry.Name, Fields);
					if (field != null)
					{
						field.SetValue(obj, entry.Value);
						break;
					}
				}
		}

		private static bool Contains(SerializationInfo info, string name)
		{
			foreach (SerializationEntry entry in info)
				if (entry.Name == name)
					return true;
			return false;
		}
	}
}
