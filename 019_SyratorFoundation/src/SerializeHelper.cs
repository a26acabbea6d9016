/*
 * Adds extension methods that read and write name–value pairs, Uri and Version values, and
 * optional objects through IReader and IWriter. Each Read method consumes exactly what the
 * matching Write produced, in the same order. The Null variants use the same leading presence flag
 * as the core reader and writer.
 */
using System;

namespace Syrator.Foundation
{
    public static class SerializeHelper
    {
        public static NameValuePair ReadNameValuePair(this IReader reader)
		{
			var name = reader.ReadString();
			var value = reader.ReadStringNull();
			return new NameValuePair(name, value);
		}

		/// <summary>
		/// A count of zero or less yields an empty collection.
		/// </summary>
		public static NameValuePairs ReadNameValuePairs(this IReader reader)
		{
			var count = reader.ReadInt32();
			var values = new NameValuePairs();
			if (count > 0)
			{
				for (var index = 0; index < count; index++)
				{
					var value = ReadNameValuePair(reader);
					values.Add(value);
				}
			}
			return values;
		}

		public static NameValuePairs ReadNameValuePairsNull(this IReader reader)
		{
			return reader.ReadBoolean() ? ReadNameValuePairs(reader) : null;
		}

		public static T ReadObjectNull<T>(this IReader reader) where T : ISerialize, new()
		{
			// T may be a value type here, and an absent value returns default(T).
			return reader.ReadBoolean() ? reader.ReadObject<T>() : default(T);
		}

		public static Uri ReadUri(this IReader reader)
		{
			return new Uri(reader.ReadString());
		}

		public static Version ReadVersion(this IReader reader)
		{
			var major = reader.ReadInt32();
			var minor = reader.ReadInt32();
			var build = reader.ReadInt32();
			var revision = reader.ReadInt32();
			// Version reports an unset Build or Revision as -1, which WriteVersion stores
			// unchanged. The shorter constructor is chosen because Version rejects negative
			// components. Example: 1.2 is written as 1, 2, -1, -1 and read back as new Version(1,
			// 2).
			if (build < 0) return new Version(major, minor);
			if (revision < 0) return new Version(major, minor, build);
			return new Version(major, minor, build, revision);
		}

		public static Version ReadVersionNull(this IReader reader)
		{
			return reader.ReadBoolean() ? ReadVersion(reader) : null;
		}

        [Obsolete("Only for backward compatibility purposes. Please use the method 'ReadVersion' instead.")]
		public static Version ReadVersionAsByte(this IReader reader)
		{
			// Legacy 5-byte layout: Major byte, Minor byte, Build Int16, Revision byte.
			return new Version(reader.ReadByte(), reader.ReadByte(), reader.ReadInt16(), reader.ReadByte());
		}

		public static void WriteNameValuePair(this IWriter writer, NameValuePair value)
		{
			writer.WriteString(value.Name);
			writer.WriteStringNull(value.Value);
		}

		public static void WriteNameValuePairs(this IWriter writer, NameValuePairs value)
		{
			writer.WriteInt32(value.Count);
			foreach (var item in value) WriteNameValuePair(writer, item);
		}

		public static void WriteNameValuePairsNull(this IWriter writer, NameValuePairs value)
		{
			// Casting to object compares the reference itself, bypassing any equality operator the
			// type may define.
			writer.WriteBoolean((object) value != null);
			if ((object) value != null) WriteNameValuePairs(writer, value);
		}

		public static void WriteObjectNull(this IWriter writer, ISerialize value)
		{
			var nonNull = value != null;
			writer.WriteBoolean(nonNull);
			if (nonNull) writer.WriteObject(value);
		}

		public static void WriteUri(this IWriter writer, Uri value)
		{
			writer.WriteString(value.ToString());
		}

		public static void WriteVersion(this IWriter writer, Version value)
		{
			writer.WriteInt32(value.Major);
			writer.WriteInt32(value.Minor);
			writer.WriteInt32(value.Build);
			writer.WriteInt32(value.Revision);
		}

        [Obsolete("Only for backward compatibility purposes. Please use the method 'WriteVersion' instead.")]
		public static void WriteVersionAsByte(this IWriter writer, Version value)
		{
			// The casts keep only the low bits, so a Major, Minor or Revision above 255, or a
			// Build above 32767, does not round-trip.
			writer.WriteByte((byte) value.Major);
			writer.WriteByte((byte) value.Minor);
			writer.WriteInt16((short)value.Build);
			writer.WriteByte((byte) value.Revision);
		}

		public static void WriteVersionNull(this IWriter writer, Version value)
		{
			var nonNull = value != null;
			writer.WriteBoolean(nonNull);
			if (nonNull) writer.WriteVersion(value);
		}
    }
}
