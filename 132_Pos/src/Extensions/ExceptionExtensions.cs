/*
 * Stores a named string in an exception's Data, replacing any entry with the same name, and
 * returns that same exception so calls can chain.
 */
using System;

namespace Pos.Extensions
{
    public static class ExceptionExtensions
    {
        public static T AddData<T>(this T exception, string name, string value) where T : Exception
        {
            // A null or empty name throws ArgumentNullException before Data is touched.
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException(nameof(name));

            exception.Data[name] = value;

            return exception;
        }
    }
}
