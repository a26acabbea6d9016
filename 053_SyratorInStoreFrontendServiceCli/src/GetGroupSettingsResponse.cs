/*
 * Payload-reference response with a non-nullable version, which reads zero when unset.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class GetGroupSettingsResponse : PayloadReferenceResponse
    {
        public int Version { get; set; }
    }
}
