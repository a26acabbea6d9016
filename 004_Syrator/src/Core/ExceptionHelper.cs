/*
 * Builds a text report of an exception: its type name and message, then the inner exception chain
 * rendered by recursion and closed with an end marker, then any string-keyed Data entries, then
 * the stack trace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Syrator.Core
{
    public static class ExceptionHelper
    {
        public static string ToString(Exception exception)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(exception.GetType().FullName);
            if (!string.IsNullOrEmpty(exception.Message))
            {
                sb.Append(": ");
                sb.Append(exception.Message);
            }
            if (exception.InnerException != null)
            {
                sb.Append(" ---> ");
                // Each nested inner exception is rendered in full, with its own data and stack,
                // inline after the arrow, so the report nests once per level of the chain.
                sb.Append(ToString(exception.InnerException));
                sb.Append(Environment.NewLine);
                sb.Append("   ");
                sb.Append("--- End of inner exception stack trace ---");
            }

            if (exception.Data.Count > 0)
            {
                // Only string keys are listed and entries with other key types are skipped, so
                // Data can be non-empty while items stays empty; that is why the section header is
                // guarded by items.Count.
                var dataKeys = exception.Data.Keys.OfType<string>();
                var items = new List<Tuple<string, string>>();

                foreach (string key in dataKeys)
                {
                    // A null data value prints as an empty string after the colon.
                    string value = exception.Data[key]?.ToString() ?? string.Empty;
                    var item = Tuple.Create(key, value);
                    items.Add(item);
                }

                if (items.Count > 0)
                {
                    sb.Append(Environment.NewLine + "Exception Data" + Environment.NewLine);
                    foreach (var pair in items)
                    {
                        sb.AppendLine(">  " + pair.Item1 + ": " + pair.Item2);
                    }
                }
            }

            // StackTrace is null for an exception that was never thrown, so such an exception's
            // report ends after the message or data.
            if (exception.StackTrace != null)
            {
                sb.Append(Environment.NewLine);
                sb.Append(exception.StackTrace);
            }

            return sb.ToString();
        }
    }
}
