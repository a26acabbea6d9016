/*
 * Message with two Guids, Id and LocationId, both Guid.Empty when unset.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class PromoteLocationSettingsCommand
    {
        public Guid Id { get; set; }
        public Guid LocationId { get; set; }
    }
}
