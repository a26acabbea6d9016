using System;
using System.Text;

namespace Pos
{
    /// <summary>
    /// Round-trips strings through Base64 using UTF-16 (Encoding.Unicode), so both sides must use
    /// the same encoding.
    /// </summary>
    internal class Base64Helper
    {
        /// <summary>
        /// Converts a Base64 string to a decoded string.
        /// </summary>
        /// <param name="base64Source">The Base64 encoded string.</param>
        /// <returns>A decoded Unicode string.</returns>
        internal static string Base64StringToString(string base64Source)
        {
            // Invalid Base64 input throws FormatException, and null input throws
            // ArgumentNullException.
            var commandBytes = Convert.FromBase64String(base64Source);
            return Encoding.Unicode.GetString(commandBytes, 0, commandBytes.Length);
        }

        /// <summary>
        /// Converts a string to a Base64 encoded string.
        /// </summary>
        /// <param name="source">A string.</param>
        /// <returns>A Base64 encoded string.</returns>
        internal static string StringToBase64String(string source)
        {
            return Convert.ToBase64String(Encoding.Unicode.GetBytes(source));
        }
    }
}
