/*
 * Checks arguments, throwing when a reference is null, an array is null or empty, or a string is
 * null or whitespace; otherwise each check returns its input unchanged, so calls can wrap values
 * inline.
 */
using System;

namespace Syrator.Utilities.Common
{
    public static class Guard
    {
        public static T ArgumentNotNull<T>(T arg, string argName = null) where T : class
        {
            if (arg == null)
            {
                throw new ArgumentNullException(argName);
            }
            return arg;
        }

        public static T[] ArrayNotNullOrEmpty<T>(T[] arg, string argName = null)
        {
            if (arg == null || arg.Length == 0)
            {
                // Here argName becomes the exception message, not its ParamName.
                throw new ArgumentException(argName);
            }
            return arg;
        }

        public static string StringNotNullOrWhitespace(string arg, string argName = null)
        {
            if (String.IsNullOrWhiteSpace(arg))
            {
                throw new ArgumentException(argName);
            }
            return arg;
        }
    }
}
