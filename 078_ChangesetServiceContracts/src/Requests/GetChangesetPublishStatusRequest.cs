/*
 * Asks for the publish status of one changeset within a group.
 */
using System;

namespace ChangesetService.Contracts.Requests
{
    public class GetChangesetPublishStatusRequest : IChangesetRequest, IGroupRequest
    {
        public int ChangesetId { get; set; }
        public Guid GroupId { get; set; }
    }
}
