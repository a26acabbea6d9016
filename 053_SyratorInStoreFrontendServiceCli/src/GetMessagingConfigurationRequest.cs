/*
 * Query message whose sole parameter is the location id.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class GetMessagingConfigurationRequest
    {
        public Guid LocationId { get; set; }
    }
}
