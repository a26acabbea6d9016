using System.Net.Http;
using System.Threading.Tasks;

namespace Pos.InStore.Maintenance.WindowsService.Utilities
{
    /// <summary>
    /// Supplies the HttpClient for proxied requests asynchronously.
    /// </summary>
    public interface IProxyHttpClientFactory
    {
        Task<HttpClient> GetHttpClient();
    }
}
