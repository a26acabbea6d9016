/*
 * Adds and removes named properties in the ambient logging context.
 */
using System.Collections.Generic;

namespace Syrator.Extensions.Logging
{
    public interface IGlobalLoggerScope
    {
        IReadOnlyList<KeyValuePair<string, object>> Values { get; }

        void Add(string name, object value);

        void Remove(string name);

        void Clear();
    }
}
