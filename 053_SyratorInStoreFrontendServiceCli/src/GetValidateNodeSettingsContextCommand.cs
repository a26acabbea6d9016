/*
 * Message that holds only a location id, which is Guid.Empty when unset.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class GetValidateNodeSettingsContextCommand
    {
        public Guid LocationId { get; set; }
    }
}
