using System;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;

namespace SELVARA.Console
{
    /// <summary>
    /// The library's common routines: the system log, number parsing with a default, field
    /// padding, the TDATA escape of field values and small text helpers.
    /// </summary>
    public static class BaseRout
    {
        /// <summary>
        /// Writes one line to the system log (the trace listeners): time, message number, module.
        /// </summary>
        public static void node_sys_log(Error_Number_SELVARA_Enum errorNumber, string module, string message)
        {
            Trace.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}: {3}", DateTime.Now, errorNumber, module, message));
        }

        public static void node_sys_log(Error_Number_SELVARA_Enum errorNumber, string message)
        {
            node_sys_log(errorNumber, GetProgramName(), message);
        }

        public static void node_sys_log(string application, Error_Number_SELVARA_Enum errorNumber, string message)
        {
            node_sys_log(errorNumber, application, message);
        }

        public static void LogException(Exception exception, string context)
        {
            node_sys_log(Error_Number_SELVARA_Enum.Error_During_Processing, context + " " + exception);
        }

        public static void LogException(string context)
        {
            node_sys_log(Error_Number_SELVARA_Enum.Error_During_Processing, context);
        }

        private static string GetProgramName()
        {
            return AppDomain.CurrentDomain.FriendlyName;
        }

        /// <summary>
        /// The value as text; null as the empty string.
        /// </summary>
        public static string DefaultValue(object value)
        {
            return value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static bool ContainsOnly(string text, string allowed)
        {
            foreach (char c in text)
                if (allowed.IndexOf(c) < 0)
                    return false;
            return true;
        }

        /// <summary>
        /// The text trimmed, each run of spaces and tabs inside it made one space.
        /// </summary>
        public static string CleanSpaces(string text)
        {
            return System.Text.RegularExpressions.Regex.Replace(DefaultValue(text), "[ \t]+", " ").Trim();
        }

        public static string Clean_For_Sql(string text)
        {
            return DefaultValue(text).Replace("'", "''");
        }

        /// <summary>
        /// One byte for each character (Latin-1), as the signed files are checked.
        /// </summary>
        public static byte[] GetBytes(string text)
        {
            return Encoding.GetEncoding(28591).GetBytes(DefaultValue(text));
        }

        public static int atoi(string text, int defaultValue)
        {
            return int.TryParse(DefaultValue(text).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : defaultValue;
        }

        public static short atoi_short(string text, short defaultValue)
        {
            return short.TryParse(DefaultValue(text).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out short value) ? value : defaultValue;
        }

        public static long atol(string text, long defaultValue)
        {
            return long.TryParse(DefaultValue(text).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out long value) ? value : defaultValue;
        }

        public static ulong atou(string text, ulong defaultValue)
        {
            return ulong.TryParse(DefaultValue(text).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out ulong value) ? value : defaultValue;
        }

        public static decimal atod(string text, decimal defaultValue)
        {
            return decimal.TryParse(DefaultValue(text).Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal value) ? value : defaultValue;
        }

        public static int HexToInt(string hex)
        {
            return int.TryParse(DefaultValue(hex).Trim(), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int value) ? value : 0;
        }

        /// <summary>
        /// A byte value as two upper-case hex digits ("1A").
        /// </summary>
        public static string IntToHex(int value)
        {
            return value.ToString("X2");
        }

        /// <summary>
        /// The value right-aligned in a field of the given width: padded with spaces on the left,
        /// or cut from the left when longer.
        /// </summary>
        public static string PadChopLeft(string text, int width)
        {
            text = DefaultValue(text);
            return text.Length > width ? text.Substring(text.Length - width) : text.PadLeft(width);
        }

        /// <summary>
        /// All but the last four digits of an account number masked.
        /// </summary>
        public static string RTS_maskAccount(string account)
        {
            account = DefaultValue(account);
            return account.Length <= 4 ? account : new string('*', account.Length - 4) + account.Substring(account.Length - 4);
        }

        /// <summary>
        /// TDATA escape: a character is written as "~" and its two lower-case hex digits. The
        /// escape itself, commas, angle brackets, control and non-ASCII characters are always
        /// escaped; with allNonAlphanumeric, every character that is not a letter or digit.
        /// </summary>
        public static string TDATA_Encode(string text, bool allNonAlphanumeric = false)
        {
            var encoded = new StringBuilder();
            foreach (char c in DefaultValue(text))
            {
                bool escape = c == '~' || c == ',' || c == '<' || c == '>' || c < 0x20 || c > 0x7E
                    || (allNonAlphanumeric && !char.IsLetterOrDigit(c));
                if (escape && c <= 0xFF)
                    encoded.Append('~').Append(((int)c).ToString("x2"));
                else
                    encoded.Append(c);
            }
            return encoded.ToString();
        }

        public static string TDATA_Decode(string text)
        {
            text = DefaultValue(text);
            var decoded = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '~' && i + 2 < text.Length && int.TryParse(text.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int code))
                {
                    decoded.Append((char)code);
                    i += 2;
                }
                else
                    decoded.Append(text[i]);
            }
            return decoded.ToString();
        }

        /// <summary>
        /// Starts a named background thread on the routine with its argument.
        /// </summary>
        public static Thread LaunchNewThread(string name, ParameterizedThreadStart routine, object argument)
        {
            var thread = new Thread(routine) { Name = name, IsBackground = true };
            thread.Start(argument);
            return thread;
        }

        public static void ProcessMessageAndSleep(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }
    }
}
