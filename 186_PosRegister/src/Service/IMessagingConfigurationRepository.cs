/*
 * Storage contract that reads and replaces the messaging configuration as one object.
 */
using Syrator.InStoreFrontendService.Contracts.Configuration;
using Microsoft.Extensions.Configuration;
using Pos.Register.Messaging;
using System.Security.Cryptography;

namespace Pos.Register.Service
{
    public interface IMessagingConfigurationRepository
    {
        MessagingConfiguration GetMessagingConfiguration();
        void UpdateMessagingConfiguration(MessagingConfiguration configuration);
    }
}
