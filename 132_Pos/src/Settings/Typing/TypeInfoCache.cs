using System;
using System.Collections.Generic;


namespace Pos.Settings.Typing
{
    /// <summary>
    ///     A cache of properties for all types. This cache is intended to alleviate some reflection costs
    ///     during the JSON serialization operations.
    /// </summary>
    public static class TypeInfoCache
    {
        /// <summary>
        ///     A cache of TypeInfo by type for quick lookups.
        /// </summary>
        private static readonly Dictionary<Type, TypeInfo> _cache = new Dictionary<Type, TypeInfo>();

        /// <summary>
        ///     A lock object to use for cache synchronization.
        /// </summary>
        private static readonly object _lockObject = new object();

        /// <summary>
        ///     Retrieves the properties for a particular type.
        /// </summary>
        /// <param name="type">The type to retrieve the properties for.</param>
        /// <returns>The cached information for the type.</returns>
        public static TypeInfo Get(Type type)
        {
            TypeInfo info;
            // Building and adding run inside the lock, so each type is generated once even when
            // several threads ask at once; other callers wait meanwhile.
            lock (_lockObject)
            {
                if (!_cache.TryGetValue(type, out info))
                {
                    var task = new TypeInfoGenerationTask(type);
                    // If generation throws, nothing is added and the next call tries again.
                    info = task.Execute();
                    _cache.Add(type, info);
                }
            }

            return info;
        }
    }
}
