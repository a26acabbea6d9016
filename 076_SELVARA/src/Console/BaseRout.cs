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

        /// <summary>
        /// Set when the log must be written at once, before the application is known.
        /// </summary>
        public static bool Direct_NodeSysLog;

        /// <summary>
        /// A log line with a detail (such as the program version) after the message.
        /// </summary>
        public static void node_sys_log(Error_Number_SELVARA_Enum errorNumber, string message, object detail, string module)
        {
            node_sys_log(errorNumber, string.IsNullOrEmpty(module) ? GetProgramName() : module, message + " " + detail);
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

        public static string GetProgramName()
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

        /// <summary>
        /// A number that is not negative, as a double; the default otherwise.
        /// </summary>
        public static double atou(string text, double defaultValue)
        {
            return double.TryParse(DefaultValue(text).Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out double value) && value >= 0 ? value : defaultValue;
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

        public static Thread LaunchNewThread(string name, ThreadStart routine)
        {
            var thread = new Thread(routine) { Name = name, IsBackground = true };
            thread.Start();
            return thread;
        }

        public static void ProcessMessageAndSleep(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        /// <summary>
        /// Ends the program abnormally with the code, after logging why.
        /// </summary>
        public static void Abend(int code, string reason, Exception exception = null)
        {
            node_sys_log(Error_Number_SELVARA_Enum.Error_During_Processing, "Abend " + code + ": " + reason + (exception == null ? "" : " " + exception));
            Environment.Exit(code);
        }

        public static void DoOneSpecialLog(string message)
        {
            node_sys_log(Error_Number_SELVARA_Enum.Trace_Message, message);
        }

        public static bool IsLinux
        {
            get { return Environment.OSVersion.Platform == PlatformID.Unix; }
        }

        /// <summary>
        /// A Windows path made one of this machine: backslashes become slashes on Linux.
        /// </summary>
        public static string fix_linux_filename(string fileName)
        {
            return IsLinux ? DefaultValue(fileName).Replace('\\', '/') : fileName;
        }

        public static string ExpandVariables(string text)
        {
            return Environment.ExpandEnvironmentVariables(DefaultValue(text));
        }

        public static string ReplaceString(string text, string oldValue, string newValue, bool ignoreCase)
        {
            return System.Text.RegularExpressions.Regex.Replace(DefaultValue(text), System.Text.RegularExpressions.Regex.Escape(oldValue),
                newValue.Replace("$", "$$"), ignoreCase ? System.Text.RegularExpressions.RegexOptions.IgnoreCase : System.Text.RegularExpressions.RegexOptions.None);
        }

        /// <summary>
        /// Whether the text matches the pattern, where * stands for any run of characters and ?
        /// for one character.
        /// </summary>
        public static bool IsWildcardMatch(string pattern, string text, bool ignoreCase)
        {
            string regex = "^" + System.Text.RegularExpressions.Regex.Escape(DefaultValue(pattern)).Replace("\\*", ".*").Replace("\\?", ".") + "$";
            return System.Text.RegularExpressions.Regex.IsMatch(DefaultValue(text), regex, ignoreCase ? System.Text.RegularExpressions.RegexOptions.IgnoreCase : System.Text.RegularExpressions.RegexOptions.None);
        }

        /// <summary>
        /// The value left-aligned in a field of the given width: padded with spaces on the right,
        /// or cut on the right when longer.
        /// </summary>
        public static string PadChopRight(string text, int width)
        {
            text = DefaultValue(text);
            return text.Length > width ? text.Substring(0, width) : text.PadRight(width);
        }

        /// <summary>
        /// Bytes as text, one character for each byte (Latin-1), the reverse of GetBytes.
        /// </summary>
        public static string GetString(byte[] bytes)
        {
            return GetString(bytes, 0, bytes.Length);
        }

        public static string GetString(byte[] bytes, int index, int count)
        {
            return Encoding.GetEncoding(28591).GetString(bytes, index, count);
        }

        public static string HexEncode(string text)
        {
            var hex = new StringBuilder();
            foreach (byte b in GetBytes(text))
                hex.Append(b.ToString("X2"));
            return hex.ToString();
        }

        public static string HexDecode(string hex)
        {
            hex = DefaultValue(hex);
            var bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            return GetString(bytes);
        }

        public static System.IO.Stream GenerateStreamFromString(string text)
        {
            return new System.IO.MemoryStream(Encoding.UTF8.GetBytes(DefaultValue(text)));
        }

        public static bool FileExists(string fileName)
        {
            return System.IO.File.Exists(fileName);
        }

        /// <summary>
        /// The file's text; empty when it does not exist.
        /// </summary>
        public static string FileToText(string fileName)
        {
            return System.IO.File.Exists(fileName) ? System.IO.File.ReadAllText(fileName) : string.Empty;
        }

        public static void FileFromText(string fileName, string text)
        {
            System.IO.File.WriteAllText(fileName, text);
        }

        public static void FileAppendText(string fileName, string text)
        {
            System.IO.File.AppendAllText(fileName, text);
        }

        public static void FileDelete(string fileName)
        {
            if (System.IO.File.Exists(fileName))
                System.IO.File.Delete(fileName);
        }

        public static string[] ReadAllNonEmptyLines(string fileName)
        {
            return System.IO.File.ReadAllLines(fileName).Where(line => line.Trim().Length > 0).ToArray();
        }

        /// <summary>
        /// The text of the first element of the name in the XML text; empty when there is none.
        /// </summary>
        public static string XMLReadElement(string xml, string name)
        {
            xml = DefaultValue(xml);
            int start = xml.IndexOf("<" + name + ">", StringComparison.Ordinal);
            if (start < 0)
                return string.Empty;
            start += name.Length + 2;
            int end = xml.IndexOf("</" + name + ">", start, StringComparison.Ordinal);
            return end < 0 ? string.Empty : xml.Substring(start, end - start);
        }

        /// <summary>
        /// A file's bytes as text, one character for each byte.
        /// </summary>
        public static string FileToTextBinary(string fileName)
        {
            return GetString(System.IO.File.ReadAllBytes(fileName));
        }

        public static void FileFromTextBinary(string fileName, string text)
        {
            System.IO.File.WriteAllBytes(fileName, GetBytes(text));
        }

        public static void FileCopy(string source, string destination, bool overwrite)
        {
            System.IO.File.Copy(source, destination, overwrite);
        }

        public static byte[] ReadAllBytes(string fileName)
        {
            return System.IO.File.ReadAllBytes(fileName);
        }

        [ThreadStatic]
        private static System.Collections.Generic.Dictionary<string, object> threadObjects;

        /// <summary>
        /// An object kept for the current thread under the name (null when none is kept).
        /// </summary>
        public static object GetThreadBasedObject(string name)
        {
            return threadObjects != null && threadObjects.TryGetValue(name, out object value) ? value : null;
        }

        public static void SetThreadBasedObject(string name, object value)
        {
            (threadObjects ?? (threadObjects = new System.Collections.Generic.Dictionary<string, object>()))[name] = value;
        }
    

        public static string DefaultValue(object value, string defaultValue)
        {
            return value == null ? defaultValue : DefaultValue(value);
        }

        public static void node_sys_log(string application, Error_Number_SELVARA_Enum errorNumber, string message, bool direct)
        {
            if (direct)
                Direct_NodeSysLog = true;
            node_sys_log(errorNumber, application, message);
        }

        public static void node_sys_log(Error_Number_SELVARA_Enum errorNumber, string module, string message, bool direct)
        {
            node_sys_log(module, errorNumber, message, direct);
        }

        public enum PlatformOS
        {
            Windows,
            Linux
        }

        public static PlatformOS whichOS
        {
            get { return IsLinux ? PlatformOS.Linux : PlatformOS.Windows; }
        }

        public static void Abend(int code, string application, string reason, Exception exception)
        {
            Abend(code, application + ": " + reason, exception);
        }

        /// <summary>
        /// Seconds from 1970-01-01 to now (or to the time given).
        /// </summary>
        public static long TimeSince1970()
        {
            return TimeSince1970(DateTime.Now);
        }

        public static long TimeSince1970(DateTime time)
        {
            return (long)(time - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        /// <summary>
        /// The bytes from offset on, count of them, as text.
        /// </summary>
        public static string Get_From_Buffer(byte[] buffer, int offset, int count)
        {
            return GetString(buffer, offset, Math.Max(0, Math.Min(count, buffer.Length - offset)));
        }

        /// <summary>
        /// The bytes as printable text for a trace: other bytes show as '.'.
        /// </summary>
        public static string BytesToASCII(byte[] bytes)
        {
            var text = new StringBuilder(bytes == null ? 0 : bytes.Length);
            if (bytes != null)
                foreach (byte b in bytes)
                    text.Append(b >= 0x20 && b < 0x7f ? (char)b : '.');
            return text.ToString();
        }

        /// <summary>
        /// Whether every item of test is in probe.
        /// </summary>
        public static bool ArrayContainsArray(string[] probe, string[] test, bool ignoreCase)
        {
            var comparer = ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal;
            foreach (string item in test)
                if (Array.FindIndex(probe, p => comparer.Equals(p, item)) < 0)
                    return false;
            return true;
        }

        /// <summary>
        /// The encrypted secure-data files are read and written with the RTS encryption routines,
        /// which are not in the sources: reading reports failure (-1), writing throws.
        /// </summary>
        public static int RTS_ReadCryptFile(string fileName, ref byte[] buffer, int maxLength)
        {
            node_sys_log(Error_Number_SELVARA_Enum.Warning_Messages, "SEC_BLOB", "No RTS encryption routines to read " + fileName);
            return -1;
        }

        public static void RTS_WriteCryptFile(string fileName, byte[] data)
        {
            throw new NotSupportedException("Writing " + fileName + " needs the RTS encryption routines");
        }
    
        /// <summary>
        /// The encryption of card data (records, accounts, packets) is done by the RTS encryption
        /// routines, which are not in the sources: every call refuses.
        /// </summary>
        public static string RTS_EnCryptData(string data)
        {
            throw new NotSupportedException("Encrypting data needs the RTS encryption routines");
        }

        public static string RTS_DeCryptData(string data)
        {
            throw new NotSupportedException("Decrypting data needs the RTS encryption routines");
        }

        public static string RTS_EnCryptAcct(string account)
        {
            throw new NotSupportedException("Encrypting an account needs the RTS encryption routines");
        }

        public static string RTS_DeCryptAcct(string account)
        {
            throw new NotSupportedException("Decrypting an account needs the RTS encryption routines");
        }

        public static byte[] SELVARA_encode(int len, byte[] key, byte[] data, int offset)
        {
            throw new NotSupportedException("SELVARA_encode needs the RTS encryption routines");
        }

        public static int atoi(string text)
        {
            return atoi(text, 0);
        }

        public static long atol(string text)
        {
            return atol(text, 0);
        }

        public static double atou(string text)
        {
            return atou(text, 0.0);
        }

        /// <summary>
        /// The text inside the first &lt;tag&gt;...&lt;/tag&gt; of the data.
        /// </summary>
        public static string get_data_for_xml_tag(string tag, string data)
        {
            return XMLReadElement(data, tag);
        }

        /// <summary>
        /// Adds &lt;name&gt;value&lt;/name&gt; to the XML text: at the end, or, with a parent, at the end
        /// of the parent's first element (at the end of the text when there is none).
        /// </summary>
        public static string XMLInsertElement(string xml, string parent, string name, string value)
        {
            xml = DefaultValue(xml);
            string element = "<" + name + ">" + DefaultValue(value) + "</" + name + ">";
            int close = string.IsNullOrEmpty(parent) ? -1 : xml.IndexOf("</" + parent + ">", StringComparison.Ordinal);
            return close < 0 ? xml + element : xml.Insert(close, element);
        }

        /// <summary>
        /// The path with variables expanded, made full and of this machine.
        /// </summary>
        public static string NormalizePath(string path)
        {
            return System.IO.Path.GetFullPath(fix_linux_filename(ExpandVariables(path)));
        }

        /// <summary>
        /// The files that a path with * and ? in its file name matches.
        /// </summary>
        public static string[] GetFilesForTemplate(string template)
        {
            string directory = System.IO.Path.GetDirectoryName(template);
            if (string.IsNullOrEmpty(directory))
                directory = ".";
            if (!System.IO.Directory.Exists(directory))
                return new string[0];
            return System.IO.Directory.GetFiles(directory, System.IO.Path.GetFileName(template));
        }

        /// <summary>
        /// When a version numbered by the build (days since 2000-01-01, revision = seconds since
        /// midnight / 2) was built.
        /// </summary>
        public static DateTime DateCompiled(Version version)
        {
            return new DateTime(2000, 1, 1).AddDays(version.Build).AddSeconds(version.Revision * 2);
        }

        /// <summary>
        /// A part of the text cut at a separator: with fromStart the part before the first one,
        /// else the part after the last one; keepSeparator leaves the separator on the part. The
        /// default when the separator is not there.
        /// </summary>
        public static string StringPart(string text, char separator, bool fromStart, bool keepSeparator, string defaultValue)
        {
            text = DefaultValue(text);
            int at = fromStart ? text.IndexOf(separator) : text.LastIndexOf(separator);
            if (at < 0)
                return defaultValue;
            return fromStart ? text.Substring(0, keepSeparator ? at + 1 : at) : text.Substring(keepSeparator ? at : at + 1);
        }

        /// <summary>
        /// The commands system_wait may run.
        /// </summary>
        public enum SafeCMDList
        {
            ps,
            kill
        }

        /// <summary>
        /// Runs the command with its arguments and gives its output, waiting at most the seconds
        /// given.
        /// </summary>
        public static string system_wait(SafeCMDList command, string arguments, int timeoutSeconds)
        {
            var start = new ProcessStartInfo(command.ToString(), arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                CreateNoWindow = true
            };
            using (var process = Process.Start(start))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                if (!process.WaitForExit(timeoutSeconds * 1000))
                    process.Kill();
                return output.Wait(1000) ? output.Result : string.Empty;
            }
        }

        /// <summary>
        /// The account of a card number or of swiped track data, masked to its last four digits.
        /// </summary>
        public static string MaskPANorSWIPE(string panOrSwipe)
        {
            string track1 = "", track2 = "", account = DefaultValue(panOrSwipe), expiry = "", language = "";
            if (account.IndexOfAny(new[] { '=', '^' }) >= 0)
                BreakSwipeData(account, ref track1, ref track2, ref account, ref expiry, ref language);
            return RTS_maskAccount(account);
        }

        /// <summary>
        /// Splits swiped card data into track 1 (%B...^NAME^YYMM...?), track 2 (;PAN=YYMM...?),
        /// the account and the expiry (YYMM). The language is not held on the tracks and is left
        /// empty.
        /// </summary>
        public static void BreakSwipeData(string swipe, ref string track1, ref string track2, ref string account, ref string expiry, ref string language)
        {
            swipe = DefaultValue(swipe);
            track1 = track2 = account = expiry = language = "";
            int t1 = swipe.IndexOf('%');
            int caret = swipe.IndexOf('^');
            if (t1 >= 0 || caret >= 0)
            {
                int from = t1 >= 0 ? t1 + 1 : 0;
                int end = swipe.IndexOf('?', from);
                track1 = end < 0 ? swipe.Substring(from) : swipe.Substring(from, end - from);
            }
            int t2 = swipe.IndexOf(';');
            if (t2 >= 0 || (track1.Length == 0 && swipe.IndexOf('=') >= 0))
            {
                int end = swipe.IndexOf('?', t2 + 1);
                track2 = end < 0 ? swipe.Substring(t2 + 1) : swipe.Substring(t2 + 1, end - t2 - 1);
            }
            if (track2.Length > 0)
            {
                string[] parts = track2.Split('=');
                account = parts[0];
                if (parts.Length > 1 && parts[1].Length >= 4)
                    expiry = parts[1].Substring(0, 4);
            }
            else if (track1.Length > 0)
            {
                string[] parts = track1.Split('^');
                account = parts[0].TrimStart('B', 'b');
                if (parts.Length > 2 && parts[2].Length >= 4)
                    expiry = parts[2].Substring(0, 4);
            }
            else
                account = swipe;
        }
    }
}
