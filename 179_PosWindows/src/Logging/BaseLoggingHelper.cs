/*
 * Builds a four-line log message that names the given class, the calling member, the line number
 * and the source file; the compiler fills in the last three at each call site through the
 * caller-info attributes.
 */
using System.Runtime.CompilerServices;

namespace Pos.Windows.Logging
{
    public class BaseLoggingHelper
    {
        public static string CreateLogMessage<TClass>(string message,
            [CallerMemberName] string methodName = null, [CallerFilePath] string filePath = null,
            [CallerLineNumber] int lineNumber = 0)
        {
            return $"CLASS PATH: {typeof(TClass).FullName}:{methodName}\n" +
                   $"LINE NUMBER: {lineNumber}\n" +
                   $"FILE PATH: {filePath}\n" +
                   $"MESSAGE: {message}";
        }
    }
}
