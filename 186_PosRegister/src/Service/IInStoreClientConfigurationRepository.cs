/*
 * Storage contract for reading and replacing the whole in-store client configuration object in one
 * call.
 */
using Syrator.InStoreFrontendService.Contracts;
using Microsoft.Extensions.Configuration;
using System.Security.Cryptography;

namespace Pos.Register.Service
{
    public interface IInStoreClientConfigurationRepository
    {
        InStoreClientConfiguration GetInStoreClientConfiguration();

        void UpdateInStoreClientConfiguration(InStoreClientConfiguration configuration);
    }
}
