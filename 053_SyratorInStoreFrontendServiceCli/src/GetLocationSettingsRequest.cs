/*
 * Settings query for a location in which the id, the include-changes flag and the version are
 * nullable, so each can be left unspecified.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class GetLocationSettingsRequest
    {
        public Guid? Id { get; set; }
        public bool? IncludeChanges { get; set; }
        public Guid LocationId { get; set; }
        public int? Version { get; set; }
    }
}
