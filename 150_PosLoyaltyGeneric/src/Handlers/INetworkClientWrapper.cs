using System.Net.Http;

namespace Pos.Loyalty.Generic.Handlers
{
    /// <summary>
    /// Calls the loyalty service's endpoints with JSON bodies.
    /// </summary>
    public interface INetworkClientWrapper
    {
        void Initialize(GenericLoyaltySettings settings);

        /// <summary>The endpoint's answer, or the default of TResponse when the call fails.</summary>
        TResponse GetResponse<TRequest, TResponse>(HttpMethod method, string endpoint, TRequest request);
    }
}
