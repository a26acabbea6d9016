/*
 * Fetches content over HTTP, first with the injected HttpClient and otherwise through a client
 * from _proxyHttpClientFactory. The shared _appConfig.UseProxyForDownload flag carries the choice
 * between calls: a failed direct attempt sets it, and a failure to build a proxy client clears it
 * again. DownloadStringAsync retries through the proxy within the same call. GetResponseAsync
 * instead returns the failed result and leaves the proxy route to the caller's next request. Both
 * methods log failures and return null instead of throwing.
 */
#pragma warning disable 1591

using Syrator.Maintenance.WindowsService.Interfaces;
using Pos.InStore.Maintenance.WindowsService.Utilities;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Syrator.Maintenance.WindowsService.Utilities
{
    internal class WebUtility : IWebUtility
    {
        private readonly HttpClient _httpClient;
        private readonly ILoggerWrapper<WebUtility> _logger;
        private readonly IAppConfig _appConfig;
        private readonly IProxyHttpClientFactory _proxyHttpClientFactory;

        /// <summary>
        /// The number of bytes in a chunk returned by GetResponseAsync
        /// </summary>
        public int ChunkSizeBytes { get; } = 2 * 1024 * 1024;

        /// <summary>
        /// All four dependencies are required; a null one throws ArgumentNullException at
        /// construction.
        /// </summary>
        public WebUtility(ILoggerWrapper<WebUtility> logger, HttpClient httpClient, IAppConfig appConfig, IProxyHttpClientFactory proxyHttpClientFactory)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            _appConfig = appConfig ?? throw new ArgumentNullException(nameof(appConfig));
            _proxyHttpClientFactory = proxyHttpClientFactory ?? throw new ArgumentNullException(nameof(proxyHttpClientFactory));
        }

        /// <summary>
        /// Downloads the contents of the given URI as a string.
        /// </summary>
        /// <param name="uri">uri</param>
        public async Task<string> DownloadStringAsync(string uri)
        {
            try
            {
                HttpClient client;

                if (!_appConfig.UseProxyForDownload)
                {
                    try
                    {
                        return await _httpClient.GetStringAsync(uri).ConfigureAwait(false);
                    }
                    catch (Exception ex1)
                    {
                        // The flag is set before falling through, so both this call and later
                        // calls use the proxy.
                        _logger.LogWarning(ex1, "DownloadStringAsync() failed without proxy, enabling proxy for download.");
                        _appConfig.UseProxyForDownload = true;
                    }
                }

                // Reached directly when the flag was already set, or after the direct attempt
                // above failed.
                client = await _proxyHttpClientFactory.GetHttpClient();

                if (client == null)
                {
                    // we do not want to enable proxy if we are unable to build one
                    _logger.LogWarning("Unable to get proxy HttpClient, disabling proxy for download, Download canceled.");
                    // Clearing the flag makes the next call try the direct client again.
                    _appConfig.UseProxyForDownload = false;
                    return null;
                }

                _logger.LogDebug("Using proxy to download " + uri + ".");
                return await client.GetStringAsync(uri).ConfigureAwait(false);
            }
            catch (Exception ex2)
            {
                // Also catches failures from GetHttpClient. After a failed proxy download the flag
                // stays set.
                _logger.LogError(ex2, "DownloadStringAsync() failed with proxy.");
                return null;
            }
        }

        /// <summary>
        /// 416 is excluded so that a range request past the end of the resource does not switch the
        /// proxy on.
        /// </summary>
        private bool IsErrorResponse(HttpResponseMessage response)
        {
            return (int)response.StatusCode >= 400 && response.StatusCode != HttpStatusCode.RequestedRangeNotSatisfiable;
        }

        public async Task<HttpResponseMessage> GetResponseAsync(Uri uri, long offset)
        {
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, uri);
                // Both ends of an HTTP range are inclusive, so offset 0 asks for bytes 0 to
                // 2097152, which is ChunkSizeBytes + 1 bytes.
                request.Headers.Range = new RangeHeaderValue(offset, offset + ChunkSizeBytes);

                if (!_appConfig.UseProxyForDownload)
                {
                    try
                    {
                        // ResponseHeadersRead returns as soon as the headers arrive and leaves the
                        // body for the caller to stream; the caller owns the response.
                        var response1 = await _httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false);

                        // The error response is still returned and only the flag changes, so the
                        // retry through the proxy happens on the caller's next request.
                        if (IsErrorResponse(response1))
                        {
                            _logger.LogWarning($@"GetResponseAsync() for {uri} received {response1.StatusCode} error without proxy, enabling proxy for download.");
                            _appConfig.UseProxyForDownload = true;
                        }

                        return response1;
                    }
                    catch (Exception ex1)
                    {
                        _logger.LogWarning(ex1, $@"GetResponseAsync() for {uri} failed without proxy, enabling proxy for download.");
                        _appConfig.UseProxyForDownload = true;
                        // Null tells the caller that there is no response for this chunk.
                        return null;
                    }
                }

                HttpClient client = await _proxyHttpClientFactory.GetHttpClient();

                if (client == null)
                {
                    // we do not want to enable proxy if we are unable to build one
                    _logger.LogDebug($@"Unable to build proxy HttpClient, disabling proxy for download {uri}.");
                    _appConfig.UseProxyForDownload = false;
                    // Without a proxy client, the same request goes out directly within this call.
                    return await _httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false);
                }

                _logger.LogDebug($@"Using proxy to download {uri}.");

                return await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false);
            }
            catch (Exception ex2)
            {
                // Logs the range that was requested; for example, offset 4194304 is logged as
                // 4194304 to 6291456.
                _logger.LogError(ex2, $@"GET request failed for uri {uri}, range {offset} to {offset + ChunkSizeBytes}");
                return null;
            }
        }
    }
}
