/*
 * Request that pairs a group id with an integer settings version.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class GetGroupSettingsRequest
    {
        public Guid GroupId { get; set; }
        public int Version { get; set; }
    }
}
