/*
 * Adds authentication headers to a request. serverTime optionally supplies the server's clock.
 */
using System;
using RestSharp;

namespace InStoreFrontendService.Client.Services
{
    public interface IHmacRequestSigner
    {
        void Sign(IRestClient client, IRestRequest request, byte[] key, DateTimeOffset? serverTime = null);
    }
}
