/*
 * Converts setting values between strings and typed .NET values: Parse turns a string into the
 * requested type and reports whether that type is handled, and ToString turns a boxed value back
 * into a string. The two share DateFormat, TimeFormat and the "O" pattern. Each default
 * (DateTime.MinValue, DateTimeOffset.MinValue, TimeSpan.MinValue, Guid.Empty, Char.MinValue) is
 * written as an empty string and read back from one, so defaults round-trip through empty text.
 * For Nullable<T> targets other than char, Parse reads an empty string as null instead. Numbers
 * use the current culture in both directions.
 */
using System;
using System.Globalization;

namespace Pos.Settings.Changes
{
	/// <summary>
	/// Used to parse and format string values.
	/// </summary>
	public static class ValueConverter
	{
		/// <summary>
		/// Date format used by the converter.
		/// </summary>
		public const string DateFormat = "yyyy'-'MM'-'dd";

		/// <summary>
		/// Format used for nullable <see cref="DateTimeOffset"/> values.
		/// </summary>
		public const string DateTimeOffsetFormat = "O";

		/// <summary>
		/// Time format used by the converter.
		/// </summary>
		public const string TimeFormat = "hh':'mm";

		/// <summary>
		/// Parses a value into the appropriate .NET type.
		/// </summary>
		public static bool Parse(string value, Type type, ValueConverterOptions options, out object typedValue)
		{
			// Is this type a Nullable<T>?
			var nullable = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);

			// The value parser treats nullable and non-nullable types the same, so just get the concrete type.
			if (nullable)
				type = type.GetGenericArguments()[0];

			// Assume that the type is supported.
			var supported = true;

			// Parse the value into the appropriate type we can store it into the database (or binary) as.
			if (type == typeof(bool))
			{
				// Boolean
				typedValue = nullable && value == String.Empty ? null : (object)Boolean.Parse(value);
			}
			else if (type == typeof(Byte))
			{
				// Byte
				typedValue = nullable && value == String.Empty ? null : (object)Byte.Parse(value);
			}
			else if (type == typeof(Byte[]))
			{
				// ByteArray
				typedValue = value == String.Empty ? null : Convert.FromBase64String(value);
			}
			else if (type == typeof(Char))
			{
				// Character
				typedValue = value == String.Empty ? Char.MinValue : value[0];
			}
			else if (type == typeof(DateTime))
			{
				// The nullable check comes first, so DateTime? reads an empty string as null,
				// while a plain DateTime reads it as MinValue, which ToString writes back as
				// empty.
				if (nullable && value == String.Empty)
				{
					typedValue = null;
				}
				else if (value == string.Empty)
				{
					typedValue = DateTime.MinValue;
				}
				else if (options.HasFlag(ValueConverterOptions.Time))
				{
					// With the Time option the text is read as hours and minutes, not a date,
					// yielding a DateTime in year 1; see ParseTime.
					typedValue = ParseTime(value);
				}
				else
				{
					// Otherwise the text must match DateFormat exactly, with a four-digit year,
					// month and day joined by hyphens, under the invariant culture; anything else
					// throws FormatException.
					typedValue = DateTime.ParseExact(value, ValueConverter.DateFormat, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None);
				}
			}
			else if (type == typeof(Decimal))
			{
				// Decimal
				typedValue = nullable && value == String.Empty ? null : (object)Decimal.Parse(value);
			}
			else if (type == typeof(Double))
			{
				// Double
				typedValue = nullable && value == String.Empty ? null : (object)Double.Parse(value);
			}
			else if (type.IsEnum)
			{
				// Enumeration
				typedValue = nullable && value == String.Empty ? null : Enum.Parse(type, value);
			}
			else if (type == typeof(Guid))
			{
				// Guid
				if (value == String.Empty)
				{
					// Guid.Empty and the empty string stand for each other, matching ToString,
					// which writes Guid.Empty as empty.
					typedValue = nullable ? null : (object)Guid.Empty;
				}
				else
				{
					typedValue = Guid.Parse(value);
				}
			}
			else if (type == typeof(Int16))
			{
				// Int16
				typedValue = nullable && value == String.Empty ? null : (object)Int16.Parse(value);
			}
			else if (type == typeof(Int32))
			{
				// Int32
				typedValue = nullable && value == String.Empty ? null : (object)Int32.Parse(value);
			}
			else if (type == typeof(Int64))
			{
				// Int64
				typedValue = nullable && value == String.Empty ? null : (object)Int64.Parse(value);
			}
			else if (type == typeof(SByte))
			{
				// SByte
				typedValue = nullable && value == String.Empty ? null : (object)SByte.Parse(value);
			}
			else if (type == typeof(Single))
			{
				// Single
				typedValue = nullable && value == String.Empty ? null : (object)Single.Parse(value);
			}
			else if (type == typeof(String))
			{
				// String
				typedValue = value;
			}
			else if (type == typeof(TimeSpan))
			{
				// StandardTime
				if (nullable && value == string.Empty)
				{
					typedValue = null;
				}
				else if (value == string.Empty)
				{
					typedValue = TimeSpan.MinValue;
				}
				else
				{
					// TimeFormat is five characters long, so longer text such as "09:30:00" is cut
					// to "09:30" before the exact parse, and its seconds are lost.
					if (value.Length > 5)
					{
						value = value.Substring(0, 5);
					}

					// Parsed under the current culture; the resulting span holds only hours and
					// minutes.
					typedValue = TimeSpan.ParseExact(value, ValueConverter.TimeFormat, CultureInfo.CurrentCulture);
				}
			}
			else if (type == typeof(UInt64))
			{
				// UInt64
				typedValue = nullable && value == String.Empty ? null : (object)UInt64.Parse(value);
			}
			else if (type == typeof(UInt16))
			{
				// UInt16
				typedValue = nullable && value == String.Empty ? null : (object)UInt16.Parse(value);
			}
			else if (type == typeof(DateTimeOffset))
			{
				// An empty string means null for DateTimeOffset? and MinValue otherwise, matching how
				// ToString writes MinValue as empty.
				if (value == String.Empty)
				{
					typedValue = nullable ? null : (object)DateTimeOffset.MinValue;
				}
				else
				{
					// The "O" round-trip pattern keeps the offset, so the value comes back with
					// the offset ToString wrote.
					typedValue = DateTimeOffset.ParseExact(value, ValueConverter.DateTimeOffsetFormat, CultureInfo.InvariantCulture, DateTimeStyles.None);
				}
			}
			else if (type.IsClass && String.IsNullOrEmpty(value))
			{
				// Null Class
				typedValue = null;
			}
			else
			{
				// Unknown type
				typedValue = null;
				// Only this branch returns false, with typedValue null, so a caller can tell an
				// unhandled type from a parsed null, which returns true.
				supported = false;
			}
			return supported;
		}

		/// <summary>
		/// Builds a DateTime on the first day of year 1 from the parsed hours and minutes; "00:00"
		/// therefore equals DateTime.MinValue, the same value an empty string gives, and ToString
		/// writes both as empty.
		/// </summary>
		private static DateTime ParseTime(string value)
		{
			if (value == string.Empty)
				return DateTime.MinValue;

			if (value.Length > 5)
			{
				value = value.Substring(0, 5);
			}

			var time = TimeSpan.ParseExact(value, ValueConverter.TimeFormat, CultureInfo.CurrentCulture);

			return new DateTime(1, 1, 1, time.Hours, time.Minutes, 0);
		}

		/// <summary>
		/// Converts a value into a string.
		/// </summary>
		public static string ToString(object value)
		{
			string stringValue;

			// A null value, whatever its intended type, becomes an empty string.
			if (value == null)
			{
				stringValue = string.Empty;
			}
			else
			{
				// Boxing a Nullable<T> yields its underlying value, so GetType returns the
				// underlying type, and a boxed int? with a value takes the int branch.
				var type = value.GetType();

				if (type == typeof(bool))
				{
					// Boolean
					stringValue = value.ToString();
				}
				else if (type == typeof(byte))
				{
					// Byte
					stringValue = value.ToString();
				}
				else if (type == typeof(byte[]))
				{
					// ByteArray
					stringValue = Convert.ToBase64String((byte[])value);
				}
				else if (type == typeof(char))
				{
					// Character
					stringValue = (char)value == char.MinValue ? string.Empty : value.ToString();
				}
				else if (type == typeof(DateTime))
				{
					var dateTime = (DateTime)value;

					// MinValue writes as empty, which Parse turns back into MinValue for a plain
					// DateTime.
					if (dateTime == DateTime.MinValue)
					{
						stringValue = string.Empty;
					}
					else
					{
						// Only the date part is written, in DateFormat; the time of day is not
						// kept.
						stringValue = dateTime.ToString(ValueConverter.DateFormat);
					}
				}
				else if (type == typeof(DateTime?))
				{
					if (value == null)
					{
						stringValue = string.Empty;
					}
					else
					{
						var dateTime = (DateTime)value;

						if (dateTime == DateTime.MinValue)
						{
							stringValue = string.Empty;
						}
						else
						{
							stringValue = dateTime.ToString(ValueConverter.DateFormat);
						}
					}
				}
				else if (type == typeof(DateTimeOffset))
				{
					var dateTimeOffset = (DateTimeOffset)value;

					if (dateTimeOffset == DateTimeOffset.MinValue)
					{
						stringValue = string.Empty;
					}
					else
					{
						// Written in the "O" round-trip pattern that Parse requires exactly.
						stringValue = dateTimeOffset.ToString(ValueConverter.DateTimeOffsetFormat);
					}
				}
				else if (type == typeof(DateTimeOffset?))
				{
					if (value == null)
					{
						stringValue = string.Empty;
					}
					else
					{
						var dateTimeOffset = (DateTimeOffset)value;

						if (dateTimeOffset == DateTimeOffset.MinValue)
						{
							stringValue = string.Empty;
						}
						else
						{
							stringValue = dateTimeOffset.ToString(ValueConverter.DateTimeOffsetFormat);
						}
					}
				}
				else if (type == typeof(decimal))
				{
					// Decimal
					stringValue = value.ToString();
				}
				else if (type == typeof(double))
				{
					// Double
					stringValue = value.ToString();
				}
				else if (type.IsEnum)
				{
					// Enumeration
					stringValue = value.ToString();
				}
				else if (type == typeof(Guid))
				{
					// Guid
					var guid = (Guid)value;

					// Other Guids use the default hyphenated 36-character form, which Guid.Parse
					// accepts.
					stringValue = guid == Guid.Empty ? string.Empty : guid.ToString();
				}
				else if (type == typeof(short))
				{
					// Int16
					stringValue = value.ToString();
				}
				else if (type == typeof(int))
				{
					// Int32
					stringValue = value.ToString();
				}
				else if (type == typeof(int?))
				{
					if (value == null)
					{
						stringValue = string.Empty;
					}
					else
					{
						stringValue = ((int)value).ToString();
					}
				}
				else if (type == typeof(long))
				{
					// Int64
					stringValue = value.ToString();
				}
				else if (type == typeof(sbyte))
				{
					// SByte
					stringValue = value.ToString();
				}
				else if (type == typeof(float))
				{
					// Single
					stringValue = value.ToString();
				}
				else if (type == typeof(string))
				{
					// String
					stringValue = (string)value;
				}
				else if (type == typeof(TimeSpan))
				{
					// StandardTime
					var timeSpan = (TimeSpan)value;

					// MinValue writes as empty to match Parse; other spans use hh:mm, where hh is
					// the hours component alone, so a span of 26 hours writes "02:00" and seconds
					// are dropped.
					if (timeSpan == TimeSpan.MinValue)
						stringValue = string.Empty;
					else stringValue = timeSpan.ToString(TimeFormat);
				}
				else if (type == typeof(TimeSpan?))
				{
					if (value == null)
					{
						stringValue = string.Empty;
					}
					else
					{
						var timeSpan = (TimeSpan)value;

						if (timeSpan == TimeSpan.MinValue)
							stringValue = string.Empty;
						else
							stringValue = timeSpan.ToString(TimeFormat);
					}
				}
				else if (type == typeof(ulong))
				{
					// UInt64
					stringValue = value.ToString();
				}
				else if (type == typeof(ushort))
				{
					// UInt16
					stringValue = value.ToString();
				}
				else if (type == typeof(ushort?))
				{
					if (value == null)
					{
						stringValue = string.Empty;
					}
					else
					{
						stringValue = ((ushort)value).ToString();
					}
				}
				else
				{
					// Any type not listed throws, naming the type and value; ToString has no
					// counterpart to Parse's false result.
					throw new NotSupportedException(string.Format("Type: '{0}'     Value:'{1}'", type.Name, value));
				}
			}
			return stringValue;
		}
	}
}
