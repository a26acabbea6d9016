/*
 * Response that wraps one MessagingConfiguration object, which is null until a sender assigns it.
 */
using Syrator.InStoreFrontendService.Contracts.Configuration;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class GetMessagingConfigurationResponse
    {
        public MessagingConfiguration MessagingConfiguration { get; set; }
    }
}
