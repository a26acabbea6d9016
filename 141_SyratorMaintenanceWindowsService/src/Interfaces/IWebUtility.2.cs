/*
 * Fetches text, and fetches responses starting at a byte offset for ranged reads; both calls may
 * return null.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Syrator.Maintenance.WindowsService.Interfaces
{
    public interface IWebUtility
    {
        int ChunkSizeBytes { get; }

        Task<string?> DownloadStringAsync(string uri);

        Task<HttpResponseMessage?> GetResponseAsync(Uri uri, long offset);
    }
}
