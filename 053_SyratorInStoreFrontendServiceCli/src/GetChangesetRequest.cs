/*
 * Query message that selects one integer changeset id within a location.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class GetChangesetRequest
    {
        public int ChangesetId { get; set; }
        public Guid LocationId { get; set; }
    }
}
