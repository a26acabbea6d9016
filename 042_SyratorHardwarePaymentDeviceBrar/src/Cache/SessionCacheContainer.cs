/*
 * Keeps objects in one process-wide static in-memory cache shared by all callers: Upsert stores or
 * replaces an entry under a key at high priority, and Get reads it back by type.
 */
using Microsoft.Extensions.Caching.Memory;

namespace Syrator.Hardware.PaymentDevice.BraraVo.Cache
{
    public class SessionCacheContainer
    {
        private static readonly IMemoryCache _cache = new MemoryCache(new MemoryCacheOptions());

        public static TResult Get<TResult>(string key) where TResult : class
        {
            // Gives null when the key is absent or the stored object is not a TResult.
            return _cache.TryGetValue(key, out TResult value) ? value : default;
        }

        public static void Upsert<TObject>(string key, TObject cacheEntry)
        {
            var option = new MemoryCacheEntryOptions()
                .SetPriority(CacheItemPriority.High);

            _cache.Set(key, cacheEntry, option);
        }
    }
}
