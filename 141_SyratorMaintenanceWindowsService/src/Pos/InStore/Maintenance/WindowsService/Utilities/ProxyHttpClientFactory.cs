/*
 * Builds an HttpClient that sends requests through the proxy described in the AWS default client
 * options, and keeps it in memory until shortly before the proxy credential expires. GetHttpClient
 * returns the cached client when the entry is still present. Otherwise GetHttpClientInternal reads
 * the options through a fresh DI scope, wraps a WebProxy in a handler, and caches the new client
 * under one fixed key. A null result means no proxy is configured or building the client failed.
 */
using System;
using System.Net;
using Syrator.Maintenance.WindowsService.Configurations;
using System.Net.Http;
using System.Threading.Tasks;
using Amazon.Extensions.NETCore.Setup;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.IdentityModel.Tokens.Jwt;


namespace Pos.InStore.Maintenance.WindowsService.Utilities
{
    public class ProxyHttpClientFactory : IProxyHttpClientFactory
    {
        /// <summary>
        /// A single key means only one proxy client is held at a time.
        /// </summary>
        private const string CacheKey = "ProxyHttpClient";
        private readonly IServiceProvider _serviceProvider;
        private readonly ILogger<ProxyHttpClientFactory> _logger;
        private readonly IMemoryCache _memoryCache;

        public ProxyHttpClientFactory(
            IServiceProvider serviceProvider, 
            ILogger<ProxyHttpClientFactory> logger, 
            IMemoryCache memoryCache)
        {
            _serviceProvider = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _memoryCache = memoryCache ?? throw new ArgumentNullException(nameof(memoryCache));
        }

        /// <summary>
        /// Returns null without caching anything when there is no positive port or no credentials,
        /// so every later call tries to build again.
        /// </summary>
        private async Task<HttpClient> GetHttpClientInternal()
        {
            // The scope limits the lifetime of the resolved configuration provider to this one
            // call.
            using (var scope = _serviceProvider.CreateScope())
            {
                var awsOptions =  await scope.ServiceProvider.GetRequiredService<IServiceConfigurationProvider>()
                    .GetAwsOptionsAsync(true);
                var proxyHost = awsOptions?.DefaultClientConfig?.ProxyHost;
                var proxyPort = awsOptions?.DefaultClientConfig?.ProxyPort;
                // The cast throws if the credentials are some other ICredentials type;
                // GetHttpClient catches that and returns null.
                var proxyCredentials =
                    (NetworkCredential)awsOptions?.DefaultClientConfig?.ProxyCredentials;

                if (proxyPort == null || proxyPort <= 0 || proxyCredentials == null)
                {
                    return null;
                }
                var proxy = new WebProxy()
                {
                    Address = new Uri($"http://{proxyHost}:{proxyPort}"),
                    Credentials = proxyCredentials,
                };
                var handler = new HttpClientHandler
                {
                    Proxy = proxy,
                };
                var httpClient = new HttpClient(handler); 

                // Since HttpClient should not be disposed, we need to cache the HttpClient for reuse, and 
                // cache entry will expire at half the credential's remaining lifetime or 5 minutes before
                // the credential expires, whichever comes first.
                // https://docs.microsoft.com/en-us/aspnet/core/performance/caching/memory?view=aspnetcore-2.2
                var jwtToken = new JwtSecurityToken(proxyCredentials.Password);
                // The proxy password is parsed as a JWT, and its ValidTo sets the client's
                // lifetime.
                var totalSecondsLeft = (new DateTimeOffset(jwtToken.ValidTo) - DateTimeOffset.UtcNow).TotalSeconds;
                // With 3600 s left, min(1800, 3300) gives 1800 s, so half the lifetime. With 400 s
                // left, min(200, 100) gives 100 s, so five minutes before expiry.
                var cacheExpire = DateTimeOffset.UtcNow.AddSeconds(Math.Min(totalSecondsLeft / 2, totalSecondsLeft - 300));
                var cacheEntryOptions = new MemoryCacheEntryOptions
                {
                    AbsoluteExpiration = cacheExpire,
                };
                // Set replaces any earlier client stored under the same key.
                _memoryCache.Set(CacheKey, httpClient, cacheEntryOptions);
                _logger.LogDebug(
                    "Complete building proxy HttpClient. URL:" + proxy.Address + 
                    " TTL:" + cacheExpire);

                return httpClient;
            }
        }

        public async Task<HttpClient> GetHttpClient()
        {
            try
            {
                // The pattern match fails when the entry is missing or has expired, and the code
                // falls through to rebuild.
                if (_memoryCache.Get(CacheKey) is HttpClient httpClient)
                {
                    return httpClient;
                }
                _logger.LogInformation("Cache expired, Building proxy HttpClient.");

                return await GetHttpClientInternal();
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error getting http Client");
                // Any failure, including an unparsable token or a configuration error, is logged
                // and turned into null, so callers must handle null.
                return null;
            }
        }
    }
}
