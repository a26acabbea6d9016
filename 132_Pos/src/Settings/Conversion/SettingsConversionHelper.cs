/*
 * Reads settings XML values that may hold either a date-only or time-only string or a full
 * date-time, choosing the parse format by string length.
 */
using System;
using System.Globalization;
using Syrator.Foundation;

namespace Pos.Settings.Conversion
{
    internal static class SettingsConversionHelper
    {
        internal static DateTime ReadDateOrDateTime(IXmlReader reader, string name, DateTime defaultValue)
        {
            var dateStr = reader.ReadString(name, null);
            if (string.IsNullOrEmpty(dateStr))
                return defaultValue;
            // "yyyy'-'MM'-'dd".Length is 14 because the quote characters count. A 10-character
            // date therefore goes to the date-only format, and anything of 15 or more characters
            // is parsed as a full date-time with offset. A value matching neither format makes
            // ParseExact throw FormatException.
            if (dateStr.Length > "yyyy'-'MM'-'dd".Length)
            {
                return DateTime.ParseExact(dateStr, "yyyy'-'MM'-'dd HH':'mm':'ssK", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AdjustToUniversal);
            }
            return DateTime.ParseExact(dateStr, "yyyy'-'MM'-'dd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AdjustToUniversal);
        }

        internal static DateTime ReadTimeOrDateTime(IXmlReader reader, string name, DateTime defaultValue)
        {
            var dateStr = reader.ReadString(name, null);
            if (string.IsNullOrEmpty(dateStr))
                return defaultValue;
            // The length is compared with the longest time-only value, a time with a numeric
            // offset.
            if (dateStr.Length > "00:00:00+00:00".Length)
            {
                return DateTime.ParseExact(dateStr, "yyyy'-'MM'-'dd HH':'mm':'ssK", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AdjustToUniversal);
            }
            // A time-only value, 8 characters without an offset and up to 14 with one, is parsed
            // here; because the format has no date part, ParseExact fills in the current date.
            return DateTime.ParseExact(dateStr, "HH':'mm':'ssK", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AdjustToUniversal);
        }
    }
}
