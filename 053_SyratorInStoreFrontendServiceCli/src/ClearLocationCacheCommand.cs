/*
 * Message whose only content is the location id, which is Guid.Empty when unset.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class ClearLocationCacheCommand
    {
        public Guid LocationId { get; set; }
    }
}
