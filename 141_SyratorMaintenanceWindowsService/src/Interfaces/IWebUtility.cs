/*
 * HTTP helpers that fetch strings from URLs and get a response starting at a byte offset, which
 * the download task sets to the temporary file's length to resume.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Syrator.Maintenance.WindowsService.Interfaces
{
    internal interface IWebUtility
    {
        int ChunkSizeBytes { get; }

        Task<string> DownloadStringAsync(string url);

        Task<HttpResponseMessage> GetResponseAsync(Uri requestUri, long offset = 0);

        Task<IEnumerable<string>> DownloadStringsAsync(IEnumerable<string> urls);
    }
}
